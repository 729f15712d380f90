/*
 * Lists friends, excluding the player, in a pooled grid of slot panels. Open hides every panel and
 * schedules SetDrawList 0.1 seconds later. SetDrawList activates one panel per friend and passes
 * the list to the grid. refresh redraws without resetting the scroll position, and closing turns
 * ranking drawing back on and refreshes advertisements.
 */
using System;
using UnityEngine;
using lormevex;
using System.Collections.Generic;

/**
 * class UIPopupGiftList
 */
public class UIPopupGiftList : UIPopupBase
{
	public listGrid giftFriendListGrid;
	public UIDraggablePanel panel;
	
	public UIPopupGiftList()
	{
	}

	public void Open()
	{
		base.Open();
		
		base.gameObject.SetActiveRecursively(true);
		
		//Close시 리스트 캐쉬를 비우기 위해...
		for (var i = 0; i < giftFriendListGrid.panels.Count; i++){
			giftFriendListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}

		Invoke("SetDrawList", 0.1f);

		
		OnCloseEvent -= OnClose;
		OnCloseEvent += OnClose;
	}
	

	private void SetDrawList()
	{
		SetDrawList(true);
	}
	public void SetDrawList(bool isResetPos_p)
	{
		
		// Friends are copied into a List<object> because the grid's setData takes that type.
		List<GameUser> friendList = GAME_DATA.getFriendRankingWithoutMe();
		
		//GetFriendList
		List<object> tempList = new List<object>();

		for(int i = 0; i < friendList.Count; i++){
			tempList.Add(friendList[i]);
		}
		
		//슬롯과 리스트 개수가 같을 수 없으므록 맞춰줍니다.
		for(int i = 0; i < giftFriendListGrid.panels.Count; i++){
			// Panels beyond the friend count are hidden, so a list shorter than the pool leaves no
			// stale slots.
			if(i < tempList.Count){
				giftFriendListGrid.panels[i].gameObject.SetActiveRecursively(true);
			}else{
				giftFriendListGrid.panels[i].gameObject.SetActiveRecursively(false);
			}
		}

		
		//슬롯의 데이타 설정
		giftFriendListGrid.setData(tempList, isResetPos_p);

		if(isResetPos_p)
			panel.ResetPosition();
	}
	
	/**
	 * 무클릭 리프레시 갱신.
	 */
	public void refresh(){
		SetDrawList(false);
	}
	


	private void OnClose()
	{
		RankingManager.GetInstance().SetDrawRanking(true);
		UIManager.GetInstance().RefreshAdvertises();
	}
}
