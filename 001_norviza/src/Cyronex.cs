/*
 * Plays a splash fade. After 0.2 s two cover sprites fade from black to clear, and a child
 * AudioSource plays if the saved sound volume is unset or exactly 1. After a pause the covers fade
 * back to black, this object turns off, and the loader object is activated to start loading.
 */
using UnityEngine;

public class Cyronex : MonoBehaviour {

	public GameObject loadSceneObject;
	public LoadScene loadScene;
	public tk2dSprite cover1;
	public tk2dSprite cover2;

	private int step;
	private Color coverColor;

	// Use this for initialization
	void Start () {
		loadSceneObject.SetActiveRecursively(false);
		step = -1;
		coverColor = new Color(0f, 0f, 0f, 1f);
		Invoke ("StartFadeIn", 0.2f);
		Screen.sleepTimeout = 1800;
	}


	void StartFadeIn (){
		step = 0;
	}

	// Update is called once per frame
	void Update () {
		switch(step){
		case 0:
			// Alpha drops 0.12 per frame at time scale 1, so it falls below 0.05 after 8 frames (1
			// − 0.96 = 0.04) and is then clamped to 0.
			coverColor.a -= 0.12f * Time.timeScale;
			if(coverColor.a < 0.05f){
				coverColor.a = 0f;
				step = 1;

				float sndVol = 1f;
				if(PlayerPrefs.HasKey("opt_snd_vol")){
					sndVol = PlayerPrefs.GetFloat("opt_snd_vol");
				}

				if(sndVol == 1f){
					AudioSource snd = GetComponentInChildren<AudioSource>();
					snd.Play();
				}

			}

			break;
		case 1:
			Invoke("StartFadeOut", 1.3f);
			break;
		case 2:
			coverColor.a += 0.12f  * Time.timeScale;
			// Reaching near-opaque sets step 3, which matches no case, so NextScene runs once.
			if(coverColor.a > 0.95f){
				coverColor.a = 1f;
				step = 3;
				NextScene();
			}
			break;
		}

		cover1.color = coverColor;
		cover2.color = coverColor;
	}


	void StartFadeOut (){
		step = 2;
	}

	void NextScene() {
		gameObject.SetActiveRecursively(false);
		loadSceneObject.SetActiveRecursively(true);
		loadScene.StartLoad();
	}
}
