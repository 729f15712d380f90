// A run (issue 6): the start button → START → the map → presses, stars and monsters → death → FINISH → the result;
// the tutorial, pause, the ruby relay, guest and try runs, a FINISH not answered; the jump and death rules.
using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static Game;

public class RunTests
{
	/// <summary>
	/// Read anew on each use, so after a scene load these reach whatever instance GetInstance
	/// returns then.
	/// </summary>
	static Main M { get { return Main.GetInstance(); } }
	static Player P { get { return Main.GetInstance().player; } }
	static UIManager UI { get { return UIManager.GetInstance(); } }

	// The lobby of a player past the tutorial who agreed to the terms; seed sets the server's record before INIT.
	static Game Lobby(Action<User, Server> seed = null)
	{
		// The seed runs after these defaults, so a test can override agreed or PLAY itself.
		return new Game((u, s) => { u.agreed = 1; u.stats["PLAY"] = 1; if (seed != null) seed(u, s); });
	}

	// From the start button (or the try/guest button) to the run's first step; Random is seeded as the game starts, before its map is drawn.
	static void ToPlay(Game g, string button = "UIManager/startInShopBtn")
	{
		g.Click(button);
		Assert.True(g.Run(5, () => SceneManager.GetInstance().status == "gameplay"), "no game");
		// Set once the gameplay scene is up and before the run starts. The map is then the same
		// every time, and so are where Play presses and where the runner dies.
		UnityEngine.Random.seed = 3;
		Assert.True(g.Run(40, () => M.playStatus == Main.STATUS_PLAY), "no run");
	}

	static void Press(bool down)
	{
		UIEventListener.Press(GameObject.Find("Main/touchBtn"), down);
	}

	static void Touch()
	{
		Press(true);
		Press(false);
	}

	// A player's eye: a press where the ground a little ahead ends, rises or holds a hurdle, a second one over a gap.
	static void Play(Game g, float seconds)
	{
		// One step per frame. The loop stops at the death, so no press lands after it.
		for (float t = 0; t < seconds && !P.isDied; t += EngineLoop.DefaultFrame)
		{
			// Worked example: distance 500 and body_right 30 give (500 + 30 + 160) / 79 = 8, so
			// the map is read at 8, 9 and 10. A ground value of 0 counts as a gap.
			int here = (int)(((float)M.distance + P.body_right + 160) / 79), ground = M.mapData[here] % 900, next = M.mapData[here + 2] % 900;
			float[] hurdle = M.mapHurdleData[here + 2];
			// The first press comes only from the ground, when the ground two ahead is a gap, is
			// lower, or holds a hurdle. The second comes only while falling with a gap just ahead.
			if (P.jumpCount == 0 && (next == 0 || next < ground || hurdle != null && hurdle[0] > 0)) Touch();
			else if (P.jumpCount == 1 && P.dy < 0 && M.mapData[here + 1] % 900 == 0) Touch();
			g.Run(EngineLoop.DefaultFrame);
		}
	}

	// No more presses: the runner meets a gap or a monster.
	static void ToDeath(Game g)
	{
		// With no presses the runner must die within 30 seconds.
		Assert.True(g.Run(30, () => P.isDied), "no death");
	}

	[Fact]
	public void ARunFromTheStartButtonToTheResult()
	{
		using (Game g = Lobby((u, s) => u.gold = 0))	// no ruby: no relay offer at the death
		{
			ToPlay(g);
			// START takes one of the five lives a new player has, and hands out the key that
			// FINISH clears.
			Assert.Equal(4, g.User.life);
			Assert.NotNull(g.User.sKey);
			Play(g, 15);
			ToDeath(g);
			Assert.Contains("DIE_MONSTER", PlayerInfo.GetInstance().log.ToString());
			Assert.True(GameData.score > 0 && GameData.GetGotMoney() > 0, "no stars");
			UIPopupResult result = UI.popupResult;
			Assert.True(g.Run(10, () => result.IsOpen()), "no result");
			Assert.Null(g.User.sKey);
			// FINISH counts the run: PLAY goes from 1 to 2.
			Assert.Equal(2, g.User.stats["PLAY"]);
			Assert.Equal(GameData.GetTotalScore(), g.User.bestScore);
			Assert.Equal(GameData.GetTotalScore(), g.User.weekScore);
			// The 5000 coins the player starts with, plus those picked up.
			Assert.Equal(5000 + GameData.GetGotMoney(), g.User.money);
			g.Run(3);
			int d = GameData.distance;
			// Worked example: d = 1230 gives "123" + ".0" = "123.0"; d = 1234 gives "123.4".
			Assert.Equal(string.Format(TextDatas.RESULT_DISTANCE, (d / 10f) + (d % 10 == 0 ? ".0" : "")), result.lblDistance.text);
			Assert.Equal(string.Format(TextDatas.RESULT_SCORE, UIManager.GetCommaScore(GameData.GetScoreExceptedDistance())), result.lblScore.text);
			Assert.Equal(UIManager.GetCommaScore(GameData.GetTotalScore()), result.lblTotalScore.text);
			Assert.Equal("+" + UIManager.GetCommaScore(GameData.GetGotMoney()), result.lblGetCoin.text);
			// This run's total is now the record, so the best-score popup shows over the result.
			Assert.True(result.popupBestScore.gameObject.activeSelf, "no best score popup");
			Assert.Equal(result.lblTotalScore.text, result.popupBestScore.lblTotalScore.text);
			UIEventListener.Click(result.popupBestScore.btnOk.gameObject);
			g.Click("UIManager/popupResult/btnReady");
			Assert.True(g.Run(3, () => SceneManager.GetInstance().status == "menu"), "no lobby");
			Assert.Equal(UIManager.GetCommaScore(5000 + GameData.GetGotMoney()), UI.lblMyMoney.text);
		}
	}

	// On the result a slot's item is bought with coins (BUYITEM); with too few coins the coin shop is offered instead.
	[Fact]
	public void TheResultBuysTheSelectedItemOrOffersCoins()
	{
		// 3000 coins, so one ITM2 at 2500 fits.
		using (Game g = Lobby((u, s) => { u.gold = 0; u.money = 3000; u.events["EVT_REVIEW"] = 1; }))
		{
			ToPlay(g);
			ToDeath(g);
			UIPopupResult result = UI.popupResult;
			Assert.True(g.Run(10, () => result.IsOpen()), "no result");
			int money = g.User.money;
			g.Click("UIManager/popupResult/itemSlot1");
			g.Click("UIManager/popupResult/btnBuyItem");
			Assert.True(g.Run(5, () => result.itemNums[1].text == "1"), "not bought");
			Assert.Equal(1, g.User.items["ITM2"]);
			Assert.Equal(money - 2500, g.User.money);
			Assert.Equal(UIManager.GetCommaScore(money - 2500), result.lblMyMoney.text);
			// What is left is 500 plus the run's coins. A run with no presses keeps that under
			// 2500, so the coin offer opens.
			g.Click("UIManager/popupResult/btnBuyItem");
			Assert.True(g.Run(5, () => Popup() == TextDatas.POPUP_BUY_MONEY_CONTENT), "no coin offer, shows " + Popup());
			Assert.Equal(1, g.User.items["ITM2"]);
		}
	}

	// A new player's first run is the tutorial (no START): its talks wait for a press; at its end START and a real run.
	[Fact]
	public void ANewPlayersFirstRunIsTheTutorialThenARealRun()
	{
		using (Game g = new Game())
		{
			Assert.Equal(0, PlayerInfo.GetInstance().tutorialStep);
			g.Click("UIManager/startInShopBtn");
			Assert.True(g.Run(40, () => M.playStatus == Main.STATUS_TUTORIAL), "no tutorial");
			// The tutorial sends no START: no key, and all five lives.
			Assert.Null(g.User.sKey);
			Assert.Equal(5, g.User.life);
			GameObject talk = M.tutorialManager.pnlTalkBack;
			Assert.True(g.Run(5, () => talk.activeSelf && Time.timeScale == 0), "no first talk");
			Assert.True(g.Run(1, () => M.tutorialManager.talkLabel.text == TextDatas.TUTORIAL_TALK_0));
			float d = M.distance;
			g.Run(1);
			// While a talk holds time at 0, the distance does not move.
			Assert.Equal(d, (float)M.distance);
			// At most 300 half-second steps (150 s) for the tutorial to end.
			for (int i = 0; i < 300 && M.playStatus == Main.STATUS_TUTORIAL; i++)
			{
				if (talk.activeSelf) Touch();
				g.Run(0.5f);
			}
			Assert.Equal(1, PlayerInfo.GetInstance().tutorialStep);
			Assert.True(g.Run(40, () => M.playStatus == Main.STATUS_PLAY), "no run after the tutorial");
			Assert.NotNull(g.User.sKey);
			// Only this run's START takes a life: 5 → 4.
			Assert.Equal(4, g.User.life);
		}
	}

	// Pause (button or the phone's pause) stops the run; resume goes on; the menu ends it with no FINISH.
	[Fact]
	public void PauseStopsTheRunUntilResumeAndTheMenuLeavesItWithoutFinish()
	{
		using (Game g = Lobby())
		{
			ToPlay(g);
			g.Click("UIManager/pauseBtn");
			// The button stops time at once, without a frame.
			Assert.Equal(0, Time.timeScale);
			Assert.True(UI.popupPaused.gameObject.activeSelf);
			float d = M.distance;
			g.Run(1);
			Assert.Equal(d, (float)M.distance);
			UIEventListener.Click(GameObject.Find("UIManager/popupPaused/btnResume"));
			Assert.Equal(1, Time.timeScale);
			g.Run(0.2f);
			Assert.True(M.distance > d);
			// The phone's pause opens the same popup.
			EngineLoop.Pause(true);
			Assert.True(UI.popupPaused.gameObject.activeSelf);
			g.Click("UIManager/popupPaused/btnGoMenu");
			Assert.True(g.Run(3, () => SceneManager.GetInstance().status == "menu"), "no lobby");
			// The menu sends no FINISH: PLAY stays 1 and the key stays.
			Assert.Equal(1, g.User.stats["PLAY"]);
			Assert.NotNull(g.User.sKey);
		}
	}

	// At the death with 3 ruby or more the relay is offered: RUBYRELAY takes 3 ruby and the runner goes on; a second death ends the run.
	[Fact]
	public void TheRubyRelayTakesThreeRubyAndTheRunGoesOn()
	{
		using (Game g = Lobby())
		{
			ToPlay(g);
			ToDeath(g);
			g.Ok(TextDatas.POPUP_BUY_RUBY_RELAY);
			Assert.True(g.Run(5, () => !P.isDied), "no relay");
			// 3 of 10 ruby taken.
			Assert.Equal(7, g.User.gold);
			float d = M.distance;
			g.Run(2);
			// More than 500 in 2 s: the runner is running again.
			Assert.True(M.distance > d + 500);
			ToDeath(g);
			// No relay offer this time, though 7 ruby are left; the run ends in the result.
			Assert.True(g.Run(10, () => UI.popupResult.IsOpen()), "no result");
			Assert.Equal(2, g.User.stats["PLAY"]);
			Assert.Equal(7, (int)PlayerInfo.GetInstance().gold);
		}
	}

	// A guest plays without the server: no START, no FINISH; the end is a popup and a restart.
	[Fact]
	public void AGuestRunEndsInAPopupAndARestartWithoutTheServer()
	{
		using (Game g = new Game(false))
		{
			Pf360Platform.current.cancelsLogin = true;
			Assert.True(g.Run(10, () => Pf360Platform.CallsTo("Pf360Login").Count > 0 && SceneManager.GetInstance().btnGuest.gameObject.activeInHierarchy), "no guest button");
			ToPlay(g, "SceneManager/btnGuest");
			ToDeath(g);
			g.Ok(TextDatas.POPUP_FINISH_GUEST_MODE);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
			Assert.Empty(g.server.Users);
		}
	}

	// The try popup's run plays the offered character: no START, no FINISH, no coins; Escape on the result goes back.
	[Fact]
	public void ATryRunHasNoStartNoFinishAndNoCoins()
	{
		// No ruby, so no relay offer. The server offers CHAR3 for a try.
		using (Game g = Lobby((u, s) => { u.gold = 0; s.TryPlay = "TYPE:CHAR|CODE:CHAR3|TEXT:试玩新角色"; }))
		{
			Assert.True(g.Run(3, () => UI.popupTry.gameObject.activeSelf), "no try popup");
			ToPlay(g, "UIManager/popupTry/btnTry");
			Assert.Equal("CHAR3", P.nowCharType);
			Assert.Null(g.User.sKey);
			// No START: all five lives.
			Assert.Equal(5, g.User.life);
			Play(g, 10);
			ToDeath(g);
			Assert.True(g.Run(10, () => UI.popupResult.IsOpen()), "no result");
			g.Run(3);
			Assert.True(GameData.score > 0);
			Assert.Equal(0, GameData.GetGotMoney());
			Assert.Equal("+0", UI.popupResult.lblGetCoin.text);
			// No FINISH: PLAY and money stay as they were.
			Assert.Equal(1, g.User.stats["PLAY"]);
			Assert.Equal(5000, g.User.money);
			// A try's result has no Ready button, so Escape leaves it.
			Assert.False(UI.popupResult.btnReady.gameObject.activeSelf);
			Input.PressKey(KeyCode.Escape);
			Assert.True(g.Run(3, () => SceneManager.GetInstance().status == "menu"), "no lobby");
			Assert.False(PlayerInfo.GetInstance().isTry);
			// Leaving the try clears the flag and puts back CHAR1.
			Assert.Equal("CHAR1", PlayerInfo.GetInstance().type);
		}
	}

	// A FINISH the server does not answer offers the resend; sent again, it is recorded and the result shows.
	[Fact]
	public void AFinishNotAnsweredIsSentAgainFromThePopup()
	{
		using (Game g = Lobby((u, s) => u.gold = 0))
		{
			ToPlay(g);
			// The port is kept so the server comes back where the client sends.
			int port = new Uri(g.server.Url).Port;
			g.server.Stop();
			ToDeath(g);
			Assert.True(g.Run(10, () => Popup() == TextDatas.POPUP_FINISH_SEND_ERROR_AND_RESEND), "no resend popup, shows " + Popup());
			Assert.False(UI.popupResult.IsOpen());
			g.server.Start(port);
			// The first FINISH was not recorded.
			Assert.Equal(1, g.User.stats["PLAY"]);
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(g.Run(10, () => UI.popupResult.IsOpen()), "no result");
			Assert.Equal(2, g.User.stats["PLAY"]);
			Assert.Equal(GameData.GetTotalScore(), g.User.bestScore);
		}
	}

	// A FINISH recorded but answered after the client gave up (a slow server): sent again from the popup, it gets that game's reply and the result shows.
	[Fact]
	public void AFinishWhoseReplyCameTooLateIsSentAgainAndEndsInTheResult()
	{
		// The reply waits 20 seconds, long enough for the client to give up.
		using (Game g = Lobby((u, s) => { u.gold = 0; s.FinishDelay = 20; }))
		{
			ToPlay(g);
			ToDeath(g);
			Assert.True(g.Run(30, () => Popup() == TextDatas.POPUP_FINISH_SEND_ERROR_AND_RESEND), "no resend popup, shows " + Popup());
			// The server recorded the run before the client gave up.
			Assert.Equal(2, g.User.stats["PLAY"]);
			g.Click(UISystemPopup.GetInstance().btnOk);
			Assert.True(g.Run(10, () => UI.popupResult.IsOpen()), "no result");
			// The resend gets that game's reply and does not count the run twice.
			Assert.Equal(2, g.User.stats["PLAY"]);
			Assert.Equal(GameData.GetTotalScore(), g.User.bestScore);
		}
	}

	// A shield bought with the start takes one monster: it is killed (and scored) once and the runner goes on.
	[Fact]
	public void AShieldTakesAMonsterThatIsKilledOnce()
	{
		using (Game g = Lobby((u, s) => u.gold = 0))
		{
			g.Click("UIManager/btnStartInMain");
			// ITM2 is the shield; checked in the shop, it is paid with START.
			g.Click(ShopTests.Row("ITM2").checkBox);
			ToPlay(g);
			Assert.True(g.Run(1, () => M.itemStatusManager.isShieldOn), "no shield");
			int kills = 0;
			// At most 1800 frames while the shield lasts. kills is read before each frame, so it
			// holds the count from before the frame that broke the shield.
			for (int i = 0; i < 1800 && M.itemStatusManager.isShieldOn; i++)
			{
				kills = GameData.number_KilledMonster;
				Play(g, EngineLoop.DefaultFrame);
			}
			Assert.False(P.isDied);
			Assert.Equal(kills + 1, GameData.number_KilledMonster);
		}
	}

	// A fireball that meets the runner dies where it is: its wing coin is dropped there, on the screen.
	[Fact]
	public void AFireballDropsItsWingCoinWhereItDies()
	{
		using (Game g = Lobby((u, s) => u.gold = 0))
		{
			ToPlay(g);
			Fireball f = (Fireball)M.fireballFieldManager.GetNewObject();
			// 300 ahead of the runner and at its height, so they meet.
			f.Init(P.x + 300, M.distance);
			f.y = P.y;
			Assert.True(g.Run(3, () => f.isChecked), "no hit");
			// The newest coin in use is the one the fireball dropped.
			Coin c = (Coin)M.coinFieldManager.listFieldObjects[M.coinFieldManager.GetUsingObjectsNum() - 1];
			Assert.False(c.IsCoin());
			Assert.True(c.x > 0, "coin at " + c.x);
		}
	}

	// ---- the rules the run rests on

	// Presses jump up to the ride's count (the Unicorn three); at the count a press glides on the Griffin until it is let go.
	[Theory]
	[InlineData("RIDE2", 3, false)]
	[InlineData("RIDE3", 2, true)]
	public void PressesJumpUpToTheRidesCountThenGlideOnTheGriffin(string ride, int jumps, bool glides)
	{
		using (Game g = Lobby((u, s) => { u.gold = 0; u.rides[ride] = new Ride(); }))
		{
			PlayerInfo.GetInstance().SelectVehicle(ride);	// as the ride popup's slot does (VehicleSlot.cs:248)
			ToPlay(g);
			for (int i = 1; i <= jumps; i++)
			{
				Touch();
				Assert.Equal(i, (int)P.jumpCount);
				g.Run(0.1f);
			}
			// One press past the count makes no jump. Only the gliding ride starts a descent, and
			// holds it while pressed.
			Press(true);
			Assert.Equal(jumps, (int)P.jumpCount);
			Assert.Equal(glides, (bool)P.isDescent);
			g.Run(0.2f);
			Assert.Equal(glides, (bool)P.isDescent);
			Press(false);
			Assert.False(P.isDescent);
		}
	}

	// A fast fall lands in a roll that bounces the runner up less than a jump does.
	[Fact]
	public void AFastFallBouncesLowerThanAJump()
	{
		using (Game g = Lobby((u, s) => u.gold = 0))
		{
			ToPlay(g);
			float jump = 0, bounce = 0;
			Touch();
			// Highest point of the jump, taken until the runner starts falling.
			g.Run(1, () => (jump = Math.Max(jump, P.y)) > 0 && P.dy < 0);
			P.FastFall();
			Assert.True(g.Run(1, () => !P.isFastFall), "no landing");
			g.Run(1, () => (bounce = Math.Max(bounce, P.y)) > 0 && P.dy < 0);
			Assert.True(bounce < jump, "bounce " + bounce + ", jump " + jump);
		}
	}

	// Off the screen's left (pushed back by a rise) or below it (a gap) the runner dies, and the log says which.
	[Theory]
	[InlineData(-190f, 241f, "DIE_BUMP")]
	[InlineData(125f, -201f, "DIE_FALL")]
	public void TheRunnerDiesOffTheScreensLeftOrBelowIt(float x, float y, string cause)
	{
		using (Game g = Lobby((u, s) => u.gold = 0))
		{
			ToPlay(g);
			// Half a second alive first, so the death comes from the position set next.
			g.Run(0.5f);
			Assert.False(P.isDied);
			P.x = x;
			P.y = y;
			g.Run(EngineLoop.DefaultFrame);
			Assert.True(P.isDied);
			Assert.StartsWith(cause, PlayerInfo.GetInstance().log.ToString());
		}
	}
}
