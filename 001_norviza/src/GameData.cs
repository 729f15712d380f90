/*
 * Holds one run's score and money tallies as static fields shared by the whole game, and Reset
 * clears them before a run. Points come in through AddScore and AddBonus, and each also adds a
 * fractional level bonus to score_levelbonus. GetTotalScore and GetScoreExceptedDistance add the
 * parts together and truncate the level bonus only when it is read. GetGotMoney turns the
 * non-distance score into money, then applies the doubling and the pet percentages in a fixed
 * order.
 */
using UnityEngine;


public class GameData : MonoBehaviour
{
	public static Xint		distance;
	public static Xint		score;
	public static Xint		score_bonus;
	public static Xfloat	score_levelbonus;
	public static Xint		money_bonus;
	public static Xfloat	money_levelbonus;
	public static float display_score_lastspurt_before = 0;
	
	public static Xint		isMoneyBonus;
	
	public static int		number_StarComboBonus;
	public static int 		number_WingStarBonus;
	public static int 		number_KilledMonster;
	
	public static Xint[]	friendPassingBonusMoney;
	
	public static int		pauseN;
	public static int		feverN;
	
	private static int		_tmpInt;
	private static float	_tmpFloat1;
	private static float	_tmpFloat2;
	
	
	public static void Reset()
	{
		pauseN	= 0;
		feverN	= 0;

		distance	= 0;
		score		= 0;
		
		score_bonus			= 0;
		score_levelbonus	= 0.0f;
		money_bonus			= 0;
		money_levelbonus	= 0.0f;
		isMoneyBonus		= 0;
		
		number_StarComboBonus	= 0;
		number_WingStarBonus	= 0;
		number_KilledMonster	= 0;
		
		// A new array is built on every Reset, so changes made to it during a run do not carry
		// into the next run.
		friendPassingBonusMoney	= new Xint[]{ 5, 10, 15, 20, 25 };
		
		display_score_lastspurt_before = 0;
	}
	
	
	public static void SetDistance( int d )
	{
		distance	= d;
	}
	
	public static void SetScore( int s )
	{
		score		= s;
	}
	
	public static void AddScore( int s )
	{
		// Points that arrive outside STATUS_PLAY are dropped with no score, level bonus or UI
		// update. At most one multiplier applies: fever wins over booster, and booster wins over
		// item use, even when several states are active.
		if( Main.GetInstance().playStatus == Main.STATUS_PLAY )
		{
			Main	m = Main.GetInstance();
			
			
			if( m.itemStatusManager.isFever && PlayerInfo.GetInstance().GetCharacterAbillity_playing().charAbillity_feverScoreBonus > 0 )
			{
				s *= 3;
			}
			else if( m.itemStatusManager.isBoosterOn && PlayerInfo.GetInstance().GetCharacterAbillity_playing().charAbillity_dashScoreBonusMultiple > 0 )
			{
				// The multiple is truncated to int, so 2.5 multiplies by 2.
				s *= (int)PlayerInfo.GetInstance().GetCharacterAbillity_playing().charAbillity_dashScoreBonusMultiple;
			}
			else if( PlayerInfo.GetInstance().GetCharacterAbillity_playing().chatAbillity_scoreBonusMultipleDuringUseItem > 0 && m.itemStatusManager.IsUsingItem() )
			{
				s *= 3;
			}
			
			
			score		+= s;
			
			// This uses the already multiplied s. With s = 30 and a level percent of 5 it adds
			// 1.5, and the fractions keep adding up as a float.
			AddScoreLevelBonus( s * PlayerInfo.GetInstance().GetPlayingLevelBonusScorePercent() * 0.01f );
			
			UIManager.GetInstance().UpdateScore();
		}
	}
	
	public static void SetBonus( int b )
	{
		score_bonus	= b;
	}
	
	public static void AddBonus( int b )
	{
		score_bonus	+= b;
		
		UIManager.GetInstance().UpdateScore();
		
		AddScoreLevelBonus( b * PlayerInfo.GetInstance().GetPlayingLevelBonusScorePercent() * 0.01f );
	}
	
	private static void AddScoreLevelBonus( float levelBonus_p )
	{
		score_levelbonus	+= levelBonus_p;
	}
	
	public static int GetTotalScore()
	{
		return distance + GetScoreExceptedDistance();
	}
	
	public static int GetScoreExceptedDistance()
	{
		// The level bonus is truncated once over its whole sum, so two additions of 1.5 count as
		// 3, not 2.
		return score + score_bonus + (int)score_levelbonus;
	}
	
	public static int GetGotMoney()
	{
		if( PlayerInfo.GetInstance().isTry )	return 0;
		
		// Distance earns no money: 12,345 non-distance points give 123 before money_bonus is
		// added.
		int	money	= (int)( GetScoreExceptedDistance() * 0.01f ) + money_bonus;
		
		if( isBlueWolfBonus() )
		{
			money	*= 2;
		}
		
		if( PlayerInfo.GetInstance().pet != string.Empty 
			&& PlayerInfo.GetInstance().petData.moneyBonusPercent > 0 )
		{
			float	bonus	= PlayerInfo.GetInstance().petData.moneyBonusPercent * 0.01f;
			float	baseBonus	= money * bonus;
			money	+= Mathf.RoundToInt( baseBonus );
		}
		
		// The second pet's percentage applies to the amount the first pet already raised, so 200
		// with 10% and then 5% becomes 220 and then 231.
		if( PlayerInfo.GetInstance().pet2 != string.Empty 
			&& PlayerInfo.GetInstance().petData2.moneyBonusPercent > 0 )
		{
			float	bonus	= PlayerInfo.GetInstance().petData2.moneyBonusPercent * 0.01f;
			float	baseBonus	= money * bonus;
			money	+= Mathf.RoundToInt( baseBonus );
		}
		
		return money;
	}
	
	public static bool isBlueWolfBonus()
	{
		// Any positive isMoneyBonus turns on the doubling in GetGotMoney.
		int	gotBonus	= isMoneyBonus;
		
		if( gotBonus > 0 )	return true;
		
		return false;
	}
}
