using UnityEngine;
using System.Collections.Generic;
using lormevex;

// The weekly ranking of the player and his friends (by week score), drawn in the lobby's ranking list.
public class RankingManager : MonoBehaviour
{
	private static RankingManager instance;

	public listGrid rankingListGrid;
	public UIDraggablePanel panel;

	public static RankingManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public void SetDrawRanking(bool isResetPos_p)
	{
		List<GameUser> rankingList = GAME_DATA.getFriendRanking();
		List<object> list = new List<object>();
		for (int i = 0; i < rankingList.Count; i++)
		{
			rankingList[i].ranking = i + 1;
			rankingList[i].weekOptionsList = GetOptionsList(rankingList[i].weekOptions);
			list.Add(rankingList[i]);
		}

		//Hide UnUsed panels
		for (int i = 0; i < rankingListGrid.panels.Count; i++)
		{
			if (i < list.Count)
				rankingListGrid.panels[i].gameObject.SetActiveRecursively(true);
			else
				rankingListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}

		rankingListGrid.setData(list, isResetPos_p);

		if (isResetPos_p)
			panel.ResetPosition();
	}

	// 1 = first
	public int GetMyRanking()
	{
		return GAME_DATA.getFriendRanking().IndexOf(GAME_DATA.localUser) + 1;
	}

	public RankerData GetMyRankerData()
	{
		return GetRankerData(GAME_DATA.getFriendRanking(), GetMyRanking() - 1);
	}

	// The friend just below the player.
	public RankerData GetMyLoserRankerData()
	{
		return GetRankerData(GAME_DATA.getFriendRanking(), GetMyRanking());
	}

	// Places gained since the run started (PlayerInfo.SetLastInfo).
	public int GerRankUpStep()
	{
		int lastRank = PlayerInfo.GetInstance().last_rank;
		if (lastRank <= 0)
			return 0;
		return Mathf.Max(lastRank - GetMyRanking(), 0);
	}

	// The five friends with the longest week distance; distance -1 where there is none.
	public SimpleFriendData[] GetRankerFive()
	{
		List<GameUser> friends = GAME_DATA.getFriendDistanceRankingWithoutMe();
		SimpleFriendData[] result = new SimpleFriendData[5];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = new SimpleFriendData();
			result[i].distance = -1;
			if (i < friends.Count && friends[i].weekDistance > 0)
			{
				result[i].faceurl = friends[i].image_url;
				// server distances are GameData.distance, a tenth of Main.distance
				result[i].distance = friends[i].weekDistance * 10;
			}
		}
		return result;
	}

	// "C:char,R:ride,P:pet" -> [char, ride, pet], the options UIPreviewPanel.Open shows (UIPopupLastRanking reads last week's alike)
	static List<string> GetOptionsList(string options_p)
	{
		List<string> list = new List<string> { string.Empty, string.Empty, string.Empty };
		foreach (string option in (options_p ?? string.Empty).Split(','))
		{
			string[] kv = option.Split(':');
			int slot = System.Array.IndexOf(new string[] { "C", "R", "P" }, kv[0]);
			if (slot >= 0 && kv.Length > 1)
				list[slot] = kv[1];
		}
		return list;
	}

	RankerData GetRankerData(List<GameUser> rankingList_p, int index_p)
	{
		if (index_p < 0 || index_p >= rankingList_p.Count)
			return null;
		RankerData data = new RankerData();
		data.rank = index_p + 1;
		data.name = rankingList_p[index_p].nickname;
		data.userId = rankingList_p[index_p].userID;
		return data;
	}
}
