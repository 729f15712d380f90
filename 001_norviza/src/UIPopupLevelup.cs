/*
 * Shows a level-up popup for a character or a vehicle, identified by a code, using the current
 * levels from PlayerInfo and the bonus percentages from LevelDatas. Open is the only entry point.
 * It records the kind and the code, writes the title and level text, and then picks a layout. When
 * the level equals PlayerInfo.DECOLEVEL1, 2 or 3, it enlarges the background, moves the close
 * button down and shows a deco panel with an icon and a description. At any other level it uses
 * the compact layout.
 */
using UnityEngine;

public class UIPopupLevelup : UIPopupBase
{
	public UILabel lblTitle;
	public UILabel lblLevelInfo1;
	public UILabel lblLevelInfo2;
	public UILabel lblDecoInfo;
	public UISlicedSprite back0;
	public UISlicedSprite back1;
	public CharacterSlot charView;
	public VehicleSlot vehicleView;
	public GameObject pnlDecoInfo;
	

	/// <summary>
	/// Each Open call overwrites these fields. The deco text tables are indexed with _decoLevel-1,
	/// so _decoLevel must be at least 1 whenever the deco panel is shown.
	/// </summary>
	private bool _isChar;
	private string _code;
	private int _decoLevel;
	private int _level;
	
	public void Open(bool isChar_p, string code_p)
	{
		// The base Open runs first. Then the whole hierarchy is activated, so every child starts
		// out active before the steps below hide some of them.
		Open();
		
		this.gameObject.SetActiveRecursively(true);
		
		
		_isChar = isChar_p;
		_code = code_p;
		
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		LevelInfo levelInfo;
		if(_isChar)
		{
			_decoLevel = playerInfo.GetDecoCharacterLevel(_code);
			_level = playerInfo.GetCharacterLevel(_code);
			// Characters look up their bonus data by level alone.
			levelInfo = LevelDatas.GetInstance().GetLevelInfoChar(playerInfo.GetCharacterLevel(code_p));
		}
		else
		{
			_decoLevel = playerInfo.GetDecoVehicleLevel(_code);
			_level = playerInfo.GetVehicleLevel(_code);
			// Vehicles look up their bonus data by both level and evolution level.
			levelInfo = LevelDatas.GetInstance().GetLevelInfoVehicle(playerInfo.GetVehicleLevel(code_p), playerInfo.GetEvolutionVehicleLevel(code_p));
		}
		
		lblTitle.text = TextDatas.GetInstance().CHAR_NAMES[code_p] + " " + string.Format(TextDatas.LEVEL, _level);
		// A vehicle at evolution level exactly 1 shows only the score and money bonuses in the
		// first label and hides the second. Every other case puts the level-up description in the
		// first label and the bonuses in the second. That description is indexed by _level-1, so
		// _level must be at least 1.
		if(!_isChar && playerInfo.GetEvolutionVehicleLevel(code_p) == 1)
		{
			lblLevelInfo1.text = string.Format(TextDatas.LEVELUP_DID_LEVELBONUS, levelInfo.bonusScorePercent);
			lblLevelInfo1.text += "\n" + string.Format(TextDatas.LEVELUP_DID_MONEYBONUS, levelInfo.bonusMoneyPercent);
			lblLevelInfo2.gameObject.SetActiveRecursively(false);
		}
		else
		{
			lblLevelInfo1.text = string.Format(TextDatas.LEVELUP_DID_LEVELUP, TextDatas.GetInstance().LEVELUP_INFO[_level-1]);
			lblLevelInfo2.gameObject.SetActiveRecursively(true);
			lblLevelInfo2.text = string.Format(TextDatas.LEVELUP_DID_LEVELBONUS, levelInfo.bonusScorePercent);
			lblLevelInfo2.text += "\n" + string.Format(TextDatas.LEVELUP_DID_MONEYBONUS, levelInfo.bonusMoneyPercent);
		}
		
		// Deco layout: the backgrounds grow from 312 and 327 high to 499 and 516 high. The close
		// button moves from y -27 down to -211 to make room for pnlDecoInfo.
		if(_level == PlayerInfo.DECOLEVEL1 || _level == PlayerInfo.DECOLEVEL2 || _level == PlayerInfo.DECOLEVEL3)
		{
			pnlDecoInfo.SetActiveRecursively(true);
			
			back0.transform.localScale = new Vector3(480, 499, 1);
			back1.transform.localScale = new Vector3(497, 516, 1);
			
			btnCloseCancel.transform.localPosition = new Vector3(0, -211, btnCloseCancel.transform.localPosition.z);
			
			// Both views are hidden first, so the matching case below re-enables only one of them.
			// A code that matches no case leaves both views hidden and kind at 0.
			charView.gameObject.SetActiveRecursively(false);
			vehicleView.gameObject.SetActiveRecursively(false);
			
			// kind chooses the deco text table: 0 for characters, 1 for vehicles, and 2 for
			// vehicles whose evolution level is above 0.
			int kind = 0;
			string textKey = "character_01_";
			switch(_code)
			{
			case "CHAR1":
				kind = 0;
				textKey = "character_01_";
				charView.gameObject.SetActiveRecursively(true);
				break;
			case "CHAR2":
				kind = 0;
				textKey = "character_02_";
				charView.gameObject.SetActiveRecursively(true);
				break;
			case "CHAR3":
				kind = 0;
				textKey = "character_03_";
				charView.gameObject.SetActiveRecursively(true);
				break;
			case "CHAR4":
				kind = 0;
				textKey = "character_04_";
				charView.gameObject.SetActiveRecursively(true);
				break;
			case "CHAR5":
				kind = 0;
				textKey = "character_05_";
				charView.gameObject.SetActiveRecursively(true);
				break;
			case "RIDE1":
				if(playerInfo.GetEvolutionVehicleLevel(_code) > 0)
				{
					textKey = "pet_04e_";
					kind = 2;
				}
				else
				{
					textKey = "pet_04_";
					kind = 1;
				}
				vehicleView.gameObject.SetActiveRecursively(true);
				break;
			case "RIDE2":
				if(playerInfo.GetEvolutionVehicleLevel(_code) > 0)
				{
					textKey = "pet_01e_";
					kind = 2;
				}
				else
				{
					textKey = "pet_01_";
					kind = 1;
				}
				vehicleView.gameObject.SetActiveRecursively(true);
				break;
			case "RIDE3":
				if(playerInfo.GetEvolutionVehicleLevel(_code) > 0)
				{
					textKey = "pet_02e_";
					kind = 2;
				}
				else
				{
					textKey = "pet_02_";
					kind = 1;
				}
				vehicleView.gameObject.SetActiveRecursively(true);
				break;
			case "RIDE4":
				if(playerInfo.GetEvolutionVehicleLevel(_code) > 0)
				{
					textKey = "pet_03e_";
					kind = 2;
				}
				else
				{
					textKey = "pet_03_";
					kind = 1;
				}
				vehicleView.gameObject.SetActiveRecursively(true);
				break;
			case "RIDE5":
				if(playerInfo.GetEvolutionVehicleLevel(_code) > 0)
				{
					textKey = "pet_03e_";
					kind = 2;
				}
				else
				{
					textKey = "pet_03_";
					kind = 1;
				}
				vehicleView.gameObject.SetActiveRecursively(true);
				break;
			}
			
			if(charView.gameObject.active)
			{
				charView.RefreshIcon(_code);
			}
			
			// Each table is keyed by code and indexed by _decoLevel-1. For example, "CHAR2" at
			// deco level 2 reads the second entry of LEVELUP_DECO_CHAR["CHAR2"].
			if(kind == 0)
			{
				lblDecoInfo.text = TextDatas.GetInstance().LEVELUP_DECO_CHAR[_code][_decoLevel-1];
			}
			else if(kind == 1)
			{
				lblDecoInfo.text = TextDatas.GetInstance().LEVELUP_DECO_VEHICLE[_code][_decoLevel-1];
			}
			else if(kind == 2)
			{
				lblDecoInfo.text = TextDatas.GetInstance().LEVELUP_DECO_VEHICLE_EV1[_code][_decoLevel-1];
			}
			
			if(vehicleView.gameObject.active)
			{
				vehicleView.RefreshIcon(_code);
			}
		}
		else
		{
			// Compact layout: the deco panel is hidden, the background is shorter, and the close
			// button sits higher.
			pnlDecoInfo.SetActiveRecursively(false);
			
			back0.transform.localScale = new Vector3(480, 312, 1);
			back1.transform.localScale = new Vector3(497, 327, 1);
			
			btnCloseCancel.transform.localPosition = new Vector3(0, -27, btnCloseCancel.transform.localPosition.z);
		}
	}
}
