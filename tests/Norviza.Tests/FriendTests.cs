// Friends (issue 10): the weekly ranking, lives sent, rank boast, invitations, messages, message block and Weibo,
// with friends from the 360 account file and their scores on the game server.
using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using lormevex;
using UnityEngine;
using Xunit;

public class FriendTests
{
	/// <summary>
	/// The player's qid and the two playing friends' qids, matching the account file that Start
	/// writes.
	/// </summary>
	const string Me = "100000001", Ming = "200000001", Hong = "200000002";

	// The phone's 360 account: two friends who play (Ming, Hong), six who do not (members, a Weibo friend, a phone contact).
	static Game Start(Action<Server> seed)
	{
		// A fresh GUID in the name keeps each test's account file apart from any other.
		string path = Path.Combine(Path.GetTempPath(), "j10-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(path, @"{ ""account"": """ + Me + @""", ""friends"": [
			{ ""qid"": """ + Ming + @""", ""nick"": ""阿明"", ""avatar"": ""/img/ming.png"", ""playsGame"": true },
			{ ""qid"": """ + Hong + @""", ""nick"": ""小红"", ""avatar"": ""/img/hong.png"", ""playsGame"": true },
			{ ""qid"": ""300000001"", ""nick"": ""小李"" }, { ""qid"": ""300000002"", ""nick"": ""小张"" },
			{ ""qid"": ""300000003"", ""nick"": ""小赵"" }, { ""qid"": ""300000004"", ""nick"": ""小钱"" },
			{ ""uid"": ""wb1"", ""nick"": ""微博友"", ""weibonick"": ""跑跑迷"", ""phone"": ""13900000001"" },
			{ ""phone"": ""13800000001"", ""nick"": ""王阿姨"" } ] }");
		try
		{
			// Every user gets agreed = 1, and then the test's own seed sets up the server. The
			// file's path is passed to the game.
			Game g = new Game((u, s) => { u.agreed = 1; seed(s); }, path);
			// Runs half a second of frames before returning. The tests read the ranking at once
			// and depend on this wait.
			g.Run(0.5f);
			return g;
		}
		finally
		{
			// The file is removed whether or not the start succeeds, after the constructor and the
			// half second have run, so the game must have read it by then.
			File.Delete(path);
		}
	}

	// Frames until the reply is handled (a busy machine may take longer than a click's second).
	static void Until(Game g, Func<bool> done)
	{
		// Run reports false when done is still false after 10, and the test fails at this point.
		Assert.True(g.Run(10, done));
	}

	static string[] Faces(listGrid grid)
	{
		// Face URLs of the active rows in grid order; inactive rows are skipped.
		return grid.panels.Where(p => p.activeSelf).Select(p => p.GetComponent<RankingPanel>().face.url).ToArray();
	}

	// What each row shows: rank, name, score.
	static string[] Rows(listGrid grid)
	{
		return grid.panels.Where(p => p.activeSelf).Select(p => p.GetComponent<RankingPanel>()).Select(r => r.lblRank.text + " " + r.lblName.text + " " + r.lblScore.text).ToArray();
	}

	// The friend an InvitePanel row was given (listGrid.setData).
	static GameUser Keeped(GameObject row)
	{
		// Reads the private _keepedData field by reflection. If that field is renamed, GetField
		// gives null and this line throws.
		return (GameUser)typeof(InvitePanel).GetField("_keepedData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(row.GetComponent<InvitePanel>());
	}

	[Fact]
	public void TheLobbyRanksThePlayerAmongFriendsByWeekScoreAndCountsDownToTheReset()
	{
		// 183870 seconds, which is 2 days, 3 hours, 4 minutes and 30 seconds.
		const int left = 2 * 86400 + 3 * 3600 + 4 * 60 + 30;
		using (Game g = Start(s => {
			// Let x = Now + 8 h − 4 days; x mod 604800 is how far into the week Now falls by this
			// count. The offset moves that point to 604800 − left, so exactly left seconds of the
			// week remain.
			s.ClockOffset = 604800 - left - (s.Now + 8 * 3600 - 4 * 86400) % 604800;	// the same week, 2d 3h 4m 30s before its end
			s.GetUser(Me).weekScore = 2000;
			s.GetUser(Ming).weekScore = 3000;
			s.GetUser(Ming).weekOpts = "C:CHAR2,R:RIDE1,P:";
			// Week scores of 3000, 2000 and 1000 put Ming first, the player second and Hong third.
			s.GetUser(Hong).weekScore = 1000;
		}))
		{
			listGrid rows = RankingManager.GetInstance().rankingListGrid;
			Assert.Equal(2, RankingManager.GetInstance().GetMyRanking());
			// The player's own row has an empty face URL, since the account file gives Me no
			// avatar.
			Assert.Equal(new[] { "/img/ming.png", "", "/img/hong.png" }, Faces(rows));
			// The player's row is named 我, and the scores are grouped with commas.
			Assert.Equal(new[] { "1 阿明 3,000", "2 我 2,000", "3 小红 1,000" }, Rows(rows));
			// Only days, hours and minutes are shown; the 30 seconds drop out.
			Assert.Equal(string.Format(TextDatas.TIME_DAY_HOUR_MIN, "2", "3", "4"), UIManager.GetInstance().lblRankingLeftTime.text);
			// a row opens the friend's character, ride and pet of the week
			g.Click(Game.Row(rows, Ming));
			UIPreviewPanel preview = UIManager.GetInstance().previewPanel;
			Assert.True(preview.gameObject.activeSelf);
			Assert.Equal("阿明", preview.lblName.text);
			// Assert.Same checks identity, not equality: the preview plays the very sprite
			// animation the resource manager holds for CHAR2, Ming's week character from his
			// weekOpts.
			Assert.Same(ResourceManager.GetInstance().GetRunnerSprite("CHAR2"), preview.charPreview.displayPlayer.ani.anim);
		}
	}

	[Fact]
	public void AfterTheWeeklyResetTheLastWeeksRankingPopsUpWithThePlayersOptions()
	{
		using (Game g = Start(s => {
			s.GetUser(Me).weekScore = 500;
			s.GetUser(Me).weekOpts = "C:CHAR2,R:RIDE1,P:PET_N_001";
			s.GetUser(Ming).weekScore = 900;
			s.GetUser(Hong).weekScore = 100;
			// Moving the clock a week ahead puts the seeded scores in the past week, so the game
			// starts after a weekly reset.
			s.ClockOffset += 7 * 86400;
		}))
		{
			// Confirms the popup saying last week's ranking has been settled.
			g.Ok("上周排行已结算！");
			g.Run(0.5f);
			UIPopupLastRanking popup = UIManager.GetInstance().popupLastRanking;
			Assert.True(popup.gameObject.activeSelf);
			Assert.Equal(new[] { "/img/ming.png", "", "/img/hong.png" }, Faces(popup.lastRankingListGrid));
			Assert.Equal(new[] { "1 阿明 900", "2 我 500", "3 小红 100" }, Rows(popup.lastRankingListGrid));
			// The C, R and P entries of the player's weekOpts become this list, in that order.
			Assert.Equal(new[] { "CHAR2", "RIDE1", "PET_N_001" }, GAME_DATA.localUser.myLastWeekOptsList);
			// The player's week score for the new week starts again from 0.
			Assert.Equal(0, GAME_DATA.localUser.weekScore);
		}
	}

	// A face already downloaded (PhotoPool) stays in the pool and on the lobby's row when closing the gift list draws the ranking again.
	[Fact]
	public void ADownloadedFaceStaysWhenTheRankingIsDrawnAgain()
	{
		// Ming gets no score. His face is put in the pool beforehand, as if it were already
		// downloaded.
		using (Game g = Start(s => { s.GetUser(Ming); PhotoPool.instance.setTexture("/img/ming.png", new Texture2D(128, 128)); }))
		{
			g.Click("UIManager/goShopInMainBtn");
			g.Click("UISystemPopup/shopPanel/btnGoGiftShop");
			g.Click("UIManager/popupGiftList/btnCloseCancel");
			// After the ranking is rebuilt, the texture is still in the pool and the row's
			// UITexture is still enabled.
			Assert.True(PhotoPool.instance.getTexture("/img/ming.png") != null);
			Assert.True(Game.Row(RankingManager.GetInstance().rankingListGrid, Ming).face.GetComponent<UITexture>().enabled);
			// PhotoPool.instance is static, so the entry is cleared for the tests that follow.
			PhotoPool.instance.setTexture("/img/ming.png", null);
		}
	}

	// A face destroyed while it downloads lets the faces queued after it download.
	[Fact]
	public void AFaceDestroyedWhileDownloadingLetsTheNextFaceDownload()
	{
		using (Game g = Start(s => { s.GetUser(Ming); s.GetUser(Hong); }))
		{
			listGrid rows = RankingManager.GetInstance().rankingListGrid;
			// Ming's face download is queued, then its object is destroyed before any frame runs,
			// and Hong's download is queued behind it.
			Game.Row(rows, Ming).setLoad();
			UnityEngine.Object.DestroyImmediate(Game.Row(rows, Ming).face.gameObject);
			Game.Row(rows, Hong).setLoad();
			g.Run(1);
			// An empty static downloadStack after one second shows the queue moved past the
			// destroyed face.
			Assert.Empty(FaceDownLoadTexture.downloadStack);
		}
	}

	// The send button of a friend's row in the lobby's ranking (none on the player's own row).
	[Fact]
	public void ALifeSentToAFriendReachesHimWithA360MessageAndStartsHisTimer()
	{
		using (Game g = Start(s => { s.GetUser(Hong); }))
		{
			listGrid rows = RankingManager.GetInstance().rankingListGrid;
			// Only friends' rows show the send button.
			Assert.False(Game.Row(rows, Me).btnSend.gameObject.activeSelf);
			g.Click(Game.Row(rows, Hong).btnSend);
			Until(g, () => Pf360Platform.CallsTo("send360Message").Count > 0);
			// A tenth of a second more lets the row's button update after the reply.
			g.Run(0.1f);
			Assert.False(Game.Row(rows, Hong).btnSend.isEnabled);
			Assert.Equal(new[] { "LIFE" }, g.server.GetUser(Hong).messages.Values.Select(m => m.type));
			// The key of the single message is the code passed to the 360 message call below,
			// together with the GIFT tag.
			string code = g.server.GetUser(Hong).messages.Keys.Single();
			Pf360Call call = Pf360Platform.CallsTo("send360Message").Single();
			Assert.Equal(new object[] { Hong, "我送给小红一双鞋子！", code, "GIFT" }, call.args);
			// A one-hour timer of 3600 seconds counting down; ten seconds of slack cover the
			// frames run since the send.
			Assert.InRange(NetworkManager.GetInstance().GetLeftTick(Hong), 3590, 3600);
		}
	}

	[Fact]
	public void TheServerRefusesALifeSentAgainBeforeTheFriendsTimerRunsOut()
	{
		using (Game g = Start(s => { s.GetUser(Hong); }))
		{
			NetworkManager.GetInstance().SendShoes(Hong);
			Until(g, () => Pf360Platform.CallsTo("send360Message").Count > 0);
			// The second send goes out while Hong's timer is still running, so the server refuses
			// it and the popup shows the refusal.
			NetworkManager.GetInstance().SendShoes(Hong);
			Until(g, () => UISystemPopup.GetInstance().lblContent.text == "还不能给这位好友送鞋子，请稍后再试。");
			// One more second gives a late second message or call time to appear before the counts
			// are checked.
			g.Run(1);
			Assert.Single(g.server.GetUser(Hong).messages);
			Assert.Single(Pf360Platform.CallsTo("send360Message"));
		}
	}

	[Fact]
	public void TheInviteListMarksInvitedFriendsAndInvitingOneSendsThe360Invite()
	{
		// 300000001 is already invited on the server before the game starts.
		using (Game g = Start(s => { s.GetUser(Me).invited.Add("300000001"); }))
		{
			g.Click("UIManager/shop1Btn");
			UIPopupInvite popup = UIManager.GetInstance().popupInvite;
			// The count label turns to 1 once the invited list has come back from the server.
			Until(g, () => popup.lblInvitedNum.text == "1");
			g.Run(0.1f);
			Assert.True(popup.gameObject.activeSelf);
			Assert.True(GAME_DATA.getFriendById("300000001").isInvited);
			// a title row before each group (Weibo, 360 members, phone contacts), then its friends
			Assert.Equal(new[] { "WEIBO_PNL", "wb1", "MEMBER_PNL" }, popup.inviteFriendListGrid.panels.Take(3).Select(p => Keeped(p).userID));
			// Eleven is the three title rows plus all eight friends in the account file.
			Assert.Equal(11, popup.inviteFriendListGrid.panels.Count(p => p.activeSelf));

			Assert.False(popup.inviteFriendListGrid.panels[0].GetComponent<InvitePanel>().shoesBtn.gameObject.activeSelf);
			// Row 1 is wb1, the Weibo friend, so the invite goes to him.
			g.Click(popup.inviteFriendListGrid.panels[1].GetComponent<InvitePanel>().shoesBtn);
			Until(g, () => Pf360Platform.CallsTo("send360GameInvite").Count > 0);
			// The new invite is added after the one seeded before the start.
			Assert.Equal(new[] { "300000001", "wb1" }, g.User.invited);
			Assert.Equal("2", popup.lblInvitedNum.text);
			// wb1 has no qid, so the first argument is empty. His phone, uid, Weibo nick and the
			// invite text follow.
			Assert.Equal(new object[] { "", "13900000001", "wb1", "跑跑迷", "我邀请微博友一起玩旋风跑跑！" }, Pf360Platform.CallsTo("send360GameInvite").Single().args);
		}
	}

	// The gift list (the ruby shop's gift button) gives a friend's row a button to gift ruby; the payment answers unpaid.
	[Fact]
	public void ARubyGiftFromTheGiftListGoesToPaymentForTheFriendAndIsUnpaid()
	{
		using (Game g = Start(s => { s.GetUser(Hong); }))
		{
			g.Click("UIManager/goShopInMainBtn");
			g.Click("UISystemPopup/shopPanel/btnGoGiftShop");
			g.Run(0.5f);
			g.Click(Game.Row(UIManager.GetInstance().popupGiftList.giftFriendListGrid, Hong).btnSend);
			// btn0 is the first ruby offer, 10 ruby, as the confirmation text shows.
			g.Click("UISystemPopup/shopPanel/btn0");
			Assert.Equal("要送给小红 10个红宝石吗？", Game.Popup());
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Until(g, () => Game.Popup() == TextDatas.PURCHASE_FAIL);
			// The pay call's first argument is a JSON string whose appExt1 names the friend who
			// receives the gift.
			Assert.Contains("\"appExt1\":\"GIFTTO:" + Hong + "\"", (string)Pf360Platform.CallsTo("pf360Pay").Single().args[0]);
			Assert.Equal(10, g.server.GetUser(Hong).gold);	// no ruby reached him
		}
	}

	[Fact]
	public void AcceptingOneMessageAndThenAllAddsTheirLivesAndClearsTheBadge()
	{
		using (Game g = Start(s => {
			s.GetUser(Ming);
			s.GetUser(Hong);
			// Two LIFE messages, each keyed by the sender's qid and a number. The {from} in the
			// text is replaced by the sender's nick, as asserted below.
			s.GetUser(Me).messages[Ming + ":1"] = new P_Message { type = "LIFE", text = "{from}送给你一双鞋子。" };
			s.GetUser(Me).messages[Hong + ":1"] = new P_Message { type = "LIFE", text = "{from}送给你一双鞋子。" };
		}))
		{
			UIManager ui = UIManager.GetInstance();
			Assert.Equal("2", ui.lblMessageCount.text);
			g.Click("UIManager/shop2Btn");
			listGrid rows = ui.popupMessage.messageListGrid;
			// Waits until both rows have filled in their text.
			Until(g, () => rows.panels.Count(p => p.activeSelf && p.GetComponent<MessagePanel>().lblContent.text != "") == 2);
			Assert.Equal(new[] { "阿明送给你一双鞋子。", "小红送给你一双鞋子。" }, rows.panels.Where(p => p.activeSelf).Select(p => p.GetComponent<MessagePanel>().lblContent.text));

			g.Click(rows.panels[0].GetComponent<MessagePanel>().btnReceiveShoes);
			// Each message gives one life: 6 after the first and 7 once the other is accepted.
			Until(g, () => PlayerInfo.GetInstance().totalShoes == 6);
			Assert.Equal(6, PlayerInfo.GetInstance().totalShoes);
			Assert.Equal("1", ui.lblMessageCount.text);
			// The accepted message is gone from the server, and only Hong's is left.
			Assert.Equal(new[] { Hong + ":1" }, g.User.messages.Keys);

			g.Click(ui.popupMessage.btnReceiveAll);
			Until(g, () => PlayerInfo.GetInstance().totalShoes == 7);
			Assert.Equal(7, g.User.life);
			Assert.Equal("7", ui.lblLeftShoes.text);
			// With no message left, the badge label is hidden rather than showing 0.
			Assert.False(ui.lblMessageCount.gameObject.activeSelf);
		}
	}

	[Fact]
	public void BlockingMessagesSetsTheUsersBlockFlagOnTheServerAndInTheGame()
	{
		using (Game g = Start(s => { }))
		{
			Assert.False(GAME_DATA.localUser.isBlockMessage);
			// Sent straight through NetworkManager instead of a button; the server stores the flag
			// as Y.
			NetworkManager.GetInstance().SendMessageBlock(true);
			Until(g, () => GAME_DATA.localUser.isBlockMessage);
			Assert.Equal("Y", g.User.msgBlock);
			Assert.True(GAME_DATA.localUser.isBlockMessage);
		}
	}

	[Fact]
	public void PostingTheRankingToWeiboSharesTheScreenshotWithTheServersText()
	{
		using (Game g = Start(s => { }))
		{
			// The path the screenshot helper writes to. Deleting any old file first means the
			// check after the click sees the file from this click.
			string shot = Application.temporaryCachePath + "/screenshot/ScreenShot.png";
			if (File.Exists(shot)) File.Delete(shot);
			g.Click("UIManager/postWeiboRankingBtn");
			Assert.True(File.Exists(shot));
			// The click asks the platform once whether a Weibo account is bound.
			Assert.Single(Pf360Platform.CallsTo("checkBindSinaweibo"));
			g.Ok("要把排行榜分享到新浪微博吗？");
			Until(g, () => Pf360Platform.CallsTo("shareSinaweibo").Count > 0);
			Assert.Equal(new object[] { "看看我在旋风跑跑的排名！", shot }, Pf360Platform.CallsTo("shareSinaweibo").Single().args);
			// The Weibo state is back to NONE after sharing.
			Assert.Equal(GAME_DATA.SinaweiboKind.NONE, GAME_DATA.sinaweiboState);
		}
	}

	// A run: the friends' week distances as FriendPanels; at its end a new week score passes Hong (rank-up popup, boast)
	// and the result screen offers the five friends not yet invited.
	[Fact]
	public void ARunShowsFriendsDistancesThenTheRankUpBoastAndTheUninvitedFriends()
	{
		using (Game g = Start(s => {
			User me = s.GetUser(Me);
			me.stats["PLAY"] = 3;
			me.gold = 0;
			me.events["EVT_REVIEW"] = 1;
			me.invited.AddRange(new[] { "300000001", "300000002", "300000003" });
			// Ming's week score is too high to pass in one run, while Hong's score of 1 is passed
			// by any score.
			s.GetUser(Ming).weekScore = 3000000;
			s.GetUser(Ming).weekDist = 800;
			s.GetUser(Hong).weekScore = 1;
			s.GetUser(Hong).weekDist = 300;
		}))
		{
			UIManager ui = UIManager.GetInstance();
			// Opening and closing the invite list loads the invited flags from the server before
			// the run starts.
			g.Click("UIManager/shop1Btn");
			Until(g, () => GAME_DATA.getFriendById("300000001").isInvited);
			g.Click(ui.popupInvite.btnCloseCancel);
			g.Click("UIManager/startInShopBtn");
			Main main = Main.GetInstance();
			Assert.True(g.Run(40, () => main.friendPanels[0].friendData != null));
			// Each friend's distance is ten times his weekDist: 800 gives 8000 and 300 gives 3000.
			Assert.Equal(new[] { 8000f, 3000f }, main.friendPanels.Take(2).Select(p => p.friendData.distance));
			Assert.Equal("/img/ming.png", main.friendPanels[0].friendData.faceurl);
			// Of the five panels, only the two playing friends' are shown.
			Assert.Equal(new[] { true, true, false, false, false }, main.friendPanels.Select(p => p.gameObject.activeSelf));

			// Waits up to 30 for playStatus to reach 20, then one second more before the fall.
			Assert.True(g.Run(30, () => main.playStatus == 20));
			g.Run(1);
			main.player.Die();	// the player falls
			UIPopupResult result = ui.popupResult;
			Until(g, () => result.IsOpen());
			g.Run(1);
			// The eight friends less the three seeded as invited. The phone contact's id is its
			// number, and sorting makes the check ignore the list's order.
			Assert.Equal(new[] { "13800000001", Ming, Hong, "300000004", "wb1" }, result.friendsList.panels.Select(p => Keeped(p).userID).OrderBy(id => id));

			Until(g, () => result.popupBestScore.lblTotalScore.text == UIManager.GetCommaScore(GameData.GetTotalScore()));	// opened by the result animation's event
			g.Click(result.popupBestScore.btnOk);
			// Passing Hong, the one friend ranked below Ming, is a climb of one place.
			Assert.Equal(string.Format(TextDatas.POPUP_RANKUP, 1), result.popupRankup.lblInfo.text);
			Assert.Equal("小红", result.popupRankup.targetPanel.lblName.text);
			Until(g, () => result.popupRankup.myPanel.lblRank.text == "2");	// the clip's event: the ranks after the climb
			Assert.Equal("3", result.popupRankup.targetPanel.lblRank.text);
			g.Click(result.popupRankup.btnSendShoes);
			g.Ok("超越了小红！送一双鞋子炫耀一下吧？");
			Until(g, () => Pf360Platform.CallsTo("send360Message").Count > 0);
			Assert.Single(g.server.GetUser(Hong).messages);
			// Unlike the gift send, the boast's message call has no fourth GIFT argument.
			Assert.Equal(new object[] { Hong, "我超越了小红，送你一双鞋子！", g.server.GetUser(Hong).messages.Keys.Single() }, Pf360Platform.CallsTo("send360Message").Single().args);
		}
	}
}
