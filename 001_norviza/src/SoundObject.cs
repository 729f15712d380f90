/*
 * Wraps a child AudioSource so it can play one-shot effects or looping background music, and it
 * checks the volume options before playing. A static timestamp, shared by all instances, can
 * throttle effects. Another static field remembers the last music so that starting a new track
 * stops the old one.
 */
using UnityEngine;

public class SoundObject : MonoBehaviour {
	/// <summary>
	/// This value is shared by every instance. Any one-shot play pushes it to now plus the delay,
	/// for example 1.000 + 0.01 = 1.010. A delayed request at 1.005 is then skipped.
	/// </summary>
	public static float limitPlayedTime;
	public static float limitPlayedTimeDelay = 0.01f;

	public AudioSource audioSource;
	public AudioClip audioClip;

	public static SoundObject lastBGM;

	void Awake(){
		audioSource = GetComponentInChildren<AudioSource>();
		audioClip = audioSource.clip;
	}


	public void PlaySound(){		PlaySound(false);	}

	public void PlaySound(bool useTimeDelay_p) {

		if(Options.GetInstance().GetSoundVol() > 0){
			if(!useTimeDelay_p || limitPlayedTime <= Time.time){
				audioSource.loop = false;
				audioSource.PlayOneShot(audioClip);
				limitPlayedTime = Time.time+limitPlayedTimeDelay;
			}
		}
	}


	public void PlayBGM(){
		if(lastBGM != null){
			lastBGM.Stop();
		}
		if(Options.GetInstance().GetBGMVol() > 0){
			audioSource.Stop();
			audioSource.loop = true;
			audioSource.Play();
		}
		// The new track is recorded even when music volume is 0, so the next PlayBGM call will
		// still stop it.
		lastBGM = this;
	}

	public void Stop(){
		audioSource.Stop();
	}


	public void Pause(){
		audioSource.Pause();
	}

	public void Resume(){
		if(Options.GetInstance().GetBGMVol() > 0){
			audioSource.Play();
		}
	}

}
