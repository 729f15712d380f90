/*
 * Collects traced messages into a shared list, keeping the newest 25 joined in traceString, and
 * writes each one to the Unity log. The first instance to wake becomes the static instance, hides
 * its camera and panel, and hooks its four buttons. Holding all three mouse buttons toggles the
 * overlay, at most once per second. Unless usable is set, Start destroys the object and clears the
 * instance, after which Trace only logs. The buttons reset player data, start, skip or reset the
 * tutorial, and toggle all sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tracer : MonoBehaviour {
	
	static Tracer _instance = null;
	public static Tracer GetInstance()
	{
		return _instance;
	}
	
	public static string traceString;
	
	public UIButton btnReset;
	public UIButton btnSkipTutorial;
	public UIButton btnStart;
	public UIButton btnSound;
	public Camera cam;
	public GameObject panel;
	
	public static List<string> totalStrs;
	
	public static int traceLine;
	
	public static bool isAbsoluteView;
	
	private float _lockTime = 0f;

	public bool usable = false;
	
	public static void Trace(object o)
	{
		Trace(o.ToString());
	}
	
	public static void Trace(string str)
	{
		if(null != _instance)   
		{
			totalStrs.Add(str);
			
			traceString = string.Empty;
			
			// Walks back from the newest entry, prepending each one, so the text reads oldest
			// first; with 30 entries it holds entries 5 to 29.
			for(int i=totalStrs.Count-1, j=0; i>=0 && j<25; --i, ++j)
			{
				traceString = totalStrs[i] + "\n" + traceString;
			}
		}
		
		Debug.Log("Tracer:"+str);
	}		
	
	public static void Clear()
	{
		if(null != _instance)   
		{
			traceString = string.Empty;
			traceLine = 0;
			totalStrs.Clear();
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		if(null == _instance)
		{
			_instance = this;
			traceString = string.Empty;
			traceLine = 0; 
			isAbsoluteView = false;
			
			totalStrs = new List<string>();
		}
		
		cam.enabled = false;
		panel.SetActiveRecursively(false);
		// Removing the handler before adding it keeps it from being registered twice on the same
		// listener.
		UIEventListener.Get(btnReset.gameObject).onClick -= OnBtnReset;
		UIEventListener.Get(btnReset.gameObject).onClick += OnBtnReset;
		 
		UIEventListener.Get(btnStart.gameObject).onClick -= OnBtnStart;
		UIEventListener.Get(btnStart.gameObject).onClick += OnBtnStart;   
		
		UIEventListener.Get(btnSkipTutorial.gameObject).onClick -= OnBtnSkipTutorial;
		UIEventListener.Get(btnSkipTutorial.gameObject).onClick += OnBtnSkipTutorial;
		
		UIEventListener.Get(btnSound.gameObject).onClick -= OnBtnSound;
		UIEventListener.Get(btnSound.gameObject).onClick += OnBtnSound;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(null != _instance)        
		{
			// Pushing _lockTime one second ahead stops the overlay from flipping every frame while
			// the buttons stay held.
			if(Input.GetMouseButton(0) && Input.GetMouseButton(1) && Input.GetMouseButton(2) && Time.fixedTime > _lockTime)
			{
				cam.enabled = !cam.enabled;
				panel.SetActiveRecursively(cam.enabled);
				_lockTime = Time.fixedTime + 1f;
			}
		}
	}
	
	void Start()
	{
		if(usable == false)
		{
			this.gameObject.SetActiveRecursively(false);
			DestroyImmediate(this.gameObject);
			_instance = null;
		}
	}
	
	void OnBtnReset(GameObject go)
	{
		PlayerInfo.GetInstance().Init();
		PlayerInfo.GetInstance().SaveLocalDatas();
		
		UIManager.GetInstance().RefreshAllInformations();
	}
	
	void OnBtnStart(GameObject go)
	{
		SceneManager.GetInstance().OnClickAbsStart(go);
	}
	
	void OnBtnSkipTutorial(GameObject go)
	{		
		// A non-guest player at step 0 completes the tutorial; every other case resets the step to
		// 0 and saves.
		if(PlayerInfo.GetInstance().tutorialStep == 0 && NetworkManager.isGuest == false)
		{
			PlayerInfo.GetInstance().CompleteTutorial();
		}
		else
		{
			PlayerInfo.GetInstance().tutorialStep = 0;
			PlayerInfo.GetInstance().SaveLocalDatas();
		}
	}
	
	void OnBtnSound(GameObject go)
	{
		// Sound volume follows the BGM volume, so a muted BGM turns both up to 1 and anything else
		// mutes both.
		if(Options.GetInstance().GetBGMVol() == 0) 
		{
			Options.GetInstance().SetBGMVol(1f);
			Options.GetInstance().SetSoundVol(1f);
		}
		else 
		{
			Options.GetInstance().SetBGMVol(0f);
			Options.GetInstance().SetSoundVol(0f);
		}
	}
}
