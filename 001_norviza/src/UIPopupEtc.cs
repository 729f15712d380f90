/*
 * Runs a settings-and-records popup with two tabs. One tab holds toggles for sound, music and
 * performance level plus a system-info label. The other shows the player's records. Open wires
 * every button and checkbox and then calls RefreshStatus, which syncs the tabs and toggles with
 * Options and fills the record labels from PlayerInfo. The toggle handlers write their new state
 * straight back to Options. Logout and account drop-out first ask for confirmation, and only the
 * confirmed callback sends the network request.
 */
using UnityEngine;
using lormevex;


public class UIPopupEtc : UIPopupBase
{
	public UICheckbox cbxCateOptions;
	public UICheckbox cbxCateRecords;
	public UIButton btnEvent;
	
	public UICheckbox cbxOptionSound;
	public UICheckbox cbxOptionMusic;
	public UICheckbox cbxOptionPerformanceLevel;
	public UILabel lblSystemInfo;
	
	public GameObject pnlCateOptions;
	public GameObject pnlCateRecords;
	
	public UILabel lblScore;
	public UILabel lblScoreSub;
	public UILabel lblDistance;
	public UILabel lblPlayCount;
	public UILabel lblGetMoney;
	public UIButton btnLogout;
	public UIButton btnDropOut;
	public UIButton btnMailTo;
	

	
	private string _systemInfo;
	/// <summary>
	/// Contact address used both in the mail link and in the system-info text; Open sets it before
	/// RefreshStatus reads it.
	/// </summary>
	private string mail_Add = string.Empty;
	
	
	public void Open()
	{
		UIManager.GetInstance().CloseAllPopups();
		
		base.Open();
		
		base.gameObject.SetActiveRecursively(true);
		
		// Each handler is removed before it is added, so repeated Open calls leave a single
		// subscription per control.
		UIEventListener.Get(cbxCateOptions.gameObject).onClick 			-= OnClickCateOptions;
		UIEventListener.Get(cbxCateOptions.gameObject).onClick 			+= OnClickCateOptions;
		
		UIEventListener.Get(cbxCateRecords.gameObject).onClick 			-= OnClickCateRecords;
		UIEventListener.Get(cbxCateRecords.gameObject).onClick 			+= OnClickCateRecords;
		
		UIEventListener.Get(cbxOptionSound.gameObject).onClick			-= OnClickSound;
		UIEventListener.Get(cbxOptionSound.gameObject).onClick 			+= OnClickSound;
		
		UIEventListener.Get(cbxOptionMusic.gameObject).onClick 			-= OnClickMusic;
		UIEventListener.Get(cbxOptionMusic.gameObject).onClick 			+= OnClickMusic;
		
		UIEventListener.Get(cbxOptionPerformanceLevel.gameObject).onClick -= OnClickPerformanceLevel;
		UIEventListener.Get(cbxOptionPerformanceLevel.gameObject).onClick += OnClickPerformanceLevel;
		
		UIEventListener.Get(btnLogout.gameObject).onClick -= OnClickLogout;
		UIEventListener.Get(btnLogout.gameObject).onClick += OnClickLogout;
		
		UIEventListener.Get(btnDropOut.gameObject).onClick -= OnClickDropout;
		UIEventListener.Get(btnDropOut.gameObject).onClick += OnClickDropout;
		
		UIEventListener.Get(btnMailTo.gameObject).onClick 				-= OnClickMailTo;
		UIEventListener.Get(btnMailTo.gameObject).onClick 				+= OnClickMailTo;



		UIEventListener.Get(btnEvent.gameObject).onClick -= OnClickEvent;
		UIEventListener.Get(btnEvent.gameObject).onClick += OnClickEvent;

		mail_Add = TextDatas.POPUP_MAIL;
		RefreshStatus();
	}
	
	
	private void OnClickLogout(GameObject go)
	{
		// The network call happens only in OnLogout, which the system popup invokes when the user
		// confirms.
		UISystemPopup.OpenPopup(string.Empty, TextDatas.POPUP_LOGOUT, "ok_cancel", OnLogout);
	}
	
	private void OnClickDropout(GameObject go)
	{
		UISystemPopup.OpenPopup(string.Empty, TextDatas.POPUP_DROPOUT, "ok_cancel", OnDropout);
	}
	
	private void OnClickMailTo(GameObject go)
	{
		// The mailto link is built with its subject and body pre-filled with the user ID.
		string body = "mailto:" + mail_Add;
		string subject = WWW.EscapeURL(string.Format(TextDatas.POPUP_MAIL_SUBJECT, PlayerInfo.GetInstance().GetUserID()));
		string content = WWW.EscapeURL("\n\n\n" + string.Format(TextDatas.POPUP_MAIL_CONTENT, PlayerInfo.GetInstance().GetUserID()));
		string tempContent = body + "?subject=" + subject + "&body=" + content;
		tempContent = tempContent.Replace("+", "%20");
		
		Application.OpenURL(tempContent);
	}

	private void OnClickEvent(GameObject go){

		NetworkManager.GetInstance().GoEventButton();
	}



	

	private void OnLogout()
	{

		NetworkManager.GetInstance().SendLogout();
	}
	
	private void OnDropout()
	{
		NetworkManager.GetInstance().SendDropout();
	}
	
	public void RefreshStatus()
	{
		// Both tabs are hidden first. If both checkboxes are set, the options tab wins; if neither
		// is set, neither tab shows.
		pnlCateOptions.SetActiveRecursively(false);
		pnlCateRecords.SetActiveRecursively(false);
		
		if(cbxCateOptions.isChecked)
		{
			pnlCateOptions.SetActiveRecursively(true);
		}
		else if(cbxCateRecords.isChecked)
		{
			pnlCateRecords.SetActiveRecursively(true);
		}
		
		// Any non-zero volume counts as on.
		if(Options.GetInstance().GetSoundVol() == 0f)
		{
			cbxOptionSound.isChecked = false;
		}
		else
		{
			cbxOptionSound.isChecked = true;
		}
		
		if(Options.GetInstance().GetBGMVol() == 0f)
		{
			cbxOptionMusic.isChecked = false;
		}
		else
		{
			cbxOptionMusic.isChecked = true;
		}
		
		// Level 3 shows as unchecked and any other level as checked, matching
		// OnClickPerformanceLevel, which writes 1 or 3.
		if(Options.staticPerformanceLevel == 3)
		{
			cbxOptionPerformanceLevel.isChecked = false;
		}
		else
		{
			cbxOptionPerformanceLevel.isChecked = true;
		}
		
		// The system-info text is built and assigned only once per popup instance; later refreshes
		// keep the first user ID and versions.
		if(_systemInfo == null)
		{
			_systemInfo = string.Format(TextDatas.POPUP_SYSTEMINFO
			, PlayerInfo.GetInstance().GetUserID()
			, NetworkManager.GetInstance().GetNowVersion()
			, NetworkManager.GetInstance().GetRecommandVersion()
			, mail_Add)
			;
			
			lblSystemInfo.text = _systemInfo;
		}
		
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		lblScore.text = UIManager.GetCommaScore(playerInfo.recordScore);
		lblScoreSub.text = string.Format(TextDatas.SCORE, UIManager.GetCommaScore(playerInfo.recordScoreSub));
		lblPlayCount.text = string.Format(TextDatas.STAGE_NUM, UIManager.GetCommaScore(playerInfo.recordPlayCount));
		lblGetMoney.text = UIManager.GetCommaScore(playerInfo.recordGetMoney);
		
		// recordDistance is divided by 10 for display. A value of 120 becomes "12.0m" through
		// integer division, which keeps the ".0" a float would drop, while 125 becomes 12.5m.
		if(playerInfo.recordDistance % 10 == 0)
			lblDistance.text = (playerInfo.recordDistance / 10).ToString() + ".0m";
		else
			lblDistance.text = (playerInfo.recordDistance * 0.1f).ToString() + "m";
		
	}
	
	

	
	private void OnClickCateOptions(GameObject go)
	{
		pnlCateOptions.SetActiveRecursively(true);
		pnlCateRecords.SetActiveRecursively(false);
	}

	private void OnClickCateRecords(GameObject go)
	{
		pnlCateOptions.SetActiveRecursively(false);
		pnlCateRecords.SetActiveRecursively(true);
	}

	
	
	private void OnClickSound(GameObject go)
	{
		if(cbxOptionSound.isChecked)
		{
			// The toggles are all-or-nothing: checked sets full volume (1) and unchecked mutes
			// (0).
			Options.GetInstance().SetSoundVol(1f);
		}
		else
		{
			Options.GetInstance().SetSoundVol(0f);
		}
	}
	
	private void OnClickMusic(GameObject go)
	{
		if(cbxOptionMusic.isChecked)
		{
			Options.GetInstance().SetBGMVol(1f);
		}
		else
		{
			Options.GetInstance().SetBGMVol(0f);
		}
	}
	
	private void OnClickPerformanceLevel(GameObject go)
	{
		if(cbxOptionPerformanceLevel.isChecked)
		{
			Options.GetInstance().SetPerformanceLevel(1);
		}
		else
		{
			Options.GetInstance().SetPerformanceLevel(3);
		}
	}
}
