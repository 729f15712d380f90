/*
 * Drives one slot in a vehicle list. SetData stores the vehicle code, hides the slot when the code
 * is empty, and otherwise sets the lock chain, price, name sprite, background variant and main
 * icon. RefreshSelect shows the selection marker when this slot's code is the player's current
 * vehicle. A click on a locked vehicle opens a buy confirmation whose OK callback hands the code
 * to the change-vehicle popup. A click on an unlocked vehicle selects it in PlayerInfo, saves, and
 * refreshes the other menus. The stored code is shared by all of these, so SetData has to run
 * before a click is handled.
 */
using UnityEngine;

public class VehicleSlot : MonoBehaviour
{
	/// <summary>
	/// Set by SetData and read by RefreshSelect and both click handlers.
	/// </summary>
	public string code;
	
	public UIButton btnSelect;
	
	public UISprite pnlSprite;
	
	public UISprite pnlName;
	
	public UISprite pnlSelect;
	
	public UISprite pnlBack;
	public UILabel lblPrice;
	public UILabel lblInfo;
	
	public GameObject chain;
	public GameObject pnlPrice;
	
	public UISprite pnlIconSmall;
	public UISprite pnlOPLine;
	
	public UISprite[] pnlBacks;
	public UISprite[] pnlPriceBacks;
	
	public bool isUnlock;
	
	/// <summary>
	/// Picks the atlas and number for each code and adds "_e" when the evolution level is above 0,
	/// so RIDE3 at level 1 gives "ranking_btn_p1_e" from atlas 1. An unlisted code hides the icon,
	/// but MakePixelPerfect still runs.
	/// </summary>
	public void RefreshIconSmall(string code_p, int evolutionLevel_p)
	{
		string spritePath = "ranking_btn_p{0}{1}";
		
		string evo = string.Empty;
		if(evolutionLevel_p > 0)evo = "_e";
		
		pnlIconSmall.gameObject.SetActiveRecursively(true);
		
		switch(code_p)
		{
			case "RIDE1":
			pnlIconSmall.atlas = ResourceManager.GetInstance().vehicleAtlases[0];
			pnlIconSmall.spriteName = string.Format(spritePath, 4, evo);
			break;
			
			case "RIDE3":
			pnlIconSmall.atlas = ResourceManager.GetInstance().vehicleAtlases[1];
			pnlIconSmall.spriteName = string.Format(spritePath, 1, evo);
			break;
			
			case "RIDE2":
			pnlIconSmall.atlas = ResourceManager.GetInstance().vehicleAtlases[2];
			pnlIconSmall.spriteName = string.Format(spritePath, 2, evo);
			break;
			
			case "RIDE4":
			pnlIconSmall.atlas = ResourceManager.GetInstance().vehicleAtlases[3];
			pnlIconSmall.spriteName = string.Format(spritePath, 3, evo);
			break;
			
			case "RIDE5":
			pnlIconSmall.atlas = ResourceManager.GetInstance().vehicleAtlases[4];
			pnlIconSmall.spriteName = string.Format(spritePath, 5, evo);
			break;

			default:
			pnlIconSmall.gameObject.SetActiveRecursively(false);
			break;
		}
		
		pnlIconSmall.MakePixelPerfect();
	}
	
	/// <summary>
	/// Uses the player's stored evolution level for this code.
	/// </summary>
	public void RefreshIcon(string code_p)
	{
		RefreshIcon(code_p, PlayerInfo.GetInstance().GetEvolutionVehicleLevel(code_p));
	}
	
	public void RefreshIcon(string code_p, int evolutionLevel)
	{
		PlayerInfo pInfo = PlayerInfo.GetInstance();             

		// {0:D2} pads to two digits. For RIDE2 with evolution 0 and stored deco level 1, decoLevel
		// is "2" and the sprite is "pet_01_2", or "pet_01e_2" when evolved.
		string spritePath = "pet_{0:D2}{1}_{2}";

		string evo = string.Empty;
		if(evolutionLevel > 0)evo = "e";

		// The stored deco level plus one, replaced by "4" while the vehicle is not unlocked.
		string decoLevel = (pInfo.GetDecoVehicleLevel(code_p)+1).ToString();
		if(pInfo.IsUnlockedVehicle(code_p));
		else
		{
			decoLevel = "4";
		}

		// There is no default, so an unlisted code keeps the previous atlas and sprite.
		switch(code_p)
		{
			case "RIDE1":
			pnlSprite.atlas = ResourceManager.GetInstance().vehicleAtlases[0];
			pnlSprite.spriteName = string.Format(spritePath, 4, evo, decoLevel);
			break;
			
			case "RIDE3":
			pnlSprite.atlas = ResourceManager.GetInstance().vehicleAtlases[1];
			pnlSprite.spriteName = string.Format(spritePath, 2, evo, decoLevel);
			break;
			
			case "RIDE2":
			pnlSprite.atlas = ResourceManager.GetInstance().vehicleAtlases[2];
			pnlSprite.spriteName = string.Format(spritePath, 1, evo, decoLevel);
			break;
			
			case "RIDE4":
			pnlSprite.atlas = ResourceManager.GetInstance().vehicleAtlases[3];
			pnlSprite.spriteName = string.Format(spritePath, 3, evo, decoLevel);
			break;
			
			case "RIDE5":
			pnlSprite.atlas = ResourceManager.GetInstance().vehicleAtlases[4];
			pnlSprite.spriteName = string.Format(spritePath, 5, evo, decoLevel);
			break;
		}
		
		pnlSprite.MakePixelPerfect();
	}
	
	public void SetData(string code_p, bool isUnlock_p)
	{
		code = code_p;

		// Remove-then-add keeps one click handler when SetData is called again.
		UIEventListener.Get(btnSelect.gameObject).onClick -= OnClickSelect;
		UIEventListener.Get(btnSelect.gameObject).onClick += OnClickSelect;
		
		// An empty code disables the button, hides the whole slot and returns before any data
		// lookup.
		if(string.IsNullOrEmpty(code))
		{
			btnSelect.isEnabled = false;
			gameObject.SetActiveRecursively(false);
			return;
		}
		
		PlayerInfo pInfo = PlayerInfo.GetInstance();
		
		btnSelect.isEnabled = true;
		gameObject.SetActiveRecursively(true);
		
		// Called after the slot is activated, because RefreshSelect checks gameObject.active.
		RefreshSelect();

		//Set Chain
		if(isUnlock_p)
		{
			// A vehicle unlocked just now plays the unlock animation on the chain and hides the
			// price.
			chain.gameObject.SetActiveRecursively(true);
			pnlPrice.gameObject.SetActiveRecursively(false);
			chain.animation.Play("characterSlotUnlock");
		}
		else if(pInfo.IsUnlockedVehicle(code))
		{
			// An already owned vehicle shows neither the chain nor the price.
			chain.gameObject.SetActiveRecursively(false);
			pnlPrice.gameObject.SetActiveRecursively(false);
		}
		else
		{
			// A locked vehicle shows the chain with the lock animation and the price panel.
			chain.gameObject.SetActiveRecursively(true);
			chain.animation.Play("characterSlotLock");
			
			pnlPrice.gameObject.SetActiveRecursively(true);

			pnlOPLine.gameObject.SetActiveRecursively(false);
		}

		// All background variants are cleared first and the switch turns on one pair, so an
		// unlisted code leaves all of them hidden.
		pnlBacks[0].gameObject.SetActiveRecursively(false);
		pnlBacks[1].gameObject.SetActiveRecursively(false);

		pnlPriceBacks[0].gameObject.SetActiveRecursively(false);
		pnlPriceBacks[1].gameObject.SetActiveRecursively(false);

		//Set Infomation
		lblInfo.text = TextDatas.GetInstance().CHAR_INFOS[code];

		switch(code)
		{
			case "RIDE1":
			pnlName.spriteName = "font_petName_01";
			pnlBacks[0].gameObject.SetActiveRecursively(true);
			pnlPriceBacks[0].gameObject.SetActiveRecursively(true);
			break;
			
			case "RIDE3":
			pnlName.spriteName = "font_petName_03";
			pnlBacks[0].gameObject.SetActiveRecursively(true);
			pnlPriceBacks[0].gameObject.SetActiveRecursively(true);
			break;
			
			case "RIDE2":
			pnlName.spriteName = "font_petName_02";
			pnlBacks[0].gameObject.SetActiveRecursively(true);
			pnlPriceBacks[0].gameObject.SetActiveRecursively(true);
			break;
			
			case "RIDE4":
			pnlName.spriteName = "font_petName_04";
			pnlBacks[0].gameObject.SetActiveRecursively(true);
			pnlPriceBacks[0].gameObject.SetActiveRecursively(true);
			break;
			
			// RIDE5 is the only code that uses the second background pair.
			case "RIDE5":
			pnlName.spriteName = "font_petName_05";
			pnlBacks[1].gameObject.SetActiveRecursively(true);
			pnlPriceBacks[1].gameObject.SetActiveRecursively(true);
			break;
		}

		pnlName.MakePixelPerfect();

		RefreshIcon(code);

		// When the OP price is above 0, the line is shown and the label reads the OP price, two
		// spaces and the gold price, without comma formatting. Otherwise the gold price is comma
		// formatted.
		if(ShopDatas.GetInstance().GetVehiclePriceOP(code) > 0)
		{
			pnlOPLine.gameObject.SetActiveRecursively(true);
			lblPrice.text = ShopDatas.GetInstance().GetVehiclePriceOP(code) + "  " + ShopDatas.GetInstance().GetVehiclePrice(code).gold;
		}
		else
		{
			pnlOPLine.gameObject.SetActiveRecursively(false);
			lblPrice.text = UIManager.GetCommaScore(ShopDatas.GetInstance().GetVehiclePrice(code).gold);
		}
	}
	
	public void RefreshSelect()
	{
		// The marker shows only on an active slot whose code matches the player's current vehicle.
		if(PlayerInfo.GetInstance().vehicle == code && gameObject.active) pnlSelect.gameObject.SetActiveRecursively(true);
		else pnlSelect.gameObject.SetActiveRecursively(false);
	}
	
	public void OnClickSelect(GameObject go)
	{
		PlayerInfo pInfo = PlayerInfo.GetInstance();

		// A locked vehicle opens an ok_cancel popup whose callback is OnBuyVehicle, and the click
		// changes no selection.
		if(!pInfo.IsUnlockedVehicle(code))
		{
			UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_VEHICLE_TITLE, string.Format(TextDatas.POPUP_BUY_VEHICLE_CONTENT, TextDatas.GetInstance().CHAR_NAMES[code]), "ok_cancel", OnBuyVehicle);

			return;
		}

		
		// Each known code calls its own select method, and any other code clears the selection.
		switch(code)
		{
			case "RIDE1":
			pInfo.SelectFenrir();
			break;
			
			case "RIDE3":
			pInfo.SelectGriffin();
			break;
			
			case "RIDE2":
			pInfo.SelectUnicon();
			break;
			
			case "RIDE4":
			pInfo.SelectWhiteTiger();
			break;
			
			case "RIDE5":
			pInfo.SelectFaun();
			break;

			default:
			pInfo.SelectVehicleNone();
			break;
		}
    
		// After the selection changes, the list markers are refreshed, the local data saved, and
		// the main menu and shop level refreshed.
		UIManager.GetInstance().popupChangeVehicle.RefreshSelect();
		
		PlayerInfo.GetInstance().SaveLocalDatas();
		
		UIManager.GetInstance().RefreshMainMenu();
        UIManager.GetInstance().uiShopPanel.RefreshMyLevel();
	}

	void OnBuyVehicle()
	{
		// Buying is handed to the change-vehicle popup with this slot's code.
		UIManager.GetInstance().popupChangeVehicle.OnBuyVehicle(code);
	}
}
