// Test helper: the game as the host starts it (scene 1 from the real classes) against the game-server stand-in in this process.
using System;
using System.Linq;
using GameServerStandIn;
using lormevex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game : IDisposable
{
	public Server server = new Server();

	public Game(bool toLobby = true, string accountFile = null)
	{
		// Url is read after Start, so the scene uses whatever address the server took.
		server.Start(0);
		SceneBuilder.ServerUrl = server.Url;
		// The account file is loaded before the scene, so the login finds it.
		Pf360Platform.Load(accountFile);
		SceneBuilder.Load(1);
		if (toLobby)
			ToLobby();
	}

	public Game(Action<User> seed, string accountFile = null) : this((u, s) => seed(u), accountFile) { }

	// The lobby of a player whose server record (and the server's knobs) seed sets before the login.
	public Game(Action<User, Server> seed, string accountFile = null) : this(false, accountFile)
	{
		try
		{
			seed(server.GetUser(Pf360Platform.current.account), server);
			ToLobby();
		}
		catch
		{
			Dispose();
			throw;
		}
	}

	// Login → AUTH → INIT, the terms accepted, until the lobby is shown.
	public void ToLobby()
	{
		// Lobby or agreement panel; the panel is read only after the first frame.
		Assert.True(Run(30, () => SceneManager.GetInstance().status == "menu" || (Time.frameCount > 0 && SceneManager.GetInstance().pnlAgreement.activeSelf)), "no INIT");
		if (SceneManager.GetInstance().status != "menu")
			Click("SceneManager/pnlAgreement/btnAgree");
		Assert.True(Run(10, () => SceneManager.GetInstance().status == "menu"), "no lobby");
	}

	public User User { get { return server.GetUser(GAME_DATA.localUser.userID); } }

	public bool Run(float seconds, Func<bool> until = null)
	{
		return SceneBuilder.Run(seconds, until);
	}

	// A user's click on the object at path, then a few frames so its request is answered.
	public void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		// Fails with the path instead of a NullReferenceException.
		Assert.True(go != null, "no " + path);
		UIEventListener.Click(go);
		// One second lets the click's request be answered.
		Run(1);
	}

	// A user's click on a component's object (a row's button, a checkbox), then a few frames.
	public void Click(Component c)
	{
		UIEventListener.Click(c.gameObject);
		Run(1);
	}

	public static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	// The row of a friends' list (ranking, last week, gift) that shows that user.
	public static RankingPanel Row(listGrid grid, string userId)
	{
		// Throws if no row, or more than one active row, shows the user.
		return grid.panels.Where(p => p.activeSelf).Select(p => p.GetComponent<RankingPanel>()).Single(r => r.uid == userId);
	}

	// The system popup's message while it is open with its ok button, else null.
	public static string Popup()
	{
		UISystemPopup p = UISystemPopup.GetInstance();
		// Null unless the popup is open with its ok button visible.
		return !UISystemPopup.IsClosed() && p.defaultPanel.activeInHierarchy && p.btnOk.gameObject.activeInHierarchy ? p.lblContent.text : null;
	}

	// Runs until the system popup shows msg, then clicks its ok (after a user's moment, if given).
	public void Ok(string msg, float moment = 0)
	{
		// On failure the message shows what the popup shows instead.
		Assert.True(Run(15, () => Popup() == msg), "no popup " + msg + ", shows " + Popup());
		Run(moment);
		Click("UISystemPopup/defaultPanel/pnlNormal/btnOk");
	}

	public void Dispose()
	{
		EngineLoop.Clear();
		server.Stop();
		Pf360Platform.SetPayingForTests(false);
		// Clears saved prefs so no choice carries into the next test.
		PlayerPrefs.DeleteAll();	// the next test starts on a fresh phone (e.g. no items left checked)
	}
}
