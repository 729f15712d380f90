/*
 * Holds a pet's gameplay modifiers and its server record, and turns the server's remaining
 * production seconds into a local countdown. SetServerPetData fixes an absolute end time in
 * DateTime ticks, and each later UpdateProductTime call recomputes the seconds from the current
 * clock, never below zero. A leftProductSec of -1 marks no running production, and both methods
 * then leave the record alone.
 */
using UnityEngine;

public class PetData {
	public string code;
	public int index;
	public string type;
	public bool isSky;
	public float wingCoinPercent;
	public float wingCoinMultiple;
	public float boosterTime;
	public float bridgeTime;
	public float bombTime;
	public float magnetTime;
	public float moneyBonusPercent;
	public float feverMagnetPercent;
	public BonusData bonusData;

	public P_Pet serverPetData;
	public lormevex.PetAbillity serverPetDefaultAbillity;

	public PetData()
	{
		isSky			= false;
		wingCoinPercent = 0.0f;
		wingCoinMultiple = 1.0f;
		boosterTime		= 0.0f;
		bridgeTime		= 0.0f;
		bombTime		= 0.0f;
		magnetTime		= 0.0f;
		moneyBonusPercent = 0.0f;
		feverMagnetPercent = 0.0f;
		bonusData		= new BonusData();

		serverPetData   = null;
		serverPetDefaultAbillity = null;
	}

	public void SetServerPetData(P_Pet serverPetData_p)
	{
		serverPetData = serverPetData_p;
		
		if(serverPetData != null && serverPetData.leftProductSec > -1)
		{
			// One second is 10,000,000 ticks, so 90 seconds left puts the end tick 900,000,000
			// ticks past now.
			long leftProductTick = serverPetData.leftProductSec * 10000000L; // Sec -> Tick
			endProductTimeTick = System.DateTime.Now.Ticks + leftProductTick;
			
			UpdateProductTime();
		}
	}
	/// <summary>
	/// Only SetServerPetData sets this. Until then it is 0, so an update computes a negative value,
	/// which the clamp turns into 0.
	/// </summary>
	private long endProductTimeTick;
	private int tmpSec;
	public void UpdateProductTime()
	{
		if(serverPetData != null && serverPetData.leftProductSec > -1)
		{			
			// Integer division truncates, so 59.9 seconds left reads as 59. Thirty seconds into
			// the 90-second example, this yields 60.
			serverPetData.leftProductSec = (int)((endProductTimeTick - System.DateTime.Now.Ticks) / 10000000); // Tick -> Sec
			
			if(serverPetData.leftProductSec < 0)
				serverPetData.leftProductSec = 0;
		}
	}

	public void SetDefaultProduct(string productCode_p)
	{
		serverPetData = new P_Pet();
		
		serverPetData.count				= 0;
		// The -1 keeps both time methods from treating this default record as counting down.
		serverPetData.leftProductSec	= -1;
		serverPetData.product			= productCode_p;
	}
}

public class BonusData {
	public Xfloat monsterScoreScale;
	public Xfloat starComboScale;
	public Xfloat moneyScale;

	public BonusData()
	{
		monsterScoreScale = 1.0f;
		starComboScale = 1.0f;
		moneyScale = 1.0f;
	}
}

public class CharacterAbillity {

	public Xint charAbillity_monsterkillDoubleBonus = (Xint)0;
	public Xint charAbillity_starBonusDoubleBonus = (Xint)0;
	public Xint charAbillity_startdash = (Xint)0;
	public Xint charAbillity_feverScoreBonus = (Xint)0; 
	public Xint charAbillity_dashScoreBonusMultiple = (Xint)0; 
	public Xint charAbillity_relayPlus1Sec = (Xint)0; 
	public Xint chatAbillity_scoreBonusMultipleDuringUseItem = (Xint)0; 

	public CharacterAbillity()
	{
		charAbillity_monsterkillDoubleBonus = 0;
		charAbillity_starBonusDoubleBonus = 0;
		charAbillity_startdash = 0;
		charAbillity_feverScoreBonus = 0;
		charAbillity_dashScoreBonusMultiple = 0;
		charAbillity_relayPlus1Sec = 0;
		chatAbillity_scoreBonusMultipleDuringUseItem = 0;
	}
}
