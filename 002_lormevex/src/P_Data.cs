// Data objects carried inside the reply packets (ToC_*).
using System.Collections.Generic;

/// <summary>
/// The level is text here, not a number; the same holds for P_Ride's level and evolution.
/// </summary>
public class P_Character
{
	public string level;
}

public class P_Ride
{
	public string level;
	public string evolution;
}

public class P_Pet
{
	public string type;
	public int count;
	public int leftProductSec;
	public string product;
}

public class P_Message
{
	public string type;
	public string text;
}

public class P_FriendData
{
	public int bscr;
	public int twscr;
	public int lwscr;
	public int twdst;
	public int lwdst;
	public int nmls;
	public string bopts;
	public string twopts;
	public string msgblk;
}

/// <summary>
/// Holds one string array per priced category (items, lives, money, gold, characters, rides, pets,
/// pet slots and so on); the values stay text in this class.
/// </summary>
public class P_PriceData
{
	public string[] item;
	public string[] life;
	public string[] money;
	public string[] gold;
	public string[] chinamobile;
	public string[] character;
	public string[] ride;
	public string[] ev_ride;
	public string[] pet;
	public string[] petslot;
	public string[] leveluplist;
	public string[] leveluptype;
}

public class P_Advertisement
{
	public string imgUrl_RunButton;
	public string imgUrl_RewardBox;
}

/// <summary>
/// These are the same five values AdvertisePanel holds as type, text, imgURL, size and distance.
/// AdvertisePanel compares distance × 10 with Main.distance.
/// </summary>
public class P_PlayGameAdv
{
	public int type;
	public string text;
	public string imgUrl;
	public int size;
	public float dist;
}

public class P_PromotionPopup
{
	public string productType;
	public string title;
	public string text;
	public string priceText;
	public string icon;
	public string productId;
	/// <summary>
	/// The options are a free key/value map with string keys and values;
	/// P_AttendanceEventData.reward has the same shape.
	/// </summary>
	public Dictionary<string, string> options;
}

public class P_ActionPopup
{
	public float delay;
	public string button;
	public string contents;
	public string eventId;
	public int eventVal;
	public string action;
}

public class P_AttendanceEventData
{
	public string msg;
	public Dictionary<string, string> reward;
	public int day;
}
