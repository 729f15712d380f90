// Stand-in for the game's server (not available here): the per-user records and the price table that INIT sends.
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public class Ride
	{
		public int level = 1;
		public int evolution;
	}

	public class Pet
	{
		public int count;
		public long productAt;	// unix time a legend pet's product is ready
	}

	public class Payment
	{
		public string productId;
		public int cash;
		public int gold;
		public bool reported;	// sent to the client once as C_PlayerDatas PAYMENT
	}

	// One player. Seeds (JSON: userId -> these fields) may set any of them.
	public class User
	{
		public string userId;
		public int life = 5;
		public long nextLifeTime;	// unix time of the next life while below the cap, 0 = none
		public int money = 5000;	// coins
		public int gold = 10;		// ruby
		public Dictionary<string, int> items = new Dictionary<string, int> { { "ITM1", 0 }, { "ITM2", 0 }, { "ITM3", 0 }, { "ITM4", 0 } };
		public Dictionary<string, int> characters = new Dictionary<string, int> { { "CHAR1", 1 } };
		public Dictionary<string, Ride> rides = new Dictionary<string, Ride>();
		public Dictionary<string, Pet> pets = new Dictionary<string, Pet>();
		public int petSlots = 1;
		public Dictionary<string, P_Message> messages = new Dictionary<string, P_Message>();
		public Dictionary<string, P_Message> alerts = new Dictionary<string, P_Message>();
		public int msgSeq;
		public int bestScore, bestDist, weekScore, weekDist, lastWeekScore, lastWeekDist;
		public string bestOpts = "", weekOpts = "", lastWeekOpts = "";
		public long week;	// week number of weekScore; 0 = the current week
		public bool weekResetMsg;
		public int agreed;
		public string msgBlock = "N";
		public List<string> friends = new List<string>();
		public List<string> invited = new List<string>();
		public Dictionary<string, long> nextSend = new Dictionary<string, long>();	// friend -> unix time a life may be sent again
		public List<Payment> payments = new List<Payment>();
		public Dictionary<string, int> stats = new Dictionary<string, int> { { "PLAY", 0 }, { "DIST", 0 }, { "BEAT", 0 }, { "MONEY", 0 } };
		public Dictionary<string, string> lastOptions = new Dictionary<string, string> { { "CHARACTER", "CHAR1" }, { "RIDE", "" }, { "PET", "" }, { "PET2", "" } };
		public Dictionary<string, int> events = new Dictionary<string, int>();
		public List<string> notices = new List<string>();	// notify messages, sent once with the next reply
		public P_ActionPopup actionPopup;	// sent once with the next reply
		public P_PromotionPopup promotion;	// the sale offered with INIT and FINISH; bought at its price
		public long missionDay = -1;	// day the daily mission was done
		public int rewardBoxes;		// boxes granted and not yet opened
		public int sentLives;
		public string deviceName, osInfo, macAddress, appId, countryCode, deviceToken;
		public string sKey;		// the game in play (PLAYGAME..FINISHGAME)
		public string finishedCode;	// the last game finished (its FINISHGAME's sCode) and its reply, for a FINISH sent again
		public ToC_FINISHGAME finished;
		public string playOpts;
		public bool revived;
	}

	// The price table in the wire format LormevexServer.itemPriceParse reads; codes as the client's own tables name them.
	public static class Prices
	{
		public static readonly string[] PetCodes = Codes("N", 26).Concat(Codes("R", 10)).Concat(Codes("S", 8)).Concat(Codes("L", 7)).ToArray();

		static IEnumerable<string> Codes(string cls, int n)
		{
			return Enumerable.Range(1, n).Select(i => "PET_" + cls + "_" + i.ToString("D3"));
		}

		static string Steps(int first, int step)
		{
			return string.Join("|", Enumerable.Range(0, 25).Select(i => (first + step * i).ToString()));
		}

		public static P_PriceData Build()
		{
			string[] products = { "MONEY:1000", "ITM1:1", "ITM2:1", "ITM3:1", "ITM4:1", "MONEY:2000", "GOLD:1" };
			return new P_PriceData {
				item = new[] { "I:ITM1;M:500;G:0", "I:ITM2;M:2500;G:0", "I:ITM3;M:1000;G:0", "I:ITM4;M:2000;G:0" },
				life = new[] { "L:5;M:0;G:5", "L:12;M:0;G:10", "L:25;M:0;G:20", "L:40;M:0;G:30", "L:70;M:0;G:50", "L:150;M:0;G:100" },
				money = new[] { "M:2000;G:5", "M:5000;G:10", "M:24000;G:50", "M:52000;G:100", "M:160000;G:300", "M:300000;G:500" },
				gold = new[] { "C:1;P:wr_ruby_10;G:10;PN:10红宝石;CM:0;GIFT:Y", "C:5;P:wr_ruby_55;G:55;PN:55红宝石;CM:0;GIFT:Y",
					"C:10;P:wr_ruby_120;G:120;PN:120红宝石;CM:0;GIFT:Y", "C:30;P:wr_ruby_360;G:360;PN:360红宝石;CM:0;GIFT:Y",
					"C:50;P:wr_ruby_675;G:675;PN:675红宝石;CM:0;GIFT:Y" },
				character = new[] { "C:CHAR2;M:15000;G:0;OP:0", "C:CHAR3;M:30000;G:0;OP:0", "C:CHAR4;M:35000;G:0;OP:0", "C:CHAR5;M:0;G:60;OP:0" },
				ride = new[] { "R:RIDE1;M:0;G:30;OP:0", "R:RIDE2;M:0;G:50;OP:0", "R:RIDE3;M:0;G:80;OP:0", "R:RIDE4;M:0;G:100;OP:0", "R:RIDE5;M:0;G:150;OP:0" },
				ev_ride = Enumerable.Range(1, 5).Select(i => "R:RIDE" + i + ";M:0;G:100;OP:0").ToArray(),
				pet = new[] { "M:5000;LIST:" + string.Join(",", PetCodes) + ";CMB_B_M:30000;CMB_C_M:10000;CMB_D_M:3000" }
					.Concat(Enumerable.Range(0, 7).Select(i => "SPECIAL;PET_L_00" + (i + 1) + ";14400;" + products[i])).ToArray(),
				petslot = new[] { "G:30" },
				leveluplist = new[] { "TYPE:CHAR;X:" + Steps(1000, 500), "TYPE:RIDE;X:" + Steps(1500, 700), "TYPE:RIDEEV;X:" + Steps(3000, 1000) },
				leveluptype = Enumerable.Range(1, 5).Select(i => "CODE:CHAR" + i + ";TYPE:CHAR")
					.Concat(Enumerable.Range(1, 5).Select(i => "CODE:RIDE" + i + ";TYPE:RIDE"))
					.Concat(Enumerable.Range(1, 5).Select(i => "CODE:RIDE" + i + "_EV1;TYPE:RIDEEV")).ToArray()
			};
		}

		// "K:V;K:V" -> K -> V
		public static Dictionary<string, string> F(string entry)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach(string[] kv in entry.Split(';').Select(p => p.Split(':')))
				if(kv.Length > 1) d[kv[0]] = kv[1];
			return d;
		}

		public static Dictionary<string, string> Find(string[] list, string key, string value)
		{
			return list == null ? null : list.Select(F).FirstOrDefault(f => f.TryGetValue(key, out string v) && v == value);
		}

		public static int I(Dictionary<string, string> f, string key)
		{
			return f.TryGetValue(key, out string v) ? int.Parse(v) : 0;
		}
	}
}
