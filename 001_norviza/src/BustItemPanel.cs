/*
 * Fills one row of an item purchase list from a BustItemInfo and mirrors the row's checked state
 * into its background sprite, the info object, PlayerPrefs and the UI manager's play-item data.
 * setData must run before any click or check change, because both handlers read the stored info.
 * Each row shows either a checkbox or a buy button, chosen by the button type.
 */
using UnityEngine;

public class BustItemPanel : MonoBehaviour {
	public UISprite 		bg;
	public UISprite 		icon;
	public UILabel 			itemName;
	public UILabel 			discript;
	public UISprite			cashTypeIcon;
	public UILabel 			cashLabel;
	public UICheckbox 		checkBox;
	public UIButton			button;
	public UILabel 			itemN;
	private BustItemInfo	itemInfo;

	public void setIndex(int idx){
	
	}

	public void setData(object Obj){
		itemInfo = (BustItemInfo)Obj;
		icon.spriteName 			= getIconSpriteName(itemInfo.iconKind);
		discript.text 				= itemInfo.discript; 
		itemName.text 				= itemInfo.itemName;
        cashTypeIcon.spriteName     = getCashIconSpriteName(itemInfo.costType);
        cashTypeIcon.transform.localScale = new Vector3(30, 30, 1);
        cashLabel.text              = System.String.Format("{0:n0}", itemInfo.cost);     
		itemN.text		    = string.Empty;
		checkBox.isChecked			= false;
		checkBox.onStateChange   	= isChecked;
		// Owned items are forced checked and their checkbox disabled so they cannot be unchecked;
		// isChecked(true) is called directly to apply the checked styling and saving.
		if(itemInfo.itemN > 0 ) {
			itemN.text				= System.String.Format("{0:n0}", itemInfo.itemN);
			checkBox.isChecked		= true;
			checkBox.enabled		= false;
			isChecked(true);
		} else {
			if(itemInfo.ischecked) {
				checkBox.isChecked		= true;
				isChecked(true);
			}
		}
		
		if(itemInfo.btnType == BustItemInfo.TYPE.BUYBTN) {
			checkBox.gameObject.SetActive(false);
			button.gameObject.SetActive(true);
		} else {
			checkBox.gameObject.SetActive(true);
			button.gameObject.SetActive(false);
		}
		// Assigning with = rather than += keeps a single click handler when setData runs again on
		// a reused row.
		UIEventListener.Get(button.gameObject).onClick = new UIEventListener.VoidDelegate(btnClick);
	}

	private void btnClick(GameObject go) {
		// Only SOMMON and PETSLOT send a purchase, with ids 4 and 5 and a count of 1; other kinds
		// do nothing on click.
		switch(itemInfo.iconKind) {
		case BustItemInfo.ICON.SOMMON:
			NetworkManager.GetInstance ().SendBuyItem(4, 1);
			
			break;
		case BustItemInfo.ICON.PETSLOT:
			NetworkManager.GetInstance ().SendBuyItem(5, 1);

			break;
		}
	}

	public void setLoad() {

	}

	void isChecked(bool tf){
		if(tf) {
			bg.spriteName = "bg_buyitem_list02";
		} else {
			bg.spriteName = "bg_buyitem_list01";
		}
		itemInfo.ischecked				= tf;
		int idx = 0;
		if(tf) {
			idx = 1;
		}
		// The checked flag is saved under the item's display name as the key: 1 for checked, 0 for
		// unchecked.
		PlayerPrefs.SetInt(itemInfo.itemName, idx);
		UIManager.GetInstance().setPlayItemData();
	}

    string getIconSpriteName(BustItemInfo.ICON name)
    {
        switch (name)
        {
            case BustItemInfo.ICON.STARTDASH:    return "item_1";
            case BustItemInfo.ICON.SHILD:        return "item_3";
            case BustItemInfo.ICON.RELAY:        return "item_4";
            case BustItemInfo.ICON.LASTDASH:     return "item_2";
            case BustItemInfo.ICON.SOMMON:       return "item_5";
			case BustItemInfo.ICON.PETSLOT: return "item_6";
            default: return string.Empty;
        }
    }

    string getCashIconSpriteName(BustItemInfo.COST_TYPE name)
    {
        switch (name)
        {
            case BustItemInfo.COST_TYPE.GOLD: return "gold";
            case BustItemInfo.COST_TYPE.RUBY: return "ruby";
            // Unknown cost types fall back to the gold icon.
            default: return "gold";
        }
    }
}
