/*
 * Bridges the Unity game to an Android Java activity. Public methods forward login, friend,
 * messaging, sharing and payment requests to that activity by method name through
 * AndroidJavaObject.Call. String callbacks coming back are parsed and raised as delegate events.
 * Awake runs init, which caches the activity and the StoreInfo matching _targetStore, and Start
 * then calls Pf360Init, so every Call-based method depends on init having run first. Results
 * shaped as key^value are mapped to a Pf360Request and reported through onPf360ReqComplete or
 * onPf360ReqError, while JSON payloads are read with JsonFx into the model classes and copied into
 * localUser and the two friend dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using lormevex;

//IAP Plugin 내부에는 BillingManager 오브젝트가 있으며
//용도에 맞게 이벤트를 넘겨줌으로 메세지 처리
public class PandoraManager : MonoBehaviour {
	/// <summary>
	/// Returns the object stored in Awake. Before that it logs an error and still returns null, so
	/// another object's Awake may see null depending on execution order.
	/// </summary>
	public static PandoraManager instance
	{
		get
		{
			if(_instance == null)
			{
					Debug.LogError("NULL Instace..PandoraManager");
			}
			return _instance;
		}
	}
	
	private static PandoraManager _instance;
	
	public Store _targetStore;
	
	private StoreInfo _currentStoreInfo;
	
	/// <summary>
	/// getStoreInfo looks for the entry whose targetStore equals _targetStore. By default only a
	/// pf360 entry exists, so any other _targetStore leaves _currentStoreInfo null, and gotoReview
	/// and initIAPStore then log and return.
	/// </summary>
	public StoreInfo[] storeinfoList = new StoreInfo[]
				{
						new StoreInfo(Store.pf360)
				};
				
	public string PANDORA_VERSION = "1.2.0_360";
	public string cm_startStr = "12";
	public string cpID = "YOUR_CP_ID";
	public string cpServiceID = "YOUR_CP_SERVICE_ID";
	public string zeroStr = "1101000000000000000000";
		
	public bool isChinaMobile = false;
	
	public string OSversion = "0.0";
	public string DEVICENAME = "UNKNOWN";
	
	//디바이스 정보 혹은, PFID등을 담아 놓은 변수
	//PFID가 SET된 상태에서는  임의의 PFID로 결제 및 서버 데이타를 요청하지 못함
	public string MACAddress = string.Empty;
	public string AccountInfo = string.Empty;
	public string appID = string.Empty;
	public string appReviewID = string.Empty;
	
	/* kind : "iOSreceipt", "tryBillingAuth"
	 * sign = trxData 
	 */
	public delegate void PurchaseAuthProgress(string kind, string signedData, string signature);
	
	//구글결제의 Authentication 순서를 체크
	//isAbleReceivePurchase 이후 Authentication 총 두번의 준비요청이 모두 실행되면 사용자에게 confirm해줌
	public PurchaseAuthProgress onPurchaseAuth;

	/// <summary>
	/// Gate for tryBillingAuth: while false, a complete signature/signedData pair stays buffered,
	/// and switching it back to true retries delivery.
	/// </summary>
	private bool _isAlbeReceivePurchase = true;
	private List<string> transactionList = new List<string>();
	
	public bool isUsePush = true;
	
	public string sendID_android = "YOUR_PUSH_SENDER_ID";

	public string push_appID = "pandora";
	public string push_RegID = string.Empty;
		
	//결제 시 index로 받지 못하기 때문에 별도의 값을 넣어 보냄, 다만 index로 보내는 경우는 query값을 index만 넘김
	public string paymentAddInfo = string.Empty;

	/// <summary>
	/// These are the two halves of a billing authentication, which arrive in separate callbacks.
	/// Both must be non-empty before tryBillingAuth fires onPurchaseAuth, and both reset to empty
	/// afterwards.
	/// </summary>
	private string signedData   = string.Empty;
	private string signature    = string.Empty;

	/// <summary>
	/// init runs before _instance is assigned, so the activity and store info are ready by the time
	/// other code can reach the singleton. Start's Pf360Init relies on the activity cached here.
	/// </summary>
	void Awake()
	{
		init();
		_instance = this;
		Debug.Log("PANDORA 360 MANAGER");
	}
	
	
	#region kakao message
	
  /// <summary>
  /// These are the request kinds passed to onPf360ReqComplete and onPf360ReqError. Pf360Complete
  /// and Pf360Error translate plugin keys into them, using LOGIN for any key they do not recognise.
  /// </summary>
  public enum Pf360Request
	{
		LOGINCHECK,//0
		LOGIN,//1
		LOGOUT,//2
		MYINFO,//3
		FRIENDLIST,//4
		APPFRIENDLIST,//5
		UNREGISTER,//6
		SENDMSG,//7
		EXECURL,//8
		PURCHASE,//9
		SINAWEIBO_LOGIN,//10
		READY,//11
	}
	
		public bool isUsePf360 = true;
		public string pf360AppID = string.Empty;
		public string pf360PrivateKey = string.Empty;
		public string Pf360Token = string.Empty;
		
		public string Pf360ExecuteURL = string.Empty;
		
		public delegate void PurchaseSuccessDelegate(string itemID);
		public PurchaseSuccessDelegate onPurchaseSuccess;
		public delegate void PurchaseFailDelegate(string msg);
		public PurchaseFailDelegate onPurchaseFail;
	 
	 
		public delegate void Pf360RequestComplete(Pf360Request request);
		public Pf360RequestComplete onPf360ReqComplete;

		public delegate void Pf360RequestError(Pf360Request request, string msg);
		public Pf360RequestError onPf360ReqError;

		public bool isAcceptedAddress = false;
		/// <summary>
		/// Makes only the first AcceptedAddress success re-request the friend list; later
		/// acceptances only set isAcceptedAddress.
		/// </summary>
		private bool isfristAcceptReq = true;
		public string login_from = "mpc_yxhezi_and_windrunner";
		
		//본사 로그인오류 대처
		private int Pf360LoginCount = 0;
		
	#endregion
	
	
	
	//카카오톡 친구 목록 데이타와 캔디팡 전용 친구 목록
	public Dictionary<string, Pf360User> appFriendDic = new Dictionary<string, Pf360User>();
	public Dictionary<string, Pf360User> friendDic = new Dictionary<string, Pf360User>();
	public Pf360User localUser = new Pf360User();
	
	private AndroidJavaObject _activity;
	
	/// <summary>
	/// Exposes the activity cached by init; it is null until init has run.
	/// </summary>
	public AndroidJavaObject activity
	{
		get{ return _activity;}
	}
	
	/// <summary>
	/// Chooses a review page from _targetStore. A store without a case leaves url empty and nothing
	/// opens. It still needs init to have found a StoreInfo, although only _targetStore picks the
	/// page.
	/// </summary>
	public void gotoReview()
	{
		if(_currentStoreInfo == null)
		{
			Debug.LogError("_currentStoreInfo is NULL");
			return;
		}
		string url = string.Empty;
		switch(_targetStore)
		{
		case Store.pf360:
			url = "http://gc.mobilem.360.cn/html/events/gc/windrunner.html";
			break;
		}
		
		if(url == string.Empty)
			return;
		
		Application.OpenURL(url);
	}
	
	void Start () 
	{
			if(isUsePf360)
				Pf360Init();
	}
	
	public void pushServerInit() { }
		
	/// <summary>
	/// Stores a push registration id, delivered as a single string, into push_RegID.
	/// </summary>
	private void pushRegID(string regID)
	{
		Debug.Log("=======\n" + regID);
		push_RegID = regID;
	}
	
	//각종 플러그인 초기화 부분
	public void init()
	{
		// Caches UnityPlayer.currentActivity so that every later Call in this class targets that
		// same activity object.
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_activity = ajc.GetStatic<AndroidJavaObject> ("currentActivity");
		// _targetStore must already hold its value when Awake runs, because the store lookup
		// happens only here.
		_currentStoreInfo = getStoreInfo();
	}

	/// <summary>
	/// Linear search that returns the first match, ignores later duplicates, and returns null if
	/// none matches.
	/// </summary>
	private StoreInfo getStoreInfo()
	{
		foreach(StoreInfo si in storeinfoList)
		{
			if(si.targetStore == _targetStore)
				return si;
		}
		return null;
	}

	/// <summary>
	/// Passes the matched store's appID on to the overload below, which only logs the store name.
	/// </summary>
	public void initIAPStore()
	{
		if(_currentStoreInfo == null)
		{
			Debug.LogError("_currentStoreInfo is NULL");
			return;
		}
		
		initIAPStore(_targetStore, _currentStoreInfo.appID);
	}

	public void initIAPStore(Store store, string id)
	{
		Debug.Log(store.ToString() + "is not yet");
	}

	/// <summary>
	/// A null info is replaced by the defaults in Pf360PaymentInfo's field initialisers. appExt1 is
	/// kept in paymentAddInfo so itemPurchase_Complete can report it, because a PURCHASE success
	/// from the plugin carries no item id.
	/// </summary>
	public void payment360(Pf360PaymentInfo info)
	{
		if(info == null)
			info = new Pf360PaymentInfo();
		 
		paymentAddInfo = info.appExt1;

		//특수문자가 들어가면 intent.putExtra 의 string 값이 비워져서 넘어가는 버그 발생
 		string paymentStr = JsonWriter.Serialize(info);
		payment360(paymentStr);
	}

	/// <summary>
	/// Sends an already-serialised JSON string to the activity's pf360Pay. Callers that use this
	/// overload directly leave paymentAddInfo unchanged.
	/// </summary>
	public void payment360(string paymentStr)
	{
		activity.Call("pf360Pay",paymentStr);
	}
	
	public void resotreIAP()
	{
		Debug.Log("restoreIAP");
	}
	
	public void iapConfirmOrderID(string orderIds)
	{
		Debug.Log("iapConfirmOrderID");
		activity.Call("confirmOrderID", orderIds);
	}
	
		public void iapConfirmForce()
	{
		activity.Call("confirmForce");
	}

	public void iapConfirm_ios(string transactionID)
	{
	}

	#region ETC FUNCTION
	
	/// <summary>
	/// Both branches use the store code "g", so every Store value sends "g" to purchaseItem.
	/// </summary>
	public void inAppBilling(Store store, string itemID)
	{
		string storeName = "g";
		if(store == Store.pf360)
			storeName = "g";
		
		activity.Call ("purchaseItem", storeName, itemID);
	}
	
	/// <summary>
	/// The setter ignores repeated values. Only a change from false to true calls tryBillingAuth,
	/// so a pair buffered while blocked is delivered as soon as purchases are allowed again.
	/// </summary>
	public bool isAbleReceivePurchase
	{
		get
		{
			return _isAlbeReceivePurchase;
		}
		set
		{
				if(_isAlbeReceivePurchase == value)
					return;
				
				_isAlbeReceivePurchase = value;
				
				if(_isAlbeReceivePurchase)
				{
						tryBillingAuth();
				}
		}
	}
	
	/// <summary>
	/// Either half may arrive first. Each one stores its part and retries, and only the call that
	/// completes the pair fires the event.
	/// </summary>
	private void _SecBillingSignedData(string _signedData)
	{
		signedData = _signedData;
		tryBillingAuth();
	}
	
	private void _SecBillingSignature(string _signature)
	{
		signature = _signature;
		tryBillingAuth();
	}
	
	/// <summary>
	/// Fires onPurchaseAuth once, with kind "tryBillingAuth", when both halves are non-empty and
	/// receiving is allowed. It then clears both even if no handler is attached, so the pair is
	/// consumed either way.
	/// </summary>
	private void tryBillingAuth()
	{
		if(signature != string.Empty && signedData != string.Empty && isAbleReceivePurchase)
		{
			Debug.Log("signature : " + signature + "\nsignedData : " + signedData);
			if(onPurchaseAuth != null)
					onPurchaseAuth("tryBillingAuth", signedData, signature);
			
			signature = string.Empty;
			signedData = string.Empty;
		}
	}
	
	/// <summary>
	/// Expects '|'-separated fields in the order device name, OS version, MAC, account, app id. For
	/// example "X|4.4|aa|bb|cc" gives DEVICENAME "X" and OSversion "4.4". A shorter message throws
	/// IndexOutOfRangeException after the fields it does contain have been assigned.
	/// </summary>
	private void setDeviceInfo(string msg)
	{
		string[] deviceInfos = msg.Split('|');
		OSversion = deviceInfos[1];
		DEVICENAME = deviceInfos[0];
		MACAddress = deviceInfos[2];
		AccountInfo = deviceInfos[3];
		appID = deviceInfos[4];
	}
	
	public List<string> getPurchasedTransaction()
	{
		return transactionList;
	}
	
	private void itemPurchase_Complete_AUTH(string transactionData)
	{
	}
	
	/// <summary>
	/// Ignores its itemID argument and reports the remembered paymentAddInfo instead. It then
	/// clears that value so a later purchase cannot reuse it.
	/// </summary>
	private void itemPurchase_Complete(string itemID)
	{
		Debug.Log("onPurchaseSuccess  " + onPurchaseSuccess + "  " + paymentAddInfo);
		if(onPurchaseSuccess != null)
			onPurchaseSuccess(paymentAddInfo);
		
		 paymentAddInfo = string.Empty;
	}

	/// <summary>
	/// Clears paymentAddInfo on failure too, so each payment reports only the appExt1 set by its
	/// own payment360 call.
	/// </summary>
	private void itemPurchase_Error(string err)
	{
		if(onPurchaseFail != null)
			onPurchaseFail(err);
		
		paymentAddInfo = string.Empty;
	}
	
	//사용자 동의 체크
	public void checkAddressAccept()
	{
		Debug.Log("checkAddressAccept");
			activity.Call("checkAddressAccept");
	}
	
	public void checkWeiboBind()
	{
		activity.Call("checkBindSinaweibo");	
	}
	
	public void  shareSinaweibo(string msg)
	{
		shareSinaweibo(msg, string.Empty);
	}
	
	public void shareSinaweibo(string msg, string imgPath)
	{
		
		activity.Call("shareSinaweibo",msg,imgPath);
	}
	
	#endregion
	
	#region  CHINAMOBIlE FUNCTION 
	
	//ApplicationInit
	public void Pf360Init()
	{
		activity.Call("intiPf360");
	}
	
	public void Pf360SetAuthURL(string url)
	{
		activity.Call("setAuthURL", url);
	}
	
	/// <summary>
	/// Counts login attempts since the last Pf360Logout. Pf360MyInfoComplete switches to a guest
	/// profile when this count is exactly 4.
	/// </summary>
	public void Pf360Login()
	{
		Pf360LoginCount++;
		activity.Call("Pf360Login", true, login_from);
	}
	
	public void checkPf360Logined()
	{
		activity.Call("checkPf360Logined");
	}
	
	/// <summary>
	/// Empties friendDic immediately, so it stays empty until Pf360FriendsComplete refills it.
	/// </summary>
	public void getPf360Friends()
	{
		friendDic.Clear();
		activity.Call("getFriendList");
	}
	
	public void getPf360AppFriends()
	{
		appFriendDic.Clear();
		activity.Call("getGameFriendList");
	}

	public void getPf360MyInfo()
	{
		activity.Call("Pf360MyInfo");
	}
	
	public void Pf360Logout()
	{
		Pf360LoginCount = 0;
		activity.Call("Pf360LogOut");
	}
	
	public void Pf360UploadScore(string scoreStr)
	{
		activity.Call("send360UpdateScore", scoreStr);
	}
	
	public void Pf360SendMessage(string userID, string msg, string state)
	{
		activity.Call("send360Message", userID, msg, state);
	}
	
	/// <summary>
	/// Calls the same native method as Pf360SendMessage but adds a trailing "GIFT" argument.
	/// </summary>
	public void Pf360SendGiftMessage(string userID, string msg, string state)
	{
		activity.Call("send360Message", userID, msg, state, "GIFT");
	}
		
	public void sendGameInvite(string userId,string phoneNumber,string weiboID,string weiboNick, string msg)
	{
		activity.Call("send360GameInvite", userId, phoneNumber, weiboID, weiboNick, msg);
	}
	
	public void sendGameAccept()
	{
		activity.Call("acceptGameFriend");
	}
	
	public void sendSMS(string phone, string msg)
	{
		activity.Call("sendSMS", phone, msg);	
	}
	
	public void pf360_check_chinaMobile()
	{
		activity.Call("checkCMobile");
	}
	
	/// <summary>
	/// Routes a result to exactly one of the two delegates; if no handler is attached, the result
	/// is dropped.
	/// </summary>
	private void requestCallback(bool success, Pf360Request kr)
	{
		requestCallback (success, kr, string.Empty);
	}
	
	private void requestCallback(bool success, Pf360Request kr, string msg)
	{
			if(success)
			{
				if(onPf360ReqComplete != null)
					onPf360ReqComplete(kr);
			}
			else
			{
				if(onPf360ReqError != null)
					onPf360ReqError(kr, msg);
			}
	}
	
	/// <summary>
	/// Splits the message at the first '^', so "FRIENDS^abc" gives key "FRIENDS" and value "abc",
	/// and a message without '^' is ignored. Unknown keys fall back to LOGIN. PURCHASE and
	/// AcceptedAddress return early and never reach requestCallback.
	/// </summary>
	private void Pf360Complete(string msg)
	{
			Debug.Log("UNITY MSG   " + msg);
			int firstIdx = msg.IndexOf("^");
			if(firstIdx < 0)
				return;
			
			string key = msg.Substring(0, firstIdx);
			string value = msg.Substring(msg.IndexOf("^") + 1);
			
			Pf360Request kr = Pf360Request.LOGIN;
			switch(key)
			{
				case "MYINFO":
					kr =  Pf360Request.MYINFO;
					break;
				case "FRIENDS":
					kr =  Pf360Request.FRIENDLIST;
					// Every successful friend-list result also asks the activity for the consent
					// state, whose AcceptedAddress reply comes back through this method.
					checkAddressAccept();
					break;
				case "LOGIN":
					kr =  Pf360Request.LOGIN;
					break;
				case "LOGINCHECK":
					kr =  Pf360Request.LOGINCHECK;
					break;
				case "LOGOUT":
					kr =  Pf360Request.LOGOUT;
					break;
				case "UNREGISTER":
					kr =  Pf360Request.UNREGISTER;
					break;
				case "SENDMSG":
					kr =  Pf360Request.SENDMSG;
					break;
				case "EXECURL":
					kr =  Pf360Request.EXECURL;
					break;
				case "PURCHASE":
					kr =  Pf360Request.PURCHASE;
					itemPurchase_Complete(string.Empty);
					return;
				case "SINAWEIBO_LOGIN":
					kr =  Pf360Request.SINAWEIBO_LOGIN;
					break;
				case "AcceptedAddress":
					isAcceptedAddress = true;
					//첫 동의시 friendlist를 다시 요청해서 목록을 새로이 불러옴
					if(isfristAcceptReq)
						getPf360Friends();
					
					// Cleared after the first acceptance, so the friend refetch, which returns
					// through FRIENDS to another consent check, happens only once.
					isfristAcceptReq = false;
					return;
			}
			requestCallback(true ,kr, value);
	}
	
	/// <summary>
	/// Uses the same key^value split as Pf360Complete, plus a GAMEFRIENDS key mapped to
	/// APPFRIENDLIST, and the value becomes the error message. PURCHASE goes to itemPurchase_Error,
	/// and an AcceptedAddress error only clears isAcceptedAddress without notifying anyone.
	/// </summary>
	private void Pf360Error(string msg)
	{
			Debug.Log("Pf360Error  " + msg);
			int firstIdx = msg.IndexOf("^");
			if(firstIdx < 0)
				return;
			
			string key = msg.Substring(0, firstIdx);
			string value = msg.Substring(msg.IndexOf("^") + 1);
			
			Pf360Request kr = Pf360Request.LOGIN;
			switch(key)
			{
				case "MYINFO":
					kr =  Pf360Request.MYINFO;
					break;
				case "FRIENDS":
					kr =  Pf360Request.FRIENDLIST;
					break;
				case "GAMEFRIENDS":
					kr =  Pf360Request.APPFRIENDLIST;
					break;
				case "LOGIN":
					Debug.Log("LOGIN   " + value);
					kr =  Pf360Request.LOGIN;
					break;
				case "LOGINCHECK":
					kr =  Pf360Request.LOGINCHECK;
					break;
				case "LOGOUT":
					kr =  Pf360Request.LOGOUT;
					break;
				case "UNREGISTER":
					kr =  Pf360Request.UNREGISTER;
					break;
				case "SENDMSG":
					kr =  Pf360Request.SENDMSG;
					break;
				case "EXECURL":
					kr =  Pf360Request.EXECURL;
					break;
				case "PURCHASE":
					kr =  Pf360Request.PURCHASE;
					itemPurchase_Error(value);
					return;
				case "SINAWEIBO_LOGIN":
					kr =  Pf360Request.SINAWEIBO_LOGIN;
					break;
				case "AcceptedAddress":
					isAcceptedAddress = false;
					return;
			}
		requestCallback(false ,kr, value);
	}
	
	/// <summary>
	/// Treats the whole message as the token and reports success with an empty message.
	/// </summary>
	private void Pf360LoginComplete(string msg)
	{
		Pf360Token = msg;
		Debug.Log("Token received");
		requestCallback(true, Pf360Request.LOGIN);
	}
	
	/// <summary>
	/// An empty message keeps the existing token. Unlike kakaoCheckLoginComplete, this raises no
	/// event.
	/// </summary>
	private void setKakaoToken(string msg)
	{
		Debug.Log("token unchanged   " + (Pf360Token == msg));
		if(msg == string.Empty)
			return;
	 
		Pf360Token = msg;
	}
		
	private void kakaoCheckLoginComplete(string msg)
	{
		Pf360Token = msg;
		requestCallback(true, Pf360Request.LOGINCHECK);
	}
	   
  public void Pf360MyInfoComplete(string msg)
	{
		Debug.Log (">>>>>>    " + msg);
		// The raw JSON is saved to PlayerPrefs before parsing, so it is kept even if
		// deserialisation fails.
		PlayerPrefs.SetString("kakaoMyinfo", msg);
		Pf360JsonUser userData = JsonReader.Deserialize<Pf360JsonUser>(msg);
		// Exactly four Pf360Login calls since the last logout switch to the guest placeholder. Any
		// other count uses the avatar, and PandoraData.me for both names.
		if(Pf360LoginCount == 4 ) 
		{
			localUser.image_url = "http://images.example/profile/sample_110x110_c.jpg";
			localUser.nickname = "[Guest]";
			localUser.f_Nick = localUser.nickname;
		}
		else
		{
			localUser.image_url = userData.avatar;
			localUser.nickname = PandoraData.me;
			localUser.f_Nick = PandoraData.me;
		}
		
		// userID and messageBlock come from the JSON in both branches.
		localUser.userID = userData.id;
		localUser.messageBlock = userData.message_blocked;
		Debug.Log(userData.avatar + "   " + localUser.image_url);
		requestCallback(true, Pf360Request.MYINFO);
	}
	
	public void Pf360GameFriendComplete(string msg)
	{
		appFriendDic.Clear();
		Debug.Log("Pf360GameFriendComplete\n" + msg);
		Pf360FriendsList fList = JsonReader.Deserialize<Pf360FriendsList>(msg);
		if(fList.friend.Length >0)
		{
			for(int i = 0, idx = fList.friend.Length ; i < idx ; i++)
			{
				Pf360User fUser = new Pf360User();
				Pf360JsonUser fData = fList.friend[i];
				fUser.image_url = fData.avatar;
				fUser.weibonick = fData.weibonick;
				fUser.weiboID =fData.uid;
				fUser.nickname = fData.nick;
				fUser.phoneNumber = fData.phone;
				
				// The key is id, falling back to qid, then to an empty string. Friends lacking
				// both ids all share the "" key, so only the first of them is kept.
				if(!string.IsNullOrEmpty(fData.id))
					fUser.userID = fData.id; 
				else if(!string.IsNullOrEmpty(fData.qid))
					fUser.userID = fData.qid; 
				else
					fUser.userID = string.Empty;
				
				if(fUser == null)
					Debug.Log("Pf360User data is null");
					
				// A repeated id keeps the first entry and drops later ones.
				if(!appFriendDic.ContainsKey(fUser.userID))
					appFriendDic.Add(fUser.userID, fUser);
			}
		}
		requestCallback(true, Pf360Request.APPFRIENDLIST);
	}
	
	public void Pf360FriendsComplete(string msg)
	{
		friendDic.Clear(); 
		Debug.Log("Pf360FriendsComplete\n" + msg);
		Pf360FriendsList fList = JsonReader.Deserialize<Pf360FriendsList>(msg);
		if(fList.friend.Length >0)
		{
				for(int i = 0, idx = fList.friend.Length ; i < idx ; i++)
				{
					Pf360User fUser = new Pf360User();
					Pf360JsonUser fData = fList.friend[i];
					fUser.image_url = fData.avatar;
					Debug.Log(fUser.image_url);
					
					fUser.nickname = fData.nick;
					fUser.weibonick = fData.weibonick;
					fUser.weiboID =fData.uid;
					fUser.phoneNumber = fData.phone;
					
					// Friends in group "weibo" are keyed by uid. Others are keyed by qid, or by
					// phone when qid is empty.
					if(fData.group == "weibo")
					{
						fUser.userID = fData.uid;
						fUser.userGroup = fData.group;
					}
					else
					{
						if(fData.qid != string.Empty)
							fUser.userID = fData.qid; 
						else
							fUser.userID = fData.phone;
						
						fUser.userGroup = fData.group;
					}
					Debug.Log("fData.group   " + fData.group);
					if(fUser == null)
						Debug.Log("Pf360User data is null");
					
					
					// Friends whose resulting id is empty are skipped, and a repeated id keeps the
					// first entry.
					if(fUser.userID != string.Empty)
					{
						if(!friendDic.ContainsKey(fUser.userID))
							friendDic.Add(fUser.userID, fUser);

						Debug.Log("u.userID   " + fUser.userID);
					}
				}
		}
		requestCallback(true, Pf360Request.FRIENDLIST);
	}
		
		/// <summary>
		/// The comparison is case-insensitive, so "TRUE" or "True" sets isChinaMobile and any other
		/// text clears it.
		/// </summary>
		public void callback_CheckCMobile(string msg)
		{
				if(msg.ToLower() == "true")
						isChinaMobile = true;
				else
						isChinaMobile = false;
		}
    #endregion
}

#region JSON MODEL

//Json키-값 파싱시 아래 클래스 형식에 맞춰서 파싱이 되는 방식
//onPf360ReqComplete(Pf360Request kr) 에서 데이타에 접근해서 사용할것
[System.Serializable]
public class StoreInfo
{
  [HideInInspector] 
		public string name;
		public Store targetStore;
		public string appID = "empty";
		
		/// <summary>
		/// name copies the enum name. appID keeps its "empty" default until changed, and
		/// initIAPStore passes it on.
		/// </summary>
		public StoreInfo(Store s )
		{
			name = s.ToString();
			targetStore = s;
		} 
}
#endregion

public class Pf360FriendsList
{
	public Pf360JsonUser [] friend;
}

/// <summary>
/// Field names are the JSON keys JsonFx fills. avatar and phone have no initialiser, so they stay
/// null when their key is absent.
/// </summary>
public class Pf360JsonUser
{
		public string nick = string.Empty;
		public string weibonick = string.Empty;
		public string avatar;
		public string name = string.Empty;
		public string phone;
		public string uid = string.Empty;
		public string id = string.Empty;
		public string qid =string.Empty;
		public bool message_blocked = false;
		
		public string group = string.Empty;
}

//실제 사용되는 유저 데이타
public class Pf360User
{
		public string image_url;
		public string nickname;
		public string userID;
		public string weiboID;
		public string weibonick;
		public string f_Nick;
		public string phoneNumber;
		public bool messageBlock;
		
		public string userGroup = string.Empty;
}
 
//결제 이후 콜백시에는 아래의 오브젝트 형태로 데이터가 넘어옴
public class Pf360PaymentInfo 
{
		/// <summary>
		/// These are the defaults used when payment360 receives null. The object is serialised
		/// whole with JsonWriter, so its field names become the JSON keys sent to pf360Pay.
		/// </summary>
		public string amount = "100";
		public string rate = "1";
		public string productName = "360billingtest";
		public string productID = "100";
		public string notifyUri =  "http://203.0.113.10/360billingtest/billingtest.php";
		public string appName = "windRunner";
		public string appExt1 = string.Empty;
		public string appExt2 = string.Empty;
		public string appOrderID = string.Empty;
}
 

#region STRING

namespace lormevex
{
	public class ServerStateMsg
	{
		public static string KAKAO_LOGIN_CHECK = "登录确认中";
		public static string KAKAO_LOGIN = "登录中";
		public static string KAKAO_GET_MYINFO = "获取我的信息";
		public static string KAKAO_GET_FREINDS_LIST = "查询好友列表";
		public static string KAKAO_LOGOUT = "请登录360帐号";
		
		public static string GAME_SEVER_AUTH = "游戏服务器验证中";
		public static string GAME_SEVER_INIT = "游戏服务器准备中";
	}

	public class MsgString
	{
			public static string INVITE_DEFAULT =  "{from}님이 {to}님을 캔디팡으로 초대합니다.";
			public static string SENDLIFE_DEFAULT= "{from}님이 {to}님께 하트를 보냈습니다.";
	}

	public class ErrorMsgString
	{
				public static ErrMsg DEFAULT_ERR = new ErrMsg("UNKNOWN", 0);
				public static Dictionary<int,ErrMsg> msgDic = new Dictionary<int, ErrMsg>()
				{
					{ 10001, new ErrMsg("您的网络连接可能存在问题，来“练习模式”跑一次试试吧！", 4) },
					{ 10004, new ErrMsg("您的网络连接可能存在问题，来“练习模式”跑一次试试吧！", 4)},
				};
				
				/// <summary>
				/// Unknown codes return the one shared DEFAULT_ERR instance; for example 10002
				/// gives msg "UNKNOWN" with level 0. Codes 10001 and 10004 map to the same text at
				/// level 4.
				/// </summary>
				public static ErrMsg getErrStr(int ErrCode)
				{
						if(msgDic.ContainsKey(ErrCode))
							return msgDic[ErrCode];
						
						return DEFAULT_ERR;
				}
	}

	public class ErrMsg
	{
		public string msg = string.Empty;
		
		public int errlevel;
		public ErrMsg(string _msg,int level)
		{
			msg = _msg;
			errlevel = level;
		}
	}
}
 
#endregion 
