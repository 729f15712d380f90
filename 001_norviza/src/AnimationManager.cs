/*
 * Forwards an animation callback to refresh all four used-item icon slots in the UI.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {
	
	void Awake () {
	
	}

	public void AnimIconUpdate() {
		UIManager.GetInstance().UpdateUsingItems(true, true, true, true);
	}

}
