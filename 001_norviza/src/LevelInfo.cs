/*
 * Holds one level's upgrade values: the magnet, bridge, big and booster times, the wing coin rate,
 * a step count for each of these, and score and money bonus percentages. InitToBase sets the
 * starting values, and Clone makes a separate instance with the same fields.
 */
using UnityEngine;

public class LevelInfo
{
	public Xfloat	timeMagnet;
	public Xfloat	timeBridge;
	public Xfloat	timeBig;
	public Xfloat	timeBooster;
	public Xfloat	rateWingCoin;
	
	public Xfloat 	bonusScorePercent;
	public Xfloat	bonusMoneyPercent;
	
	public int		stepMagnet;
	public int		stepBridge;
	public int		stepBig;
	public int		stepBooster;
	public int		stepWingCoin;
	
	public LevelInfo()
	{
	}
	
	public void InitToBase()
	{
		// Level-0 values: each time is 5 except booster at 1, wing coin rate is 60, and every step
		// is 1.
		timeMagnet		= 5.0f;
		timeBridge		= 5.0f;
		rateWingCoin	= 60.0f;
		timeBig			= 5.0f;
		timeBooster		= 1.0f;
		
		stepMagnet		= 1;
		stepBridge		= 1;
		stepWingCoin	= 1;
		stepBig			= 1;
		stepBooster		= 1;
		
		bonusScorePercent	= 0;
	}
	
	public LevelInfo Clone()
	{
		// Returns a new object so that tables and callers never share one changeable instance.
		return new LevelInfo(){
			timeMagnet					= this.timeMagnet,
			timeBridge					= this.timeBridge,
			timeBig						= this.timeBig,
			timeBooster					= this.timeBooster,
			rateWingCoin				= this.rateWingCoin,
			
			stepMagnet					= this.stepMagnet,
			stepBridge					= this.stepBridge,
			stepBig						= this.stepBig,
			stepBooster					= this.stepBooster,
			stepWingCoin				= this.stepWingCoin,
			
			bonusScorePercent			= this.bonusScorePercent,
			bonusMoneyPercent			= this.bonusMoneyPercent,
		};
	}
}
