/*
 * Runs the client side of a game's server protocol as one MonoBehaviour. Each public send method
 * fills a ToS_ packet with userID and accesstoken and hands it to LormevexServerConnecter. The
 * matching private completion casts the reply to its ToC_ type, copies fields into GAME_DATA, Shop
 * and SystemData, and reports through serverComplete or ServerError. checkChangedData is the
 * shared step for game-server replies, applying player values, prices and owned characters, rides
 * and pets. Calls must come in order: serverStart sets authURL, getAuth then sets accesstoken and
 * gameServerURL for the later requests, and sendStart stores the session key that sendFinish signs
 * with.
 */
using UnityEngine;
using System.Collections.Generic;

using lormevex;

/// <summary>
/// Expects one instance in the scene: Awake stores it in _instance, and other code reaches it
/// through the static instance property.
/// </summary>
public class LormevexServer : MonoBehaviour
{

	
	/// <summary>
	/// Start reads URL, gameCode, version and name from this ServerInfo into the fields below, so
	/// it has to be assigned before Start runs.
	/// </summary>
	public ServerInfo _currentServerInfo;

	/// <summary>
	/// to make game
	/// </summary>
	public string projectName = string.Empty;
	public bool isMakeDateFolder = true;
	public string buildFileName = string.Empty;
	public string keyStorePass = string.Empty;
	public string keyAliasPass = string.Empty;
	/// <summary>
	/// 0-REAL 1-BETA 2-ALPHA
	/// </summary>
	public enum SERVER
	{
		REAL = 0,
		BETA,
		ALPHA
	}
	public SERVER _targetServer = SERVER.ALPHA;

    /// <summary>
    /// Holds one ServerInfo per server in the order ALPHA, BETA, REAL. An index into this array
    /// does not match the enum's numeric value: index 0 is ALPHA while REAL is 0.
    /// </summary>
    public ServerInfo[] serverList = new ServerInfo[3]
    {
        new ServerInfo(SERVER.ALPHA),
        new ServerInfo(SERVER.BETA),
        new ServerInfo(SERVER.REAL),
    };

    /// <summary>
    /// System 캐릭터
    /// 물획 secu- 획홀 system-
    /// </summary>
	public string secuChar = "@";
	
	/// <summary>
	/// 인증패킷 접속서버 URL
	/// </summary>
	public string authURL = string.Empty;

	/// <summary>
	/// gate 서버 Domain
	/// </summary>
	public string serverDomain = "http://gate.example";
	
	
	
	/// <summary>
	/// 게임코드 - Pd
	/// </summary>
	public string gameCode = "psp";
	
	/// <summary>
	/// 클라이언트 버전
	/// </summary>
	public string clientVer = "1.0";
	
	/// <summary>
	/// _clientVer keeps the bare version from ServerInfo, while clientVer may get a server-name
	/// suffix in Start. The START and AUTH packets send _clientVer with "A" in front.
	/// </summary>
	public string _clientVer = "1.0";
	/// <summary>
	/// Stays empty until getAuthComplete stores the URL from the AUTH reply; every game request
	/// after AUTH is posted to it.
	/// </summary>
	string gameServerURL = string.Empty;

	public float severTimeOutDelay = 10;

	
	//HideInInspector\\

	/// <summary>
	/// 유저ID (Hash적용된)
	/// </summary>
	[HideInInspector]
	public string userID = string.Empty;
	
	/// <summary>
	/// accesstoken is set by getAuthComplete and sent in every game-server packet. game_skey holds
	/// the session key from the PLAYGAME reply, which sendFinish hashes into its signature.
	/// </summary>
	string accesstoken = string.Empty;
	string game_skey = string.Empty;
	public enum LORMEVEX_STATE
	{
		READY,
		AUTH,
		INIT,
		START,
		FINISH,
		BUYITEM,
		ETC
	}

	float kakaoTimeOutDelay = 5;
	LORMEVEX_STATE lormevexState = LORMEVEX_STATE.READY;
	
	
	#region Callback Handler
	
	/// <summary>
	/// Receives the command name of each handled reply, such as AUTH, INIT or a request's msg
	/// string. It also receives the fixed names kakao_login, get_friendlist, kakao_logout and
	/// sinaweibo_login from the platform callbacks. AutoLogin and kakaoLogin add serverAutoInit to
	/// it.
	/// </summary>
	public delegate void ServerRequsetComplete(string cmd);
	public ServerRequsetComplete onServerReqComplete = null;
	
	/// <summary>
	/// Receives the command, message, error code and error level; ServerError fills the code and
	/// level from ErrorMsgString where it can.
	/// </summary>
	public delegate void ServerRequestError(string cmd, string msg, int errCode, int errLv);
	public ServerRequestError	onServerReqError = null;

	public delegate void ServerState(string msg);
	public ServerState onServerState = null;
	
	public delegate void EventComplete(string evtcode, string evtdata);
	public EventComplete onEvent = null;

	/// <summary>
	/// Receives the MODE, MSG and URL fields of the check.php reply.
	/// </summary>
	public delegate void ServerCheck(int kind, string msg, string url);
	public ServerCheck onServerCheck = null;
	
	/// <summary>
	/// Receives the notice mode parsed to an int, the notice message and the ccs field of the START
	/// reply.
	/// </summary>
	public delegate void ServerStart(int kind, string msg, string ccs);
	public ServerStart onServerStart = null;

	#endregion
	
	string secu(params string[] args)
	{
		string[] secu = new string[args.Length];
		for(int i =  0 ;i <args.Length ; i++)
		{
			secu[i] = secuChar+args[i]+secuChar;
		}
		return SecurityData.SHAstring(string.Join("_", secu));
	}

	private LormevexServerConnecter _connecter;
	/// <summary>
	/// Fetches LormevexServerConnecter.instance on first use and sets its onServerReqError to
	/// ServerError with =, which replaces any handler set there before. Every request in this class
	/// goes through this property, so the wiring is in place before the first request is sent.
	/// </summary>
	private LormevexServerConnecter connecter
	{
		get
		{
			if(_connecter == null)
			{
				_connecter = LormevexServerConnecter.instance;
				_connecter.onServerReqError = new LormevexServerConnecter.ServerRequestError(ServerError);
			}
			return _connecter;
		}
	}
	
	
	#region instance
	private static LormevexServer _instance;
	/// <summary>
	/// Logs an error when no instance has woken yet, but still returns null, so callers that run
	/// before Awake get null.
	/// </summary>
	public static LormevexServer instance
	{
		get{
			if(_instance == null)
			{	GUIDebug.LogError("NULL Instace..LormevexServer");
			}
			return _instance;
		}
	}
	#endregion


	void Awake()
	{
		// The last LormevexServer to run Awake becomes the one returned by instance.
		_instance = this;	

	}
	// Use this for initialization
	void Start () {
		if(_currentServerInfo == null)
		{
			GUIDebug.LogError("please set serverInfo");
		}
		
		// Copies the connection settings from _currentServerInfo, overriding whatever the
		// inspector held for these fields.
		serverDomain = _currentServerInfo.URL;
		gameCode = _currentServerInfo.gameCode;
		clientVer = _currentServerInfo.version;
		// Any server other than REAL gets its name appended to clientVer. Version 1.0 on BETA
		// gives "1.0_BETA", while _clientVer stays "1.0".
		if(_currentServerInfo.name != SERVER.REAL.ToString())
		{
			clientVer = clientVer + "_"+_currentServerInfo.name;
		}
		_clientVer = _currentServerInfo.version;
		// secuChar is forced back to "@" here, so an inspector value never reaches secu.
		secuChar = "@";
		

	}

	public int purchasedGold = 0;
    public string lastUnlockedPetCode;

    /// <summary>
    /// Handles one purchase at a time: it first removes itself from
    /// PandoraManager.onPurchaseSuccess, so each new purchase has to subscribe it again, as the buy
    /// methods do.
    /// </summary>
    void onPurchaseSuccess(string addInfo)
    {
        PandoraManager.instance.onPurchaseSuccess -= onPurchaseSuccess;
        GUIDebug.Log("onPurchaseSuccess!!!!");
        // Gift purchases carry "GIFTTO:" plus the receiver's id in addInfo. Substring(7) drops
        // that seven-character prefix, so "GIFTTO:abc" yields "abc", provided the prefix starts
        // the string.
        if(addInfo.IndexOf("GIFTTO:") > -1)
        {
            string toId = addInfo.Substring(7);
            if(GAME_DATA.textDatas.ContainsKey("SENDMSGPOPUP_GIFTRUBY_CONFIRM"))
            {
                string giftTextMsg = sendMsgParse(GAME_DATA.textDatas["SENDMSGPOPUP_GIFTRUBY_CONFIRM"], toId);
                PandoraManager.instance.Pf360SendGiftMessage(toId, giftTextMsg, "gift");
            }
        }     
        // Gift and plain purchases both end by reporting PAYMENT as complete.
        serverComplete("PAYMENT");
    }

    public void postingScreenShotSinaweibo()
    {
        PandoraManager.instance.checkWeiboBind();
    }

	#region  결제 - REFRESHBILLING
	
	/// <summary>
	/// Sends REFRESHBILLING with the current user and token; the reply goes through
	/// checkChangedData like every other game reply, so updated currency values reach GAME_DATA.
	/// </summary>
	public void checkPayment()
	{
		string msg = "REFRESHBILLING";
		ToS_REFRESHBILLING tos = new ToS_REFRESHBILLING();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, checkPaymentComplete);
	}

	private void checkPaymentComplete(string cmd, object data)
	{
		checkChangedData(cmd, data);
        serverComplete(cmd);
	}

    #endregion

    #region 구매관련

    public void buyItemByID(string itemID)
    {
        // Removing the handler before adding it keeps onPurchaseSuccess subscribed at most once,
        // however many purchases are started.
        PandoraManager.instance.onPurchaseSuccess -= onPurchaseSuccess; 
        PandoraManager.instance.onPurchaseSuccess += onPurchaseSuccess; 
        string gameInfo = "USERID:"+GAME_DATA.localUser.userID;


        ItemPrice itemPrice =  Shop.getGoldItemById(itemID);
        // Items priced under 30 with a cm_code other than "0" are paid by SMS when PandoraManager
        // reports isChinaMobile. Every other case goes through payment360.
        if(float.Parse(itemPrice.cash) < 30 &&  PandoraManager.instance.isChinaMobile && itemPrice.cm_code != "0")
        {
            // The SMS body joins PandoraManager's fixed parts, the item's cm_code and zeroStr,
            // then the user id with "u_" in front, left-padded to 16 characters with "0".
            string reqStr = PandoraManager.instance.cm_startStr + PandoraManager.instance.cpID+ PandoraManager.instance.cpServiceID;
            reqStr = reqStr + itemPrice.cm_code;
            reqStr +=  PandoraManager.instance.zeroStr;
            reqStr += makeNString("u_"+GAME_DATA.localUser.userID,16,"0");  
            PandoraManager.instance.sendSMS("106588992", reqStr);
            // The SMS path waits for no reply here. Unity's Invoke runs chinaMobilePaymentComplete
            // after 10 seconds, and that method reports PAYMENT.
            Invoke("chinaMobilePaymentComplete", 10);
            GUIDebug.Log("CHINA MOBILE SMS : "+ reqStr);
        }else
        {
        Pf360PaymentInfo payment = new Pf360PaymentInfo();
        // The price string is scaled by 100 before it is sent, so a cash value of "6" becomes
        // amount "600" and "6.5" becomes "650".
        payment.amount = (float.Parse(itemPrice.cash)*100).ToString();
        payment.notifyUri = GAME_DATA.notifyUri;
        GUIDebug.Log(payment.notifyUri);
        payment.productName = itemPrice.displayName;
            payment.productID = itemID;
        // appExt1 carries "USERID:" plus the user id. onPurchaseSuccess only reacts specially to
        // the "GIFTTO:" tag, which giftItem sets instead.
        payment.appExt1 = gameInfo;

        PandoraManager.instance.payment360(payment);
        }
    }

    /// <summary>
    /// Looks up itemID in the cmPriceList entries and only ever takes the SMS path. When
    /// isChinaMobile is false or cm_code is "0", nothing is sent, but onPurchaseSuccess stays
    /// subscribed.
    /// </summary>
    public void buy_CM_ItemByID(string itemID)
    {
        PandoraManager.instance.onPurchaseSuccess -= onPurchaseSuccess;
        PandoraManager.instance.onPurchaseSuccess += onPurchaseSuccess;
        string gameInfo = "USERID:" + GAME_DATA.localUser.userID;


        ItemPrice itemPrice = Shop.getCMItemByID(itemID);
        if (PandoraManager.instance.isChinaMobile && itemPrice.cm_code != "0")
        {
            string reqStr = PandoraManager.instance.cm_startStr + PandoraManager.instance.cpID + PandoraManager.instance.cpServiceID;
            reqStr = reqStr + itemPrice.cm_code;
            reqStr += PandoraManager.instance.zeroStr;
            reqStr += makeNString("u_" + GAME_DATA.localUser.userID, 16, "0");
            PandoraManager.instance.sendSMS("106588992", reqStr);
            Invoke("chinaMobilePaymentComplete", 10);
            GUIDebug.Log("CHINA MOBILE SMS : " + reqStr);
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the string passed to Invoke in both buy
    /// methods.
    /// </summary>
    void chinaMobilePaymentComplete()
    {
        PandoraManager.instance.onPurchaseSuccess -= onPurchaseSuccess;
        serverComplete("PAYMENT");
    }

    /// <summary>
    /// Left-pads org with blinkStr, calling itself until the length reaches n. For example, "u_123"
    /// with n 16 and "0" becomes eleven zeros followed by "u_123". Strings already n long or longer
    /// come back unchanged. An empty pad is replaced by a space, so every call grows the string. A
    /// pad longer than one character can go past n.
    /// </summary>
    string makeNString(string org, int n, string blinkStr)
    {
        string ret = org;
        if(blinkStr.Length <= 0)
        {
            blinkStr = " ";
        }
        if(ret.Length < n)
        {
            ret = blinkStr + ret;
            return makeNString(ret, n, blinkStr);
        }
        return ret;

    }

    /// <summary>
    /// Follows the payment360 flow of buyItemByID without the SMS branch. appExt1 is "GIFTTO:" plus
    /// target_uid, so onPurchaseSuccess sends the gift message once the payment succeeds.
    /// </summary>
    public void giftItem(string itemID, string target_uid)
    {
        PandoraManager.instance.onPurchaseSuccess -= onPurchaseSuccess;
        PandoraManager.instance.onPurchaseSuccess += onPurchaseSuccess;
        string gameInfo = "GIFTTO:" + target_uid;


        ItemPrice itemPrice = Shop.getGoldItemById(itemID);
        Pf360PaymentInfo payment = new Pf360PaymentInfo();
        payment.amount = (float.Parse(itemPrice.cash) * 100).ToString();
        payment.notifyUri = GAME_DATA.notifyUri;
        payment.productName = itemPrice.displayName;
        payment.productID = itemID;
        payment.appExt1 = gameInfo;

        PandoraManager.instance.payment360(payment);
    }

    #endregion

    #region 인증관련 - CHECK
    /// <summary>
	/// 서버상태 확인
	/// </summary>
	public void serverCheck()
	{
		string ua = "A";
        if (Application.platform == RuntimePlatform.Android)
        {
            ua = "A";
        }
        else
        {
            ua = "I";
        }
		
		// The check request goes out with isCheckHash off, and only serverCheck_Complete turns it
		// back on, so the check reply is handled without the connecter's hash check.
		connecter.isCheckHash = false;
		// Posts to serverDomain/gameCode/check.php with the OSTYPE query, an empty command name,
		// no packet, and 20 as the last argument.
		connecter.request(string.Empty, serverDomain + "/" + gameCode + "/check.php?OSTYPE=" + ua, null, serverCheck_Complete, 20);
	}
	
	/// <summary>
	/// 서버상태 확인 완료
	/// </summary>
	/// <param name="cmd"></param>
	/// <param name="data"></param>
	void serverCheck_Complete(string cmd, object data)
	{
		connecter.isCheckHash = true;
		// The reply is cast straight to ToC_CHECK, so the connecter must produce that type for
		// this request.
		ToC_CHECK toc = (ToC_CHECK)data;
		
		if (onServerCheck != null)
		{		
			onServerCheck(toc.MODE, toc.MSG, toc.URL);
		}
	}
	
	#endregion

	#region 서버시작 - START
	/// <summary>
	/// 서버 시작정보 요청
	/// </summary>
	public void serverStart(string startUrl)
	{
		// The version sent is "A" followed by _clientVer, for example "A1.0", whatever server
		// suffix clientVer carries.
		string _ver = string.Empty;
		_ver = "A";
		_ver += _clientVer;

		ToS_START tos = new ToS_START();
		tos.clientVersion = _ver;
		tos.cmd = tos.GetType().Name;

		// START is posted to the caller's startUrl, not to serverDomain or gameServerURL.
		connecter.request(string.Empty, startUrl, tos, serverStart_Complete, 20);
	}

	void serverStart_Complete(string cmd, object data)
	{
		ToC_START toc = (ToC_START)data;

		// tip holds several tips separated by '|', so "a|b" adds "a" and "b" to todayTips. The
		// list is not cleared here, so a second START reply appends to it.
		GAME_DATA.todayTip = toc.tip;
		System.Text.StringBuilder tipBuilder = new System.Text.StringBuilder(toc.tip);
		string[] tipArr = tipBuilder.ToString().Split('|');
		for(int i = 0; i < tipArr.Length; i++)
		{
			GAME_DATA.todayTips.Add(tipArr[i]);
		}

		// A null tokenUrl leaves the platform's auth URL as it was.
		if(toc.tokenUrl != null)
		{
			PandoraManager.instance.Pf360SetAuthURL(toc.tokenUrl);
		}
		// authURL has to be set here before getAuth runs, because AUTH is posted to it.
		authURL = toc.authUrl;

		if(onServerStart != null)
		{
			// noticeMode must be an integer string; int.Parse throws on anything else.
			onServerStart(int.Parse(toc.noticeMode), toc.noticeMsg, toc.ccs);
		}
	}

	/// <summary>
	/// Returns the text after the first c. When c is absent, IndexOf gives -1, so the whole string
	/// comes back.
	/// </summary>
	string getScData(string str, char c)
	{
		return str.Substring(str.IndexOf(c) + 1);
	}

	#endregion

    #region 신규 접속 패킷 - INIT
	/// <summary>
	/// 신규 접속 인증
	/// </summary>

	public void getAuth(string _userID, string kakaoToken, string[] friendIDs)
	{
		// An empty user id or token stops the login with error 10005 reported under AUTH, so
		// serverAutoErr still gets the chance to end an auto-login.
		if(_userID == string.Empty || kakaoToken == string.Empty)
		{
			GUIDebug.LogError("Empty info userID : "+ _userID +"  kakaoToken : "+ (kakaoToken == string.Empty ? "empty" : "set")); 
			ServerError("AUTH", 10005);
			return;
		}
		
		
		string _ver = string.Empty;
		_ver = "A";
		_ver += _clientVer;
		
		
		// userID is stored before the request, so every later packet carries it, even if AUTH
		// fails.
		userID = _userID;
		
		ToS_AUTH tos = new ToS_AUTH();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		// The token is encrypted with SecurityData.EncryptData. The key is the first 24 characters
		// of the SHA string of userID, and a literal is passed as the third argument. The server
		// has to derive the same key from the same user id.
		tos.kakaoToken = SecurityData.EncryptData(kakaoToken, SecurityData.SHAstring(userID).Substring(0,24),"WRKTOKEN");
		tos.clientVersion = _ver;
		// Copies friendIDs into a new array so the packet does not share the caller's array;
		// friendIDs must not be null.
		string[] fIdArr = new string[friendIDs.Length];
        int cc = 0;
        foreach(string fid in friendIDs)
        {
            fIdArr[cc] = fid;
            cc++;
        }
		tos.friends = fIdArr;

		
		tos.deviceName = PandoraManager.instance.DEVICENAME;
		tos.osInfo = PandoraManager.instance.OSversion;
		tos.macAddress = PandoraManager.instance.MACAddress;
		tos.appId = PandoraManager.instance.appID;
		
		// The command name AUTH is what serverAutoInit and serverAutoErr look for.
		connecter.request("AUTH", authURL, tos, getAuthComplete, 20);
	}




	void getAuthComplete(string cmd, object data)
	{
		ToC_AUTH toc = (ToC_AUTH)data;
		
		// The access token and game server URL from this reply are the shared state every game
		// request below depends on; they stay empty until this runs.
		accesstoken = toc.accessToken;
        gameServerURL = toc.gameUrl;

        FiveRocksUnity.FiveRocks.TrackEvent("wr_GameServerAuth_Complete");
      
		// Reporting AUTH lets serverAutoInit start INIT while a login flow is subscribed.
		serverComplete("AUTH");
	}


	public void sendInit()
	{
       
        // Reports GAME_SEVER_INIT before the packet is built, so listeners see the state change
        // before the request goes out.
        if(onServerState != null)
        {
            onServerState.Invoke(lormevex.ServerStateMsg.GAME_SEVER_INIT);
        }

        string msg = "INIT";
		
		ToS_INIT tos = new ToS_INIT();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
        tos.accessToken = accesstoken;
		// countryCode is sent lowercased, so the server receives "cn".
		string lang = "CN";
        if (string.IsNullOrEmpty(lang))
        {
            lang = "kr";
        }
		tos.countryCode = lang.ToLower();
        // The push registration id is sent only until it has been confirmed: sendInitComplete
        // writes "TRUE" to PlayerPrefs once push_RegID is non-empty.
        if (!PlayerPrefs.HasKey("isSendPushRegID") || (PlayerPrefs.GetString("isSendPushRegID") != "TRUE")) 
        {
            tos.deviceToken = PandoraManager.instance.push_RegID;
            GUIDebug.Log("-----SET DEVICETOKEN\n" + PandoraManager.instance.push_RegID);
        }
		connecter.request(msg, gameServerURL, tos, sendInitComplete);
        
	}


	
	private void sendInitComplete(string cmd, object data)
	{
		ToC_INIT toc = (ToC_INIT)data;

        // A todayMissionStatus of 1 makes the daily mission available; any other value turns it
        // off.
        if (toc.todayMissionStatus == 1)
        {
            GAME_DATA.isAvailableTodayMission = true;
        }
        else
        {
            GAME_DATA.isAvailableTodayMission = false;
        }


		GAME_DATA.noticeMsg = toc.noticeMsg;

        // Marks the push id as delivered, so sendInit leaves deviceToken out from then on.
        if (PandoraManager.instance.push_RegID != string.Empty)
        {
            PlayerPrefs.SetString("isSendPushRegID", "TRUE");
        }

		// agreed maps to true only when it is 1.
		GAME_DATA.isAgreed = (toc.agreed == 1 ? true : false);
		GAME_DATA.resetRecordMsg = toc.resetRecordMsg;
		GAME_DATA.localUser.bestScore	= toc.bestScore;
		GAME_DATA.localUser.bestOptions	= toc.bestOpts;
		GAME_DATA.localUser.bestDistance	= toc.bestDist;	
		GAME_DATA.localUser.weekScore	= toc.weekScore;
		GAME_DATA.localUser.myLastWeekScore	= toc.myLastWeekScore;	
		GAME_DATA.localUser.weekOptions	= toc.weekOpts;	
		GAME_DATA.localUser.myLastWeekOpts	= toc.myLastWeekOpts;
      

        // Nickname, image, id and platform block state come from the platform's local user, while
        // isBlockMessage follows the server's msgBlock being "Y".
        Pf360User localUser = PandoraManager.instance.localUser;
        GAME_DATA.localUser.image_url = localUser.image_url;
        GAME_DATA.localUser.nickname = localUser.nickname;
        GAME_DATA.localUser.f_Nick = localUser.nickname;
        GAME_DATA.localUser.userID = localUser.userID;
        GAME_DATA.localUser.isKakaoBlock = localUser.messageBlock;
        GAME_DATA.localUser.isBlockMessage = (toc.msgBlock == "Y");
        
        


		GAME_DATA.msgCount = toc.messageCount;
		GAME_DATA.rcmClientVer = toc.rcmClientVer.ToString();
		GAME_DATA.rcmClientMsg = toc.rcmClientMsg;
            
		// resetLeftTime is paired with the moment of receipt in resetLeftDate, so the remaining
		// time can be counted from that moment.
		GAME_DATA.resetLeftTime	= toc.resetRecordTime;
		GAME_DATA.resetLeftDate = System.DateTime.Now;
		GAME_DATA.textDatas		= toc.textDatas;
		
		GAME_DATA.couponURL	= toc.couponUrl;
		GAME_DATA.notifyUri			= toc.urlBillingCheck;
		GAME_DATA.advertisement		= toc.advertisement;
		GAME_DATA.statDatas			= toc.statDatas;
		GAME_DATA.lastOptions			= toc.lastOptions;
		GAME_DATA.totalPetSlot			= toc.totalPetSlot;
        GAME_DATA.eventButton = toc.eventButton;
        GAME_DATA.tipImgUrlArr = toc.tipImageList;

        // appFriendDic is cleared before updateFriendList, so friends missing from this reply are
        // dropped. The FINISH reply later updates entries without clearing.
        Dictionary<string, P_FriendData> friendDatas = toc.friendDatas;
        GAME_DATA.appFriendDic.Clear();
		updateFriendList(friendDatas);
		
		// Event data is replaced only when the reply carries some; a null keeps the previous
		// events.
		if(toc.eventDatas != null)
		{
            GAME_DATA.EventDatas = toc.eventDatas;
		}
		
		
		// Feature switches arrive as integers, and only 1 turns a feature on.
		SystemData.isAbleAddPetSlot	= toc.enabledAddPetSlot == 1;	
		SystemData.isAbleEvolution		= toc.enabledEvolution	== 1;
		SystemData.isAbleCombinePet	= toc.enabledCombiePet	== 1;
		SystemData.isAbleGift			= toc.enabledGift		== 1;		
		// The character and ride order lists are rebuilt from scratch on each INIT; AddRange
		// throws if either array is null.
		SystemData.enableCharList.Clear();
		SystemData.enableCharList.AddRange(toc.characterOrder);
		
		SystemData.enableRideList.Clear();
		SystemData.enableRideList.AddRange(toc.rideOrder);
		
		if(toc.initOptions != null)
		{
			if(toc.initOptions.ContainsKey("TRYPLAY")) GAME_DATA.tryCode = toc.initOptions["TRYPLAY"];
		}
		

		GAME_DATA.specialProduct =  toc.C_SpecialProduct;
		// checkChangedData runs after the INIT-specific fields, so player values, prices and owned
		// data from this reply are applied before INIT is reported.
		checkChangedData(cmd, toc);
        FiveRocksUnity.FiveRocks.TrackEvent("wr_GameInit_Complete");
		
		// Only ids already present in friendDic get their isInvited flag set.
		updateInvitedFriendList(toc.invitedList);
		
		// Each of the four invite texts is copied only when its key is in textDatas; a missing key
		// leaves the earlier value.
		if(toc.textDatas.ContainsKey("INVITEPOPUPTEXT"))
		{
			GAME_DATA.invitePopupText = toc.textDatas["INVITEPOPUPTEXT"];
		}
		if(toc.textDatas.ContainsKey("INVITESMSPOPUPTEXT"))
		{
			GAME_DATA.inviteSMSPopupText = toc.textDatas["INVITESMSPOPUPTEXT"];
		}
		if(toc.textDatas.ContainsKey("INVITEFRIENDTEXT"))
		{
			GAME_DATA.inviteFriendText = toc.textDatas["INVITEFRIENDTEXT"];
		}
		if(toc.textDatas.ContainsKey("INVITENOTICETEXT"))
		{
			GAME_DATA.inviteNoticeText = toc.textDatas["INVITENOTICETEXT"];
		}

		// Reporting INIT ends an active auto-login through serverAutoInit.
		serverComplete("INIT");
	}


	
	#endregion
	
	#region 아이템구매
	/// <summary>
	/// Follows the pattern shared by the game requests: the command goes to gameServerURL with
	/// userID and accesstoken, and the completion applies the reply through checkChangedData and
	/// reports the same cmd.
	/// </summary>
	public void sendBuyItem(string itemCode)
	{
		string msg = "BUYITEM";
		
		ToS_BUYITEM tos = new ToS_BUYITEM();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.itemCode = itemCode;
		
		connecter.request(msg, gameServerURL, tos, sendBuyItemComplete);
		
	}
	
	private void sendBuyItemComplete(string cmd, object data)
	{
		ToC_BUYITEM toc = (ToC_BUYITEM)data;
		
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	
	#endregion

    #region 펫 슬롯추가

	public void sendAddPetSlot()
	{
		string msg = "ADDPETSLOT";
		
		ToS_ADDPETSLOT tos = new ToS_ADDPETSLOT();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendAddPetSlotComplete);
		
	}
	
	private void sendAddPetSlotComplete(string cmd, object data)
	{
		ToC_ADDPETSLOT toc = (ToC_ADDPETSLOT)data;
		// totalPetSlot is taken from the reply before the shared update runs.
		GAME_DATA.totalPetSlot = toc.totalPetSlot;
		checkChangedData(cmd, toc);
		
        serverComplete(cmd);
	}
	
	#endregion 

	#region 캐릭터레벨업

	public void sendCharacterLevelUp(string characterCode)
	{
		// Character and ride level-ups both use the command name BUYLEVELUP, so a listener on
		// onServerReqComplete cannot tell them apart by name.
		string msg = "BUYLEVELUP";
		ToS_CHARACTERLEVELUP tos = new ToS_CHARACTERLEVELUP();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.characterCode = characterCode;
		
		connecter.request(msg, gameServerURL, tos, sendCharacterLevelUpComplete);
		
	}
	
	private void sendCharacterLevelUpComplete(string cmd, object data)
	{
		ToC_CHARACTERLEVELUP toc = (ToC_CHARACTERLEVELUP)data;
		
		
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	
	#endregion 

	#region 승차레벨업

	public void sendRideLevelUp(string rideCode)
	{
		// Shares BUYLEVELUP with sendCharacterLevelUp; only the packet type and its completion
		// differ.
		string msg = "BUYLEVELUP";
		
		ToS_RIDELEVELUP tos = new ToS_RIDELEVELUP();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.rideCode = rideCode;
		
		connecter.request(msg, gameServerURL, tos, sendRideLevelUpComplete);
		
	}
	
	private void sendRideLevelUpComplete(string cmd, object data)
	{
		ToC_RIDELEVELUP toc = (ToC_RIDELEVELUP)data;
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	
	#endregion
	
	#region 승차 진화

	public void sendRideEvolution(string rideCode)
	{
		string msg = "BUYEVOLUTION";
		
		ToS_RIDEEVOLUTION tos = new ToS_RIDEEVOLUTION();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.rideCode = rideCode;
		
		connecter.request(msg, gameServerURL, tos, sendRideEvolutionComplete);
		
	}
	
	private void sendRideEvolutionComplete(string cmd, object data)
	{
		ToC_RIDEEVOLUTION toc = (ToC_RIDEEVOLUTION)data;
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
    #endregion 

    #region 찬스시스템 

	public void SendSystemAlert(string id)
	{
		string msg = "SYSTEMALERT";
		
		ToS_SYSTEMALERT tos = new ToS_SYSTEMALERT();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.systemAlertCode = id;
		
		connecter.request(msg, gameServerURL, tos, SendSystemAlertComplete);
		
	}
	
	private void SendSystemAlertComplete(string cmd, object data)
	{
		ToC_SYSTEMALERT toc = (ToC_SYSTEMALERT)data;

        if (!string.IsNullOrEmpty(toc.msgText))
        {
            // systemAlertCode is split on ':' and its first part names the user who gets the
            // giftthanks message. An empty msgText sends nothing.
            string[] idArr = toc.systemAlertCode.Split(':');
            PandoraManager.instance.Pf360SendMessage(idArr[0], sendMsgParse(toc.msgText, idArr[0]), "giftthanks");
        }
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	#endregion 

	#region 캐릭터구입

	public void sendCharacterUnlock(string characterCode)
	{
		string msg = "UNLOCK_CHARACTER";
		
		ToS_CHARACTERUNLOCK tos = new ToS_CHARACTERUNLOCK();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.characterCode = characterCode;
		
		connecter.request(msg, gameServerURL, tos, sendCharacterUnlockComplete);
		
	}
	
	private void sendCharacterUnlockComplete(string cmd, object data)
	{
		ToC_CHARACTERUNLOCK toc = (ToC_CHARACTERUNLOCK)data;
		
		
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	
	#endregion


	
	#region 승차구입

	public void sendRideUnlock(string rideCode)
	{
		string msg = "UNLOCK_RIDE";
		
		ToS_RIDEUNLOCK tos = new ToS_RIDEUNLOCK();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.rideCode = rideCode;
		
		connecter.request(msg, gameServerURL, tos, sendRideUnlockComplete);
		
	}
	
	private void sendRideUnlockComplete(string cmd, object data)
	{
		ToC_RIDEUNLOCK toc = (ToC_RIDEUNLOCK)data;
		
		
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
    #endregion

    #region 펫 구입

    public void sendPetUnlock()
    {
        string msg = "UNLOCK_PET";

        ToS_BUYPET tos = new ToS_BUYPET();
        tos.cmd = tos.GetType().Name;
        tos.userId = userID;
        tos.accessToken = accesstoken;

        connecter.request(msg, gameServerURL, tos, sendPetUnlockComplete);

    }

    private void sendPetUnlockComplete(string cmd, object data)
    {
        ToC_BUYPET toc = (ToC_BUYPET)data;
        // newPetId is kept in lastUnlockedPetCode so it can still be read after UNLOCK_PET
        // completes.
        lastUnlockedPetCode = toc.newPetId;

        checkChangedData(cmd, toc);
        serverComplete(cmd);
    }
    #endregion 
	#region 유저동의 토글

	public void sendAgree()
	{
		string msg = "AGREE";
		
		ToS_AGREE tos = new ToS_AGREE();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendAgreeComplete);
		
	}
	
	private void sendAgreeComplete(string cmd, object data)
	{
		ToC_AGREE toc = (ToC_AGREE)data;
		checkChangedData(cmd, toc);
        // Both AGREE and COACC replies set isAgreed to true whatever the reply holds.
        GAME_DATA.isAgreed = true;
        serverComplete(cmd);
	}
	
	#endregion 


    #region 계정생성
	
	public void sendAcount()
	{
		string msg = "COACC";
		
		ToS_COACC tos = new ToS_COACC();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendAcountComplete);
		
	}
	
	private void sendAcountComplete(string cmd, object data)
	{
		ToC_COACC toc = (ToC_COACC)data;
		checkChangedData(cmd, toc);
        GAME_DATA.isAgreed = true;
        serverComplete(cmd);
	}
	
    #endregion 

    #region 초대목록
	public void getInvitedList()
	{
		string msg = "INVITEDLIST";
		ToS_INVITEDLIST tos = new ToS_INVITEDLIST();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, getInvitedListComplete);
	}




	private void getInvitedListComplete(string cmd, object data)
	{
		ToC_INVITEDLIST toc = (ToC_INVITEDLIST)data;
		
		checkChangedData(cmd, toc);
		
		// The invited list is applied first, then invitedCount from the reply replaces the count
		// that updateInvitedFriendList set.
		updateInvitedFriendList(toc.invitedList);
		
		GAME_DATA.invitedCount = toc.invitedCount;
		GAME_DATA.invitePopupText = toc.invitePopupText;
		GAME_DATA.inviteSMSPopupText = toc.inviteSMSPopupText;
        // inviteWeiboPopupText keeps its previous value when the reply omits it.
        if (toc.inviteWeiboPopupText != null)
        {
            GAME_DATA.inviteWeiboPopupText = toc.inviteWeiboPopupText;
        }
		
		GAME_DATA.inviteFriendText = toc.inviteFriendText;
		GAME_DATA.inviteNoticeText = toc.inviteNoticeText;
		
		serverComplete(cmd);
	}
	#endregion

    #region 게임시작 - PLAYGAME
	/// <summary>
	/// 게임시작
	/// </summary>
	/// <param name="charCode_p">선택 캐릭터 코드</param>
	/// <param name="rideCode_p">선택 승차 코드</param>
	public void sendStart(string charCode_p, string rideCode_p, string petCode_p, string petCode2_p, string items)
	{
		// PlayResult is cleared before the request, so old results are gone even if START fails.
		PlayResult.clearData();
		string msg = "START";
		
		ToS_PLAYGAME tos = new ToS_PLAYGAME();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.characterCode = charCode_p;
		tos.rideCode = rideCode_p;
		tos.petId = petCode_p;
		tos.petId2 = petCode2_p;
		tos.buyItemList = items;
		
		connecter.request(msg, gameServerURL, tos, sendStartComplete);
		
	}
	
	private void sendStartComplete(string cmd, object data)
	{
		ToC_PLAYGAME toc = (ToC_PLAYGAME)data;
		checkChangedData(cmd, toc);
		
		GAME_DATA.playOptions = toc.playOptions;
		
		
		// game_skey and playOptions are stored before the check below, so they change even when
		// the check fails.
		game_skey = toc.sKey;

        // The two pet ids are joined without a separator into one argument for secu.
        string petIdAdd = toc.petId + toc.petId2;

		// Recomputes the signature from userID, accesstoken and the reply's items, character,
		// ride, joined pets and random value, in that exact order. Only an exact match applies the
		// play data and reports START. Otherwise ERR.MISSMATCH_SECURYTY is raised under START.
		if(secu(userID, accesstoken, toc.playItems,toc.characterCode, toc.rideCode, petIdAdd,toc.random) == game_skey)
		{
			GAME_DATA.GAME_NOTICE = toc.gameNotice;
			GAME_DATA.usingItems = toc.playItems;
			GAME_DATA.gameNotice = toc.gameNotice;

			GAME_DATA.advList = toc.advList;
         
			serverComplete(cmd);		
		}else
		{
			ServerError(cmd, ERR.MISSMATCH_SECURYTY);
		}
	}
	#endregion
	
	#region  루비부활
	
	public void sendRubyRelay()
	{
		string msg = "RUBYRELAY";
		
		ToS_REVIVE tos = new ToS_REVIVE();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendRubyRelayComplete);
		
	}

	private void sendRubyRelayComplete(string cmd, object data)
	{
		ToC_REVIVE toc = (ToC_REVIVE)data;
		checkChangedData(cmd, toc);
        serverComplete(cmd);
        
	}
	
	
	#endregion
	
	#region 게임종료 - FINISHGAME
	
	public void sendFinish(int score, int distance, int getMoney,int missionSuccess, int beatCount, string playData)
	{
		string msg = "FINISH";
		
		ToS_FINISHGAME tos = new ToS_FINISHGAME();
		tos.cmd= tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.playScore = score;		// 해쉬계산,운전점수
		tos.playDistance	= distance;	// 해쉬계산,거리
		tos.playMoney		= getMoney;	// 해쉬계산,운전코인,수집아이템
		tos.todayMissionSuccess = missionSuccess;
        tos.beatCount               = beatCount;
		tos.playData = playData;
		
		// sCode hashes userID, score, distance, money, beatCount and todayMissionSuccess, then the
		// SHA string of game_skey, in that order; this differs from the order the fields are set
		// above. A score of 1000 enters as "@1000@". sendStart has to complete first, or the key
		// from an earlier session is used.
		tos.sCode = secu(
			userID,score.ToString(), distance.ToString(), getMoney.ToString(),
			beatCount.ToString(),tos.todayMissionSuccess.ToString(), SecurityData.SHAstring(game_skey));
        // The score is uploaded to the platform before the server has answered the FINISH request.
        PandoraManager.instance.Pf360UploadScore(score.ToString());
		connecter.request(msg, gameServerURL, tos, sendFinishComplete);
  
	}

	private void sendFinishComplete(string cmd, object data)
	{
		ToC_FINISHGAME toc = (ToC_FINISHGAME)data;
		checkChangedData(cmd, toc);
		 // todayMissionStatus is read the same way as in the INIT reply.
		 if(toc.todayMissionStatus == 1)
            GAME_DATA.isAvailableTodayMission = true;
        else
            GAME_DATA.isAvailableTodayMission = false;
		
	    

		// Best 정보
		GAME_DATA.localUser.bestScore		= toc.bestScore;
		GAME_DATA.localUser.bestOptions	= toc.bestOpts;
		GAME_DATA.localUser.bestDistance	= toc.bestDist;
		
		GAME_DATA.localUser.weekScore		= toc.weekScore;
		GAME_DATA.localUser.myLastWeekScore	= toc.myLastWeekScore;
		GAME_DATA.localUser.weekDistance 	= toc.weekDist;
		GAME_DATA.localUser.weekOptions 	= toc.weekOpts;
		
		GAME_DATA.localUser.bestOptions 	= toc.bestOpts;

		
		GAME_DATA.statDatas 				= toc.statDatas;

		
		GAME_DATA.msgCount 					= toc.messageCount;
		
		// Only friends in updatedFriendDatas are replaced or added; the others stay as they were.
		updateFriendList( toc.updatedFriendDatas);
		
		
		
		
		// PlayResult에  Setting 
		//  NEWBESTSCORE,NEWWEEKSCORE,LEVELUP,SHOW_P,RANKING,AVAIL_CHARS,AVAIL_RIDES,TOTAL_DISTANCE,TOTAL_MONEY
		setPlayerResult(toc.playResult);
		
		GAME_DATA.resetRecordMsg = toc.resetRecordMsg;
        GAME_DATA.promotionPopup = toc.promotion;

        // isBest becomes true when any playResult entry is NEWBESTSCORE:Y or NEWWEEKSCORE:Y; for
        // example, ["NEWWEEKSCORE:Y","LEVELUP:N"] sets it. A null playResult leaves it false.
        GAME_DATA.isBest = false;
        if(toc.playResult != null)
        {
            for(int i = 0; i < toc.playResult.Length; i++)
            {
                string[] param = toc.playResult[i].Split(':');
                switch(param[0])
                {
                    case "NEWBESTSCORE":
                    case "NEWWEEKSCORE":
                    if(param[1] == "Y")
                        GAME_DATA.isBest = true;
                    break;
                }
            }
        }
		serverComplete(cmd);
	}
	#endregion
	
	#region 보상상자 오픈
	public void sendOpenRewardBox(string type)
	{
		string msg = "OPENREWARDBOX";
        // SOCIAL and MISSION only change the command name that is reported back; the packet is the
        // same ToS_OPENREWARDBOX either way.
        if(type == "SOCIAL")
            msg = "OPENREWARDBOX_SOCIAL";
        else if(type == "MISSION")
            msg = "OPENREWARDBOX_MISSION";
		
		ToS_OPENREWARDBOX tos = new ToS_OPENREWARDBOX();
		tos.cmd= tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendOpenRewardBoxComplete);
		
	}
	
	public void sendOpenRewardBoxComplete(string cmd, object data)
	{
		
		ToC_OPENREWARDBOX toc = (ToC_OPENREWARDBOX)data;
		checkChangedData(cmd, toc);
		
		// rewardedItems and rewardedCounts are parallel lists, cleared together, so entry i of one
		// matches entry i of the other.
		GAME_DATA.rewardedItems.Clear();
		GAME_DATA.rewardedCounts.Clear();
		
		// reward is a comma list of TAG:count, so "ITM2:3,MONEY:500" yields items ITM2 and MONEY
		// with counts 3 and 500. Other tags are skipped, and a count that is not an integer
		// throws.
		string[] rewardArr = toc.reward.Split(',');
		string[] tempArr;
		
		for(int i = 0 ; i < rewardArr.Length; i++)
		{
			tempArr = rewardArr[i].Split(':');
			switch(tempArr[0])
			{
			case "ITM1":
			case "ITM2":
			case "ITM3":
			case "ITM4":
				int pick = int.Parse(tempArr[1]);
				GAME_DATA.rewardedItems.Add(tempArr[0]);
				GAME_DATA.rewardedCounts.Add(pick);
				break;
			case "MONEY":
				GAME_DATA.rewardedItems.Add("MONEY");
				GAME_DATA.rewardedCounts.Add(int.Parse(tempArr[1]));
				break;
			}
		}
        serverComplete(cmd);
	}
	#endregion
	
	#region 라이프데이터 확인
	/// <summary>
	/// 라이프 데이터 Refresh
	/// </summary>
	public void checkLifeTick()
	{
		string msg = "LIFETICK";
		
		ToS_LIFETICK tos = new ToS_LIFETICK();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, lifeTickComplete);
		
	}
	
	private void lifeTickComplete(string cmd, object data)
	{
		ToC_LIFETICK toc = (ToC_LIFETICK)data;
		
		
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	
	#endregion
	#region 친구초대
	
	public void inviteFriend(string id)
	{
		
		string msg = "INVITEFRIEND";
		
		ToS_INVITEFRIEND tos = new ToS_INVITEFRIEND();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken =accesstoken;
		tos.friendId = id;
		GUIDebug.Log("id  "+ id);
		// The friend id is passed as an extra request argument, and the completion reads its
		// target back from toc.arg.
		connecter.request(msg, gameServerURL, tos, inviteFriendComplete, id);
		
	}
	private void inviteFriendComplete(string cmd, object data)
	{
	
		ToC_INVITEFREIND toc = (ToC_INVITEFREIND)data;
		
		checkChangedData(cmd, toc);
		
		// invitedReward is cleared and invitedCount is replaced by the count from the reply.
		GAME_DATA.invitedReward.Clear();
		GAME_DATA.invitedCount = toc.invitedCount;
		
		string targetFriendId = toc.arg;
		string smsMsg = toc.msgText;
  
        GameUser fd = GAME_DATA.getFriendById(targetFriendId);
        if(fd != null)
        {
            string targetPhoneNum = fd.phoneNumber;
            // A friend whose id equals its phone number came from the device contacts, so only the
            // phone number is passed. Other friends pass their id, and the weibo group also passes
            // its weibo id and nick.
            if (targetFriendId == targetPhoneNum)//스마트폰 연락처
            {
                
                PandoraManager.instance.sendGameInvite("", targetPhoneNum, "", "", sendInviteMsgParse(smsMsg, targetFriendId));
            }else
            {
                
                if (fd.userGruop == "weibo")
                {
                    PandoraManager.instance.sendGameInvite("", targetPhoneNum, targetFriendId, fd.weiboNick, sendInviteMsgParse(smsMsg, targetFriendId));
                }else
                {
                    PandoraManager.instance.sendGameInvite(targetFriendId, targetPhoneNum, "", "", sendInviteMsgParse(smsMsg, targetFriendId));
                }
                
            }

                 
        }else
        {
            GUIDebug.LogError("NOT Found GameUser : "+ targetFriendId);
        }


        serverComplete(cmd);
	}
	
	
	#endregion
	
	#region 라이프선물요청

	/// <summary>
	/// _isWinSend is shared between sendLife and its completion, so a second sendLife before the
	/// first reply changes which send method that first reply uses.
	/// </summary>
	bool _isWinSend = false;
	
	public void winSendLife(string uid)
	{
		sendLife(uid, true);
	}
	
	public void sendLife(string uid)
	{
		sendLife(uid, false);
	}
	
	
	public void sendLife(string uid, bool isWinning)
	{
		string msg = "SENDLIFE";
		
		ToS_SENDMESSAGE tos = new ToS_SENDMESSAGE();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.friendId = uid;
		_isWinSend = isWinning;
		
		
		// type is set only for a win send; otherwise the packet keeps its default.
		if(isWinning == true)
			tos.type = "WIN";
		
		connecter.request(msg, gameServerURL, tos, sendLifeComplete, uid);
		
	}
	
	private void sendLifeComplete(string cmd, object data)
	{
		ToC_SENDMESSAGE toc = (ToC_SENDMESSAGE)data;
		checkChangedData(cmd, toc);
        string msg = toc.msgText;
        string sendMsgUid = toc.arg;
        // A non-empty msgText is forwarded to the friend with toc.msgCode. A normal send uses
        // Pf360SendGiftMessage and a win send uses Pf360SendMessage.
        if (msg != string.Empty)
        {
            if(_isWinSend == false)
            {
                PandoraManager.instance.Pf360SendGiftMessage(sendMsgUid, sendMsgParse(msg, sendMsgUid), toc.msgCode);
            }else
            {
                PandoraManager.instance.Pf360SendMessage(sendMsgUid, sendMsgParse(msg, sendMsgUid), toc.msgCode);
            }
        }
        if(!GAME_DATA.appFriendDic.ContainsKey(sendMsgUid))
        {
            GUIDebug.LogError("Unkown Friend  : "+ sendMsgUid);
        }else
        {
            // nextSendLifeTime is paired with the current time in nextMessageDate for the
            // countdown. An id missing from appFriendDic is only logged.
            GAME_DATA.appFriendDic[sendMsgUid].nextMessage = toc.nextSendLifeTime;
            GAME_DATA.appFriendDic[sendMsgUid].nextMessageDate = System.DateTime.Now;
        }
		serverComplete(cmd);
	}
	
	#endregion 
	
	#region 라이프전송 수락
	
	public void acceptLife(string msgCode)
	{
		string msg = "ACCEPTLIFE";
		ToS_ACCEPTMESSAGE tos = new ToS_ACCEPTMESSAGE();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.msgCode = msgCode;
		
		connecter.request(msg, gameServerURL, tos, acceptLifeComplete );
		
	}
	private void acceptLifeComplete(string cmd, object data)
	{
		ToC_ACCEPTMESSAGE toc = (ToC_ACCEPTMESSAGE)data;
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}
	
	#endregion 
	
	#region MESSAGE
	
	/// <summary>
	/// Get Messages
	/// </summary>
	public void getMessages()
	{
		string msg = "LIFEMSGLIST";
		
		ToS_MESSAGELIST tos = new ToS_MESSAGELIST();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, getMsgComplete);
	}
	
	private void getMsgComplete(string cmd, object data)
	{
		ToC_MESSAGELIST toc = (ToC_MESSAGELIST)data;
		checkChangedData(cmd, toc);
		
		// messageParser replaces the whole message list and sets msgCount from it.
		messageParser(toc.messages);
        serverComplete(cmd);
	}

	#endregion 

    #region 라이프구입
	
	// Life
	public void buyLife(int v)
	{
		string msg = "BUYLIFE";
		
		ToS_BUYLIFE tos = new ToS_BUYLIFE();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.lifeCount = v;
		
		connecter.request(msg, gameServerURL, tos, buyLifeComplete);
	}


	private void buyLifeComplete(string cmd, object data)
	{
		ToC_BUYLIFE toc = (ToC_BUYLIFE)data;
		checkChangedData(cmd, toc);

        serverComplete(cmd);
	}
	#endregion
	
	#region 코인구입
	//Money
	public void buyCoin(int v)
	{
		string msg = "BUYCOIN";
		
		ToS_BUYMONEY tos = new ToS_BUYMONEY();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.moneyCount = v;
		
		connecter.request(msg, gameServerURL, tos, buyCoinComplete);
	}
	private void buyCoinComplete(string cmd, object data)
	{
		ToC_BUYMONEY toc = (ToC_BUYMONEY)data;
		checkChangedData(cmd, toc);

        serverComplete(cmd);
	}
	#endregion



	#region SEND.COLLECT_PRODUCT

	public void sendCollectPetProduct(string petId)
	{
		string msg = "COLLECTPETPRODUCT";
		
		ToS_COLLECTPETPRODUCT tos = new ToS_COLLECTPETPRODUCT();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.petId = petId;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendCollectPetProductComplete);		
	}
	
	private void sendCollectPetProductComplete(string cmd, object data)
	{
		ToC_COLLECTPETPRODUCT toc = (ToC_COLLECTPETPRODUCT)data;
		
		// 별도 데이터
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}

	#endregion

	#region SEND.COMBINEPET
	
	public string successedCombinePetId;

	public void sendCombinePet(string targetPetId, string materialPetId)
	{

		string msg = "COMBINEPET";

		ToS_COMBINEPET tos = new ToS_COMBINEPET();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.mainPetId = targetPetId;
		tos.materialPetId = materialPetId;
		tos.accessToken = accesstoken;
		
		connecter.request(msg, gameServerURL, tos, sendCombinePetComplete);
	}

	private void sendCombinePetComplete(string cmd, object data)
	{
		ToC_COMBINEPET toc = (ToC_COMBINEPET)data;
        // The new pet id is kept in successedCombinePetId before the shared update runs.
        successedCombinePetId = toc.newPetId;
		checkChangedData(cmd, toc);
        serverComplete(cmd);


	}

    #endregion

    #region 선물하기 Keep

    public void acceptGift(string giftCode)
    {
    }

    private void acceptGiftComplete(string cmd, object data)
    {
    }

    #endregion

    #region 선물하기 .SYSTEM

    public void acceptSystemGift(string giftMSG)
    {
    }

    private void acceptSystemGift_Complete(string cmd, object data)
    {
    }

    #endregion

    #region UNREGISTER - 게임초기화
    public void kakaoUnregister()
    {
        
    }
    
    /// <summary>
	/// 게임초기화
	/// </summary>
	public void unregister()
	{
        // Sends REMOVEDATA with the current user and token; the reply is applied through
        // checkChangedData before the command is reported.
        string msg = "REMOVEDATA";
		
		ToS_REMOVEDATA tos = new ToS_REMOVEDATA();
		tos.cmd = tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
        
        connecter.request(msg, gameServerURL, tos, unregisterComplete);
		
    }

    void unregisterComplete(string cmd, object data)
    {
        ToC_REMOVEDATA toc = (ToC_REMOVEDATA)data;
        checkChangedData(cmd, toc);    
        
        serverComplete(cmd);
	}
	
	#endregion


    public void goMarket()
    {
        PandoraManager.instance.gotoReview();
    }

    public void goReview()
    {

        // The review event is sent and the review page is opened at once, without waiting for the
        // EVENT reply.
        sendEvent("EVT_REVIEW", 1);
        PandoraManager.instance.gotoReview();
    }
	

	

    #region allData
	bool isIAP = false;

	/// <summary>
	/// Applies the shared part of a game-server reply, which is a ToC_PACKETBASE; the cast throws
	/// if data is not one. initChangedData and the notify list are reset first, so the changed
	/// values and notices reflect only this reply.
	/// </summary>
	void checkChangedData(string cmd, object data)
	{
		isIAP = false;
		
		ToC_PACKETBASE _basedata = (ToC_PACKETBASE)data;
		
		GAME_DATA.initChangedData();

        GAME_DATA.notifyMsgList.Clear();
        if (_basedata.C_NotifyMsgList != null)
        {
            foreach (string x in _basedata.C_NotifyMsgList)
            {
               
                GAME_DATA.notifyMsgList.Add(x);
                GUIDebug.Log(x);
            }
            GUIDebug.Log(GAME_DATA.notifyMsgList.Count);
        }
		

		Dictionary<string, string> temp_data = _basedata.C_PlayerDatas;
		Dictionary<string, P_Character> temp_ch = _basedata.C_CharacterDatas;
		Dictionary<string, P_Ride> temp_rd = _basedata.C_RideDatas;
		Dictionary<string, P_Pet> temp_pt = _basedata.C_PetDatas;
		P_PriceData temp_prdata = _basedata.C_PriceDatas;
		Dictionary<string, int> temp_item = _basedata.C_ItemDatas;

		// systemAlertList and, further down, dailyEventData are assigned even when null, while
		// actionPopup is kept when the reply has none.
		GAME_DATA.systemAlertList = _basedata.C_SystemAlertList;

        if (_basedata.C_ActionPopup != null)
        {
           GAME_DATA.actionPopup = _basedata.C_ActionPopup;
        }
		if(temp_data != null)
		{
			// isIAP records whether this reply carried PAYMENT data.
			isIAP = (temp_data.ContainsKey("PAYMENT"));

			// C_PlayerDatas maps a kind to a comma list of NAME:value pairs, for example LIFE to
			// "CHANGED:1,LIFE:4,NEXTLIFETIME:300". Unknown kinds are ignored.
			foreach(string k in temp_data.Keys)
			{
				GUIDebug.Log(k+" : "+ temp_data[k]);
				switch(k)
				{
				case "LIFE":
				setData_Life(temp_data[k]);
				break;
				case "MONEY":
				setData_Money(temp_data[k]);
				break;
				case "GOLD":
				setData_Gold(temp_data[k]);
				break;
				case "FRIENDPOINT":
				setData_FriendPoint(temp_data[k]);
				break;
				case "PAYMENT":
					setData_Payment(temp_data[k]);
				break;
				case "DAILYEVENTCOUNT":
					// DAILYEVENTCOUNT is a bare integer rather than a list of pairs.
					GAME_DATA.leftEventCount = int.Parse(temp_data[k]);
					break;
				}
			}
		}


		// Each section is applied only when present; a missing section leaves the earlier data in
		// place.
		if(temp_prdata != null)
		{
			itemPriceParse(temp_prdata);
		}
		
		if(temp_item != null)
		{
			itemDataParse(temp_item);
		}
		
		if(temp_ch != null)
		{
			characterDataParse(temp_ch);
		}
		
		if(temp_rd != null)
		{
			rideDataParse(temp_rd);
		}
		
		if(temp_pt != null)
		{
			petDataParse(temp_pt);
		}
		// The reward box count is updated only when positive, so a reply carrying 0 does not clear
		// a previous count.
		if(_basedata.C_RewardBoxCount > 0)
		{
			GAME_DATA.rewardBoxCount = _basedata.C_RewardBoxCount;
		}

        

        // C_ServerMessage is an analytics event that fRSend splits and tracks.
        if(_basedata.C_ServerMessage != null)
        {
            fRSend(_basedata.C_ServerMessage);
        }

        GAME_DATA.dailyEventData = _basedata.C_AttendanceEvent;
	}


    /// <summary>
    /// Splits on ',' and then ':'. "CHANGED:1,LIFE:4,NEXTLIFETIME:300" sets changed_Life to 1, life
    /// to 4 and lifeTime to 300, with lifeTimeRefreshDate set to now so the timer counts from
    /// receipt. A known name without a value throws on index 1.
    /// </summary>
    void setData_Life(string str)
    {
        string[] params_p = str.Split(',');
        foreach(string s in params_p)
        {
            string[] tList = s.Split(':');
            switch(tList[0])
            {
                case "CHANGED":
                GAME_DATA.changed_Life    = int.Parse(tList[1]);
                break;
                case "LIFE":
                GAME_DATA.life =  int.Parse(tList[1]);
                break;
                case "NEXTLIFETIME":
                GAME_DATA.lifeTime = int.Parse(tList[1]);
                GAME_DATA.lifeTimeRefreshDate = System.DateTime.Now;                
                break;
            }

        }
    }

    /// <summary>
    /// Uses the same pair format: CHANGED sets changed_Gold and GOLD sets the current gold.
    /// </summary>
    void setData_Gold(string str)
    {
        string[] params_p = str.Split(',');
        int temp1 = 0;
        foreach(string s in params_p)
        {
            string[] tList = s.Split(':');
            switch(tList[0])
            {
                case "CHANGED":
               temp1 =  GAME_DATA.changed_Gold    = int.Parse(tList[1]);
                break;
                case "GOLD":
                GAME_DATA.gold =  int.Parse(tList[1]);
                break;
            }

        }
    }

    /// <summary>
    /// MONEY pairs follow the gold ones: CHANGED sets changed_Money and MONEY sets the current
    /// money.
    /// </summary>
    void setData_Money(string str)
    {
        string[] params_p = str.Split(',');
        foreach(string s in params_p)
        {
            string[] nList = s.Split(':');
            switch(nList[0])
            {
                case "CHANGED":
                GAME_DATA.changed_Money    = int.Parse(nList[1]);
                break;
                case "MONEY":
                GAME_DATA.money =  int.Parse(nList[1]);
                break;
            }

        }
    }

    /// <summary>
    /// Reads PAIDCASH and PAYMENTGOLD and reports them to FiveRocks as one purchase;
    /// TOTALPAYMENTGOLD is accepted and ignored. Missing values stay 0.
    /// </summary>
    void setData_Payment(string str)
    {
        string[] params_p = str.Split(',');
        int paidCash = 0;
        int paymentGold = 0;
        foreach(string s in params_p)
        {
            string[] list = s.Split(':');
            switch(list[0])
            {
                case "PAIDCASH":
                    paidCash = int.Parse(list[1]);
                    break;
                case "PAYMENTGOLD":
                    paymentGold = int.Parse(list[1]);
                    break;
                case "TOTALPAYMENTGOLD":
                    break;
            }

        }

        // The last argument is a JSON string built by hand from gold, best score, best distance
        // and play count, with buyCount fixed at 0.
        FiveRocksUnity.FiveRocks.TrackPurchase(paymentGold.ToString(), "RMB", (double)paidCash, null,
                  "{\"buyCount\":0,\"totAmount\":"+ GAME_DATA.gold+",\"bestScore\":"+GAME_DATA.bestScore+",\"bestDist\":"+GAME_DATA.bestDistance+",\"playCount\":"+GAME_DATA.totalPlayN+"}");
    }

    void fRSend(string data)
    {
        if(string.IsNullOrEmpty(data))
            return;
        

        // Splits at the first colon, so "EVT:hello:x" tracks event EVT with message "hello:x". A
        // string with no colon is dropped.
        int coloN = data.IndexOf(':');
        if(coloN < 0)
            return;
        string evtCode = data.Substring(0, coloN);
        string evtMsg = data.Substring(coloN +1);
        FiveRocksUnity.FiveRocks.TrackEvent(evtCode, evtMsg);
    }

    void setData_FriendPoint(string str)
    {
        string[] params_p = str.Split(',');
        foreach(string s in params_p)
        {
            string[] tList = s.Split(':');
            switch(tList[0])
            {
                // CHANGED is accepted but not stored for friend points.
                case "CHANGED":
                break;
                case "FRIENDPOINT":
                GAME_DATA.friendPoint =  int.Parse(tList[1]);
                break;
                case "LEFTTODAYPOINT":
                GAME_DATA.friendLeftTodayPoint = int.Parse(tList[1]);
                break;
            }

        }
    }
	#endregion

	#region 기타
	
	public void sendWeiboPost(string type)
	{

		string msg = "POST_TO_WEIBO";
		
		ToS_POSTTOWEIBO tos = new ToS_POSTTOWEIBO();
		tos.cmd= tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		tos.type = type;
		
		connecter.request(msg, gameServerURL, tos, sendWeiboPostComplete);
		
	}

	private void sendWeiboPostComplete(string cmd, object data)
	{
		ToC_POSTTOWEIBO toc = (ToC_POSTTOWEIBO)data;
		
		// 별도 데이터
		checkChangedData(cmd, toc);
        serverComplete(cmd);
	}

    public void sendEvent(string eventCode, int eventData)
    {
        string msg = "EVENT";

        ToS_EVENT tos = new ToS_EVENT();
        tos.cmd= tos.GetType().Name;
        tos.userId = userID;
        tos.accessToken = accesstoken;
        tos.eventCode = eventCode;
        tos.eventValue = eventData;

        connecter.request(msg, gameServerURL, tos, sendEventComplete);

    }

    private void sendEventComplete(string cmd, object data)
    {
        ToC_EVENT toc = (ToC_EVENT)data;

        // 별도 데이터
        checkChangedData(cmd, toc);
        if(onEvent != null)
        {
            // eventVal is turned into a string before it is handed to onEvent.
            onEvent(toc.eventId, toc.eventVal+"");
        }
        serverComplete(cmd);
    }

	public void sendMessageBlock(bool isBlock)
	{
		string msg = "MESSAGE_BLOCK";
		
		ToS_MSGBLOCKTOGGLE tos = new ToS_MSGBLOCKTOGGLE();
		tos.cmd= tos.GetType().Name;
		tos.userId = userID;
		tos.accessToken = accesstoken;
		if(isBlock)
		{
			tos.msgBlock = "Y";
		}else
		{
			tos.msgBlock = "N";
		}
		
		connecter.request(msg, gameServerURL, tos, sendMessageBlockComplete);
		
	}
	
	private void sendMessageBlockComplete(string cmd, object data)
	{
		ToC_MSGBLOCKTOGGLE toc = (ToC_MSGBLOCKTOGGLE)data;
		checkChangedData(cmd, toc);
        // The local block flag follows the reply's msgBlock rather than the value that was
        // requested.
        GAME_DATA.localUser.isBlockMessage = (toc.msgBlock == "Y");
        serverComplete(cmd);
	}
	
	/// <summary>
	/// Fills {to} with the named user's nickname, {from} with the local nickname and {score} with
	/// the local weekScore, so "Hi {to}" for a user called Ann gives "Hi Ann". If GAME_DATA.getUser
	/// finds no one, {to} stays in the text.
	/// </summary>
	string sendMsgParse(string msg, string uid)
	{
		string res;
		if(GAME_DATA.getUser(uid) != null)
		{
			res = msg.Replace("{to}", GAME_DATA.getUser(uid).nickname);
		}else
		{
			res = msg;
		}
        
        res = res.Replace("{from}", GAME_DATA.localUser.nickname);
        res = res.Replace("{score}", GAME_DATA.localUser.weekScore.ToString());
		return res;
	}

    /// <summary>
    /// Uses the same placeholders as sendMsgParse, but {to} is looked up with getFriendById, so
    /// entries in the friend list resolve.
    /// </summary>
    string sendInviteMsgParse(string msg, string id)
    {
        string res;
        if(GAME_DATA.getFriendById(id) != null)
        {
            res = msg.Replace("{to}", GAME_DATA.getFriendById(id).nickname);
        }else
        {
            res = msg;
        }
        
        res = res.Replace("{from}", GAME_DATA.localUser.nickname);
        res = res.Replace("{score}", GAME_DATA.localUser.weekScore.ToString());
        return res;
    }
	#endregion 
	

	

	#region Parsing

	/// <summary>
	/// itemParsing, lifeParsing, coinParsing, goldParsing, characterParsing, rideParsing,
	/// rideEv1Parsing, petParsing and petSlotParsing loop over their arrays directly, so those
	/// sections must be non-null. levelupParsing and chinaMobileParsing skip null input.
	/// </summary>
	void itemPriceParse(P_PriceData data)
	{
		itemParsing(data.item);
		
		lifeParsing(data.life);
		
		coinParsing(data.money);
		
		goldParsing(data.gold);
        chinaMobileParsing(data.chinamobile); 
		
		characterParsing(data.character);
		
		rideParsing(data.ride);
		rideEv1Parsing(data.ev_ride);
		
		petParsing(data.pet);
		
		petSlotParsing(data.petslot);
		
		levelupParsing(data.leveluplist, data.leveluptype);
	}
	
	/// <summary>
	/// Writes values into localUser.items by position in the dictionary's enumeration and ignores
	/// the keys, so the items array needs at least as many slots as there are entries.
	/// </summary>
	void itemDataParse(Dictionary<string, int> data)
	{
		int n = 0;
		foreach(string key in data.Keys)
		{
			GAME_DATA.localUser.items[n] = data[key];
			n++;
		}
	}
	
	void characterDataParse(Dictionary<string, P_Character> data)
	{
		GAME_DATA.localUser.characterData = data;

	}
	
	void rideDataParse(Dictionary<string, P_Ride> data)
	{
		GAME_DATA.localUser.rideData = data;
	}
	
	void petDataParse(Dictionary<string, P_Pet> data)
	{
		GAME_DATA.localUser.petData = data;
	}
	
	/// <summary>
	/// Each entry is ';'-separated TAG:value pairs, such as "I:ITM1;M:500;DC:10". Unknown tags are
	/// skipped, and amount is fixed at 1.
	/// </summary>
	void itemParsing(string[] datas)
	{	
		Shop.itemPriceList.Clear();
		
		foreach(string s in datas)
		{
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			_t.amount = 1;
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
					case "I":
						_t.name	= params_p[1];
						break;
					case "M":
						_t.money = int.Parse(params_p[1]);
						break;
					case "G":
						_t.gold = int.Parse(params_p[1]);
						break;
					case "ICON":
						_t.icon = params_p[1];
						break;
					case "DC":
						_t.dc = params_p[1];
						break;

				}
			}
			
						Shop.itemPriceList.Add(_t);		
		}
	}
	
	/// <summary>
	/// Character prices are stored under the value of the C tag, so each entry's C value serves as
	/// its lookup key.
	/// </summary>
	void characterParsing(string[] datas)
	{	
		
		Shop.characterPriceList.Clear();
		
		foreach(string s in datas)
		{
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			_t.amount = 1;
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
					case "C":
					_t.name	= params_p[1];
					break;
					case "M":
					_t.money = int.Parse(params_p[1]);
					break;
					case "G":
					_t.gold = int.Parse(params_p[1]);
					break;
					case "ICON":
					_t.icon = params_p[1];
					break;
					case "OP":
					_t.op = int.Parse(params_p[1]);
					break;
					case "DC":
					_t.dc = params_p[1];
					break;
					
				}
			}
			
			Shop.characterPriceList.Add(_t.name, _t);		
		}
	}
	
	
	/// <summary>
	/// A ride entry is stored under its R name, or under its EV name plus "_1"; "EV:R01;M:300" is
	/// stored under "R01_1". When both tags appear, the later one sets the key.
	/// </summary>
	void rideParsing(string[] datas)
	{		
		Shop.ridePriceList.Clear();
		
		foreach(string s in datas)
		{
			string keyData = string.Empty;
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			_t.amount = 1;
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
				case "M":
					_t.money = int.Parse(params_p[1]);
					break;
				case "G":
					_t.gold = int.Parse(params_p[1]);
					break;
				case "R":
					_t.name	= params_p[1];
					keyData = _t.name;
					break;
				case "EV":
					_t.name	= params_p[1];
					keyData = _t.name+"_1";
					break;
				case "OP":
					_t.op = int.Parse(params_p[1]);
					break;
				case "DC":
					_t.dc = params_p[1];
					break;
				}
			}

			Shop.ridePriceList.Add(keyData, _t);
		}
	}

	/// <summary>
	/// The evolution list is keyed by the R tag only; EV is read and skipped.
	/// </summary>
	void rideEv1Parsing(string[] datas)
	{		
		Shop.rideEvPriceList1.Clear();
		
		foreach(string s in datas)
		{
			string keyData = string.Empty;
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			_t.amount = 1;
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
				case "M":
					_t.money = int.Parse(params_p[1]);
					break;
				case "G":
					_t.gold = int.Parse(params_p[1]);
					break;
				case "R":
					_t.name	= params_p[1];
					keyData = _t.name;
					break;
				case "EV":
					break;
				case "OP":
					_t.op = int.Parse(params_p[1]);
					break;
				case "DC":
					_t.dc = params_p[1];
					break;
				}
			}
			
			Shop.rideEvPriceList1.Add(keyData, _t);
		}
	}
	
	/// <summary>
	/// Entries starting with SPECIAL are positional, "SPECIAL;code;seconds;product", and become
	/// PetAbillity records keyed by code. Other entries set shop-wide pet values from M, LIST and
	/// the CMB_ tags, with LIST split on commas into petList.
	/// </summary>
	void petParsing(string[] datas)
	{		
		Shop.petAbillities.Clear();
		foreach(string s in datas)
		{
			string[] list = s.Split(';');
			if(list[0] == "SPECIAL")
			{
				PetAbillity _a = new PetAbillity();
				_a.code = list[1];
				_a.totalSec = int.Parse(list[2]);
				_a.product = list[3];
				
				Shop.petAbillities.Add(_a.code, _a);
			}else
			{
				ItemPrice _t = new ItemPrice();
				_t.amount = 1;
				foreach(string sL in list)
				{
					string[] params_p = sL.Split(':');
					switch(params_p[0])
					{
					case "M":
						Shop.petPrice = int.Parse(params_p[1]);
						break;
					case "LIST":
						Shop.petList = params_p[1].Split(',');
						break;
					case "CMB_B_M":
						Shop.combinePriceB = int.Parse(params_p[1]);
						break;
					case "CMB_C_M":
						Shop.combinePriceC = int.Parse(params_p[1]);
						break;
					case "CMB_D_M":
						Shop.combinePriceD = int.Parse(params_p[1]);
						break;

					}
				}
			}

		}
	}
	
	/// <summary>
	/// petSlotPrice takes the G value of the last entry that has one; nothing is stored per entry,
	/// so there is no list to clear.
	/// </summary>
	void petSlotParsing(string[] datas)
	{	

		foreach(string s in datas)
		{
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			_t.amount = 1;
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
				case "G":
					Shop.petSlotPrice = int.Parse(params_p[1]);
					break;
				}
			}
		}
	}

	/// <summary>
	/// A price entry like "TYPE:A;P:100|200|300" appends three prices to the list for type A. The
	/// second tag's name is ignored, and entries whose first tag is not TYPE are skipped. Link
	/// entries like "CODE:C01;TYPE:A" map code C01 to type A. A null array leaves that table as it
	/// was.
	/// </summary>
	void levelupParsing(string[] datas, string[] typeLink)
	{
		if(datas != null)
		{
			Shop.levelupPriceList.Clear();
			
			foreach(string s in datas)
			{
				string[] list = s.Split(';');
				string[] list_0= list[1].Split(':');
				string[] list_1 = list_0[1].Split('|');
				
				string[] list_2 = list[0].Split(':');
				List<ItemPrice> tgtList;
				if(list_2[0] == "TYPE")
				{
					if(!Shop.levelupPriceList.TryGetValue(list_2[1], out tgtList))
					{
						tgtList = new List<ItemPrice>();
						Shop.levelupPriceList.Add(list_2[1], tgtList);
					}
					
					for(int i = 0 ; i <  list_1.Length ; i++)
					{
						ItemPrice _t2 = new ItemPrice();
						_t2.amount = 1;
						_t2.money = int.Parse(list_1[i]);
						tgtList.Add(_t2);
					}
				}
			}
		}
		
		if(typeLink != null)
		{
			Shop.levelupPriceLink.Clear();
			foreach(string dt in typeLink)
			{
				string[] dataA = dt.Split(';');
				string dataC = string.Empty;
				string dataD = string.Empty;
				foreach(string dtx in dataA)
				{
					string[] dT = dtx.Split(':');
					switch(dT[0])
					{
						case "CODE":
						dataC = dT[1];
						break;
						case "TYPE":
						dataD = dT[1];
						break;
					}
				}
				Shop.levelupPriceLink.Add(dataC, dataD);
			}

		}
	}
	
	
	/// <summary>
	/// L gives both amount and name, so "L:5;G:10" makes LIFE_5 with amount 5 and gold 10.
	/// </summary>
	void lifeParsing(string[] datas)
	{	
		Shop.lifePriceList.Clear();
		
		foreach(string s in datas)
		{
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
					case "L":
						_t.amount = int.Parse(params_p[1]);
						_t.name = "LIFE_"+params_p[1];
						break;
					case "M":
						_t.money = int.Parse(params_p[1]);
						break;
					case "G":
						_t.gold = int.Parse(params_p[1]);
						break;
					case "ICON":
						_t.icon = params_p[1];
						break;
					case "DC":
						_t.dc = params_p[1];
						break;
					case "GIFT":
						_t.gift = params_p[1];
						break;
				}
			}

			Shop.lifePriceList.Add(_t);
		}
	}

	/// <summary>
	/// Cash is kept as text; buyItemByID later parses it with float.Parse when paying, so it must
	/// be numeric by then.
	/// </summary>
	void goldParsing(string[] datas)
	{	
		Shop.goldPriceList.Clear();
		
		foreach(string s in datas)
		{
            GUIDebug.Log(">>   "+ s);
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
					case "C":
						_t.cash = (params_p[1]);
						break;
					case "P":
						_t.name = params_p[1];
						break;
					case "G":
						_t.gold = int.Parse(params_p[1]);
						break;
					case "ICON":
						_t.icon = params_p[1];
						break;
					case "DC":
						_t.dc = params_p[1];
						break;
					case "GIFT":
						_t.gift = params_p[1];
						break;
                    case "PN":
                        _t.displayName = params_p[1];
                        break;
                    case "CM":
                        _t.cm_code = params_p[1];
                        break;
                    case "BONUS":
                        _t.bunus = params_p[1];
                        break;

				}
			}

			Shop.goldPriceList.Add(_t);
		}
	}
      
    /// <summary>
    /// A null section returns before clearing, so the previous cmPriceList is kept.
    /// </summary>
    void chinaMobileParsing(string[] datas)
    {   

        if (datas == null)
            return;
        Shop.cmPriceList.Clear();

        if(datas == null)
            return;
        foreach (string s in datas)
        {
            string[] list = s.Split(';');
            ItemPrice _t = new ItemPrice();
            foreach (string sL in list)
            {
                string[] params_p = sL.Split(':');
                switch (params_p[0])
                {
                    case "C":
                        _t.cash = (params_p[1]);
                        break;
                    case "M":
                        _t.money = int.Parse(params_p[1]);
                        break;
                    case "P":
                        _t.name = params_p[1];
                        break;
                    case "G":
                        _t.gold = int.Parse(params_p[1]);
                        break;
                    case "ICON":
                        _t.icon = params_p[1];
                        break;
                    case "DC":
                        _t.dc = params_p[1];
                        break;
                    case "GIFT":
                        _t.gift = params_p[1];
                        break;
                    case "PN":
                        _t.displayName = params_p[1];
                        break;
                    case "CM":
                        _t.cm_code = params_p[1];
                        break;
                    case "BONUS":
                        _t.bunus = params_p[1];
                        break;

                }
            }

            Shop.cmPriceList.Add(_t);
        }
    }

	/// <summary>
	/// For coins, M is the amount bought, so "M:1000;G:5" makes COIN_1000 costing 5 gold.
	/// </summary>
	void coinParsing(string[] datas)
	{	
		Shop.moneyPriceList.Clear();
		
		foreach(string s in datas)
		{
			string[] list = s.Split(';');
			ItemPrice _t = new ItemPrice();
			foreach(string sL in list)
			{
				string[] params_p = sL.Split(':');
				switch(params_p[0])
				{
					case "M":
						_t.amount = int.Parse(params_p[1]);
						_t.name = "COIN_"+params_p[1];
						break;
					case "G":
						_t.gold = int.Parse(params_p[1]);
						break;
					case "ICON":
						_t.icon = params_p[1];
						break;
					case "DC":
						_t.dc = params_p[1];
						break;
					case "GIFT":
						_t.gift = params_p[1];
						break;
				}
			}
			
			Shop.moneyPriceList.Add(_t);
		}
	}
	
	/// <summary>
	/// Clear empties the old dictionary object before the reference is swapped, so anything else
	/// still holding it sees it empty.
	/// </summary>
	void gameOptionParsing(Dictionary<string, string> dic)
	{
		if(dic == null)
			return;
		GAME_DATA.gameOptions.Clear();
		GAME_DATA.gameOptions = dic;
	}
	#endregion	
	#region Error Check
	
	//Complete && Callback
	void serverComplete(string cmd)
	{
		// Every successful game reply and completed login step ends here before listeners are
		// told.
		GUIDebug.Log(cmd + " complete");
		
		if (onServerReqComplete != null)
			onServerReqComplete(cmd);
	}
	
	/// <summary>
	/// Keeps the caller's message and looks up only the error level for the code.
	/// </summary>
	void ServerError(string cmd, int errCode, string _msg)
	{
		string _msg_p = _msg;
		int _errLv = 0;
		if(ErrorMsgString.msgDic.ContainsKey(errCode))
		{
			_errLv = ErrorMsgString.msgDic[errCode].errlevel;
		}
		
		ServerError(cmd, _msg_p, errCode, _errLv);
	}
	
	/// <summary>
	/// Looks up the message and level for the code in ErrorMsgString.msgDic; an unknown code gives
	/// an empty message and level 0.
	/// </summary>
	void ServerError(string cmd, int errCode)
	{
		string _msg = string.Empty;
		int _errLv = 0;
		if(ErrorMsgString.msgDic.ContainsKey(errCode))
		{
			_msg = ErrorMsgString.msgDic[errCode].msg;
			_errLv = ErrorMsgString.msgDic[errCode].errlevel;
		}
		
		ServerError(cmd, _msg, errCode, _errLv);
	}
	
	/// <summary>
	/// Errors given only as a message use code -1 and level 0.
	/// </summary>
	void ServerError(string cmd, string msg)
	{
		ServerError(cmd, msg, -1, 0);
	}
	
	/// <summary>
	/// All overloads end here: the error is logged and then passed to onServerReqError.
	/// </summary>
	void ServerError(string cmd, string msg, int errCode, int errLevel)
	{
		
		GUIDebug.LogError("LormevexServer Err==  \n" + msg);
		
		if (onServerReqError != null)
			onServerReqError(cmd, msg, errCode, errLevel);
	}
	#endregion Error Check

	/// <summary>
	/// The list is cleared before the null check, so a reply without messages leaves it empty.
	/// </summary>
	void messageParser(Dictionary<string, P_Message> dataDic)
	{
		GAME_DATA.messageList.Clear();
		
		if(dataDic == null)
		{
			return;
		}
		
		foreach(string k in dataDic.Keys)
		{
			GAME_DATA.messageList.Add(new MsgData(k, dataDic[k]));
		}
		GAME_DATA.msgCount = GAME_DATA.messageList.Count;
	}

	//friendCrawling
	void updateInvitedFriendList(string[] fArr)
	{
		// A null list changes nothing. Otherwise invitedCount becomes the array length, which
		// includes ids not found in friendDic.
		if(fArr == null)
			return;

		foreach(string fId in fArr)
		{
			if(GAME_DATA.friendDic.ContainsKey(fId))
			{
				GAME_DATA.friendDic[fId].isInvited = true;
			}
		}
		GAME_DATA.invitedCount = fArr.Length;
		
		
		GUIDebug.Log("GAME_DATA.invitedCount"+ GAME_DATA.invitedCount);
		
	}

	/// <summary>
	/// Draws up to n random uninvited friends without repeats by removing each pick from the
	/// candidate list. An n of 0 or less gives an empty list, and when there are fewer candidates
	/// than n, all of them come back in random order.
	/// </summary>
	public List<GameUser> getInviteTargetFriends(int n)
	{
		List<GameUser> tList = new List<GameUser>();
		foreach(GameUser gu in GAME_DATA.friendDic.Values)
		{
			if(!gu.isInvited)
			{
				tList.Add(gu);
			}
		}
		
		List<GameUser> getList = new List<GameUser>();
		while(n > 0)
		{
			if(tList.Count <= 0)
			{
				
				return getList;
			}
			int k = UnityEngine.Random.Range(0, tList.Count);
			getList.Add(tList[k]);
			tList.RemoveAt(k);
			n--;
		}
		return getList;
	}
	void setPlayerResult(string[] pData)
	{
		
	}
	
	/// <summary>
	/// Builds a fresh GameUser for each entry from the server's score, option and message fields.
	/// It adds profile fields from PandoraManager.appFriendDic when the id is known there, then
	/// replaces or adds the entry in GAME_DATA.appFriendDic. nextMessageDate is set to now to pair
	/// with nextMessage.
	/// </summary>
	void updateFriendList(Dictionary<string, P_FriendData> fData)
    {
        if (fData == null)
            return;
        
        foreach(string key in fData.Keys)
        {
            P_FriendData pm = fData[key]; 
            GameUser gu = new GameUser();
            gu.userID = key;
            gu.bestScore = pm.bscr ;
            gu.weekScore = pm.twscr ;
            gu.myLastWeekScore = pm.lwscr ;
            gu.weekDistance = pm.twdst ;
            gu.myLastWeekDistance = pm.lwdst ;
            gu.nextMessage = pm.nmls;
            gu.nextMessageDate = System.DateTime.Now;            
            gu.bestOptions = pm.bopts;
            gu.weekOptions = pm.twopts;
            gu.isBlockMessage = (pm.msgblk == "Y");
            
            if(PandoraManager.instance.appFriendDic.ContainsKey(gu.userID))
            {
                Pf360User userInfo = PandoraManager.instance.appFriendDic[gu.userID];
                gu.image_url = userInfo.image_url;
                gu.nickname = userInfo.nickname;
                gu.f_Nick = userInfo.f_Nick;
                gu.weiboID = userInfo.weiboID;
                gu.weiboNick = userInfo.weibonick;
                gu.isKakaoBlock = userInfo.messageBlock;

            }   

            if(GAME_DATA.appFriendDic.ContainsKey(gu.userID))
            {
                GAME_DATA.appFriendDic[gu.userID] = gu;
            }else
            {
                GAME_DATA.appFriendDic.Add(gu.userID, gu);
            }
        }
	}

    public List<string> getPuchasedList()
    {
        return PandoraManager.instance.getPurchasedTransaction();
    }

    public void purchaseCheck(string transactionData)
    {
    }


    bool isAutologining = false;
    #region autoLogin
    /// <summary>
    /// isAutologining blocks a second call until finishAutoLogin clears it. Handlers are removed
    /// before being added, so repeated logins never stack them. Pf360Login then leads through the
    /// login, MYINFO and APPFRIENDLIST callbacks to getAuth, AUTH leads to sendInit, and INIT leads
    /// to finishAutoLogin.
    /// </summary>
    public void AutoLogin()
    {
        if(isAutologining)
        {
            GUIDebug.Log("----Already AutoLogin.. please wait---");
            return;
        }
        GUIDebug.Log("LormevexServer==== AutoLogin");
        isAutologining = true;
        onServerReqComplete -= serverAutoInit;
        onServerReqComplete += serverAutoInit;

        onServerReqError -= serverAutoErr;
        onServerReqError += serverAutoErr;
        PandoraManager.instance.onPf360ReqComplete -= onKakaoComplete;
        PandoraManager.instance.onPf360ReqComplete += onKakaoComplete;
        PandoraManager.instance.onPf360ReqError -= onKakaoErr;
        PandoraManager.instance.onPf360ReqError += onKakaoErr;
        if(onServerState != null)
        {
            onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_LOGIN_CHECK);
        }
        FiveRocksUnity.FiveRocks.TrackEvent("wr_Init");
        PandoraManager.instance.Pf360Login();
       
    }

    /// <summary>
    /// Wires the same handlers as AutoLogin but leaves isAutologining false, so AUTH still leads to
    /// INIT, while the INIT reply does not call finishAutoLogin.
    /// </summary>
    public void kakaoLogin()
    {
        if(onServerState != null)
        {
            onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_LOGIN);
        }
        onServerReqComplete -= serverAutoInit;
        onServerReqComplete += serverAutoInit;

        onServerReqError -= serverAutoErr;
        onServerReqError += serverAutoErr;
        
        PandoraManager.instance.onPf360ReqComplete -= onKakaoComplete;
        PandoraManager.instance.onPf360ReqComplete += onKakaoComplete;
        
        PandoraManager.instance.onPf360ReqError -= onKakaoErr;
        PandoraManager.instance.onPf360ReqError += onKakaoErr;
      
        loginCount++;
        PandoraManager.instance.Pf360Login();
       
    }

    int loginCount = 0;
    /// <summary>
    /// Resets loginCount and waits for the LOGOUT callback, which removes its own handler.
    /// </summary>
    public void kakaoLogout()
    {
				
        loginCount  = 0;
        PandoraManager.instance.onPf360ReqComplete -= onKakaologoutComplete;
        PandoraManager.instance.onPf360ReqComplete += onKakaologoutComplete;
        
        PandoraManager.instance.Pf360Logout();
                
    }


    bool _isGetFriendList = false;
    public void getFriendList()
    {

        // After one successful fetch the list counts as loaded, and later calls report
        // get_friendlist at once without asking the platform again.
        if(_isGetFriendList == true)
        {
            if(onServerReqComplete != null)
                onServerReqComplete("get_friendlist");
            if(onServerState != null)
            {
                onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_GET_FREINDS_LIST);
            }
            return;
        }

        
        PandoraManager.instance.onPf360ReqComplete -= onGetFriendListComplete;
        PandoraManager.instance.onPf360ReqComplete += onGetFriendListComplete;
        
        PandoraManager.instance.onPf360ReqError -= onKakaoErr;
        PandoraManager.instance.onPf360ReqError += onKakaoErr;
        PandoraManager.instance.getPf360Friends();
    }

    /// <summary>
    /// Ends an auto-login once: it clears the flag and removes the auto handlers. It sets
    /// onPurchaseSuccess with =, replacing any handler there, and subscribes
    /// onGetFriendListComplete before checkAddressAccept.
    /// </summary>
    void finishAutoLogin()
    {
        if(isAutologining == false)
            return;
        GUIDebug.Log("LormevexServer==== FinishAutoLogin");
        isAutologining = false;
        PandoraManager.instance.sendGameAccept();
        onServerReqComplete -= serverAutoInit;
        onServerReqError -= serverAutoErr;
        PandoraManager.instance.onPurchaseSuccess = onPurchaseSuccess;
        GUIDebug.Log("----onGetFriendListComplete");

       
        PandoraManager.instance.onPf360ReqComplete -= onGetFriendListComplete;
        PandoraManager.instance.onPf360ReqComplete += onGetFriendListComplete;

        PandoraManager.instance.checkAddressAccept();
        
    }

    /// <summary>
    /// AUTH leads straight to INIT; INIT finishes the login only while an auto-login is active.
    /// </summary>
    void serverAutoInit(string cmd)
    {
        if(cmd == "AUTH")
        {
            sendInit();
        }else if(cmd == "INIT" && isAutologining == true)
        {
            finishAutoLogin();
        }
    }
    /// <summary>
    /// A failed AUTH or INIT still ends an active auto-login, so the guard in AutoLogin is
    /// released.
    /// </summary>
    void serverAutoErr(string cmd, string msg, int errCode, int errLv)
    {
        if(cmd == "AUTH")
        {
            if(isAutologining == true)
            finishAutoLogin();
        }else if(cmd == "INIT" && isAutologining == true)
        {
            finishAutoLogin();
        }
    }

	#endregion
	#region  kakaoComplete
	void onKakaologoutComplete(PandoraManager.Pf360Request req)
	{
        
		// Other request kinds are ignored, and the handler removes itself only after LOGOUT.
		if(req == PandoraManager.Pf360Request.LOGOUT)
		{
			if(onServerReqComplete != null)
				onServerReqComplete("kakao_logout");
            if(onServerState != null)
            {
                onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_LOGOUT);
            }
            
            PandoraManager.instance.onPf360ReqComplete -= onKakaologoutComplete;
        }
		
	}
    void onGetFriendListComplete(PandoraManager.Pf360Request req)
    {
        GUIDebug.Log("onGetFriendListComplete  ");
        if(req == PandoraManager.Pf360Request.FRIENDLIST)
        {
            GUIDebug.Log("FRIENDLIST");
            _isGetFriendList = true;
            // friendDic is cleared and rebuilt with new GameUser objects from
            // PandoraManager.friendDic, so flags set earlier, such as isInvited, are not carried
            // over.
            GAME_DATA.friendDic.Clear();
            foreach(KeyValuePair<string, Pf360User> temp in PandoraManager.instance.friendDic)
            {
                Pf360User uData = temp.Value;
                GameUser newFriend = new GameUser();
                newFriend.userGruop = uData.userGroup;
                newFriend.image_url = uData.image_url;
                newFriend.nickname = uData.nickname;
                newFriend.userID = uData.userID;
                newFriend.phoneNumber = uData.phoneNumber;
                newFriend.weiboID = uData.weiboID;
                newFriend.weiboNick = uData.weibonick;
                
                if(GAME_DATA.friendDic.ContainsKey(newFriend.userID))
                {
                    GAME_DATA.friendDic[newFriend.userID] = newFriend;
                }else
                {
                    GAME_DATA.friendDic.Add(newFriend.userID, newFriend);
                }
            }

            FiveRocksUnity.FiveRocks.TrackEvent("wr_360FriendList");
            
            if(onServerReqComplete != null)
            {
                onServerReqComplete("get_friendlist");
            }
            if(onServerState != null)
            {
                onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_GET_FREINDS_LIST);
            }
            // Both handlers are removed only after a successful FRIENDLIST callback.
            PandoraManager.instance.onPf360ReqError -= onKakaoErr;
            PandoraManager.instance.onPf360ReqComplete -= onGetFriendListComplete;
        }
    }
    
    void Update()
    {
    }

	float checkKakaoTimeOutCount = 0;
	/// <summary>
	/// Names the step that onKakaoComplete expects next; MYINFO and APPFRIENDLIST callbacks that do
	/// not match it are ignored.
	/// </summary>
	PandoraManager.Pf360Request lastReq = PandoraManager.Pf360Request.READY;
    /// <summary>
    /// 360 으로는 게임서버의 Auth가 되지 않은가운데 실행되어선 안된다.
    /// </summary>
    /// <param name="req"></param>
    void onKakaoComplete(PandoraManager.Pf360Request req)
    {
        // Each platform callback starts the next step of the login chain and sets lastReq to the
        // step whose callback should come next.
        switch(req)
        {
            case PandoraManager.Pf360Request.LOGINCHECK:
            case PandoraManager.Pf360Request.LOGIN:
                // Unused assets are unloaded on each login callback before the chain goes on.
                Resources.UnloadUnusedAssets();
                GUIDebug.Log("LormevexServer==== getKakaoMyInfo");
                if(onServerReqComplete != null)
                    onServerReqComplete("kakao_login");
                    
                if(onServerState != null)
                {
                    onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_GET_MYINFO);
                }
                isCheckKakaoTimeout = false;
                checkKakaoTimeOutCount = 0;
                reqKakaoInfoCount = 0;
				lastReq = PandoraManager.Pf360Request.MYINFO;
                PandoraManager.instance.getPf360MyInfo();
                FiveRocksUnity.FiveRocks.TrackEvent("wr_360Login");


                break;
            case PandoraManager.Pf360Request.MYINFO:
                
                // A MYINFO callback outside the login chain returns here, so it cannot start
                // another app-friend fetch.
                if(lastReq != PandoraManager.Pf360Request.MYINFO)
				{
					return;
				}
                
                FiveRocksUnity.FiveRocks.TrackEvent("wr_360MyInfo");
				lastReq = PandoraManager.Pf360Request.APPFRIENDLIST;
                PandoraManager.instance.getPf360AppFriends();
                break;

            case PandoraManager.Pf360Request.APPFRIENDLIST:
				if(lastReq != PandoraManager.Pf360Request.APPFRIENDLIST)
				{
					return;
				}

                // Every app friend id is copied out so that AUTH carries the full list of app
                // friends.
                string[] fids =  new string[PandoraManager.instance.appFriendDic.Count];
                PandoraManager.instance.appFriendDic.Keys.CopyTo(fids, 0);
                
                if(onServerState != null)
                {
                    onServerState.Invoke(lormevex.ServerStateMsg.GAME_SEVER_AUTH);
                }
                FiveRocksUnity.FiveRocks.TrackEvent("wr_360GameFriendList");
                // getAuth receives the platform user id and token, and turns an empty value into
                // error 10005.
                getAuth(PandoraManager.instance.localUser.userID, PandoraManager.instance.Pf360Token,fids );
                isCheckKakaoTimeout = false;
                break;
            
            case PandoraManager.Pf360Request.SINAWEIBO_LOGIN:
            if(onServerReqComplete != null)
            {
                onServerReqComplete("sinaweibo_login");
            }
            break;

        }
    }

    bool isCheckKakaoTimeout = false;
    int reqKakaoInfoCount = 0;
    /// <summary>
    /// Login and profile failures end an active auto-login before reporting. A login failure
    /// reports kakao_loginCekck with message "false", while friend-list, MYINFO and APPFRIENDLIST
    /// failures go through ServerError with code 10005 under the request's name.
    /// </summary>
    void onKakaoErr(PandoraManager.Pf360Request req, string msg)
    {
        switch(req)
        {
            case PandoraManager.Pf360Request.LOGINCHECK:
            case PandoraManager.Pf360Request.LOGIN:
                if (isAutologining == true)
                {
                    finishAutoLogin();
                }
                if(onServerState != null)
                {
                    onServerState.Invoke(lormevex.ServerStateMsg.KAKAO_LOGOUT);
                }
                if(onServerReqError != null)
                {
                    onServerReqError("kakao_loginCekck", "false", 0, 0);
                }	
                break;
            case PandoraManager.Pf360Request.FRIENDLIST: 
                ServerError(req.ToString(), 10005);
                break;
            case PandoraManager.Pf360Request.APPFRIENDLIST:
            case PandoraManager.Pf360Request.MYINFO:
                if (isAutologining == true)
                {
                    finishAutoLogin();
                }
                ServerError(req.ToString(), 10005);
                break;

            case PandoraManager.Pf360Request.SINAWEIBO_LOGIN:
                
                if(onServerReqError != null)
                {
                    onServerReqError("sinaweibo_login", "false", 0, 0);
                }
                break;



        }
    }
#endregion
}
