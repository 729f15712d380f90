/*
 * Shows a promotional sale popup for one product described by promotionPopupData, which a caller
 * must assign before calling Open, and turns a buy click into a server purchase request. Open
 * rejects unknown product types, fills labels and currency icons from the data and its options
 * dictionary, and shows one of three display widgets. OnClickBuy may ask for confirmation and then
 * runs OnBuyPromotionItem, which checks the player's balance, sends the request for the product
 * type, closes the popup and refreshes the shared UI. Close clears the data, so every Open needs
 * freshly assigned data.
 */
using UnityEngine;
using System;

public class UIPopupSaleMarket : MonoBehaviour
{

    public UIButton btnClose;
    public UIButton btnBuy;

    public UILabel lblTitle;
    public UILabel lblText;
    /// <summary>
    /// lblBefore shows ORIGINALPRICEVALUE and lblAfter shows PRICEVALUE; each keeps its previous
    /// text when its key is absent.
    /// </summary>
    public UILabel lblBefore;
    public UILabel lblAfter;
    public UILabel lblDiscript;
    public UILabel lblEndTime;

    /// <summary>
    /// pnlIcon, vehicleSlot and characterSlot are alternative displays; Open hides all three and
    /// reveals only the one matching productType.
    /// </summary>
    public UISprite pnlIcon;
    public VehicleSlot vehicleSlot;
    public CharacterSlot characterSlot;

    /// <summary>
    /// Both price icons are always set together to the same sprite, chosen from the PRICETYPE
    /// option.
    /// </summary>
    public UISprite priceIcon_before;
    public UISprite priceIcon_after;

    /// <summary>
    /// Assigned from outside before Open; null means nothing to show, and Close resets it to null.
    /// </summary>
    public P_PromotionPopup promotionPopupData;

    void Awake()
    {
        // Starting null makes an Open without assigned data close at once instead of showing stale
        // content.
        this.promotionPopupData = null;
    }

    public void Open()
    {
        Debug.Log("PopupTryProductMarket");
        // Missing data closes the popup rather than showing empty labels.
        if (this.promotionPopupData == null)
        {
            Debug.Log("PopupTryProductMarket   NULL");
            this.Close();
            return;
        }

        // Only these six product types have a display and a purchase path below; any other type
        // closes the popup without showing it.
        if (this.promotionPopupData.productType == "GOLD" || this.promotionPopupData.productType == "MONEY"
            || this.promotionPopupData.productType == "LIFE" || this.promotionPopupData.productType == "RIDE"
            || this.promotionPopupData.productType == "RIDEEV" || this.promotionPopupData.productType == "CHAR")
        {
            // NOTE : PASS
        }
        else
        {
            this.Close();
            return;
        }

        this.lblTitle.text = this.promotionPopupData.title;
        this.lblText.text = this.promotionPopupData.text;
        // Prices come from options; a missing key leaves the label with whatever text it already
        // had.
        if (this.promotionPopupData.options.ContainsKey("PRICEVALUE"))
            this.lblAfter.text = this.promotionPopupData.options["PRICEVALUE"];
        if (this.promotionPopupData.options.ContainsKey("ORIGINALPRICEVALUE"))
            this.lblBefore.text = this.promotionPopupData.options["ORIGINALPRICEVALUE"];
        this.lblDiscript.text = this.promotionPopupData.priceText;
        // The end-time label is cleared on each Open and is not filled anywhere else in this
        // class.
        this.lblEndTime.text = string.Empty;

        // A PRICETYPE of GOLD selects the ruby sprite for both price icons, any other value
        // selects the cash sprite, and no PRICETYPE leaves them unchanged.
        if (this.promotionPopupData.options.ContainsKey("PRICETYPE"))
        {
            if (this.promotionPopupData.options["PRICETYPE"] == "GOLD")
                this.priceIcon_after.spriteName = this.priceIcon_before.spriteName = "icon_money_ruby";
            else
                this.priceIcon_after.spriteName = this.priceIcon_before.spriteName = "icon_money_cash";
        }

        // The whole popup is activated first and then the three display widgets are hidden, so
        // only the one chosen by the switch ends up visible.
        this.gameObject.SetActiveRecursively(true);
        pnlIcon.gameObject.SetActiveRecursively(false);
        vehicleSlot.gameObject.SetActiveRecursively(false);
        characterSlot.gameObject.SetActiveRecursively(false);

        switch (this.promotionPopupData.productType)
        {
            case "GOLD":
                pnlIcon.gameObject.SetActiveRecursively(true);
                pnlIcon.spriteName = "ruby";
                break;

            case "MONEY":
                pnlIcon.gameObject.SetActiveRecursively(true);
                pnlIcon.spriteName = "gold";
                break;

            case "LIFE":
                pnlIcon.gameObject.SetActiveRecursively(true);
                pnlIcon.spriteName = "shoes";
                break;

            case "RIDE":
            case "RIDEEV":
                vehicleSlot.gameObject.SetActiveRecursively(true);
                {
                    // The icon string is split on underscores: "car_2" gives RefreshIcon("car", 2)
                    // and "car" gives RefreshIcon("car", 0); parts after the second are ignored.
                    string[] spt = this.promotionPopupData.icon.Split('_');
                    if (spt.Length == 1)
                        this.vehicleSlot.RefreshIcon(spt[0], 0);
                    else
                        this.vehicleSlot.RefreshIcon(spt[0], int.Parse(spt[1]));
                }      
                break;

            case "CHAR":
                characterSlot.gameObject.SetActiveRecursively(true);
                this.characterSlot.RefreshIcon(this.promotionPopupData.icon);
                break;
        }

        // Removing each handler before adding it keeps repeated Open calls from stacking duplicate
        // click handlers.
        UIEventListener.Get(this.btnClose.gameObject).onClick -= this.OnClickClose;
        UIEventListener.Get(this.btnClose.gameObject).onClick += this.OnClickClose;
        UIEventListener.Get(this.btnBuy.gameObject).onClick -= this.OnClickBuy;
        UIEventListener.Get(this.btnBuy.gameObject).onClick += this.OnClickBuy;
    }

    /// <summary>
    /// Asks for confirmation only when PRICETYPE is GOLD or MONEY, putting the price followed by
    /// the matching currency text in the message and handing OnBuyPromotionItem to the dialog;
    /// otherwise it buys at once. Nothing happens when the data or its options are null.
    /// </summary>
    public void OnClickBuy(GameObject go)
    {
        if (this.promotionPopupData != null && this.promotionPopupData.options != null)
        {
            if (this.promotionPopupData.options.ContainsKey("PRICETYPE") && this.promotionPopupData.options["PRICETYPE"] == "GOLD")
                UISystemPopup.OpenPopup(string.Empty, string.Format(TextDatas.POPUP_BUY_EVENTGOODS, (this.promotionPopupData.options["PRICEVALUE"] + TextDatas.GOLD)), "ok_cancel", OnBuyPromotionItem);
            else if (this.promotionPopupData.options.ContainsKey("PRICETYPE") && this.promotionPopupData.options["PRICETYPE"] == "MONEY")
                UISystemPopup.OpenPopup(string.Empty, string.Format(TextDatas.POPUP_BUY_EVENTGOODS, (this.promotionPopupData.options["PRICEVALUE"] + TextDatas.MONEY)), "ok_cancel", OnBuyPromotionItem);
            else
                OnBuyPromotionItem();
        }
    }

    /// <summary>
    /// Sends the purchase request for the current productType after checking the player can pay
    /// PRICEVALUE and closes the popup; when the balance is short it opens a popup leading to the
    /// shop and leaves this popup open.
    /// </summary>
    public void OnBuyPromotionItem()
    {
        // Set only on the paths that send a request, so the shared refresh below runs only after
        // an actual purchase request.
        bool needRefresh = false;

        switch (this.promotionPopupData.productType)
        {
            case "GOLD":
                // GOLD products are sent without any balance check and without reading options.
                NetworkManager.GetInstance().SendBuyGoldNow(this.promotionPopupData.productId);
                needRefresh = true;
                this.Close();
                break;

            case "MONEY":
                // MONEY and LIFE run only when PRICETYPE exists and compare the price against gold
                // whatever PRICETYPE holds; the productId is parsed to an int for these requests.
                if (this.promotionPopupData.options.ContainsKey("PRICETYPE"))
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    // The check is inclusive: a PRICEVALUE of 300 with exactly 300 gold sends the
                    // request.
                    if (needValue <= PlayerInfo.GetInstance().gold)
                    {
                        NetworkManager.GetInstance().SendBuyMoneyNow(int.Parse(this.promotionPopupData.productId));
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE, TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                break;

            case "LIFE":
                if (this.promotionPopupData.options.ContainsKey("PRICETYPE"))
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().gold)
                    {
                        NetworkManager.GetInstance().SendBuyShoesNow(int.Parse(this.promotionPopupData.productId));
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE, TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                break;

            case "RIDE":
                // RIDE, RIDEEV and CHAR pick the balance by PRICETYPE: GOLD compares against gold,
                // anything else, including a missing PRICETYPE, compares against getMyMoney() and
                // uses the money shortfall texts.
                if (this.promotionPopupData.options.ContainsKey("PRICETYPE") && this.promotionPopupData.options["PRICETYPE"] == "GOLD")
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().gold)
                    {
                        NetworkManager.GetInstance().SendBuyVehicleForPromotion(this.promotionPopupData.productId);
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE, TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                else
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().getMyMoney())
                    {
                        NetworkManager.GetInstance().SendBuyVehicleForPromotion(this.promotionPopupData.productId);
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                break;

            case "RIDEEV":
                if (this.promotionPopupData.options.ContainsKey("PRICETYPE") && this.promotionPopupData.options["PRICETYPE"] == "GOLD")
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().gold)
                    {
                        // Same checks as RIDE, but the request is an evolution rather than a
                        // vehicle purchase.
                        NetworkManager.GetInstance().SendEvolutionForPromotion(this.promotionPopupData.productId);
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE, TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                else
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().getMyMoney())
                    {
                        NetworkManager.GetInstance().SendEvolutionForPromotion(this.promotionPopupData.productId);
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                break;

            case "CHAR":
                if (this.promotionPopupData.options.ContainsKey("PRICETYPE") && this.promotionPopupData.options["PRICETYPE"] == "GOLD")
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().gold)
                    {
                        // Character purchases go through LormevexServer rather than
                        // NetworkManager.
                        LormevexServer.instance.sendCharacterUnlock(this.promotionPopupData.productId);
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE, TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                else
                {
                    int needValue = int.Parse(this.promotionPopupData.options["PRICEVALUE"]);
                    if (needValue <= PlayerInfo.GetInstance().getMyMoney())
                    {
                        LormevexServer.instance.sendCharacterUnlock(this.promotionPopupData.productId);
                        needRefresh = true;
                        this.Close();
                    }
                    else
                    {
                        UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoGoldShop);
                    }
                }
                break;
        }

        // This block reads no popup data, so it can run after Close has already cleared
        // promotionPopupData; it clears the shared special product before refreshing all UI
        // information.
        if (needRefresh)
        {
            lormevex.GAME_DATA.specialProduct = null;
            UIManager.GetInstance().RefreshAllInformations();
        }
    }

    public void OnClickClose(GameObject go)
    {
        this.Close();
    }

    /// <summary>
    /// Clearing the data here makes a later Open without new data close immediately.
    /// </summary>
    public void Close()
    {
        this.promotionPopupData = null;
        this.gameObject.SetActiveRecursively(false);
    }
}
