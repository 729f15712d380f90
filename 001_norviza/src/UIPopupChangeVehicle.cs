/*
 * Shows the player's rideable vehicles four at a time, with paging, a gold balance and a "get off"
 * button. Open resets the page and calls RefreshMyVehicle. RefreshMyVehicle keeps only the enabled
 * rides that appear in VEHICLE_TYPES, fills the four slot codes for the current page, and hands
 * each code to its VehicleSlot. It then slides the slots right so that a short page stays centred.
 * The slide is measured from the layout positions captured once on the first Start or Open.
 */
using System.Collections.Generic;
using UnityEngine;
using lormevex;

public class UIPopupChangeVehicle : UIPopupBase
{
	public UIButton btnBuyGold;
	public UIButton btnGetOff;
	public UISprite pnlSelect;
	public UILabel lblMyGold;
	public UILabel lblIntroduce;
	public VehicleSlot[] vehicleSlots;
	public UIButton btnPrev;
	public UIButton btnNext;


	private string _selectVehicleType;
	private List<string> _list;
	/// <summary>
	/// Index into _list of the vehicle shown in the first slot; paging moves it in steps of
	/// _slotNum.
	/// </summary>
	private int _startIndex;


	/// <summary>
	/// One code per visible slot for the current page; an empty string marks a slot with no
	/// vehicle.
	/// </summary>
	private string[] vehicleCodes = new string[4] {
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty
	};
	private int _slotNum = 4;
	/// <summary>
	/// Upper bound for _startIndex in OnBtnNextPage, so forward paging can reach a start index of 4
	/// but no further.
	/// </summary>
	private int _maxIndex = 4;

	/// <summary>
	/// Slot layout positions. Every refresh offsets from these rather than from the slots' current
	/// positions, so repeated refreshes do not add up their shifts.
	/// </summary>
	private Vector3[] orgPosition = new Vector3[4];
	private bool checkPosition;

	private string[] VEHICLE_TYPES = new string[] {"RIDE1", "RIDE3", "RIDE2", "RIDE4", "RIDE5" };

	private void Start()
	{
		// Removing the handler before adding it keeps exactly one subscription if this
		// registration runs more than once.
		UIEventListener.Get(btnBuyGold.gameObject).onClick -= OnBtnBuyGold;
		UIEventListener.Get(btnBuyGold.gameObject).onClick += OnBtnBuyGold;
		
		UIEventListener.Get(btnGetOff.gameObject).onClick -= OnBtnGetOff;
		UIEventListener.Get(btnGetOff.gameObject).onClick += OnBtnGetOff;
		
		UIEventListener.Get(btnPrev.gameObject).onClick -= OnBtnPrevPage;
		UIEventListener.Get(btnPrev.gameObject).onClick += OnBtnPrevPage;
		
		UIEventListener.Get(btnNext.gameObject).onClick -= OnBtnNextPage;
		UIEventListener.Get(btnNext.gameObject).onClick += OnBtnNextPage;


		// Start and Open both capture the positions, whichever runs first. The flag stops a later
		// capture from recording positions that a refresh has already shifted.
		if(checkPosition == false)
		{
			for (int i = 0; i < 4; i++) {
				orgPosition [i] = vehicleSlots [i].transform.localPosition;
			}
			checkPosition = true;
		}
	}
	
	private bool checkContainArray(string s)
	{
		foreach(string key in VEHICLE_TYPES)
		{
			if(s == key)
				return true;
		}
		
		return false;
	}
	
	public void Open()
	{
		UIManager.GetInstance().CloseAllPopups();
		
		if(checkPosition == false)
		{
			for (int i = 0; i < 4; i++) {
				orgPosition [i] = vehicleSlots [i].transform.localPosition;
			}
			checkPosition = true;
		}
		
		base.Open();

		base.gameObject.SetActiveRecursively(true);

		vehicleCodes[0] = null;
		vehicleCodes[1] = null;
		vehicleCodes[2] = null;
		vehicleCodes[3] = null;
		_startIndex = 0;
		
		if(SystemData.isAbleCombinePet)
		{
			lblIntroduce.text = TextDatas.POPUP_EVOLUTION_INTRODUCE;
		}
		else
		{
			lblIntroduce.text = string.Empty;
		}

		lblMyGold.text = UIManager.GetCommaScore((int)PlayerInfo.GetInstance().gold);
		RefreshMyVehicle();
		_selectVehicleType = PlayerInfo.GetInstance().vehicle;
	}
	
	public string unlockingCode;
	
	/// <summary>
	/// Passes the pending purchase code once and then clears it, so the unlock animation plays on
	/// only the first refresh after a purchase.
	/// </summary>
	public void RefreshMyVehicle()
	{
		RefreshMyVehicle(unlockingCode);
		unlockingCode = null;
	}


	public void RefreshMyVehicle(string unlockAnimationCode_p)
	{
		_list = new List<string>();
		
		// Keeps the order of SystemData.enableRideList but drops any code that is not in
		// VEHICLE_TYPES.
		foreach(string vehicleCode in SystemData.enableRideList) {
			if(checkContainArray(vehicleCode))
				_list.Add(vehicleCode);
		}

		
		if(_startIndex == 0) {
			btnPrev.isEnabled = false;
			btnPrev.gameObject.SetActiveRecursively(false);
		} else {
			btnPrev.isEnabled = true;
			btnPrev.gameObject.SetActiveRecursively(true);
		}
		
		// Next hides once this page reaches the end of the list. With 5 vehicles, a start of 0
		// gives 4 < 5, so Next shows; a start of 4 gives 8 >= 5, so it hides.
		if(_startIndex + 4 >= _list.Count) {
			btnNext.isEnabled = false;
			btnNext.gameObject.SetActiveRecursively(false);
		} else {
			btnNext.isEnabled = true;
			btnNext.gameObject.SetActiveRecursively(true);
		}
		
		
		int count = 0;
		
		
		for(int i = _startIndex, j = 0; i < _startIndex + 4; i++, j++) {
			if(i >= _list.Count) {
				vehicleCodes[j] = string.Empty;
			} else {
				vehicleCodes[j] = _list[i];
				count++;
			}
		}
		
		
		// The page is shifted right by 110 for each empty slot. With 2 vehicles on the page, count
		// is 2 and every slot moves by 220.
		float movePosition = (4 - count) * 110;
		
		for (int i = 0; i < vehicleSlots.Length; i++) {

			// A slot holding the code that was just bought gets the animated unlock; other filled
			// slots are set normally and empty ones are deactivated.
			if(string.IsNullOrEmpty(unlockAnimationCode_p) == false && unlockAnimationCode_p == vehicleCodes[i]) {
				vehicleSlots[i].SetData(vehicleCodes[i], true);
			} else if(string.IsNullOrEmpty(vehicleCodes[i]) == false) {
				vehicleSlots[i].SetData(vehicleCodes[i], false);
			} else {
				vehicleSlots[i].gameObject.SetActiveRecursively(false);
			}

			vehicleSlots[i].transform.localPosition = orgPosition[i] + new Vector3(movePosition,0,0);
		}
	}
	
	public void RefreshMyMoneyAndGold()
	{
		lblMyGold.text = UIManager.GetCommaScore((int)PlayerInfo.GetInstance().gold);
	}
	
	
	private void OnBtnBuyGold(GameObject go)
	{
		UISystemPopup.OpenPopupShopGold();
	}
	
	
	public void OnBuyVehicle(string code_p)
	{
		// Remembered so that the next parameterless RefreshMyVehicle animates this vehicle's
		// unlock.
		unlockingCode = code_p;
		NetworkManager.GetInstance().SendBuyVehicle(code_p);
	}

	public void RefreshSelect()
	{
		for (int i = 0; i < vehicleSlots.Length; i++) {
			vehicleSlots[i].RefreshSelect();
		}
	}
	
	private void OnBtnPrevPage(GameObject go)
	{
		if(_startIndex - _slotNum >= 0) {
			_startIndex -= _slotNum;
			RefreshMyVehicle();
		}
	}
	
	private void OnBtnNextPage(GameObject go)
	{
		if(_startIndex + _slotNum <= _maxIndex) {
			_startIndex += _slotNum;
			RefreshMyVehicle();
		}
	}
	
	private void OnBtnGetOff(GameObject go)
	{
		// Clears the selection locally and in PlayerInfo, saves it, then refreshes the slots, the
		// main menu and the shop level display.
		_selectVehicleType = string.Empty;
		PlayerInfo.GetInstance().SelectVehicleNone();
		RefreshSelect();
		PlayerInfo.GetInstance().SaveLocalDatas();
		UIManager.GetInstance().RefreshMainMenu();
		UIManager.GetInstance().uiShopPanel.RefreshMyLevel();
	}
}
