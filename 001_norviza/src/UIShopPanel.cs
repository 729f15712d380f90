/*
 * Runs the shop screen: it builds the list of buyable boost items, shows the player's character
 * and vehicle levels with level-up and evolution buttons, and keeps the money and gold viewers up
 * to date. OpenShop is the entry point: it wires the button handlers, fills the item list, then
 * refreshes levels, currency and shoe count, and can open a character, vehicle or pet popup.
 * Update bobs the preview character and vehicle while a dash preview runs and ends any effect
 * preview after its timer. It also toggles the pet-issue panels every frame. Most data comes from
 * the PlayerInfo and ShopDatas singletons.
 */
using UnityEngine;
using System.Collections.Generic;
using lormevex;

public class UIShopPanel : MonoBehaviour
{
    public UILabel lblCostNextLevelChar;
    public UILabel lblCostNextLevelVehicle;
    public UILabel lblNowLevel;
    public UIMoneyViewer viewerMoney;
    public UIMoneyViewer viewerGold;

    public UILabel lblMagnet;
    public UILabel lblBridge;
    public UILabel lblWingCoin;
    public UILabel lblBig;
    public UILabel lblBooster;

    public UISlider sldMagnet;
    public UISlider sldBridge;
    public UISlider sldWingCoin;
    public UISlider sldBig;
    public UISlider sldBooster;

    public UISprite pnlLevelUpEnoughChar;
    public UISprite pnlLevelUpEnoughVehicle;

    public UILabel lblLeftShoes;

    public UISprite pnlPetIssue;
    public UISprite pnlPetIssueInRanking;

    public FieldObject particleDash;
    public FieldObject particleDashPetSky;
    public FieldObject particleDashPetLand;
    public FieldObject particleDashLast;

    public FieldObject particleShield;

    public UIButton btnLevelUpChar;
    public UIButton btnLevelUpVehicle;
    public UIButton btnEvolution;
    public UIButton btnChangeCharacter;
    public UIButton btnChangeVehicle;
    public UIButton btnChangePet;
    public listGrid itemList;

    public Player displayPlayer;
    public Vehicle displayVehicle;
    public PetLand displayPetLand;
    public PetSky displayPetSky;

    private bool _isDash = false;
    private int _dashFrameCount = 0;
    /// <summary>
    /// Resting height of the preview character, taken in Start. The dash bob and every reset use
    /// it, and the vehicle shares it too.
    /// </summary>
    private float _basePlayerY = 0f;
    /// <summary>
    /// Time.time at which a running effect preview ends. The value -1 means no preview is running,
    /// and Update checks for it.
    /// </summary>
    private float _effectPreViewTime = -1f;

    public CharacterPerview charPreview;

    private bool isStart = false;
    public List<object> itemArr;
    /// <summary>
    /// Re-entry guard for setItemList. It is true only while a list build is in progress.
    /// </summary>
    private bool isDoSetList;

    void Start()
    {
        // The height is read here, so any effect preview started before Start would use 0 as the
        // base height.
        _basePlayerY = displayPlayer.y;

        isStart = true;
    }

    public void setItemList()
    {
        Debug.Log("setItemList   " + isStart);

        // A call made while a build is already under way returns at once, so the two builds do not
        // both fill itemArr.
        if (isDoSetList)    return;

        isDoSetList = true;

        ShopDatas sdata = ShopDatas.GetInstance();
        PlayerInfo pdata = PlayerInfo.GetInstance();

        // A new list is made on each call, so items that are now hidden drop out instead of piling
        // up.
        itemArr = new List<object>(); 

        for (int i = 0; i < sdata.shopItems.Length; ++i)
        {
            ShopItemData itemData = sdata.shopItems[i];
            BustItemInfo info = new BustItemInfo();                                
            info.btnType = getBtnType(i);
            info.iconKind = getIconType(i);
            info.itemName = itemData.name;
            info.discript = itemData.info;
            info.itemID = itemData.id;

            // An item shows only one price: the larger of its gold and money costs. When both are
            // 0, the item is left out further down.
            int cost = Mathf.Max(itemData.cost_gold, itemData.cost_money);

            // The gold cost wins ties, so equal costs get RUBY. For example, cost_gold 50 and
            // cost_money 0 gives cost 50 with RUBY, while cost_gold 0 and cost_money 300 gives
            // GOLD.
            if (cost == itemData.cost_gold)
            {
                info.costType = BustItemInfo.COST_TYPE.RUBY; 
            }
            else
            {
                info.costType = BustItemInfo.COST_TYPE.GOLD;
            }

            info.cost = cost;                        
            info.itemN = (int)pdata.boughtItems[i];
            info.ischecked = checkedItem(info.itemName);

            // Item 4 shows only when pet combining is enabled, or when checkUnlockPet finds a pet
            // with data that is still locked.
            if (i == 4 && !lormevex.SystemData.isAbleCombinePet && !checkUnlockPet())
            {
                continue;
            }

            // Item 5 shows only when adding pet slots is enabled and the player has exactly one
            // pet slot.
            if (i == 5 && (!lormevex.SystemData.isAbleAddPetSlot || PlayerInfo.GetInstance().totalPetSlot != 1))
            {
                continue;
            }

            // Items whose larger cost is 0 are never listed. A pet-slot item goes to the front of
            // the list, and every other item keeps the order of shopItems.
            if (cost > 0)
            {
                if (info.iconKind == BustItemInfo.ICON.PETSLOT)
                    itemArr.Insert(0, info);
                else
                    itemArr.Add(info);
            }
        }

        itemList.setData(itemArr,false,false);
        isDoSetList = false;
    }

    /// <summary>
    /// The item's checkbox state is read from PlayerPrefs under the item name. A missing key counts
    /// as unchecked, and only a stored 1 counts as checked.
    /// </summary>
    public bool checkedItem(string itemName)
    {
        if (!PlayerPrefs.HasKey(itemName))
        {
            return false;
        }

        return PlayerPrefs.GetInt(itemName) == 1;
    }

    /// <summary>
    /// The shop index becomes the ICON value with the same number, so the order of shopItems must
    /// match the order of the ICON enum.
    /// </summary>
    BustItemInfo.ICON getIconType(int index)
    {
        return (BustItemInfo.ICON)index; 
    }

    /// <summary>
    /// Items 4 and 5 get a buy button. Every other index gets a checkbox.
    /// </summary>
    BustItemInfo.TYPE getBtnType(int index)
    {
        if (index == 4 || index == 5)
            return BustItemInfo.TYPE.BUYBTN;

        return BustItemInfo.TYPE.CHECKBOX;
        
    }

    /// <summary>
    /// UI 상점창을 오픈
    /// </summary>
    public void OpenShop()
    {
        OpenShop(null);
    }

    public void OpenShop(string openSubPanel)
    {
        Debug.Log("GoSHOP!!!");


        // Each handler is removed before it is added. Opening the shop many times therefore keeps
        // one subscription per button instead of firing a handler several times per click.
        UIEventListener.Get(btnChangeCharacter.gameObject).onClick -= OnClickChangeCharacter;
        UIEventListener.Get(btnChangeCharacter.gameObject).onClick += OnClickChangeCharacter;

        UIEventListener.Get(btnChangeVehicle.gameObject).onClick -= OnClickChangeVehicle;
        UIEventListener.Get(btnChangeVehicle.gameObject).onClick += OnClickChangeVehicle;

        UIEventListener.Get(btnChangePet.gameObject).onClick -= OnClickChangePet;
        UIEventListener.Get(btnChangePet.gameObject).onClick += OnClickChangePet;

        UIEventListener.Get(btnLevelUpChar.gameObject).onClick -= OnClickLevelUpChar;
        UIEventListener.Get(btnLevelUpChar.gameObject).onClick += OnClickLevelUpChar;

        UIEventListener.Get(btnLevelUpVehicle.gameObject).onClick -= OnClickLevelUpVehicle;
        UIEventListener.Get(btnLevelUpVehicle.gameObject).onClick += OnClickLevelUpVehicle;

        UIEventListener.Get(btnEvolution.gameObject).onClick -= OnClickEvolution;
        UIEventListener.Get(btnEvolution.gameObject).onClick += OnClickEvolution;

        setItemList();


        RefreshMyLevel();
        RefreshMyMoneyAndGold();
        RefreshShoesNum();

        // Only "PET", "CHAR" and "RIDE" open a popup. Null or any other string leaves just the
        // shop open.
        if (openSubPanel != null)
        {
            switch (openSubPanel)
            {
                case "PET":
                    UIManager.GetInstance().popupChangePet.Open();
                    break;
                case "CHAR":
                    UIManager.GetInstance().popupChangeChartacter.Open();
                    break;
                case "RIDE":
                    UIManager.GetInstance().popupChangeVehicle.Open();
                    break;
            }
        }
    }

    public void RefreshShoesNum()
    {
        lblLeftShoes.text = PlayerInfo.GetInstance().totalShoes.ToString();
    }

    private void OnClickBuyMoney(GameObject go)
    {
        UISystemPopup.OpenPopupShopMoney();
    }

    private void OnClickBuyGold(GameObject go)
    {
        UISystemPopup.OpenPopupShopGold();
    }

    private void OnClickChangeCharacter(GameObject go)
    {
        UIManager.GetInstance().popupChangeChartacter.Open();
    }

    private void OnClickChangeVehicle(GameObject go)
    {
        UIManager.GetInstance().popupChangeVehicle.Open();
    }

    private void OnClickChangePet(GameObject go)
    {
        UIManager.GetInstance().popupChangePet.Open();
    }

    private void OnClickLevelUpChar(GameObject go)
    {
        NetworkManager.GetInstance().SendLevelUp(false);
    }

    private void OnClickLevelUpVehicle(GameObject go)
    {
        NetworkManager.GetInstance().SendLevelUp(true);
    }

    private void OnClickEvolution(GameObject go)
    {
        UIManager.GetInstance().popupEvolution.Open(PlayerInfo.GetInstance().vehicle);
    }

    /// <summary>
    /// Shows a three-second preview of one item effect on the display character. All preview
    /// particles are stopped first, so only the chosen effect plays. Index 3, or any other value,
    /// just leaves everything stopped.
    /// </summary>
    private void SetPrevItemEffect(int index_p)
    {
        PlayerInfo pdata = PlayerInfo.GetInstance();

        particleDash.particle.Stop();
        particleDashPetSky.particle.Stop();
        particleDashPetLand.particle.Stop();
        particleShield.particle.Stop();
        particleDashLast.particle.Stop();

        switch (index_p)
        {
            case 0: // particleDash.particle
                particleDash.particle.Play();

                // The dash preview also plays the pet trail that fits the current pet: the sky
                // trail for a sky pet, the land trail otherwise. With no pet data, no trail plays.
                PetData petData = pdata.GetPetData(pdata.pet);
                if (petData != null)
                {
                    if (petData.isSky)
                    {
                        particleDashPetSky.particle.Play();
                    }
                    else
                    {
                        particleDashPetLand.particle.Play();
                    }
                }

                // _isDash makes Update bob the character. The timer lets Update call
                // ResetPrevItemEffect after three seconds.
                _isDash = true;             
                charPreview.SetDisplayCharacterMotion("dash", 20);
                _effectPreViewTime = Time.time + 3f;
                break;
            case 1: // particleShield.particle
                // The shield preview does not bob, so the character goes back to its base height
                // in case a dash left it moved.
                displayPlayer.y = _basePlayerY;
                displayPlayer.RenderPosition();

                particleShield.particle.Play();

                _isDash = false;
                charPreview.SetDisplayCharacterMotion("run", 20);
                _effectPreViewTime = Time.time + 3f;
                break;
            case 2:
                particleDashLast.particle.Play();

                _isDash = true;
                charPreview.SetDisplayCharacterMotion("dash", 20);
                _effectPreViewTime = Time.time + 3f;
                break;
            case 3:
                break;
        }        
    }

    /// <summary>
    /// Ends any preview. It stops all particles, clears the timer and dash flag, puts the player
    /// and vehicle back at the base height, and returns the motion to "run".
    /// </summary>
    private void ResetPrevItemEffect()
    {
        particleDash.particle.Stop();
        particleDashPetSky.particle.Stop();
        particleDashPetLand.particle.Stop();
        particleShield.particle.Stop();
        particleDashLast.particle.Stop();
        _effectPreViewTime = -1f;

        _isDash = false;
        displayPlayer.y = _basePlayerY;
        displayPlayer.RenderPosition();

        displayVehicle.y = _basePlayerY;
        displayVehicle.RenderPosition();

        charPreview.SetDisplayCharacterMotion("run", 20);
    }

    private void Update()
    {
        if (_isDash)
        {
            // The phase moves about 800 units per second. At 60 fps that is (int)(800 × 0.0167) =
            // 13 per frame. Truncation drops any fraction, and a frame shorter than 1/800 s adds
            // nothing.
            _dashFrameCount += (int)(800f * Time.deltaTime);

            // The sine value is scaled by 25 and added to the base height. The vehicle and the
            // dash particles take the same height, so they move with the character.
            float dashOffsetY = MathDatas.Sin(_dashFrameCount) * 25f;
            displayPlayer.y = _basePlayerY + dashOffsetY;
            displayPlayer.RenderPosition();

            displayVehicle.y = _basePlayerY + dashOffsetY;
            displayVehicle.RenderPosition();

            particleDash.y = displayPlayer.y; particleDash.RenderPosition();
            particleDashLast.y = displayPlayer.y; particleDashLast.RenderPosition();
        }

        if (_effectPreViewTime > -1f)
        {
            // Once Time.time passes the deadline, the reset sets the deadline back to -1, so this
            // branch does not run again until a new preview starts.
            if (Time.time > _effectPreViewTime)
            {
                ResetPrevItemEffect();
            }
        }

        // The pet-issue panels follow PlayerInfo every frame, so a change there shows on the next
        // frame without any extra refresh call.
        if (PlayerInfo.GetInstance().isPetProductIssue)
        {
            pnlPetIssue.gameObject.SetActiveRecursively(true);
            pnlPetIssueInRanking.gameObject.SetActiveRecursively(true);
        }
        else
        {
            pnlPetIssue.gameObject.SetActiveRecursively(false);
            pnlPetIssueInRanking.gameObject.SetActiveRecursively(false);
        }
    }

    public void RefreshMyLevel()
    {
        PlayerInfo pdata = PlayerInfo.GetInstance();                

        // The text uses bracketed colour tags: one colour for the level and another for the name.
        // The vehicle part is added only when a vehicle is set.
        string str = "[41E5CC]Lv." + pdata.GetCharacterLevel() + " [FFEF33]" +
                        TextDatas.GetInstance().CHAR_NAMES[pdata.type];

        if (pdata.vehicle != string.Empty)
        {
            str += " [41E5CC]Lv." + pdata.GetVehicleLevel() + " [FFEF33]" +
                       TextDatas.GetInstance().CHAR_NAMES[pdata.vehicle];
        }

        lblNowLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME2, 
            str, pdata.GetSelectLevelBonusMoneyPercentUseRound().ToString());

        // The preview is rebuilt from the current character, vehicle, evolution and pet data, so a
        // level or equipment change shows at once.
        charPreview.Init(
            pdata.type,
            pdata.GetDecoCharacterLevel(),
            pdata.vehicle,
            pdata.GetDecoVehicleLevel(),
            pdata.GetEvolutionVehicleLevel(),
            pdata.petData, pdata.petData2);
        charPreview.RefreshDisplay();


        //캐릭터 레벨업
        if (LevelDatas.GetInstance().CanLevelUpCharacter())
        {
            int nowMoney = pdata.getMyMoney();
            // The character price uses evolution level 0, while the vehicle price further down
            // uses the vehicle's real evolution level.
            int needMoney = ShopDatas.GetInstance().GetLevelUpPrice(
                pdata.type,
                pdata.GetCharacterLevel(),
                0);

            // The price shows in one colour when the player's money covers it and in red when it
            // does not. The button stays enabled in both cases.
            if (needMoney <= nowMoney)
            {
                lblCostNextLevelChar.text = "[492D0F]" + needMoney;
            }
            else
            {
                lblCostNextLevelChar.text = "[FF2D0F]" + needMoney;
            }

            btnLevelUpChar.isEnabled = true;
            btnLevelUpChar.gameObject.SetActiveRecursively(true);
            pnlLevelUpEnoughChar.gameObject.SetActiveRecursively(false);
        }
        //캐릭터 레벨완료상태
        else
        {
            btnLevelUpChar.isEnabled = false;
            btnLevelUpChar.gameObject.SetActiveRecursively(false);
            pnlLevelUpEnoughChar.gameObject.SetActiveRecursively(true);
        }


        // This price is read even when no vehicle is set, but only the evolution check in the
        // vehicle branch uses it.
        int vehi1Price = ShopDatas.GetInstance().GetVehicleEv1Price(pdata.vehicle);
        
        //오토바이 없는 상태
        if (pdata.vehicle == string.Empty)
        {
            btnLevelUpVehicle.gameObject.SetActiveRecursively(true);
            lblCostNextLevelVehicle.text = "[FF2D0F]0";
            btnLevelUpVehicle.isEnabled = false;
            pnlLevelUpEnoughVehicle.gameObject.SetActiveRecursively(false);
            btnEvolution.isEnabled = false;
            btnEvolution.gameObject.SetActiveRecursively(false);
        }
        else
        {
            // Everything is hidden first. Then only one of the following is shown: the level-up
            // button, the evolution button, or the max-level panel.
            btnLevelUpVehicle.isEnabled = false;
            btnLevelUpVehicle.gameObject.SetActiveRecursively(false);
            btnEvolution.isEnabled = false;
            btnEvolution.gameObject.SetActiveRecursively(false);
            pnlLevelUpEnoughVehicle.gameObject.SetActiveRecursively(false);

            //오토바이 레벨업 가능
            if (LevelDatas.GetInstance().CanLevelUpVehicle())
            {
                btnLevelUpVehicle.isEnabled = true;
                btnLevelUpVehicle.gameObject.SetActiveRecursively(true);

                int nowMoney = pdata.getMyMoney();
                int needMoney = ShopDatas.GetInstance().GetLevelUpPrice(
                    pdata.vehicle,
                    pdata.GetVehicleLevel(),
                    pdata.GetEvolutionVehicleLevel());

                if (needMoney <= nowMoney)
                {
                    lblCostNextLevelVehicle.text = "[492D0F]" + needMoney;
                }
                else
                {
                    lblCostNextLevelVehicle.text = "[FF2D0F]" + needMoney;
                }


            }
            //오토바이 진화 가능
            else if (vehi1Price > 0 &&
                lormevex.SystemData.isAbleEvolution &&
                pdata.GetEvolutionVehicleLevel() < 1)
            {
                btnEvolution.isEnabled = true;
                btnEvolution.gameObject.SetActiveRecursively(true);
            }
            //오토바이 레벨업 완료
            else
            {
                pnlLevelUpEnoughVehicle.gameObject.SetActiveRecursively(true);
            }
        }


        // The level info is recomputed before it is read, so the labels and sliders below use
        // fresh values.
        pdata.UpdateLevelInfo();

        LevelInfo info = pdata.levelInfo;

        // The booster time is rounded to one decimal place. For example, 3.46 × 10 = 34.6, which
        // rounds to 35, giving 3.5 after × 0.1.
        float booster = Mathf.Round((((float)info.timeBooster)) * 10f) * 0.1f;

        lblMagnet.text = "星磁铁 [FF2D0F]+" + info.timeMagnet + "[-]秒";
        lblBridge.text = "云桥 [FF2D0F]+" + info.timeBridge + "[-]秒";
        lblWingCoin.text = "飞星 [FF2D0F]+" + ((int)(float)info.rateWingCoin) + "[-]%";
        lblBig.text = "无敌巨人 [FF2D0F]+" + info.timeBig + "[-]秒";        
        lblBooster.text = "飞天 [FF2D0F]+" + booster + "[-]秒";

        // Each slider fills by step out of 6. Step 3 gives 0.5, and step 6 fills it.
        sldMagnet.sliderValue = info.stepMagnet / 6f;
        sldBridge.sliderValue = info.stepBridge  / 6f;
        sldWingCoin.sliderValue = info.stepWingCoin  / 6f;
        sldBig.sliderValue = info.stepBig  / 6f;
        sldBooster.sliderValue = info.stepBooster  / 6f;

    }


    /// <summary>
    /// Rebuilds the item list after a purchase or a change. It does nothing if a build is already
    /// running.
    /// </summary>
    public void RefreshMyItems()
    {
        setItemList();
    }


    /// <summary>
    /// Returns true as soon as a shop pet has player data but is still locked. An empty pet list
    /// returns false.
    /// </summary>
    private bool checkUnlockPet()
    {
        List<string> petList = ShopDatas.GetInstance().petList;
        PlayerInfo plData = PlayerInfo.GetInstance();
        foreach (string petName in petList)
        {
            if (plData.GetPetData(petName) != null && !plData.IsPetUnlock(petName)) return true;
        }
        return false;
    }


    /// <summary>
    /// Both currency viewers reload their shown values, which is called after spending or buying.
    /// </summary>
    public void RefreshMyMoneyAndGold()
    {
        viewerMoney.RefreshValues();
        viewerGold.RefreshValues();
    }
}
