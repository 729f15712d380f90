/*
 * Shows last week's friend ranking in a scrolling grid popup. Open hides every grid panel and
 * defers the fill by 0.01 seconds through Invoke, which reaches the parameterless SetDrawList and
 * so resets the scroll position. SetDrawList parses each user's comma-separated "key:value" option
 * string into three slots, shows one panel per user and hands the users to the grid. refresh
 * redraws without moving the scroll. Closing turns ranking drawing back on and refreshes
 * advertises.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupLastRanking : UIPopupBase
{
	public listGrid lastRankingListGrid;
	public UIDraggablePanel panel;

	public void Open()
	{
		base.Open();
		
		this.gameObject.SetActiveRecursively(true);
		
		for(int i = 0 ; i < this.lastRankingListGrid.panels.Count ; i++)
		{
			this.lastRankingListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}
		
		Invoke("SetDrawList", 0.01f);
		
		// Removing before adding keeps a single OnClose subscription however often Open runs.
		OnCloseEvent -= new UIPopupBase.ExcuteAfterClose(this.OnClose);
		OnCloseEvent += new UIPopupBase.ExcuteAfterClose(this.OnClose);
	}
	
	void SetDrawList()
	{
		SetDrawList(true);
	}
	
	
	public void SetDrawList(bool isResetPos_p)
	{
		List<lormevex.GameUser> lastList = lormevex.GAME_DATA.getFriendLastRanking();
		
		for(int i=0; i<lastList.Count; i++)
		{
			lormevex.GameUser _user = lastList[i];
			
			// Each user gets fresh empty slots in C, R, P order, so absent keys stay empty; for
			// example "C:5,P:2" yields "5", "", "2".
			List<string> emptyOpts = new List<string>();
			emptyOpts.Add(string.Empty);
			emptyOpts.Add(string.Empty);
			emptyOpts.Add(string.Empty);
			
			_user.myLastWeekOptsList = emptyOpts;
			
			if(lastList[i].myLastWeekOpts != null && lastList[i].myLastWeekOpts != string.Empty)
			{
				string[] t1 = lastList[i].myLastWeekOpts.Split(',');
				for(int j=0; j<t1.Length; j++)
				{
					string[] t2 = t1[j].Split(':');
					if(t2 != null)
					{
						// Keys other than C, R and P match no case and are ignored.
						switch(t2[0])
						{
						case "C":
							lastList[i].myLastWeekOptsList[0] = t2[1];
							break;
						
						case "R":
							lastList[i].myLastWeekOptsList[1] = t2[1];
							break;
						
						case "P":
							lastList[i].myLastWeekOptsList[2] = t2[1];
							break;
						}
					}
				}
			}
		}
		
		
		// setData takes a list of objects, so the users are copied into one.
		List<object> list = new List<object>();
		for(int i = 0; i < lastList.Count; ++i)
		{
			list.Add(lastList[i]);
		}
		
		//Hide UnUsed panels
		for(int i = 0 ; i < this.lastRankingListGrid.panels.Count ; i++)
		{
			// The loop runs over the existing panels only, activating exactly the first list.Count
			// of them.
			if(i < list.Count)
				this.lastRankingListGrid.panels[i].gameObject.SetActiveRecursively(true);
			else
				this.lastRankingListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}
		
		this.lastRankingListGrid.setData(list, isResetPos_p);
		
		// refresh passes false, so an update keeps the current scroll position.
		if(isResetPos_p)
			panel.ResetPosition();
	}
	
	public void refresh()
	{
		SetDrawList(false);
	}
	
	void OnClose()
	{
		RankingManager.GetInstance().SetDrawRanking(true);
		UIManager.GetInstance().RefreshAdvertises();
	}
}
