// Missions and reward boxes, attendance, server prompts, promotions, options and the account (issue 11).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using lormevex;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each test builds and disposes its own Game. Parallel runs are off for the assembly, so the
/// static engine state is never shared across tests running at the same time.
/// </summary>
public class AccountAndPromptTests
{
	/// <summary>
	/// Me must match the account written by WithFriend.
	/// </summary>
	const string Me = "100000001", Friend = "100000002";

	// The lobby of a player past the tutorial who agreed to the terms; seed sets the server's record of the player before INIT.
	static Game Lobby(Action<User> seed = null, string account = null)
	{
		// The defaults are set first and seed runs last, so a test can override agreed or PLAY.
		return new Game(u => { u.agreed = 1; u.stats["PLAY"] = 1; if (seed != null) seed(u); }, account);
	}

	// A 360 account with one friend who plays (and has a server record).
	static string WithFriend()
	{
		string path = Path.GetTempFileName();
		// The caller deletes this temp account file after the Game is disposed.
		File.WriteAllText(path, "{\"account\":\"" + Me + "\",\"friends\":[{\"qid\":\"" + Friend + "\",\"nick\":\"小明\",\"playsGame\":true}]}");
		return path;
	}

	static void NewDay()
	{
		// today's mission is made once a process (MissionData._todayMission): a new test is a new day
		typeof(MissionData).GetField("_todayMission", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	// ---- 1. today's mission and the reward boxes

	// Waits for the reward box of type, opens it: the server's box is used and its reward shows and is given.
	static void OpenBox(Game g, string type)
	{
		UISystemPopup popup = UISystemPopup.GetInstance();
		// Waits for the reward popup to open on the box type asked for.
		Assert.True(g.Run(10, () => !UISystemPopup.IsClosed() && popup.rewardPanel.type == type), "no " + type + " box");
		Assert.Equal(1, g.User.rewardBoxes);
		// Money is read before the click so the reward can be checked as a difference.
		int money = g.User.money;
		g.Click("UISystemPopup/rewardPanel/btnBox");
		Assert.True(g.Run(5, () => popup.rewardPanel.pnlResult.activeSelf), "no reward");
		Assert.Equal(0, g.User.rewardBoxes);
		string got = PlayerInfo.GetInstance().rewardedItems[0];
		int n = PlayerInfo.GetInstance().rewardedItemCounts[0];
		// A MONEY reward adds n to the money. Any other reward leaves the money unchanged and
		// gives n of that item.
		Assert.Equal(got == "MONEY" ? money + n : money, g.User.money);
		if (got != "MONEY") Assert.Equal(n, g.User.items[got]);
		Assert.Equal("+" + UIManager.GetCommaScore(n), Text("UISystemPopup/rewardPanel/lblItemQuentity"));
	}

	// The mission is seeded to 300 m; the start dash item runs past it and the runner's death ends the run (the run itself is J1's).
	[Fact]
	public void TodaysMissionDoneInARunGivesAMissionBoxThatOpensToItsReward()
	{
		using (Game g = Lobby(u => { u.gold = 0; u.events["EVT_REVIEW"] = 1; }))	// no ruby: no revive offer at the end; reviewed: no review prompt
		{
			NewDay();
			// Both random sources are seeded to 1, so the mission and the box's reward repeat on
			// every run.
			UnityEngine.Random.seed = 1;
			g.server.Rng = new System.Random(1);
			g.Click("UIManager/shop0Btn");
			Assert.Equal("300m", Text("UIManager/popupMission/missionInfoPanel/lblValue"));
			g.Click("UIManager/btnStartInMain");
			// The checkbox click runs no frames of its own. The start click that follows runs
			// them.
			UIEventListener.Click(ShopTests.Row("ITM1").checkBox.gameObject);
			g.Click("UIManager/startInShopBtn");
			Player runner = Main.GetInstance().player;
			// The distance is in tenths of a metre: 3000 means 300 m. The wait also lasts until
			// the dash has ended.
			Assert.True(g.Run(60, () => Main.GetInstance().playStatus == 20 && (int)GameData.distance >= 3000 && !runner.isDash), "no 300 m");
			Assert.True(UIManager.GetInstance().pnlMissionInfo.activeSelf);
			runner.Die();
			OpenBox(g, "MISSION");
			// A completed mission leaves no mission available for today.
			Assert.False(GAME_DATA.isAvailableTodayMission);
		}
	}

	[Fact]
	public void AFifthLifeSentGivesASocialBoxThatOpensToItsReward()
	{
		string account = WithFriend();
		// sentLives = 4, so one send is the fifth. The friend's record is reached through GetUser
		// before login.
		using (Game g = new Game((u, s) => { u.agreed = 1; u.stats["PLAY"] = 1; u.sentLives = 4; s.GetUser(Friend); }, account))
		{
			g.server.Rng = new System.Random(1);
			// Gives the ranking list half a second to fill before its row is looked up.
			g.Run(0.5f);
			g.Click(Game.Row(RankingManager.GetInstance().rankingListGrid, Friend).btnSend);
			OpenBox(g, "SOCIAL");
			Assert.Equal("font_friendship", UISystemPopup.GetInstance().pnlRewardTitleText.spriteName);
		}
		File.Delete(account);
	}

	// ---- 2. daily attendance

	[Fact]
	public void TheAttendancePopupChecksTheDaysAttendedAndShowsTheComingRewards()
	{
		// The lobby is entered later so the attendance data is in place before INIT.
		using (Game g = new Game(false))
		{
			// Rewards are keyed by day number, each as CODE:count.
			g.server.Attendance = new P_AttendanceEventData { msg = "连续登录第3天", day = 3,
				reward = new Dictionary<string, string> { { "2", "LIFE:1" }, { "4", "GOLD:5" }, { "7", "ITM1:2" } } };
			g.ToLobby();
			UIPopupDailyEvent popup = UIManager.GetInstance().popupDailyEvent;
			Assert.True(g.Run(3, () => popup.msg.text == "连续登录第3天"), "no attendance popup");
			DailyEventIcon[] days = popup.transform.Cast<Transform>().Select(t => t.GetComponent<DailyEventIcon>()).Where(d => d != null).ToArray();
			Assert.Equal(28, days.Length);
			// The streak is on day 3, so only the first three icons are checked.
			Assert.Equal(new[] { true, true, true, false, false }, days.Take(5).Select(d => d.isChecked));
			// The index is zero-based, so days[3] is day 4, whose GOLD:5 shows as the ruby sprite
			// with "5".
			Assert.Equal("ruby", days[3].pnlItemIcon.spriteName);
			Assert.Equal("5", days[3].lblItemNum.text);
			Assert.Equal("item_1", days[6].pnlItemIcon.spriteName);
			// Day 5 has no reward, so its icon is hidden.
			Assert.False(days[4].pnlItemIcon.gameObject.activeSelf);
			g.Click("UIManager/popupDailyEvent/closeBtn");
			Assert.False(popup.gameObject.activeSelf);
		}
	}

	// ---- 3. server prompts

	[Fact]
	public void ServerNoticesShowAndASystemAlertIsAnsweredOnOk()
	{
		string account = WithFriend();
		using (Game g = new Game(false, account))
		{
			g.server.Users[Friend] = new User { userId = Friend };
			User me = g.server.GetUser(Me);
			me.agreed = 1;
			me.notices.Add("服务器今晚十点维护。");
			// {from} is replaced with the sender's nickname when the alert is shown.
			me.alerts[Friend + ":1"] = new P_Message { type = "GIFT", text = "{from}送给你10个红宝石！" };
			// The notice appears before the alert, and each needs its own ok.
			g.Ok("服务器今晚十点维护。");
			g.Ok("小明送给你10个红宝石！");
			// The ok answers the alert, and the server then removes it.
			Assert.True(g.Run(5, () => g.User.alerts.Count == 0), "alert not answered");
			// me.agreed is 1, so the lobby is reached without the terms screen.
			g.ToLobby();
			Assert.Null(Popup());
		}
		File.Delete(account);
	}

	// An ok whose callback opens a popup alone (isOpenOnlyOne: the restart after a long standby) leaves that popup open.
	[Fact]
	public void APopupOpenedAloneByAnOkStaysOpen()
	{
		using (Game g = new Game())
		{
			// The ok runs TooLongTimeStandby, which opens the restart popup.
			UISystemPopup.OpenPopup(string.Empty, "服务器今晚十点维护。", "ok", NetworkManager.GetInstance().TooLongTimeStandby);
			g.Ok("服务器今晚十点维护。");
			Assert.Equal(TextDatas.POPUP_RESTART_APP, Popup());
		}
	}

	static P_ActionPopup Action(string action)
	{
		// eventVal 2 is what logging the event should store under EVT_NEWCHAR.
		return new P_ActionPopup { contents = "新角色上线了！", button = "1", delay = 1f, eventId = "EVT_NEWCHAR", eventVal = 2, action = action };
	}

	[Fact]
	public void AnActionPopupLogsItsEventThenOpensTheScreenItNames()
	{
		using (Game g = Lobby(u => u.actionPopup = Action("[POPUP:CHAR]")))
		{
			g.Ok("新角色上线了！");
			Assert.True(g.Run(5, () => UIManager.GetInstance().popupChangeChartacter.gameObject.activeSelf), "no character screen");
			Assert.Equal(2, g.User.events["EVT_NEWCHAR"]);
		}
	}

	[Fact]
	public void ARefusedEventShowsTheServersMessageAndTheLinkStillOpens()
	{
		// The event is already logged, so the server refuses it. The link still opens, and the
		// stored value stays 1.
		using (Game g = Lobby(u => { u.events["EVT_NEWCHAR"] = 1; u.actionPopup = Action("http://event.example/newchar"); }))
		{
			// Cleared so only URLs opened by this test are counted.
			Application.openedURLs.Clear();
			g.Ok("新角色上线了！");
			Assert.Equal(new[] { "http://event.example/newchar" }, Application.openedURLs);
			g.Ok("已经参加过这个活动了。");
			Assert.Equal(1, g.User.events["EVT_NEWCHAR"]);
		}
	}

	[Fact]
	public void TheEventButtonShowsTheServersEventAndOpensItsPage()
	{
		using (Game g = new Game(false))
		{
			// The value is "url|message": the message shows in the popup and the url opens on its
			// ok.
			g.server.EventButton = "http://event.example/april|四月活动开始了！";
			g.ToLobby();
			Application.openedURLs.Clear();
			g.Click("UIManager/shop3Btn");
			g.Click("UIManager/popupEtc/btnEvent");
			g.Ok("四月活动开始了！");
			Assert.Equal(new[] { "http://event.example/april" }, Application.openedURLs);
		}
	}

	static void RunToResult(Game g)
	{
		g.Click("UIManager/startInShopBtn");
		Assert.True(g.Run(60, () => Main.GetInstance().playStatus == 20), "no run");
		Main.GetInstance().player.Die();
		Assert.True(g.Run(10, () => UIManager.GetInstance().popupResult.IsOpen()), "no result");
	}

	// A run's result asks a player who has not reviewed: ok logs EVT_REVIEW and opens the store page; the next result does not ask.
	[Fact]
	public void TheResultAsksForTheReviewOnceAndItsOkLogsItAndOpensTheStorePage()
	{
		using (Game g = Lobby(u => u.gold = 0))	// no ruby: no revive offer at the end
		{
			Application.openedURLs.Clear();
			RunToResult(g);
			Assert.True(g.Run(3, () => UISystemPopup.GetInstance().pnlEventReview.activeInHierarchy), "no review prompt");
			g.Run(1);	// a user's moment
			g.Click("UISystemPopup/defaultPanel/pnlEventReview/btnOk");
			Assert.True(g.Run(5, () => g.User.events.ContainsKey("EVT_REVIEW")), "no EVT_REVIEW");
			// Exactly one URL is opened, the store page.
			Assert.Single(Application.openedURLs);
			Assert.True(UISystemPopup.IsClosed());
			g.Click("UIManager/popupResult/btnReady");
			RunToResult(g);
			// EVT_REVIEW is now logged, so no prompt opens within 3 seconds of the second result.
			g.Run(3);
			Assert.True(UISystemPopup.IsClosed());
		}
	}

	// ---- 4. promotions (INIT's special product, opened from the lobby's button)

	static P_PromotionPopup Sale(string type, string id, string priceType, string price)
	{
		return new P_PromotionPopup { productType = type, productId = id, title = "限时特惠", text = "只限今天", priceText = "", icon = id,
			options = new Dictionary<string, string> { { "PRICETYPE", priceType }, { "PRICEVALUE", price } } };
	}

	static void OpenSale(Game g)
	{
		g.Click("UIManager/btnSpecialProduct");
		Assert.Equal("限时特惠", Text("UIManager/popupSaleMarket/lblTitle"));
	}

	[Fact]
	public void ASaleOfACharacterUnlocksItAtTheSalePrice()
	{
		// A fresh record starts with 5000 money, so buying CHAR3 for 4000 leaves 1000.
		using (Game g = Lobby(u => u.promotion = Sale("CHAR", "CHAR3", "MONEY", "4000")))
		{
			OpenSale(g);
			Assert.True(UIManager.GetInstance().popupSaleMarket.characterSlot.gameObject.activeSelf);
			g.Click("UIManager/popupSaleMarket/btnBuy");
			// The confirmation shows the price followed by the money word.
			g.Ok(string.Format(TextDatas.POPUP_BUY_EVENTGOODS, "4000" + TextDatas.MONEY));
			Assert.True(g.Run(5, () => g.User.characters.ContainsKey("CHAR3")), "not unlocked");
			Assert.Equal(1000, g.User.money);
			Assert.Null(g.User.promotion);	// bought: not offered again with the next FINISH or INIT
			// The client's unlocked list catches up within 2 seconds.
			Assert.True(g.Run(2, () => PlayerInfo.GetInstance().unlockCharsDic.ContainsKey("CHAR3")));
			Assert.False(UIManager.GetInstance().popupSaleMarket.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ASaleOfRubyGoesToPaymentAndUnpaidGivesNoRuby()
	{
		using (Game g = Lobby(u => u.promotion = Sale("GOLD", "wr_ruby_120", "CASH", "10")))
		{
			OpenSale(g);
			g.Click("UIManager/popupSaleMarket/btnBuy");
			Assert.True(g.Run(5, () => Popup() == TextDatas.PURCHASE_FAIL), "no failure popup");
			// Exactly one pay call is made, and its JSON argument names the product.
			Assert.Contains("\"productID\":\"wr_ruby_120\"", (string)Pf360Platform.CallsTo("pf360Pay").Single().args[0]);
			// The failed payment leaves gold at the record's 10, and the client shows the same 10.
			Assert.Equal(10, g.User.gold);
			Assert.Equal(10, (int)PlayerInfo.GetInstance().gold);
		}
	}

	// ---- 5. options, records, support links

	static void ClickOptions(Game g)
	{
		g.Click("UIManager/shop3Btn");
		// Opens the options tab, then toggles sound, music and the performance level one click
		// each.
		g.Click("UIManager/popupEtc/cbxCateOptions");
		g.Click("UIManager/popupEtc/cbxOptionSound");
		g.Click("UIManager/popupEtc/cbxOptionMusic");
		g.Click("UIManager/popupEtc/cbxOptionPerformanceLevel");
	}

	[Fact]
	public void SoundMusicAndPerformanceAreSavedInThePrefs()
	{
		// Prefs are cleared so the defaults apply, with performance level 3.
		PlayerPrefs.DeleteAll();
		using (Game g = Lobby())
		{
			Assert.Equal(3, Options.staticPerformanceLevel);
			ClickOptions(g);
			// The default of 1f means a missing key would fail this check.
			Assert.Equal(0f, PlayerPrefs.GetFloat("opt_snd_vol", 1f));
			Assert.Equal(0f, PlayerPrefs.GetFloat("opt_bgm_vol", 1f));
			Assert.Equal(1, PlayerPrefs.GetInt("opt_performance_level"));
			// The performance toggle moves the level from 3 to 1.
			Assert.Equal(1, Options.staticPerformanceLevel);
			PlayerPrefs.DeleteAll();
		}
	}

	[Fact]
	public void TheOptionsComeBackAfterARestartFromThePrefsFile()
	{
		string prefs = Path.GetTempFileName();
		PlayerPrefs.DeleteAll();
		using (Game g = Lobby())
		{
			ClickOptions(g);
			// Saved before Dispose deletes the prefs. The file then seeds the second Game, like a
			// restart.
			PlayerPrefs.SaveFile(prefs);
		}
		PlayerPrefs.DeleteAll();
		PlayerPrefs.LoadFile(prefs);
		using (Game g = Lobby())
		{
			Assert.Equal(0f, Options.GetInstance().GetSoundVol());
			Assert.Equal(0f, Options.GetInstance().GetBGMVol());
			g.Click("UIManager/shop3Btn");
			UIPopupEtc etc = UIManager.GetInstance().popupEtc;
			Assert.False(etc.cbxOptionSound.isChecked);
			Assert.False(etc.cbxOptionMusic.isChecked);
			// A checked performance box means level 1.
			Assert.True(etc.cbxOptionPerformanceLevel.isChecked);
			g.Click("UIManager/popupEtc/btnCloseCancel");
			g.Click("UIManager/startInShopBtn");
			Assert.True(g.Run(5, () => SceneManager.GetInstance().status == "gameplay"), "no run");
			Assert.Equal(0.1f, SoundObject.limitPlayedTimeDelay);	// performance 1 at the run's start (Main.GameStart)
		}
		PlayerPrefs.DeleteAll();
		File.Delete(prefs);
	}

	[Fact]
	public void TheRecordsTabShowsTheServersRecords()
	{
		// bestDist 2345 is in tenths of a metre and shows as "234.5m".
		using (Game g = Lobby(u => { u.bestScore = 12345; u.bestDist = 2345; u.stats["PLAY"] = 7; u.stats["MONEY"] = 9999; }))
		{
			g.Click("UIManager/shop3Btn");
			g.Click("UIManager/popupEtc/cbxCateRecords");
			Assert.True(UIManager.GetInstance().popupEtc.pnlCateRecords.activeSelf);
			Assert.Equal("12,345", Text("UIManager/popupEtc/lblScore"));
			Assert.Equal(string.Format(TextDatas.SCORE, "10,000"), Text("UIManager/popupEtc/lblScoreSub"));
			Assert.Equal("234.5m", Text("UIManager/popupEtc/lblDistance"));
			Assert.Equal(string.Format(TextDatas.STAGE_NUM, "7"), Text("UIManager/popupEtc/lblPlayCount"));
			Assert.Equal("9,999", Text("UIManager/popupEtc/lblGetMoney"));
		}
	}

	[Fact]
	public void MailToOpensAMailAndTheCouponPageRestartsOnReturn()
	{
		using (Game g = Lobby())
		{
			Application.openedURLs.Clear();
			g.Click("UIManager/shop3Btn");
			g.Click("UIManager/popupEtc/btnMailTo");
			Assert.StartsWith("mailto:" + TextDatas.POPUP_MAIL + "?subject=", Application.openedURLs.Single());
			Assert.Contains(Me, Application.openedURLs.Single());
			g.Click("UIManager/goShopInMainBtn");
			g.Click("UISystemPopup/shopPanel/btnCoupon");
			Assert.Equal(g.server.Url + "/psp/coupon", Application.openedURLs.Last());
			// Pausing and resuming after the coupon page sends the game back to scene 0.
			EngineLoop.Pause(true);
			EngineLoop.Pause(false);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
		}
	}

	// ---- 6. account

	[Fact]
	public void LoggingOutLogsOutOf360AndRestarts()
	{
		using (Game g = Lobby())
		{
			g.Click("UIManager/shop3Btn");
			g.Click("UIManager/popupEtc/btnLogout");
			g.Ok(TextDatas.POPUP_LOGOUT);
			// The logout confirmation makes exactly one platform logout call.
			Assert.Single(Pf360Platform.CallsTo("Pf360LogOut"));
			g.Ok(TextDatas.LOGOUT_COMPLETE + "\n" + TextDatas.GOTITLE);
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
		}
	}

	[Fact]
	public void RemovingTheDataStartsTheServerRecordAfreshAndRestarts()
	{
		// Dropping out resets the record to a fresh one: 5000 money and no CHAR2.
		using (Game g = Lobby(u => { u.money = 99999; u.characters["CHAR2"] = 3; }))
		{
			g.Click("UIManager/shop3Btn");
			g.Click("UIManager/popupEtc/btnDropOut");
			g.Ok(TextDatas.POPUP_DROPOUT);
			g.Ok(TextDatas.DROPOUT_COMPLETE + "\n" + TextDatas.GOTITLE);
			Assert.Equal(5000, g.User.money);
			Assert.False(g.User.characters.ContainsKey("CHAR2"));
			Assert.True(g.Run(5, () => SceneBuilder.LoadedLevel == 0), "no restart");
		}
	}

	[Fact]
	public void TheTermsAreAgreedOnceBeforeTheLobby()
	{
		using (Game g = new Game(false))
		{
			// frameCount > 0 keeps the panel check from passing before the first frame.
			Assert.True(g.Run(30, () => Time.frameCount > 0 && SceneManager.GetInstance().pnlAgreement.activeSelf), "no terms");
			// Without the agreement, the lobby is not reached within a second.
			Assert.False(g.Run(1, () => SceneManager.GetInstance().status == "menu"));
			g.Click("SceneManager/pnlAgreement/btnAgree");
			Assert.True(g.Run(5, () => SceneManager.GetInstance().status == "menu"), "no lobby");
			// The agreement is stored on both the server and the client.
			Assert.Equal(1, g.User.agreed);
			Assert.True(GAME_DATA.isAgreed);
		}
	}
}
