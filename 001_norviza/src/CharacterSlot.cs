/*
 * Drives one card in the character selection popup. SetData binds a character code, then sets the
 * name, description, card and price backgrounds, lock chain, price text and icon, and refreshes
 * the selection and relay markers from PlayerInfo. Only the codes CHAR1 to CHAR5 get sprites, and
 * an empty code hides the whole slot. A click assigns the relay when the popup is in relay-set
 * mode, asks to buy a locked character, or otherwise selects the character, saves local data and
 * refreshes the menus.
 */
using UnityEngine;

public class CharacterSlot : MonoBehaviour {
	public string code;
	
	public UIButton btnSelect;
	
	public UISprite pnlSprite;
	public UISprite pnlName;
	public UISprite pnlSelect;
	public UISprite pnlBack;
	public UISprite pnlPriceBack;
	public UISprite pnlRelay;
	public UILabel lblPrice;
	
	public UILabel lblInfo;
	public GameObject chain;
	public GameObject pnlPrice;

	public UISprite pnlIconSmall;
	public UISprite pnlOPLine;

	public int needGold;
	public int needMoney;
	
	public bool isUnlock;
	
	int backType;
	
	/// <summary>
	/// Builds "ranking_btn_c{n}{suffix}", where the suffix is "_e" when evolution level is above 0,
	/// so CHAR3 at level 2 gives "ranking_btn_c3_e" from atlas 1. Atlases group characters 1–2, 3–4
	/// and 5. Unknown codes hide the icon.
	/// </summary>
	public void RefreshIconSmall(string code_p, int evolutionLevel_p) {
		string pathStr = "ranking_btn_c{0}{1}";
		string evoStr = string.Empty;
		if(evolutionLevel_p > 0) {
			evoStr = "_e";
		}
		pnlIconSmall.gameObject.SetActiveRecursively(true);
		switch(code_p) {
		case "CHAR1":
			pnlIconSmall.atlas = ResourceManager.GetInstance().characterAtlases[0];
			pnlIconSmall.spriteName = string.Format(pathStr, 1, evoStr);
			break;
		case "CHAR2":
			pnlIconSmall.atlas = ResourceManager.GetInstance().characterAtlases[0];
			pnlIconSmall.spriteName = string.Format(pathStr, 2, evoStr);
			break;
		case "CHAR3":
			pnlIconSmall.atlas = ResourceManager.GetInstance().characterAtlases[1];
			pnlIconSmall.spriteName = string.Format(pathStr, 3, evoStr);
			break;
		case "CHAR4":
			pnlIconSmall.atlas = ResourceManager.GetInstance().characterAtlases[1];
			pnlIconSmall.spriteName = string.Format(pathStr, 4, evoStr);
			break;
		case "CHAR5":
			pnlIconSmall.atlas = ResourceManager.GetInstance().characterAtlases[2];
			pnlIconSmall.spriteName = string.Format(pathStr, 5, evoStr);
			break;
		default:
			pnlIconSmall.gameObject.SetActiveRecursively(false);
			break;
		}
		
		pnlIconSmall.MakePixelPerfect();
	}
	
	public void RefreshIcon(string code_p) {
		PlayerInfo p = PlayerInfo.GetInstance();
		
		string pathStr = "character_{0:D2}_{1}";
		
		// The sprite variant is the deco level plus one, and locked characters always use "4". D2
		// pads the number, so CHAR2 at deco level 0 gives "character_02_1".
		string level = (p.GetDecoCharacterLevel(code_p)+1).ToString();
		if (!p.IsUnlockedCharacter (code_p)) {
			level = "4";
		}
		
		switch(code_p) {
		case "CHAR1":
			pnlSprite.atlas = ResourceManager.GetInstance().characterAtlases[0];
			pnlSprite.spriteName = string.Format(pathStr, 1, level);
			break;
		case "CHAR2":
			pnlSprite.atlas = ResourceManager.GetInstance().characterAtlases[0];
			pnlSprite.spriteName = string.Format(pathStr, 2, level);
			break;
		case "CHAR3":
			pnlSprite.atlas = ResourceManager.GetInstance().characterAtlases[1];
			pnlSprite.spriteName = string.Format(pathStr, 3, level);
			break;
		case "CHAR4":
			pnlSprite.atlas = ResourceManager.GetInstance().characterAtlases[1];
			pnlSprite.spriteName = string.Format(pathStr, 4, level);
			break;
		case "CHAR5":
			pnlSprite.atlas = ResourceManager.GetInstance().characterAtlases[2];
			pnlSprite.spriteName = string.Format(pathStr, 5, level);
			break;
		}
		
		pnlSprite.MakePixelPerfect();
	}
	
	public void SetData(string code_p, bool isUnlock_p) {
		code = code_p;
			
		// Removing before adding keeps exactly one handler across repeated SetData calls.
		UIEventListener.Get(btnSelect.gameObject).onClick -= OnClickSelect;
		UIEventListener.Get(btnSelect.gameObject).onClick += OnClickSelect;
		
		if (string.IsNullOrEmpty (code)) {
			btnSelect.isEnabled = false;
			this.gameObject.SetActiveRecursively(false);
		}
		else {
			PlayerInfo p = PlayerInfo.GetInstance();
			btnSelect.isEnabled = true;
			// Activation must come before RefreshSelect and RefreshRelay, because both check
			// gameObject.active.
			this.gameObject.SetActiveRecursively(true);

			RefreshSelect();
			RefreshRelay();
			
			// isUnlock_p plays the unlock animation on the chain without consulting PlayerInfo.
			// Otherwise the chain and price show only for characters PlayerInfo reports as locked.
			if(isUnlock_p) {
				chain.gameObject.SetActiveRecursively(true);
				pnlPrice.gameObject.SetActiveRecursively(false);
				chain.animation.Play("characterSlotUnlock");
			}else{
				if (p.IsUnlockedCharacter (code)) {
					chain.gameObject.SetActiveRecursively(false);
					pnlPrice.gameObject.SetActiveRecursively(false);
				}
				else {
					chain.gameObject.SetActiveRecursively(true);
					chain.animation.Play("characterSlotLock");
					pnlPrice.gameObject.SetActiveRecursively(true);
					// The strike line hidden here may be shown again below when an original price
					// exists.
					pnlOPLine.gameObject.SetActiveRecursively(false);
				}
			}

			lblInfo.text = TextDatas.GetInstance().CHAR_INFOS[code];
			switch(code) {
			case "CHAR1":
				pnlName.spriteName = "font_characterName_01";
				// Only CHAR5 uses backType 1. For other codes the field keeps whatever value it
				// last held.
				backType = 0;
				break;
			case "CHAR2":
				pnlName.spriteName = "font_characterName_02";
				backType = 0;
				break;
			case "CHAR3":
				pnlName.spriteName = "font_characterName_03";
				backType = 0;
				break;
			case "CHAR4":
				pnlName.spriteName = "font_characterName_04";
				backType = 0;
				break;
			case "CHAR5":
				pnlName.spriteName = "font_characterName_05";
				backType = 1;
				break;
			}
			pnlName.MakePixelPerfect();
			
			needGold = ShopDatas.GetInstance().GetCharacterPrice(code).gold;
			needMoney = ShopDatas.GetInstance().GetCharacterPrice(code).money;

			// A positive gold price picks the gold price background; otherwise the money price
			// background is used.
			if(backType == 0) {
				pnlBack.spriteName = "bg_card";
				if(needGold > 0) {
					pnlPriceBack.spriteName = "bg_price2";
				}
				else {
					pnlPriceBack.spriteName = "bg_price";
				}
			} else if(backType == 1) {
				pnlBack.spriteName = "bg_card02";
				if(needGold > 0) {
					pnlPriceBack.spriteName = "bg_price02";
				}
				else {
					pnlPriceBack.spriteName = "bg_price01";
				}
			}
			pnlBack.MakePixelPerfect();
			pnlPriceBack.MakePixelPerfect();
			
			RefreshIcon(code);
			
			// A positive original price is shown struck through next to the current price: on one
			// line separated by two spaces for gold, or on two lines with a wider, higher strike
			// line for money.
			if(ShopDatas.GetInstance().GetCharacterPriceOP(code) > 0) {
				pnlOPLine.gameObject.SetActiveRecursively(true);
				if(needGold > 0) {
					pnlOPLine.transform.localScale = new Vector3(25, 3, 1);
					pnlOPLine.transform.localPosition = new Vector3(-3, -1, -10);
					lblPrice.text = ShopDatas.GetInstance().GetCharacterPriceOP(code) + "  " + ShopDatas.GetInstance().GetCharacterPrice(code).gold;
				} else {
					pnlOPLine.transform.localScale = new Vector3(60, 3, 1);
					pnlOPLine.transform.localPosition = new Vector3(-3, 13, -10);
					lblPrice.text = ShopDatas.GetInstance().GetCharacterPriceOP(code) + "\n" + ShopDatas.GetInstance().GetCharacterPrice(code).money;
				}
			}
			else {
				pnlOPLine.gameObject.SetActiveRecursively(false);
				if(needGold > 0) {
					lblPrice.text = UIManager.GetCommaScore(ShopDatas.GetInstance().GetCharacterPrice(code).gold);
				}else{
					lblPrice.text = UIManager.GetCommaScore(ShopDatas.GetInstance().GetCharacterPrice(code).money);
				}
			}
		}
	}
	
	public void RefreshRelay() {
		string relayChar = PlayerInfo.GetInstance().relayReadyCharacter;
		
		// The relay marker needs all four: this slot holds the relay-ready character, the slot is
		// active, the character is unlocked, and it is not the currently selected character.
		if(relayChar == code && this.gameObject.active && PlayerInfo.GetInstance().IsUnlockedCharacter(code) && PlayerInfo.GetInstance().type != relayChar) {
			pnlRelay.gameObject.SetActiveRecursively(true);
		}
		else {
			pnlRelay.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void RefreshSelect() {
		if(PlayerInfo.GetInstance().type == code && this.gameObject.active) {
			pnlSelect.gameObject.SetActiveRecursively(true);
		}
		else {
			pnlSelect.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void OnClickSelect(GameObject go) {
		PlayerInfo p = PlayerInfo.GetInstance();		
		
		// Relay-set mode takes priority, so even a locked card only ends relay setup here.
		if(UIManager.GetInstance().popupChangeChartacter.isRelaySetMode) {
			UIManager.GetInstance().popupChangeChartacter.EndSetRelay(code);
			return;
		}
		if(!p.IsUnlockedCharacter(code)) {
			// Confirming the ok_cancel popup hands this slot's code to the popup's purchase
			// handler.
			UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_CHARACTER_TITLE, string.Format(TextDatas.POPUP_BUY_CHARACTER_CONTENT, TextDatas.GetInstance().CHAR_NAMES[code]), "ok_cancel", OnBuyCharacter);
			return;
		}
		
		p.SelectCharacter(code);
		UIManager.GetInstance().popupChangeChartacter.RefreshSelect();		
		PlayerInfo.GetInstance().SaveLocalDatas();
		UIManager.GetInstance().RefreshMainMenu();
		UIManager.GetInstance().uiShopPanel.RefreshMyLevel();
		UIManager.GetInstance().popupChangeChartacter.RefreshRelayChar();
	}
	private void OnBuyCharacter() {
		UIManager.GetInstance().popupChangeChartacter.OnBuyCharacter(code);
	}

}
