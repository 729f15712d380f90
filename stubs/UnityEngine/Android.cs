// Stand-in for the Android player and the 360 platform SDK (not available here): the game's activity answers PandoraManager's calls with Unity messages, as its Java side does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public virtual void Call(string methodName, params object[] args)
		{
			// This only logs a warning. On Android, Unity's AndroidJavaObject.Call invokes the
			// Java method of that name with these arguments. Here only the private Activity
			// subclass in Pf360Platform does more: it records the call and answers it.
			Debug.LogWarning("AndroidJavaObject.Call(" + methodName + "): no Java object here");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		private string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			// Only UnityPlayer.currentActivity is answered, with Pf360Platform.activity. Any other
			// class or field throws NotSupportedException, whereas Unity on Android reads the
			// named Java static field.
			if(className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)Pf360Platform.activity;
			throw new NotSupportedException(className + "." + fieldName);
		}
	}

	// One call that the game made to its activity.
	public class Pf360Call
	{
		public string name;
		public object[] args;

		public override string ToString()
		{
			return name + "(" + string.Join(", ", args) + ")";
		}
	}

	// The phone's 360 account and friends, the 360 SDK's answers, and what the game sent to it.
	public static class Pf360Platform
	{
		public class Friend
		{
			public string qid, nick, avatar, phone, uid, weibonick;
			public bool playsGame;
		}

		public class Account
		{
			public string account = "100000001";
			public string avatar = "";
			public bool messageBlocked;
			public bool cancelsLogin;	// the user closes the 360 login screen the first time
			public List<Friend> friends = new List<Friend>();
		}

		public const string AppID = "windrunner";

		public static Account current = new Account();
		// every activity.Call, in order
		public static readonly List<Pf360Call> calls = new List<Pf360Call>();

		internal static readonly AndroidJavaObject activity = new Activity();
		private static bool paying;
		private static bool loggedIn;

		private static readonly JsonSerializerOptions readOptions = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		private static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// The account file (JSON, see Account/Friend); null or "" = the default account with no friends. Also forgets the calls and the login.
		public static void Load(string path)
		{
			current = string.IsNullOrEmpty(path) ? new Account() : JsonSerializer.Deserialize<Account>(File.ReadAllText(path), readOptions);
			if(current.friends == null)
				current.friends = new List<Friend>();
			calls.Clear();
			loggedIn = false;
		}

		// Only a test may make the payment go through; otherwise every purchase answers unpaid.
		public static void SetPayingForTests(bool pay)
		{
			paying = pay;
		}

		public static List<Pf360Call> CallsTo(string name)
		{
			return calls.FindAll(c => c.name == name);
		}

		private class Activity : AndroidJavaObject
		{
			public override void Call(string methodName, params object[] args)
			{
				calls.Add(new Pf360Call { name = methodName, args = args ?? new object[0] });
				Answer(methodName, args ?? new object[0]);
			}
		}

		// setAuthURL, send360UpdateScore, sendSMS, acceptGameFriend, shareSinaweibo, confirmOrderID, confirmForce: recorded, no answer
		private static void Answer(string name, object[] a)
		{
			switch(name)
			{
			case "intiPf360":
				Send("setDeviceInfo", "Android|4.4.2|02:00:00:00:00:00|" + current.account + "|" + AppID);
				break;
			case "Pf360Login":
				if(current.cancelsLogin)
				{
					current.cancelsLogin = false;
					Send("Pf360Error", "LOGIN^cancelled");
					break;
				}
				loggedIn = true;
				Send("Pf360LoginComplete", Token());
				break;
			case "checkPf360Logined":
				if(loggedIn)
					Send("kakaoCheckLoginComplete", Token());
				else
					Send("Pf360Error", "LOGINCHECK^not logged in");
				break;
			case "Pf360LogOut":
				loggedIn = false;
				Send("Pf360Complete", "LOGOUT^");
				break;
			case "Pf360MyInfo":
				if(loggedIn)
					Send("Pf360MyInfoComplete", Json(new Dictionary<string, object> { { "id", current.account }, { "avatar", S(current.avatar) }, { "message_blocked", current.messageBlocked } }));
				else
					Send("Pf360Error", "MYINFO^not logged in");
				break;
			case "getGameFriendList":
				if(loggedIn)
					Send("Pf360GameFriendComplete", FriendList(true));
				else
					Send("Pf360Error", "GAMEFRIENDS^not logged in");
				break;
			case "getFriendList":
				if(loggedIn)
					Send("Pf360FriendsComplete", FriendList(false));
				else
					Send("Pf360Error", "FRIENDS^not logged in");
				break;
			case "send360Message":
			case "send360GameInvite":
				Send("Pf360Complete", "SENDMSG^" + a[0]);
				break;
			case "checkAddressAccept":
				if(loggedIn)
					Send("Pf360Complete", "AcceptedAddress^true");
				else
					Send("Pf360Error", "AcceptedAddress^not logged in");
				break;
			case "checkBindSinaweibo":
				Send("Pf360Complete", "SINAWEIBO_LOGIN^true");
				break;
			case "checkCMobile":
				Send("callback_CheckCMobile", "false");
				break;
			case "pf360Pay":
				Pay((string)a[0]);
				break;
			case "purchaseItem":
				if(paying)
					Send("Pf360Complete", "PURCHASE^" + a[1]);
				else
					Send("Pf360Error", "PURCHASE^unpaid");
				break;
			}
		}

		// As 360's billing server: on payment it notifies the game server (notifyUri), then the SDK reports the purchase.
		private static void Pay(string paymentJson)
		{
			if(!paying)
			{
				Send("Pf360Error", "PURCHASE^unpaid");
				return;
			}
			try
			{
				JsonElement p = JsonDocument.Parse(paymentJson).RootElement;
				Dictionary<string, string> form = new Dictionary<string, string>();
				foreach(string key in new string[] { "appExt1", "productID", "amount", "appOrderID" })
					form[key] = p.TryGetProperty(key, out JsonElement v) && v.ValueKind != JsonValueKind.Null ? v.ToString() : "";
				using(HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
				using(HttpResponseMessage r = http.Send(new HttpRequestMessage(HttpMethod.Post, p.GetProperty("notifyUri").GetString()) { Content = new FormUrlEncodedContent(form) }))
					r.EnsureSuccessStatusCode();
				Send("Pf360Complete", "PURCHASE^" + form["productID"]);
			}
			catch(Exception e)
			{
				Send("Pf360Error", "PURCHASE^notify failed: " + e.Message);
			}
		}

		private static string FriendList(bool gameOnly)
		{
			List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
			foreach(Friend f in current.friends)
			{
				if(gameOnly && !f.playsGame)
					continue;
				Dictionary<string, string> d = new Dictionary<string, string> { { "qid", S(f.qid) }, { "uid", S(f.uid) }, { "nick", S(f.nick) }, { "avatar", S(f.avatar) }, { "phone", S(f.phone) }, { "weibonick", S(f.weibonick) } };
				if(gameOnly)
					d["id"] = S(f.qid);
				else
					d["group"] = S(f.qid) != "" ? "recommend" : S(f.uid) != "" ? "weibo" : "contacts";
				list.Add(d);
			}
			return Json(new Dictionary<string, object> { { "friend", list } });
		}

		private static string Token()
		{
			return "360token_" + current.account;
		}

		private static string S(string s)
		{
			return s ?? "";
		}

		private static string Json(object o)
		{
			return JsonSerializer.Serialize(o, writeOptions);
		}

		private static void Send(string method, string arg)
		{
			GameObject go = GameObject.Find("PandoraManager");
			if(go == null)
			{
				Debug.LogWarning("360 SDK: no PandoraManager object for " + method);
				return;
			}
			go.SendMessage(method, arg);
		}
	}
}
