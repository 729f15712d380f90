/*
 * Runs a pet popup as a small mode machine with four states: the full shop pet list, the combine
 * panel, and two filtered picker lists for the combine target and material. Each button handler
 * sets `mode`, usually also sets `isChangedMode`, and then calls RefreshMyPets. RefreshMyPets
 * rebuilds `petList` and resets paging only when that flag is set, and then lays out a pool of 15
 * slots. OpenDetail fills `popupDetail` for one pet. For a newly gained pet it first plays a
 * summon or combine effect, and EndSummon runs 3 seconds later; EndSummon clears the combine
 * choices and redraws the list on that pet's page. Update redraws the detail countdown and every
 * active slot each frame. Open has to run before any refresh, because it creates `petList`.
 */
using UnityEngine;
using System.Collections.Generic;
using lormevex;

public class UIPopupChangePet : UIPopupBase {

    //BUTTON	
    public UIButton btnBuyGold;     //구입개체 타입: gold/money
    public UIButton btnBuyPet;      //구입개체 개체별
    public UIButton btnPrevPage;     //이전 페이지 
    public UIButton btnNextPage;     //다음 페이지
    public UIButton btnPetCancel;   //펫 사용 설정 해지 버튼
    public UIButton btnCombineStart; // 조합시작 버튼
    public UIButton btnBuyCombine;   // 조합 버튼
    public UIButton btnCloseCombine; // 조합 닫기 버튼
    public UIButton btnCloseCombineList; // 조합 리스트 닫기 버튼
    public UIButton btnSelectCombinePetTarget; // 조합 타겟 펫 선택 버튼
    public UIButton btnSelectCombinePetMaterial; // 조합 재료 펫 선택 버튼

    //LABEL
    public UILabel lblMyMoney;      //금전
    public UILabel lblNeedMoney;    //비용(구입가격)
    public UILabel lblPleaseSelect;  // 베이비펫 조합 상단의 펫 선택안내
    public UILabel lblCombineMoney;  // 조합 비용 
    public UILabel lblCombineSuccessInfo;  // 조합 비율 표시


    //RESOURCE	
    public UISprite pnlTitle;

    /// <summary>
    /// Stays active in every list mode, while pnlList2 is shown only in MODE_LIST, so the picker
    /// lists reuse the same slot area.
    /// </summary>
    public UIPanel pnlList; // 불변인 리스트 
    public UIPanel pnlList2; // 변해야하는 리스트 
    public UIPanel pnlCombine;  //펫조합 모드 
    public UIPanel pnlCombineList; //펫조합 리스트 모드

    public GameObject popupDetail;

    public PetSlot slotPrefab;
    private PetSlot[] slots;
    public GameObject slotField;

    /// <summary>
    /// Holds one of the four MODE_ constants, compared by string equality. Any other value makes
    /// RefreshMyPets do nothing.
    /// </summary>
    public string mode; // MODE_LIST , MODE_COMBINE , MODE_COMBINE_LIST1 , MODE_COMBINE_LIST2
    public string combineListType; //combinePetCodeTarget or combinePetCodeMaterial
    /// <summary>
    /// Set by the MODE_COMBINE branch of RefreshMyPets from the target's class, and checked against
    /// the player's money in OnBtnCombineBuy.
    /// </summary>
    public int combinePrice; //조합 가격
    /// <summary>
    /// Null or empty means no target is chosen. In the shown code, both codes are only cleared, by
    /// OnBtnCombineClose and by EndSummon.
    /// </summary>
    public string combinePetCodeTarget; // 조합 타겟 펫 코드
    public string combinePetCodeMaterial; // 조합 재료 펫 코드	
    public PetSlot combinePetSlotTarget; // 조합 타겟 펫 슬롯
    public PetSlot combinePetSlotMaterial; // 조합 재료 펫 슬롯

    public UISprite combinePetSlotClassTarget; // 조합 타겟 펫 등급
    public UISprite combinePetSlotClassMaterial; // 조합 재료 펫 슬롯등급
    public GameObject pnlCombinePetSlotTarget; // 조합 타겟 펫 슬롯
    public GameObject pnlCombinePetSlotMaterial; // 조합 재료 펫 슬롯

    public const string MODE_LIST = "MODE_LIST";  
    public const string MODE_COMBINE = "MODE_COMBINE";  
    public const string MODE_COMBINE_LIST1 = "MODE_COMBINE_LIST1";
    public const string MODE_COMBINE_LIST2 = "MODE_COMBINE_LIST2";
    

    /// <summary>
    /// Gates the rebuild of petList and the page reset in RefreshMyPets. Open and every mode switch
    /// set it, and the rebuild clears it. Page buttons leave it false, so they keep the list and
    /// the page they just chose.
    /// </summary>
    private bool isChangedMode = false; // 모드가 변할때 true 가 된다.

    /// <summary>
    /// Zero-based page index, with 15 slots per page. _page_max is the last valid index, so both
    /// are 0 for a single page.
    /// </summary>
    private int _page;
    private int _page_max;
    /// <summary>
    /// Codes shown in the current list mode, kept in the order of ShopDatas petList.
    /// </summary>
    private List<string> petList;
    private string _combineClass;


    /// <summary>
    /// Removing each handler before adding it keeps it subscribed once, so one click never fires a
    /// handler twice.
    /// </summary>
    private void Start() {
        UIEventListener.Get(btnBuyGold.gameObject).onClick -= OnBtnBuyMoney;
        UIEventListener.Get(btnBuyGold.gameObject).onClick += OnBtnBuyMoney;

        UIEventListener.Get(btnBuyPet.gameObject).onClick -= OnBtnBuyPet;
        UIEventListener.Get(btnBuyPet.gameObject).onClick += OnBtnBuyPet;

        UIEventListener.Get(btnPrevPage.gameObject).onClick -= OnBtnPrevPage;
        UIEventListener.Get(btnPrevPage.gameObject).onClick += OnBtnPrevPage;

        UIEventListener.Get(btnNextPage.gameObject).onClick -= OnBtnNextPage;
        UIEventListener.Get(btnNextPage.gameObject).onClick += OnBtnNextPage;

        UIEventListener.Get(btnPetCancel.gameObject).onClick -= OnBtnPetCancel;
        UIEventListener.Get(btnPetCancel.gameObject).onClick += OnBtnPetCancel;

        UIEventListener.Get(btnCombineStart.gameObject).onClick -= OnBtnCombineStart;
        UIEventListener.Get(btnCombineStart.gameObject).onClick += OnBtnCombineStart;

        UIEventListener.Get(btnBuyCombine.gameObject).onClick -= OnBtnCombineBuy;
        UIEventListener.Get(btnBuyCombine.gameObject).onClick += OnBtnCombineBuy;

        UIEventListener.Get(btnCloseCombine.gameObject).onClick -= OnBtnCombineClose;
        UIEventListener.Get(btnCloseCombine.gameObject).onClick += OnBtnCombineClose;
        
		UIEventListener.Get(btnCloseCombineList.gameObject).onClick -= OnBtnCombineListClose;
        UIEventListener.Get(btnCloseCombineList.gameObject).onClick += OnBtnCombineListClose;

        UIEventListener.Get(btnSelectCombinePetTarget.gameObject).onClick -= OnBtnSelectCombinePetTarget;
        UIEventListener.Get(btnSelectCombinePetTarget.gameObject).onClick += OnBtnSelectCombinePetTarget;

        UIEventListener.Get(btnSelectCombinePetMaterial.gameObject).onClick -= OnBtnSelectCombinePetMaterial;
        UIEventListener.Get(btnSelectCombinePetMaterial.gameObject).onClick += OnBtnSelectCombinePetMaterial;
    }

    public void Open() {
        // Plain opening goes to the full list and sends no purchase request.
        Open(false, MODE_LIST);
    }
    /// <summary>
    /// `mode` is set first so that the RefreshMyPets call further down takes the right branch.
    /// </summary>
    public void Open(bool isBuy_p , string mode_p) {
        mode = mode_p;
        UIManager.GetInstance().CloseAllPopups();
        
        base.Open();

        // Everything under the popup is switched on recursively, and the detail popup is then
        // hidden again, so it appears only through OpenDetail.
        gameObject.SetActiveRecursively(true);
        popupDetail.SetActiveRecursively(false);

        // A fresh list on each open, which the forced refresh fills just below.
        petList = new List<string>();

        lblNeedMoney.text = UIManager.GetCommaScore((int)ShopDatas.GetInstance().petPrice);
        RefreshMyMoneyAndGold();

        // Forces RefreshMyPets to rebuild the list and jump to the page of the pet in use.
        isChangedMode = true;
        RefreshMyPets();

        // The purchase request goes out only after the list has been drawn.
        if (isBuy_p) NetworkManager.GetInstance().SendBuyPet();

        //펫 조합이 가능할 떄만 버튼이 보이도록 하자!
        btnCombineStart.gameObject.SetActiveRecursively(lormevex.SystemData.isAbleCombinePet);
    }

    public void RefreshMyPets() {
        RefreshMyPets(null, null);
    }

    /// <summary>
    /// newUnlockPetCode_p opens the detail view as a new summon, and findPetCode_p moves to the
    /// page that holds that code. Both are ignored in MODE_COMBINE, which draws only the combine
    /// panel.
    /// </summary>
    public void RefreshMyPets(string newUnlockPetCode_p , string findPetCode_p)
    {
        PlayerInfo pi = PlayerInfo.GetInstance();
        if (mode == MODE_LIST || mode == MODE_COMBINE_LIST1 || mode == MODE_COMBINE_LIST2)
        {
            //MODE_LIST 조건 MODE_COMBINE_LIST1 , MODE_COMBINE_LIST2 때 같이 작동해야한다.

            if (isChangedMode)
            {
                petList.Clear();

                switch(mode){
                    case MODE_LIST:
                        // List mode copies every shop pet, locked or not; locked ones are drawn as
                        // empty slots further down.
                        for( int i = 0 ; i < ShopDatas.GetInstance().petList.Count ; i++ ) petList.Add( ShopDatas.GetInstance().petList[i] );
                        pnlList.gameObject.SetActiveRecursively(true);
                        pnlList2.gameObject.SetActiveRecursively( true );
                        pnlCombine.gameObject.SetActiveRecursively(false);
                        pnlCombineList.gameObject.SetActiveRecursively(false);
                    break;

                    case MODE_COMBINE_LIST1: //combinePetCodeTarget 선택
                        for (int i = 0; i < ShopDatas.GetInstance().petList.Count; i++)
                        {
                            PetData pd = PlayerInfo.GetInstance().GetPetData(ShopDatas.GetInstance().petList[i]);
                            // Target candidates are owned pets (count above 0) of any class except
                            // "L". For example, an "R" pet with count 1 is listed, and an "L" pet
                            // with count 3 is not.
                            if (pd.type != "L" && pd.serverPetData != null && pd.serverPetData.count > 0)
                                petList.Add(ShopDatas.GetInstance().petList[i]);
                        }                        
                        pnlList.gameObject.SetActiveRecursively(true);
                        pnlList2.gameObject.SetActiveRecursively(false);
                        pnlCombine.gameObject.SetActiveRecursively(false);
                        pnlCombineList.gameObject.SetActiveRecursively(true);
                        lblPleaseSelect.text = TextDatas.PET_COMBINE_PLEASESELECT_TARGET;
                    break;

                    case MODE_COMBINE_LIST2: // combinePetCodeMaterial 선택		            
                        // Material candidates must have the same class as the chosen target. The
                        // target itself is listed only when a second copy exists: with count 1 it
                        // is left out, with count 2 it is shown.
                        string combineClassType = PlayerInfo.GetInstance().GetPetData(combinePetCodeTarget).type; //타겟이 되는 펫의 타입만 선택가능
                        for (int i = 0; i < ShopDatas.GetInstance().petList.Count; i++)
                        {
                            PetData pd = PlayerInfo.GetInstance().GetPetData(ShopDatas.GetInstance().petList[i]);
                            if (pd.code == combinePetCodeTarget)
                            {
								if(pd.serverPetData.count > 1) petList.Add(ShopDatas.GetInstance().petList[i]);
                            }
                            else if (pd.type == combineClassType && pd.serverPetData != null && pd.serverPetData.count > 0)
                            {
                                petList.Add(ShopDatas.GetInstance().petList[i]);
                            }
                        }                      
                        pnlList.gameObject.SetActiveRecursively(true);
                        pnlList2.gameObject.SetActiveRecursively(false);
                        pnlCombine.gameObject.SetActiveRecursively(false);
                        pnlCombineList.gameObject.SetActiveRecursively(true);
                        lblPleaseSelect.text = TextDatas.PET_COMBINE_PLEASESELECT_MATERIAL;
                    break;
                }
                
                // Jumps to the page holding the pet in use. GetPetPage returns 0 when that pet is
                // not in the filtered list.
                _page = GetPetPage(PlayerInfo.GetInstance().pet);
                // Page count is rounded up. List mode counts one extra cell, reserved for the
                // cancel button. For example, 15 pets in list mode gives ceil(16/15)-1 = 1, a
                // second page holding only the button. 15 pets in a picker gives 0, and an empty
                // picker gives ceil(0)-1 = -1, which Max raises to 0.
                _page_max = Mathf.Max(0, (int)Mathf.Ceil((petList.Count + (mode == MODE_LIST ? 1 : 0)) / 15f) - 1);
                isChangedMode = false;
            }            
            if (newUnlockPetCode_p != null)
            {
                // Runs after the rebuild. When the code is new, EndSummon calls RefreshMyPets
                // again 3 seconds later.
                OpenDetail(newUnlockPetCode_p, true);
            } 
			
			// Overrides the page chosen above, so a pet just shown in the detail view is visible
			// in the grid.
			if ( findPetCode_p != null ) {
                //페이지를 바꿀 필요가 생길수 있다.
				_page = GetPetPage( findPetCode_p );
			}
			
            // Slots are created once and reused for every page and mode. Only their content and
            // active state change afterwards.
            if (slots == null)
            {
                slots = new PetSlot[15];
                for (int i = 0; i < slots.Length; i++)
                {
                    
                    slots[i] = (PetSlot)Instantiate(slotPrefab);
                    slots[i].transform.parent = slotField.transform;
                    // Lays the slots out in a 5-wide, 3-row grid. For example, slot 7 is in column
                    // 2 and row 1, giving x = -231 + 224 = -7 and y = 105 - 120 = -15.
                    slots[i].transform.localPosition = new Vector3(-231 + (i % 5) * 112, 105 - (i / 5) * 120 , 0);
                }                
            }

            
            for (int i = 0; i < 15; i++)
            {
                // Maps a slot to its list index. For example, page 1, slot 3 gives n = 18. Slots
                // past the end of the list are hidden.
                int n = i + _page * 15;
                if (n < petList.Count)
                {
                    slots[i].gameObject.SetActiveRecursively(true);
                    // Unlocked pets show full data and their owned count. Locked ones show an
                    // empty placeholder built from their PetData.
                    if (pi.IsPetUnlock(petList[n]))
                    {
                        slots[i].SetSlotData(petList[n]);
                        slots[i].ModifyPetCount();
                    }
                    
                    else
                    {
                        PetData pd = PlayerInfo.GetInstance().GetPetData(petList[n]);
                        slots[i].SetEmpty(pd);
                    }
                }
                else
                {
                    slots[i].gameObject.SetActiveRecursively(false);
                }
            }
            // With one page, both arrows are hidden. Otherwise an arrow is hidden only at the
            // matching end.
            if (_page_max == 0)
            {
                btnPrevPage.gameObject.SetActiveRecursively(false);
                btnNextPage.gameObject.SetActiveRecursively(false);
            }else if(_page == 0)
            {
                btnPrevPage.gameObject.SetActiveRecursively(false);
                btnNextPage.gameObject.SetActiveRecursively(true);
            }else if(_page == _page_max)
            {
                btnPrevPage.gameObject.SetActiveRecursively(true);
                btnNextPage.gameObject.SetActiveRecursively(false);
            }
            else
            {
                btnPrevPage.gameObject.SetActiveRecursively(true);
                btnNextPage.gameObject.SetActiveRecursively(true);
            }

            //해지 버튼 위치.
            if (_page == _page_max && mode == MODE_LIST)
            {
                btnPetCancel.gameObject.SetActiveRecursively(true);

                for (int j = 0; j < 15; j++)
                {
                    if(!slots[j].gameObject.active)
                    {
                        btnPetCancel.transform.localPosition = slots[j].transform.localPosition;
                        break;
                    }
                }
            }
            else
            {
                btnPetCancel.gameObject.SetActiveRecursively(false);
            }

            // The buy button stays visible while combining is enabled, or while at least one
            // listed pet with data is still locked.
            bool isShowBuyPet = lormevex.SystemData.isAbleCombinePet || checkUnlockPet(petList);
            if(isShowBuyPet){
                btnBuyPet.isEnabled = true;
                btnBuyPet.gameObject.SetActiveRecursively(true);
                Debug.Log("show  btnBuyPet");
            }else{
                btnBuyPet.isEnabled = false;
                btnBuyPet.gameObject.SetActiveRecursively(false);
                Debug.Log("HIDE  btnBuyPet");
            }

        }else if ( mode == MODE_COMBINE ) {
            
            pnlList.gameObject.SetActiveRecursively(false);
            pnlList2.gameObject.SetActiveRecursively(false);
            pnlCombine.gameObject.SetActiveRecursively(true);
            pnlCombineList.gameObject.SetActiveRecursively(false);

            if (!string.IsNullOrEmpty(combinePetCodeTarget))
            {
                pnlCombinePetSlotTarget.gameObject.SetActiveRecursively(true);
                btnSelectCombinePetTarget.gameObject.SetActiveRecursively(false);
                PetData pd = PlayerInfo.GetInstance().GetPetData(combinePetCodeTarget);
                combinePetSlotTarget.SetSlotData(combinePetCodeTarget);
                // The count label and the selection highlight are cleared, because this slot shows
                // a choice rather than inventory.
                combinePetSlotTarget.lblPetNum.text = string.Empty;
                combinePetSlotTarget.pnlSelect.gameObject.SetActiveRecursively(false);
                combinePetSlotTarget.buttonType = "BUTTON_TYPE_COMBINE_TARGET";
                SetClassUISprite(combinePetSlotClassTarget, pd.type);
                // The price and the success text depend on the target's class: N uses the D price,
                // R the C price, and S the B price. Class L or an unknown class costs 0 and shows
                // no text.
                switch (pd.type)
                {
                    case "N"://노멀
                        combinePrice = (int)ShopDatas.GetInstance().petCombineDPrice;
                        lblCombineSuccessInfo.text = string.Format(TextDatas.PET_COMBINE_SUCCESS_INFO , "C" , TextDatas.PET_TYPE_RARE );
                        break;
                    case "R"://레어
                        combinePrice = (int)ShopDatas.GetInstance().petCombineCPrice;
                        lblCombineSuccessInfo.text = string.Format(TextDatas.PET_COMBINE_SUCCESS_INFO, "B", TextDatas.PET_TYPE_SUPERRARE);
                        break;
                    case "S"://슈퍼레어
                        combinePrice = (int)ShopDatas.GetInstance().petCombineBPrice;
                        lblCombineSuccessInfo.text = string.Format(TextDatas.PET_COMBINE_SUCCESS_INFO, "A", TextDatas.PET_TYPE_LEGEND);                        
                        break;
                    default:
                        combinePrice = 0;
                        lblCombineSuccessInfo.text = string.Empty;
                        break;
                }

                // When the player cannot afford the price, it is drawn in red using the label's
                // [RRGGBB]...[-] colour markup.
                if (PlayerInfo.GetInstance().getMyMoney() < combinePrice)
                {
                    lblCombineMoney.text = "[FF0000]" + UIManager.GetCommaScore(combinePrice) + "[-]";
                }
                else
                {
                    lblCombineMoney.text = UIManager.GetCommaScore(combinePrice);
                }
            }
            else
            {
                // With no target, the select button returns and the price shows 0.
                pnlCombinePetSlotTarget.gameObject.SetActiveRecursively(false);
                btnSelectCombinePetTarget.gameObject.SetActiveRecursively(true);
                lblCombineMoney.text = "0";
                lblCombineSuccessInfo.text = string.Empty;
            }

            Debug.Log("------   " + combinePetCodeMaterial);
            if (!string.IsNullOrEmpty(combinePetCodeMaterial))
            {
                pnlCombinePetSlotMaterial.gameObject.SetActiveRecursively(true);
                btnSelectCombinePetMaterial.gameObject.SetActiveRecursively(false);
                PetData pd = PlayerInfo.GetInstance().GetPetData(combinePetCodeMaterial);
                combinePetSlotMaterial.SetSlotData(combinePetCodeMaterial);
                combinePetSlotMaterial.lblPetNum.text = string.Empty;
                combinePetSlotMaterial.pnlSelect.gameObject.SetActiveRecursively(false);
                combinePetSlotMaterial.buttonType = "BUTTON_TYPE_COMBINE_MATERIAL";
                SetClassUISprite(combinePetSlotClassMaterial, pd.type);
            }
            else
            {
                pnlCombinePetSlotMaterial.gameObject.SetActiveRecursively(false);
                btnSelectCombinePetMaterial.gameObject.SetActiveRecursively(true);
            }

            // Combining becomes clickable only when both the target and the material are set.
            if (!string.IsNullOrEmpty(combinePetCodeTarget) && !string.IsNullOrEmpty(combinePetCodeMaterial))
            {
                btnBuyCombine.isEnabled = true;
            }
            else {
                btnBuyCombine.isEnabled = false;
            }
        }
    }
    /// <summary>
    /// 아직 언락되지 않은 펫이 있는지 확인한다.
    /// </summary>
    private bool checkUnlockPet(List<string> petList){

        // Returns on the first listed code that has PetData but is not unlocked. Codes without
        // PetData are skipped, and an empty list returns false.
        PlayerInfo pi = PlayerInfo.GetInstance();

        Debug.Log("checkUnlockPet");

        foreach (string petCode in petList)
        {
            Debug.Log(petCode + "    " + pi.IsPetUnlock(petCode));
            if (pi.GetPetData(petCode) != null && !pi.IsPetUnlock(petCode))
            {
                return true;
            }
        }
        
        return false;
    }

    public void RefreshMyMoneyAndGold() {
        // Only the money label is updated here.
        lblMyMoney.text = UIManager.GetCommaScore(PlayerInfo.GetInstance().getMyMoney());
    }

    /// <summary>
    /// Linear search over petList. Integer division gives the page, for example index 17 → page 1.
    /// A code that is missing or null yields page 0.
    /// </summary>
    public int GetPetPage(string petCode_p) {
        
        int result = 0;

        for (int i = 0; i < petList.Count; i++)
        {
            if (petCode_p == petList[i])
            {
                result = Mathf.FloorToInt(i / 15);
                break;
            }
        }
        
		return result;
	}
	
    private void OnBtnBuyMoney(GameObject go) {
        UISystemPopup.OpenPopupShopMoney();
    }
	
	
    private void OnBtnBuyPet(GameObject go) {
        // Buying is ignored outside the full list mode.
        if ( mode == MODE_LIST ) {
            NetworkManager.GetInstance().SendBuyPet();
        }
    }
    private void OnBtnPrevPage(GameObject go) {
        // Moves one page and redraws. isChangedMode stays false, so the list is not rebuilt and
        // the page is not reset.
        if (_page > 0)
        {
            _page--;
            RefreshMyPets();
        }
        
    }
    private void StartPrevPage() {
        _page--;
        slotField.animation.Play("pet_panel_prevPage");
        Invoke("RefreshMyPets", 0.15f);
    }
    private void OnBtnNextPage(GameObject go) {
        if (_page < _page_max)
        {
            _page++;
            RefreshMyPets();
        }

        
    }
    private void StartNextPage() {
        _page++;
        slotField.animation.Play("pet_panel_nextPage");
        Invoke("RefreshMyPets", 0.15f);
    }
    
    private void OnBtnPetCancel(GameObject go) {
        // Deselects every pet, then redraws this list and the other UI that shows the chosen pet.
        PlayerInfo.GetInstance().SelectPetAllNone();
        RefreshMyPets();        
        UIManager.GetInstance().RefreshAllInformations();
    }
    private void OnBtnCombineBuy(GameObject go) {
        // When money is short, a confirm popup opens instead; its close callback opens the money
        // shop. Otherwise the combine request is sent.
        if (PlayerInfo.GetInstance().getMyMoney() < combinePrice)
        {
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", new UISystemPopup.ExcuteAfterClose(UISystemPopup.OpenPopupShopMoney));
        }
        else
        {
            NetworkManager.GetInstance().SendCombinePet();            
        }
    }

    /// <summary>
    /// Switches to the combine panel and keeps any target or material already chosen.
    /// </summary>
    private void OnBtnCombineStart(GameObject go) {

        mode = MODE_COMBINE;
        isChangedMode = true;
        RefreshMyPets();
    }
    private void OnBtnCombineClose(GameObject go)
    {
        // Leaving combine mode drops both choices, so the next combine session starts empty.
        combinePetCodeTarget = null;
        combinePetCodeMaterial = null;

        mode = MODE_LIST;
        isChangedMode = true;
        RefreshMyPets();
    }

	private void OnBtnCombineListClose(GameObject go)
    {
       	// Returns from a picker list to the combine panel without clearing either choice.
       	ChangeMode(MODE_COMBINE);		
    }

    private void OnBtnSelectCombinePetTarget(GameObject go)
    {
        _combineClass = "ALL";
        mode = MODE_COMBINE_LIST1;
        isChangedMode = true;
        RefreshMyPets();
    }
    private void OnBtnSelectCombinePetMaterial(GameObject go)
    {
        // A material cannot be picked first, because the material list is filtered by the target's
        // class.
        if (string.IsNullOrEmpty(combinePetCodeTarget))
        {
            UISystemPopup.OpenPopup(string.Empty, TextDatas.PET_COMBINE_FIRSTSELECT, "ok");
        }
        else
        {
            mode = MODE_COMBINE_LIST2;
            isChangedMode = true;
            RefreshMyPets();
        }
    }

    /// <summary>
    /// Public entry point for switching modes. It always forces a list rebuild.
    /// </summary>
    public void ChangeMode(string mode_p)
    {
        isChangedMode = true;
        mode = mode_p;
        RefreshMyPets();
    }

    private void SetClassUISprite(UISprite sprite_p, string class_p)
    {
        // Class letters map to sprite grades: L → A, S → B, R → C, and anything else, including N,
        // → D. MakePixelPerfect then resizes the sprite to its image.
        switch (class_p)
        {
            case "L":
                sprite_p.spriteName = "bg_class_A";
                break;

            case "S":
                sprite_p.spriteName = "bg_class_B";
                break;

            case "R":
                sprite_p.spriteName = "bg_class_C";
                break;

            default:
                sprite_p.spriteName = "bg_class_D";
                break;
        }

        sprite_p.MakePixelPerfect();
    }

    #region PetDetail

    public PetSlot nowPetSlot;
    private PetData _nowSelectPetData;
    public UISprite pnlClass;
    public UISprite txtGetItem;
    public UILabel lblPetInfo;
    public UILabel lblSpecialAbillityInfo;
    public UILabel lblSpecialAbillityLeftTime;
    public UIButton btnPopupClose;
    public UIButton btnPopupSelect;
    public UIButton btnGetProduct;
    public UISprite pnlNoAbillity;
    public GameObject pnlSummon;
    public GameObject pnlSummonTitleText;
    public GameObject pnlCombineTitleText;
    public ParticleSystem particleSummon;
    public ParticleSystem particleCombine;

    private bool isCombineFail;
    public void OpenDetail(string detailPetCode_p, bool isNew_p)
    {
        // An empty code with isNew_p set is treated as a failed combine: the detail popup and
        // effect still play, and EndSummon then reports the failure. An empty code without isNew_p
        // does nothing.
        isCombineFail = false;
        
        if (string.IsNullOrEmpty(detailPetCode_p))
        {            
            if (isNew_p)
            {

                popupDetail.SetActiveRecursively(true);

                isCombineFail = true;
                StartSummon();
            }
            return;
        }

        popupDetail.SetActiveRecursively(true);
        
        // The pet slot stays hidden until EndSummon reveals it, so it does not show during the
        // effect.
        nowPetSlot.gameObject.SetActiveRecursively(false);

        // Handlers are re-registered on each open with remove-then-add, so repeated opens never
        // stack them.
        UIEventListener.Get(btnPopupClose.gameObject).onClick -= OnBtnPopupClose;
        UIEventListener.Get(btnPopupClose.gameObject).onClick += OnBtnPopupClose;

        UIEventListener.Get(btnPopupSelect.gameObject).onClick -= OnBtnPopupSelect;
        UIEventListener.Get(btnPopupSelect.gameObject).onClick += OnBtnPopupSelect;

        UIEventListener.Get(btnGetProduct.gameObject).onClick -= OnBtnGetProduct;
        UIEventListener.Get(btnGetProduct.gameObject).onClick += OnBtnGetProduct;

        PlayerInfo pi = PlayerInfo.GetInstance();
        
        _nowSelectPetData = pi.GetPetData( detailPetCode_p );

        // The title background follows the pet's class, with any class other than L, S or R using
        // the normal one.
        switch (_nowSelectPetData.type)
        {
            case "L":
                pnlTitle.spriteName = "bg_babypetSelect_lg";
                break;

            case "S":
                pnlTitle.spriteName = "bg_babypetSelect_sr";
                break;

            case "R":
                pnlTitle.spriteName = "bg_babypetSelect_r";
                break;

            default:
                pnlTitle.spriteName = "bg_babypetSelect_n";
                break;
        }        


        SetClassUISprite(pnlClass, _nowSelectPetData.type);

        if (_nowSelectPetData.isSky)
        {
            lblPetInfo.text = TextDatas.INFO_PET_SKY;
        }else{
            lblPetInfo.text = TextDatas.INFO_PET_LAND;
        }
        // The coin multiplier line is always added after the sky or land line.
        lblPetInfo.text += string.Format(TextDatas.INFO_PET_WINGCOIN_MULTIPLE, _nowSelectPetData.wingCoinMultiple);

        // Each bonus line is added only when its value is positive. The money bonus uses one
        // colour and the timed effects another.
        if (_nowSelectPetData.moneyBonusPercent > 0)
            lblPetInfo.text += "\n[A50E0E]" + string.Format(TextDatas.INFO_PET_MONEYBONUS, _nowSelectPetData.moneyBonusPercent) + "[-]";
        if (_nowSelectPetData.magnetTime > 0)
            lblPetInfo.text += "\n[148273]" + string.Format(TextDatas.INFO_PET_MAGNET, _nowSelectPetData.magnetTime) + "[-]";
        if (_nowSelectPetData.boosterTime > 0)
            lblPetInfo.text += "\n[148273]" + string.Format(TextDatas.INFO_PET_BOOSTER, _nowSelectPetData.boosterTime) + "[-]";
        if (_nowSelectPetData.bridgeTime > 0)
            lblPetInfo.text += "\n[148273]" + string.Format(TextDatas.INFO_PET_BRIDGE, _nowSelectPetData.bridgeTime) + "[-]";
        if (_nowSelectPetData.bombTime > 0)
            lblPetInfo.text += "\n[148273]" + string.Format(TextDatas.INFO_PET_BOMB, _nowSelectPetData.bombTime) + "[-]";
        if (_nowSelectPetData.wingCoinPercent > 0)
            lblPetInfo.text += "\n[148273]" + string.Format(TextDatas.INFO_PET_WINGCOIN_PERCENT, _nowSelectPetData.wingCoinPercent) + "[-]";
        if (_nowSelectPetData.feverMagnetPercent > 0)
            lblPetInfo.text += "\n[148273]" + TextDatas.INFO_PET_FEVERMAGNET + "[-]";

        // A new pet plays the effect and reaches EndSummon 3 seconds later. An existing pet goes
        // straight to EndSummon.
        if (isNew_p)
        {
            StartSummon();
        }
        else
        {
            EndSummon();
        }
    }
    private void StartSummon()
    {
        // Close, select and title are hidden so the effect cannot be skipped. EndSummon shows them
        // again.
        btnPopupClose.gameObject.SetActiveRecursively(false);
        btnPopupSelect.gameObject.SetActiveRecursively(false);
        pnlTitle.gameObject.SetActiveRecursively(false);
        
        pnlSummon.SetActiveRecursively(true);
        // Combine mode uses the combine particle and sound; every other mode uses the summon ones.
        if (mode == MODE_COMBINE)
        {
            particleCombine.Play();
            SoundManager.GetInstance().combine.PlaySound();
        }
        else
        {
            particleSummon.Play();
            SoundManager.GetInstance().summon.PlaySound();
        }

        if (mode == MODE_COMBINE)
        {
            pnlSummonTitleText.SetActiveRecursively(false);
            pnlCombineTitleText.SetActiveRecursively(true);
        }
        else
        {
            pnlSummonTitleText.SetActiveRecursively(true);
            pnlCombineTitleText.SetActiveRecursively(false);
        }

        // Called by method name through Invoke, so EndSummon must keep its name.
        Invoke("EndSummon", 3f);
    }

    public void EndSummon()
    {        
        // Both choices are cleared on every call, whether it follows a combine or simply opens a
        // pet detail.
        combinePetCodeTarget = null;
        combinePetCodeMaterial = null;

        // On a failed combine the detail popup is closed and a message is shown. The method
        // returns before it touches _nowSelectPetData, which is not set on this path.
        if (isCombineFail)
        {
            popupDetail.SetActiveRecursively(false);
            UISystemPopup.OpenPopup(string.Empty, TextDatas.PET_COMBINE_FAIL, "ok");
            SoundManager.GetInstance().combine_fail.PlaySound();
            
            RefreshMyPets();
            
            return;
        }

        if (mode == MODE_COMBINE)
        {
            // The success sound depends on the resulting pet's class; anything other than L or S
            // uses the rare sound.
            switch (_nowSelectPetData.type)
            {
                case "L":
                    SoundManager.GetInstance().combine_success_legend.PlaySound();
                    break;

                case "S":
                    SoundManager.GetInstance().combine_success_superrare.PlaySound();
                    break;

                case "R":
                    SoundManager.GetInstance().combine_success_rare.PlaySound();
                    break;

                default:
                    SoundManager.GetInstance().combine_success_rare.PlaySound();
                    break;
            }
        }

        nowPetSlot.gameObject.SetActiveRecursively(true);
        nowPetSlot.pnlSelect.gameObject.SetActiveRecursively(false);
        
        // A pet that is not owned shows as empty, with only a centred close button. An owned pet
        // shows close shifted left next to the select button.
        if (_nowSelectPetData == null || _nowSelectPetData.serverPetData == null || _nowSelectPetData.serverPetData.count == 0)
        {
            nowPetSlot.SetEmpty(_nowSelectPetData);
            RefreshSpecialAbilityLeftTime();
            btnPopupClose.gameObject.SetActiveRecursively(true);
            btnPopupClose.transform.localPosition = new Vector3(0, btnPopupClose.transform.localPosition.y, btnPopupClose.transform.localPosition.z);
            btnPopupSelect.gameObject.SetActiveRecursively(false);
        }
        else
        {
            nowPetSlot.SetSlotData(_nowSelectPetData.code);
            nowPetSlot.lblPetNum.text = string.Empty;
            btnPopupClose.gameObject.SetActiveRecursively(true);
            btnPopupClose.transform.localPosition = new Vector3(-60, btnPopupClose.transform.localPosition.y, btnPopupClose.transform.localPosition.z);
            btnPopupSelect.gameObject.SetActiveRecursively(true);
        }


        if (_nowSelectPetData != null && _nowSelectPetData.serverPetDefaultAbillity != null && !string.IsNullOrEmpty(_nowSelectPetData.serverPetDefaultAbillity.product))
        {
            // The product is read as "KIND:amount", with an amount of "1" when no colon is
            // present. For example, "GOLD:500" shows the gold name with 500, and "ITM3" shows the
            // third item name with 1. An unknown kind leaves the name empty.
            string[] str = _nowSelectPetData.serverPetDefaultAbillity.product.Split(':');
            string name = string.Empty;
            string value = "1";
            if (str.Length > 1)
            {
                value = str[1];
            }

            switch (str[0])
            {
                case "GOLD":
                    name = TextDatas.GOLD;
                    break;

                case "MONEY":
                    name = TextDatas.MONEY;
                    break;

                case "ITM1":
                    name = TextDatas.ITEM_NAME_0;
                    break;

                case "ITM2":
                    name = TextDatas.ITEM_NAME_1;
                    break;

                case "ITM3":
                    name = TextDatas.ITEM_NAME_2;
                    break;

                case "ITM4":
                    name = TextDatas.ITEM_NAME_3;
                    break;

                case "PET":
                    name = TextDatas.ITEM_NAME_4;
                    break;
            }

            lblSpecialAbillityInfo.text = string.Format(TextDatas.INFO_PET_SPECIAL_INFO, name, value);
            pnlNoAbillity.gameObject.SetActiveRecursively(false);
        }
        else
        {
            lblSpecialAbillityInfo.text = string.Empty;
            pnlNoAbillity.gameObject.SetActiveRecursively(true);
        }

        pnlTitle.gameObject.SetActiveRecursively(true);
        
        nowPetSlot.pnlSelect.gameObject.SetActiveRecursively(false);
        
        pnlSummon.SetActiveRecursively(false);
        particleSummon.Stop();
        
        // Passing the pet's code moves the grid to its page without rebuilding the list. In
        // MODE_COMBINE the combine branch runs instead and shows the now-empty choices.
        RefreshMyPets(null,_nowSelectPetData.code);
    }

    public void OnBtnPopupClose(GameObject go)
    {
        popupDetail.SetActiveRecursively(false);
    }
    public void OnBtnPopupSelect(GameObject go)
    {
        PlayerInfo pi = PlayerInfo.GetInstance();
        // The chosen pet is saved locally at once. Then the shop level, the main menu and this
        // list are redrawn before the detail closes.
        pi.SelectPet(_nowSelectPetData.code);        
        pi.SaveLocalDatas();

        UIManager.GetInstance().uiShopPanel.RefreshMyLevel();
        UIManager.GetInstance().RefreshMainMenu();
        RefreshMyPets();
        popupDetail.SetActiveRecursively(false);
    }

    private void OnBtnGetProduct(GameObject go)
    {
        // Collecting is requested only when the pet has a product and its countdown has reached
        // exactly 0.
        if (_nowSelectPetData != null && _nowSelectPetData.serverPetData != null && !string.IsNullOrEmpty(_nowSelectPetData.serverPetData.product) && _nowSelectPetData.serverPetData.leftProductSec == 0)
        {
            NetworkManager.GetInstance().SendCollectPetProduct(_nowSelectPetData.code);
        }
    }

    #endregion

    #region UPDATE

    private int _leftHour;
    private int _leftMin;
    private int _leftSec;

    private void Update()
    {
        // The countdown text is updated every frame while the detail is open, and each visible
        // slot is redrawn after it.
        if (popupDetail.active)
        {
            RefreshSpecialAbilityLeftTime();
        }

        for(int i=0;i<slots.Length;i++)
        {
            if(slots[i].gameObject.active)
                slots[i].RefreshIssue();
        }
        
        
    }


    private void RefreshSpecialAbilityLeftTime()
    {
        if (_nowSelectPetData != null && _nowSelectPetData.serverPetData != null && !string.IsNullOrEmpty(_nowSelectPetData.serverPetData.product))
        {
            // A leftProductSec of -1 or less hides the collect button. A value of 0 marks the
            // product as ready. A positive value shows a countdown with the button visible but
            // disabled.
            if (_nowSelectPetData.serverPetData.leftProductSec > -1)
            {
                btnGetProduct.isEnabled = true;
                btnGetProduct.gameObject.SetActiveRecursively(true);
                if (_nowSelectPetData.serverPetData.leftProductSec == 0)
                {
                    lblSpecialAbillityLeftTime.text = string.Empty;
                    txtGetItem.gameObject.SetActiveRecursively(true);
                }
                else
                {
                    // Splits the seconds into hours, minutes and seconds. For example, 3725 gives
                    // 1 hour, (3725 - 3600) / 60 = 2 minutes and 3725 % 60 = 5 seconds.
                    _leftHour = _nowSelectPetData.serverPetData.leftProductSec / 3600;
                    _leftMin = (_nowSelectPetData.serverPetData.leftProductSec - _leftHour * 3600) / 60;
                    _leftSec = _nowSelectPetData.serverPetData.leftProductSec % 60;
                    lblSpecialAbillityLeftTime.text = string.Format(TextDatas.TIME_DIGITAL, _leftHour, _leftMin, _leftSec);
                    txtGetItem.gameObject.SetActiveRecursively(false);
                    btnGetProduct.isEnabled = false;
                }
            }
            else
            {
                lblSpecialAbillityLeftTime.text = string.Empty;
                btnGetProduct.isEnabled = false;
                btnGetProduct.gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            lblSpecialAbillityLeftTime.text = string.Empty;
            btnGetProduct.isEnabled = false;
            btnGetProduct.gameObject.SetActiveRecursively(false);
        }
    }
    #endregion
}
