// Stand-in for the game's server (not available here): HTTP on 127.0.0.1 (check.php, start, auth, game, billing notify) in the wire format LormevexServerConnecter reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using JsonFx.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	// A refusal: sent as ERROR|{"cmd","errAct","errMsg"}.
	public class Refuse : Exception
	{
		public int Act;
		public Refuse(int act, string msg) : base(msg) { Act = act; }
	}

	public partial class Server
	{
		public const string ToServerKey = "<TO_SERVER_HASH_KEY>", ToClientKey = "<TO_CLIENT_HASH_KEY>";

		public Dictionary<string, User> Users = new Dictionary<string, User>();
		public Dictionary<string, string> Tokens = new Dictionary<string, string>();	// accessToken -> userId
		public int CheckMode;			// check.php MODE: 0 go on, 1 notice, 2 update
		public string CheckMsg = "";
		public string CheckUrl;			// check.php URL with MODE 2 (the update page); null = the start URL
		public bool BreakReplyHash;		// spoils the hash of the next replies (the client's 10002)
		public int NoticeMode;			// START noticeMode: 0 login, 1 notice then login, 2 notice then restart
		public string NoticeMsg = "";
		public string Tips = "小心脚下的障碍物！|收集金币可以购买道具。|邀请好友一起跑吧！";
		public string RcmClientVer = "1.0", RcmClientMsg = "有新版本了，要去更新吗？";
		public string[] NoticeMessages = new string[0];
		public string TryPlay = "";		// INIT's TRYPLAY option: "TYPE:CHAR|CODE:…|TEXT:…" opens the try popup
		public P_AttendanceEventData Attendance;	// sent with INIT: opens the daily-event popup
		public string EventButton = "";	// INIT's event button: "" none, "http…[|text]" a page to open, else a text
		public int LifeMax = 5, LifeSeconds = 480, SendLifeSeconds = 3600, PlayMoneyMax = 50000, RevivePrice = 3, RewardEvery = 5, MaxLevel = 25;
		public double CombineRate = 0.5;
		public long ClockOffset;		// seconds added to the clock
		public long? StoppedClock;		// the clock stands at these seconds (null: it runs)
		public Random Rng = new Random();
		public bool RefuseAuth;			// AUTH refuses every 360 token (10005)
		public int FinishDelay;			// seconds the reply to a FINISHGAME that records a game waits (a slow server; the client gives up at 10 s)
		public P_PriceData PriceData = Prices.Build();
		public Dictionary<string, string> Texts = new Dictionary<string, string> {
			{ "INVITEPOPUPTEXT", "邀请好友一起玩，每邀请5位好友可获得一个奖励箱！" },
			{ "INVITESMSPOPUPTEXT", "用短信邀请好友一起玩吧！" },
			{ "INVITEFRIENDTEXT", "{from}邀请{to}一起玩旋风跑跑！" },
			{ "INVITENOTICETEXT", "邀请好友可获得奖励。" },
			{ "SENDLIFETEXT", "{from}送给{to}一双鞋子！" },
			{ "SENDWINTEXT", "{from}超越了{to}，送你一双鞋子！" },
			{ "SENDMSGPOPUP_WIN", "超越了{to}！送一双鞋子炫耀一下吧？" },
			{ "SENDMSGPOPUP_GIFTRUBY_CONFIRM", "要送给{to} {giftruby}个红宝石吗？" },
			{ "SENDMSGPOPUP_GIFTRUBY_COMPLETE", "已送给{to} {giftruby}个红宝石。" },
			{ "POPUP_WEIBO_BESTSCORE", "要把最高分分享到新浪微博吗？" },
			{ "POPUP_WEIBO_RANKING", "要把排行榜分享到新浪微博吗？" },
			{ "POST_WEIBO_BESTSCORE", "我在旋风跑跑创造了新纪录！" },
			{ "POST_WEIBO_RANKING", "看看我在旋风跑跑的排名！" },
			{ "ERR_WEIBO_LOGIN", "新浪微博登录失败。" },
			{ "LIFEMSG", "{from}送给你一双鞋子。" },
			{ "GIFTALERT", "好友送给你{0}个红宝石！" },
			{ "RESETRECORDMSG", "上周排行已结算！" }
		};
		public string Url { get; private set; }

		HttpListener listener;
		Thread thread;
		HashSet<string> orders = new HashSet<string>();
		string gameBase;	// Url/gameCode of the request in hand
		int[] before;		// life, money, gold when the command arrived

		public void Start(int port, string seedJsonPath = null)
		{
			JObject seed = JObject.Parse(seedJsonPath == null ? "{}" : File.ReadAllText(seedJsonPath));
			if(seed.TryGetValue("server", out JToken settings) && seed.Remove("server"))
				Newtonsoft.Json.JsonConvert.PopulateObject(settings.ToString(), this);	// "server": this server's settings (its public fields by name)
			if(seedJsonPath != null)
				foreach(KeyValuePair<string, User> kv in JsonReader.Deserialize<Dictionary<string, User>>(seed.ToString()))
				{
					kv.Value.userId = kv.Key;
					Users[kv.Key] = kv.Value;
				}
			if(port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			if(listener == null) return;
			listener.Close();
			thread.Join();
			listener = null;
		}

		void Loop()
		{
			while(true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch(Exception) { return; }
				int status = 200;
				object body;
				try
				{
					lock(Users) body = Route(ctx.Request, ref status);
				}
				catch(Exception e)
				{
					Console.Error.WriteLine(e);
					body = "ERROR|" + JsonWriter.Serialize(new ToC_ERROR { cmd = "", errAct = "108", errMsg = "服务器内部错误。" });
				}
				byte[] bytes = body as byte[] ?? Encoding.UTF8.GetBytes((string)body);
				try
				{
					ctx.Response.StatusCode = status;
					ctx.Response.ContentType = body is byte[] ? "image/png" : "text/plain; charset=utf-8";
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				}
				catch(Exception) {}
			}
		}

		object Route(HttpListenerRequest req, ref int status)
		{
			string[] seg = req.Url.AbsolutePath.Trim('/').Split('/');
			Dictionary<string, string> form = ReadForm(req);
			if(seg.Length == 2 && seg[0] == "billing" && seg[1] == "notify")
				return Notify(form, ref status);
			if(seg.Length == 2 && seg[0] == "img")
				return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
			string baseUrl = Url + "/" + seg[0];
			switch(seg.Length == 2 ? seg[1] : "")
			{
			case "check.php":
				return JsonWriter.Serialize(new ToC_CHECK { cmd = "ToC_CHECK", MODE = CheckMode, MSG = CheckMsg, URL = CheckUrl ?? baseUrl + "/start" });
			case "start":
			case "auth":
			case "game":
				return Hashed(seg[1], baseUrl, form);
			}
			status = 404;
			return "not found";
		}

		// Every reply after check.php: HASH|JSON, or ERROR|{...} for a refusal.
		string Hashed(string kind, string baseUrl, Dictionary<string, string> form)
		{
			string local = kind == "auth" ? "AUTH" : kind == "start" ? "" : null;
			try
			{
				form.TryGetValue("data", out string data);
				form.TryGetValue("hash", out string hash);
				if(data == null || hash != SecurityData.SHAstring(ToServerKey + data))
					throw new Refuse(160, "请求签名错误。");
				string cmd = JsonReader.Deserialize<BaseJsonObj>(data).cmd ?? "";
				local = local ?? LocalCmd(cmd);
				object reply;
				if(kind == "start" && cmd == "ToS_START")
					reply = new ToC_START { cmd = "ToC_START", tip = Tips, tokenUrl = baseUrl + "/token", authUrl = baseUrl + "/auth",
						noticeMode = NoticeMode.ToString(), noticeMsg = NoticeMsg, ccs = "" };
				else if(kind == "auth" && cmd == "ToS_AUTH")
					reply = Auth(JsonReader.Deserialize<ToS_AUTH>(data), baseUrl);
				else if(kind == "game")
				{
					gameBase = baseUrl;
					reply = Game(cmd, data);
				}
				else
					throw new Refuse(107, "未知命令。");
				string json = JsonWriter.Serialize(reply);
				return SecurityData.SHAstring(ToClientKey + json + (BreakReplyHash ? "x" : "")) + "|" + json;
			}
			catch(Refuse r)
			{
				return "ERROR|" + JsonWriter.Serialize(new ToC_ERROR { cmd = local ?? "", errAct = r.Act.ToString(), errMsg = r.Message });
			}
		}

		// The client's local name of a command (what NetworkManager switches on), from the ToS class name.
		static string LocalCmd(string tos)
		{
			string name = tos.StartsWith("ToS_") ? tos.Substring(4) : tos;
			string[] map = { "CHARACTERLEVELUP=BUYLEVELUP", "RIDELEVELUP=BUYLEVELUP", "RIDEEVOLUTION=BUYEVOLUTION", "CHARACTERUNLOCK=UNLOCK_CHARACTER",
				"RIDEUNLOCK=UNLOCK_RIDE", "BUYPET=UNLOCK_PET", "REVIVE=RUBYRELAY", "ACCEPTMESSAGE=ACCEPTLIFE", "BUYMONEY=BUYCOIN",
				"POSTTOWEIBO=POST_TO_WEIBO", "PLAYGAME=START", "FINISHGAME=FINISH", "SENDMESSAGE=SENDLIFE", "MESSAGELIST=LIFEMSGLIST", "MSGBLOCKTOGGLE=MESSAGE_BLOCK" };
			string hit = map.FirstOrDefault(m => m.StartsWith(name + "="));
			return hit == null ? name : hit.Substring(name.Length + 1);
		}

		ToC_AUTH Auth(ToS_AUTH p, string baseUrl)
		{
			if(string.IsNullOrEmpty(p.userId))
				throw new Refuse(106, "用户ID错误。");
			string token = PlatformToken(p.userId, p.kakaoToken ?? "");
			if(token == "" || RefuseAuth)
				throw new Refuse(10005, "360账号验证失败，请重新登录。");
			User u = GetUser(p.userId);
			u.friends = (p.friends ?? new string[0]).Where(f => !string.IsNullOrEmpty(f) && f != u.userId).Distinct().ToList();
			u.deviceName = p.deviceName;
			u.osInfo = p.osInfo;
			u.macAddress = p.macAddress;
			u.appId = p.appId;
			foreach(string old in Tokens.Where(t => t.Value == u.userId).Select(t => t.Key).ToList())
				Tokens.Remove(old);
			string accessToken = Guid.NewGuid().ToString("N");
			Tokens[accessToken] = u.userId;
			return new ToC_AUTH { cmd = "ToC_AUTH", accessToken = accessToken, gameUrl = baseUrl + "/game" };
		}

		// kakaoToken = Base64(3DES-CBC(token, key = sha1hex(userId)[0..24], iv = "WRKTOKEN")), as SecurityData.EncryptData makes it.
		static string PlatformToken(string userId, string sealedToken)
		{
			try
			{
				using(TripleDES des = TripleDES.Create())
				{
					des.Key = Encoding.ASCII.GetBytes(SecurityData.SHAstring(userId).Substring(0, 24));
					des.IV = Encoding.ASCII.GetBytes("WRKTOKEN");
					des.Mode = CipherMode.CBC;
					byte[] c = Convert.FromBase64String(sealedToken);
					return Encoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(c, 0, c.Length));
				}
			}
			catch(Exception) { return ""; }
		}

		// POST Url/billing/notify, as 360's billing server sends it after a payment: credits the ruby of the product.
		string Notify(Dictionary<string, string> form, ref int status)
		{
			string Get(string k) { return form.TryGetValue(k, out string v) ? v : ""; }
			Dictionary<string, string> product = Prices.Find(PriceData.gold, "P", Get("productID"));
			string[] target = Get("appExt1").Split(':');
			if(product == null || target.Length != 2 || target[1] == "" || (target[0] != "USERID" && target[0] != "GIFTTO")
				|| !decimal.TryParse(Get("amount"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out decimal amount)
				|| amount != decimal.Parse(product["C"]) * 100)
			{
				status = 400;
				return "error: wrong payment";
			}
			string order = Get("appOrderID");
			if(order != "" && !orders.Add(order))
				return "ok";
			User u = GetUser(target[1]);
			int ruby = Prices.I(product, "G");
			u.gold += ruby;
			if(target[0] == "USERID" && u.promotion != null && u.promotion.productType == "GOLD" && u.promotion.productId == product["P"])
				u.promotion = null;	// a sale of ruby, paid
			if(target[0] == "USERID")
				u.payments.Add(new Payment { productId = product["P"], cash = Prices.I(product, "C"), gold = ruby });
			else
				u.alerts["SYSTEM:" + (++u.msgSeq)] = new P_Message { type = "GIFT", text = string.Format(Texts["GIFTALERT"], ruby) };
			return "ok";
		}

		static Dictionary<string, string> ReadForm(HttpListenerRequest req)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach(string k in req.QueryString.AllKeys)
				if(k != null) d[k] = req.QueryString[k];
			if(!req.HasEntityBody) return d;
			string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
			string type = req.ContentType ?? "";
			int b = type.IndexOf("boundary=");
			if(b < 0)
			{
				foreach(string kv in body.Split('&'))
				{
					int i = kv.IndexOf('=');
					if(i > 0) d[WebUtility.UrlDecode(kv.Substring(0, i))] = WebUtility.UrlDecode(kv.Substring(i + 1));
				}
				return d;
			}
			foreach(string part in body.Split("--" + type.Substring(b + 9).Trim('"')))
			{
				int n = part.IndexOf("name=\""), e = part.IndexOf("\r\n\r\n");
				if(n < 0 || e < 0) continue;
				string value = part.Substring(e + 4);
				d[part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6)] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
			}
			return d;
		}
	}
}
