// Tests of 001_norviza's own rules the jobs rest on: security numbers, run scoring, map building, level/shop tables, the daily mission.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a fresh scene of PlayerInfo, Main with its ItemStatusManager, UIManager with a
/// score label, LevelDatas and ShopDatas, whose singletons and the GameData statics the rules read.
/// The "Engine" collection keeps xUnit from running these tests in parallel with others that share
/// those statics.
/// </summary>
[Collection("Engine")]
public class NorvizaRulesTests : IDisposable
{
	PlayerInfo pi;
	Main main;

	public NorvizaRulesTests()
	{
		// Clearing the loop and errorCount first drops the objects and the tamper count left by an
		// earlier test.
		EngineLoop.Clear();
		SecurityNumber.errorCount = 0;
		EngineLoop.BeginScene();
		// Each component is disabled as soon as it is added; the tests set the fields each rule
		// reads by hand.
		pi = new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
		pi.enabled = false;
		main = new GameObject("Main").AddComponent<Main>();
		main.enabled = false;
		main.itemStatusManager = new GameObject("ItemStatusManager").AddComponent<ItemStatusManager>();
		main.itemStatusManager.enabled = false;
		UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
		ui.enabled = false;
		ui.scoreLabel = new GameObject("scoreLabel").AddComponent<UILabel>();
		new GameObject("LevelDatas").AddComponent<LevelDatas>();
		new GameObject("ShopDatas").AddComponent<ShopDatas>();
		EngineLoop.EndScene();
		EngineLoop.Frame();
		// Reset runs after the frame, so each test's scores, counters and bonuses start from
		// GameData's defaults whatever the scene setup did.
		GameData.Reset();
	}

	public void Dispose()
	{
		EngineLoop.Clear();
	}

	[Fact]
	public void SecurityNumbersKeepTheirValueAcrossKeyChangesAndQuitWhenTampered()
	{
		Xint i = 41;
		Xfloat f = 12.345f;
		Xbool b = true;
		// The keys change after the three values were made, so the i++ and the reads below show
		// that each value survives a key change.
		SecurityNumber.key = 77; SecurityNumber.key2 = 33; SecurityNumber.lKey = 77; SecurityNumber.lKey2 = 33; SecurityNumber.boolKey = 15;
		i++;
		Assert.Equal(42, (int)i);
		Assert.Equal(12.345f, (float)f, 3);
		Assert.True((bool)b);
		Assert.Equal(0, SecurityNumber.errorCount);

		// Each raw field is altered, and each of the three reads that follow counts one error,
		// giving 3; the locals exist only to force those reads.
		i._value ^= 1;
		int readI = i;
		f._encValue += 1;
		float readF = f;
		b._encValue ^= 1;
		bool readB = b;
		Assert.Equal(3, SecurityNumber.errorCount);

		// With a SecurityNumber component in the scene and a nonzero errorCount, one frame is
		// enough to request a quit and stop time.
		new GameObject("SecurityNumber").AddComponent<SecurityNumber>();
		SecurityNumber.errorCount = 1;
		EngineLoop.Frame();
		Assert.True(EngineLoop.QuitRequested);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AddScoreAppliesCharacterMultipliersAndTheLevelBonusOnlyWhilePlaying()
	{
		// Outside STATUS_PLAY, AddScore adds nothing.
		GameData.AddScore(100);
		Assert.Equal(0, (int)GameData.score);

		main.playStatus = Main.STATUS_PLAY;
		pi.nowPlayingChar = PlayerInfo.TYPE_CHLOE;
		pi.nowPlayingVehicle = string.Empty;
		// Chloe at level 10 keeps 100 points as they are and adds 10 to the level bonus.
		pi.characterLevels[PlayerInfo.TYPE_CHLOE] = 10;
		GameData.AddScore(100);
		Assert.Equal(100, (int)GameData.score);
		Assert.Equal(10f, (float)GameData.score_levelbonus, 3);

		pi.nowPlayingChar = PlayerInfo.TYPE_KYLIE;
		// Kylie during fever, then Luke with the booster, each turn 100 into 300: 100 → 400 → 700;
		// Chloe with the booster still on adds only 100, giving 800.
		main.itemStatusManager.isFever = true;
		GameData.AddScore(100);
		Assert.Equal(400, (int)GameData.score);

		main.itemStatusManager.isFever = false;
		main.itemStatusManager.isBoosterOn = true;
		pi.nowPlayingChar = PlayerInfo.TYPE_LUKE;
		GameData.AddScore(100);
		Assert.Equal(700, (int)GameData.score);

		pi.nowPlayingChar = PlayerInfo.TYPE_CHLOE;
		GameData.AddScore(100);
		Assert.Equal(800, (int)GameData.score);
		GameData.SetDistance(50);
		GameData.AddBonus(30);
		// The total sums distance 50, score 800, bonus 30 and the level bonus gathered over the
		// four scoring calls, which counts here as 23.
		Assert.Equal(50 + 800 + 30 + 23, GameData.GetTotalScore());
	}

	[Fact]
	public void GotMoneyIsAHundredthOfTheScoreDoubledOnTheWhiteTigerPlusPetBonus()
	{
		pi.pet2 = string.Empty;
		GameData.score = 1000;
		GameData.money_bonus = 5;
		// 1000 / 100 = 10, plus money_bonus 5, gives 15; isMoneyBonus doubles the whole 15 to 30,
		// and pet PET_N_026 adds 1 more.
		Assert.Equal(15, GameData.GetGotMoney());

		GameData.isMoneyBonus = 1;
		Assert.Equal(30, GameData.GetGotMoney());

		pi.pet = "PET_N_026";
		pi.petData = pi.GetPetData("PET_N_026");
		Assert.Equal(31, GameData.GetGotMoney());

		// A try run pays nothing, whatever the score and bonuses.
		pi.isTry = true;
		Assert.Equal(0, GameData.GetGotMoney());
	}

	[Fact]
	public void MapDataListBuildsRunFeverAndTutorialMapsFromMapDataStr()
	{
		MapDataList list = new GameObject("MapDataList").AddComponent<MapDataList>();
		list.setMapDatas();

		// The run map is drawn at random, so it is built 20 times; each build must go from speed
		// 800 to 1200 and hold at most one item value above 10 in each 40-cell block.
		for (int n = 0; n < 20; n++)
		{
			MapDataArray run = list.getAllData();
			AssertAligned(run);
			Assert.Equal(800f, run.mapSpeedDatas[0]);
			Assert.Equal(1200f, run.mapSpeedDatas[run.mapSpeedDatas.Count - 1]);
			for (int block = 0; block < run.mapDatas.Count; block += 40)
				Assert.True(run.mapItemDatas.GetRange(block, 40).FindAll(c => Array.Exists(c, v => v > 10)).Count <= 1, "one item at most per block");
		}
		Assert.NotEmpty(list.getDataAtSpeed(800).mapDatas);
		Assert.NotEmpty(list.getDataAtSpeed(1200).mapDatas);
		// Only speeds that have map pieces return cells; 999 gives an empty map.
		Assert.Empty(list.getDataAtSpeed(999).mapDatas);
		list.mapSpeedDatas = new ArrayList { new ArrayList { 800f, 800f }, new ArrayList { 1200f } };	// as SetMapSpeed stores them
		// GetMapSpeedData flattens the per-piece speed lists in their order.
		Assert.Equal(new object[] { 800f, 800f, 1200f }, list.GetMapSpeedData().ToArray());

		// Fever maps carry no hurdles, and at least one cell holds an item value from 1 to 9.
		MapDataArray fever = list.getFeverData();
		AssertAligned(fever);
		Assert.All(fever.mapHurdleDatas, h => Assert.Equal(0f, h[0]));
		Assert.Contains(fever.mapItemDatas, c => Array.Exists(c, v => v > 0 && v < 10));

		MapDataArray tutorial = list.getTutorialData();
		AssertAligned(tutorial);
		// Integer division makes this bound 500 cells.
		Assert.True(tutorial.mapDatas.Count >= 39501 / 79);
		List<int> items = new List<int>();
		foreach (int[] cell in tutorial.mapItemDatas)
			foreach (int v in cell) if (v > 10) items.Add(v);
		// The tutorial's items above 10 appear once each, in the order 14, 13, 11, 12, and its map
		// holds a gap cell (0) and hurdles of kinds 1, 100, 300 and 400.
		Assert.Equal(new List<int> { 14, 13, 11, 12 }, items);
		Assert.Contains(tutorial.mapDatas, g => g == 0);
		foreach (float kind in new float[] { 1, 100, 300, 400 })
			Assert.Contains(tutorial.mapHurdleDatas, h => h[0] == kind);
	}

	/// <summary>
	/// A cell index must point into all four lists, so they must be equally long and not empty.
	/// </summary>
	static void AssertAligned(MapDataArray data)
	{
		Assert.NotEmpty(data.mapDatas);
		Assert.Equal(data.mapDatas.Count, data.mapSpeedDatas.Count);
		Assert.Equal(data.mapDatas.Count, data.mapItemDatas.Count);
		Assert.Equal(data.mapDatas.Count, data.mapHurdleDatas.Count);
	}

	[Fact]
	public void LevelsStopAt25AndLevelUpPricesFollowTheServerTable()
	{
		pi.type = PlayerInfo.TYPE_CHLOE;
		pi.characterLevels[PlayerInfo.TYPE_CHLOE] = 24;
		// Level 24 may still level up and 25 may not; the level-25 character row gives a 25
		// percent score bonus and a 2.5 time booster, and the vehicle row asked with 25 and 1
		// gives 50 percent.
		Assert.True(LevelDatas.GetInstance().CanLevelUpCharacter());
		pi.characterLevels[PlayerInfo.TYPE_CHLOE] = 25;
		Assert.False(LevelDatas.GetInstance().CanLevelUpCharacter());
		Assert.Equal(25f, (float)LevelDatas.GetInstance().GetLevelInfoChar(25).bonusScorePercent, 3);
		Assert.Equal(50f, (float)LevelDatas.GetInstance().GetLevelInfoVehicle(25, 1).bonusScorePercent, 3);
		Assert.Equal(2.5f, (float)LevelDatas.GetInstance().GetLevelInfoChar(25).timeBooster, 3);

		// The static price tables outlive a test, so they are cleared first; levelupPriceLink maps
		// a character code, or a ride code with an "_EV" suffix, to a list in levelupPriceList.
		lormevex.Shop.levelupPriceList.Clear();
		lormevex.Shop.levelupPriceLink.Clear();
		lormevex.Shop.levelupPriceList.Add("A", new List<lormevex.ItemPrice> { new lormevex.ItemPrice { money = 100 }, new lormevex.ItemPrice { money = 200 } });
		lormevex.Shop.levelupPriceList.Add("B", new List<lormevex.ItemPrice> { new lormevex.ItemPrice { money = 900 } });
		lormevex.Shop.levelupPriceLink.Add("CHAR1", "A");
		lormevex.Shop.levelupPriceLink.Add("RIDE1_EV1", "B");
		ShopDatas shop = ShopDatas.GetInstance();
		// CHAR1 at level 1 reads entry 1 of list A, 200; level 2 is past its end and gives 0;
		// RIDE1 with 1 links through RIDE1_EV1 to list B, 900, and with 0 finds no link and gives
		// 0.
		Assert.Equal(200, shop.GetLevelUpPrice("CHAR1", 1, 0));
		Assert.Equal(0, shop.GetLevelUpPrice("CHAR1", 2, 0));
		Assert.Equal(900, shop.GetLevelUpPrice("RIDE1", 0, 1));
		Assert.Equal(0, shop.GetLevelUpPrice("RIDE1", 0, 0));
		pi.characterLevels[PlayerInfo.TYPE_CHLOE] = 1;
		// Chloe at level 1 resolves to list A, so the price is its entry 1, 200.
		Assert.Equal(200, shop.GetLevelUpPriceInNowCharType());
	}

	[Fact]
	public void TodaysMissionTargetsItsGoalListAndCompletesOnce()
	{
		// GetTodayMission caches its mission in this private static field; clearing it makes each
		// pass draw a new mission.
		FieldInfo cache = typeof(MissionData).GetField("_todayMission", BindingFlags.NonPublic | BindingFlags.Static);
		int[][] goals = { new[] { 4000, 7000 }, new[] { 300, 500 }, new[] { 10, 20 }, new[] { 15, 30 }, new[] { 5, 10 } };
		bool[] seen = new bool[5];
		// 200 draws give all five mission types a chance to appear; each target must come from its
		// type's goal list.
		for (int n = 0; n < 200; n++)
		{
			cache.SetValue(null, null);
			GameData.Reset();
			pi.isAvailableTodayMission = true;
			MissionData md = MissionData.GetTodayMission();
			Assert.Same(md, MissionData.GetTodayMission());
			Assert.Contains(md.targetValue, goals[md.missionType]);
			seen[md.missionType] = true;

			// One short of the target is not complete; reaching it completes once, and a second
			// check returns false.
			SetProgress(md.missionType, md.targetValue - 1);
			Assert.False(MissionData.CheckComplete());
			SetProgress(md.missionType, md.targetValue);
			Assert.True(MissionData.CheckComplete());
			Assert.False(MissionData.CheckComplete());
		}
		Assert.DoesNotContain(false, seen);

		cache.SetValue(null, null);
		// With today's mission unavailable, even a far-passed goal never completes.
		pi.isAvailableTodayMission = false;
		SetProgress(MissionData.GetTodayMission().missionType, 100000);
		Assert.False(MissionData.CheckComplete());
	}

	static void SetProgress(int type, int value)
	{
		switch (type)
		{
			case MissionData.MISSION_TYPE_SCORE: GameData.score = value; break;
			// GameData.distance runs at ten times the distance mission's unit, so the value is
			// scaled by 10.
			case MissionData.MISSION_TYPE_DISTANCE: GameData.distance = value * 10; break;
			case MissionData.MISSION_TYPE_MONSTER: GameData.number_KilledMonster = value; break;
			case MissionData.MISSION_TYPE_BONUS: GameData.number_StarComboBonus = value; break;
			case MissionData.MISSION_TYPE_WINGCOIN: GameData.number_WingStarBonus = value; break;
		}
	}
}
