// Shop jobs (issue 7): pre-game items, lives, coins and ruby, bought through the shop's buttons against the game-server stand-in.
using System.Diagnostics;
using System.Linq;
using System.Threading;
using lormevex;
using UnityEngine;
using Xunit;
using static Game;

public class ShopTests
{
	// A player past the tutorial (the tutorial's run sends no START), with coins as given.
	static Game Player(int money = 5000)
	{
		// PLAY 1 skips the tutorial, so START is sent. The click opens the shop.
		Game g = new Game(u => { u.stats["PLAY"] = 1; u.money = money; });
		g.Click("UIManager/btnStartInMain");
		return g;
	}

	// The shop's item row of an item code (ITM1 start dash, ITM2 shield, ITM3 last spurt, ITM4 relay).
	internal static BustItemPanel Row(string code)
	{
		UIShopPanel shop = UIManager.GetInstance().uiShopPanel;
		// A code not in the list gives index -1.
		int i = shop.itemArr.FindIndex(o => ((BustItemInfo)o).itemID == code);
		return shop.itemList.panels[i].GetComponent<BustItemPanel>();
	}

	[Fact]
	public void ChosenItemsGoWithStartArePaidAndStartTheRun()
	{
		using (Game g = Player())
		{
			g.Click(Row("ITM1").checkBox);
			g.Click(Row("ITM2").checkBox);
			g.Click(Row("ITM3").checkBox);
			// The second click unchecks ITM3.
			g.Click(Row("ITM3").checkBox);
			// 500 for ITM1 plus 2500 for ITM2.
			Assert.Equal(3000, PlayerInfo.GetInstance().willPayItemPrice);
			g.Click("UIManager/startInShopBtn");
			Assert.True(g.Run(5, () => g.User.sKey != null));
			// 5000 − 3000 = 2000, and one life, both taken with START.
			Assert.Equal(2000, g.User.money);
			Assert.Equal(4, g.User.life);
			Assert.True(g.Run(5, () => SceneManager.GetInstance().status == "gameplay"));
			PlayerInfo pi = PlayerInfo.GetInstance();
			// One flag per item, in ITM1…ITM4 order; ITM3 was unchecked.
			Assert.Equal(new[] { 1, 1, 0, 0 }, pi.readyItems.Select(x => (int)x).ToArray());
			Assert.True(g.Run(60, () => Main.GetInstance().itemStatusManager.isStartBooster));
			Assert.True(Main.GetInstance().itemStatusManager.isShieldOn);
		}
	}

	// Too few coins for the chosen items: START is not sent; the code's popup opens the shop on the coin tab.
	[Fact]
	public void TooFewCoinsForTheItemsLeadsToTheCoinTab()
	{
		using (Game g = Player(money: 1000))
		{
			g.Click(Row("ITM2").checkBox);
			g.Click("UIManager/startInShopBtn");
			// 1000 coins is under ITM2's 2500.
			Assert.Equal(TextDatas.POPUP_BUY_MONEY_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(GameObject.Find("UISystemPopup/shopPanel/btnGoMoneyShop").GetComponent<UICheckbox>().isChecked);
			Assert.Equal("x2,000", UISystemPopup.GetInstance().btns[0].lblNum.text);
			Assert.Null(g.User.sKey);
			Assert.Equal(5, g.User.life);
		}
	}

	// BUYITEM has no button in this code (the list's rows are checkboxes): NetworkManager's public call.
	[Fact]
	public void AnItemBoughtDirectlyIsCountedOnItsRow()
	{
		using (Game g = Player())
		{
			NetworkManager.GetInstance().SendBuyItem(0, 1);
			Assert.True(g.Run(5, () => (int)PlayerInfo.GetInstance().boughtItems[0] == 1));
			Assert.Equal(1, g.User.items["ITM1"]);
			// ITM1 costs 500: 5000 → 4500.
			Assert.Equal(4500, g.User.money);
			g.Run(1);
			Assert.Equal("1", Row("ITM1").itemN.text);
			// A bought item checks its row.
			Assert.True(Row("ITM1").checkBox.isChecked);
		}
	}

	[Fact]
	public void LivesAreBoughtWithRubyThroughTheShoeShop()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/btnMoreShoes");
			g.Click("UISystemPopup/shopPanel/btn1");
			Assert.Equal(string.Format(TextDatas.POPUP_BUY_SHOES_CONFORM_CONTENT, 12, 10), Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// 5 + 12 = 17 lives, for 10 − 10 = 0 ruby.
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().totalShoes == 17));
			Assert.Equal(17, g.User.life);
			Assert.Equal(0, g.User.gold);
			Assert.Equal("17", Text("UIManager/lblLeftShoes"));
		}
	}

	// The client's count was stale (ruby spent elsewhere): the server takes the price from its table and refuses.
	[Fact]
	public void TheServerRefusesLivesWhenTheRubyIsTooLittle()
	{
		using (Game g = new Game())
		{
			// Only the server's count is lowered. The client still sees enough ruby and sends the
			// purchase.
			g.User.gold = 4;
			g.Click("UIManager/btnMoreShoes");
			g.Click("UISystemPopup/shopPanel/btn0");
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(g.Run(5, () => Text("UISystemPopup/defaultPanel/pnlNormal/lblContent") == "红宝石不足。"));
			Assert.Equal(5, g.User.life);
			Assert.Equal(4, g.User.gold);
			// A refusal changes nothing on either side.
			Assert.Equal(5, PlayerInfo.GetInstance().totalShoes);
		}
	}

	// Too little ruby on the client: the code's popup, whose OK opens the shop on the ruby tab.
	[Fact]
	public void TooLittleRubyLeadsToTheRubyTab()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/btnMoreShoes");
			// btn2 costs more than the client's ruby, so nothing is sent.
			g.Click("UISystemPopup/shopPanel/btn2");
			Assert.Equal(TextDatas.POPUP_BUY_GOLD_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(GameObject.Find("UISystemPopup/shopPanel/btnGoGoldShop").GetComponent<UICheckbox>().isChecked);
			Assert.Equal("x10", UISystemPopup.GetInstance().btns[0].lblNum.text);
			Assert.Equal("1", UISystemPopup.GetInstance().btns[0].lblPrice.text);
			Assert.Equal(5, g.User.life);
		}
	}

	// Lives below the cap come back over time: LIFETICK when the lobby's timer runs out (real seconds, as GAME_DATA counts them).
	// The server's clock stands still until the lobby shows the timer (its whole seconds could give the life back during the login).
	[Fact]
	public void ALifeComesBackWhenTheLobbyTimerRunsOut()
	{
		// The clock is frozen, a life takes one second, and one life is missing.
		using (Game g = new Game((u, s) => { s.StoppedClock = s.Now; s.LifeSeconds = 1; u.life = 4; }))
		{
			g.Run(1, () => Text("UIManager/uiShoesPanel/lblLeftShoes") != "");	// the lobby's first frame draws it
			// Whole seconds: 00:01, or 00:00 once under a second.
			Assert.Matches("^00:0[01]$", Text("UIManager/uiShoesPanel/lblLeftShoes"));
			// One server second passes, enough for LIFETICK to give the life back.
			g.server.StoppedClock++;
			Stopwatch clock = Stopwatch.StartNew();
			// Real time, at most 5 s, since the client counts real seconds.
			while (PlayerInfo.GetInstance().totalShoes < 5 && clock.Elapsed.TotalSeconds < 5)
			{
				Thread.Sleep(50);
				g.Run(0.1f);
			}
			Assert.Equal(5, PlayerInfo.GetInstance().totalShoes);
			Assert.Equal(5, g.User.life);
			g.Run(0.1f);
			Assert.Equal(TextDatas.SHOES_MAX, Text("UIManager/uiShoesPanel/lblLeftShoes"));
		}
	}

	[Fact]
	public void CoinsAreBoughtWithRubyOnTheCoinTab()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/goShopInMainBtn");
			g.Click("UISystemPopup/shopPanel/btnGoMoneyShop");
			g.Click("UISystemPopup/shopPanel/btn0");
			// 2000 coins for 5 ruby: 5000 + 2000 = 7000 coins, and 10 − 5 = 5 ruby.
			Assert.Equal(string.Format(TextDatas.POPUP_BUY_MONEY_CONFORM_CONTENT, 2000, 5), Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().getMyMoney() == 7000));
			Assert.Equal(7000, g.User.money);
			Assert.Equal(5, g.User.gold);
			Assert.Equal("7,000", Text("UIManager/lblMyMoney"));
			Assert.Equal("5", Text("UISystemPopup/shopPanel/lblMyGold"));
		}
	}

	// Ruby for cash goes to the 360 payment, which answers unpaid here: the failure popup, no ruby.
	[Fact]
	public void RubyForCashUnpaidShowsTheFailurePopup()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/goShopInMainBtn");
			g.Click("UISystemPopup/shopPanel/btn0");
			Assert.Equal(string.Format(TextDatas.POPUP_BUY_GOLD_CONFORM_CONTENT, 10), Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(g.Run(5, () => Text("UISystemPopup/defaultPanel/pnlNormal/lblContent") == TextDatas.PURCHASE_FAIL));
			// Exactly one payment call, carrying the user's id in appExt1.
			Assert.Contains("\"appExt1\":\"USERID:100000001\"", (string)Pf360Platform.CallsTo("pf360Pay").Single().args[0]);
			Assert.Equal(10, g.User.gold);
			Assert.Equal(10, (int)PlayerInfo.GetInstance().gold);
		}
	}

	// Paid (only a test lets the payment stand-in pay): the billing notify credits the server, PAYMENT → REFRESHBILLING shows it.
	[Fact]
	public void RubyForCashPaidGrowsByTheServersAmount()
	{
		using (Game g = new Game())
		{
			Pf360Platform.SetPayingForTests(true);
			g.Click("UIManager/goShopInMainBtn");
			g.Click("UISystemPopup/shopPanel/btn1");
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(g.Run(5, () => Text("UISystemPopup/defaultPanel/pnlNormal/lblContent") == TextDatas.PURCHASE_SUCCESS));
			// The server's count after the billing notify, not the client's.
			Assert.Equal(65, g.User.gold);
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			Assert.True(g.Run(5, () => (int)PlayerInfo.GetInstance().gold == 65));
			Assert.Equal("65", Text("UIManager/lblMyGold"));
			Assert.True(g.User.payments.Single().reported);
		}
	}
}
