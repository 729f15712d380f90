// The launch: logo → server check → start → 360 login → AUTH → INIT → the lobby (issues 3 and 5), its refusals and the guest path.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using lormevex;
using UnityEngine;
using Xunit;
using static Game;

public class StartTests
{
	// The errors the server library raises (cmd:code).
	static List<string> Errors()
	{
		// The handler stays on the library's shared instance, so the list keeps filling after it
		// is returned; it must be made before the failing step, or that error is never seen.
		List<string> errors = new List<string>();
		LormevexServer.instance.onServerReqError += (cmd, msg, code, lv) => errors.Add(cmd + ":" + code);
		return errors;
	}

	[Fact]
	public void TheGameStartsFromTheLogoThroughInitToTheLobby()
	{
		// A temporary file with the 360 friend list, handed to the Game; it is deleted once the
		// lobby is reached.
		string friends = Path.GetTempFileName();
		File.WriteAllText(friends, "{\"account\":\"100000001\",\"friends\":[{\"qid\":\"100000002\",\"nick\":\"小明\",\"playsGame\":true}]}");
		using (Game g = new Game(false, friends))
		{
			// Both users are set before the scene loads, so AUTH and INIT answer with this data.
			g.server.Users["100000002"] = new User { userId = "100000002", weekScore = 777 };
			g.server.Users["100000001"] = new User { userId = "100000001", life = 3, gold = 42, money = 12345, bestScore = 5000, weekScore = 1200,
				characters = new Dictionary<string, int> { { "CHAR1", 1 }, { "CHAR2", 3 } },
				lastOptions = new Dictionary<string, string> { { "CHARACTER", "CHAR2" }, { "RIDE", "" }, { "PET", "" } } };
			// Replaces the first character price entry; parsed by the client, it makes CHAR2 cost
			// 16000 coins, as checked below.
			g.server.PriceData.character[0] = "C:CHAR2;M:16000;G:0;OP:0";
			SceneBuilder.Load(0);
			Assert.True(g.Run(10, () => SceneBuilder.LoadedLevel == 1), "no scene 1");
			List<string> done = new List<string>();
			// Subscribed after scene 1 loads, so done holds the commands of the login onward.
			LormevexServer.instance.onServerReqComplete += done.Add;
			g.ToLobby();
			File.Delete(friends);

			// Only AUTH and INIT are kept, and their order is part of the check: AUTH completes
			// before INIT.
			Assert.Equal(new[] { "AUTH", "INIT" }, done.Where(c => c == "AUTH" || c == "INIT"));
			Assert.Equal(5000, (int)GAME_DATA.localUser.bestScore);
			Assert.Equal(1200, (int)GAME_DATA.localUser.weekScore);
			Assert.Equal(g.server.Texts["RESETRECORDMSG"], GAME_DATA.textDatas["RESETRECORDMSG"]);
			Assert.Equal(16000, Shop.characterPriceList["CHAR2"].money);
			Assert.Equal("CHAR2", GAME_DATA.lastOptions["CHARACTER"]);
			Assert.Equal(777, (int)GAME_DATA.appFriendDic["100000002"].weekScore);
			Assert.Equal("3", Text("UIManager/lblLeftShoes"));
			Assert.Equal("42", Text("UIManager/lblMyGold"));
			// The 12345 coins are drawn with a group separator.
			Assert.Equal("12,345", Text("UIManager/lblMyMoney"));
			// The level shown is that of CHAR2, the character named in lastOptions, whose entry in
			// characters is 3.
			Assert.Equal("Lv.3", Text("UIManager/lblCharLevel"));
			Assert.True(UIManager.GetInstance().mainPanel.activeSelf && UIManager.GetInstance().shopPanel.activeSelf);
			// Two visible rows, the friend and the player; the player's week score of 1200 beats
			// the friend's 777, so the player ranks 1.
			Assert.Equal(2, RankingManager.GetInstance().rankingListGrid.panels.Count(p => p.activeSelf));
			Assert.Equal(1, RankingManager.GetInstance().GetMyRanking());
		}
	}

	[Fact]
	public void ANoticeAtTheServerCheckComesBeforeTheLogin()
	{
		using (Game g = new Game(false))
		{
			// CheckMode 1 shows CheckMsg as a notice, and the 360 login is not called while it is
			// open.
			g.server.CheckMode = 1;
			g.server.CheckMsg = "服务器将于今晚维护。";
			Assert.True(g.Run(10, () => Popup() == g.server.CheckMsg), "no notice");
			Assert.Empty(Pf360Platform.CallsTo("Pf360Login"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			g.ToLobby();
		}
	}

	[Fact]
	public void AnUpdateAtTheServerCheckOpensTheMarketAndRestarts()
	{
		using (Game g = new Game(false))
		{
			// CheckMode 2: OK on the message opens CheckUrl and reloads scene 0, still without a
			// 360 login.
			g.server.CheckMode = 2;
			g.server.CheckMsg = "有新版本了，请更新。";
			g.server.CheckUrl = "http://market.example/windrunner";
			// Cleared so only URLs opened during this test are counted.
			Application.openedURLs.Clear();
			g.Ok(g.server.CheckMsg);
			Assert.Equal(new[] { g.server.CheckUrl }, Application.openedURLs);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
			Assert.Empty(Pf360Platform.CallsTo("Pf360Login"));
		}
	}

	[Fact]
	public void ARefusedPlatformTokenLogsOutAndRestarts()
	{
		using (Game g = new Game(false))
		{
			g.server.RefuseAuth = true;
			List<string> errors = Errors();
			g.Ok("360账号验证失败，请重新登录。", 0.5f);	// a user's moment: the login's end still fetches the 360 friend list
			// The refusal surfaces as a single AUTH error with code 10005 and leads to one 360
			// logout.
			Assert.Equal(new[] { "AUTH:10005" }, errors);
			Assert.Single(Pf360Platform.CallsTo("Pf360LogOut"));
			g.Ok(TextDatas.LOGOUT_COMPLETE + "\n" + TextDatas.GOTITLE);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
		}
	}

	// The 360 game-friend list fails (the 360 session drops after my info), or the 360 login gave no token: the auto-login ends with the 360 error, logs out and restarts.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFailedFriendListOrAnEmptyTokenEndsTheAutoLogin(bool noToken)
	{
		using (Game g = new Game(false))
		{
			List<string> errors = Errors();
			// Runs once MYINFO completes: an empty token makes AUTH the failing command, otherwise
			// the friend list request fails, so the expected command depends on noToken.
			PandoraManager.instance.onPf360ReqComplete += req => { if (req != PandoraManager.Pf360Request.MYINFO) return; if (noToken) PandoraManager.instance.Pf360Token = ""; else Pf360Platform.Load(null); };
			g.Ok("", 0.5f);	// a user's moment, as above
			Assert.Equal(new[] { (noToken ? "AUTH" : "APPFRIENDLIST") + ":10005" }, errors);
			g.Ok(TextDatas.LOGOUT_COMPLETE + "\n" + TextDatas.GOTITLE);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
		}
	}

	[Fact]
	public void AReplyWithAWrongHashIsRefused()
	{
		using (Game g = new Game(false))
		{
			List<string> errors = Errors();
			// With |= the flag turns on once AUTH has completed and stays on, so AUTH's reply
			// passes and INIT's reply fails its hash check with 10002.
			LormevexServer.instance.onServerReqComplete += cmd => g.server.BreakReplyHash |= cmd == "AUTH";
			g.Ok("");
			Assert.Equal(new[] { "INIT:10002" }, errors);
			// The refused INIT leaves the game out of the menu status for at least a second.
			Assert.False(g.Run(1, () => SceneManager.GetInstance().status == "menu"));
		}
	}

	[Fact]
	public void NoAnswerFromTheServerRestartsTheGame()
	{
		using (Game g = new Game(false))
		{
			List<string> errors = Errors();
			// Stopping right after AUTH leaves INIT unanswered; the popup shows msgDic's text for
			// that code.
			LormevexServer.instance.onServerReqComplete += cmd => { if (cmd == "AUTH") g.server.Stop(); };
			g.Ok(ErrorMsgString.msgDic[10001].msg);
			Assert.Equal(new[] { "INIT:10001" }, errors);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
		}
	}

	[Fact]
	public void AfterACancelledLoginTheLoginButtonLogsIn()
	{
		using (Game g = new Game(false))
		{
			Pf360Platform.current.cancelsLogin = true;
			Assert.True(g.Run(10, () => Pf360Platform.CallsTo("Pf360Login").Count > 0 && SceneManager.GetInstance().btnLogin.gameObject.activeInHierarchy), "no login button");
			Assert.True(SceneManager.GetInstance().btnGuest.gameObject.activeInHierarchy);
			g.Click("SceneManager/btnLogin");
			g.ToLobby();
			// After a successful login the login button is hidden.
			Assert.False(SceneManager.GetInstance().btnLogin.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void AGuestPlaysWithoutTheServer()
	{
		using (Game g = new Game(false))
		{
			Pf360Platform.current.cancelsLogin = true;
			List<string> errors = Errors();
			Assert.True(g.Run(10, () => Pf360Platform.CallsTo("Pf360Login").Count > 0 && SceneManager.GetInstance().btnGuest.gameObject.activeInHierarchy), "no guest button");
			g.Click("SceneManager/btnGuest");
			Assert.True(g.Run(30, () => Main.GetInstance().playStatus == Main.STATUS_PLAY), "no play");
			Assert.True(NetworkManager.isGuest);
			// A guest run creates no user on the server and sends no START.
			Assert.Empty(g.server.Users);
			Assert.DoesNotContain(errors, e => e.StartsWith("START"));
		}
	}

	[Fact]
	public void InitOpensTheNoticeLastRankingTryAndDailyEventPopups()
	{
		using (Game g = new Game(false))
		{
			// Seeded before the launch so INIT carries a notice, the week reset message, a
			// try-play offer and a daily reward.
			g.server.NoticeMessages = new[] { "本周活动开始了！" };
			g.server.Users["100000001"] = new User { userId = "100000001", agreed = 1, weekResetMsg = true };
			g.server.TryPlay = "TYPE:CHAR|CODE:CHAR3|TEXT:试玩新角色";
			g.server.Attendance = new P_AttendanceEventData { msg = "连续登录第2天", day = 2, reward = new Dictionary<string, string> { { "3", "GOLD:5" } } };
			// The notice and the reset message come first, one after the other, each closed with
			// OK; only then do the three popups open together.
			g.Ok("本周活动开始了！");
			g.Ok(g.server.Texts["RESETRECORDMSG"]);
			UIManager ui = UIManager.GetInstance();
			Assert.True(g.Run(2, () => ui.popupLastRanking.gameObject.activeSelf && ui.popupTry.gameObject.activeSelf && ui.popupDailyEvent.gameObject.activeSelf));
			Assert.Equal("试玩新角色", ui.popupTry.lblTitle.text);
			Assert.Equal("连续登录第2天", ui.popupDailyEvent.msg.text);
		}
	}
}
