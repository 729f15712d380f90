/*
 * Holds the game's shared client state as static fields, plus helpers that derive values from it.
 * Each countdown getter subtracts the whole seconds elapsed since a stored DateTime from a stored
 * second count, so a count and its date must be written together. Friend lists and rankings are
 * built from appFriendDic and friendDic. The sorted friend lists are cached on first request,
 * while the ranking methods sort a fresh copy on each call. CoGameData parses co-op entries from
 * colon- and comma-delimited strings, and MsgData resolves a message key's sender through
 * GAME_DATA.getUser.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lormevex
{
	/// <summary>
	/// Every member is static, so all callers read and write one process-wide copy of this state.
	/// </summary>
	public class GAME_DATA
	{	
		
		public enum SinaweiboKind{NONE, BESTSCORE, RANKING}
		
		public static List<string> notifyMsgList = new List<string>();
		
		public static bool isAgreed = false;

		public static bool isBest = false;

		public static string country = "KR";

		public static string eventId = string.Empty;

		public static int eventMode = 0;

		public static string couponURL = string.Empty;

		public static string notifyUri = "http://203.0.113.10/windrunner/billingcheck.php";

		public static P_Advertisement advertisement = null;

		public static string eventMsg = string.Empty;
		public static string playcheck = string.Empty;

		public static string todayTip = string.Empty;

		public static List<string> todayTips = new List<string>();

		public static int premiumHeartN = 0;

		public static int kakaoMsgN = 0;

		public static string resetRecordMsg = string.Empty;

		public static string invitePopupText = string.Empty;
		public static string inviteSMSPopupText = string.Empty;
		public static string inviteWeiboPopupText = string.Empty;
		public static string inviteFriendText = string.Empty;
		public static string inviteNoticeText = string.Empty;
		
		public static int life = 0;
		public static int lifeTime = 0;
		/// <summary>
		/// Start point for the lifeTime countdown in getLifeTick. It is set once when the type
		/// initializes, so assigning lifeTime without resetting this date counts the time already
		/// elapsed against the new value.
		/// </summary>
		public static DateTime lifeTimeRefreshDate = DateTime.Now;
		
		public static int startExp = 0;
		public static int exp = 0;
		public static int endExp = 0;
		
		public static int money = 0;
		public static int gold = 0;
		 
		public static int totalPetSlot = 0;

		public static int levelBonus = 0;

		public static bool isAvailableTodayMission = false;
		public static int rewardBoxCount = 0;
		public static List<string> rewardedItems = new List<string>();
		public static List<int> rewardedCounts = new List<int>();

		public static Dictionary<string, string> gameOptions = new Dictionary<string, string>();

		public static GameUser localUser = new GameUser();

		public static Dictionary<string, GameUser> appFriendDic = new Dictionary<string, GameUser>();

		public static Dictionary<string, GameUser> friendDic = new Dictionary<string, GameUser>();

		public static int friendPoint = 0;
		public static int friendLeftTodayPoint = 0; 

		public static int leftEventCount = 0;

		public static List<string> sendedGiftIdList = new List<string>();

		public static string tryCode = string.Empty;

		public static P_PromotionPopup promotionPopup;
		
		public static P_PromotionPopup specialProduct = null;

		public static P_ActionPopup actionPopup;

		public static Dictionary<string, string> statDatas;

		public static Dictionary<string, int> EventDatas = new Dictionary<string, int>();
		
		public static SinaweiboKind sinaweiboState = SinaweiboKind.NONE;

		public static P_AttendanceEventData dailyEventData = null;
		
		public static int changed_Life = 0;
		public static int changed_Exp = 0;
		public static int changed_Money = 0;
		public static int changed_Gold = 0;

		/// <summary>
		/// Returns eventMode only when it is nonzero and EVENTCODE.checkEventStr accepts eventId;
		/// otherwise returns 0. The || short-circuits, so the check is skipped entirely while
		/// eventMode is 0.
		/// </summary>
		public static int getEventMode()
		{
			if( eventMode == 0 || !EVENTCODE.checkEventStr(eventId) )
				return 0;
			else
				return eventMode;
		}

		/// <summary>
		/// Zeroes the four changed_ counters. It does not touch life, exp, money or gold
		/// themselves.
		/// </summary>
		public static void initChangedData()
		{
			changed_Exp = 0;
			changed_Life = 0;
			changed_Gold = 0;
			changed_Money = 0;
		}

		/// <summary>
		/// Looks in appFriendDic first and compares against localUser only if that misses, so an
		/// entry keyed by the local user's ID would be returned instead of localUser. An unknown
		/// uid logs an error and returns null, which callers must handle.
		/// </summary>
		public static GameUser getUser(string uid)
		{
			if( appFriendDic.ContainsKey(uid) )
				return appFriendDic[uid];
			else if( localUser.userID == uid )
				return localUser;
			else
			{
				Debug.LogError(uid + " is not your friend");
				return null;
			}
		}

		/// <summary>
		/// Uses friendDic only, not appFriendDic or localUser. A miss logs and returns null.
		/// </summary>
		public static GameUser getFriendById( string Id )
		{
			if( friendDic.ContainsKey(Id) )
				return friendDic[Id];
			else
			{
				Debug.LogError(Id + " is not your friend");
				return null;
			}
		}

		/// <summary>
		/// Seconds left: lifeTime minus whole seconds since lifeTimeRefreshDate. With lifeTime 300
		/// and 120 s elapsed, it returns 180. Once the time has passed, the result goes below zero.
		/// A negative lifeTime returns the fixed 99999 instead of counting down.
		/// </summary>
		public static int getLifeTick()
		{
			if( lifeTime < 0 ) return 99999;
			TimeSpan sp = DateTime.Now - lifeTimeRefreshDate;
			return lifeTime - (int)sp.TotalSeconds;
		}

		/// <summary>
		/// Same countdown for one app friend, using that user's nextMessage and nextMessageDate. It
		/// returns -1 for an ID missing from appFriendDic and 0 when nextMessage is zero or less.
		/// Otherwise it returns nextMessage minus elapsed seconds, which can fall below zero.
		/// </summary>
		public static int getLifeTick(string userID)
		{
			if(!appFriendDic.ContainsKey(userID))
			{
				Debug.LogError("Unkown userID " + userID);
				return -1;
			}

			GameUser user = appFriendDic[userID];
			if( user.nextMessage <= 0 ) 
				return 0;

			TimeSpan sp = DateTime.Now - user.nextMessageDate;
			return user.nextMessage - (int)sp.TotalSeconds;
		}

		/// <summary>
		/// Remaining seconds from resetLeftTime measured since resetLeftDate. There is no guard, so
		/// with resetLeftTime 0 the result is zero or negative.
		/// </summary>
		public static int getResetLeftTime()
		{
			TimeSpan sp = DateTime.Now - resetLeftDate;
			return resetLeftTime - (int)sp.TotalSeconds;
		}
		
		public static string gameNotice;

		public static P_PlayGameAdv[] advList;

		public static string[] noticeMsg;
		public static string[] tipImgUrlArr;
		public static string[] playOptions;

		public static bool isChangedData = false;

		public static string itemData = string.Empty;

		public static int msgCount = 0;

		public static string rcmClientVer = string.Empty;
		public static string rcmClientMsg = string.Empty;

		public static string usingItems = string.Empty;

		public static string GAME_NOTICE = string.Empty;

		public static int resetLeftTime = 0;
		public static DateTime resetLeftDate = DateTime.Now;

		public static int bestScore = 0;
		public static int bestDistance = 0;
		public static int totalPlayN = 0;

		public static string eventButton = string.Empty;

		public static Dictionary<string, string> lastOptions = new Dictionary<string, string>();

		/// <summary>
		/// Cache filled by getSortedFriendList. Once it is set, later calls return the same list
		/// object without re-reading friendDic.
		/// </summary>
		private static List<GameUser> sortedFriendList = null;

		private static List<GameUser> sortedAppFriendList = null;

		/// <summary>
		/// Builds and caches a name-ordered copy of appFriendDic. An empty dictionary caches an
		/// empty list too, so later calls return that list.
		/// </summary>
		public static List<GameUser> getSortedAppFriendList()
		{
			if (sortedAppFriendList != null)
				return sortedAppFriendList;
			else if (appFriendDic.Count <= 0)
			{
				sortedAppFriendList = new List<GameUser>();
				return sortedAppFriendList;
			}
			var list = appFriendDic.Values.ToList();
			
			var noK = new List<GameUser>();
			var isK = new List<GameUser>();

			foreach(GameUser g in list)
			{
				// Friends whose nickname starts with a char code below 12336 go to isK, and the
				// rest go to noK. An empty nickname fails the length test and lands in noK.
				if(g.nickname.Length > 0 && g.nickname[0] < 12336)
					isK.Add(g);
				else
					noK.Add(g);
			}


			
			// string.CompareTo compares using the current culture, so the order within each group
			// can vary with the device locale.
			noK.Sort(delegate(GameUser g0, GameUser g1) 
			         {
				return g0.nickname.CompareTo(g1.nickname);
			});

			isK.Sort(delegate(GameUser g0, GameUser g1) 
			         {
				return g0.nickname.CompareTo(g1.nickname);
			});

			// noK entries come first, then isK, each already sorted by nickname.
			sortedAppFriendList = new List<GameUser>();
			sortedAppFriendList.AddRange(noK);
			sortedAppFriendList.AddRange(isK);
			
			return sortedAppFriendList;
		}

		/// <summary>
		/// Groups friendDic into weibo, member and phone users, in that order, and caches the
		/// result. It also records each group's size in weiboFriend, memberFriend and phoneFriend.
		/// When friendDic is empty, the early return leaves those counters unchanged.
		/// </summary>
		public static List<GameUser> getSortedFriendList()
		{
			if (sortedFriendList != null)
				return sortedFriendList;
			else if (friendDic.Count <= 0)
			{
				sortedFriendList = new List<GameUser>();
				return sortedFriendList;
			}
			
			memberFriend = 0;
			phoneFriend = 0;

			List<GameUser> appFrList = friendDic.Values.ToList();

			List<GameUser> wList = new List<GameUser>();
			List<GameUser> mList = new List<GameUser>();
			List<GameUser> pList = new List<GameUser>();

			foreach(GameUser u in appFrList)
			{
				// The weibo test runs first, so a weibo user whose userID equals phoneNumber still
				// counts as weibo. Only the remaining users whose userID equals phoneNumber count
				// as phone friends.
				if( u.userGruop == "weibo")
					wList.Add(u);
				else if(u.userID == u.phoneNumber)
					pList.Add(u);
				else
					mList.Add(u);
			}
			
			weiboFriend = wList.Count;
			memberFriend = mList.Count;
			phoneFriend = pList.Count;

			sortedFriendList = new List<GameUser>();
			sortedFriendList.AddRange(wList);
			sortedFriendList.AddRange(mList);
			sortedFriendList.AddRange(pList);
			
			return sortedFriendList;
		}

		public static int memberFriend = 0;
		public static int phoneFriend = 0;
		public static int weiboFriend = 0;

		/// <summary>
		/// Ranks app friends plus localUser by weekScore, highest first. It copies the values, so
		/// sorting leaves appFriendDic untouched. With no friends, the list holds only localUser.
		/// </summary>
		public static List<GameUser> getFriendRanking()
		{
			if(appFriendDic.Count <= 0 )
			{
				List<GameUser> list = new List<GameUser>();
				list.Add(localUser);
				return list;
			}

			List<GameUser> all = appFriendDic.Values.ToList();
			all.Add(localUser);

			// Comparing g1 to g0 reverses the usual order, giving a descending sort. List.Sort is
			// not stable, so users with equal scores may come back in any order.
			all.Sort(delegate(GameUser g0, GameUser g1) 
			{
				return g1.weekScore.CompareTo(g0.weekScore);
			});

			return all;
		}

		/// <summary>
		/// Same descending weekScore order as getFriendRanking, but without localUser. With no
		/// friends it returns an empty list.
		/// </summary>
		public static List<GameUser> getFriendRankingWithoutMe()
		{
			if( appFriendDic.Count <= 0 )
			{
				return new List<GameUser>();
			}
			
			List<GameUser> all = appFriendDic.Values.ToList();
			
			all.Sort(delegate(GameUser g0, GameUser g1) 
			         {
				return g1.weekScore.CompareTo(g0.weekScore);
			});
			
			return all;
		}

		/// <summary>
		/// Has no empty check because ToList on an empty dictionary already yields an empty list.
		/// Sorts by weekDistance, highest first, and excludes localUser.
		/// </summary>
		public static List<GameUser> getFriendDistanceRankingWithoutMe()
		{
			List<GameUser> all = new List<GameUser>();
			all = appFriendDic.Values.ToList();
			all.Sort(delegate(GameUser g0, GameUser g1)
			         {
				return g1.weekDistance.CompareTo(g0.weekDistance);
			});

			return all;
		}

		/// <summary>
		/// Ranks by myLastWeekScore, highest first, including localUser, who is also the only entry
		/// when there are no friends.
		/// </summary>
		public static List<GameUser> getFriendLastRanking()
		{
			if(appFriendDic.Count <= 0 )
			{
				List<GameUser> list = new List<GameUser>();
				list.Add(localUser);
				return list;
			}
			
			List<GameUser> all = appFriendDic.Values.ToList();
			all.Add(localUser);
			
			all.Sort(delegate(GameUser g0, GameUser g1) 
			{
				return g1.myLastWeekScore.CompareTo(g0.myLastWeekScore);
			});
			
			return all;
		}

		public static Dictionary<string, P_Message> systemAlertList;
		
		public static Dictionary<string, string> textDatas;

		public static List<MsgData> messageList = new List<MsgData>();

		public static bool blockMsg = false;

		public static int invitedCount = 0;

		public static Dictionary<string, int> invitedReward = new Dictionary<string, int>();
	}

	/// <summary>
	/// Static co-op state shared like GAME_DATA. coGameDataList is keyed by game ID.
	/// </summary>
	public class CoopData
	{
		public static int leftCount = 0;

		public static int reqCount = 0;

		public static List<string> reqIDs = new List<string>();

		public static Dictionary<string, CoGameData> coGameDataList = new Dictionary<string, CoGameData>();

		public static CoGameData lastCoGameData = null;

		/// <summary>
		/// Returns a copy of the co-op games ordered by status, highest value first. Ties keep no
		/// guaranteed order.
		/// </summary>
		public static List<CoGameData> getCoopGameList()
		{
			if(coGameDataList.Count <= 0 )
			{
				return new List<CoGameData>();
			}

			List<CoGameData> all = coGameDataList.Values.ToList();
			
			all.Sort(delegate(CoGameData d0, CoGameData d1) 
			         {
				return d1.status.CompareTo(d0.status);
			});
			
			return all;
		}
	}

	public class CoGameData
	{

		public string gameID;
		
		public string reqId;
		public int reqScore;
		public string fr_ID;
		public int fr_Score;
		public int status;
		public int expTime;
		public DateTime expTimeDate;
		public int reqTime;
		public DateTime reqTimeDate;
		public int goalScore;
		public int rewardMoney;


		/// <summary>
		/// The game ID must contain at least one ':'. The part before it becomes reqId and the next
		/// part becomes fr_ID, and any further parts are ignored. For example, "a:b" gives reqId
		/// "a" and fr_ID "b". An ID with no colon throws IndexOutOfRangeException.
		/// </summary>
		public CoGameData(string cogameID)
		{
			gameID = cogameID;
			string[] tempSt = gameID.Split(':');
			reqId = tempSt[0];
			fr_ID = tempSt[1];
		}

		/// <summary>
		/// Parses comma-separated KEY:value pairs, for example
		/// "SCORE1:100,SCORE2:80,STATUS:1,GOAL:500,REWARD:30,EXPTIME:3600,REQTM:60". All seven keys
		/// must be present with integer values. Otherwise the dictionary lookup throws
		/// KeyNotFoundException, or int.Parse throws FormatException.
		/// </summary>
		public void setData(string dataStr)
		{
			Dictionary<string,string> dic = new Dictionary<string, string>();
			string[] datas = dataStr.Split(',');
			foreach(string data in datas)
			{
				string[] vals = data.Split(':');
				// Dictionary.Add throws ArgumentException on a repeated key. A pair without ':'
				// throws IndexOutOfRangeException, and anything after a second ':' is dropped.
				dic.Add(vals[0],vals[1]);
			}	
			reqScore = int.Parse(dic["SCORE1"]);
			fr_Score = int.Parse(dic["SCORE2"]);
			status = int.Parse(dic["STATUS"]);
			goalScore = int.Parse(dic["GOAL"]);
			rewardMoney = int.Parse(dic["REWARD"]);

			expTime = int.Parse(dic["EXPTIME"]); 	//expter time 
			// Both countdowns start at parse time, so EXPTIME and REQTM are read as seconds
			// remaining from now, not as absolute times.
			expTimeDate = DateTime.Now;
			reqTime = int.Parse(dic["REQTM"]);
			reqTimeDate = DateTime.Now;
		}

		/// <summary>
		/// Returns 0 for a non-positive expTime. Otherwise it returns expTime minus seconds since
		/// parsing: 3600 with 600 s elapsed gives 3000. After expiry the result goes below zero.
		/// </summary>
		public int getExpTime()
		{
			if( expTime <= 0 ) 
				return 0;

			TimeSpan sp = DateTime.Now - expTimeDate;

			return expTime - (int)sp.TotalSeconds;
		}

		/// <summary>
		/// A negative reqTime returns 99999. Zero is not guarded, so reqTime 0 returns 0 and then
		/// counts below zero.
		/// </summary>
		public int getReqTime()
		{
			if( reqTime < 0 ) 
				return 99999;

			TimeSpan sp = DateTime.Now - reqTimeDate;

			return reqTime - (int)sp.TotalSeconds;
		}
	}

	public class MsgData
	{
		public GameUser userData;
		public string orgMsg = string.Empty;
		public string textMsg = string.Empty;
		public string type = string.Empty;


		/// <summary>
		/// The key's text before the first ':' is the sender ID. "SYSTEM" deliberately leaves
		/// userData null. Any other ID goes through GAME_DATA.getUser, which also yields null, with
		/// a logged error, for unknown senders. The whole key is kept in orgMsg.
		/// </summary>
		public MsgData(string key, P_Message msg)
		{
			string[] s = key.Split(new char[]{':'});

			string uid = s[0];

			if(uid == "SYSTEM")
				userData = null;
			else
				userData = GAME_DATA.getUser(uid);

			orgMsg = key;
			type = msg.type;
			textMsg = msg.text;
		}
	}

	public class SystemData
	{
		public static bool isAbleCombinePet = false;
		public static bool isAbleEvolution = false;
		public static bool isAbleAddPetSlot = false;

		public static bool isAbleGift = false;

		public static List<string> enableCharList = new List<string>();
		public static List<string> enableRideList = new List<string>();		
	}

	public class Shop
	{
		public static List<ItemPrice> lifePriceList = new List<ItemPrice>();
		public static List<ItemPrice> itemPriceList = new List<ItemPrice>();
		public static List<ItemPrice> moneyPriceList = new List<ItemPrice>();
		public static List<ItemPrice> goldPriceList = new List<ItemPrice>();
		public static List<ItemPrice> cmPriceList = new List<ItemPrice>();

		public static Dictionary<string, ItemPrice> characterPriceList = new Dictionary<string, ItemPrice>();
		public static Dictionary<string, ItemPrice> ridePriceList = new Dictionary<string, ItemPrice>(); 
		public static Dictionary<string, ItemPrice> rideEvPriceList1 = new Dictionary<string, ItemPrice>(); 

		public static Dictionary<string, PetAbillity> petAbillities = new Dictionary<string, PetAbillity>();

		public static int petPrice = 0;
		public static int petSlotPrice = 0;

		public static int combinePriceD = 0;
		public static int combinePriceC = 0;
		public static int combinePriceB = 0;
		public static string[] petList;

		public static Dictionary<string, List<ItemPrice>> levelupPriceList = new Dictionary<string, List<ItemPrice>>(); 
		public static Dictionary<string, string> levelupPriceLink = new Dictionary<string, string>(); 

		/// <summary>
		/// Linear search of goldPriceList by name. It returns the first match, or null if none
		/// matches.
		/// </summary>
		public static ItemPrice getGoldItemById( string id )
		{
			foreach(ItemPrice itm in goldPriceList)
			{
				if(itm.name == id)
				{
					return itm;
				}
			}
			return null;
		}

		/// <summary>
		/// Same search over cmPriceList. It matches on name, not on cm_code.
		/// </summary>
		public static ItemPrice getCMItemByID( string id )
		{
			foreach(ItemPrice itm in cmPriceList)
			{
				if(itm.name == id)
				{
					return itm;
				}
			}
			return null;
		}
		
	}

	public class PetAbillity
	{
		public string code;
		public int totalSec;
		public string product;
	}

	public class ItemPrice
	{
		public string name = string.Empty;

		public string cash = string.Empty;

		public string dc = string.Empty;

		public string icon = string.Empty;

		public string gift = string.Empty;

		public string displayName = "product name";

		public int amount;
		public int gold;
		public int money;

		public string cm_code = "0";

		public string bunus = string.Empty;

		public int op;
		
	}

	public class GameUser
	{
		public string userID;

		public string image_url;

		public string nickname;

		public string f_Nick;

		public string phoneNumber;

		public string userGruop;

		public int ranking;

		public int bestScore;

		public int bestDistance;

		public string bestOptions;
		
		public List<string> bestOptionsList;

		public int weekScore;

		public string weekOptions;
		
		public List<string> weekOptionsList;

		public int myLastWeekScore;
		
		public string myLastWeekOpts;
		
		public List<string> myLastWeekOptsList;
		
		public int weekDistance;
		
		public int myLastWeekDistance;
		
		public bool isBlockMessage;
		public bool isKakaoBlock;

		public bool isInvited;
		public int nextMessage;

		public DateTime nextMessageDate = DateTime.Now;

		/// <summary>
		/// Always allocated with eight slots, so code can index 0 to 7 without a null check.
		/// </summary>
		public int[] items = new int[8];

		public string weiboNick = string.Empty;

		public string weiboID = string.Empty;

		public Dictionary<string,P_Character> characterData;
		public Dictionary<string,P_Ride> rideData;
		public Dictionary<string,P_Pet> petData;
	}

	public class PlayResult
	{
		public static int LEVELBONUS = 0;
		public static int BONUSSCORE = 0;
		public static int FINALSCORE = 0;
		public static bool LEVELUP = false;
		public static int LVUPGOLD = 0;
		public static int LVUPMONEY = 0;
		public static int NEWHIGHSCORE = 0;
		public static int NEWRECENTSCORE = 0;
		public static int NEXTLVBONUS = 0;
		public static bool REFRESHWEEKRECORD = false;

		/// <summary>
		/// Restores every result field to the value it is initialized with, so one play's result
		/// does not carry over into the next.
		/// </summary>
		public static void clearData()
		{
			NEXTLVBONUS = 0;

			LEVELBONUS = 0;
			BONUSSCORE = 0;
			FINALSCORE = 0;
			LEVELUP = false;
			LVUPGOLD = 0;
			LVUPMONEY = 0;
			NEWHIGHSCORE = 0;
			NEWRECENTSCORE = 0;

			REFRESHWEEKRECORD = false;
		}
	}

}
