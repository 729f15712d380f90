/*
 * Shows the invite-friend list, whose grid rows mix friends with header rows. Open hides all
 * pooled panels and asks the server for the invited list; drawing happens in SetDrawList, which
 * this class exposes for callers. SetDrawList puts a header before each non-empty friend group,
 * activates enough panels, fills the grid and shows the invited count. Closing re-enables ranking
 * drawing and refreshes advertisements.
 */
using System;
using UnityEngine;
using lormevex;
using System.Collections.Generic;

/**
 * class UIPopupInvite
 */
public class UIPopupInvite : UIPopupBase
{
	public listGrid inviteFriendListGrid;
	public UIDraggablePanel panel;
	public UILabel lblInvitedNum;
	
	public UIPopupInvite()
	{
	}

	public void Open()
	{
		base.Open();
		
		base.gameObject.SetActiveRecursively(true);
		
		//Close시 리스트 캐쉬를 비우기 위해...
		for (var i = 0; i < inviteFriendListGrid.panels.Count; i++){
			inviteFriendListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}

		NetworkManager.GetInstance().SendGetInvitedList();


		OnCloseEvent -= OnClose;
		OnCloseEvent += OnClose;
	}

	public void friendCheckAndOpen()
	{
		NetworkManager.GetInstance().SendGetFriendList();
	}

	private void SetDrawList()
	{
		SetDrawList(true);
	}
	public void SetDrawList(bool isResetPos_p)
	{
		List<GameUser> friendList = lormevex.GAME_DATA.getSortedFriendList();
		
		//GetFriendList
		List<object> tempList = new List<object>();
		
		Debug.Log (lormevex.GAME_DATA.weiboFriend + "   "+lormevex.GAME_DATA.memberFriend +"   "+ lormevex.GAME_DATA.phoneFriend);
		
		// One extra row for each group with a non-zero count, since every non-empty group gets a
		// header row.
		int fpCnt = 0;
		if (lormevex.GAME_DATA.weiboFriend > 0)
			fpCnt++;
		if (lormevex.GAME_DATA.memberFriend > 0)
			fpCnt++;
		if (lormevex.GAME_DATA.phoneFriend > 0)
			fpCnt++;
		
		int numFP =0;
		bool fbMember = false;
		bool fbPhone = false;
		// numFP counts the headers inserted so far, so i - numFP is the next friend index. With
		// weibo 2, member 1 and phone 0 there are 5 rows: weibo header, friend 0, friend 1, then
		// at i=3, where 3-1 equals 2, the member header, and finally friend 2.
		for(int i = 0; i < friendList.Count + fpCnt; i++){
			Debug.Log (i + "  " + (friendList.Count+fpCnt));
			object slot;
			if (i == 0 && lormevex.GAME_DATA.weiboFriend > 0) {
				Debug.Log ("Add Weibo pnl");
				numFP++;
				// Headers are placeholder GameUser objects marked only by a fixed userID string,
				// which the grid's slots must recognise.
				slot = new GameUser(); ((GameUser)slot).userID = "WEIBO_PNL";
			}else if (fbMember == false && i - numFP == lormevex.GAME_DATA.weiboFriend && lormevex.GAME_DATA.memberFriend > 0) {
				Debug.Log ("Add member pnl");
				fbMember = true;
				numFP++;
				slot = new GameUser(); ((GameUser)slot).userID = "MEMBER_PNL";
			} else if (fbPhone == false && i - numFP == lormevex.GAME_DATA.weiboFriend + lormevex.GAME_DATA.memberFriend && lormevex.GAME_DATA.phoneFriend > 0 ) {
				Debug.Log ("Add phone pnl");
				fbPhone = true;
				numFP++;
				slot = new GameUser(); ((GameUser)slot).userID = "PHONE_PNL";
			}
			else
				slot = friendList[i-numFP];
			
			tempList.Add(slot);
		}
		
		//슬롯과 리스트 개수가 같을 수 없으므록 맞춰줍니다.
		for(int i = 0; i < inviteFriendListGrid.panels.Count; i++){
			if(i < tempList.Count){
				inviteFriendListGrid.panels[i].gameObject.SetActiveRecursively(true);
			}else{
				inviteFriendListGrid.panels[i].gameObject.SetActiveRecursively(false);
			}
		}
		//슬롯의 데이타 설정
		inviteFriendListGrid.setData(tempList, isResetPos_p);
				
		if(isResetPos_p)
			panel.ResetPosition();
				

		lblInvitedNum.text = lormevex.GAME_DATA.invitedCount.ToString();
	}
	
	/**
	 * 무클릭 리프레시 갱신.
	 */
	public void refresh(){
		SetDrawList(false);
	}
	


	/// <summary>
	/// Mirrors the gift list's close handling: ranking drawing is switched back on and
	/// advertisements are refreshed.
	/// </summary>
	private void OnClose()
	{
		RankingManager.GetInstance().SetDrawRanking(true);
		UIManager.GetInstance().RefreshAdvertises();
	}
}
