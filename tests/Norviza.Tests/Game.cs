// Test helper: the game as the host starts it (scene 1 from the real classes) against the game-server stand-in in this process.
using System;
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
		server.Start(0);
		SceneBuilder.ServerUrl = server.Url;
		Pf360Platform.Load(accountFile);
		SceneBuilder.Load(1);
		if (toLobby)
			ToLobby();
	}

	// Login → AUTH → INIT, the terms accepted, until the lobby is shown.
	public void ToLobby()
	{
		Assert.True(Run(30, () => SceneManager.GetInstance().status == "menu" || (Time.frameCount > 0 && SceneManager.GetInstance().pnlAgreement.activeSelf)), "no INIT");
		if (SceneManager.GetInstance().status != "menu")
			Click("SceneManager/btnAgree");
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
		Assert.True(go != null, "no " + path);
		UIEventListener.Click(go);
		Run(1);
	}

	public void Dispose()
	{
		EngineLoop.Clear();
		server.Stop();
		Pf360Platform.SetPayingForTests(false);
		PlayerPrefs.DeleteAll();	// the next test starts on a fresh phone (e.g. no items left checked)
	}
}
