/*
 * Runs one shared modal layer that shows queued message popups, a reward panel, a shop, a loading
 * indicator and an exit fade. Static OpenPopup overloads add PopupData entries to a first-in,
 * first-out list on the single registered instance. Only the head entry is displayed; Close
 * removes it and either shows the next entry or hides the layer. The shop, loading indicator and
 * popups share one camera and root object, so each hide path checks the other panels before
 * turning the root off. Shop buttons are rebuilt from ShopDatas, and their clicks send purchase
 * requests through NetworkManager according to the current shop type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * 전체 팝업 UI를 담당한다.
 */
public class UISystemPopup : MonoBehaviour {

	/// <summary>
	/// Popup type strings are compared in Open, RestoreBtns and Close. TYPE_REWARD goes to the
	/// reward panel; every other value uses the default panel, and TYPE_EVENT_REWARD shows the
	/// event subpanel inside it.
	/// </summary>
	public const string TYPE_OK = "ok";
	public const string TYPE_OK_CANCEL = "ok_cancel";
	public const string TYPE_NONE = "none";
	public const string TYPE_REWARD = "reward";
	public const string TYPE_EVENT_REWARD = "event_reward";
	
	/// <summary>
	/// Shop type ids are stored in _shopType and switched on by RefreshShop and OnBtnBuyItem. In
	/// RefreshShop, any value other than money or gold falls through to the shoes layout.
	/// </summary>
	public const int SHOP_TYPE_SHOES = 0;
	public const int SHOP_TYPE_MONEY = 1;
	public const int SHOP_TYPE_GOLD = 2;

	/// <summary>
	/// Reward kinds travel as the content of a TYPE_REWARD popup. Open chooses the title sprite and
	/// whether mission info is visible from them.
	/// </summary>
	public const string REWARD_TYPE_MISSION = "MISSION";
	public const string REWARD_TYPE_SOCIAL = "SOCIAL";

	public delegate void ExcuteAfterClose();

	/// <summary>
	/// Set by Close to 0.2 seconds after the last queued popup closes.
	/// </summary>
	public static float allClosedTime;
	/// <summary>
	/// While true, CheckAllClose keeps the root active even when every panel is hidden. StartEndApp
	/// sets it so the exit fade cover stays on screen.
	/// </summary>
	public static bool isCloseLock;

	/// <summary>
	/// Open copies these from the head PopupData, and OnBtnOk and OnBtnCancel invoke them.
	/// </summary>
	public ExcuteAfterClose OnClosePopup;
	public ExcuteAfterClose cancelFunc;
	public UILabel lblTitle;
	public UILabel lblContent;
	public UILabel lblMyGold;
	public UILabel lblMyMoney;

	public UIButton btnOk;
	public UIButton btnCancel;
	public UIButton btnShopOk;
	public UIButton btnCoupon;
	public UIButton btnInvite;
	public UICheckbox btnGoShoesShop;
	public UICheckbox btnGoGoldShop;
	public UICheckbox btnGoMoneyShop;
	public UIButton btnGoGiftShop;
	public UISprite pnlRewardTitleText;
	public UISprite pnlTitleIcon;
	public GameObject pnlNormal;
	public GameObject pnlEventReview;
    public GameObject defaultPanel;
    public GameObject shopPanel;
	public GameObject loadingProgressPanel;
	public GameObject coverPanel;
	public GameObject shopPanel_giftTitle;
	public GameObject shopPanel_hadMoneyGold;
	public UISystemPopupReward rewardPanel;
	/// <summary>
	/// Fixed pool of item buttons. Only the first N are shown for N menu entries, so entries beyond
	/// btns.Length never appear.
	/// </summary>
	public UISystemPopupShopBtn[] btns;
	public GameObject pnlNormalPanelBack;
	public GameObject pnlNormalPanelMain;
	public GameObject pnlNoticeImage;
	public UISprite pnlBack1, pnlBack2;
	public NoticeDownloader imgNotice;

    public UILabel lbShopHint;
	/// <summary>
	/// Set by the first Awake. Most static entry points dereference it without a null check, so
	/// they need Awake to have run first.
	/// </summary>
	private static UISystemPopup _instance = null;
	/// <summary>
	/// Index 0 is the popup on screen, and an empty list means no popup is displayed.
	/// </summary>
	private List<PopupData> popupDatas;
	private int _shopType;
	private string _openedPopupType;
	/// <summary>
	/// Set by ChangeToGiftShop and cleared by RefreshShop. A non-empty id makes OnBtnBuyItem send a
	/// gift purchase for this user.
	/// </summary>
	private string _targetGiftUserId;
	private string _targetGiftUserName;
	public GameObject pnlCategory;
	/// <summary>
	/// Holds the entry that was at the head when Open last ran. It is kept after Close so the
	/// closing branch can read its type, and the button handlers compare against it by reference.
	/// </summary>
	private PopupData _nowPopupData;
	/// <summary>
	/// Set when the coupon URL is opened and cleared when the shop opens, so only a resume that
	/// follows a coupon visit restarts networking.
	/// </summary>
	private bool _isCouponResume;
	public UISprite coverEndApp;
	private float _endAppAlpha;
	public static UISystemPopup GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// Returns true only when the popup queue is empty; the shop and loading panels are not
	/// considered.
	/// </summary>
	public static bool IsClosed() {
		if (_instance.popupDatas.Count > 0) {
			return false;
		}
		return true;
	}

    /// <summary>
    /// This overload and the convenience overloads below forward to the nine-argument version with
    /// defaults: null callbacks, no queue clearing, icon type 0, no delay and size 0, unless a
    /// value is given.
    /// </summary>
    public static void OpenPopup(string content_p, string type_p, ExcuteAfterClose method_p, ExcuteAfterClose cancelFunc) {
        OpenPopup(string.Empty, content_p, type_p, method_p, cancelFunc, false, 0, 0f, 0);
    }
	public static void OpenPopup(string title_p, string content_p, string type_p) {
		OpenPopup(title_p, content_p, type_p, null, null, false, 0, 0f, 0);
	}

	public static void OpenPopup(string title_p, string content_p, string type_p, int sizeType_p) {
		OpenPopup(title_p, content_p, type_p, null, null, false, 0, 0f, sizeType_p);
	}
	
	public static void OpenPopup(string title_p, string content_p, string type_p, float delayTime_p) {
		OpenPopup(title_p, content_p, type_p, null, null, false, 0, delayTime_p, 0);
	}
	
	public static void OpenPopup(string title_p, string content_p, string type_p, float delayTime_p, int sizeType_p) {
		OpenPopup(title_p, content_p, type_p, null, null, false, 0, delayTime_p, sizeType_p);
	}
	
	public static void OpenPopup(string title_p, string content_p, string type_p, ExcuteAfterClose method_p) {
		OpenPopup(title_p, content_p, type_p, method_p, null, false, 0, 0f, 0);
	}

	public static void OpenPopup(string title_p, string content_p, string type_p, ExcuteAfterClose method_p, int sizeType_p) {
		OpenPopup(title_p, content_p, type_p, method_p, null, false, 0, 0f, sizeType_p);
	}

	public static void OpenPopup(string title_p, string content_p, string type_p, ExcuteAfterClose method_p, bool isOpenOnlyOne_p, 
	                             int titleIconType_p, float delayTime_p, int sizeType_p) {
		OpenPopup(title_p, content_p, type_p, method_p, null, isOpenOnlyOne_p, titleIconType_p, delayTime_p, sizeType_p);
	}

	/// <summary>
	/// Does nothing when no instance is registered. content_p must be non-null because Replace is
	/// called on it.
	/// </summary>
	public static void OpenPopup(string title_p, string content_p, string type_p, ExcuteAfterClose method_p,ExcuteAfterClose cancelFunc, bool isOpenOnlyOne_p, 
	                             int titleIconType_p, float delayTime_p, int sizeType_p) {
		Debug.Log("openPopup");
		if (_instance != null) {
			// Size 0 becomes 1, so a plain OpenPopup(title, content, type) with icon type 0 gets
			// the tall layout in Open.
			if (sizeType_p == 0) {
				sizeType_p = 1;
			}
			PopupData popupData = new PopupData();
			popupData.title = title_p;
			popupData.content = content_p.Replace("{mail}", TextDatas.POPUP_MAIL);
			popupData.type = type_p;
			popupData.OnClosePopup = method_p;
			popupData.cancelFunc = cancelFunc;
			popupData.iconType = titleIconType_p;
			popupData.isClosed = false;
			popupData.delayTime = delayTime_p;
			popupData.sizeType = sizeType_p;

			// Drops every pending entry, including the one on screen, without calling its
			// callbacks. The new entry then becomes the only one and is opened at once.
			if (isOpenOnlyOne_p) {
				_instance.popupDatas.Clear();
			}
			_instance.popupDatas.Add(popupData);

			// Only the call that makes the queue length 1 opens a popup. If two popups are queued
			// in a row, the second appears when Close removes the first.
			if (_instance.popupDatas.Count == 1) {
				_instance.Open();
			}
		}
	}

	/// <summary>
	/// These shop openers call RefreshShop on _instance directly, so unlike OpenPopupShop they
	/// require an instance to exist.
	/// </summary>
	public static void OpenPopupShopShoes() {
		OpenPopupShop();
		_instance.RefreshShop(SHOP_TYPE_SHOES);
	}

	public static void OpenPopupShopMoney() {
		OpenPopupShop();
		_instance.RefreshShop(SHOP_TYPE_MONEY);
	}

	public static void OpenPopupShopGold() {
		OpenPopupShop();
		_instance.RefreshShop(SHOP_TYPE_GOLD);
	}

	/// <summary>
	/// The order matters: RefreshShop clears the gift target, and ChangeToGiftShop then sets it.
	/// Reversing the calls would leave the shop in normal gold mode.
	/// </summary>
	public static void OpenPopupShopGiftGold(string userId_p, string userName_p) {
		OpenPopupShop();
		_instance.RefreshShop(SHOP_TYPE_GOLD);
		_instance.ChangeToGiftShop(userId_p, userName_p);
	}
	
	/// <summary>
	/// If the layer's camera is off, it turns the root on and hides the other panels so only the
	/// shop shows. The cover is shown while any popup is queued.
	/// </summary>
	static void OpenPopupShop() {
		if (_instance != null) {
			_instance._isCouponResume = false;
			if (!_instance.camera.enabled) {
				_instance.camera.enabled = true;
				_instance.gameObject.SetActiveRecursively(true);
				
				_instance.defaultPanel.SetActiveRecursively(false);
				_instance.rewardPanel.gameObject.SetActiveRecursively(false);
				_instance.loadingProgressPanel.SetActiveRecursively(false);
			}
			_instance.shopPanel.gameObject.SetActiveRecursively(true);
			_instance.shopPanel_giftTitle.gameObject.SetActiveRecursively(false);
			if (_instance.popupDatas.Count > 0) {
				_instance.coverPanel.SetActiveRecursively(true);
			} else {
				_instance.coverPanel.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// The reward kind is passed through as the content, with a null title.
	/// </summary>
	public static void OpenPopupReward(string type_p) {
		OpenPopup(null, type_p, UISystemPopup.TYPE_REWARD);
	}

	// 노란돈, 하얀돈 수치 표현을 갱신시킨다.
	public static void RefreshMyMoneyAndGold() {
		PlayerInfo playerInfo = PlayerInfo.GetInstance(); 
		_instance.lblMyMoney.text = UIManager.GetCommaScore(playerInfo.getMyMoney());
		_instance.lblMyGold.text = UIManager.GetCommaScore((int)playerInfo.gold);
	}

    // 기본 팝업이 열려있는지 여부를 반환한다.
    public static bool IsPopupDefault() {
        return _instance.defaultPanel.active;
    }

    // 상점 팝업이 열려있는지 여부를 반환한다.
    public static bool IsPopupShop() {
        return _instance.shopPanel.active;
    }

	/// <summary>
	/// The other panels are hidden only when the root was inactive. If the root is already active,
	/// whatever is showing stays and the loading panel appears as well.
	/// </summary>
	public static void ViewLoadingProgress() {
		if (!_instance.gameObject.active) {
			_instance.camera.enabled = true;
			_instance.gameObject.SetActiveRecursively(true);

			_instance.defaultPanel.SetActiveRecursively(false);
			_instance.shopPanel.SetActiveRecursively(false);
			_instance.rewardPanel.gameObject.SetActiveRecursively(false);
		}
		_instance.loadingProgressPanel.SetActiveRecursively(true);
	}

	/// <summary>
	/// The root is turned off only when the default, shop and reward panels are all inactive.
	/// Unlike CheckAllClose, this check ignores isCloseLock.
	/// </summary>
	public static void HideLoadingProgress() {
		_instance.loadingProgressPanel.SetActiveRecursively(false);
		if (!_instance.defaultPanel.gameObject.active && !_instance.shopPanel.gameObject.active 
		    && !_instance.rewardPanel.gameObject.active) {
			_instance.camera.enabled = false;
			_instance.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// The first instance registers itself, creates the queue and checks the gold tab by default.
	/// </summary>
	void Awake(){
		if(_instance == null){
			_instance = this;
			popupDatas = new List<PopupData>();
            btnGoGoldShop.isChecked = true;
		}

		// The camera is turned off but the object is activated so the child listeners below can be
		// wired. Init later deactivates the root.
		_instance.camera.enabled = false;
		_instance.gameObject.SetActiveRecursively(true);
		
		_openedPopupType = TYPE_NONE;
		
		// Removing before adding keeps exactly one registration of each handler, even if Awake
		// runs again.
		UIEventListener.Get(btnOk.gameObject).onClick -= OnBtnOk;
		UIEventListener.Get(btnOk.gameObject).onClick += OnBtnOk;
		UIEventListener.Get(btnCancel.gameObject).onClick -= OnBtnCancel;
		UIEventListener.Get(btnCancel.gameObject).onClick += OnBtnCancel;
		
		UIEventListener.Get(btnGoShoesShop.gameObject).onClick -= OnBtnGoShoesShop;
		UIEventListener.Get(btnGoShoesShop.gameObject).onClick += OnBtnGoShoesShop;
		UIEventListener.Get(btnGoGoldShop.gameObject).onClick -= OnBtnGoGoldShop;
		UIEventListener.Get(btnGoGoldShop.gameObject).onClick += OnBtnGoGoldShop;
		UIEventListener.Get(btnGoMoneyShop.gameObject).onClick -= OnBtnGoMoneyShop;
		UIEventListener.Get(btnGoMoneyShop.gameObject).onClick += OnBtnGoMoneyShop;
		UIEventListener.Get(btnGoGiftShop.gameObject).onClick -= OnBtnGoGiftShop;
		UIEventListener.Get(btnGoGiftShop.gameObject).onClick += OnBtnGoGiftShop;
		UIEventListener.Get(btnShopOk.gameObject).onClick -= OnBtnShopClose;
		UIEventListener.Get(btnShopOk.gameObject).onClick += OnBtnShopClose;

		// The reward close button uses the cancel path, so cancelFunc runs and the queue advances.
		UIEventListener.Get(rewardPanel.btnClose.gameObject).onClick -= OnBtnCancel;
		UIEventListener.Get(rewardPanel.btnClose.gameObject).onClick += OnBtnCancel;
		
		coverEndApp.gameObject.SetActiveRecursively(false);
	}
	
	public void Init() {
		_instance.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Displays the head entry of the queue. It is called when the first entry is queued and again
	/// from Close for each following entry.
	/// </summary>
	void Open() {
		Debug.Log("systemPopup Open");
		btnGoGiftShop.gameObject.SetActive(lormevex.SystemData.isAbleGift);

		if (popupDatas.Count > 0) {
			_nowPopupData = popupDatas[0];
			OnClosePopup = _nowPopupData.OnClosePopup;
			cancelFunc = _nowPopupData.cancelFunc;
			// SetActiveRecursively(true) turns on every child, so each panel is hidden again right
			// after activation.
			if (!gameObject.active) {
				camera.enabled = true;
				gameObject.SetActiveRecursively(true);
				
				loadingProgressPanel.SetActiveRecursively(false);
				defaultPanel.SetActiveRecursively(false);
				shopPanel.SetActiveRecursively(false);
				rewardPanel.gameObject.SetActiveRecursively(false);
			}

			// If the shop is open and the popup is ok or ok/cancel, the other panels are not
			// reset. The shop is never hidden here, so the popup appears over it with the cover.
			bool isSkip = false;
			if (shopPanel.gameObject.active) {
				if (_nowPopupData.type == TYPE_OK_CANCEL || _nowPopupData.type == TYPE_OK) {
					isSkip = true;
				}
			}

			if (!isSkip) {
				loadingProgressPanel.SetActiveRecursively(false);
				defaultPanel.SetActiveRecursively(false);
				rewardPanel.gameObject.SetActiveRecursively(false);
			}
			coverPanel.SetActiveRecursively(true);
			_openedPopupType = _nowPopupData.type;
			switch (_nowPopupData.type) {
			case TYPE_REWARD:
				// For reward popups, the content holds the reward kind. Kinds other than SOCIAL
				// and MISSION keep the previous title sprite and mission info state.
				rewardPanel.type = _nowPopupData.content;
				rewardPanel.Open ();
				if (rewardPanel.type == REWARD_TYPE_SOCIAL) {
					_instance.pnlRewardTitleText.spriteName = "font_friendship";
					_instance.rewardPanel.missionInfoPanel.gameObject.SetActiveRecursively(false);
				}
				else if (rewardPanel.type == REWARD_TYPE_MISSION) {
					_instance.pnlRewardTitleText.spriteName = "font_mission";
					_instance.rewardPanel.missionInfoPanel.gameObject.SetActiveRecursively(true);
				}
				_instance.pnlRewardTitleText.MakePixelPerfect();
				break;
			default:
				defaultPanel.SetActiveRecursively(true);
				defaultPanel.animation.Play("popup_open");
				pnlNormal.SetActiveRecursively(false);
				pnlEventReview.SetActiveRecursively(false);
				pnlNoticeImage.gameObject.SetActiveRecursively(false);

				if (_nowPopupData.type == TYPE_EVENT_REWARD) {
					pnlEventReview.SetActiveRecursively(true);
				}
				else {
					pnlNormal.SetActiveRecursively(true);
					// The base layout is restored before any variant is applied, because an
					// earlier popup may have moved or resized these elements.
					pnlNormalPanelBack.transform.localPosition = new Vector3(0,0,pnlNormalPanelBack.transform.localPosition.z);
					pnlNormalPanelMain.transform.localPosition = new Vector3(0,0,pnlNormalPanelMain.transform.localPosition.z);
					pnlBack1.transform.localScale = new Vector3(499, 380, pnlBack1.transform.localScale.z);
					pnlBack2.transform.localScale = new Vector3(480, 364, pnlBack2.transform.localScale.z);
					btnOk.transform.localPosition = new Vector3(107, -119, btnOk.transform.localPosition.z);
					btnCancel.transform.localPosition = new Vector3(-103, -119, btnCancel.transform.localPosition.z);
					lblContent.transform.localPosition = new Vector3(lblContent.transform.localPosition.x, 50, lblContent.transform.localPosition.z);

					// Content that starts with "http" and is longer than four characters is
					// treated as an image notice. The text before the first "|" is the URL
					// downloaded at 800 by 400, the label is cleared, and sizeType is forced to 2
					// so icon type 0 uses the wide layout.
					if (_nowPopupData.content.Length > 4 && _nowPopupData.content.Substring(0, 4) == "http") {
						pnlNoticeImage.gameObject.SetActiveRecursively(true);

						string[] strUrl = _nowPopupData.content.Split("|"[0]);
						lblContent.text = string.Empty;
						imgNotice.gameObject.SetActiveRecursively(true);
						imgNotice.StartDownLoad(strUrl[0], 800, 400);
						_nowPopupData.sizeType = 2;
					}
					else {
						lblContent.text = _nowPopupData.content;
						imgNotice.gameObject.SetActiveRecursively(false);
					}

					// Icon types 1 to 3 show the title with an icon and move the content label to
					// y 0. Any other value hides the title and applies the size layout.
					switch (_nowPopupData.iconType) {
					case 1:
						pnlTitleIcon.gameObject.SetActiveRecursively(true);
						pnlTitleIcon.spriteName = "shoes";
						lblTitle.gameObject.SetActiveRecursively(true);
						lblTitle.text = _nowPopupData.title;
						lblContent.transform.localPosition = new Vector3(lblContent.transform.localPosition.x, 0, lblContent.transform.localPosition.z);
						break;
					case 2:
						pnlTitleIcon.gameObject.SetActiveRecursively(true);
						pnlTitleIcon.spriteName = "gold";
						lblTitle.gameObject.SetActiveRecursively(true);
						lblTitle.text = _nowPopupData.title;
						lblContent.transform.localPosition = new Vector3(lblContent.transform.localPosition.x, 0, lblContent.transform.localPosition.z);
						break;
					case 3:
						pnlTitleIcon.gameObject.SetActiveRecursively(true);
						pnlTitleIcon.spriteName = "ruby";
						lblTitle.gameObject.SetActiveRecursively(true);
						lblTitle.text = _nowPopupData.title;
						lblContent.transform.localPosition = new Vector3(lblContent.transform.localPosition.x, 0, lblContent.transform.localPosition.z);
						break;
					default:
						pnlTitleIcon.gameObject.SetActiveRecursively(false);
						lblTitle.gameObject.SetActiveRecursively(false);
						// Tall layout: the panel moves up 95, the backs grow from 380 to 563 and
						// from 364 to 546, the buttons drop to y -300, and the content label moves
						// to y -40.
						if (_nowPopupData.sizeType == 1) {
							pnlNormalPanelBack.transform.localPosition = new Vector3(0,95,pnlNormalPanelBack.transform.localPosition.z);
							pnlNormalPanelMain.transform.localPosition = new Vector3(0,95,pnlNormalPanelMain.transform.localPosition.z);
							pnlBack1.transform.localScale = new Vector3(499, 563, pnlBack1.transform.localScale.z);
							pnlBack2.transform.localScale = new Vector3(480, 546, pnlBack2.transform.localScale.z);
							btnOk.transform.localPosition = new Vector3(107, -300, btnOk.transform.localPosition.z);
							btnCancel.transform.localPosition = new Vector3(-103, -300, btnCancel.transform.localPosition.z);
							lblContent.transform.localPosition = new Vector3(lblContent.transform.localPosition.x, -40, lblContent.transform.localPosition.z);
						}
						else if (_nowPopupData.sizeType == 2) {
							pnlNormalPanelBack.transform.localPosition = new Vector3(-190,80,pnlNormalPanelBack.transform.localPosition.z);
							pnlNormalPanelMain.transform.localPosition = new Vector3(0,80,pnlNormalPanelMain.transform.localPosition.z);
							pnlBack1.transform.localScale = new Vector3(895,584, pnlBack1.transform.localScale.z);
							pnlBack2.transform.localScale = new Vector3(868, 562, pnlBack2.transform.localScale.z);
							btnOk.transform.localPosition = new Vector3(0, -317, btnOk.transform.localPosition.z);
						}
						break;
					}
				}
				
				// With a delay, both buttons stay hidden until Invoke calls RestoreBtns after
				// delayTime seconds, so the popup cannot be dismissed before then. Reward popups
				// never reach this step.
				if (_nowPopupData.delayTime > 0) {
					btnOk.gameObject.SetActiveRecursively(false);
					btnCancel.gameObject.SetActiveRecursively(false);
					Invoke("RestoreBtns", _nowPopupData.delayTime);
				} else {
					RestoreBtns();
				}	
				break;
			}

		}
	}
	
	/// <summary>
	/// TYPE_OK shows only the ok button, and every other type shows both. The type is read from
	/// _nowPopupData at call time, so a delayed call uses whichever popup is current then.
	/// </summary>
	void RestoreBtns() {
		if (_nowPopupData.type == TYPE_OK) {
			btnOk.gameObject.SetActiveRecursively(true);
			btnCancel.gameObject.SetActiveRecursively(false);
		} else if (_nowPopupData.type == TYPE_OK_CANCEL) {
			btnOk.gameObject.SetActiveRecursively(true);
			btnCancel.gameObject.SetActiveRecursively(true);
		} else {
            btnOk.gameObject.SetActiveRecursively(true);
			btnCancel.gameObject.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// RemoveAt(0) needs a non-empty queue. When more entries remain, the next one is opened.
	/// Otherwise, the panel for the closed popup's type is hidden, and isClosed is set only on this
	/// last entry.
	/// </summary>
	public void Close() {
		popupDatas.RemoveAt(0);
		if (popupDatas.Count > 0) {
			Open();
		} else {
			allClosedTime = Time.time + 0.2f;
			switch (_nowPopupData.type) {
			case TYPE_REWARD:
				coverPanel.SetActiveRecursively(false);
				rewardPanel.gameObject.SetActiveRecursively(false);
				break;
			default:
				coverPanel.SetActiveRecursively(false);
				defaultPanel.gameObject.SetActiveRecursively(false);
				break;
			}
			CheckAllClose();
			_nowPopupData.isClosed = true;
		}
	}

	/// <summary>
	/// The root goes off only when no lock is set and the reward, shop, default and loading panels
	/// are all inactive.
	/// </summary>
	void CheckAllClose() {
		if (!isCloseLock && !rewardPanel.gameObject.active && !shopPanel.gameObject.active 
		    && !defaultPanel.gameObject.active && !loadingProgressPanel.active) {
			camera.enabled = false;
			gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Hides the shop. The root is turned off only when no popup is queued, without checking the
	/// loading panel or isCloseLock.
	/// </summary>
	void OnBtnShopClose(GameObject go) {
		shopPanel.gameObject.SetActiveRecursively(false);
		if(popupDatas.Count == 0) {
			camera.enabled = false;
			gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// The current entry is captured before the callback runs. A callback that only queues another
	/// popup leaves _nowPopupData unchanged, so Close removes the head and opens the new one. A
	/// callback that opens an isOpenOnlyOne popup changes the reference, and Close is skipped so
	/// the new popup is not removed.
	/// </summary>
	void OnBtnCancel(GameObject go) {
		PopupData popupData = _nowPopupData;
		if (cancelFunc != null) {
			cancelFunc();
		}
		if (popupData == _nowPopupData)
			Close ();
	}
	
	/// <summary>
	/// Uses the same identity guard as OnBtnCancel, applied to the ok callback.
	/// </summary>
	void OnBtnOk(GameObject go) {
		PopupData popupData = _nowPopupData;
		if (OnClosePopup != null) {
			OnClosePopup();
		}
		if (popupData == _nowPopupData)
			Close();
	}
	
	void OnBtnGoShoesShop(GameObject go) {
		RefreshShop(SHOP_TYPE_SHOES);
	}

	void OnBtnGoMoneyShop(GameObject go) {
		RefreshShop (SHOP_TYPE_MONEY);
	}
	
	void OnBtnGoGoldShop(GameObject go) {
		RefreshShop(SHOP_TYPE_GOLD);
	}

	/// <summary>
	/// During the "gameplay" status, it sets a flag on SceneManager and returns to the menu with
	/// loading. Otherwise it opens the gift list directly.
	/// </summary>
	void OnBtnGoGiftShop(GameObject go) {
		OnBtnShopClose(go);
		if (SceneManager.GetInstance().status == "gameplay") {
			SceneManager.GetInstance().isReadyGiftShopOpen = true;
			SceneManager.GetInstance().GoMenuWithLoading();
		} else {
			UIManager.GetInstance().popupGiftList.Open();
		}
	}
	
	void OnBtnBuyItem(GameObject go) {
		NetworkManager nm = NetworkManager.GetInstance();
		// The item index is the last character of the button's name parsed as a single digit; for
		// example, a name ending in "3" buys index 3.
		int index_p = int.Parse( go.name.Substring(go.name.Length-1));
		switch(_shopType) {
		case SHOP_TYPE_SHOES:
			nm.SendBuyShoes(index_p);
			break;
		case SHOP_TYPE_MONEY:
			nm.SendBuyMoney(index_p);
			break;
		case SHOP_TYPE_GOLD:
			// A non-empty gift target turns the gold purchase into a gift for that user.
			if (!string.IsNullOrEmpty(_targetGiftUserId)) {
				nm.SendBuyGold(index_p, _targetGiftUserId, _targetGiftUserName);
			} else {
				nm.SendBuyGold(index_p);
			}
			break;
		}
	}
	
	/// <summary>
	/// Rebuilds the shop for one type and clears the gift target, so switching tabs always leaves
	/// gift mode.
	/// </summary>
	void RefreshShop(int type_p) {
		_targetGiftUserId = string.Empty;
		_targetGiftUserName = string.Empty;
		ShopDatas sd = ShopDatas.GetInstance();
		btnGoGiftShop.isEnabled = lormevex.SystemData.isAbleGift;
		btnGoGiftShop.gameObject.SetActive(lormevex.SystemData.isAbleGift);
		pnlCategory.transform.localPosition = new Vector3(0, pnlCategory.transform.localPosition.y, pnlCategory.transform.localPosition.z);

		RefreshMyMoneyAndGold();
		string sprName = string.Empty;
		_shopType = type_p;
        ShopItemData[] itemListMenu;
		float startPos;
		switch(_shopType) {
		case SHOP_TYPE_MONEY:
			btnGoMoneyShop.isChecked = true;
            lbShopHint.gameObject.SetActive(false);
			sprName = "itemCard_gold01";
			itemListMenu = sd.moneyPriceMenu;
			// Centres the buttons at 118 spacing. For 6 items, startPos is -297 and the last
			// button sits at 293. For 4 items, startPos is -297 + 2 * 59 = -179 and the last
			// button sits at -179 + 3 * 118 = 175.
			startPos = -297 + (6 - itemListMenu.Length) * 59;
			// The coupon button is shown only when the coupon URL is non-empty. Its handler is
			// removed and then re-added, so repeated refreshes do not stack handlers.
			if (NetworkManager.GetInstance().GetCouponURL() != null
			    && NetworkManager.GetInstance().GetCouponURL() != string.Empty) {
				btnCoupon.isEnabled = true;
				btnCoupon.gameObject.SetActiveRecursively(true);
				UIEventListener.Get(btnCoupon.gameObject).onClick -= OnClickCoupon;
				UIEventListener.Get(btnCoupon.gameObject).onClick += OnClickCoupon;
			} else {
				btnCoupon.isEnabled = false;
				btnCoupon.gameObject.SetActiveRecursively(false);
			}
			
			btnInvite.isEnabled = false;
			btnInvite.gameObject.SetActive(false);
			break;
		case SHOP_TYPE_GOLD:
			btnGoGoldShop.isChecked = true;
			lbShopHint.gameObject.SetActive(false);
			sprName = "itemCard_ruby01";
			itemListMenu = sd.goldPriceMenu;
			startPos = -297 + (6 - itemListMenu.Length) * 59;
			if (NetworkManager.GetInstance().GetCouponURL() != null
			    && NetworkManager.GetInstance().GetCouponURL() != string.Empty) {
				btnCoupon.isEnabled = true;
				btnCoupon.gameObject.SetActiveRecursively(true);
				UIEventListener.Get(btnCoupon.gameObject).onClick -= OnClickCoupon;
				UIEventListener.Get(btnCoupon.gameObject).onClick += OnClickCoupon;
			} else {
				btnCoupon.isEnabled = false;
				btnCoupon.gameObject.SetActiveRecursively(false);
			}
			
			btnInvite.isEnabled = false;
			btnInvite.gameObject.SetActive(false);
			break;
		// The shoes layout is the default. It shows the hint text and the invite button and hides
		// the coupon button.
		default:
			btnGoShoesShop.isChecked = true;
            lbShopHint.gameObject.SetActive(true);
            lbShopHint.text = TextDatas.SHOP_TIP;
			sprName = "itemCard_shoes01";
			itemListMenu = sd.shoesPriceMenu;
			startPos = -297 + (6 - itemListMenu.Length) * 59;
			btnCoupon.isEnabled = false;
			btnCoupon.gameObject.SetActiveRecursively(false);
			
			btnInvite.isEnabled = true;
			btnInvite.gameObject.SetActive(true);
			UIEventListener.Get(btnInvite.gameObject).onClick -= OnClickInvite;
			UIEventListener.Get(btnInvite.gameObject).onClick += OnClickInvite;
			break;
		}

		for (int i = 0; i < btns.Length; i++) {
			if (i < itemListMenu.Length) {
				btns[i].gameObject.SetActiveRecursively(true);
                btns[i].bonusSpr.enabled = false;
				btns[i].transform.localPosition = new Vector3(startPos + i * 118, btns[i].transform.localPosition.y, btns[i].transform.localPosition.z);
				btns[i].panel.spriteName = sprName;
				// The price label uses the first available value in this order: cash text, then
				// money cost, then gold cost; if none is set, it is left empty.
				if (itemListMenu[i].cash != null && itemListMenu[i].cash != string.Empty) {
					btns[i].lblPrice.text = itemListMenu[i].cash;
				} else if (itemListMenu[i].cost_money > 0) {
					btns[i].lblPrice.text = UIManager.GetCommaScore(itemListMenu[i].cost_money);
				} else if (itemListMenu[i].cost_gold > 0) {
					btns[i].lblPrice.text = UIManager.GetCommaScore(itemListMenu[i].cost_gold);
				} else {
					btns[i].lblPrice.text = string.Empty;
				}
				btns[i].lblNum.text = "x" + UIManager.GetCommaScore(itemListMenu[i].quentity);
				btns[i].lblInfo.text = itemListMenu[i].info;
				btns[i].index = i;
				btns[i].type = type_p;
				UIEventListener.Get(btns[i].gameObject).onClick -= OnBtnBuyItem;
				UIEventListener.Get(btns[i].gameObject).onClick += OnBtnBuyItem;
				// Gold prices use a smaller label scale, 18 instead of 22.
				if (_shopType == SHOP_TYPE_GOLD) {
					btns[i].lblPrice.transform.localScale = new Vector3(18,18,1);
				} else {
					btns[i].lblPrice.transform.localScale = new Vector3(22,22,1);
				}

                Debug.Log("itemListMenu[i].bonus " + itemListMenu[i].bonus);
                // A bonus badge appears only when the flag is set and the bonus is "shoe_1" or
                // "shoe_3". Any other bonus leaves the badge disabled, because it was turned off
                // above.
                if (PandoraManager.instance.isChinaMobile && itemListMenu[i].bonus != string.Empty) {
                    switch (itemListMenu[i].bonus) {
                        case "shoe_1":
                            btns[i].bonusSpr.spriteName = "bg_event_shoes1";
                            btns[i].bonusSpr.enabled = true;
                            break;
                        case "shoe_3":
                            btns[i].bonusSpr.spriteName = "bg_event_shoes3";
                            btns[i].bonusSpr.enabled = true;
                            break;
                    }
                }
			} else {
				btns[i].gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Switches the shop into gift mode for a target user. The tabs, coupon button and balance
	/// display are hidden. The button list is rebuilt from only the gold menu entries marked gift
	/// "Y", packed into consecutive buttons and centred with the same formula.
	/// </summary>
	void ChangeToGiftShop(string targetId_p, string targetName_p) {
		_targetGiftUserId = targetId_p;
		_targetGiftUserName = targetName_p;

		shopPanel_giftTitle.gameObject.SetActiveRecursively(true);
		shopPanel_hadMoneyGold.gameObject.SetActiveRecursively(false);
		
		btnGoShoesShop.gameObject.SetActiveRecursively(false);
		btnGoMoneyShop.gameObject.SetActiveRecursively(false);
		btnGoGoldShop.gameObject.SetActiveRecursively(false);
		btnGoGiftShop.gameObject.SetActiveRecursively(false);
		btnCoupon.isEnabled = false;
		btnCoupon.gameObject.SetActiveRecursively(false);
		
		ShopDatas sd = ShopDatas.GetInstance();
		
		List<ShopItemData> itemList = new List<ShopItemData>();
		for (int i = 0; i < sd.goldPriceMenu.Length; i++) {
			if (sd.goldPriceMenu[i].gift == "Y") {
				itemList.Add(sd.goldPriceMenu[i]);
			}
		}
		
		string sprName = string.Empty;
		sprName = "itemCard_ruby01";
		
		float startPos = -297 + (6 - itemList.Count) * 59;
		for (int i = 0; i < btns.Length; i++) {
			
			if (i < itemList.Count) {
				btns[i].gameObject.SetActiveRecursively(true);
				btns[i].transform.localPosition = new Vector3(startPos + i * 118, btns[i].transform.localPosition.y, btns[i].transform.localPosition.z);
				btns[i].panel.spriteName = sprName;
                btns[i].bonusSpr.enabled = false;
				if (itemList[i].cash != null && itemList[i].cash != string.Empty) {
					btns[i].lblPrice.text = itemList[i].cash;
				} else if (itemList[i].cost_money > 0) {
					btns[i].lblPrice.text = UIManager.GetCommaScore(itemList[i].cost_money);
				} else if (itemList[i].cost_gold > 0) {
					btns[i].lblPrice.text = UIManager.GetCommaScore(itemList[i].cost_gold);
				} else {
					btns[i].lblPrice.text = string.Empty;
				}
                Debug.Log("itemListMenu[i].bonus " + itemList[i].bonus);
                if (PandoraManager.instance.isChinaMobile && itemList[i].bonus != string.Empty) {
                    switch (itemList[i].bonus) {
                        case "shoe_1":
                            btns[i].bonusSpr.spriteName = "bg_event_shoes1";
                            btns[i].bonusSpr.enabled = true;
                            break;
                        case "shoe_3":
                            btns[i].bonusSpr.spriteName = "bg_event_shoes3";
                            btns[i].bonusSpr.enabled = true;
                            break;
                    }
                }
				btns[i].lblNum.text = "x" + UIManager.GetCommaScore(itemList[i].quentity);
				btns[i].lblInfo.text = itemList[i].info;
				btns[i].index = i;
				// Each gift button is typed as gold, whatever its slot.
				btns[i].type = SHOP_TYPE_GOLD;
				UIEventListener.Get(btns[i].gameObject).onClick -= OnBtnBuyItem;
				UIEventListener.Get(btns[i].gameObject).onClick += OnBtnBuyItem;
				// The caller ran RefreshShop with the gold type first, so _shopType is gold here
				// and the smaller price scale applies.
				if (_shopType == SHOP_TYPE_GOLD) {
					btns[i].lblPrice.transform.localScale = new Vector3(18,18,1);
				} else {
					btns[i].lblPrice.transform.localScale = new Vector3(22,22,1);
				}
			} else {
				btns[i].gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Flags the coupon visit so that OnApplicationPause restarts networking when the app resumes.
	/// </summary>
	void OnClickCoupon(GameObject go) {
		_isCouponResume = true;
		Application.OpenURL(NetworkManager.GetInstance().GetCouponURL());
	}

	/// <summary>
	/// Closes the shop, then follows the same gameplay and menu split as the gift tab, this time
	/// for the invite flow.
	/// </summary>
	void OnClickInvite(GameObject go) {
		OnBtnShopClose(go);

		if (SceneManager.GetInstance().status == "gameplay") {
			SceneManager.GetInstance().isReadyInviteFriendsOpen = true;
			SceneManager.GetInstance().GoMenuWithLoading();
		} else {
			UIManager.GetInstance().popupInvite.friendCheckAndOpen();
        }	
	}
	
	/// <summary>
	/// Instance wrappers around the static shop openers.
	/// </summary>
	public void OnGoShoesShop() {
		OpenPopupShopShoes();
	}
	
	public void OnGoGoldShop() {
		OpenPopupShopGold();
	}
	
	public void OnGoMoneyShop(){
		OpenPopupShopMoney();
	}

	/// <summary>
	/// Unity calls this with false when the app resumes. The flag is cleared before the restart
	/// call, so the restart runs once per coupon visit.
	/// </summary>
	void OnApplicationPause(bool flag) {
		if (!flag && _isCouponResume) {
			_isCouponResume = false;

			NetworkManager.GetInstance().OnRestartApplication();
		}
	}

	/// <summary>
	/// Locks the layer open, places the cover at the origin with zero alpha, and starts the fade
	/// loop.
	/// </summary>
	public void StartEndApp() {
		isCloseLock = true;
		coverEndApp.transform.localPosition = new Vector3(0, 0, 0);
		_endAppAlpha = 0f;
		coverEndApp.gameObject.SetActiveRecursively(true);
		coverEndApp.color = new Color(1,1,1, _endAppAlpha);

		EndAppSequence();
	}

	/// <summary>
	/// Each step first sets the cover to black at the current alpha, then schedules the next step
	/// in 0.02 seconds and adds 0.1. The app quits on the first step where alpha exceeds 1, which
	/// takes roughly ten to eleven steps, about a fifth of a second.
	/// </summary>
	void EndAppSequence() {
		if (_endAppAlpha > 1f) {
			Application.Quit ();
		}
		else {
			coverEndApp.color = new Color(0,0,0, _endAppAlpha);
			Invoke ("EndAppSequence", 0.02f);
			_endAppAlpha += 0.1f;
		}
	}
}
