// Pets (issue 9): summon, choose and cancel, combine, collect a product, add a slot; through the pet popup's buttons against the server stand-in.
using System.Linq;
using System.Threading;
using GameServerStandIn;
using lormevex;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each test starts a Game with a seeded server user, drives the pet popup with clicks by scene
/// path, and checks both the server's record (g.User) and the client's PlayerInfo and popup state.
/// </summary>
public class PetTests
{
	const string Popup = "UIManager/popupChangePet/";

	static UIPopupChangePet P { get { return UIManager.GetInstance().popupChangePet; } }

	/// <summary>
	/// The pet's type letter (L, S, R, or any other for normal) picks a text table and its index
	/// picks the entry; slots are matched by this shown name.
	/// </summary>
	static string Name(string code)
	{
		PetData pd = PlayerInfo.GetInstance().GetPetData(code);
		TextDatas t = TextDatas.GetInstance();
		return (pd.type == "L" ? t.PET_NAMES_LEGEND : pd.type == "S" ? t.PET_NAMES_SUPERRARE : pd.type == "R" ? t.PET_NAMES_RARE : t.PET_NAMES_NORMAL)[pd.index];
	}

	// The popup's shown slot of a pet (the slots are its clones of slotPrefab), found by the pet's name.
	static PetSlot Slot(string code)
	{
		// Inactive clones are skipped and a label only has to contain the name, so the first
		// active match wins.
		foreach (Transform s in P.slotField.transform)
			if (s.gameObject.activeInHierarchy && s.GetComponent<PetSlot>().lblName.text.Contains(Name(code))) return s.GetComponent<PetSlot>();
		return null;
	}

	static void ClickSlot(Game g, string code)
	{
		PetSlot s = Slot(code);
		// The message names the pet that isn't among the shown slots.
		Assert.True(s != null, "no slot for " + code);
		g.Click(s.btnSelectPet);
	}

	// The shop's item row with this icon (item_5 the summon, item_6 the pet slot).
	static BustItemPanel Item(string icon)
	{
		// Only shown rows count, and null comes back when no row has the icon, which the slot
		// purchase test waits for.
		return UIManager.GetInstance().uiShopPanel.itemList.panels.Where(p => p.activeInHierarchy)
			.Select(p => p.GetComponent<BustItemPanel>()).FirstOrDefault(b => b.icon.spriteName == icon);
	}

	[Fact]
	public void TheSummonItemBuysThePetTheServerPicksAndShowsItAfterTheAnimation()
	{
		using (Game g = new Game())
		{
			// Seeding the server's Rng makes the summoned pet the same on each run.
			g.server.Rng = new System.Random(1);
			g.Click("UIManager/btnStartInMain");
			UIEventListener.Click(Item("item_5").button.gameObject);
			// Within 5 seconds the effect plays; the server has stored exactly one pet, the one it
			// reports as last unlocked, and the summon took all of the new user's coins.
			Assert.True(g.Run(5, () => P.particleSummon.isPlaying), "no summon");
			string code = g.User.pets.Keys.Single();
			Assert.Equal(code, LormevexServer.instance.lastUnlockedPetCode);
			Assert.Equal(0, g.User.money);
			Assert.True(PlayerInfo.GetInstance().IsPetUnlock(code));
			Assert.True(P.pnlSummonTitleText.activeSelf);
			// After 3.5 seconds the summon panel has closed and the detail shows the new pet ready
			// to choose, with the popup's coin label at 0.
			g.Run(3.5f);
			Assert.False(P.pnlSummon.activeSelf);
			Assert.True(P.btnPopupSelect.gameObject.activeSelf);
			Assert.Contains(Name(code), P.nowPetSlot.lblName.text);
			Assert.Equal("0", Text(Popup + "lblMyMoney"));
			Assert.Empty(EngineLoop.Errors);
		}
	}

	[Fact]
	public void TooFewCoinsForASummonOfferTheCoinShopInstead()
	{
		using (Game g = new Game(u => u.money = 4999))
		{
			g.Click("UIManager/btnStartInMain");
			g.Click("UIManager/uiShopPanel/btnChangePet");
			g.Click(Popup + "btnBuyPet");
			// 4999 coins is one short of the summon's price, so the coin shop is offered and the
			// record keeps no pet and all its coins.
			Assert.Equal(TextDatas.POPUP_BUY_MONEY_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			Assert.Empty(g.User.pets);
			Assert.Equal(4999, g.User.money);
		}
	}

	// Two slots: the sky pet goes to the second, the land pet to the first; the next run's PetSky/PetLand carry them.
	[Fact]
	public void TwoChosenPetsRunInTheNextGame()
	{
		// petSlots 2 opens the second slot, PLAY 1 puts the player past the first run, and both
		// super-rare pets start owned.
		using (Game g = new Game(u => { u.petSlots = 2; u.stats["PLAY"] = 1; u.pets["PET_S_006"] = new Pet { count = 1 }; u.pets["PET_S_008"] = new Pet { count = 1 }; }))
		{
			g.Click("UIManager/uiPetSelectPanel/btnSub1");
			// Two page turns bring these pets into view, since Slot looks only at active slots.
			g.Click(Popup + "btnNextPage");
			g.Click(Popup + "btnNextPage");
			foreach (string code in new[] { "PET_S_006", "PET_S_008" })
			{
				ClickSlot(g, code);
				g.Click(Popup + "btnPopupSelect");
			}
			PlayerInfo pi = PlayerInfo.GetInstance();
			// Picked in the order S_006 then S_008, the later pick lands in pet and the earlier
			// one in pet2.
			Assert.Equal("PET_S_008", pi.pet);
			Assert.Equal("PET_S_006", pi.pet2);
			Assert.True(Slot("PET_S_006").pnlSelect.gameObject.activeSelf);
			Assert.True(GameObject.Find("UIManager/uiPetSelectPanel/spritePetSub2").activeSelf);

			Main m = Main.GetInstance();
			g.Click("UIManager/btnStartInMain");
			g.Click("UIManager/startInShopBtn");
			// The run is waited for up to 60 seconds; the server records the main pet as the PET
			// option.
			Assert.True(g.Run(60, () => m.playStatus == Main.STATUS_INTRO), "no run");
			Assert.Equal("PET_S_008", g.User.lastOptions["PET"]);
			Assert.True(m.petSky.isReady && m.petLand.isReady);
			Assert.Same(pi.GetPetData("PET_S_006"), m.petSky.nowPetData);
			Assert.Same(pi.GetPetData("PET_S_008"), m.petLand.nowPetData);
			Assert.True(m.petSky.particleTails[9].gameObject.activeSelf);
			Assert.True(m.petLand.particleTails[8].gameObject.activeSelf);
		}
	}

	[Fact]
	public void CancellingLeavesNoPetChosen()
	{
		using (Game g = new Game(u => u.pets["PET_N_001"] = new Pet { count = 1 }))
		{
			g.Click("UIManager/uiPetSelectPanel/btnMain");
			ClickSlot(g, "PET_N_001");
			g.Click(Popup + "btnPopupSelect");
			Assert.Equal("PET_N_001", PlayerInfo.GetInstance().pet);
			// The cancel button shows only on a later page, so pages are turned until it is
			// active.
			while (!GameObject.Find(Popup + "btnPetCancel").activeSelf)
				g.Click(Popup + "btnNextPage");
			g.Click(Popup + "btnPetCancel");
			Assert.Equal("", PlayerInfo.GetInstance().pet);
			Assert.Null(PlayerInfo.GetInstance().petData);
			Assert.True(GameObject.Find("UIManager/uiPetSelectPanel/pnlUnselectedMain").activeSelf);
		}
	}

	/// <summary>
	/// Opens the popup from the main slot, enters combining, picks the target and then the material
	/// from their slots, and buys.
	/// </summary>
	static void Combine(Game g, string target, string material)
	{
		g.Click("UIManager/uiPetSelectPanel/btnMain");
		g.Click(Popup + "btnCombineStart");
		g.Click(Popup + "btnSelectCombinePetTarget");
		ClickSlot(g, target);
		g.Click(Popup + "btnSelectCombinePetMaterial");
		ClickSlot(g, material);
		g.Click(Popup + "btnBuyCombine");
	}

	[Fact]
	public void ACombineThatSucceedsGivesTheNewPetForBoth()
	{
		using (Game g = new Game(u => { u.pets["PET_N_001"] = new Pet { count = 1 }; u.pets["PET_N_002"] = new Pet { count = 1 }; }))
		{
			// CombineRate 1 forces success; the result's code has R after "PET_", so two normal
			// pets give a rare one.
			g.server.Rng = new System.Random(3);
			g.server.CombineRate = 1;
			Combine(g, "PET_N_001", "PET_N_002");
			Assert.True(g.Run(5, () => P.particleCombine.isPlaying), "no combine");
			string code = g.User.pets.Keys.Single();
			Assert.Equal('R', code[4]);
			// The 5000 starting coins less the combine's 3000 leave 2000; the 2999 case shows that
			// 3000 is the price.
			Assert.Equal(2000, g.User.money);
			Assert.True(P.pnlCombineTitleText.activeSelf);
			g.Run(3.5f);
			Assert.True(PlayerInfo.GetInstance().IsPetUnlock(code));
			// Both inputs are used up, so only the new pet is owned.
			Assert.False(PlayerInfo.GetInstance().IsPetUnlock("PET_N_001"));
			Assert.True(P.popupDetail.activeSelf);
			Assert.True(P.btnPopupSelect.gameObject.activeSelf);
			Assert.Contains(Name(code), P.nowPetSlot.lblName.text);
		}
	}

	[Fact]
	public void ACombineThatFailsShowsTheFailAndLosesOnlyTheMaterial()
	{
		using (Game g = new Game(u => { u.pets["PET_N_001"] = new Pet { count = 1 }; u.pets["PET_N_002"] = new Pet { count = 1 }; }))
		{
			// CombineRate 0 forces the combine to fail.
			g.server.CombineRate = 0;
			Combine(g, "PET_N_001", "PET_N_002");
			Assert.True(g.Run(5, () => P.particleCombine.isPlaying), "no combine");
			g.Run(3.5f);
			Assert.Equal(TextDatas.PET_COMBINE_FAIL, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			Assert.False(P.popupDetail.activeSelf);
			// The target stays, the material is gone, and the 3000 coins are still spent.
			Assert.Equal(new[] { "PET_N_001" }, g.User.pets.Keys.ToArray());
			Assert.True(PlayerInfo.GetInstance().IsPetUnlock("PET_N_001"));
			Assert.False(PlayerInfo.GetInstance().IsPetUnlock("PET_N_002"));
			Assert.Equal(2000, g.User.money);
		}
	}

	[Fact]
	public void TooFewCoinsForACombineOfferTheCoinShopInstead()
	{
		using (Game g = new Game(u => { u.money = 2999; u.pets["PET_N_001"] = new Pet { count = 2 }; }))
		{
			// A pet owned twice may be combined with itself; with 2999 coins the coin shop is
			// offered and the count stays 2.
			Combine(g, "PET_N_001", "PET_N_001");
			Assert.Equal(TextDatas.POPUP_BUY_MONEY_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			Assert.Equal(2, g.User.pets["PET_N_001"].count);
			Assert.Equal(2999, g.User.money);
		}
	}

	// A legend pet's product is ready: the badges show, collecting pays it out and the countdown starts again.
	[Fact]
	public void ALegendPetsReadyProductIsCollectedAndCountsDownAgain()
	{
		// Setting productAt to the server's Now makes the product ready at the start, so the
		// shop's pet badge shows before any click.
		using (Game g = new Game((u, s) => u.pets["PET_L_001"] = new Pet { count = 1, productAt = s.Now }))
		{
			Assert.True(UIManager.GetInstance().uiShopPanel.pnlPetIssue.gameObject.activeSelf);
			g.Click("UIManager/uiPetSelectPanel/btnMain");
			g.Click(Popup + "btnNextPage");
			g.Click(Popup + "btnNextPage");
			Assert.True(Slot("PET_L_001").pnlIssue.gameObject.activeSelf);
			ClickSlot(g, "PET_L_001");
			Assert.True(P.txtGetItem.gameObject.activeSelf);
			g.Click(Popup + "btnGetProduct");
			// Collecting adds 1000 coins to the 5000, then the badge goes and the button is
			// disabled.
			Assert.True(g.Run(5, () => PlayerInfo.GetInstance().getMyMoney() == 6000), "not collected");
			Assert.Equal(6000, g.User.money);
			Assert.False(UIManager.GetInstance().uiShopPanel.pnlPetIssue.gameObject.activeSelf);
			Assert.False(P.btnGetProduct.isEnabled);
			string left = P.lblSpecialAbillityLeftTime.text;
			// The countdown starts again just under four hours; it follows the clock, so the test
			// sleeps a real second and expects an ordinally smaller text.
			Assert.StartsWith("03:59:5", left);
			Thread.Sleep(1100);
			g.Run(0.1f);
			Assert.True(string.CompareOrdinal(P.lblSpecialAbillityLeftTime.text, left) < 0, P.lblSpecialAbillityLeftTime.text);
		}
	}

	[Fact]
	public void ASecondPetSlotIsBoughtWithRubyAndNoLongerOffered()
	{
		// 30 ruby is exactly the slot price that the confirm text shows.
		using (Game g = new Game(u => u.gold = 30))
		{
			g.Click("UIManager/btnStartInMain");
			g.Click(Item("item_6").button);
			Assert.Equal(string.Format(TextDatas.POPUP_BUY_PETSLOT, 30), Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			g.Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
			// The purchase is done once the shop drops the slot row and Item returns null; the
			// record then holds 2 slots and 0 ruby.
			Assert.True(g.Run(5, () => Item("item_6") == null), "still offered");
			Assert.Equal(2, g.User.petSlots);
			Assert.Equal(0, g.User.gold);
			Assert.Equal(2, (int)PlayerInfo.GetInstance().totalPetSlot);
			Assert.True(GameObject.Find("UIManager/uiPetSelectPanel/btnSub2").activeSelf);
			// With two slots the second slot's button shows and btnMain hides; five rows stay in
			// the shop.
			Assert.False(GameObject.Find("UIManager/uiPetSelectPanel/btnMain").activeSelf);
			Assert.Equal(5, UIManager.GetInstance().uiShopPanel.itemList.panels.Count(p => p.activeInHierarchy));
		}
	}

	[Fact]
	public void TooLittleRubyForAPetSlotOffersTheRubyShopInstead()
	{
		using (Game g = new Game())
		{
			g.Click("UIManager/btnStartInMain");
			g.Click(Item("item_6").button);
			// A new user's 10 ruby are too few, so the ruby shop is offered and neither slots nor
			// ruby change.
			Assert.Equal(TextDatas.POPUP_BUY_GOLD_CONTENT, Text("UISystemPopup/defaultPanel/pnlNormal/lblContent"));
			Assert.Equal(1, g.User.petSlots);
			Assert.Equal(10, g.User.gold);
		}
	}
}
