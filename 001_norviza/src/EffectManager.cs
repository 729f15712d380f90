/*
 * Runs timed tint effects on field objects and a front and back pair of particle snow emitters,
 * all advanced by Update only while Main reports play status. Effects are held as entries in three
 * lists kept in step: StartEffect adds or extends an entry, UpdateEffect blinks its target, and
 * EndEffect removes it. Snow settings change only at performance level 3. At that level
 * InitSnowRenderer picks a material per stage, RefreshSnowEmitterSpeed stages a velocity that
 * UpdateEmitter applies on the next play frame, and CreateBigSnowWave enlarges the front snow for
 * 60 play frames.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : MonoBehaviour {

	static EffectManager instance = null;
	
	/// <summary>
	/// The three lists are parallel: index i in each describes the same effect, so every add and
	/// remove must touch all three.
	/// </summary>
	ArrayList _targets;
	ArrayList _effectTypes;
	ArrayList _endTimes;
	
	public ParticleEmitter snowEmitter;
	public ParticleEmitter snowEmitter_back;
	public ParticleRenderer snowRenderer;
	public ParticleRenderer snowRenderer_back;
	public Material[] snowMats;
	
	Vector3 _newWorldVelocity;
	Vector3 _newWorldVelocity_back;
	bool _isNewSpeed = false;
	float _lastSpeed = 0.0f;
	int _bigSnowCount = 0;

	public static EffectManager GetInstance () {
		return instance;
	}
	
	public const string TYPE_FLASH = "type_flash";
	
	void Awake() {
		instance = this;
		
		_targets = new ArrayList();
		_effectTypes = new ArrayList();
		_endTimes = new ArrayList();
	}
	
	/// <summary>
	/// Counts the entries once and then removes the front slot of each list that many times,
	/// leaving all three empty.
	/// </summary>
	public void EndAllEffects() {
		int len_l = _targets.Count;
		while (len_l > 0) {
			_targets.RemoveAt(0);
			_effectTypes.RemoveAt(0);
			_endTimes.RemoveAt(0);
			--len_l;
		}
	}
	
	void Update() {
		if (Main.GetInstance().playStatus == Main.STATUS_PLAY) {
			if (_targets.Count > 0) {
				
				// Walks backwards so that EndEffect removing entry i during the loop does not
				// shift the entries still to be visited.
				for (int i=_targets.Count-1; i>=0; i--) {
					UpdateEffect(i);
				}

			}
			
			if (!snowEmitter.gameObject.active) {
				snowEmitter.gameObject.SetActiveRecursively(true);
				snowEmitter_back.gameObject.SetActiveRecursively(true);
			}
			
			UpdateEmitter();
			UpdateZeroSound();
		} else {
			snowEmitter.gameObject.SetActiveRecursively(false);
			snowEmitter_back.gameObject.SetActiveRecursively(false);
		}
	}
	
	void UpdateEffect(int index_p) {
		FieldObject target_l = (FieldObject)_targets[index_p];
		
		string effectType_l = (string)_effectTypes[index_p];
		float endTime_l = (float)_endTimes[index_p];
		float lastTime_l = endTime_l - Time.time;
		
		// Remaining time in hundredths of a second, used as a blink clock; for example 1.23 s left
		// gives 123, and 123 % 8 = 3, so the target is tinted red.
		int tmpLastTime_l = (int)(lastTime_l*100);
		
		switch (effectType_l) {
			case TYPE_FLASH:
				if ( lastTime_l < 0.0f) {
					target_l.ResetColor();
					EndEffect(index_p);
				} else if (lastTime_l< 1.5f) {


					
					// In the last 1.5 s the tint is on for 4 of every 8 hundredths, a fast blink;
					// earlier it is on for 6 of every 30, a slower one.
					if (tmpLastTime_l%8 < 4) {
						target_l.colorR = 1f;
						target_l.colorG = 0.3f;
						target_l.colorB = 0.3f;
						target_l.colorA = 1.0f;
						target_l.RenderColor();
					} else {
						target_l.ResetColor();
				
					}
					
				} else {
										
					if (tmpLastTime_l%30 < 6) {
						target_l.colorR = 1f;
						target_l.colorG = 0.3f;
						target_l.colorB = 0.3f;
						target_l.colorA = 1.0f;
						target_l.RenderColor();
					} else {
						target_l.ResetColor();
					}
				}

				break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// A second call for the same target and type only resets its end time to now plus the new
	/// duration, so calling with 2 s and then 1 s leaves 1 s, not 3.
	/// </summary>
	public void StartEffect(string type_p, FieldObject target_p, float durationSec_p) {
		
		int index_l = -1;

		for ( int i=0; i<_targets.Count; i++ ) {
			
			if ( (FieldObject)_targets[i] == target_p && type_p == ((string)_effectTypes[i])) {
				index_l = i;
				break;
			}
		}
		
		if (index_l == -1) {
			_effectTypes.Add(type_p);
			_targets.Add(target_p);
			_endTimes.Add(Time.time + durationSec_p);
		} else {
			_endTimes[index_l] = Time.time + durationSec_p;
		}
		
	}
	
	void EndEffect(int index_p) {
		_targets.RemoveAt(index_p);
		_effectTypes.RemoveAt(index_p);
		_endTimes.RemoveAt(index_p);
	}
	
	public void InitSnowRenderer() {
		if (Options.staticPerformanceLevel==3) {
			// Stage 1 uses material 1 with one animation tile; stages 0 and 2 use 11 tiles, and
			// any other stage number falls back to material 0.
			switch (Main.GetInstance().GetStageNum()) {
				case 0:
					snowRenderer.material = snowMats[0];
					snowRenderer.uvAnimationXTile = 11;
					
					snowRenderer_back.material = snowMats[0];
					snowRenderer_back.uvAnimationXTile = 11;
					break;
				case 1:
					snowRenderer.material = snowMats[1];
					snowRenderer.uvAnimationXTile = 1;
					
					snowRenderer_back.material = snowMats[1];
					snowRenderer_back.uvAnimationXTile = 1;
					break;
				case 2:
					snowRenderer.material = snowMats[2];
					snowRenderer.uvAnimationXTile = 11;
					
					snowRenderer_back.material = snowMats[2];
					snowRenderer_back.uvAnimationXTile = 11;
					break;
				default:
					snowRenderer.material = snowMats[0];
					snowRenderer.uvAnimationXTile = 11;
					
					snowRenderer_back.material = snowMats[0];
					snowRenderer_back.uvAnimationXTile = 11;
					break;
			}
			ResumeSnow();
		} else {
			// At any performance level other than 3 the snow is stopped and its live particles
			// cleared.
			PauseSnow();
			RemoveAllSnow();
		}
	}
	
	void UpdateEmitter() {
		
		if (Options.staticPerformanceLevel==3) {
			if (_isNewSpeed) {
				snowEmitter.worldVelocity = _newWorldVelocity;
				snowEmitter_back.worldVelocity = _newWorldVelocity_back;
				_isNewSpeed = false;
			}
			
			// Counts down once per play frame; on reaching zero the front emitter goes back to the
			// smaller, sparser settings set here.
			if (_bigSnowCount > 0) {
				_bigSnowCount--;
				if (_bigSnowCount == 0) {
					snowEmitter.minSize = 50;
					snowEmitter.maxSize = 70;
					snowEmitter.minEmission = 1;
					snowEmitter.maxEmission = 2;
				}
			}
			
		}
		
	}
	
	public void RemoveAllSnow() {
		snowEmitter.ClearParticles();
		snowEmitter_back.ClearParticles();
	}
	
	/// <summary>
	/// Zero energy gives new particles no lifetime, which stops visible emission; RemoveAllSnow is
	/// what clears particles already alive.
	/// </summary>
	public void PauseSnow() {
		snowEmitter.minEnergy = 0;
		snowEmitter.maxEnergy = 0;

		snowEmitter_back.minEnergy = 0;
		snowEmitter_back.maxEnergy = 0;
	}
	
	public void ResumeSnow() {
		if (Options.staticPerformanceLevel==3) {
			snowEmitter.minEnergy = 4;
			snowEmitter.maxEnergy = 4;
			
			snowEmitter_back.minEnergy = 4;
			snowEmitter_back.maxEnergy = 8;
		}
	}
	
	public void RefreshSnowEmitterSpeed() {
		if (Options.staticPerformanceLevel==3) {
			// Recomputes only when the player speed has changed; speed 730 gives a front velocity
			// of (-876, -200, 0) and a back one of (-584, 40, 0).
			if (_lastSpeed != Main.GetInstance().player.speed) {
				_lastSpeed = Main.GetInstance().player.speed;
				_isNewSpeed = true;
				_newWorldVelocity = new Vector3(-Main.GetInstance().player.speed*1.2f, -200.0f, 0);
				_newWorldVelocity_back = new Vector3(-Main.GetInstance().player.speed*0.8f, 40.0f, 0);
			}
		}
	}
	
	public void CreateBigSnowWave() {
		// Sixty play frames of bigger, denser flakes on the front emitter only.
		_bigSnowCount = 60;
		
		snowEmitter.minSize = 100;
		snowEmitter.maxSize = 300;
		
		snowEmitter.minEmission = 20;
		snowEmitter.maxEmission = 20;
	}
	
	void UpdateZeroSound() {
		if (Main.GetInstance().itemStatusManager.isFever == true) {
			// During fever each play frame moves the volume 80% of the way toward 0.2, so 1.0
			// becomes 0.36, then 0.232; outside fever it jumps straight back to 1.0.
			if (SoundManager.GetInstance().bgm_play.audioSource.volume > 0.2f) {
				SoundManager.GetInstance().bgm_play.audioSource.volume += (0.2f - SoundManager.GetInstance().bgm_play.audioSource.volume)*0.8f;
			}
		} else {
			if (SoundManager.GetInstance().bgm_play.audioSource.volume < 1.0f) {
				SoundManager.GetInstance().bgm_play.audioSource.volume = 1.0f;
			}
		}
	}

}
