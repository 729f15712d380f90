/*
 * Builds three 26-entry LevelInfo tables once at Start and hands out copies of their entries by
 * level. Table 1 serves vehicles and most characters, table 3 the "CHAR4" character, and table 2
 * vehicles whose evolution level is 1. Lookups read the current player through
 * PlayerInfo.GetInstance(). Every getter returns a Clone, so callers can change the result without
 * altering the stored table.
 */
using UnityEngine;

public class LevelDatas : MonoBehaviour
{
	/// <summary>
	/// Set in Start; GetInstance returns null until Start has run.
	/// </summary>
	private static LevelDatas instance;
	
	/// <summary>
	/// Indexed by level 0 to 25; Init fills all three arrays.
	/// </summary>
	private LevelInfo[] _levelInfos1	= new LevelInfo[26];
	private LevelInfo[] _levelInfos2	= new LevelInfo[26];
	private LevelInfo[] _levelInfos3	= new LevelInfo[26];

	//---------------------------------------------------------

	public static LevelDatas GetInstance()
	{
		return instance;
	}
	
	//---------------------------------------------------------

	private void Start ()
	{
		instance	= this;
		Init();
	}
	
	/// <summary>
	/// True while the player level is below the last index, 25: level 24 can still rise, but level
	/// 25 cannot. The next two methods apply the same limit to character and vehicle levels.
	/// </summary>
	public bool CanLevelUp()
	{
		if( PlayerInfo.GetInstance().GetLevel() < _levelInfos1.Length - 1 )
		{
			return true;
		}
		else	return false;
	}
	public bool CanLevelUpCharacter()
	{
		if( PlayerInfo.GetInstance().GetCharacterLevel() < _levelInfos1.Length - 1 )
		{
			return true;
		}
		else	return false;
	}
	public bool CanLevelUpVehicle()
	{
		if( PlayerInfo.GetInstance().GetVehicleLevel() < _levelInfos1.Length - 1 )
		{
			return true;
		}
		else	return false;
	}
	
	/// <summary>
	/// Indexes with level_p directly, so a value outside 0 to 25 throws. After Init, the "CHAR4"
	/// table holds the same values as table 1.
	/// </summary>
	public LevelInfo GetLevelInfoChar( int level_p )
	{
		PlayerInfo	playerInfo	= PlayerInfo.GetInstance();
		
		if( playerInfo.type == "CHAR4" )
		{
			return _levelInfos3[level_p].Clone();
		}
		
		return _levelInfos1[level_p].Clone();
	}
	
	public LevelInfo GetLevelInfoNowVehicle()
	{
		PlayerInfo	playerInfo	= PlayerInfo.GetInstance();
		
		// With no vehicle set, the level-0 entry of table 1 is used, whatever vehicle levels are
		// stored.
		if( playerInfo.vehicle == string.Empty )
		{
			return _levelInfos1[0].Clone();
		}
		
		return GetLevelInfoVehicle( playerInfo.GetVehicleLevel(), playerInfo.GetEvolutionVehicleLevel() );
	}
	
	public LevelInfo GetLevelInfoVehicle( int level_p, int evolutionLevel_p )
	{
		// Only an evolution level of exactly 1 selects table 2; 0 or any other value falls back to
		// table 1.
		if( evolutionLevel_p == 1 )
		{
			return _levelInfos2[level_p].Clone();
		}
		return _levelInfos1[level_p].Clone();
	}
	
	
	//---------------------------------------------------------
	
	private void Init()
	{
		// One working LevelInfo is changed across both loops, so each level keeps every upgrade
		// granted at lower levels.
		LevelInfo	levelInfo	= new LevelInfo();
		levelInfo.InitToBase();
		
		for( int i = 0; i <= 25; ++i )
		{
			// The bonus percent equals the level; level 0 keeps the base values with a 0 percent
			// bonus.
			levelInfo.bonusScorePercent	= i;
			levelInfo.bonusMoneyPercent	= i;
			
			// The five abilities take turns by the remainder of level divided by 5: 1 raises
			// magnet, 2 bridge, 3 wing coin, 4 big and 0 booster. For example, level 7 ends with
			// magnet 7.0/step 3, bridge 7.0/3, wing coin 65/2, big 6.0/2, booster 1.3/2 and a 7
			// percent bonus.
			switch( i )
			{
			case 1:
				levelInfo.timeMagnet			= 6.0f;
				levelInfo.stepMagnet			= 2;
				break;
			case 2:
				levelInfo.timeBridge			= 6.0f;
				levelInfo.stepBridge			= 2;
				break;
			case 3:
				levelInfo.rateWingCoin			= 65.0f;
				levelInfo.stepWingCoin			= 2;
				break;
			case 4:
				levelInfo.timeBig				= 6.0f;
				levelInfo.stepBig				= 2;
				break;
			case 5:
				levelInfo.timeBooster			= 1.3f;
				levelInfo.stepBooster			= 2;
				break;
			
			case 6:
				levelInfo.timeMagnet			= 7.0f;
				levelInfo.stepMagnet			= 3;
				break;
			case 7:
				levelInfo.timeBridge			= 7.0f;
				levelInfo.stepBridge			= 3;
				break;
			case 8:
				levelInfo.rateWingCoin			= 70.0f;
				levelInfo.stepWingCoin			= 3;
				break;
			case 9:
				levelInfo.timeBig				= 7.0f;
				levelInfo.stepBig				= 3;
				break;
			case 10:
				levelInfo.timeBooster			= 1.6f;
				levelInfo.stepBooster			= 3;
				break;
			
			case 11:
				levelInfo.timeMagnet			= 8.0f;
				levelInfo.stepMagnet			= 4;
				break;
			case 12:
				levelInfo.timeBridge			= 8.0f;
				levelInfo.stepBridge			= 4;
				break;
			case 13:
				levelInfo.rateWingCoin			= 75.0f;
				levelInfo.stepWingCoin			= 4;
				break;
			case 14:
				levelInfo.timeBig				= 8.0f;
				levelInfo.stepBig				= 4;
				break;
			case 15:
				levelInfo.timeBooster			= 1.9f;
				levelInfo.stepBooster			= 4;
				break;
			
			case 16:
				levelInfo.timeMagnet			= 9.0f;
				levelInfo.stepMagnet			= 5;
				break;
			case 17:
				levelInfo.timeBridge			= 9.0f;
				levelInfo.stepBridge			= 5;
				break;
			case 18:
				levelInfo.rateWingCoin			= 80.0f;
				levelInfo.stepWingCoin			= 5;
				break;
			case 19:
				levelInfo.timeBig				= 9.0f;
				levelInfo.stepBig				= 5;
				break;
			case 20:
				levelInfo.timeBooster			= 2.2f;
				levelInfo.stepBooster			= 5;
				break;
			
			case 21:
				levelInfo.timeMagnet			= 10.0f;
				levelInfo.stepMagnet			= 6;
				break;
			case 22:
				levelInfo.timeBridge			= 10.0f;
				levelInfo.stepBridge			= 6;
				break;
			case 23:
				levelInfo.rateWingCoin			= 90.0f;
				levelInfo.stepWingCoin			= 6;
				break;
			case 24:
				levelInfo.timeBig				= 10.0f;
				levelInfo.stepBig				= 6;
				break;
			case 25:
				levelInfo.timeBooster			= 2.5f;
				levelInfo.stepBooster			= 6;
				break;
			}
			
			// Cloning is needed because the working object keeps changing; storing it directly
			// would make every entry the same object.
			_levelInfos1[i]	= levelInfo.Clone();
			
			_levelInfos3[i]	= levelInfo.Clone();
		}
		
		// This loop starts from the level-25 state the first loop leaves behind, so every table 2
		// entry has all abilities at their highest (times 10, wing coin 90, booster 2.5, steps 6),
		// and only the bonus varies.
		for( int i = 0; i <= 25; ++i )
		{
			// Index 0 has no case and keeps a bonus of 25; index i sets the bonus to 25 + i, so
			// index 10 gives 35 and index 25 gives 50.
			switch( i )
			{
			case 1:
				levelInfo.bonusScorePercent	= 26;
				levelInfo.bonusMoneyPercent	= 26;
				break;
			case 2:
				levelInfo.bonusScorePercent	= 27;
				levelInfo.bonusMoneyPercent	= 27;
				break;
			case 3:
				levelInfo.bonusScorePercent	= 28;
				levelInfo.bonusMoneyPercent	= 28;
				break;
			case 4:
				levelInfo.bonusScorePercent	= 29;
				levelInfo.bonusMoneyPercent	= 29;
				break;
			case 5:
				levelInfo.bonusScorePercent	= 30;
				levelInfo.bonusMoneyPercent	= 30;
				break;
			case 6:
				levelInfo.bonusScorePercent	= 31;
				levelInfo.bonusMoneyPercent	= 31;
				break;
			case 7:
				levelInfo.bonusScorePercent	= 32;
				levelInfo.bonusMoneyPercent	= 32;
				break;
			case 8:
				levelInfo.bonusScorePercent	= 33;
				levelInfo.bonusMoneyPercent	= 33;
				break;
			case 9:
				levelInfo.bonusScorePercent	= 34;
				levelInfo.bonusMoneyPercent	= 34;
				break;
			case 10:
				levelInfo.bonusScorePercent	= 35;
				levelInfo.bonusMoneyPercent	= 35;
				break;
			case 11:
				levelInfo.bonusScorePercent	= 36;
				levelInfo.bonusMoneyPercent	= 36;
				break;
			case 12:
				levelInfo.bonusScorePercent	= 37;
				levelInfo.bonusMoneyPercent	= 37;
				break;
			case 13:
				levelInfo.bonusScorePercent	= 38;
				levelInfo.bonusMoneyPercent	= 38;
				break;
			case 14:
				levelInfo.bonusScorePercent	= 39;
				levelInfo.bonusMoneyPercent	= 39;
				break;
			case 15:
				levelInfo.bonusScorePercent	= 40;
				levelInfo.bonusMoneyPercent	= 40;
				break;
			case 16:
				levelInfo.bonusScorePercent	= 41;
				levelInfo.bonusMoneyPercent	= 41;
				break;
			case 17:
				levelInfo.bonusScorePercent	= 42;
				levelInfo.bonusMoneyPercent	= 42;
				break;
			case 18:
				levelInfo.bonusScorePercent	= 43;
				levelInfo.bonusMoneyPercent	= 43;
				break;
			case 19:
				levelInfo.bonusScorePercent	= 44;
				levelInfo.bonusMoneyPercent	= 44;
				break;
			case 20:
				levelInfo.bonusScorePercent	= 45;
				levelInfo.bonusMoneyPercent	= 45;
				break;
			case 21:
				levelInfo.bonusScorePercent	= 46;
				levelInfo.bonusMoneyPercent	= 46;
				break;
			case 22:
				levelInfo.bonusScorePercent	= 47;
				levelInfo.bonusMoneyPercent	= 47;
				break;
			case 23:
				levelInfo.bonusScorePercent	= 48;
				levelInfo.bonusMoneyPercent	= 48;
				break;
			case 24:
				levelInfo.bonusScorePercent	= 49;
				levelInfo.bonusMoneyPercent	= 49;
				break;
			case 25:
				levelInfo.bonusScorePercent	= 50;
				levelInfo.bonusMoneyPercent	= 50;
				break;
			}
			
			_levelInfos2[i]	= levelInfo.Clone();
		}
	}
}
