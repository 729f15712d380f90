// Tests of 002_lormevex's own rules: security helpers, Sfloat, the protocol hashes and the price table parsing.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using lormevex;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the same named collection never run at the same time. These tests write static state
/// (GAME_DATA, Shop), and that state outlives each test.
/// </summary>
[Collection("Engine")]
public class LormevexTests
{
	/// <summary>
	/// Looks up only non-public instance methods on the runtime type. A missing name gives a null
	/// method, so Invoke fails with a NullReferenceException. An exception thrown inside the method
	/// reaches the test wrapped in a TargetInvocationException.
	/// </summary>
	static object CallPrivate(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
	}

	[Fact]
	public void AuthTokenIsTripleDesOfTheTokenKeyedBySha1OfTheUserId()
	{
		// The key is the first 24 hex characters of the user id's SHA-1 string.
		Assert.Equal("093a907b7a817b81b89a12be", SecurityData.SHAstring("100000001").Substring(0, 24));
		// The ciphertext is pinned, so any change to the key prefix, the fixed second argument or
		// the encoding changes this value.
		Assert.Equal("K4IDxnyHEAY=", SecurityData.EncryptData("tok", SecurityData.SHAstring("100000001").Substring(0, 24), "WRKTOKEN"));
		// The same key and second argument bring the ciphertext back to the original token.
		Assert.Equal("tok", SecurityData.DecryptData("K4IDxnyHEAY=", SecurityData.SHAstring("100000001").Substring(0, 24), "WRKTOKEN"));
	}

	[Fact]
	public void RequestAndReplyHashesUseTheirKeys()
	{
		// The component is added to a fresh GameObject so the private hash methods run on a real
		// instance.
		LormevexServerConnecter cn = new GameObject("LormevexServerConnecter").AddComponent<LormevexServerConnecter>();
		// The request hash is taken over the literal body "null", and the reply hash over a JSON
		// body. Each digest is pinned separately.
		Assert.Equal("b537d40c71206991ef9bfe32dbd8cb3b18b3dfaa", CallPrivate(cn, "getShaStrToS", "null"));
		Assert.Equal("ab45a469786a9f7bc62bb1adeb86c296266f5b1e", CallPrivate(cn, "getShaStrToC", "{\"cmd\":\"ToC_AUTH\"}"));

		LormevexServer ls = new GameObject("LormevexServer").AddComponent<LormevexServer>();
		// Casting to object keeps the string array as one argument. Otherwise params would take it
		// as the whole argument list, passing "a" and "b" as two arguments.
		Assert.Equal("3da85cf4e353f14b468e555bc319574d05efb53a", CallPrivate(ls, "secu", (object)new string[] { "a", "b" }));
	}

	// A reply without the hash separator, or naming no packet, is refused as a bad reply and the next request still runs.
	[Fact]
	public void ABrokenReplyIsRefusedAndTheNextRequestRuns()
	{
		LormevexServerConnecter cn = new GameObject("LormevexServerConnecter").AddComponent<LormevexServerConnecter>();
		// With hash checking on, a reply must be "hash|body", and the hash must be the reply hash
		// of that body.
		cn.isCheckHash = true;
		List<string> got = new List<string>();
		// Errors append "cmd:code" and successes append the bare command, so the list shows both
		// the order and the outcome of each request.
		cn.onServerReqError = (cmd, msg, code, lv) => got.Add(cmd + ":" + code);
		string bad = "{\"cmd\":\"ToC_NOSUCHPACKET\"}", good = "{\"cmd\":\"ToC_PACKETBASE\"}";
		// The replies are served in this order. A gets a body with no separator, B gets a
		// correctly hashed body naming an unknown packet, and C gets a correctly hashed good
		// packet.
		Queue<string> replies = new Queue<string>(new[] { bad, CallPrivate(cn, "getShaStrToC", bad) + "|" + bad, CallPrivate(cn, "getShaStrToC", good) + "|" + good });
		// Binding to port 0 makes the OS pick a free loopback port. The probe is stopped so
		// HttpListener can register that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		using (HttpListener http = new HttpListener())
		{
			// HttpListener prefixes must end in "/", which the url already does.
			http.Prefixes.Add(url);
			http.Start();
			// The background thread answers one request per queued reply and ends when the queue
			// is empty. An HttpListenerException raised when the listener closes ends the loop
			// quietly.
			new Thread(() => { try { while (replies.Count > 0) { HttpListenerResponse r = http.GetContext().Response; byte[] b = Encoding.UTF8.GetBytes(replies.Dequeue()); r.OutputStream.Write(b, 0, b.Length); r.Close(); } } catch (HttpListenerException) { } }) { IsBackground = true }.Start();
			// All three requests are queued at once. The expected A, B, C order relies on them
			// being answered in the order sent.
			foreach (string cmd in new[] { "A", "B", "C" })
				cn.request(cmd, url, null, (c, data) => got.Add(c));
			// Frames are pumped until all three callbacks have fired or the limit of 10 is
			// reached.
			EngineLoop.RunUntil(() => got.Count == 3, 10);
		}
		// Both broken replies report code 10002, and C still succeeds after them.
		Assert.Equal(new[] { "A:10002", "B:10002", "C" }, got);
	}

	[Fact]
	public void EncryptDecryptRoundTripsAndRejectsAWrongChecksum()
	{
		int sum = 0;
		// Encrypt fills sum by reference, and Decrypt needs that sum back.
		byte[] data = SecurityData.Encrypt("123.5", ref sum);
		// The stored bytes must differ from the plain UTF-16 bytes of the value.
		Assert.NotEqual(System.Text.Encoding.Unicode.GetBytes("123.5"), data);
		Assert.Equal("123.5", SecurityData.Decrypt(data, sum));
		// A checksum that is off by one makes Decrypt return "0" instead of the value.
		Assert.Equal("0", SecurityData.Decrypt(data, sum + 1));
	}

	[Fact]
	public void SfloatKeepsItsValueThroughArithmetic()
	{
		Sfloat s = 2.5f;
		// 2.5 converted implicitly, plus one, gives 3.5.
		s++;
		Assert.Equal(3.5f, (float)s);
		Assert.True(s > 3f && s <= 3.5f && s == 3.5f);
		Sfloat none = null;
		// The == and != operators must accept a null operand on either side without dereferencing
		// it.
		Assert.True(none == null && s != null && !(s == null) && !(none != null));
		// Subtracting an int works: 3.5 - 4 = -0.5.
		s = s - 4;
		Assert.Equal(-0.5f, (float)s);
	}

	[Fact]
	public void PriceTableIsParsedIntoShop()
	{
		ToC_PACKETBASE toc = new ToC_PACKETBASE();
		toc.C_PriceDatas = new P_PriceData();
		// Each entry is a ';'-separated list of KEY:VALUE pairs. The first key names the product.
		toc.C_PriceDatas.item = new string[] { "I:ITM1;M:500;G:0;ICON:shoes;DC:N" };
		toc.C_PriceDatas.life = new string[] { "L:5;M:0;G:10;ICON:life5;DC:N;GIFT:Y" };
		toc.C_PriceDatas.money = new string[] { "M:1000;G:20;ICON:coin;DC:N;GIFT:N" };
		toc.C_PriceDatas.gold = new string[] { "C:6;P:gold_01;G:60;ICON:ruby;DC:N;GIFT:Y;PN:Ruby60;CM:0;BONUS:5" };
		toc.C_PriceDatas.character = new string[] { "C:CH02;M:3000;G:0;ICON:ch2;OP:1;DC:N" };
		// The second, EV-keyed entry for the same ride is stored under "RD01_1", as the later
		// check shows.
		toc.C_PriceDatas.ride = new string[] { "R:RD01;M:2000;G:0;OP:0;DC:N", "EV:RD01;M:0;G:30;OP:0;DC:N" };
		toc.C_PriceDatas.ev_ride = new string[] { "R:RD01;M:0;G:40;OP:0;DC:N" };
		// The SPECIAL entry is positional: pet id, total seconds, item list. The other entry is
		// keyed, and LIST is ','-separated.
		toc.C_PriceDatas.pet = new string[] { "SPECIAL;PT07;3600;ITM1:1", "M:1500;LIST:PT01,PT02;CMB_B_M:100;CMB_C_M:200;CMB_D_M:300" };
		toc.C_PriceDatas.petslot = new string[] { "G:15" };
		// X holds '|'-separated prices, one per level: 100|200|300.
		toc.C_PriceDatas.leveluplist = new string[] { "TYPE:A;X:100|200|300" };
		toc.C_PriceDatas.leveluptype = new string[] { "CODE:CH02;TYPE:A" };

		LormevexServer ls = new GameObject("LormevexServer").AddComponent<LormevexServer>();
		// The "INIT" command makes checkChangedData parse the price table into Shop's static
		// fields.
		CallPrivate(ls, "checkChangedData", "INIT", toc);

		Assert.Equal(500, Shop.itemPriceList[0].money);
		// The life entry L:5 is named "LIFE_5".
		Assert.Equal("LIFE_5", Shop.lifePriceList[0].name);
		Assert.Equal(10, Shop.lifePriceList[0].gold);
		Assert.Equal(1000, Shop.moneyPriceList[0].amount);
		ItemPrice ruby = Shop.getGoldItemById("gold_01");
		// The cash price stays a string ("6").
		Assert.Equal("6", ruby.cash);
		Assert.Equal("Ruby60", ruby.displayName);
		Assert.Equal(3000, Shop.characterPriceList["CH02"].money);
		Assert.Equal(2000, Shop.ridePriceList["RD01"].money);
		Assert.Equal(30, Shop.ridePriceList["RD01_1"].gold);
		Assert.Equal(40, Shop.rideEvPriceList1["RD01"].gold);
		Assert.Equal(3600, Shop.petAbillities["PT07"].totalSec);
		Assert.Equal(1500, Shop.petPrice);
		Assert.Equal(new string[] { "PT01", "PT02" }, Shop.petList);
		Assert.Equal(300, Shop.combinePriceD);
		Assert.Equal(15, Shop.petSlotPrice);
		Assert.Equal(new int[] { 100, 200, 300 }, Shop.levelupPriceList["A"].ConvertAll(p => p.money));
		Assert.Equal("A", Shop.levelupPriceLink["CH02"]);
	}

	[Fact]
	public void PlayerDatasAndItemsAreApplied()
	{
		ToC_PACKETBASE toc = new ToC_PACKETBASE();
		toc.C_PlayerDatas = new Dictionary<string, string>();
		// Each value is a ','-separated KEY:VALUE list. CHANGED is the delta and the named key is
		// the new total.
		toc.C_PlayerDatas["LIFE"] = "CHANGED:-1,LIFE:4,NEXTLIFETIME:300";
		toc.C_PlayerDatas["MONEY"] = "CHANGED:50,MONEY:1050";
		toc.C_PlayerDatas["GOLD"] = "CHANGED:0,GOLD:7";
		toc.C_ItemDatas = new Dictionary<string, int>();
		toc.C_ItemDatas["ITM1"] = 2;
		toc.C_ItemDatas["ITM2"] = 3;

		LormevexServer ls = new GameObject("LormevexServer").AddComponent<LormevexServer>();
		// The same parsing runs for a non-INIT command, here "LIFETICK".
		CallPrivate(ls, "checkChangedData", "LIFETICK", toc);

		Assert.Equal(4, GAME_DATA.life);
		Assert.Equal(-1, GAME_DATA.changed_Life);
		Assert.Equal(300, GAME_DATA.lifeTime);
		Assert.Equal(1050, GAME_DATA.money);
		Assert.Equal(50, GAME_DATA.changed_Money);
		Assert.Equal(7, GAME_DATA.gold);
		// ITM1 and ITM2 land in item slots 0 and 1.
		Assert.Equal(new int[] { 2, 3 }, new int[] { GAME_DATA.localUser.items[0], GAME_DATA.localUser.items[1] });
	}
}
