// Request packets (client to server); cmd is the class name, the game commands carry userId and accessToken.

public class ToS_PACKETBASE
{
	/// <summary>
	/// Every request that derives from this class carries cmd, userId and accessToken. ToS_START
	/// and ToS_AUTH do not derive from it and have no accessToken.
	/// </summary>
	public string cmd;
	public string userId;
	public string accessToken;
}

/// <summary>
/// Carries only the command and the client version: no user or token.
/// </summary>
public class ToS_START
{
	public string cmd;
	public string clientVersion;
}

/// <summary>
/// Sends userId with a kakaoToken, the client version, a friends array and device details. Like
/// ToS_START, it declares its own cmd.
/// </summary>
public class ToS_AUTH
{
	public string cmd;
	public string userId;
	public string kakaoToken;
	public string clientVersion;
	public string[] friends;
	public string deviceName;
	public string osInfo;
	public string macAddress;
	public string appId;
}

public class ToS_INIT : ToS_PACKETBASE
{
	public string countryCode;
	public string deviceToken;
}

/// <summary>
/// These requests send only the base fields.
/// </summary>
public class ToS_REFRESHBILLING : ToS_PACKETBASE {}
public class ToS_ADDPETSLOT : ToS_PACKETBASE {}
public class ToS_BUYPET : ToS_PACKETBASE {}
public class ToS_AGREE : ToS_PACKETBASE {}
public class ToS_COACC : ToS_PACKETBASE {}
public class ToS_INVITEDLIST : ToS_PACKETBASE {}
public class ToS_REVIVE : ToS_PACKETBASE {}
public class ToS_OPENREWARDBOX : ToS_PACKETBASE {}
public class ToS_LIFETICK : ToS_PACKETBASE {}
public class ToS_MESSAGELIST : ToS_PACKETBASE {}
public class ToS_REMOVEDATA : ToS_PACKETBASE {}

/// <summary>
/// Each adds one field, mostly a code or id of the thing acted on. lifeCount and moneyCount are
/// ints; type and msgBlock are text.
/// </summary>
public class ToS_BUYITEM : ToS_PACKETBASE { public string itemCode; }
public class ToS_CHARACTERLEVELUP : ToS_PACKETBASE { public string characterCode; }
public class ToS_CHARACTERUNLOCK : ToS_PACKETBASE { public string characterCode; }
public class ToS_RIDELEVELUP : ToS_PACKETBASE { public string rideCode; }
public class ToS_RIDEEVOLUTION : ToS_PACKETBASE { public string rideCode; }
public class ToS_RIDEUNLOCK : ToS_PACKETBASE { public string rideCode; }
public class ToS_SYSTEMALERT : ToS_PACKETBASE { public string systemAlertCode; }
public class ToS_INVITEFRIEND : ToS_PACKETBASE { public string friendId; }
public class ToS_ACCEPTMESSAGE : ToS_PACKETBASE { public string msgCode; }
public class ToS_BUYLIFE : ToS_PACKETBASE { public int lifeCount; }
public class ToS_BUYMONEY : ToS_PACKETBASE { public int moneyCount; }
public class ToS_COLLECTPETPRODUCT : ToS_PACKETBASE { public string petId; }
public class ToS_POSTTOWEIBO : ToS_PACKETBASE { public string type; }
public class ToS_MSGBLOCKTOGGLE : ToS_PACKETBASE { public string msgBlock; }

public class ToS_SENDMESSAGE : ToS_PACKETBASE
{
	public string friendId;
	public string type;
}

public class ToS_COMBINEPET : ToS_PACKETBASE
{
	public string mainPetId;
	public string materialPetId;
}

public class ToS_EVENT : ToS_PACKETBASE
{
	public string eventCode;
	public int eventValue;
}

/// <summary>
/// The character, ride and two pet fields share their names with the ToC_PLAYGAME reply. Items go
/// as one buyItemList string.
/// </summary>
public class ToS_PLAYGAME : ToS_PACKETBASE
{
	public string characterCode;
	public string rideCode;
	public string petId;
	public string petId2;
	public string buyItemList;
}

/// <summary>
/// Score, distance, money, mission success and beatCount go as ints; playData and sCode go as
/// strings.
/// </summary>
public class ToS_FINISHGAME : ToS_PACKETBASE
{
	public int playScore;
	public int playDistance;
	public int playMoney;
	public int todayMissionSuccess;
	public int beatCount;
	public string playData;
	public string sCode;
}
