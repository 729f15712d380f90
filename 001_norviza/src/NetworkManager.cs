/*
 * Acts as the single bridge between the game's UI and the LormevexServer client: public Send
 * methods show a loading indicator, store what they sent in fields, and call the server. Start
 * subscribes handlers so that replies come back through OnServerReqComplete and OnServerReqError,
 * keyed by a command string. Those handlers hide the indicator, pull fresh values through
 * PlayerInfo.RefreshFromServerDatas, and refresh UIManager panels. OnServerReqComplete then shows
 * queued notices, system alerts and action popups from GAME_DATA. Confirmation popups call
 * parameterless callbacks, so the chosen amount, item id, gift target or payment package is parked
 * in a field first and read when the player confirms. Startup runs ServerCheck, then OnServerCheck
 * (which may call ServerStart), then OnServerStart, which starts AutoLogin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VelvelioUtils;
using lormevex;
using FiveRocksUnity;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{ 
    /// <summary>
    /// Set by the first Awake; any later NetworkManager component destroys itself in Awake, so
    /// GetInstance returns null until that first Awake has run.
    /// </summary>
    private static NetworkManager _instance;
    /// <summary>
    /// Filled when the player confirms a share popup, and read only when the "POST_TO_WEIBO"
    /// request completes and the text is passed to shareSinaweibo.
    /// </summary>
    private string weiboPostMsg = string.Empty;
    /// <summary>
    /// Keeps the action popup between the moment it is shown in OnServerReqComplete and its close
    /// callback, because GAME_DATA.actionPopup is nulled right after the popup opens.
    /// </summary>
    private P_ActionPopup _savedActionPopup;
    /// <summary>
    /// Static and reset to false in Awake. While true, OnServerReqComplete ignores every reply,
    /// GetTip returns the guest text, and OnRestartApplication skips its server-check guard.
    /// </summary>
    public static Boolean isGuest = false;
    /// <summary>
    /// Its forceRect and forceResolutionScale turn the fixed design-space screenshot rectangles
    /// into screen pixels in getScreenRect.
    /// </summary>
    public c_tk2dGameCamera gCam;
    private string serverStartURL;
    private string applicationURL;
    /// <summary>
    /// False from ServerCheck until OnServerCheck has handled the answer; OnRestartApplication does
    /// nothing during that window unless isGuest is set.
    /// </summary>
    private Boolean _isCheckedServer;
    /// <summary>
    /// Holds the errCode from the last default-branch error so that AfterPopupClose, which takes no
    /// arguments, can choose an action when the popup closes; it is reset to 0 afterwards.
    /// </summary>
    private int _savedErrorCode = 0;
    /// <summary>
    /// Set by SendGetFriendList and cleared when "get_friendlist" completes. Friend-list replies
    /// arriving while it is false do not open the invite popup.
    /// </summary>
    public Boolean isRequestOpenInviteFreinds;
    /// <summary>
    /// Quantity picked in SendBuyShoes and read by the parameterless SendBuyShoesNow once the
    /// confirmation popup is accepted.
    /// </summary>
    private int _reservateBuyShoe;
    private string _lastSendedLog;
    /// <summary>
    /// Set to RECONNECT_RETRY_NUMS by SendFinishGame and shown in the resend popup text when
    /// "FINISH" fails.
    /// </summary>
    private int _leftReconnectNums;
    private int _reservateBuyMoney;
    private int _reservateBuyGold;
    /// <summary>
    /// Id of the gold package chosen in SendBuyGold; used both by SendBuyGoldNow and by SendGift.
    /// </summary>
    private string _reservateBuyGoldId;
    /// <summary>
    /// Empty for a normal purchase; holds the recipient id when SendBuyGold runs in gift mode.
    /// </summary>
    private string _reservateGiftTargetId;
    /// <summary>
    /// Shared by the purchase methods: each stores the money it needs here before calling
    /// checkAbleChinaMobilePayment.
    /// </summary>
    private int needMoney;
    /// <summary>
    /// The cheapest package from Shop.cmPriceList chosen by checkAbleChinaMobilePayment.
    /// getMsgMoneyByCM and send_BuyMoneyByCM read it, so that check must run before either of them.
    /// </summary>
    private ItemPrice selectedIP;
    private const int RECONNECT_RETRY_NUMS = 5;
    /// <summary>
    /// SendLevelUp sets exactly one of this field and _lastLevelUpVehicle and nulls the other.
    /// "BUYLEVELUP" checks the character field first to decide which level-up popup to open.
    /// </summary>
    private string _lastLevelUpChar;
    private string _lastLevelUpVehicle;
    /// <summary>
    /// Either "ALL" or one message code, set by SendReceiveShoes; "ACCEPTLIFE" uses it to decide
    /// which messages to drop from GAME_DATA.messageList.
    /// </summary>
    private string _sendedReceiveShoesMsgCode;
    private string _eventURL;
    /// <summary>
    /// Queue of system-alert keys, one per alert popup opened. OnCloseSystemAlert removes from the
    /// front, so keys are reported in the order the popups were opened.
    /// </summary>
    private List<string> _systemAlertKeyList = new List<string>();
    /// <summary>
    /// Cached arguments of the last finish request, reused by OnResendFinishData after a failure.
    /// The mission flag is 1 or 0 while a finish is pending and returns to -1 after "FINISH"
    /// succeeds.
    /// </summary>
    private Xint _lastSendedMissionComplete = -1;
    private Xint _lastSendedTotalScore = 0;
    private Xint _lastSendedDistance = 0;
    private Xint _lastSendedMoney = 0;
    private Xint _lastSendedPassedFriendsNum = 0;

    /// <summary>
    /// Each handler is removed before it is added, so if Start runs again for this instance the
    /// server events do not end up calling the same handler twice.
    /// </summary>
    void Start()
    {
        LormevexServer.instance.onServerReqComplete -= OnServerReqComplete;
        LormevexServer.instance.onServerReqComplete += OnServerReqComplete;
        
        LormevexServer.instance.onServerReqError -= OnServerReqError;
        LormevexServer.instance.onServerReqError += OnServerReqError;
        
        LormevexServer.instance.onServerCheck -= OnServerCheck;
        LormevexServer.instance.onServerCheck += OnServerCheck;

        LormevexServer.instance.onServerStart -= OnServerStart;
        LormevexServer.instance.onServerStart += OnServerStart;

        LormevexServer.instance.onServerState -= OnServerStatus;
        LormevexServer.instance.onServerState += OnServerStatus;

        PandoraManager.instance.onPurchaseFail -= OnPurchaseFail;
        PandoraManager.instance.onPurchaseFail += OnPurchaseFail;

        LormevexServer.instance.onEvent -= OnEvent;
        LormevexServer.instance.onEvent += OnEvent;
    }

    public static NetworkManager GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// The first instance claims the singleton. Destroy(this) removes only this component from a
    /// duplicate, not its GameObject.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            isGuest = false;
        }
        else
        {
            Destroy(this);
        }
    }
    
    public int GetLeftTick()
    {
        return GAME_DATA.getLifeTick();	
    }
    
    public int GetLeftTick(string userId_p)
    {
        return GAME_DATA.getLifeTick(userId_p);	
    }
    
    /// <summary>
    /// Picks a tip by the current clock second modulo the tip count. For example, at second 47 with
    /// 5 tips it returns todayTips[2], trimmed. It returns an empty string when todayTip is null or
    /// empty.
    /// </summary>
    public string GetTip()
    {
        if (isGuest) return TextDatas.POPUP_GUEST_MAX;
        if (GAME_DATA.todayTip == null || GAME_DATA.todayTip == string.Empty) return string.Empty;
        string tip = GAME_DATA.todayTips[DateTime.Now.Second % GAME_DATA.todayTips.Count];
        return tip.Trim();
    }
    
    /// <summary>
    /// Runs only when no share is in progress (state NONE). It captures the score area, marks the
    /// state BESTSCORE and asks PandoraManager to check the binding. The "sinaweibo_login" reply
    /// later uses this state to choose a popup, and errors reset it to NONE.
    /// </summary>
    public void sendSinaweiboBestScore()
    {
        if (GAME_DATA.sinaweiboState != GAME_DATA.SinaweiboKind.NONE) return;
        
        // The design-space rectangle (236,126, 484x461) is scaled by the camera's resolution
        // factor, while the capture itself is requested at the unscaled 484x461 size.
        Rect rect = getScreenRect(gCam.forceRect, gCam.forceResolutionScale, new Rect(236f, 126f, 484, 461));
        Debug.Log(rect);
        MakeScreenShot.Instance.GetScreenShot(rect, 484, 461);

        GAME_DATA.sinaweiboState = GAME_DATA.SinaweiboKind.BESTSCORE;
        PandoraManager.instance.checkWeiboBind();
    }
    
    /// <summary>
    /// Same flow as the best-score share, with the ranking area (17,19, 512x568) and state RANKING.
    /// </summary>
    public void sendSinaweiboRankinScreen()
    {
        if (GAME_DATA.sinaweiboState != GAME_DATA.SinaweiboKind.NONE) return;
        
        Rect rect = getScreenRect(gCam.forceRect, gCam.forceResolutionScale, new Rect(17f, 19f, 512, 568));
        MakeScreenShot.Instance.GetScreenShot(rect, 512, 568);
        
        GAME_DATA.sinaweiboState = GAME_DATA.SinaweiboKind.RANKING;
        PandoraManager.instance.checkWeiboBind();
    }
    
    /// <summary>
    /// Confirm callback of the best-score popup. It stores the message text for the later share and
    /// sends the post request; "POST_TO_WEIBO" completion does the actual sharing.
    /// </summary>
    void OnSendBestScoreScreen()
    {
        weiboPostMsg = TextDatas.GetInstance().GetTextFromServer("POST_WEIBO_BESTSCORE", string.Empty, string.Empty);
        LormevexServer.instance.sendWeiboPost("best");
    }
    
    void OnSendRankingScreen()
    {
        weiboPostMsg = TextDatas.GetInstance().GetTextFromServer("POST_WEIBO_RANKING", string.Empty, string.Empty);
        LormevexServer.instance.sendWeiboPost("rank");
    }
    
    /// <summary>
    /// Offsets the camera viewport (given as fractions of the screen) by the target rectangle
    /// scaled by resolScale. For example, cameraRect.x 0.1 on a 1280-pixel-wide screen gives 128;
    /// with target x 236 and scale 1.5 the result x is 128 + 354 = 482, and width 484 becomes 726.
    /// </summary>
    Rect getScreenRect(Rect cameraRect, float resolScale, Rect targetRect)
    {
        Debug.Log(resolScale);
        Rect rect = new Rect();
        rect.x = cameraRect.x * Screen.width + targetRect.x * resolScale;
        rect.y = cameraRect.y * Screen.height + targetRect.y * resolScale;
        rect.width = targetRect.width * resolScale;
        rect.height = targetRect.height * resolScale;
        
        return rect;
    }
    
    private void ShowProgress()
    {
        UISystemPopup.ViewLoadingProgress();
    }
    
    private void HideProgress()
    {
        UISystemPopup.HideLoadingProgress();
    }
    
    /// <summary>
    /// The flag is cleared before the request, so restart requests are ignored until OnServerCheck
    /// answers.
    /// </summary>
    public void ServerCheck()
    {
        _isCheckedServer = false;
        LormevexServer.instance.serverCheck();
    }
    
    public void ServerStart(string url_p)
    {
        LormevexServer.instance.serverStart(url_p);
    }
    
    /// <summary>
    /// Mode 0 starts the server session immediately. Mode 1 shows the notice and starts with the
    /// stored URL when it closes. Mode 2 shows the notice and then either restarts or opens the
    /// given URL and restarts. Any other mode only marks the check as done.
    /// </summary>
    public void OnServerCheck(int mode_p, string noticeMsg_p, string url_p)
    {
        Debug.Log(mode_p + "   " + url_p);
        switch (mode_p)
        {
            case 0:
                ServerStart(url_p);
                break;
            case 1:
                // Kept in a field because the popup callback takes no arguments.
                serverStartURL = url_p;
                UISystemPopup.OpenPopup(string.Empty, noticeMsg_p, "ok", OnServerStartAfterPopup);
                break;
            case 2:
                if (string.IsNullOrEmpty(url_p))
                {
                    UISystemPopup.OpenPopup(string.Empty, noticeMsg_p, "ok", OnRestartApplication);
                }
                else
                {
                    applicationURL = url_p;
                    UISystemPopup.OpenPopup(string.Empty, noticeMsg_p, "ok", OnApplicationOpenAfterPopup);
                }
                break;
        }
        // Set after the switch, so restarts chosen from these popups pass the guard in
        // OnRestartApplication.
        _isCheckedServer = true;
    }

    void OnServerStartAfterPopup()
    {
        ServerStart(serverStartURL);
    }

    /// <summary>
    /// Opens the URL first and then requests a restart; the restart is delayed by
    /// OnRestartApplication, so the URL call is not cut off.
    /// </summary>
    void OnApplicationOpenAfterPopup()
    {
        Application.OpenURL(applicationURL);
        OnRestartApplication();
    }
    
    /// <summary>
    /// Mode 0 goes straight to auto login, mode 1 logs in after the notice popup closes, and mode 2
    /// restarts the application.
    /// </summary>
    public void OnServerStart(int noticeMode, string noticeMsg, string ccs)
    {
        switch (noticeMode)
        {
            case 0:
                // 카카오톡 로그인 제거
                SceneManager.GetInstance().btnLogin.gameObject.SetActiveRecursively(false);
                SceneManager.GetInstance().btnGuest.gameObject.SetActiveRecursively(false);
                OnStartLogin();
                break;
            case 1:
                UISystemPopup.OpenPopup(string.Empty, noticeMsg, "ok", OnStartLogin, 1);
                break;
            case 2:
                UISystemPopup.OpenPopup(string.Empty, noticeMsg, "ok", OnRestartApplication);
                break;
        }
    }

    void OnStartLogin()
    {
        LormevexServer.instance.AutoLogin();
    }
    
    public void OnServerStatus(string msg)
    {
        // Newlines are turned into spaces so server status text stays on one line of the loading
        // label.
        UIManager.GetInstance().loadingGuidMessageLabel.text = msg.Replace('\n', ' ');
    }
    
    /// <summary>
    /// The saved code is cleared first, so only the default branch leaves a value for
    /// AfterPopupClose. The login commands bring back the login and guest buttons, "FINISH" offers
    /// a resend, and the other named commands just hide progress and reset the share state.
    /// </summary>
    public void OnServerReqError(string cmd, string msg, int errCode, int errLv)
    {
        _savedErrorCode = 0;
        switch (cmd)
        {
            case "kakao_login":
            case "kakao_loginCekck":
            {
                SceneManager.GetInstance().btnLogin.gameObject.SetActiveRecursively(true);
                SceneManager.GetInstance().ShowGuestBtn();
            }
            break;
            case "FINISH":
            {
                HideProgress();
                // The popup text is formatted with the retry count from _leftReconnectNums, and
                // closing it calls OnResendFinishData.
                UISystemPopup.OpenPopup(string.Empty,
                           string.Format(TextDatas.POPUP_FINISH_SEND_ERROR_AND_RESEND, _leftReconnectNums.ToString()),
                           "ok", OnResendFinishData);
            }
            break;
            case "PAYMENT":
            {
                HideProgress();
            }
            break;
            case "sinaweibo_login":
            {
                HideProgress();
                string message = TextDatas.GetInstance().GetTextFromServer("ERR_WEIBO_LOGIN", string.Empty, string.Empty);
                UISystemPopup.OpenPopup(string.Empty, message, "ok", AfterPopupClose);
                // Resetting to NONE lets the player start another share after a failed login.
                GAME_DATA.sinaweiboState = GAME_DATA.SinaweiboKind.NONE;
            }
            break;
            case "POST_TO_WEIBO":
            {
                HideProgress();
                GAME_DATA.sinaweiboState = GAME_DATA.SinaweiboKind.NONE;
            }
            break;
            default:
            {
                HideProgress();
                // Codes 10005, 10001 and 10004 get fixed follow-ups (log out, restart, restart).
                // Every other code goes to AfterPopupClose, which only acts on codes 2 to 6.
                if (errCode == 10005)
                {
                    _savedErrorCode = errCode;
                    UISystemPopup.OpenPopup(string.Empty, msg, "ok", OnKakaoInitError);
                }
                else if (errCode == 10001)
                {
                    _savedErrorCode = errCode;
                    UISystemPopup.OpenPopup(string.Empty, msg, "ok", OnRestartApplication);
                }
                else if (errCode == 10004)
                {
                    _savedErrorCode = errCode;
                    UISystemPopup.OpenPopup(string.Empty, msg, "ok", OnRestartApplication);
                }
                else
                {
                    _savedErrorCode = errCode;
                    UISystemPopup.OpenPopup(string.Empty, msg, "ok", AfterPopupClose);
                }
            }
            break;
        }
    }
    
    /// <summary>
    /// Resends the values cached by SendFinishGame rather than current game data, so the retry
    /// repeats the original request exactly.
    /// </summary>
    void OnResendFinishData()
    {
        int totalScore = GameData.GetTotalScore();
        int getMoney = GameData.GetGotMoney();
        
        ShowProgress();
        LormevexServer.instance.sendFinish(_lastSendedTotalScore, _lastSendedDistance, _lastSendedMoney,
            _lastSendedMissionComplete, _lastSendedPassedFriendsNum, _lastSendedLog);
    }
    
    void OnKakaoInitError()
    {
        SendLogout();
    }

    /// <summary>
    /// Acts on the code saved by OnServerReqError: 2 opens the market, 3 and 4 restart, 5 logs out,
    /// 6 unregisters and restarts. Other codes do nothing. The code is always cleared afterwards.
    /// </summary>
    void AfterPopupClose()
    {
        switch (_savedErrorCode)
        {
            case 2:
                LormevexServer.instance.goMarket();
                break;
            case 3:
            case 4:
                OnRestartApplication();
                break;
            case 5:
                SendLogout();
                break;
            case 6:
                LormevexServer.instance.kakaoUnregister();
                OnRestartApplication();
                break;
        }
        _savedErrorCode = 0;
    }
    
    /// <summary>
    /// Ignored while a server check is pending, unless isGuest is set. The restart runs one second
    /// later through Invoke by method name, so renaming RestartApplication would break it silently.
    /// </summary>
    public void OnRestartApplication()
    {
        if (!isGuest && !_isCheckedServer) return;
        ShowProgress();
        this.Invoke("RestartApplication", 1f);
    }
    
    private void RestartApplication()
    {
        // Reloads the scene at build index 0 asynchronously.
        Application.LoadLevelAsync(0);
    }
    
    public void OnPurchaseFail(string cmd)
    {
        HideProgress();
        UISystemPopup.OpenPopup(string.Empty, TextDatas.PURCHASE_FAIL, "ok");
    }
    
    /// <summary>
    /// Dispatches on the completed command. Most branches hide progress, refresh player data and
    /// then redraw UI. After the switch, every non-guest completion drains queued notices, system
    /// alerts and the action popup. Guests return before any of this runs, including that draining.
    /// </summary>
    public void OnServerReqComplete(string cmd)
    {
        if (isGuest) return;
        
        PlayerInfo PI = PlayerInfo.GetInstance();
        
        switch (cmd)
        {
            case "sinaweibo_login":
            {
                HideProgress();
                
                Debug.Log("SINAWEIBO_LOGIN");
                
                // The state set by sendSinaweiboBestScore or sendSinaweiboRankinScreen chooses the
                // confirm popup. It is reset to NONE below in either case.
                if (GAME_DATA.sinaweiboState == GAME_DATA.SinaweiboKind.BESTSCORE)
                {
                    string message = TextDatas.GetInstance().GetTextFromServer("POPUP_WEIBO_BESTSCORE", string.Empty, string.Empty);
                    UISystemPopup.OpenPopup(string.Empty, message, "ok_cancel", OnSendBestScoreScreen);
                }
                else if (GAME_DATA.sinaweiboState == GAME_DATA.SinaweiboKind.RANKING)
                {
                    string message = TextDatas.GetInstance().GetTextFromServer("POPUP_WEIBO_RANKING", string.Empty, string.Empty);
                    UISystemPopup.OpenPopup(string.Empty, message, "ok_cancel", OnSendRankingScreen);
                }
                
                GAME_DATA.sinaweiboState = GAME_DATA.SinaweiboKind.NONE;
            }
            break;
            case "kakao_login":
            {
                //카카오 로그인 버튼 삭제
                isGuest = false;
                // 카카오톡 로그인 제거
                SceneManager.GetInstance().btnLogin.gameObject.SetActiveRecursively(false);
                SceneManager.GetInstance().btnGuest.gameObject.SetActiveRecursively(false);
            }
            break;
            case "kakao_loginCekck":
            break;
            case "AUTH":
            {
                // 카카오톡 로그인 제거
                SceneManager.GetInstance().btnLogin.gameObject.SetActiveRecursively(false);
                SceneManager.GetInstance().btnGuest.gameObject.SetActiveRecursively(false);
            }
            break;         
            case "INIT":
			{
				SceneManager.GetInstance().btnLogin.gameObject.SetActiveRecursively(false);
                // Versions are compared as floats. For example, "1.3" recommended against "1.2"
                // installed shows the update popup; cancelling it continues the normal start.
                if(float.Parse(GAME_DATA.rcmClientVer) > float.Parse(LormevexServer.instance._clientVer))
				{
                    UISystemPopup.OpenPopup(string.Empty, GAME_DATA.rcmClientMsg, "ok_cancel", OnGoNewVersion);                    
				}

                // The server text table is installed before updateText, so the scene relabels
                // itself with server strings.
                TextDatas.GetInstance().textDataFromSever = GAME_DATA.textDatas;
				SceneManager.GetInstance().updateText();
                
				PI.type = GAME_DATA.lastOptions["CHARACTER"];
				PI.vehicle = GAME_DATA.lastOptions["RIDE"];
                PI.pet = GAME_DATA.lastOptions["PET"];
                string prevPet2;
				// PET2 is optional; when it is missing, the second pet slot becomes empty.
				if(!GAME_DATA.lastOptions.TryGetValue("PET2", out prevPet2))
                {
					prevPet2 = string.Empty;
                }
				PI.pet2 = prevPet2;
                PI.petData = PI.GetPetData(PI.pet);
                PI.petData2 = PI.GetPetData(PI.pet2);
                // With more than one pet slot, the first slot may not hold a sky pet and the
                // second must hold one. Mismatched selections are cleared before SaveOptions
                // persists the options.
                if (GAME_DATA.totalPetSlot > 1)
                {
                    if (PI.petData != null && PI.petData.isSky)
                    {
                        PI.pet = string.Empty;
                        PI.petData = null;
                    }
                    if (PI.petData2 != null && !PI.petData2.isSky)
                    {
                        PI.pet2 = string.Empty;
                        PI.petData2 = null;
                    }
                }

                PI.SaveOptions();
				PhotoDownLoader.downloadInit();
				// The menu opens after 0.5 seconds through Invoke by name on SceneManager.
				SceneManager.GetInstance().Invoke("GoMenuFirst", 0.5f);
				UIManager.GetInstance().loadingGuidMessageLabel.text = TextDatas.START_GAME_LOAD;
                CheckShoesLeftTime();
				if(GAME_DATA.noticeMsg != null && GAME_DATA.noticeMsg.Length > 0)
				{
                    // Each notice gets its own popup.
                    for (int i = 0; i < GAME_DATA.noticeMsg.Length; i++)
                    {
                        UISystemPopup.OpenPopup(string.Empty, GAME_DATA.noticeMsg[i], "ok", 1);
                    }
				}

                // Counts owned pets per type code A to D, adding each entry's count. The totals
                // are reported as pet_l, pet_s, pet_r and pet_n in the analytics event below.
                int normalNums = 0;
                int silverNums = 0;
                int goldNums = 0;
                int platinumNums = 0;
				if (GAME_DATA.localUser.petData != null && GAME_DATA.localUser.petData.Count > 0) {
					foreach (P_Pet petData in GAME_DATA.localUser.petData.Values) {
						switch (petData.type) {
						case "A":
							normalNums += petData.count;
							break;
						case "B":
							silverNums += petData.count;
							break;
						case "C":
							goldNums += petData.count;
							break;
						case "D":
							platinumNums += petData.count;
							break;
						}
					}
				}
				// Stat
                FiveRocks.SetUserProperty("user_id", GAME_DATA.localUser.userID);
                string statJson;
                // Defaults used when no vehicle is chosen or the ride has no level data.
                string vehicleKind = "none";
                string vehicleLv = "0";
                if (PI.vehicle != null)
                    vehicleKind = PI.vehicle;
                if (GAME_DATA.localUser.rideData != null && GAME_DATA.localUser.rideData.ContainsKey(vehicleKind))
                    vehicleLv = GAME_DATA.localUser.rideData[vehicleKind].level;
                // The JSON is built by concatenation. The ruby field carries GAME_DATA.gold and
                // the gold field carries GAME_DATA.money. The character lookup expects
                // characterData to contain PI.type.
                statJson = "{\"char_kind\":\"" + PI.type + "\",\"char_lv\":" + GAME_DATA.localUser.characterData[PI.type].level + ","; 
                statJson += "\"vehicle_kind\":\"" + vehicleKind + "\",\"vehicle_lv\":" + vehicleLv + ",\"pet_l\":" + normalNums + ",\"pet_s\":" + silverNums + ",\"pet_r\":" + goldNums + ",\"pet_n\":" + platinumNums;
                statJson += ",\"ruby\":" + GAME_DATA.gold + ",\"gold\":" + GAME_DATA.money + ",\"shoes\":" + GAME_DATA.life + "}";
				FiveRocks.TrackEvent("EarnRuby", statJson);

                // This call clears resetRecordMsg when it opens its popup, so the check inside
                // CheckInitAfterPopup then finds nothing and schedules the try popup.
                CheckLastRankingMsg();
                CheckInitAfterPopup();
                CheckLostPurchase();
                UIManager.GetInstance().Invoke("StartAdv", 0.5f);
			}
			break;
            // Same entry into the menu as "INIT", after hiding the agreement panel. The notice
            // popups here have no extra popup argument.
            case "AGREE":
            {
                HideProgress();
                SceneManager.GetInstance().pnlAgreement.SetActiveRecursively(false);
                SceneManager.GetInstance().Invoke("GoMenuFirst", 0.5f);
                UIManager.GetInstance().loadingGuidMessageLabel.text = TextDatas.START_GAME_LOAD;
                CheckShoesLeftTime();
                if(GAME_DATA.noticeMsg != null && GAME_DATA.noticeMsg.Length > 0)
                {
                    for(int i = 0; i < GAME_DATA.noticeMsg.Length; i++)
                    UISystemPopup.OpenPopup(string.Empty, GAME_DATA.noticeMsg[i], "ok");
                }
			}
			break;
			case "START":
			{
				PlayerInfo.GetInstance().RefreshFromServerDatas();
                ShopDatas shopDatas = ShopDatas.GetInstance();
                // All ready-item slots are cleared first. Then, for each id in the comma-separated
                // usingItems, the slot whose shopItems entry at the same index has that id is set
                // to 1. This assumes shopItems has at least as many entries as readyItems.
                for(int i = 0; i < PI.readyItems.Length; i++)
                {
                    PI.readyItems[i] = (Xint)0;
                }
                if(GAME_DATA.usingItems != null)
                {
                    string[] usingItemIds = GAME_DATA.usingItems.Split(',');
                    for(int i = 0; i < usingItemIds.Length; i++)
                    {
                        for(int j = 0; j < PI.readyItems.Length; j++)
                        {
                            if(shopDatas.shopItems[j].id == usingItemIds[i])
                            {
                                PI.readyItems[j] = (Xint)1;
                            }
                        }
                    }
                }
				
				Main.GetInstance().rollingMessage = GAME_DATA.gameNotice;
				
				// Existing panels are marked unused and reused in order. When the server sends
				// more ads than there are panels, panel 0 is cloned under the same parent, so at
				// least one panel must exist.
				for(int i = 0; i < Main.GetInstance().advPanels.Count; i++)
				{
					Main.GetInstance().advPanels[i].isUse = false;
				}
				if(GAME_DATA.advList != null)
				{
					for (int i = 0; i < GAME_DATA.advList.Length; i++)
					{
						if (i >= Main.GetInstance().advPanels.Count)
						{
							Main.GetInstance().advPanels.Add(Instantiate(Main.GetInstance().advPanels[0]) as AdvertisePanel);
							Main.GetInstance().advPanels[i].transform.parent = Main.GetInstance().advPanels[0].transform.parent;
						}
						Main.GetInstance().advPanels[i].type  = GAME_DATA.advList[i].type;
						Main.GetInstance().advPanels[i].text = GAME_DATA.advList[i].text;
						Main.GetInstance().advPanels[i].imgURL = GAME_DATA.advList[i].imgUrl;
						Main.GetInstance().advPanels[i].size = GAME_DATA.advList[i].size;
						Main.GetInstance().advPanels[i].distance	  = GAME_DATA.advList[i].dist;
						Main.GetInstance().advPanels[i].Init();
					}
				}
				
                // 시작 옵션 중 최대 머니 설정.
                string[] playOptions = GAME_DATA.playOptions;
                // Reset before parsing, so a missing PLAYMONEYMAX leaves the cap at 0.
                PlayerInfo.GetInstance().nowPlayingMaxMoney = 0;
                if (playOptions != null)
                {
                    for(int i = 0; i < playOptions.Length; i++)
                    {
                        // Options have the form KEY:value, and only PLAYMONEYMAX is read. For
                        // example, "PLAYMONEYMAX:500" sets the cap to 500; other keys are skipped.
                        string[] temp = playOptions[i].Split(':');
                        switch (temp[0])
                        {
                            case "PLAYMONEYMAX":
                                PlayerInfo.GetInstance().nowPlayingMaxMoney = int.Parse(temp[1]);
                                break;
                        }
                    }
                }
                // The game scene opens after 0.8 seconds, giving the ad panels and rolling message
                // time to be set.
                SceneManager.GetInstance().Invoke("GoGame", 0.8f);
                CheckShoesLeftTime();
			}
			break;
			case "FINISH":
			{
				HideProgress();

				// The promotion data is assigned before ShowResult runs 0.3 seconds later through
				// Invoke by name, so the result popup can use it.
				UIManager.GetInstance().popupResult.popupSaleMarket.promotionPopupData = GAME_DATA.promotionPopup;
				//Delay ShowResult
				Invoke("ShowResult", 0.3f);
				
				// Marks the cached finish data as no longer pending.
				_lastSendedMissionComplete = -1;
				
				if(GAME_DATA.isBest)
					UIManager.GetInstance().popupResult.isBest = true;
				else
					UIManager.GetInstance().popupResult.isBest = false;
				
				PlayerInfo.GetInstance().RefreshFromServerDatas();
                Tracer.Trace("Request Finished");
			}
			break;
			case "OPENREWARDBOX_MISSION":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
                
                UISystemPopup.GetInstance().rewardPanel.ShowResult();
                UIManager.GetInstance().RefreshAllInformations();
			}
			break;
			case "BUYLEVELUP":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				PlayerInfo.GetInstance().UpdateLevelInfo();
				// The field set by SendLevelUp decides whether the character or the vehicle popup
				// opens.
				if(_lastLevelUpChar != null)
					UIManager.GetInstance().popupLevelup.Open(true, _lastLevelUpChar);
				else if(_lastLevelUpVehicle != null)
					UIManager.GetInstance().popupLevelup.Open(false, _lastLevelUpVehicle);
				UIManager.GetInstance().RefreshAllInformations();
			}
			break;
			case "BUYEVOLUTION":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				PlayerInfo.GetInstance().UpdateLevelInfo();

				UIManager.GetInstance().popupEvolution.OpenPopupEvolution();
                UIManager.GetInstance().popupResult.RefreshItemPanel();
			}
			break;
			case "BUYITEM":
			case "BUYCOIN":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshAllInformations();
			}
			break;
			case "UNLOCK_CHARACTER":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().popupChangeChartacter.RefreshMyCharacters();
				UIManager.GetInstance().popupChangeChartacter.RefreshMyMoneyAndGold();
				UIManager.GetInstance().RefreshAllInformations();
			}
			break;
            case "UNLOCK_RIDE":
            {
                HideProgress();
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().popupChangeVehicle.RefreshMyVehicle();
                UIManager.GetInstance().popupChangeVehicle.RefreshMyMoneyAndGold();
                UIManager.GetInstance().RefreshAllInformations();
            }
            break;
            case "UNLOCK_PET":
            {
                HideProgress();
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().popupChangePet.OpenDetail(LormevexServer.instance.lastUnlockedPetCode, true);
                UIManager.GetInstance().popupChangePet.RefreshMyMoneyAndGold();
                UIManager.GetInstance().RefreshAllInformations();
            }
            break;
            case "LIFETICK":
            {
                // Releases the lock set by SendCheckShoes, then CheckShoesLeftTime recomputes it
                // from the new tick.
                PlayerInfo.GetInstance().isShoesCheckLock = false;
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                CheckShoesLeftTime();
                UIManager.GetInstance().RefreshAllShoes();
            }
            break;
			case "BUYLIFE":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshAllShoes();
				UIManager.GetInstance().RefreshAllInformations();
			}
			break;
			case "INVITEFRIEND":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshSocialScore();
				UIManager.GetInstance().popupInvite.lblInvitedNum.text = GAME_DATA.invitedCount.ToString();
				UIManager.GetInstance().RefreshAllInformations();
			}
			break;
			case "SENDLIFE" :
			case "MESSAGE_BLOCK" :
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshSocialScore();

				// Each pending reward box plays a sound and opens its own reward popup, counting
				// rewardBoxCount down to zero.
				while (GAME_DATA.rewardBoxCount > 0)
				{
					GAME_DATA.rewardBoxCount--;
					SoundManager.GetInstance().missionSuccess.PlaySound();
					UISystemPopup.OpenPopupReward("SOCIAL");
				}
			}
			break;
			case "OPENREWARDBOX_SOCIAL":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();

                UISystemPopup.GetInstance().rewardPanel.ShowResult();
                UIManager.GetInstance().RefreshAllInformations();
			}
			break;
			case "LIFEMSGLIST":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				RefreshMessageBox();
			}
			break;
			case "ACCEPTLIFE":
			{
				HideProgress();
                // "ALL" clears the whole list and resets the count. Otherwise only the first
                // message whose orgMsg matches is removed, and the count drops by one.
                if (_sendedReceiveShoesMsgCode == "ALL")
                {
                    GAME_DATA.msgCount = 0;
                    GAME_DATA.messageList.Clear();
                }
                else
                {
                    for (int i = 0; i < GAME_DATA.messageList.Count; i++)
                    {
                        if (GAME_DATA.messageList[i].orgMsg == _sendedReceiveShoesMsgCode)
                        {
                            GAME_DATA.messageList.RemoveAt(i);
                            GAME_DATA.msgCount--;
                            break;
                        }
                    }
                }
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				RefreshMessageBox();
				UIManager.GetInstance().RefreshAllInformations();
				UIManager.GetInstance().RefreshMessageCount();
			}
			break;
			case "INVITEDLIST":
			{
				HideProgress();
                UIManager.GetInstance().popupInvite.SetDrawList(true);
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().RefreshAllInformations();
            }
			break;
			case "REMOVEDATA":
			{
				HideProgress();
				// Closing the popup restarts the application, because the account data is gone.
				UISystemPopup.OpenPopup(string.Empty, TextDatas.DROPOUT_COMPLETE + "\n" + TextDatas.GOTITLE, "ok", OnRestartApplication, false, 0, 0f, 0);
			}
			break;
			case "PAYMENT":
			{
				HideProgress();
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshAllInformations();
                // Closing the success popup calls checkPayment on the server.
                UISystemPopup.OpenPopup(string.Empty, TextDatas.PURCHASE_SUCCESS, "ok", LormevexServer.instance.checkPayment);

                // 선물한 루비에 대한 처리
                while (GAME_DATA.sendedGiftIdList != null && GAME_DATA.sendedGiftIdList.Count > 0)
                {
                    string[] data = GAME_DATA.sendedGiftIdList[0].Split(':');
                    GAME_DATA.sendedGiftIdList.RemoveAt(0);
                    GameUser user = GAME_DATA.getUser(data[0]);
                    if (user != null)
                    {
                        UISystemPopup.OpenPopup(string.Empty, TextDatas.GetInstance().GetTextFromServer("SENDMSGPOPUP_GIFTRUBY_COMPLETE", string.Empty, user.nickname, data[1]), "ok");
                    }
                }
			}
			break;
			case "kakao_logout" :
			{
				HideProgress();
				UISystemPopup.OpenPopup(string.Empty, TextDatas.LOGOUT_COMPLETE + "\n" + TextDatas.GOTITLE, "ok", OnRestartApplication, false, 0, 0f, 0);
			}
			break;
			case "SYSTEMALERT":
            case "EVENT":
			{
				PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshAllInformations();
			}
			break;

            case "ADDPETSLOT":
            {
                HideProgress();
                PlayerInfo.GetInstance().SelectPetAllNone();
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().RefreshAllInformations();
                UIManager.GetInstance().GoRankingFromShop();
            }
            break;
            case "COLLECTPETPRODUCT":
            {
                HideProgress();
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().RefreshAllInformations();
                UIManager.GetInstance().popupChangePet.OpenDetail(null, false);
            }
            break;
            case "COMBINEPET":
            {
                HideProgress();
                UIManager.GetInstance().popupChangePet.OpenDetail(LormevexServer.instance.successedCombinePetId, true);
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().popupChangePet.RefreshMyMoneyAndGold();
                UIManager.GetInstance().RefreshAllInformations();
			}
            break;
            case "REFRESHBILLING":
            {
                HideProgress();
                PlayerInfo.GetInstance().RefreshFromServerDatas();
                UIManager.GetInstance().RefreshAllInformations();
            }
            break;

            case "get_friendlist":
            {
                // Friend-list replies not requested through SendGetFriendList are left alone, and
                // progress is not hidden for them.
                if (!isRequestOpenInviteFreinds) break;
                HideProgress();
                UIManager.GetInstance().popupInvite.Open();
                SceneManager.GetInstance().updateText();
                isRequestOpenInviteFreinds = false;
            }
            break;

            case "POST_TO_WEIBO":
            {
                HideProgress();
                // Reads the screenshot from this fixed file path under the temporary cache folder
                // and shares it with the text stored in weiboPostMsg.
                string filePath = Application.temporaryCachePath + "/screenshot/ScreenShot.png";
                PandoraManager.instance.shareSinaweibo(weiboPostMsg, filePath);
                PlayerInfo.GetInstance().RefreshFromServerDatas();
				UIManager.GetInstance().RefreshAllInformations();
            }
            break;

            case "RUBYRELAY":
            {
                HideProgress();
                Main.instance.player.StartRubyRelay();
            }
            break;
        }
        
        // Notices are shown in arrival order, each removed from the front before its popup opens.
        while (GAME_DATA.notifyMsgList.Count > 0)
        {
            string sMsg = GAME_DATA.notifyMsgList[0];
            Debug.Log("------->   " + sMsg);
            GAME_DATA.notifyMsgList.RemoveAt(0);
            
            UISystemPopup.OpenPopup(string.Empty, sMsg, "ok");
        }
        if (GAME_DATA.systemAlertList != null)
        {
            // A key starts with a user id before the first colon. {from} in the text becomes that
            // user's nickname, or the raw id when the user is unknown. Each key is queued so that
            // OnCloseSystemAlert can report it.
            foreach (string key in GAME_DATA.systemAlertList.Keys)
            {
                P_Message data = GAME_DATA.systemAlertList[key];
                
                string[] keys = key.Split(':');
                GameUser user = GAME_DATA.getUser(keys[0]);
                string msg;
                if (user == null)
                {
                    msg = data.text.Replace("{from}", keys[0]);
                }
                else
                {
                    msg = data.text.Replace("{from}", user.nickname);
                }
                _systemAlertKeyList.Add(key);
                UISystemPopup.OpenPopup(string.Empty, msg, "ok", OnCloseSystemAlert);
            }
            // The dictionary is cleared only after the foreach, since changing it during
            // enumeration would throw.
            GAME_DATA.systemAlertList.Clear();
        }

        if (GAME_DATA.actionPopup != null)
        {
            float delay = GAME_DATA.actionPopup.delay;
            // Button "1" means an ok/cancel popup; anything else gets a single ok. The server
            // delay is passed through to the popup.
            if (GAME_DATA.actionPopup.button == "1")
            {
                UISystemPopup.OpenPopup(string.Empty, GAME_DATA.actionPopup.contents, "ok_cancel", OnCloseActionPopup, false, 0, delay, 0);
            }
            else
            {
                UISystemPopup.OpenPopup(string.Empty, GAME_DATA.actionPopup.contents, "ok", OnCloseActionPopup, false, 0, delay, 0);
            }
            // The popup is kept for its close callback and removed from GAME_DATA so it is shown
            // only once.
            _savedActionPopup = GAME_DATA.actionPopup;
            GAME_DATA.actionPopup = null;
        }

        // For invites, reward boxes are opened after all the queued popups above.
        if (cmd == "INVITEFRIEND")
        {
            while (GAME_DATA.rewardBoxCount > 0)
            {
                GAME_DATA.rewardBoxCount--;
                SoundManager.GetInstance().missionSuccess.PlaySound();
                UISystemPopup.OpenPopupReward("SOCIAL");
            }
        }
    }
    
    /// <summary>
    /// Fetches the purchased list from the server and then asks PandoraManager to restore in-app
    /// purchases.
    /// </summary>
    private void CheckLostPurchase()
    {
        List<string> receiptList = LormevexServer.instance.getPuchasedList();
		PandoraManager.instance.resotreIAP();
    }
    
    /// <summary>
    /// The try popup is shown only when there is no ranking-reset message.
    /// </summary>
    private void CheckInitAfterPopup()
    {
        if (!CheckLastRankingMsg())
        {
            CheckTryPopup();
        }
    }
    
	void OnGoNewVersion()
	{
		LormevexServer.instance.goMarket();
	}
	
	public void CheckTryPopup()
	{		   
		StartCoroutine(CheckTryPopup2());
	}
	
	/// <summary>
	/// Waits 0.7 seconds before opening the try popup with GAME_DATA.tryCode.
	/// </summary>
	public IEnumerator CheckTryPopup2()
	{
		yield return new WaitForSeconds(0.7f);
		UIManager.GetInstance().popupTry.Open(GAME_DATA.tryCode);
	}
	
    /// <summary>
    /// Returns true after opening the popup and clears the message, so each reset message is shown
    /// at most once.
    /// </summary>
    public Boolean CheckLastRankingMsg()
    {
        if (GAME_DATA.resetRecordMsg != null && GAME_DATA.resetRecordMsg != string.Empty)
        {
            UISystemPopup.OpenPopup(string.Empty, GAME_DATA.resetRecordMsg, "ok", OnOpenLastRanking);
            GAME_DATA.resetRecordMsg = null;
            return true;
        }
        return false;
    }
    
    private void OnOpenLastRanking()
    {
        GAME_DATA.resetRecordMsg = null;
        UIManager.GetInstance().popupLastRanking.Open();
    }

    /// <summary>
    /// If the saved popup has an event id, the event is logged first. Then the action is dispatched
    /// and the saved popup is cleared.
    /// </summary>
    private void OnCloseActionPopup()
    {
        if (_savedActionPopup != null)
        {
            // delayed event log.
            if (_savedActionPopup.eventId != null && _savedActionPopup.eventId != string.Empty)
                LormevexServer.instance.sendEvent(_savedActionPopup.eventId, _savedActionPopup.eventVal);

            // action.
            if (_savedActionPopup.action != null)
            {
                string key = _savedActionPopup.action.Trim();
                if (_savedActionPopup.action != string.Empty)
                {
                    // Drops the first and last character of the trimmed action and removes
                    // "POPUP:". For example, a wrapped value such as {POPUP:PET} becomes PET.
                    // Unknown keys fall through to the default case, which opens the original
                    // untrimmed action as a URL.
                    if (key.Length >= 3)
                    {
                        key = key.Substring(1, key.Length - 2);
                    }
                    key = key.Replace("POPUP:", string.Empty);
                    switch (key)
                    {
                        case "SHOP":
                            Main.GetInstance().SetEndGame("shop");
                            break;
                        case "PET":
                        case "CHAR":
                        case "RIDE":
                            Main.GetInstance().SetEndGame("shop", key);
                            break;
                        case "GAMESTART":
                            SceneManager.GetInstance().GoGameWithLoading();
                            break;
                        default:
                            Application.OpenURL(_savedActionPopup.action);
                            break;
                    }  
                }
            }
            _savedActionPopup = null;
        }
    }
    
    /// <summary>
    /// Reports the oldest queued key, which assumes alert popups close in the order they were
    /// opened.
    /// </summary>
    private void OnCloseSystemAlert()
    {
        if (_systemAlertKeyList.Count > 0)
        {
            LormevexServer.instance.SendSystemAlert(_systemAlertKeyList[0]);
            _systemAlertKeyList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Copies each MsgData into a MessageData for the message popup. Messages without user data get
    /// empty id, face URL and name, so the popup never sees null.
    /// </summary>
    public void RefreshMessageBox()
    {
        List<MessageData> msgList = new List<MessageData>();
        for (int i = 0; i < GAME_DATA.messageList.Count; i++)
        {
            MsgData data = GAME_DATA.messageList[i];
            MessageData msgData = new MessageData();
            msgData.msgId = data.orgMsg;
            if (data.userData != null)
            {
                msgData.userId = data.userData.userID;
                msgData.face_url = data.userData.image_url;
                msgData.name = data.userData.nickname;
            }
            else
            {
                msgData.userId = string.Empty;
                msgData.face_url = string.Empty;
                msgData.name = string.Empty;
            }
            msgData.type = data.type;
            msgData.message = data.textMsg;
            msgList.Add(msgData);
        }
        UIManager.GetInstance().popupMessage.RefreshMassage(msgList);
        UIManager.GetInstance().RefreshMessageCount();
    }

    /// <summary>
    /// Called through Invoke by name from the "FINISH" branch. When the result popup is already
    /// open, it does nothing. Otherwise pending reward boxes are handed to the popup and the count
    /// is zeroed, so they are granted only once.
    /// </summary>
    public void ShowResult()
    {
        if (!UIManager.GetInstance().popupResult.IsOpen())
        {
            Main.GetInstance().ChangeStatus(Main.STATUS_GAMEOVER);
            UIManager.GetInstance().popupPaused.Close();

            if (GAME_DATA.rewardBoxCount > 0)
            {
                UIManager.GetInstance().popupResult.Open(GAME_DATA.rewardBoxCount);
                GAME_DATA.rewardBoxCount = 0;
            }
            else
            {
                UIManager.GetInstance().popupResult.Open(0);
            }
        }
    }

    /// <summary>
    /// Reward box results come back as "OPENREWARDBOX_MISSION" or "OPENREWARDBOX_SOCIAL", depending
    /// on the type sent.
    /// </summary>
    public void SendOpenBox(string type_p)
    {
        ShowProgress();
        LormevexServer.instance.sendOpenRewardBox(type_p);
    }

    /// <summary>
    /// The flag lets the "get_friendlist" reply open the invite popup.
    /// </summary>
    public void SendGetFriendList()
    {
        ShowProgress();
        isRequestOpenInviteFreinds = true;
        LormevexServer.instance.getFriendList();
    }

    /// <summary>
    /// Uses the menu entry at index_p. With enough gold it confirms and stores the quantity for
    /// SendBuyShoesNow; otherwise it offers the gold shop.
    /// </summary>
    public void SendBuyShoes(int index_p)
    {
        ShopDatas SD = ShopDatas.GetInstance();
        PlayerInfo PI = PlayerInfo.GetInstance();
        int gold = (int)PI.gold;
        int price = SD.shoesPriceMenu[index_p].cost_gold;
        if (gold >= price)
        {
            _reservateBuyShoe = SD.shoesPriceMenu[index_p].quentity;
            UISystemPopup.OpenPopup(string.Empty, 
                        string.Format(TextDatas.POPUP_BUY_SHOES_CONFORM_CONTENT,
                         _reservateBuyShoe, price), "ok_cancel", SendBuyShoesNow);
        }
        else
        {
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE,
                                    TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel",
                                    UISystemPopup.OpenPopupShopGold, false, 3, 0f, 0);
        }
    }
    
    void SendBuyShoesNow()
    {       
        ShowProgress();
        LormevexServer.instance.buyLife(_reservateBuyShoe);
    }
    
    /// <summary>
    /// Buys directly without a confirmation popup.
    /// </summary>
    public void SendBuyShoesNow(int itemValue)
    {
        ShowProgress();
        LormevexServer.instance.buyLife(itemValue);
    }
    
    /// <summary>
    /// Uses the carrier purchase popup when checkAbleChinaMobilePayment picks a package; otherwise
    /// it offers the money shop.
    /// </summary>
    public void needMoreMoney(int need)
    {
        if (checkAbleChinaMobilePayment(need))
        {
            UISystemPopup.OpenPopup(string.Empty, getMsgMoneyByCM(), "ok_cancel", send_BuyMoneyByCM);
        }
        else
        {
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoMoneyShop, false, 2, 0f, 0);
        }
    }
    
    /// <summary>
    /// Starts the PlayGame timing event that SendFinishGame ends.
    /// </summary>
    public void SendStartGame(string chatCode_p, string vehicleCode_p, string pet_p, string pet2_p, string items)
    {
        LormevexServer.instance.sendStart(chatCode_p, vehicleCode_p, pet_p, pet2_p, items);
		FiveRocks.TrackEventStart("PlayGame");
    }

    /// <summary>
    /// Caches every argument and the play log before sending, so a failed "FINISH" can be resent
    /// unchanged. The retry counter is reset to RECONNECT_RETRY_NUMS each time.
    /// </summary>
    public void SendFinishGame(int totalScore_p, int distance_p, int money_p, int passedFriendsNum_p)
    {
        ShowProgress();

        _leftReconnectNums = RECONNECT_RETRY_NUMS;

        _lastSendedTotalScore = totalScore_p;
        _lastSendedDistance = distance_p;
        _lastSendedMoney = money_p;
        _lastSendedPassedFriendsNum = passedFriendsNum_p;
        _lastSendedLog = PlayerInfo.GetInstance().log.ToString();

        // The mission flag sent is 1 when MissionData reports completion and 0 otherwise, and it
        // is cached for a resend.
        if (MissionData.CheckComplete())
        {
            _lastSendedMissionComplete = 1;
            LormevexServer.instance.sendFinish(totalScore_p, distance_p, money_p, 1, passedFriendsNum_p, PlayerInfo.GetInstance().log.ToString());
        }
        else
        {
            _lastSendedMissionComplete = 0;
            LormevexServer.instance.sendFinish(totalScore_p, distance_p, money_p, 0, passedFriendsNum_p, PlayerInfo.GetInstance().log.ToString());
        }
        PlayerInfo PI = PlayerInfo.GetInstance();
        // Reads readyItems slots 0 to 3, so at least four ready-item slots are expected.
        FiveRocks.TrackEventEnd("PlayGame", "{\"dist\":" + distance_p + ",\"gold\":" + money_p + ",\"score\":" + totalScore_p + ",\"char\":" + PI.nowPlayingChar + ",\"ride\":" + PI.nowPlayingVehicle + ",\"pet1\":" + PI.pet + ",\"pet2\":" + PI.pet2 + ",\"Item1\":" + PI.readyItems[0] + ",\"Item2\":" + PI.readyItems[1] + ",\"Item3\":" + PI.readyItems[2] + ",\"Item4\":" + PI.readyItems[3] + "}");
    }
    
    public void SendRubyRelay()
    {
        ShowProgress();
        LormevexServer.instance.sendRubyRelay();
    }
    
    /// <summary>
    /// Same flow as SendBuyShoes, using the money menu and storing the quantity for
    /// SendBuyMoneyNow.
    /// </summary>
    public void SendBuyMoney(int index_p)
    {
        ShopDatas SD = ShopDatas.GetInstance();
        PlayerInfo PI = PlayerInfo.GetInstance();
        int gold = (int)PI.gold;
        int price = SD.moneyPriceMenu[index_p].cost_gold;
        int quentity = SD.moneyPriceMenu[index_p].quentity;
        if (gold >= price)
        {
            _reservateBuyMoney = quentity;
            UISystemPopup.OpenPopup(string.Empty, 
                                    string.Format(TextDatas.POPUP_BUY_MONEY_CONFORM_CONTENT,quentity, price), 
                                    "ok_cancel", SendBuyMoneyNow);
        }
        else
        {
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE,
                                    TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel",
                                    UISystemPopup.OpenPopupShopGold, false, 3, 0f, 0);
        }
    }
    
    void SendBuyMoneyNow()
    {
        ShowProgress();
        LormevexServer.instance.buyCoin(_reservateBuyMoney);
    }
    
    public void SendBuyMoneyNow(int itemValue)
    {
        ShowProgress();
        LormevexServer.instance.buyCoin(itemValue);
    }

    public void SendBuyGold(int index_p)
    {
        SendBuyGold(index_p, string.Empty, string.Empty);
    }

	/// <summary>
	/// In gift mode index_p counts only entries marked gift "Y". For example, with gift flags
	/// N,Y,N,Y, index_p 1 maps to menu index 3. If no gift entry matches, index_p is used
	/// unchanged.
	/// </summary>
	public void SendBuyGold(int index_p, string giftUserId_p, string giftUserName_p)
    {
        ShopDatas SD = ShopDatas.GetInstance();

        // gift일 경우 인댁스가 다름.
        if (!string.IsNullOrEmpty(giftUserId_p))
        {
            int index = 0;
            for (int i = 0; i < SD.goldPriceMenu.Length; i++)
            {
                if (SD.goldPriceMenu[i].gift == "Y")
                {
                    if (index == index_p)
                    {
                        index_p = i;
                        break;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
        }

        int amount = SD.goldPriceMenu[index_p].quentity;
        _reservateBuyGold = amount;
        _reservateBuyGoldId = SD.goldPriceMenu[index_p].id;

        ItemPrice ip = Shop.getGoldItemById(_reservateBuyGoldId);
		
        // The carrier wording applies only when the package's cash value is below 30,
        // PandoraManager reports isChinaMobile, and the package has a cm_code other than "0".
        bool isChinaMobileMsg = System.Single.Parse(ip.cash) < 30 && PandoraManager.instance.isChinaMobile && ip.cm_code != "0";
        
        if (!string.IsNullOrEmpty(giftUserId_p))
        {
            _reservateGiftTargetId = giftUserId_p;
            UISystemPopup.OpenPopup(string.Empty, TextDatas.GetInstance().GetTextFromServer("SENDMSGPOPUP_GIFTRUBY_CONFIRM", string.Empty, giftUserName_p, _reservateBuyGold.ToString()), "ok_cancel", SendGift);
        }
        else
        {
            string message = string.Empty;
            
            if (isChinaMobileMsg)
            {
                // The third format value is cash times 100; for example, a cash value of "6" gives
                // "600".
                message = string.Format(TextDatas.POPUP_BUY_GOLD_CONFORM_CONTENT_CHINAMOBILE, _reservateBuyGold, ip.cash, (System.Single.Parse(ip.cash) * 100).ToString());
            }
            else
            {
                message = string.Format(TextDatas.POPUP_BUY_GOLD_CONFORM_CONTENT, _reservateBuyGold);
            }
            
            // Clearing the gift target keeps a previous gift recipient from carrying over into a
            // normal purchase.
            _reservateGiftTargetId = string.Empty;
            UISystemPopup.OpenPopup(string.Empty, message,
                                "ok_cancel",
                                SendBuyGoldNow);
        }
    }
    
    /// <summary>
    /// Sends sendAcount before buyItemByID, using the id stored by SendBuyGold.
    /// </summary>
    public void SendBuyGoldNow()
    {
        ShowProgress();
        LormevexServer.instance.sendAcount();
		LormevexServer.instance.buyItemByID(_reservateBuyGoldId);
    }
    
    /// <summary>
    /// Same two calls for an explicit id, without showing the loading indicator.
    /// </summary>
    public void SendBuyGoldNow(string itemID)
    {
        LormevexServer.instance.sendAcount();
		LormevexServer.instance.buyItemByID(itemID);
    }
	
    /// <summary>
    /// Sends the package and recipient that SendBuyGold stored in gift mode.
    /// </summary>
    public void SendGift()
    {
        UISystemPopup.ViewLoadingProgress();
        LormevexServer.instance.giftItem(_reservateBuyGoldId, _reservateGiftTargetId);
    }
    
    /// <summary>
    /// Prices scale with quantity; for example, cost_money 100 bought 3 times needs 300. A price of
    /// 0 never blocks. Money shortage is checked before gold shortage, and index 3 also needs at
    /// least one unlocked character other than CHAR1.
    /// </summary>
    public void SendBuyItem(int itemIndex_p, int quentity_p)
	{
		if (itemIndex_p >= 0)
		{
			PlayerInfo PI = PlayerInfo.GetInstance();
			int money = PlayerInfo.GetInstance().getMyMoney();
			int gold = (int)PlayerInfo.GetInstance().gold;
			
			int price_money;
			int price_gold;
			price_money = ShopDatas.GetInstance().shopItems[itemIndex_p].cost_money * quentity_p;
			price_gold = ShopDatas.GetInstance().shopItems[itemIndex_p].cost_gold * quentity_p;
			string buyItemCode = ShopDatas.GetInstance().shopItems[itemIndex_p].id;
			
			needMoney = price_money;
			bool isAbleToBuy = true;
			
			if (money < price_money && price_money > 0)
            {
                isAbleToBuy = false;
                if (checkAbleChinaMobilePayment(needMoney))
                {
                    UISystemPopup.OpenPopup(string.Empty, getMsgMoneyByCM(), "ok_cancel", send_BuyMoneyByCM);
                }
                else
                {
                    UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.OpenPopupShopMoney, false, 2, 0f, 0);
                }
		    }
		    else if (gold < price_gold && price_gold > 0)
		    {
                isAbleToBuy = false;
			    UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE,
			                        TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel",
			                        UISystemPopup.OpenPopupShopGold, false, 2, 0f, 0);
		    }
			else if(itemIndex_p == 3)
			{
				int normalNum = 0;
				foreach(string str in PI.unlockCharsDic.Keys)
				{
					if(str != "CHAR1")
					{
						 normalNum++;
					}
				}
				 
				if(normalNum == 0)
				{
                    isAbleToBuy = false;
					UISystemPopup.OpenPopup(string.Empty, TextDatas.NOTICE_RELAY_RULE, "ok");
				}
			}

            if (isAbleToBuy)
            {
                // Indices 4 and 5 are not bought here: 4 opens the pet list and 5 asks to confirm
                // a pet slot. Every other index is sent to the server.
                if (itemIndex_p == 4)
                {
					UIManager.GetInstance().popupChangePet.Open(true, "MODE_LIST");
                }
                else if (itemIndex_p == 5)
                {
                    UISystemPopup.OpenPopup(string.Empty, string.Format(TextDatas.POPUP_BUY_PETSLOT, ShopDatas.GetInstance().petSlotPrice.ToString()), "ok_cancel", SendAddPetSlot);
                }
				else
				{
                    ShowProgress();
                    LormevexServer.instance.sendBuyItem(buyItemCode);
				}
            }
		}
	}
    
    /// <summary>
    /// Formats selectedIP's cash, money and cash times 100. It depends on
    /// checkAbleChinaMobilePayment having chosen a package.
    /// </summary>
    private string getMsgMoneyByCM()
    {
        return string.Format(TextDatas.CM_POPUP_BUY_MONEY_CONTENT, selectedIP.cash, selectedIP.money, int.Parse(selectedIP.cash) * 100);
    }
    
    /// <summary>
    /// Nothing is sent if no package was chosen.
    /// </summary>
    private void send_BuyMoneyByCM()
    {
        if (selectedIP != null)
        {
            LormevexServer.instance.buy_CM_ItemByID(selectedIP.name);
        }
    }
    
    public void SendAddPetSlot()
    {
        ShowProgress();
        LormevexServer.instance.sendAddPetSlot();
    }
	
	public void SendBuyItemNow(string itemCode)
	{
		ShowProgress();
		LormevexServer.instance.sendBuyItem(itemCode);
	}
	
    /// <summary>
    /// Unlocks only when both money and gold suffice. Otherwise, if the character costs any money,
    /// the money route is offered; only money-free characters reach the gold prompt.
    /// </summary>
    public void SendBuyCharacter(string code_p)
    {
        int money = PlayerInfo.GetInstance().getMyMoney();
        int gold = (int)PlayerInfo.GetInstance().gold;
        int price_money = ShopDatas.GetInstance().GetCharacterPrice(code_p).money;
        int price_gold = ShopDatas.GetInstance().GetCharacterPrice(code_p).gold;

        string charCode = code_p;

        needMoney = price_money;
        if (money >= needMoney && gold >= price_gold)
        {
            ShowProgress();
            LormevexServer.instance.sendCharacterUnlock(charCode);
        }
        else if(needMoney > 0)
        {
            if (checkAbleChinaMobilePayment(needMoney))
            {
                UISystemPopup.OpenPopup(string.Empty, getMsgMoneyByCM(), "ok_cancel", send_BuyMoneyByCM);
            }
            else
            {
                UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoMoneyShop, false, 2, 0f, 0);
            }
        }
        else if(price_gold > 0)
        {
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE,
                                TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel",
                                UISystemPopup.GetInstance().OnGoGoldShop, false, 3, 0f, 0);
        }
    }
    
    /// <summary>
    /// On a gold shortage, the vehicle popup's unlockingCode is cleared before the gold shop is
    /// offered.
    /// </summary>
    public void SendBuyVehicle(string code_p)
    {
        int gold = (int)PlayerInfo.GetInstance().gold;
        int price_gold = ShopDatas.GetInstance().GetVehiclePrice(code_p).gold;
        string vehicleCode = code_p;

        if (gold >= price_gold)
        {
            ShowProgress();
            LormevexServer.instance.sendRideUnlock(vehicleCode);
        }
        else
        {
            UIManager.GetInstance().popupChangeVehicle.unlockingCode = null;
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE,
                                TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel",
                                UISystemPopup.GetInstance().OnGoGoldShop, false, 3, 0f, 0);
        }
    }
    
    /// <summary>
    /// Skips the gold check and unlocks the given vehicle directly.
    /// </summary>
    public void SendBuyVehicleForPromotion(string code_p)
    {
        ShowProgress();
        LormevexServer.instance.sendRideUnlock(code_p);
    }

    /// <summary>
    /// Unlocks a pet when money covers petPrice; otherwise it offers the carrier package or the
    /// money shop.
    /// </summary>
    public void SendBuyPet()
    {
        int money = PlayerInfo.GetInstance().getMyMoney();
        int price_money = (int)ShopDatas.GetInstance().petPrice;

        needMoney = price_money;
        if (money >= needMoney)
        {
            ShowProgress();
            LormevexServer.instance.sendPetUnlock();
        }
        else
        {
            if (checkAbleChinaMobilePayment(needMoney))
            {
                UISystemPopup.OpenPopup(string.Empty, getMsgMoneyByCM(), "ok_cancel", send_BuyMoneyByCM);
            }
            else
            {            
                UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.GetInstance().OnGoMoneyShop, false, 2, 0f, 0);
            }
        }
    }
    
    /// <summary>
    /// Decides whether to offer a carrier money package. It returns false off that carrier or when
    /// converting all gold into money packages would cover reqMoney. Otherwise it picks the package
    /// with the lowest cash value that brings current money up to reqMoney.
    /// </summary>
    private bool checkAbleChinaMobilePayment(int reqMoney)
    {
        if (!PandoraManager.instance.isChinaMobile)
        {
            return false;
        }        
        
        selectedIP = null;

        int myGold = (int)PlayerInfo.GetInstance().gold;
        int multiMoney = 0;
        
		ItemPrice[] libs = Shop.moneyPriceList.ToArray();
        // Sorts the packages by amount, largest first, so the greedy conversion spends gold on
        // bigger packages first.
        Array.Sort(libs, delegate(ItemPrice i0, ItemPrice i1)
        {
            return i1.amount.CompareTo(i0.amount);
        });       
        
        foreach (ItemPrice ip in libs)
        {
            // myGold is passed by reference, so each package only sees the gold left by earlier
            // ones. For example, 25 gold with packages (1000 money for 10 gold) and (300 for 5)
            // gives 1000+1000+300 = 2300.
            multiMoney += changeMoney(ip, 0, ref myGold);
        }
        
        int maxMoney = multiMoney + PlayerInfo.GetInstance().getMyMoney();
        
        Debug.Log("your max Money  : " + maxMoney);
        
        // Any shortfall the player could cover with their own gold returns false, so the normal
        // shop is offered instead. When reqMoney equals the maximum, the carrier search still
        // runs.
        if (reqMoney < maxMoney)
        {
            return false;
        }
        
        int myMoney = PlayerInfo.GetInstance().getMyMoney();
        int price = int.MaxValue;
        
        bool isAbleToBuy = false;
        foreach (ItemPrice ip in Shop.cmPriceList)
        {
            int num = myMoney + ip.money;
			
			// Keeps the lowest cash value seen among packages that bring money up to reqMoney; the
			// price starts at int.MaxValue, so the first qualifying package always wins.
			if (num >= reqMoney && price > int.Parse(ip.cash))
            {
				price = int.Parse(ip.cash);
                selectedIP = ip;
	            isAbleToBuy = true;
	        }
        }
        
        return isAbleToBuy;
    }
    
    /// <summary>
    /// Recursively buys the same package while its gold price fits the remaining gold, adding its
    /// amount each time; the recursion depth equals the number of purchases. For example, 25 gold
    /// at 10 per package buys twice, leaving 5 gold.
    /// </summary>
    private int changeMoney(ItemPrice ip, int retMoney, ref int myGold)
    {
        if (ip.gold <= myGold)
        {
            myGold = myGold - ip.gold;
            retMoney += ip.amount;
            return changeMoney(ip, retMoney, ref myGold);
        }   
        return retMoney;
    }

    /// <summary>
    /// Level-up happens only when LevelDatas allows it for the chosen kind. The price for a vehicle
    /// also depends on its evolution level. The level-up fields are written only when the request
    /// is actually sent.
    /// </summary>
    public void SendLevelUp(bool isVehicle_p)
    {
        PlayerInfo PI = PlayerInfo.GetInstance();
        int money = PI.getMyMoney();
        bool levelup = false;
        
        if (LevelDatas.GetInstance().CanLevelUpCharacter() && !isVehicle_p)
        {
            levelup = true;
            needMoney = ShopDatas.GetInstance().GetLevelUpPrice(PI.type, PI.GetCharacterLevel(), 0);
        }
        else if (LevelDatas.GetInstance().CanLevelUpVehicle() && isVehicle_p)
        {
            levelup = true;
            needMoney = ShopDatas.GetInstance().GetLevelUpPrice(PI.vehicle, PI.GetVehicleLevel(),PI.GetEvolutionVehicleLevel());
        }
        
        if (levelup)
        {
            if (money >= needMoney)
            {
                ShowProgress();
                if (!isVehicle_p)
                {
                    LormevexServer.instance.sendCharacterLevelUp(PI.type);
                    _lastLevelUpChar = PI.type;
                    _lastLevelUpVehicle = null;
                }
                else
                {
                    LormevexServer.instance.sendRideLevelUp(PI.vehicle);
                    _lastLevelUpChar = null;
                    _lastLevelUpVehicle = PI.vehicle;
                }
            }
            else
            {
                if (checkAbleChinaMobilePayment(needMoney))
                {
                    UISystemPopup.OpenPopup(string.Empty, getMsgMoneyByCM(), "ok_cancel", send_BuyMoneyByCM);
                }
                else
                {
                    UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_MONEY_TITLE, TextDatas.POPUP_BUY_MONEY_CONTENT, "ok_cancel", UISystemPopup.OpenPopupShopMoney, false, 2, 0f, 0);
                }
            }
        }
    }
    
    /// <summary>
    /// Sends the evolution when gold covers the first-stage price, without showing the loading
    /// indicator.
    /// </summary>
    public void SendEvolution()
    {   
        PlayerInfo PI = PlayerInfo.GetInstance();
        ShopDatas SD = ShopDatas.GetInstance();
        int gold = (int)PI.gold;
        int price_gold = ShopDatas.GetInstance().GetVehicleEv1Price(PI.vehicle);
        if (gold < price_gold)
        {
            UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_GOLD_TITLE, TextDatas.POPUP_BUY_GOLD_CONTENT, "ok_cancel", UISystemPopup.OpenPopupShopGold, false, 2, 0f, 0);
        }
        else
        {
            LormevexServer.instance.sendRideEvolution(PI.vehicle);
        }
    }
    
    public void SendEvolutionForPromotion(string code_p)
    {
        LormevexServer.instance.sendRideEvolution(code_p);
    }
    
    /// <summary>
    /// A tick above 2000 locks the shoes check; for example, 2500 locks it, while 2000 or less
    /// unlocks it.
    /// </summary>
    public void CheckShoesLeftTime()
    {
        if (GAME_DATA.getLifeTick() > 2000)
        {
            PlayerInfo.GetInstance().isShoesCheckLock = true;
        }
        else
        {
            PlayerInfo.GetInstance().isShoesCheckLock = false;
        }
    }
    
    /// <summary>
    /// The lock stays on until the "LIFETICK" reply clears it.
    /// </summary>
    public void SendCheckShoes()
    {
        PlayerInfo.GetInstance().isShoesCheckLock = true;
        LormevexServer.instance.checkLifeTick();
    }

    public void SendInvite(string userId_p)
    {
        ShowProgress();
        LormevexServer.instance.inviteFriend(userId_p);
    }
    
    public void SendShoes(string userId_p)
    {
        ShowProgress();
        LormevexServer.instance.sendLife(userId_p);
    }

    public void SendGetMessageList()
    {
        ShowProgress();
        LormevexServer.instance.getMessages();
    }

    public void SendLogout()
    {
        ShowProgress();
        LormevexServer.instance.kakaoLogout();
    }
    
    public void SendDropout()
    {
        ShowProgress();
        LormevexServer.instance.unregister();
    }

    /// <summary>
    /// The code is stored for the "ACCEPTLIFE" reply, which uses "ALL" to clear every message.
    /// </summary>
    public void SendReceiveShoes(string msgCode_p)
    {
        ShowProgress();
        LormevexServer.instance.acceptLife(msgCode_p);
        _sendedReceiveShoesMsgCode = msgCode_p;
    }

    /// <summary>
    /// An empty event text shows a "none" popup. Text starting with "http" is a link, optionally
    /// followed by "|" and a popup message; anything else is shown as plain text with no link.
    /// </summary>
    public void GoEventButton()
    {
        string eventText = GAME_DATA.eventButton;
        if (string.IsNullOrEmpty(eventText))
        {
            _eventURL = string.Empty;
            UISystemPopup.OpenPopup(string.Empty, TextDatas.POPUP_EVENT_BUTTON_NONE, "ok");
        }
        else if (eventText.StartsWith("http"))
        {
            string[] splitEventText = eventText.Split('|');
            if (splitEventText.Length == 1)
            {
                _eventURL = eventText;
                UISystemPopup.OpenPopup(string.Empty, TextDatas.POPUP_EVENT_BUTTON, "ok_cancel", OnGoEventPage);
            }
            else
            {
                _eventURL = splitEventText[0];
                UISystemPopup.OpenPopup(string.Empty, splitEventText[1], "ok_cancel", OnGoEventPage);
            }
        }
        else
        {
            UISystemPopup.OpenPopup(string.Empty, eventText, "ok");
        }
    }
    
    /// <summary>
    /// Does nothing when no URL was stored.
    /// </summary>
    void OnGoEventPage()
    {
        if (!string.IsNullOrEmpty(_eventURL))
        {
            Application.OpenURL(_eventURL);
        }
    }
    
    public void GoReview()
    {
        LormevexServer.instance.goReview();
    }

    public void GoMarket()
    {
        LormevexServer.instance.goMarket();
    }

    /// <summary>
    /// Opens the event reward popup only when no review event has been recorded in EventDatas.
    /// </summary>
    public void CheckEventReview()
    {
        if (!GAME_DATA.EventDatas.ContainsKey(EVENTCODE.EVT_REVIEW))
            UISystemPopup.OpenPopup(string.Empty, string.Empty, UISystemPopup.TYPE_EVENT_REWARD);
    }

    void OnEvent(string evtcode, string evtdata)
    {
        // Each event code keeps only its latest value; evtdata must parse as an integer.
        GAME_DATA.EventDatas[evtcode] = int.Parse(evtdata);
    }

    public void SendRankBoast(string userId_p)
    {
        ShowProgress();
        LormevexServer.instance.winSendLife(userId_p);
    }

    public void SendGetInvitedList()
    {
        ShowProgress();
        LormevexServer.instance.getInvitedList();
    }

    public void SendKakaoLogin()
    {
        LormevexServer.instance.kakaoLogin();
    }

    public void SendMessageBlock(Boolean isBlock_p)
    {
        ShowProgress();
        LormevexServer.instance.sendMessageBlock(isBlock_p);
    }

    public void SendAgreement()
    {
        ShowProgress();
        LormevexServer.instance.sendAgree();
    }
    
    public void SendCollectPetProduct(string petId_p)
    {
        ShowProgress();
        LormevexServer.instance.sendCollectPetProduct(petId_p);
    }
    
    /// <summary>
    /// Sends only when both a target and a material are chosen. Both codes are cleared after
    /// sending, so pressing again cannot resend the same combination.
    /// </summary>
    public void SendCombinePet()
    {
        if (!string.IsNullOrEmpty(UIManager.GetInstance().popupChangePet.combinePetCodeTarget) &&
            !string.IsNullOrEmpty(UIManager.GetInstance().popupChangePet.combinePetCodeMaterial))
        {
            ShowProgress();
            LormevexServer.instance.sendCombinePet(UIManager.GetInstance().popupChangePet.combinePetCodeTarget,
                                                UIManager.GetInstance().popupChangePet.combinePetCodeMaterial);
			UIManager.GetInstance().popupChangePet.combinePetCodeTarget = null;
			UIManager.GetInstance().popupChangePet.combinePetCodeMaterial = null;
        }
    }

    /// <summary>
    /// A negative remainder is moved forward by 604800 and the reset date is restarted. For
    /// example, -100 becomes 604700.
    /// </summary>
    public int GetRankingLeftTime()
    {
        int leftTime = GAME_DATA.getResetLeftTime();
        if (leftTime < 0)
        {
            leftTime += 604800;
            GAME_DATA.resetLeftDate = DateTime.Now;
        }
        return leftTime;
    }

    public string GetCouponURL()
    {
        return GAME_DATA.couponURL;
    }

    public string GetNowVersion()
    {
        return LormevexServer.instance.clientVer;
    }

    public string GetRecommandVersion()
    {
        return GAME_DATA.rcmClientVer;
    }

    /// <summary>
    /// The restart runs only through OnRestartApplication, so the same server-check guard applies.
    /// </summary>
    public void TooLongTimeStandby()
    {
        UISystemPopup.OpenPopup(string.Empty, TextDatas.POPUP_RESTART_APP, "ok", OnRestartApplication, true, 0, 0f, 0);
    }

    /// <summary>
    /// The stat values are stored as strings and parsed here; a null entry yields 0.
    /// </summary>
    public int GetPlayNum()
    {
        if(GAME_DATA.statDatas["PLAY"] != null)
            return int.Parse(GAME_DATA.statDatas["PLAY"]);
        return 0;
    }

    public int GetTotalDistance()
    {
        if(GAME_DATA.statDatas["DIST"] != null)
            return int.Parse(GAME_DATA.statDatas["DIST"]);
        return 0;
    }

    public int GetPassingFriendsNum()
    {
        if(GAME_DATA.statDatas["BEAT"] != null)
            return int.Parse(GAME_DATA.statDatas["BEAT"]);
        return 0;
    }

    public int GetGettingTotalMoney()
    {
        if(GAME_DATA.statDatas["MONEY"] != null)
           return int.Parse(GAME_DATA.statDatas["MONEY"]);
        return 0;
    }

    /// <summary>
    /// Returns null when the server sent no advertisement, and the same holds for the box image
    /// below.
    /// </summary>
    public string GetAdvertisementBtnURL()
    {
        if (GAME_DATA.advertisement == null) return null;
        return GAME_DATA.advertisement.imgUrl_RunButton;
    }

    public string GetAdvertisementBoxURL()
    {
        if (GAME_DATA.advertisement == null) return null;
        return GAME_DATA.advertisement.imgUrl_RewardBox;
    }
}
