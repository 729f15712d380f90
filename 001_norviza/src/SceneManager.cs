/*
 * Runs the scene flow from one object: Start wires the title buttons, hides them and the agreement
 * panel, and delays the server check to a zero-delay Invoke. The buttons hand off to
 * NetworkManager or start a run behind the loading screen. Lobby and run are switched by showing
 * or hiding UIManager's main and shop panels and by setting status. The two isReady flags make the
 * next GoMenu open the gift list or the invite popup once.
 */
using UnityEngine;
using lormevex;

// The scene flow: title (server check, login or guest, agreement) → lobby ("menu") ↔ run ("gameplay").
public class SceneManager : MonoBehaviour
{
	private static SceneManager instance;

	public UIButton btnLogin;
	public UIButton btnGuest;
	public GameObject pnlAgreement;
	public UIButton btnAgree;

	public UILabel lblInviteNotice;
	public UILabel lblInviteFriend;

	/// <summary>
	/// ShowMenu sets this to "menu" and GoGame sets it to "gameplay"; it stays empty until one of
	/// them runs.
	/// </summary>
	public string status = string.Empty;
	public bool isReadyGiftShopOpen;
	public bool isReadyInviteFriendsOpen;

	public static SceneManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Removing each handler before adding it keeps it attached at most once.
		UIEventListener.Get(btnLogin.gameObject).onClick -= OnClickLogin;
		UIEventListener.Get(btnLogin.gameObject).onClick += OnClickLogin;
		UIEventListener.Get(btnGuest.gameObject).onClick -= OnClickGuest;
		UIEventListener.Get(btnGuest.gameObject).onClick += OnClickGuest;
		UIEventListener.Get(btnAgree.gameObject).onClick -= OnClickAgree;
		UIEventListener.Get(btnAgree.gameObject).onClick += OnClickAgree;

		// Both buttons start hidden; of the two, only the guest button has a method here that
		// shows it again.
		btnLogin.gameObject.SetActiveRecursively(false);
		btnGuest.gameObject.SetActiveRecursively(false);
		pnlAgreement.SetActiveRecursively(false);
		UISystemPopup.GetInstance().Init();

		// after every manager's Start (the server library reads its server settings there)
		Invoke("ServerCheck", 0f);
	}

	/// <summary>
	/// This method is reached through Invoke by its name string, so renaming it breaks Start's call
	/// without any compile error.
	/// </summary>
	void ServerCheck()
	{
		UIManager.GetInstance().CloseAllPopups();
		NetworkManager.GetInstance().ServerCheck();
	}

	void OnClickLogin(GameObject go)
	{
		NetworkManager.GetInstance().SendKakaoLogin();
	}

	// Play without the server: one run, then the game restarts (Main.GameOver).
	void OnClickGuest(GameObject go)
	{
		NetworkManager.isGuest = true;
		btnLogin.gameObject.SetActiveRecursively(false);
		btnGuest.gameObject.SetActiveRecursively(false);
		GoGameWithLoading();
	}

	void OnClickAgree(GameObject go)
	{
		NetworkManager.GetInstance().SendAgreement();
	}

	public void ShowGuestBtn()
	{
		btnGuest.gameObject.SetActiveRecursively(true);
	}

	// Server texts that arrive with INIT.
	public void updateText()
	{
		lblInviteNotice.text = GAME_DATA.inviteNoticeText;
		lblInviteFriend.text = GAME_DATA.inviteFriendText;
	}

	public void OnClickAbsStart(GameObject go)
	{
		GoGameWithLoading();
	}

	// After INIT, and again after AGREE.
	void GoMenuFirst()
	{
		// Without agreement, only the panel is shown; shop data, player info and the menu all wait
		// for a later call.
		if (!GAME_DATA.isAgreed)
		{
			pnlAgreement.SetActiveRecursively(true);
			return;
		}
		ShopDatas.GetInstance().Init();
		PlayerInfo.GetInstance().RefreshFromServerDatas();
		ShowMenu();
		UIManager.GetInstance().GoRankingFromShop();
	}

	public void GoMenuWithLoading()
	{
		LoadingCameraManager.GetInstance().StartLoadingScreen(TextDatas.LOADING);
		// GoMenu runs 0.8 s later, also by name, and ends the loading screen started here.
		Invoke("GoMenu", 0.8f);
	}

	void GoMenu()
	{
		UIManager uiManager = UIManager.GetInstance();
		// A result popup still open from the run is closed before the lobby panels come back.
		if (uiManager.popupResult.IsOpen())
			uiManager.popupResult.Close();
		ShowMenu();
		LoadingCameraManager.GetInstance().EndLoadingScreen();
		if (isReadyGiftShopOpen)
		{
			isReadyGiftShopOpen = false;
			uiManager.popupGiftList.Open();
		}
		if (isReadyInviteFriendsOpen)
		{
			isReadyInviteFriendsOpen = false;
			uiManager.popupInvite.friendCheckAndOpen();
		}
	}

	void ShowMenu()
	{
		UIManager uiManager = UIManager.GetInstance();
		status = "menu";
		uiManager.mainPanel.SetActive(true);
		uiManager.shopPanel.SetActive(true);
		uiManager.RefreshAllInformations();
		uiManager.RefreshRanking(true);
	}

	public void GoGameWithLoading()
	{
		LoadingCameraManager.GetInstance().StartLoadingScreenWithGoGame(TextDatas.LOADING);
	}

	// Invoked by LoadingCameraManager (no START needed) or NetworkManager (START done).
	void GoGame()
	{
		UIManager uiManager = UIManager.GetInstance();
		status = "gameplay";
		// All popups close and the lobby panels are hidden before Main starts the run.
		uiManager.CloseAllPopups();
		uiManager.mainPanel.SetActive(false);
		uiManager.shopPanel.SetActive(false);
		Main.GetInstance().GameStart();
	}
}
