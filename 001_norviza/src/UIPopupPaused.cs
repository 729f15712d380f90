/*
 * Pause menu that opens by activating its object and wiring three buttons. Every handler sets the
 * time scale back to 1 before acting. Resume also resumes background music, while the menu and
 * restart choices set isRunLock and end the game with "ranking" or "shop". Guests have only resume
 * enabled.
 */
using UnityEngine;

public class UIPopupPaused : MonoBehaviour
{
	public UISprite cover;
	public UIButton btnResume;
	public UIButton btnGoMenu;
	public UIButton btnRestart;

	public void Open()
	{
		this.gameObject.SetActiveRecursively(true);
		
		// Remove-then-add keeps one handler per button when Open is called again.
		UIEventListener.Get(this.btnResume.gameObject).onClick -= new UIEventListener.VoidDelegate(OnSelectResume);
		UIEventListener.Get(this.btnResume.gameObject).onClick += new UIEventListener.VoidDelegate(OnSelectResume);

		UIEventListener.Get(this.btnGoMenu.gameObject).onClick -= new UIEventListener.VoidDelegate(OnSelectGoMenu);
		UIEventListener.Get(this.btnGoMenu.gameObject).onClick += new UIEventListener.VoidDelegate(OnSelectGoMenu);

		UIEventListener.Get(this.btnRestart.gameObject).onClick -= new UIEventListener.VoidDelegate(OnSelectRestart);
		UIEventListener.Get(this.btnRestart.gameObject).onClick += new UIEventListener.VoidDelegate(OnSelectRestart);
		
		if(NetworkManager.isGuest)
		{
			btnGoMenu.isEnabled = false;
			btnRestart.isEnabled = false;
		}
		else
		{
			btnGoMenu.isEnabled = true;
			btnRestart.isEnabled = true;
		}
	}
	
	public void Close()
	{
		this.gameObject.SetActiveRecursively(false);
	}
	
	void OnSelectResume(GameObject go)
	{
		// Restoring the scale to 1 makes time-scaled game time run at normal speed once the popup
		// closes.
		Time.timeScale = 1.0f;
		SoundManager.GetInstance().bgm_play.Resume();
		Close();
	}
	
	void OnSelectGoMenu(GameObject go)
	{
		Time.timeScale = 1.0f;
		Main.GetInstance().isRunLock = true;
		Main.GetInstance().SetEndGame("ranking");
		Close();
	}
	
	void OnSelectRestart(GameObject go)
	{
		Time.timeScale = 1.0f;
		Main.GetInstance().isRunLock = true;
		Main.GetInstance().SetEndGame("shop");
		Close();
	}
	
}
