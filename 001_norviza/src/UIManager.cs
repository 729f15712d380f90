/*
 * Drives the menu and in-game HUD of a runner game as a scene-wide singleton that other code
 * reaches through GetInstance. Start wires button clicks to handlers that open popups, start a run
 * or slide between the main and shop panels. Update runs only while the scene status is "menu" and
 * redraws the shoe timer and ranking countdown each frame, and it refreshes the ad banners every 7
 * seconds once StartAdv has been called. During play, game code calls the Update*, UsingItems and
 * Refresh* methods, which read shared state from Main, PlayerInfo and GameData. Some of these
 * write state back, such as the fever clamp, pause time scale and purchase list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so GetInstance returns null before any UIManager has woken, and the last one
	/// to wake wins.
	/// </summary>
	private static UIManager instance;
	
	public GameObject bonus;
	public FieldObject speedup;

	public UILabel distanceLabel;
	public UILabel scoreLabel;

	public UISlider speedGauge;
	public UISlider feverGauge;
	public UISlider friendPointGauge;

	public UILabel loadingGuidMessageLabel;

	public UILabel lblCharLevel;
	public UILabel lblVehicleLevel;
	public UILabel lblMyMoney;
	public UILabel lblMyGold;
	public UILabel feverNumberLabel;

	public UILabel lblLeftShoes;
	public UILabel lblBonus;
	public UILabel lblBonusMultiple;
	public UILabel lblFriendPoint;

	public UILabel lblMessageCount;
	public UILabel lblRankingLeftTime;

	public UIButton btnStartInMain;
	public UIButton startInShopBtn;

	public UIButton changeVehicleBtn;
	public UIButton changeCharacterBtn;
	public UIButton pauseBtn;
	
	public UIButton shop0Btn;
	public UIButton shop0_1Btn;
	public UIButton shop1Btn;
	public UIButton shop2Btn;
	public UIButton shop3Btn;
	
	public UIButton goShopInMainBtn;
	public UIButton goMainInShopBtn;
	public UIButton btnMoreShoes;
	public UIButton btnSpecialProduct;

	public UIButton postWeiboRankingBtn;

	public UIAtlas[] charAtlases;
	
	public GameObject popupCover;
	public UIPopupChangeCharcater popupChangeChartacter;
	public UIPopupChangeVehicle popupChangeVehicle;
	public UIPopupChangePet popupChangePet;
	public UIPopupMission popupMission;
	public UIPopupEtc popupEtc;
	public UIPopupMessage popupMessage;
	public UIPopupInvite popupInvite;
	public UIPopupLevelup popupLevelup;
	public UIPopupLastRanking popupLastRanking;
	public UIPopupEvolution popupEvolution;
	public UIPopupGiftList popupGiftList;
	public UIPopupTry popupTry;
	public UIPopupDailyEvent popupDailyEvent;
	public UIPopupSaleMarket popupSaleMarket;
	public UIPopupResult popupResult;
	public UIPopupPaused popupPaused;
	public UIShopPanel uiShopPanel;
	public UIShoePanel uiShoesPanel;
	
	public UILabel lblFps;

	public NoticeRolling noticeRolling;

	public GameObject[] usingItems;
	public GameObject[] usingItems_back;

	public UISprite pnlVehicleName;
	public UISprite pnlPetName;

	public CharacterSlot selectedCharacterPanel;
	public VehicleSlot selectedVehiclePanel;
	public GameObject unselectedVehiclePanel;
	public UIPetSelectPanelInMain uiPetSelectPanel;

	public ParticleSystem effFeverTime;

	public UIPreviewPanel previewPanel;

	public GameObject mainPanel;
	public GameObject shopPanel;

	public GameObject pnlMissionInfo;
	public UILabel lblMissionTitle;
	public UILabel lblMissionTitle_sub;
	public UILabel lblMissionTitle2;
	public MissionInfo missionInfoPanel;
	public UISlicedSprite missionPanelBack;
	public UISprite missionCharName;
	public UISprite missionCharName_sub;

	/// <summary>
	/// Time.time at which Update next refreshes the ads. Starting at 7 delays the first refresh
	/// until 7 seconds after startup.
	/// </summary>
	private float
		adverriseTime = 7;

	private Transform _bonusMultipleTransform;
	private Transform _bonusTransform;
	private Vector3 _bonusMultiplePos;
	/// <summary>
	/// The small pair (scale 32) is used while the score is below 10000, and the big pair (scale
	/// 24, shifted right to x 43) is used from then on.
	/// </summary>
	private Vector3 _scorePosSmall = new Vector3(22f, 554f, 1009f);
	private Vector3 _scoreScaleSmall = new Vector3(32, 32, 1f);
	private Vector3 _scorePosBig = new Vector3(43f, 554f, 1009f);
	private Vector3 _scoreScaleBig = new Vector3(24, 24, 1f);

	private Main _main;
	private int _rankingLeftTime;
	private int _rankingLeftDay;
	private int _rankingLeftHour;
	private int _rankingLeftMin;

	public AdvertisementImageDownLoader[] advertises_btn;
	public AdvertisementImageDownLoader[] advertises_box;
	
	private bool wasInitAdv = false;
	private bool isStartAdv = false;
	
	public static UIManager GetInstance(){
		return instance;
	}
	
	/// <summary>
	/// Builds the string from the right, three digits at a time. Each group except the leading one
	/// is zero-padded. Example: 1005 gives group "005", leaving 1, which yields "1,005". For
	/// -1234567, the groups are abs(-567) and abs(-234), leaving -1, which yields "-1,234,567".
	/// Negative results are wrapped in the red colour tag.
	/// </summary>
	public static string GetCommaScore(int score){
		string result = string.Empty;
		int remainScore = score;
		// Checking both bounds lets negative numbers group as well. Since C# % keeps the sign,
		// Mathf.Abs strips it from each group.
		while (remainScore >= 1000 || remainScore <= -1000) {
			int upper = Mathf.Abs(remainScore % 1000);
			string upperStr = string.Empty;
			if(upper < 10){
				upperStr = "00" + upper;
			} else if(upper < 100){
				upperStr = "0" + upper;
			} else {
				upperStr = string.Empty + upper;
			}
			remainScore = remainScore / 1000;
			if(result == string.Empty){
				result = upperStr;
			} else{
				result = upperStr + "," + result;
			}
		}
		if(result == string.Empty){
			result = remainScore.ToString();
		} else{
			result = remainScore.ToString() + "," + result;
		}
		// Only the leading group keeps the minus sign, so testing remainScore is enough to detect
		// a negative input.
		if(remainScore < 0){
			result = "[FF0000]" + result + "[-]";
		}
		return result;
	}
	
	/// <summary>
	/// Round-trips the text through UTF-16 and UTF-32 bytes and strips NUL characters. If the
	/// original has more than 7 UTF-16 code units, the result is cut to 7 characters and "..." is
	/// appended. Example: "abcdefghij" becomes "abcdefg...".
	/// </summary>
	public static string GetShortID(string idStr){
		byte[] unicode = Encoding.Unicode.GetBytes(idStr);
		byte[] utf32 = Encoding.Convert(Encoding.Unicode, Encoding.UTF32, unicode);
		string result = Encoding.UTF32.GetString(utf32);
		result = result.Replace("\0", string.Empty);
		if(idStr.Length > 7){
			result = result.Substring(0, 7);
			result += "...";
		}
		return result;
	}
	
	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		_main = Main.GetInstance();
		// Removing before adding keeps exactly one subscription per handler, even if Start runs
		// again on the same listener. The same pattern repeats for every button below.
		UIEventListener.Get(btnStartInMain.gameObject).onClick -= this.onGoShopInMainBtn;
		UIEventListener.Get(btnStartInMain.gameObject).onClick += this.onGoShopInMainBtn;
		UIEventListener.Get(startInShopBtn.gameObject).onClick -= this.OnStartGameInShop;
		UIEventListener.Get(startInShopBtn.gameObject).onClick += this.OnStartGameInShop;
		UIEventListener.Get(changeCharacterBtn.gameObject).onClick -= this.OnChangeCharacter;
		UIEventListener.Get(changeCharacterBtn.gameObject).onClick += this.OnChangeCharacter;
		UIEventListener.Get(changeVehicleBtn.gameObject).onClick -= this.OnChangeVehicle;
		UIEventListener.Get(changeVehicleBtn.gameObject).onClick += this.OnChangeVehicle;
		UIEventListener.Get(pauseBtn.gameObject).onClick -= this.OnSelectPause;
		UIEventListener.Get(pauseBtn.gameObject).onClick += this.OnSelectPause;
		UIEventListener.Get(shop0_1Btn.gameObject).onClick -= this.OnSelectShop0_1;
		UIEventListener.Get(shop0_1Btn.gameObject).onClick += this.OnSelectShop0_1;
		UIEventListener.Get(shop0Btn.gameObject).onClick -= this.OnSelectShop0;
		UIEventListener.Get(shop0Btn.gameObject).onClick += this.OnSelectShop0;
		UIEventListener.Get(shop1Btn.gameObject).onClick -= this.OnSelectShop1;
		UIEventListener.Get(shop1Btn.gameObject).onClick += this.OnSelectShop1;
		UIEventListener.Get(shop2Btn.gameObject).onClick -= this.OnSelectShop2;
		UIEventListener.Get(shop2Btn.gameObject).onClick += this.OnSelectShop2;
		UIEventListener.Get(shop3Btn.gameObject).onClick -= this.OnSelectShop3;
		UIEventListener.Get(shop3Btn.gameObject).onClick += this.OnSelectShop3;
		UIEventListener.Get(goShopInMainBtn.gameObject).onClick -= this.OnMoreRuby;
		UIEventListener.Get(goShopInMainBtn.gameObject).onClick += this.OnMoreRuby;
		UIEventListener.Get(goMainInShopBtn.gameObject).onClick -= this.onGoMainInShopBtn;
		UIEventListener.Get(goMainInShopBtn.gameObject).onClick += this.onGoMainInShopBtn;
		UIEventListener.Get(btnMoreShoes.gameObject).onClick -= this.OnMoreShoes;
		UIEventListener.Get(btnMoreShoes.gameObject).onClick += this.OnMoreShoes;
		UIEventListener.Get(btnSpecialProduct.gameObject).onClick -= this.OnOpenSpecialProduct;
		UIEventListener.Get(btnSpecialProduct.gameObject).onClick += this.OnOpenSpecialProduct;
		UIEventListener.Get(postWeiboRankingBtn.gameObject).onClick -= this.OnPostRanking;
		UIEventListener.Get(postWeiboRankingBtn.gameObject).onClick += this.OnPostRanking;
		// The transforms cached here are used by RefreshBonusPosition, which therefore needs Start
		// to have run first.
		_bonusTransform = lblBonus.transform;
		_bonusMultipleTransform = lblBonusMultiple.transform;
		_bonusMultiplePos = lblBonus.transform.localPosition;
	}

	void Update () {
		if (SceneManager.GetInstance().status == "menu") {

			PlayerInfo playerInfo = PlayerInfo.GetInstance();
			// Above 5 shoes, the label shows only the surplus, for example 7 gives "+2". Exactly 5
			// shows the max text. Below 5, it shows the countdown to the next shoe.
			if (playerInfo.totalShoes > 5) {
				uiShoesPanel.lblLeftShoes.text = "+" + (playerInfo.totalShoes - 5).ToString();
			} else if (playerInfo.totalShoes == 5) {
				uiShoesPanel.lblLeftShoes.text = TextDatas.SHOES_MAX;
			} else {
				if (playerInfo.totalShoes < 5) {		
					// GetLeftTick is read as seconds and rendered as mm:ss. Example: 125 gives min
					// 2 and sec 5, so the label is "02:05". Minutes of 100 or more print as three
					// digits.
					int leftTick = NetworkManager.GetInstance().GetLeftTick();			
					int sec = leftTick % 60;
					int min = leftTick / 60;
					string shoesTimeText = string.Empty;
					if (min == 0) {
						shoesTimeText += "00";
					} else if (min < 10) {
						shoesTimeText += "0" + min;
					} else {
						shoesTimeText += min;
					}
					shoesTimeText += ":";
					if (sec == 0) {
						shoesTimeText += "00";
					} else if (sec < 10) {
						shoesTimeText += "0" + sec;
					} else {
						shoesTimeText += sec;
					}
					uiShoesPanel.lblLeftShoes.text = shoesTimeText;
				}
			}

			// Converts the remaining seconds into days, hours and minutes by integer division,
			// which drops leftover seconds. Example: 90061 s becomes 1501 min, giving min 1. Then
			// 1500/60 = 25 h, giving hour 1. Then 24/24 gives day 1.
			_rankingLeftTime = NetworkManager.GetInstance().GetRankingLeftTime();
			_rankingLeftTime /= 60;
			_rankingLeftMin = _rankingLeftTime % 60;
			_rankingLeftTime = (_rankingLeftTime - _rankingLeftMin) / 60;
			_rankingLeftHour = _rankingLeftTime % 24;
			_rankingLeftTime = (_rankingLeftTime - _rankingLeftHour) / 24;
			_rankingLeftDay = _rankingLeftTime;
			// Picks the widest non-zero unit, so hours are shown without days and minutes alone
			// under an hour.
			if (_rankingLeftDay > 0) {
				lblRankingLeftTime.text = string.Format(TextDatas.TIME_DAY_HOUR_MIN, _rankingLeftDay.ToString(), _rankingLeftHour.ToString(), _rankingLeftMin.ToString());
			} else if (_rankingLeftHour > 0) {
				lblRankingLeftTime.text = string.Format(TextDatas.TIME_HOUR_MIN, _rankingLeftHour.ToString(), _rankingLeftMin.ToString());
			} else {
				lblRankingLeftTime.text = string.Format(TextDatas.TIME_MIN, _rankingLeftMin.ToString());
			}
			
			// RefreshAdvertises does nothing until StartAdv sets isStartAdv, so this timer only
			// re-arms until then.
			if(adverriseTime < Time.time){
				GetInstance().RefreshAdvertises();
				adverriseTime = Time.time + 7.0f;
			}
		}
	}

	/// <summary>
	/// Returns true when at least one shoe is left. Otherwise it opens a buy-shoes popup and
	/// returns false, so callers start a run only on true. The China Mobile path uses its own popup
	/// whose confirm calls BuyShoesByCM.
	/// </summary>
	public bool IsEnoughShoesAndPopup () {
		if (PlayerInfo.GetInstance().totalShoes <= 0) {
			if(PandoraManager.instance.isChinaMobile){
				UISystemPopup.OpenPopup(string.Empty, TextDatas.CM_POPUP_BUY_SHOES_CONTENT, "ok_cancel",  BuyShoesByCM, false, 0, 0f, 0);
			}
			else{
			UISystemPopup.OpenPopup(
				TextDatas.POPUP_BUY_SHOES_TITLE,
				TextDatas.POPUP_BUY_SHOES_CONTENT,
				"ok_cancel",
				UISystemPopup.OpenPopupShopShoes,
				false, 1, 0f, 0);
			}
			return false;
		} else {
			return true;
		}
	}
	
	void BuyShoesByCM() {
		Debug.Log("buyShoes");
		LormevexServer.instance.buy_CM_ItemByID("cm_shoes5");
	}
	

	void OnStartGameInMain (GameObject go) {
	    // Clicks are ignored until the time UISystemPopup records as allClosedTime has passed.
	    if(UISystemPopup.allClosedTime > Time.time)
	        return;
		if (IsEnoughShoesAndPopup()) {
			mainPanel.animation.Play("menu_centerToLeft");
			shopPanel.animation.Play("menu_rightToCenter");
			SceneManager.GetInstance().GoGameWithLoading();
		}
	}

	public void UIAnimationGoToShop () {
		mainPanel.animation.Play("menu_centerToLeft");
		shopPanel.animation.Play("menu_rightToCenter");
	}

	void OnStartGameInShop (GameObject go) {
		if (IsEnoughShoesAndPopup()) {
			SceneManager.GetInstance().GoGameWithLoading();
		}
	}

	void OnChangeCharacter (GameObject go) {
		this.popupChangeChartacter.Open();
	}
	
	void OnChangeVehicle (GameObject go) {
		this.popupChangeVehicle.Open();
	}
	
	void OnSelectPause (GameObject go) {
		Pause ();
	}

	/// <summary>
	/// Pausing needs a running time scale and the play status. It stops the BGM, freezes time and
	/// opens the pause popup. Only the first 20 pauses are logged, but pauseN counts every pause.
	/// </summary>
	public void Pause () {
		if (Time.timeScale > 0 && this._main.playStatus == Main.STATUS_PLAY) {
			SoundManager.GetInstance().bgm_play.Pause();
			Time.timeScale = 0;
			this.popupPaused.Open();
			if(GameData.pauseN < 20)
				PlayerInfo.GetInstance().WriteLog("PAUSE", (int)GameData.distance);
			GameData.pauseN ++;
		} else if (this._main.playStatus == Main.STATUS_TUTORIAL) {
			UISystemPopup.OpenPopup(string.Empty, TextDatas.TUTORIAL_ISCANCEL, "ok_cancel", this.OnCancelTutorial);
		}
	}

	/// <summary>
	/// Marks the tutorial complete so it is not shown again. It restores normal time, locks running
	/// and ends the game toward "ranking".
	/// </summary>
	private void OnCancelTutorial () {
		PlayerInfo.GetInstance().CompleteTutorial();
		Time.timeScale = 1f;
		Main.GetInstance().isRunLock = true;
		Main.GetInstance().SetEndGame("ranking");
	}
	
	void OnSelectShop0(GameObject go){
		// The mission popup opens only while today's mission is unfinished. Otherwise a plain "no
		// mission" notice is shown.
		MissionData md = MissionData.GetTodayMission();
		if(!md.isComplete){
			popupMission.Open();
		}
		else{
		UISystemPopup.OpenPopup(
			string.Empty,
			TextDatas.POPUP_MISSION_NONE,
			"ok");
		}
	}
	
	void OnSelectShop0_1(GameObject go){
		this.popupGiftList.Open();
	}
	
	void OnSelectShop1(GameObject go){
		this.popupInvite.friendCheckAndOpen();
	}
	
	void OnSelectShop2(GameObject go){
		this.popupMessage.Open();
	}
	
	void OnSelectShop3(GameObject go){
		this.popupEtc.Open();
	}
	
	private void onGoShopInMainBtn(GameObject go){
		Debug.Log("onGoShopInMainBtn");
		GoShopFromRanking();
	}
	
	private void onGoMainInShopBtn(GameObject go){
		GoRankingFromShop();
	}
	
	void OnMoreRuby(GameObject go){
		UISystemPopup.OpenPopupShopGold();
	}
	
	void OnMoreShoes(GameObject go){
		UISystemPopup.OpenPopupShopShoes();
	}
	
	void OnPostRanking(GameObject go){
		NetworkManager.GetInstance().sendSinaweiboRankinScreen();
	}
	
	
	public void GoShopFromRanking(){
		GoShopFromRanking(null);
	}
	
	/// <summary>
	/// Resets the time scale to 1 so the slide animations and the coroutine advance even if the
	/// game was paused. A null option comes from the parameterless overload.
	/// </summary>
	public void GoShopFromRanking(string option){
		Debug.Log("GoShopFromRanking");
		Time.timeScale = 1;
		mainPanel.animation.Play("menu_centerToLeft");
		shopPanel.animation.Play("menu_rightToCenter");
		StartCoroutine(openShopPanel(option));
	}
	
	/// <summary>
	/// Waits until the shop panel is active, then one more frame before calling OpenShop, so the
	/// panel is live when it is filled.
	/// </summary>
	private IEnumerator openShopPanel(string option){
		while(!uiShopPanel.gameObject.active){
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		uiShopPanel.OpenShop(option);
	}
	
	/// <summary>
	/// Plays the reverse slide of GoShopFromRanking, then redraws the main menu so values changed
	/// in the shop show up.
	/// </summary>
	public void GoRankingFromShop(){
		Time.timeScale = 1;
		mainPanel.animation.Play("menu_leftToCenter");
		shopPanel.animation.Play("menu_centerToRight");
		RefreshMainMenu();
	}
	
	void OnOpenSpecialProduct(GameObject go){
		// Opens the sale popup only when a special product exists with a non-empty productType.
		// Otherwise the click does nothing.
		if(lormevex.GAME_DATA.specialProduct != null && !string.IsNullOrEmpty(lormevex.GAME_DATA.specialProduct.productType)){
			popupSaleMarket.promotionPopupData = lormevex.GAME_DATA.specialProduct;
			popupSaleMarket.Open();
		}
	}
	
	/// <summary>
	/// Deactivates the cover and each listed popup with its children. The result and pause popups
	/// are not part of this list.
	/// </summary>
	public void CloseAllPopups () {
		this.popupCover.SetActiveRecursively(false);
		this.popupChangePet.gameObject.SetActiveRecursively(false);
		this.popupChangeChartacter.gameObject.SetActiveRecursively(false);
		this.popupChangeVehicle.gameObject.SetActiveRecursively(false);
		this.popupMission.gameObject.SetActiveRecursively(false);
		this.popupEtc.gameObject.SetActiveRecursively(false);
		this.popupMessage.gameObject.SetActiveRecursively(false);
		this.popupInvite.gameObject.SetActiveRecursively(false);
		this.popupLevelup.gameObject.SetActiveRecursively(false);
		this.popupLastRanking.gameObject.SetActiveRecursively(false);
		this.popupEvolution.gameObject.SetActiveRecursively(false);
		this.popupGiftList.gameObject.SetActiveRecursively(false);
		this.popupTry.gameObject.SetActiveRecursively(false);
		this.popupDailyEvent.gameObject.SetActiveRecursively(false);
		this.popupSaleMarket.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Resets the HUD for a new run. It redraws the gauges and labels, hides every item icon,
	/// re-evaluates all four slots and hides the mission info panel.
	/// </summary>
	public void InitGamePlayUI () {
		noticeRolling.init();
		UpdateDistance();
		UpdateScore();
		UpdateFeverGauge();
		UpdateSpeedGauge();
		InitUsingItems();
		UpdateUsingItems(true, true, true, true);
		this.pnlMissionInfo.SetActiveRecursively(false);
	}

	public void UpdateDistance () {
		// The value is truncated to int, scaled by 0.1 and truncated again. Example: 12345.7 gives
		// 12345, then 1234.5, then "1,234m".
		this.distanceLabel.text = GetCommaScore((int)((int)GameData.distance * 0.1f)) + "m";
	}

	public void UpdateScore () {
		// The text uses the score without distance, while the size switch tests GameData.score, so
		// the two can differ.
		scoreLabel.text = UIManager.GetCommaScore(GameData.GetScoreExceptedDistance());
		if (GameData.score < 10000) {
			scoreLabel.transform.localPosition = this._scorePosSmall;
			scoreLabel.transform.localScale = this._scoreScaleSmall;
		} else {
			scoreLabel.transform.localPosition = this._scorePosBig;
			scoreLabel.transform.localScale = this._scoreScaleBig;
		}
	}

	public void UpdateSpeedGauge () {
		// Maps speed onto fixed gauge steps rather than a linear scale. Example: 950 falls in
		// [900, 1000) and gives 0.267. Below 800 gives 0, and 1200 or more gives full.
		if (_main.player.speed < 800) {
			speedGauge.sliderValue = 0f;
		} else if (_main.player.speed < 900) {
			speedGauge.sliderValue = 0.113f;
		} else if (_main.player.speed < 1000) {
			speedGauge.sliderValue = 0.267f;
		} else if (_main.player.speed < 1100) {
			speedGauge.sliderValue = 0.457f;
		} else if (_main.player.speed < 1200) {
			speedGauge.sliderValue = 0.719f;
		} else {
			speedGauge.sliderValue = 1f;
		}
	}

	public void UpdateFeverGauge () {
		// Clamping writes back into Main, so the stored fever never stays above 1000 after this
		// call.
		if (_main.fever > 1000) {
			_main.fever = 1000;	
		}
		// With fever at most 1000, the gauge is fever/1000 and the label is fever/10 truncated.
		// Example: 755 gives 0.755 and "75%".
		this.feverGauge.sliderValue = (float)_main.fever * 0.001f;
		this.feverNumberLabel.text = ((int)(((float)_main.fever * 0.1f)))+ "%";
	}

	/// <summary>
	/// Hides only the item icons. The usingItems_back objects are handled in UpdateUsingItems.
	/// </summary>
	public void InitUsingItems () {
		for(int i = 0; i < this.usingItems.Length; i ++) {
			this.usingItems[i].SetActiveRecursively (false);
		}
	}

	/// <summary>
	/// Each flag chooses whether its slot is re-evaluated, and unflagged slots keep their state. A
	/// slot shows when Main reports the item ready and, for slots 0, 2 and 3, the matching player
	/// effect has not begun. Both arrays need at least four entries.
	/// </summary>
	public void UpdateUsingItems(bool isItem0_p, bool isItem1_p, bool isItem2_p, bool isItem3_p) {
		if(isItem0_p){
			if(this._main.IsReadyItem (0) && _main.player.isStartBoosting == false){
				// "icon_start" plays only on the hidden-to-shown transition, so repeated calls do
				// not restart the animation.
				if(!this.usingItems[0].active){
					this.usingItems[0].SetActiveRecursively(true);
					this.usingItems[0].animation.Play ("icon_start");
				}
				usingItems_back[0].gameObject.SetActiveRecursively(true);;
			} else {
				this.usingItems[0].gameObject.SetActiveRecursively(false);
				this.usingItems_back[0].gameObject.SetActiveRecursively(false);;
			}
		}
		if(isItem1_p){
			if(this._main.IsReadyItem (1)){
				if(!this.usingItems[1].active){
					this.usingItems[1].SetActiveRecursively(true);
					this.usingItems[1].animation.Play ("icon_start");
				}
				usingItems_back[1].gameObject.SetActiveRecursively(true);
			} else {
				this.usingItems[1].gameObject.SetActiveRecursively(false);
				this.usingItems_back[1].gameObject.SetActiveRecursively(false);
			}
		}
		if(isItem2_p){
			if(this._main.IsReadyItem(2) && _main.player.isLastBoosting == false){
				if(!this.usingItems[2].active){
					this.usingItems[2].SetActiveRecursively(true);
					this.usingItems[2].animation.Play ("icon_start");
				}
				usingItems_back[2].gameObject.SetActiveRecursively(true);
			} else {
				this.usingItems[2].gameObject.SetActiveRecursively(false);
				this.usingItems_back[2].gameObject.SetActiveRecursively(false);
			}
		}
		if(isItem3_p){
			if(this._main.IsReadyItem(3) && _main.player.isRelaying == false){
				if(!this.usingItems[3].active){
					this.usingItems[3].gameObject.SetActiveRecursively(true);
					this.usingItems[3].animation.Play ("icon_start");
				}
				usingItems_back[3].gameObject.SetActiveRecursively(true);
			} else {
				this.usingItems[3].gameObject.SetActiveRecursively(false);
				this.usingItems_back[3].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// All false, so the parameterless overload removes icons only by the per-slot state tests.
	/// </summary>
	bool[] allFreeItemCheck = new bool[4];

	public void StartRemoveUsingItems () {
		StartRemoveUsingItems (allFreeItemCheck);
	}

	/// <summary>
	/// Plays "icon_remove" on a slot when forced by absoluteRemoves or when its icon is active and
	/// its effect has started. For slot 1, that means the shield is off. The array needs at least
	/// four entries.
	/// </summary>
	public void StartRemoveUsingItems (bool[] absoluteRemoves) {
		
		if (absoluteRemoves[0] || (usingItems[0].active && _main.player.isStartBoosting)) {
			this.usingItems[0].animation.Play ("icon_remove");
		}
		if(absoluteRemoves[1] || (usingItems[1].active && _main.itemStatusManager.isShieldOn == false)){
			this.usingItems[1].animation.Play ("icon_remove");
		}
		if (absoluteRemoves[2] || (usingItems[2].active && _main.player.isLastBoosting)) {
			this.usingItems[2].animation.Play ("icon_remove");
		}
		if (absoluteRemoves[3] || (usingItems[3].active && _main.player.isRelaying)) {
			this.usingItems[3].animation.Play ("icon_remove");
		}
	}

	public void InitInGame () {
		this.distanceLabel.text = string.Empty;
		this.scoreLabel.text = string.Empty;
	}

	/// <summary>
	/// Shows today's mission in the info panel and sizes the background to the mission panel width
	/// plus 40. The name sprites are hidden because this layout has no character name.
	/// </summary>
	public void PlayMissionInGame () {
		this.pnlMissionInfo.SetActiveRecursively(true);
		MissionData missionData = MissionData.GetTodayMission();
		this.lblMissionTitle.text = TextDatas.POPUP_MISSION_TITLE;
		this.lblMissionTitle2.text = string.Empty;
		this.lblMissionTitle_sub.text = string.Empty;
		this.pnlMissionInfo.animation.Play();
		this.missionInfoPanel.gameObject.SetActiveRecursively(true);
		this.missionInfoPanel.SetData(missionData, "LEFT");
		this.missionPanelBack.transform.localPosition = new Vector3(-184f, 172f, 225f);
		this.missionPanelBack.transform.localScale = new Vector3(this.missionInfoPanel.GetWidth() + 40f, 108f, 1f);
		
		this.missionCharName.gameObject.SetActiveRecursively(false);
		this.missionCharName_sub.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Shows the level bonus lines and chooses between two layouts. Without a vehicle, the panel
	/// shows the character level with a 216x108 background. With a vehicle, the main title and
	/// missionCharName show the vehicle, the sub title and missionCharName_sub show the character,
	/// and the background grows to 138 high at y 205.
	/// </summary>
	public void PlayNowCharacterInGame () {
		this.pnlMissionInfo.SetActiveRecursively(true);
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		this.pnlMissionInfo.animation.Play();
		this.lblMissionTitle2.text = string.Format(TextDatas.LEVELUP_NEXT_BONUS_POINT, playerInfo.GetPlayingLevelBonusScorePercentUseRound());
		this.lblMissionTitle2.text += "\n" + string.Format(TextDatas.LEVELUP_NEXT_BONUS_MONEY, playerInfo.GetPlayingLevelBonusMoneyPercentUseRound());
		this.missionInfoPanel.gameObject.SetActiveRecursively(false);
		this.missionCharName.gameObject.SetActiveRecursively(true);

		if (playerInfo.nowPlayingVehicle == string.Empty) {
			this.lblMissionTitle.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel (playerInfo.nowPlayingChar));
			this.lblMissionTitle_sub.text = string.Empty;
			
			this.missionPanelBack.transform.localPosition = new Vector3(-184f, 172f, 225f);
			this.missionPanelBack.transform.localScale = new Vector3(216f, 108f, 1f);
			
			// Unknown character ids hide the name sprite instead of leaving the previous sprite
			// name in place.
			switch(playerInfo.nowPlayingChar){
			case "CHAR1":
				this.missionCharName.spriteName = "font_characterName_01";
				break;
			case "CHAR2":
				this.missionCharName.spriteName = "font_characterName_02";
				break;
			case "CHAR3":
				this.missionCharName.spriteName = "font_characterName_03";
				break;
			case "CHAR4":
				this.missionCharName.spriteName = "font_characterName_04";
				break;
			case "CHAR5":
				this.missionCharName.spriteName = "font_characterName_05";
				break;
			default:
				this.missionCharName.gameObject.SetActiveRecursively(false);
				break;
			}
			this.missionCharName_sub.gameObject.SetActiveRecursively(false);
		}
		else{
			this.lblMissionTitle.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetVehicleLevel (playerInfo.nowPlayingVehicle));
			this.lblMissionTitle_sub.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel(playerInfo.nowPlayingChar));
			
			this.missionPanelBack.transform.localPosition = new Vector3(-184f, 205f, 225f);
			this.missionPanelBack.transform.localScale = new Vector3(216f, 138f, 1f);
			this.missionCharName_sub.gameObject.SetActiveRecursively(true);
			
			switch(playerInfo.nowPlayingChar){
			case "CHAR1":
				this.missionCharName_sub.spriteName = "font_characterName_01";
				break;
			case "CHAR2":
				this.missionCharName_sub.spriteName = "font_characterName_02";
				break;
			case "CHAR3":
				this.missionCharName_sub.spriteName = "font_characterName_03";
				break;
			case "CHAR4":
				this.missionCharName_sub.spriteName = "font_characterName_04";
				break;
			case "CHAR5":
				this.missionCharName_sub.spriteName = "font_characterName_05";
				break;
			default:
				this.missionCharName_sub.gameObject.SetActiveRecursively(false);
				break;
			}
			switch(playerInfo.nowPlayingVehicle){
			case "RIDE1":
				this.missionCharName.spriteName = "font_petName_01";
				break;
			case "RIDE3":
				this.missionCharName.spriteName = "font_petName_03";
				break;
			case "RIDE2":
				this.missionCharName.spriteName = "font_petName_02";
				break;
			case "RIDE4":
				this.missionCharName.spriteName = "font_petName_04";
				break;
			case "RIDE5":
				this.missionCharName.spriteName = "font_petName_05";
				break;
			default:
				this.missionCharName.gameObject.SetActiveRecursively(false);
				break;
			}
		}
		// Resizes both sprites to their newly chosen sprite names.
		this.missionCharName.MakePixelPerfect();
		this.missionCharName_sub.MakePixelPerfect();
	}
	
	void GoMain () {
		this._main.SetEndGame();
	}
	
	/// <summary>
	/// Collects checked, gold-priced checkbox items into a comma-separated ID list. Only items
	/// whose itemN is 0 add their cost. Example: A (cost 100, itemN 0) and B (itemN 2) give "A,B"
	/// and a price of 100. Money displays are then refreshed so they can reflect the pending price.
	/// </summary>
	public void setPlayItemData(){
		int willPayPrice = 0;
		string listStr = string.Empty;
		foreach(BustItemInfo bii in uiShopPanel.itemArr){
			if(bii.btnType == BustItemInfo.TYPE.CHECKBOX 
					&& bii.ischecked && bii.costType == BustItemInfo.COST_TYPE.GOLD){
				if(bii.itemN == 0)
					willPayPrice += bii.cost;
				if(listStr != string.Empty)
					listStr += ",";
				listStr += bii.itemID;
			}
		}
		PlayerInfo.GetInstance().buyItemListStr = listStr;
		PlayerInfo.GetInstance().willPayItemPrice = willPayPrice;
		if(UISystemPopup.IsPopupShop()){
			UISystemPopup.RefreshMyMoneyAndGold();
		}
		uiShopPanel.RefreshMyMoneyAndGold();
		popupChangeChartacter.RefreshMyMoneyAndGold();
		popupChangeVehicle.RefreshMyMoneyAndGold();
		popupChangePet.RefreshMyMoneyAndGold();
	}
	
	/// <summary>
	/// Redraws shop, shoes, result and popup data, then the main menu and shoe counters.
	/// RefreshShoes runs twice because RefreshAllShoes calls it again.
	/// </summary>
	public void RefreshAllInformations () {
		if(UISystemPopup.IsPopupShop()){
			UISystemPopup.RefreshMyMoneyAndGold();
		}
		uiShopPanel.RefreshMyItems();
		uiShopPanel.RefreshMyLevel();
		uiShopPanel.RefreshMyMoneyAndGold();
		uiShoesPanel.RefreshShoes();
		popupResult.RefreshItemPanel();
		popupChangeChartacter.RefreshMyMoneyAndGold();
		popupChangeVehicle.RefreshMyMoneyAndGold();
		popupChangePet.RefreshMyMoneyAndGold();
		RefreshMainMenu();
		RefreshAllShoes();
	}
	
	public void RefreshSocialScore () {
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		this.lblFriendPoint.text = string.Format(TextDatas.INFO_FRIENDPOINT, playerInfo.friendPoint, playerInfo.friendLeftTodayPoint);
		// The gauge fills at 100 friend points, for example 40 points gives 0.4.
		this.friendPointGauge.sliderValue = playerInfo.friendPoint * 0.01f;
	}
	
	public void RefreshAllShoes () {
		uiShoesPanel.RefreshShoes();
		lblLeftShoes.text = PlayerInfo.GetInstance().totalShoes.ToString();
		popupResult.RefreshShoesNum();
		uiShopPanel.RefreshShoesNum();
	}

	public void RefreshRanking (bool isResetPos_p) {
		RankingManager.GetInstance().SetDrawRanking(isResetPos_p);
	}
	
	public void RefreshMessageCount () {
		// The message badge is hidden when the count is zero or below.
		if (PlayerInfo.GetInstance().messageCount > 0) {
			this.lblMessageCount.gameObject.SetActiveRecursively(true);
			this.lblMessageCount.text = PlayerInfo.GetInstance().messageCount.ToString();
		} else {
			this.lblMessageCount.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Redraws money, gold, gift button visibility, social score, message badge, character and
	/// vehicle panels, then pet buttons. The gift button is both enabled and shown only when gifts
	/// are allowed.
	/// </summary>
	public void RefreshMainMenu () {
		int charLevel;
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		this.lblMyMoney.text = GetCommaScore(playerInfo.getMyMoney());
		this.lblMyGold.text = GetCommaScore((int)playerInfo.gold);
		this.shop0_1Btn.isEnabled = lormevex.SystemData.isAbleGift;
		shop0_1Btn.gameObject.SetActiveRecursively(lormevex.SystemData.isAbleGift);
		this.RefreshSocialScore();
		this.RefreshMessageCount();

		
		charLevel = playerInfo.GetDecoCharacterLevel() + 1;
		this.lblCharLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel());
		this.selectedCharacterPanel.RefreshIcon (playerInfo.type);
		switch(playerInfo.type){
		case "CHAR1":
			this.lblCharLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel());
			break;
		case "CHAR2":
			this.lblCharLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel());
			break;
		case "CHAR3":
			this.lblCharLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel());
			break;
		case "CHAR4":
			this.lblCharLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetCharacterLevel());
			break;
		}
		
		// The selected-vehicle layout is set first. Only the default case below switches to the
		// unselected panel and the name sprite, for an empty or unknown vehicle id.
		this.previewPanel.gameObject.SetActiveRecursively(false);
		this.selectedVehiclePanel.gameObject.SetActiveRecursively(true);
		this.unselectedVehiclePanel.SetActiveRecursively(false);
		this.pnlVehicleName.gameObject.SetActiveRecursively(false);
		this.lblVehicleLevel.gameObject.SetActiveRecursively(true);
		charLevel = playerInfo.GetDecoVehicleLevel() + 1;
		this.selectedVehiclePanel.RefreshIcon (playerInfo.vehicle);
		switch(playerInfo.vehicle){
		case "RIDE1":
			this.lblVehicleLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetVehicleLevel());
			break;
		case "RIDE3":
			this.lblVehicleLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetVehicleLevel());
			break;
		case "RIDE2":
			this.lblVehicleLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetVehicleLevel());
			break;
		case "RIDE4":
			this.lblVehicleLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetVehicleLevel());
			break;
		case "RIDE5":
			this.lblVehicleLevel.text = string.Format(TextDatas.SHOP_MYINFO_NAME, playerInfo.GetVehicleLevel());
			break;
		default:
			this.selectedVehiclePanel.gameObject.SetActiveRecursively(false);
			this.unselectedVehiclePanel.SetActiveRecursively(true);
			this.lblVehicleLevel.gameObject.SetActiveRecursively(false);
			this.pnlVehicleName.gameObject.SetActiveRecursively(true);
			break;
		}
		this.uiPetSelectPanel.RefreshPetButtons();
	}
	
	/// <summary>
	/// Puts the multiplier label just right of the bonus label. Its x is the bonus x plus the
	/// rendered width (relativeSize.x times scale.x) plus a 0.2 gap, and its y is fixed at 0.0551.
	/// </summary>
	public void RefreshBonusPosition () {
		_bonusMultiplePos.x = _bonusTransform.localPosition.x + lblBonus.relativeSize.x * _bonusTransform.localScale.x + 0.2f;
		_bonusMultiplePos.y = 0.0551f;
		_bonusMultipleTransform.localPosition = _bonusMultiplePos;
	}
	
	/// <summary>
	/// Enables ads, performs the one-time setup and an immediate refresh, then opens the daily
	/// event popup if its data exists.
	/// </summary>
	public void StartAdv () {
		this.isStartAdv = true;
		this.InitAdvertises();
		this.RefreshAdvertises();
		if (lormevex.GAME_DATA.dailyEventData != null)
			popupDailyEvent.Open(lormevex.GAME_DATA.dailyEventData);
	}

	public void InitAdvertises() {
		// Runs once, and only after StartAdv. A null URL from NetworkManager hides every slot of
		// that kind, and otherwise each slot is shown and initialised with the URL.
		if (!this.wasInitAdv && this.isStartAdv) {
			this.wasInitAdv = true;
			
			string advertiseBtnURL = NetworkManager.GetInstance().GetAdvertisementBtnURL();
			
			for (int i = 0; i < this.advertises_btn.Length; i ++) {
				if (advertiseBtnURL == null) {
					this.advertises_btn[i].gameObject.SetActiveRecursively(false);
				} else {
					this.advertises_btn[i].gameObject.SetActiveRecursively(true);
					this.advertises_btn[i].init(advertiseBtnURL);
				}
			}
			
			string advertiseBoxURL = NetworkManager.GetInstance().GetAdvertisementBoxURL();
			
			for (int i = 0; i < this.advertises_box.Length; i ++) {
				if (advertiseBoxURL == null) {
					this.advertises_box[i].gameObject.SetActiveRecursively(false);
				} else {
					this.advertises_box[i].gameObject.SetActiveRecursively(true);
					this.advertises_box[i].init(advertiseBoxURL);
				}
			}
		}
	}

	/// <summary>
	/// Re-reads both URLs on each call, which happens every 7 seconds from Update. A null URL hides
	/// the slots. Otherwise each slot downloads with its width and is sized to 388x134 for buttons
	/// or 298x208 for boxes.
	/// </summary>
	public void RefreshAdvertises() {
		if (this.isStartAdv) {
			string advertiseBtnURL = NetworkManager.GetInstance().GetAdvertisementBtnURL();
			
			for (int i = 0; i < this.advertises_btn.Length; i ++) {
				if (advertiseBtnURL == null) {
					this.advertises_btn[i].gameObject.SetActiveRecursively(false);
				} else {
					this.advertises_btn[i].gameObject.SetActiveRecursively(true);
					this.advertises_btn[i].down(advertiseBtnURL, 388f);
					this.advertises_btn[i].SetSize (388f, 134f);
					Debug.Log("LOAD ADV : " + advertiseBtnURL);
				}
			}
			
			string advertiseBoxURL = NetworkManager.GetInstance().GetAdvertisementBoxURL();
			
			for (int i = 0; i < this.advertises_box.Length; i ++) {
				if (advertiseBoxURL == null) {
					this.advertises_box[i].gameObject.SetActiveRecursively(false);
				} else {
					this.advertises_box[i].gameObject.SetActiveRecursively(true);
					this.advertises_box[i].down(advertiseBoxURL, 298f);
					this.advertises_box[i].SetSize (298f, 208f);
					Debug.Log("LOAD ADV : " + advertiseBoxURL);
				}
			}
		}
	}
}
