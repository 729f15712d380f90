// Characters and rides (issue 8): choose, unlock, level up, evolve, try; each through the lobby's buttons against the server stand-in.
using GameServerStandIn;
using lormevex;
using UnityEngine;
using Xunit;
using static Game;

public class CharacterTests
{
	/// <summary>
	/// Path prefixes that the tests join with child names for GameObject.Find.
	/// </summary>
	const string CharPopup = "UIManager/popupChangeChartacter/", RidePopup = "UIManager/popupChangeVehicle/", Shop = "UIManager/uiShopPanel/";

	/// <summary>
	/// activeSelf is the object's own flag, so an inactive parent does not count. A path that finds
	/// nothing throws here instead of failing an assertion.
	/// </summary>
	static bool Active(string path) { return GameObject.Find(path).activeSelf; }

	[Fact]
	public void ChoosingACharacterAndARelayCharacterSavesBoth()
	{
		// Seeds the server's user before start: CHAR2 and CHAR3 are owned at level 1, so both
		// slots can be picked without buying.
		using (Game g = new Game(u => { u.characters["CHAR2"] = 1; u.characters["CHAR3"] = 1; }))
		{
			g.Click("UIManager/changeCharacterBtn");
			g.Click(CharPopup + "characterSlots[1]/btnSelect");
			// Picking slot 1 sets the main character in PlayerInfo and in PlayerPrefs alike.
			Assert.Equal("CHAR2", PlayerInfo.GetInstance().type);
			Assert.Equal("CHAR2", PlayerPrefs.GetString("type"));
			Assert.True(Active(CharPopup + "characterSlots[1]/pnlSelect"));
			foreach (int slot in new[] { 2, 0 })	// two picks: one of them is not the relay chosen by chance
			{
				g.Click(CharPopup + "btnSetRelay");
				g.Click(CharPopup + "characterSlots[" + slot + "]/btnSelect");
				// Slot n holds CHAR(n+1): slot 2 gives CHAR3 and slot 0 gives CHAR1.
				Assert.Equal("CHAR" + (slot + 1), PlayerPrefs.GetString("relayReadyCharacter"));
				Assert.True(Active(CharPopup + "characterSlots[" + slot + "]/pnlRelay"));
			}
			// The relay picks leave the main character as CHAR2.
			Assert.Equal("CHAR2", PlayerInfo.GetInstance().type);
		}
	}

	[Fact]
	public void UnlockingACharacterTakesItsCoinsAndUnlocksTheSlot()
	{
		using (Game g = new Game(u => u.money = 20000))
		{
			g.Click("UIManager/changeCharacterBtn");
			g.Click(CharPopup + "characterSlots[1]/btnSelect");
			// Slot 1 is not owned here, so its select button asks to buy it, and Ok confirms.
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// Runs frames until PlayerInfo shows CHAR2 unlocked, for at most 5, and reports
			// whether that happened.
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().IsUnlockedCharacter("CHAR2")));
			Assert.True(g.User.characters.ContainsKey("CHAR2"));
			// 20000 coins were seeded and 5000 are left, so unlocking CHAR2 cost 15000.
			Assert.Equal(5000, g.User.money);
			// The coin label groups thousands with a comma.
			Assert.Equal("5,000", Text("UIManager/lblMyMoney"));
			Assert.False(Active(CharPopup + "characterSlots[1]/pnlPrice"));
		}
	}

	[Fact]
	public void UnlockingACharacterWithTooFewCoinsOffersCoinsInstead()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/changeCharacterBtn");
			g.Click(CharPopup + "characterSlots[1]/btnSelect");
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// A fixed wait: no purchase is made, so there is no state to wait for.
			g.Run(2);
			// The default user's coins fall short of the unlock price, so the system popup offers
			// coins instead.
			Assert.Equal(TextDatas.POPUP_BUY_MONEY_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			Assert.False(g.User.characters.ContainsKey("CHAR2"));
			Assert.False(PlayerInfo.GetInstance().IsUnlockedCharacter("CHAR2"));
		}
	}

	[Fact]
	public void LevelingUpACharacterAndARideShowsTheNewLevelsAbilities()
	{
		// RIDE2 is owned and set as the last ride, so the shop shows that ride and levels it.
		using (Game g = new Game(u => { u.rides["RIDE2"] = new Ride(); u.lastOptions["RIDE"] = "RIDE2"; }))
		{
			g.Click("UIManager/btnStartInMain");
			// The bracketed prefix is an NGUI colour code in front of the 1500-coin price of
			// CHAR1's next level.
			Assert.Equal("[492D0F]1500", Text(Shop + "lblCostNextLevelChar"));
			g.Click(Shop + "btnLevelUpChar");
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().GetCharacterLevel() == 2));
			Assert.Equal(TextDatas.GetInstance().CHAR_NAMES["CHAR1"] + " 升到 2级啦！！", Text("UIManager/popupLevelup/lblTitle"));
			// The test expects entry 1 of LEVELUP_INFO for the new level 2.
			Assert.Equal(string.Format(TextDatas.LEVELUP_DID_LEVELUP, TextDatas.GetInstance().LEVELUP_INFO[1]), Text("UIManager/popupLevelup/lblLevelInfo1"));
			g.Click("UIManager/popupLevelup/btnCloseCancel");
			g.Click(Shop + "btnLevelUpVehicle");
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().GetVehicleLevel() == 2));
			// The ride's level-2 bonus: two per cent on score and two per cent on coins.
			Assert.Equal("得分 + 2%\n金币 + 2%", Text("UIManager/popupLevelup/lblLevelInfo2"));
			Assert.Equal(2, g.User.characters["CHAR1"]);
			Assert.Equal(2, g.User.rides["RIDE2"].level);
			// The starting 5000 coins, less 1500 for the character and 2200 for the ride, leave
			// 1300.
			Assert.Equal(5000 - 1500 - 2200, g.User.money);
		}
	}

	[Fact]
	public void AtLevel25TheLevelUpButtonGivesWayToTheMaxLevelSign()
	{
		using (Game g = new Game(u => u.characters["CHAR1"] = 25))
		{
			g.Click("UIManager/btnStartInMain");
			// At level 25 the level-up button is hidden and the max-level panel takes its place.
			Assert.False(Active(Shop + "btnLevelUpChar"));
			Assert.True(Active(Shop + "pnlLevelUpEnoughChar"));
		}
	}

	[Fact]
	public void ChoosingARideAndGettingOffIt()
	{
		using (Game g = new Game(u => u.rides["RIDE2"] = new Ride()))
		{
			g.Click("UIManager/changeVehicleBtn");
			g.Click(RidePopup + "vehicleSlots[1]/btnSelect");
			// Choosing the ride writes it to PlayerPrefs and raises the jump count from 2 to 3.
			// Getting off empties both and brings the count back to 2.
			Assert.Equal("RIDE2", PlayerPrefs.GetString("vehicle"));
			Assert.Equal(3, (int)PlayerInfo.GetInstance().jumpCountMax);	// the unicorn's triple jump
			g.Click(RidePopup + "btnGetOff");
			Assert.Equal("", PlayerInfo.GetInstance().vehicle);
			Assert.Equal("", PlayerPrefs.GetString("vehicle"));
			Assert.Equal(2, (int)PlayerInfo.GetInstance().jumpCountMax);
		}
	}

	[Fact]
	public void UnlockingARideTakesItsRuby()
	{
		using (Game g = new Game(u => u.gold = 60))
		{
			g.Click("UIManager/changeVehicleBtn");
			g.Click(RidePopup + "vehicleSlots[1]/btnSelect");
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// 60 gold was seeded and 10 is left, so RIDE2 cost 50 ruby, and the gold label shows
			// the same 10.
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().IsUnlockedVehicle("RIDE2")));
			Assert.True(g.User.rides.ContainsKey("RIDE2"));
			Assert.Equal(10, g.User.gold);
			Assert.Equal("10", Text(RidePopup + "lblMyGold"));
			Assert.False(Active(RidePopup + "vehicleSlots[1]/pnlPrice"));
		}
	}

	[Fact]
	public void UnlockingARideWithTooFewRubyOffersRubyInstead()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/changeVehicleBtn");
			g.Click(RidePopup + "vehicleSlots[1]/btnSelect");
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// A fixed wait, since nothing changes when the purchase is refused.
			g.Run(2);
			Assert.Equal(TextDatas.POPUP_BUY_GOLD_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			Assert.Empty(g.User.rides);
			// Gold stays at the default 10, below the ride's 50, and no ride is added.
			Assert.Equal(10, g.User.gold);
		}
	}

	[Fact]
	public void EvolvingARideAtMaxLevelRaisesItsBonus()
	{
		// 100 gold and RIDE1 at level 25, the level at which evolving is offered.
		using (Game g = new Game(u => { u.gold = 100; u.rides["RIDE1"] = new Ride { level = 25 }; u.lastOptions["RIDE"] = "RIDE1"; }))
		{
			g.Click("UIManager/btnStartInMain");
			// Level 25 shows +26% before evolving and +27% after one evolution.
			Assert.EndsWith("+26%", Text(Shop + "lblNowLevel"));
			g.Click(Shop + "btnEvolution");
			// The evolution costs all 100 gold, which is why gold ends at 0.
			Assert.Equal("100", Text("UIManager/popupEvolution/lblCost"));
			g.Click("UIManager/popupEvolution/btnEvolution");
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// The test waits for the evolution popup's close button to become active, as the sign
			// that the reply was handled.
			Assert.True(g.Run(5, () => Active("UIManager/popupEvolution/btnCloseEvolutionPopup")));
			Assert.Equal(1, PlayerInfo.GetInstance().GetEvolutionVehicleLevel());
			Assert.Equal(1, g.User.rides["RIDE1"].evolution);
			Assert.Equal(0, g.User.gold);
			g.Click("UIManager/popupEvolution/btnCloseEvolutionPopup");
			Assert.EndsWith("+27%", Text(Shop + "lblNowLevel"));
			Assert.Equal("[492D0F]4000", Text(Shop + "lblCostNextLevelVehicle"));	// the evolved ride's price list
		}
	}

	[Fact]
	public void TheTryOfferedAtInitSelectsItsCharacterAndStartsWithoutTheServer()
	{
		// The server's TryPlay offer is a list of KEY:VALUE pairs split by pipes: a character
		// trial of CHAR5 with its popup title.
		using (Game g = new Game((u, s) => { s.TryPlay = "TYPE:CHAR|CODE:CHAR5|TEXT:试玩"; u.stats["PLAY"] = 1; }))	// past the tutorial
		{
			Assert.True(g.Run(3, () => Active("UIManager/popupTry")));
			Assert.Equal("试玩", Text("UIManager/popupTry/lblTitle"));
			g.Click("UIManager/popupTry/btnTry");
			// Pressing try starts a run, and the scene status turns to gameplay.
			Assert.True(g.Run(3, () => SceneManager.GetInstance().status == "gameplay"));
			Assert.Equal("CHAR5", PlayerInfo.GetInstance().type);
			Assert.True((bool)PlayerInfo.GetInstance().isTry);
			// The test takes a null sKey on the server's user record as the sign that the start
			// did not go through the server.
			Assert.Null(g.User.sKey);
		}
	}
}
