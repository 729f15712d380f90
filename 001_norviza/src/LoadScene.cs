/*
 * Loads build-index scene 1 asynchronously, 0.2 seconds after StartLoad is called.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

	public LoadScene () {	
	}
	
	public void StartLoad() {
		// Invoke finds the method by name, so renaming LoadMainGame needs this string changed too.
		Invoke( "LoadMainGame", 0.2f );
	}
	
	private void Update () {

	}
	
	private void LoadMainGame () {
		Application.LoadLevelAsync (1);
	}
}
