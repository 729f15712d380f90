/*
 * Shows a loading overlay with its own camera, mask and tip animations, a label revealed letter by
 * letter and a random tip image downloaded half a second in. loadingCam.enabled serves as the
 * visible flag, so repeated start or end calls do nothing. StartLoadingScreenWithGoGame first
 * checks money and either asks for more or heads to the game, then shows the overlay.
 */
using System;
using UnityEngine;

public class LoadingCameraManager : MonoBehaviour {
	private static LoadingCameraManager _instance;
	
	public Camera loadingCam;
	public UILabel label;
	public UILabel lblTip;
	public FieldObject mask_top;
	public FieldObject mask_bottom;
	public tk2dAnimatedSprite crow;
	public tk2dAnimatedSprite treasure;
	public GameObject pnlTip;
	public NoticeDownloader img;
	
	private bool _isTextAnimation = false;
	private string _textAnimationSrc;
	private int _textAnimationLength;
	private string _tip;
	private float _delayTargetTime = 0;

	public static LoadingCameraManager GetInstance () {
		return _instance;
	}
	
	/// <summary>
	/// The first instance is kept and later ones do not replace it.
	/// </summary>
	void Awake () {
		if (_instance == null)
			_instance = this;
	}
	
	void Start () {
		// The label's starting text becomes the default for the parameterless StartLoadingScreen.
		_textAnimationSrc = label.text;
		loadingCam.enabled = false;
		gameObject.SetActiveRecursively(false);
	}
	
	public void StartLoadingScreen () {
		StartLoadingScreen(_textAnimationSrc);
	}
	
	/// <summary>
	/// Negative money asks for the pending item price and shows nothing. Past tutorial step 0 and
	/// not a guest, a trial preloads items and starts the game after 1 second, while a normal run
	/// sends the start request. Everyone else goes to the game after 0.8 seconds.
	/// </summary>
	public void StartLoadingScreenWithGoGame (string text_p) {
		if (PlayerInfo.GetInstance().getMyMoney() < 0) {
			NetworkManager.GetInstance().needMoreMoney(PlayerInfo.GetInstance().willPayItemPrice);
		}
		else {
			if (PlayerInfo.GetInstance().tutorialStep > 0 && NetworkManager.isGuest == false) {
				PlayerInfo m = PlayerInfo.GetInstance();
				if (m.isTry == true) {
					m.readyItems[0] = 1;
					m.readyItems[1] = 1;
					m.readyItems[2] = 1;
					m.readyItems[3] = 0;
					for (int i=0; i<Main.GetInstance().advPanels.Count; i++) {
						Main.GetInstance().advPanels[i].isUse = false;
					}
					m.nowPlayingMaxMoney = 0;
					SceneManager.GetInstance().Invoke("GoGame", 1);
				}
				else {
			NetworkManager.GetInstance().SendStartGame(m.type, 
				m.vehicle, m.pet, m.pet2, m.buyItemListStr);
				}
			}
			else {
				SceneManager.GetInstance().Invoke("GoGame", 0.8f);
			}
			StartLoadingScreen(text_p);
		}
	}
	
	public void StartLoadingScreen (string text_p) {
		if (loadingCam.enabled == false) {
			loadingCam.enabled = true;
			SetText(text_p);
			gameObject.SetActiveRecursively(true);
			
			lblTip.text = NetworkManager.GetInstance().GetTip();
			mask_top.animation.Play();
			mask_bottom.animation.Play();
			pnlTip.animation.Play();
			
			SoundManager.StopBGM();
			img.gameObject.SetActive(false);
			Invoke("showImg", 0.5f);
		}
	}
	
	public void EndLoadingScreen () {
		if (loadingCam.enabled == true) {
			img.gameObject.SetActive(false);
			RemoveLoadingScreen();
		}
	}
	public void RemoveLoadingScreen () {
		loadingCam.enabled = false;
		gameObject.SetActiveRecursively(false);
		mask_top.animation.Rewind();
		mask_bottom.animation.Rewind();
	}
	
	void showImg () {
		img.gameObject.SetActive(true);
		// Integer Random.Range excludes the maximum, so every tip URL index can be chosen.
		int idx = UnityEngine.Random.Range(0, lormevex.GAME_DATA.tipImgUrlArr.Length);
		string url = lormevex.GAME_DATA.tipImgUrlArr[idx];
		Debug.Log(url);
		
		img.photoDownloader.init();
		img.StartDownLoad(url , 800 , 400);
	}
	
	public void SetText (string text_p) {
		SetText(text_p, true);
	}
	public void SetText (string text_p, bool isAnimation_p) {
		_isTextAnimation = isAnimation_p;
		if (_isTextAnimation == false) {
			label.text = text_p;
		}
		else {
			label.text = string.Empty;
			_textAnimationSrc = text_p;
			_textAnimationLength = 1;
		}
	}
	
	void Update () {
		// Example: for text "ABC", successive third frames show "A", "AB" and "ABC", then it
		// restarts from "A" after 0.7 real seconds.
		if (loadingCam.enabled == true && _isTextAnimation == true && Time.frameCount%3 == 0 && Time.realtimeSinceStartup > _delayTargetTime) {
			label.text = _textAnimationSrc.Substring(0, _textAnimationLength);
			_textAnimationLength++;
			if (_textAnimationLength > _textAnimationSrc.Length) {
				_textAnimationLength = 1;
				_delayTargetTime = Time.realtimeSinceStartup + 0.7f;
			}
		}
	}
}
