/*
 * Holds the data and view parts of the system popups: a plain record of one popup's settings, a
 * reward popup, and a holder of references for a shop button. The reward popup runs in two steps.
 * Open shows the box panel and wires the box button, and a click sends an open-box request for
 * this popup's type. ShowResult then switches to the result panel and fills the icon and texts
 * from the first entry of PlayerInfo's rewarded items and counts. While the popup is active,
 * Update asks UIManager to refresh adverts about once a second.
 */
using UnityEngine;  
  
/// <summary>
/// One popup's settings: title, text, type, delay, icon and size choices, two close callbacks and a
/// closed flag.
/// </summary>
internal class PopupData
{
    public string title;
    public string content;
    public string type;
    public float delayTime;
    public int iconType;
    public UISystemPopup.ExcuteAfterClose OnClosePopup;
    public UISystemPopup.ExcuteAfterClose cancelFunc;
    public bool isClosed;
    public int sizeType;

    public delegate void ExcuteAfterClose();
}

public class UISystemPopupReward : MonoBehaviour  
{  
    public GameObject pnlBox;
    public GameObject pnlResult;

    public UIButton btnBox;
    public UIButton btnClose;
    public ParticleSystem particleBomb;

    public UILabel lblItemGot;
    public UILabel lblItemQuentity;

    public UISprite pnlItemIcon;
    public MissionInfo missionInfoPanel;

    public string type;

    /// <summary>
    /// Time.time at which Update next refreshes adverts; it starts at 0, so the first Update
    /// refreshes at once.
    /// </summary>
    private float adverTime = 0;

    public void Open()
    {
        gameObject.SetActiveRecursively(true);

        pnlBox.SetActiveRecursively(true);
        pnlResult.SetActiveRecursively(false);

        // Removing the handler before adding it leaves exactly one handler when Open is called
        // more than once.
        UIEventListener.Get(btnBox.gameObject).onClick -= OnClickBox;
        UIEventListener.Get(btnBox.gameObject).onClick += OnClickBox;

        // The close button stays hidden and disabled until ShowResult turns it on.
        btnClose.isEnabled = false;
        btnClose.gameObject.SetActiveRecursively(false);

        MissionData missionData = MissionData.GetTodayMission();
        missionInfoPanel.SetData(missionData);

        UIManager.GetInstance().RefreshAdvertises();
    }

    void Update() 
    { 
        // For example, at Time.time 3.2 with adverTime 3.0 it refreshes and sets the next refresh
        // for 4.2.
        if (adverTime < Time.time)
        {
            UIManager.GetInstance().RefreshAdvertises();
            adverTime = Time.time + 1f;
        }
    }

    void OnClickBox(GameObject go)
    {
        // Only sends the request; the panels stay on the box view until ShowResult is called.
        NetworkManager.GetInstance().SendOpenBox(type);
    }

    public void ShowResult()
    {
        pnlBox.SetActiveRecursively(false);
        pnlResult.SetActiveRecursively(true);

        btnClose.gameObject.SetActiveRecursively(true);
        btnClose.isEnabled = true;

        // Only index 0 is read, and an empty collection throws here; a code not listed leaves the
        // previous sprite in place.
        switch (PlayerInfo.GetInstance().rewardedItems[0])
        {
            case "ITM1":
                pnlItemIcon.spriteName = "item_1";
            break;

            case "ITM2":
                pnlItemIcon.spriteName = "item_3";
            break;

            case "ITM3":
                pnlItemIcon.spriteName = "item_2";
            break;

            case "ITM4":
                pnlItemIcon.spriteName = "item_4";
            break;

            case "MONEY":
                pnlItemIcon.spriteName = "gold";
            break;
        }

        // The first reward count, formatted by GetCommaScore and prefixed with "+".
        lblItemQuentity.text = "+"+UIManager.GetCommaScore(PlayerInfo.GetInstance().rewardedItemCounts[0]);

        pnlResult.animation.Play("rewardItems");
        particleBomb.gameObject.SetActiveRecursively(true);
        particleBomb.Play();

        // Uses the same codes as the icon switch; MONEY puts the count into the text instead of an
        // item name.
        switch (PlayerInfo.GetInstance().rewardedItems[0])
        {
            case "ITM1":
                lblItemGot.text = string.Format(TextDatas.POPUP_REWARD_GETITEM, TextDatas.ITEM_NAME_0);
            break;

            case "ITM2":
                lblItemGot.text = string.Format(TextDatas.POPUP_REWARD_GETITEM, TextDatas.ITEM_NAME_1);
            break;

            case "ITM3":
                lblItemGot.text = string.Format(TextDatas.POPUP_REWARD_GETITEM, TextDatas.ITEM_NAME_2);
            break;

            case "ITM4":
                lblItemGot.text = string.Format(TextDatas.POPUP_REWARD_GETITEM, TextDatas.ITEM_NAME_3);
            break;

            case "MONEY":
                lblItemGot.text = string.Format(TextDatas.POPUP_REWARD_GETMONEY, PlayerInfo.GetInstance().rewardedItemCounts[0]);
            break;
        }
    }
}
  
public class UISystemPopupShopBtn : MonoBehaviour  
{  
    public int index;
    public int type;

    public UIButton btn;
    public UISprite panel;
    public UISprite bonusSpr;

    public UILabel lblNum;
    public UILabel lblPrice;
    public UILabel lblInfo;    
}  
