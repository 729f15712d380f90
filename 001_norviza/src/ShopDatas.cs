/*
 * Holds the shop's price tables as a scene singleton. Init fills the item, shoes, money and gold
 * menus and three character prices with built-in defaults, then calls UpdateFromServerData, which
 * overwrites or rebuilds them from the lists on lormevex.Shop. That same update fills the per-code
 * dictionaries for characters, vehicles and evolved vehicles, which the Get methods read back;
 * most of those return null or 0 for an unknown code. Level-up cost is found by mapping a
 * character or vehicle code through lormevex.Shop.levelupPriceLink to a price list indexed by
 * current level.
 */
using UnityEngine;
using System.Collections.Generic;


public class ShopDatas : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake; GetInstance returns null until some Awake has run.
    /// </summary>
    private static ShopDatas _instance;
	
	public ShopItemData[] shopItems;
	public ShopItemData[] shoesPriceMenu;
	public ShopItemData[] moneyPriceMenu;
	public ShopItemData[] goldPriceMenu;
	
	public Xint characterPrice0;
	public Xint characterPrice1;
	public Xint characterPrice2;

	/// <summary>
	/// Keyed by character code and filled only by UpdateFromServerData, which always adds CHAR1;
	/// characterPricesDC keeps each entry's op value under the same key.
	/// </summary>
	public Dictionary<string, lormevex.ItemPrice> characterPrices = new Dictionary<string, lormevex.ItemPrice>();
	public Dictionary<string, int> characterPricesDC = new Dictionary<string, int>();

	public Xint petPrice;
	public List<string> petList;
	
	public Xint petSlotPrice;
	public Xint petCombineBPrice;
	public Xint petCombineCPrice;
	public Xint petCombineDPrice;

	public Dictionary<string, lormevex.ItemPrice> vehiclePrices = new Dictionary<string, lormevex.ItemPrice>();
	public Dictionary<string, int> vehiclePricesDC = new Dictionary<string, int>();
	/// <summary>
	/// Gold price per evolved vehicle code, with that entry's op value kept under the same key in
	/// vehicleEv1PricesDC.
	/// </summary>
	public Dictionary<string, int> vehicleEv1Prices = new Dictionary<string, int>();
	public Dictionary<string, int> vehicleEv1PricesDC = new Dictionary<string, int>();
	

	public static ShopDatas GetInstance() { 
		return _instance; 
	} 

	void Awake() { 
		if (_instance == null) { 
            _instance = this; 
		} else { 
			// Destroy(this) removes only this component, so a later copy's GameObject stays in the
			// scene while the first instance stays registered.
			Destroy(this);
		} 
	}

	public void Init()
	{
		// Guests skip all setup, so the menus stay as assigned in the Inspector and petList is not
		// created here; UpdateFromServerData clears petList, so it needs a non-guest Init first.
		if(NetworkManager.isGuest)
			return;

		shopItems		= new ShopItemData[8];
		
		// Eight entries are made; UpdateFromServerData writes server entry i into shopItems[i], so
		// the server item list must not be longer than this array.
		for(int index = 0 ; index < shopItems.Length ;  index++)
			shopItems[index] = new ShopItemData();

		petPrice		= 5000;
		petList = new List<string> ();
		petSlotPrice	= 30;
		
		
		shopItems[0].name		= TextDatas.ITEM_NAME_0;
		shopItems[0].info		= TextDatas.ITEM_INFO_0;
		shopItems[0].cost_money = 500;
		
		shopItems[1].name		= TextDatas.ITEM_NAME_1;
		shopItems[1].info       = TextDatas.ITEM_INFO_1;
		shopItems[1].cost_money = 2500;
		
		shopItems[2].name		= TextDatas.ITEM_NAME_2;
		shopItems[2].info		= TextDatas.ITEM_INFO_2;
		shopItems[2].cost_money = 1000;
		
		shopItems[3].name		= TextDatas.ITEM_NAME_3;
		shopItems[3].info		= TextDatas.ITEM_INFO_3;
		shopItems[3].cost_money = 2000;
		
		shopItems[4].name		= TextDatas.ITEM_NAME_4;
		shopItems[4].info		= TextDatas.ITEM_INFO_4;
		// This 4000 is replaced by the server pet price in UpdateFromServerData, just as slot 5's
		// gold cost is set from the pet slot price there.
		shopItems[4].cost_money = 4000;
		
		shopItems[5].name		= TextDatas.ITEM_NAME_5;
		shopItems[5].info		= TextDatas.ITEM_INFO_5;
		shopItems[5].cost_money = 0;
		
		shopItems[6].name		= TextDatas.ITEM_NAME_6;
		shopItems[6].info		= TextDatas.ITEM_INFO_6;
		shopItems[6].cost_money = 0;
		
		shopItems[7].name		= TextDatas.ITEM_NAME_7;
		shopItems[7].info		= TextDatas.ITEM_INFO_7;
		shopItems[7].cost_money = 0;

		
		// Defaults only: if the server life price list has a different count, UpdateFromServerData
		// discards this array and builds one of that size.
		shoesPriceMenu			= new ShopItemData[6];

		shoesPriceMenu[0]			= new ShopItemData();
		shoesPriceMenu[0].cost_gold	= 5;
		shoesPriceMenu[0].quentity	= 5;

		shoesPriceMenu[1]			= new ShopItemData();
		shoesPriceMenu[1].cost_gold	= 10;
		shoesPriceMenu[1].quentity	= 12;

		shoesPriceMenu[2]			= new ShopItemData();
		shoesPriceMenu[2].cost_gold	= 20;
		shoesPriceMenu[2].quentity	= 25;

		shoesPriceMenu[3]			= new ShopItemData();
		shoesPriceMenu[3].cost_gold	= 30;
		shoesPriceMenu[3].quentity	= 40;

		shoesPriceMenu[4]			= new ShopItemData();
		shoesPriceMenu[4].cost_gold	= 50;
		shoesPriceMenu[4].quentity	= 70;

		shoesPriceMenu[5]			= new ShopItemData();
		shoesPriceMenu[5].cost_gold	= 100;
		shoesPriceMenu[5].quentity	= 150;

		
		moneyPriceMenu			= new ShopItemData[6];

		moneyPriceMenu[0]				= new ShopItemData();
		moneyPriceMenu[0].cost_gold		= 5;
		moneyPriceMenu[0].quentity		= 2000;

		moneyPriceMenu[1]				= new ShopItemData();
		moneyPriceMenu[1].cost_gold		= 10;
		moneyPriceMenu[1].quentity		= 5000;
		
		moneyPriceMenu[2]				= new ShopItemData();
		moneyPriceMenu[2].cost_gold		= 50;
		moneyPriceMenu[2].quentity		= 24000;
		
		moneyPriceMenu[3]				= new ShopItemData();
		moneyPriceMenu[3].cost_gold		= 100;
		moneyPriceMenu[3].quentity		= 52000;
		
		moneyPriceMenu[4]				= new ShopItemData();
		moneyPriceMenu[4].cost_gold		= 300;
		moneyPriceMenu[4].quentity		= 160000;
		
		moneyPriceMenu[5]				= new ShopItemData();
		moneyPriceMenu[5].cost_gold		= 500;
		moneyPriceMenu[5].quentity		= 300000;
		

		// Here cost_gold holds the default price and quentity the gold amount; the server update
		// instead zeroes both costs and carries the price in cash.
		goldPriceMenu			= new ShopItemData[6];
		
		goldPriceMenu[0]		    = new ShopItemData();
		goldPriceMenu[0].cost_gold	= 1100;
		goldPriceMenu[0].quentity	= 10;
		
		goldPriceMenu[1]		    = new ShopItemData();
		goldPriceMenu[1].cost_gold	= 5500;
		goldPriceMenu[1].quentity	= 55;
		
		goldPriceMenu[2]		    = new ShopItemData();
		goldPriceMenu[2].cost_gold	= 11000;
		goldPriceMenu[2].quentity	= 120;
		
		goldPriceMenu[3]		    = new ShopItemData();
		goldPriceMenu[3].cost_gold	= 29700;
		goldPriceMenu[3].quentity	= 360;
		
		goldPriceMenu[4]		    = new ShopItemData();
		goldPriceMenu[4].cost_gold	= 49500;
		goldPriceMenu[4].quentity	= 675;

		goldPriceMenu[5]		    = new ShopItemData();
		goldPriceMenu[5].cost_gold	= 49500;
		goldPriceMenu[5].quentity	= 675;
		

		characterPrice0				= 15000;
		characterPrice1				= 30000;
		characterPrice2				= 35000;

		// Runs last so server values override the defaults set above.
		UpdateFromServerData ();
	}

	public void UpdateFromServerData() {
		List<lormevex.ItemPrice> shoplist = lormevex.Shop.itemPriceList;


		// Matches by position: server entry i updates id and both costs of shopItems[i], while
		// name and info keep their Init values.
		for (int i = 0; i < shoplist.Count ; i++) {
			shopItems[i].id = shoplist[i].name;
			shopItems[i].cost_gold = shoplist[i].gold;
			shopItems[i].cost_money = shoplist[i].money;
		}
				
		List<lormevex.ItemPrice> shoeslist = lormevex.Shop.lifePriceList;
		// When counts differ the array is replaced with fresh objects, e.g. 6 defaults and 4
		// server entries give a 4-entry array; when they match, the existing objects are updated
		// in place, so references to them see the new values.
		if(shoesPriceMenu.Length != shoeslist.Count) {
			shoesPriceMenu = new ShopItemData[shoeslist.Count];
			for (int i = 0; i < shoeslist.Count ; i++) {
				shoesPriceMenu[i] = new ShopItemData();
				shoesPriceMenu[i].id = shoeslist[i].name;
				shoesPriceMenu[i].info = shoeslist[i].dc;
				shoesPriceMenu[i].cost_money = shoeslist[i].money;
				shoesPriceMenu[i].cost_gold= shoeslist[i].gold;
				shoesPriceMenu[i].quentity = shoeslist[i].amount;
				shoesPriceMenu[i].gift = shoeslist[i].gift;
			}
		}
		else {
			for (int i = 0; i < shoeslist.Count ; i++) {
				shoesPriceMenu[i].id = shoeslist[i].name;
				shoesPriceMenu[i].info = shoeslist[i].dc;
				shoesPriceMenu[i].cost_money = shoeslist[i].money;
				shoesPriceMenu[i].cost_gold= shoeslist[i].gold;
				shoesPriceMenu[i].quentity = shoeslist[i].amount;
				shoesPriceMenu[i].dc = shoeslist[i].dc;
				shoesPriceMenu[i].gift = shoeslist[i].gift;
			}
		}
		
		List<lormevex.ItemPrice> moneylist = lormevex.Shop.moneyPriceList;
		if(moneyPriceMenu.Length != moneylist.Count) {
			 moneyPriceMenu = new ShopItemData[moneylist.Count];
			for (int i = 0; i < moneylist.Count ; i++) {
				moneyPriceMenu[i] = new ShopItemData();
				moneyPriceMenu[i].id = moneylist[i].name;
				moneyPriceMenu[i].info = moneylist[i].dc;
				moneyPriceMenu[i].cost_money = moneylist[i].money;
				moneyPriceMenu[i].cost_gold = moneylist[i].gold;
				moneyPriceMenu[i].quentity = moneylist[i].amount;
				moneyPriceMenu[i].dc = moneylist[i].dc;
				moneyPriceMenu[i].gift = moneylist[i].gift;
			}
		}
		else {
			for (int i = 0; i < moneylist.Count ; i++) {
				moneyPriceMenu[i].id = moneylist[i].name;
				moneyPriceMenu[i].info = moneylist[i].dc;
				moneyPriceMenu[i].cost_money = moneylist[i].money;
				moneyPriceMenu[i].cost_gold = moneylist[i].gold;
				moneyPriceMenu[i].quentity = moneylist[i].amount;
				moneyPriceMenu[i].dc = moneylist[i].dc;
				moneyPriceMenu[i].gift = moneylist[i].gift;
			}
		}
		
		List<lormevex.ItemPrice> goldlist = lormevex.Shop.goldPriceList;
		// quentity takes the server gold amount, both cost fields are zeroed, and the price
		// travels as the string cash; bonus comes from the field named bunus.
		if(goldPriceMenu.Length != goldlist.Count) {
			goldPriceMenu = new ShopItemData[goldlist.Count];
			for (int i = 0; i < goldlist.Count ; i++) {
				goldPriceMenu[i] = new ShopItemData();
				goldPriceMenu[i].id = goldlist[i].name;
				goldPriceMenu[i].info = goldlist[i].dc;
				goldPriceMenu[i].cost_money = 0;
				goldPriceMenu[i].cost_gold = 0;
				goldPriceMenu[i].cash = goldlist[i].cash;
				goldPriceMenu[i].quentity = goldlist[i].gold;
				goldPriceMenu[i].dc = goldlist[i].dc;
				goldPriceMenu[i].gift = goldlist[i].gift;
				goldPriceMenu[i].bonus = goldlist[i].bunus;
			}
		}
		else {
			for (int i = 0; i < goldlist.Count ; i++) {
				goldPriceMenu[i].id = goldlist[i].name;
				goldPriceMenu[i].info = goldlist[i].dc;
				goldPriceMenu[i].cost_money = 0;
				goldPriceMenu[i].cost_gold = 0;
				goldPriceMenu[i].cash = goldlist[i].cash;
				goldPriceMenu[i].quentity = goldlist[i].gold;
				goldPriceMenu[i].dc = goldlist[i].dc;
				goldPriceMenu[i].gift = goldlist[i].gift;
				goldPriceMenu[i].bonus = goldlist[i].bunus;
			}
		}

		// CHAR1 is reset on each update to a blank ItemPrice with op 0; if the server list also
		// has CHAR1, the loop below replaces it. Each key is added to both dictionaries at once,
		// so their key sets stay in step.
		if (!characterPrices.ContainsKey("CHAR1")){
			characterPrices.Add("CHAR1", new lormevex.ItemPrice());
			characterPricesDC.Add("CHAR1", 0);}
		else{
			characterPrices["CHAR1"] = new lormevex.ItemPrice();
			characterPricesDC["CHAR1"] = 0;}
		// Add-or-replace per code; codes missing from the latest server list are never removed and
		// keep their last prices.
		foreach(string name in lormevex.Shop.characterPriceList.Keys){
			if (!characterPrices.ContainsKey(name)){
				characterPrices.Add(name, lormevex.Shop.characterPriceList[name]);
				characterPricesDC.Add(name, lormevex.Shop.characterPriceList[name].op);}
			else{
				characterPrices[name] = lormevex.Shop.characterPriceList[name];
				characterPricesDC[name] = lormevex.Shop.characterPriceList[name].op;}
		}

		// The pet price also becomes shopItems[4]'s money cost, and below the slot price becomes
		// shopItems[5]'s gold cost, replacing the Init defaults.
		petPrice = (Xint)lormevex.Shop.petPrice;
		shopItems [4].cost_money = petPrice;
		// Cleared and refilled so repeated updates don't pile up names.
		petList.Clear ();
		for(int index = 0; index < lormevex.Shop.petList.Length; index++)
				petList.Add(lormevex.Shop.petList[index]);
		petCombineBPrice = (Xint)lormevex.Shop.combinePriceB;
		petCombineCPrice = (Xint)lormevex.Shop.combinePriceC;
		petCombineDPrice = (Xint)lormevex.Shop.combinePriceD;
		petSlotPrice = (Xint)lormevex.Shop.petSlotPrice;
		shopItems [5].cost_gold = petSlotPrice;

		foreach(string name in lormevex.Shop.ridePriceList.Keys){
			if (!vehiclePrices.ContainsKey(name)){
				vehiclePrices.Add(name, lormevex.Shop.ridePriceList[name]);
				vehiclePricesDC.Add(name, lormevex.Shop.ridePriceList[name].op);}
			else{
				vehiclePrices[name] = lormevex.Shop.ridePriceList[name];
				vehiclePricesDC[name] = lormevex.Shop.ridePriceList[name].op;}
		}
		// Stores only the gold field of each evolved vehicle price, with its op in the matching DC
		// dictionary.
		foreach(string name in lormevex.Shop.rideEvPriceList1.Keys){
			int tmpValue;
			if (!vehicleEv1Prices.TryGetValue(name, out tmpValue)){
				vehicleEv1Prices.Add(name, lormevex.Shop.rideEvPriceList1[name].gold);
				vehicleEv1PricesDC.Add(name, lormevex.Shop.rideEvPriceList1[name].op);}
			else{
				vehicleEv1Prices[name] = lormevex.Shop.rideEvPriceList1[name].gold;
				vehicleEv1PricesDC[name] = lormevex.Shop.rideEvPriceList1[name].op;}
		}
		
	}


	/// <summary>
	/// Returns null for an unknown code; known codes are the server character list plus CHAR1.
	/// </summary>
	public lormevex.ItemPrice GetCharacterPrice(string code_p)
	{
		if(!characterPrices.ContainsKey(code_p))
			return null;

		return characterPrices [code_p];
	}

	public int GetCharacterPriceOP(string code_p)
	{
		if(!characterPricesDC.ContainsKey(code_p))
			return 0;
		
		return characterPricesDC [code_p];
	}

	public lormevex.ItemPrice GetVehiclePrice(string code_p)
	{
		// Unlike the other getters this indexes directly, so an unknown code throws
		// KeyNotFoundException.
		return vehiclePrices [code_p];
	}
	
	public int GetVehiclePriceOP(string code_p)
	{
		if(!vehiclePricesDC.ContainsKey(code_p))
			return 0;
		
		return vehiclePricesDC [code_p];
	}

	public int GetVehicleEv1Price(string code_p)
	{
		// 0 is also the answer for an unknown code, so a missing entry and a zero price look the
		// same to the caller.
		if(!vehicleEv1Prices.ContainsKey(code_p))
			return 0;

		return vehicleEv1Prices [code_p];
	}

	public int GetVehicleEv1PriceOP(string code_p)
	{
		if(!vehicleEv1PricesDC.ContainsKey(code_p))
			return 0;
		
		return vehicleEv1PricesDC [code_p];
	}

	public int GetLevelUpPriceInNowCharType()
	{
		PlayerInfo pInfo = PlayerInfo.GetInstance ();
		// A non-empty vehicle selects the vehicle's level and evolution level; otherwise the
		// character type and level are used with evolution 0, so the plain code is looked up.
		if (pInfo.vehicle!=string.Empty)
						return GetLevelUpPrice (pInfo.vehicle, pInfo.GetVehicleLevel (), pInfo.GetEvolutionVehicleLevel ());
		else
						return GetLevelUpPrice (pInfo.type, pInfo.GetCharacterLevel(), 0);
	}

	public int GetLevelUpPrice(string code, int nowLevel, int evolutionLevel)
	{
		string codeName;
		string outValue;
		int returnResult = 0;
		// Evolution 0 uses the code as is; otherwise the suffix is appended, e.g. code X at
		// evolution 2 becomes X_EV2.
		if (evolutionLevel == 0) {
			codeName = code; }
		else {
			codeName = code + "_EV" + evolutionLevel.ToString ();}
		// Two lookups: the code maps to a price list name, and that name to a list indexed by
		// current level. A missing key, or a level at or past the list end (level 5 on a 5-entry
		// list), leaves the result at 0.
		if(lormevex.Shop.levelupPriceLink.TryGetValue(codeName, out outValue)){
			List<lormevex.ItemPrice> priceArray;	
			if(lormevex.Shop.levelupPriceList.TryGetValue(outValue, out priceArray)){
				if (priceArray.Count > nowLevel){
					returnResult = priceArray[nowLevel].money;}}}
		return returnResult;
	}

}//class

/// <summary>
/// One menu row; its fields mean different things per menu, e.g. quentity is the shoe count, money
/// amount or gold amount, and info receives the server dc string.
/// </summary>
public class ShopItemData
{
    public string id;
    public string name;
    public string info;
	public int cost_money;
	public int cost_gold;
    public int quentity;//money를 quentity로 시용하는 곳이 있었다.
    public string cash;
    public string dc;
    public string gift;
	/// <summary>
	/// Only bonus starts as an empty string; the other strings are null until set.
	/// </summary>
	public string bonus = string.Empty;
}//ShopItemData
