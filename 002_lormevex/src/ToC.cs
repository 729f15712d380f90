// Reply packets (server to client), found by name with Type.GetType(cmd); REFRESHBILLING has no class of its own: its reply is a ToC_PACKETBASE.
using System.Collections.Generic;

/// <summary>
/// These are the fields any game reply may carry beside its own: player data, characters, rides,
/// pets, prices, items, alerts and popups. The many subclasses below that add nothing are read
/// through these fields alone.
/// </summary>
public class ToC_PACKETBASE
{
	public string cmd;
	public string arg;
	public string[] C_NotifyMsgList;
	public Dictionary<string, string> C_PlayerDatas;
	public Dictionary<string, P_Character> C_CharacterDatas;
	public Dictionary<string, P_Ride> C_RideDatas;
	public Dictionary<string, P_Pet> C_PetDatas;
	public P_PriceData C_PriceDatas;
	public Dictionary<string, int> C_ItemDatas;
	public Dictionary<string, P_Message> C_SystemAlertList;
	public P_ActionPopup C_ActionPopup;
	public int C_RewardBoxCount;
	public string C_ServerMessage;
	public P_AttendanceEventData C_AttendanceEvent;
}

/// <summary>
/// Unlike the game replies, ToC_ERROR, ToC_CHECK, ToC_START and ToC_AUTH do not derive from the
/// base. They carry only their own fields and declare cmd themselves.
/// </summary>
public class ToC_ERROR
{
	public string cmd;
	public string errAct;
	public string errMsg;
}

public class ToC_CHECK
{
	public string cmd;
	public int MODE;
	public string MSG;
	public string URL;
}

public class ToC_START
{
	public string cmd;
	public string tip;
	public string tokenUrl;
	public string authUrl;
	public string noticeMode;
	public string noticeMsg;
	public string ccs;
}

/// <summary>
/// The accessToken has the same name as the field that every ToS_PACKETBASE request carries.
/// </summary>
public class ToC_AUTH
{
	public string cmd;
	public string accessToken;
	public string gameUrl;
}

/// <summary>
/// This is the largest reply: records, options, texts, stats and friend data on top of the base
/// fields. Switches such as agreed and the enabled* fields come as ints, not bools.
/// </summary>
public class ToC_INIT : ToC_PACKETBASE
{
	public int todayMissionStatus;
	public int agreed;
	public int bestScore;
	public int bestDist;
	public int weekScore;
	public int myLastWeekScore;
	public int messageCount;
	public int resetRecordTime;
	public int totalPetSlot;
	public int enabledAddPetSlot;
	public int enabledEvolution;
	public int enabledCombiePet;
	public int enabledGift;
	public string resetRecordMsg;
	public string bestOpts;
	public string weekOpts;
	public string myLastWeekOpts;
	public string msgBlock;
	public string rcmClientVer;
	public string rcmClientMsg;
	public string couponUrl;
	public string urlBillingCheck;
	public string eventButton;
	public string[] noticeMsg;
	public string[] tipImageList;
	public string[] characterOrder;
	public string[] rideOrder;
	public string[] invitedList;
	public Dictionary<string, string> textDatas;
	public Dictionary<string, string> statDatas;
	public Dictionary<string, string> lastOptions;
	public Dictionary<string, string> initOptions;
	/// <summary>
	/// Friend data is keyed by a string, with one P_FriendData per key.
	/// </summary>
	public Dictionary<string, P_FriendData> friendDatas;
	public Dictionary<string, int> eventDatas;
	public P_Advertisement advertisement;
	public P_PromotionPopup C_SpecialProduct;
}

/// <summary>
/// These replies add no fields; everything they return arrives in the base's C_* fields.
/// </summary>
public class ToC_BUYITEM : ToC_PACKETBASE {}
public class ToC_CHARACTERLEVELUP : ToC_PACKETBASE {}
public class ToC_RIDELEVELUP : ToC_PACKETBASE {}
public class ToC_RIDEEVOLUTION : ToC_PACKETBASE {}
public class ToC_CHARACTERUNLOCK : ToC_PACKETBASE {}
public class ToC_RIDEUNLOCK : ToC_PACKETBASE {}
public class ToC_AGREE : ToC_PACKETBASE {}
public class ToC_COACC : ToC_PACKETBASE {}
public class ToC_REVIVE : ToC_PACKETBASE {}
public class ToC_LIFETICK : ToC_PACKETBASE {}
public class ToC_ACCEPTMESSAGE : ToC_PACKETBASE {}
public class ToC_BUYLIFE : ToC_PACKETBASE {}
public class ToC_BUYMONEY : ToC_PACKETBASE {}
public class ToC_COLLECTPETPRODUCT : ToC_PACKETBASE {}
public class ToC_REMOVEDATA : ToC_PACKETBASE {}
public class ToC_POSTTOWEIBO : ToC_PACKETBASE {}

/// <summary>
/// Each of these adds a single field to the base fields.
/// </summary>
public class ToC_ADDPETSLOT : ToC_PACKETBASE { public int totalPetSlot; }
public class ToC_BUYPET : ToC_PACKETBASE { public string newPetId; }
public class ToC_COMBINEPET : ToC_PACKETBASE { public string newPetId; }
public class ToC_OPENREWARDBOX : ToC_PACKETBASE { public string reward; }
public class ToC_MSGBLOCKTOGGLE : ToC_PACKETBASE { public string msgBlock; }
public class ToC_MESSAGELIST : ToC_PACKETBASE { public Dictionary<string, P_Message> messages; }

public class ToC_SYSTEMALERT : ToC_PACKETBASE
{
	public string systemAlertCode;
	public string msgText;
}

public class ToC_EVENT : ToC_PACKETBASE
{
	public string eventId;
	public int eventVal;
}

/// <summary>
/// Two of these fields share their names with GAME_DATA.inviteNoticeText and inviteFriendText,
/// which SceneManager.updateText shows.
/// </summary>
public class ToC_INVITEDLIST : ToC_PACKETBASE
{
	public string[] invitedList;
	public int invitedCount;
	public string invitePopupText;
	public string inviteSMSPopupText;
	public string inviteWeiboPopupText;
	public string inviteFriendText;
	public string inviteNoticeText;
}

public class ToC_INVITEFREIND : ToC_PACKETBASE
{
	public int invitedCount;
	public string msgText;
}

public class ToC_SENDMESSAGE : ToC_PACKETBASE
{
	public string msgText;
	public string msgCode;
	public int nextSendLifeTime;
}

/// <summary>
/// advList is an array of P_PlayGameAdv, the shape AdvertisePanel mirrors; playOptions is a plain
/// string array.
/// </summary>
public class ToC_PLAYGAME : ToC_PACKETBASE
{
	public string sKey;
	public string petId;
	public string petId2;
	public string playItems;
	public string characterCode;
	public string rideCode;
	public string random;
	public string gameNotice;
	public string[] playOptions;
	public P_PlayGameAdv[] advList;
}

/// <summary>
/// Repeats many ToC_INIT record fields under the same names (todayMissionStatus, bestScore,
/// bestDist, weekScore, myLastWeekScore, messageCount, bestOpts, weekOpts, resetRecordMsg,
/// statDatas). It adds weekDist, updatedFriendDatas, playResult and promotion.
/// </summary>
public class ToC_FINISHGAME : ToC_PACKETBASE
{
	public int todayMissionStatus;
	public int bestScore;
	public int bestDist;
	public int weekScore;
	public int myLastWeekScore;
	public int weekDist;
	public int messageCount;
	public string bestOpts;
	public string weekOpts;
	public string resetRecordMsg;
	public Dictionary<string, string> statDatas;
	public Dictionary<string, P_FriendData> updatedFriendDatas;
	public string[] playResult;
	/// <summary>
	/// Uses the same P_PromotionPopup type as ToC_INIT.C_SpecialProduct.
	/// </summary>
	public P_PromotionPopup promotion;
}
