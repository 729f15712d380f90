/*
 * Tracks the timed power-ups of a running game (magnet, booster, bridge, bomb, fever, hurdle lock,
 * shield, ghost) as end timestamps on Time.time. It moves each attached particle object to follow
 * the player, or parks it at -1000,-1000 off screen. Start methods set a flag and an end time; the
 * Check and isXAndUpdate methods, polled from outside, compare that end time with Time.time,
 * reposition effects and call the matching Stop method once it has passed. States chain: a booster
 * grants a magnet, fever starts a booster and an all-kill, a booster or bomb ending fires
 * StartAllKill, and losing a shield starts ghost blinking. Particles are driven only when
 * Options.staticPerformanceLevel is 3.
 */
using System;
using UnityEngine;

public class ItemStatusManager : MonoBehaviour {
	/// <summary>
	/// Also passed as the duration of the one-time flash that isBombAndUpdate fires.
	/// </summary>
	const float ALERT_DEFAULT_SEC = 3f;	//시간형 아이템 만료 전 이펙트를 출력할 시점
	
	/// <summary>
	/// Cached by Init and used for every player and pet position read in this class.
	/// </summary>
	Main _main; 
	/// <summary>
	/// Scratch sum of both pets' duration bonuses; each Get*ItemTime method resets it to zero
	/// before adding.
	/// </summary>
	Xfloat _tmpTimeBonus; //툴팁-아이템 지속시간증가 項
	PlayerInfo _pi;
	LevelInfo _li;
	
	/// <summary>
	/// Furthest deadline of any in-game item use; it only moves forward, so overlapping items keep
	/// the latest end.
	/// </summary>
	float itemEndTime;
	/// <summary>
	/// Candidate end time computed by the last SetUsingItemTime call.
	/// </summary>
	float _itemEndTime;
	
	
	private void Start () {
		Init();
	}
	
	/// <summary>
	/// Turns the magnet, booster, bomb, fever and bridge flags off, parks every effect object off
	/// screen and zeroes the ready shield count. The shield, ghost and hurdle-lock flags and all
	/// end timestamps keep their values.
	/// </summary>
	public void Init () {
		_main = Main.GetInstance();
		
		isMagnetOn = false;
		isBoosterOn = false;
		isBombOn = false;
		isFever = false;
		isBridgeOn = false;
		
		// -1000,-1000 is the off-screen spot used throughout this class to hide an effect without
		// deactivating its object.
		effBomb.x = -1000;
		effBomb.y = -1000;
		effBomb.RenderPosition();
		effBooster.x = -1000;
		effBooster.y = -1000;
		effBooster.RenderPosition();
		effBooster_last.x = -1000;
		effBooster_last.y = -1000;
		effBooster_last.RenderPosition();
		effBooster_pet.x = -1000;
		effBooster_pet.y = -1000;
		effBooster_pet.RenderPosition();
		effBooster_pet2.x = -1000;
		effBooster_pet2.y = -1000;
		effBooster_pet2.RenderPosition();
		effMagnet.x = -1000;
		effMagnet.y = -1000;
		effMagnet.RenderPosition();
		effShield.x = -1000;
		effShield.y = -1000;
		effShield.RenderPosition();
		_tmpTimeBonus = 0;
		readyShieldNum = 0;
	}
	
	/// <summary>
	/// The bomb is stopped with false, so it fires no all-kill, but StopBooster still fires one if
	/// a booster was on. readyShieldNum is zeroed before StopShield, so its decrement drops to -1
	/// and the shield turns fully off. Because StopShield calls StartGhostItem after StopGhostItem
	/// has already run, a shield that was on leaves ghost blinking active.
	/// </summary>
	public void StopAllItemEffects () {
		StopGhostItem();
		StopMagnet();
		StopBombItem(false);
		StopBooster();
		StopBridgeItem();
		readyShieldNum = 0;
		if (isShieldOn == true) {
			StopShield();
		}
		StopFeverEffect();
	}
	
	/// <summary>
	/// Inclusive comparison against the furthest recorded deadline, so a short item started during
	/// a longer one does not shorten it.
	/// </summary>
	public bool IsUsingItem () {
		return Time.time <= itemEndTime;
	}
	/// <summary>
	/// Example: at Time.time 10 with itemEndTime 18, sec_p 5 gives 15 and leaves 18, while sec_p 10
	/// gives 20 and raises it to 20.
	/// </summary>
	public void SetUsingItemTime (float sec_p) {
		_itemEndTime = Time.time + sec_p;
		if (itemEndTime < _itemEndTime) {
			itemEndTime = _itemEndTime;
		}
	}
	
	#region .Magnet
	public Xbool isMagnetOn = false;
	/// <summary>
	/// StartMagnetItem only extends this time and never shortens it, so a booster's magnet cannot
	/// cut short a longer magnet.
	/// </summary>
	public float magnetEndTime;
	public float magnetPercent;
	public bool isMagnetEffect = false;
	public FieldObject effMagnet;
	
	/// <summary>
	/// The duration is the playing level's timeMagnet plus each equipped pet's magnetTime, and a
	/// null pet adds nothing. Example: level 8 with pets giving 2 and 1 yields 11 seconds.
	/// </summary>
	private float GetMagnetItemTime () {
		_pi = PlayerInfo.GetInstance();
		_li = PlayerInfo.GetInstance().GetPlayingLevelInfo();

		//{툴팁-아이템 지속시간증가 項
		_tmpTimeBonus = 0;
		if (_pi.petData != null) {
			_tmpTimeBonus += _pi.petData.magnetTime;
		}
		if (_pi.petData2 != null) {
			_tmpTimeBonus += _pi.petData2.magnetTime;
		}
		
		return _li.timeMagnet + _tmpTimeBonus;
	}
	
	public void StartMagnetItem (float per_p, bool isGameItem_p) {
		StartMagnetItem(GetMagnetItemTime(), per_p, isGameItem_p);
	}
	/// <summary>
	/// isGameItem_p decides whether the use counts toward IsUsingItem; booster and fever pass
	/// false. isMagnetOn is set and the sound plays on every call, even when the end time is not
	/// extended.
	/// </summary>
	public void StartMagnetItem (float sec_p, float per_p, bool isGameItem_p) {
		if (isGameItem_p) {
			SetUsingItemTime(sec_p);
		}
		isMagnetEffect = true;
		magnetPercent = per_p;
		isMagnetOn = true;
		// Example: with a magnet running until 30, a call at Time.time 20 with sec_p 5 gives 25,
		// so magnetEndTime stays 30.
		if (magnetEndTime < Time.time + sec_p) {
			magnetEndTime = Time.time + sec_p;
		}
		SoundManager.GetInstance().magnet.PlaySound();
		if (Options.staticPerformanceLevel == 3) {
			effMagnet.particle.Play();
		}
		if (isMagnetEffect == false) {
			effMagnet.x = -1000;
			effMagnet.y = -1000;
			effMagnet.RenderPosition();
			effMagnet.particle.Stop();
		}
	}
	
	/// <summary>
	/// Once the end time has passed this turns the magnet off, which also skips the follow block
	/// below; otherwise it keeps the particle offset (-5,-10) from the player.
	/// </summary>
	public void CheckMagnetItem () {
		if (isMagnetOn == true) {
			if (magnetEndTime < Time.time) {
				StopMagnet();
			}
		}
		if (isMagnetOn == true && isMagnetEffect == true) {
			if (Options.staticPerformanceLevel == 3) {
				effMagnet.x = _main.player.x-5;
				effMagnet.y = _main.player.y-10;
				effMagnet.RenderPosition();
			}
		}
	}
	
	/// <summary>
	/// magnetEndTime is not cleared, so a restart before the old end time keeps whichever end is
	/// later.
	/// </summary>
	public void StopMagnet () {
		isMagnetOn = false;
		if (Options.staticPerformanceLevel == 3) {
			effMagnet.x = -1000;
			effMagnet.y = -1000;
			effMagnet.RenderPosition();
			effMagnet.particle.Stop();
		}
	}
	#endregion
	#region .Booster
	public Xbool isBoosterOn = false;
	public float boosterStartTime;
	public float boosterEndTime;
	public bool isStartBooster;
	/// <summary>
	/// Set by every StartBoosterItem and cleared only by StopBoosterEff one second after
	/// StopBooster, so the trails keep following the player while they fade.
	/// </summary>
	private bool _isBoosterEffFallow = false;
	public FieldObject effBooster;
	public FieldObject effBooster_pet;
	public FieldObject effBooster_pet2;
	public FieldObject effBooster_last;
	
	/// <summary>
	/// The duration is the level's timeBooster plus each equipped pet's boosterTime.
	/// </summary>
	private float GetBoosterItemTime () {
		_pi = PlayerInfo.GetInstance();
		_li = PlayerInfo.GetInstance().GetPlayingLevelInfo();

		//{툴팁-아이템 지속시간증가 項
		_tmpTimeBonus = 0;
		if (_pi.petData != null) {
			_tmpTimeBonus += _pi.petData.boosterTime;
		}
		if (_pi.petData2 != null) {
			_tmpTimeBonus += _pi.petData2.boosterTime;
		}
		
		return _li.timeBooster + _tmpTimeBonus;
	}
	
	public void StartBoosterItem (bool isGameItem_p) {
		StartBoosterItem(GetBoosterItemTime(), isGameItem_p);
	}
	/// <summary>
	/// While a booster is already on, this only re-enables the effect follow and does not extend
	/// the running booster. A fresh start records the start and end times, dashes the player unless
	/// already dashing, shakes the camera and grants a magnet of the same length at
	/// boosterMagnetPercent.
	/// </summary>
	public void StartBoosterItem (float sec_p, bool isGameItem_p) {
		_isBoosterEffFallow = true;
		if (isBoosterOn == false) {
			if (isGameItem_p) {
				SetUsingItemTime(sec_p);
			}
			isBoosterOn = true;
			boosterStartTime = Time.time;
			boosterEndTime = Time.time + sec_p;
			
			Main m = Main.GetInstance();
			if (m.player.isDash == false) {
				m.player.Dash();
				EffectManager.GetInstance().PauseSnow();
			}
			CameraManager.GetInstance().StartEarthquake();
			StartMagnetItem(sec_p, PlayerInfo.GetInstance().boosterMagnetPercent, false);
			RefreshDarkEffect();
			// A last boost uses its own particle and animates UI slot 2. Otherwise the normal
			// trail plays, plus one trail for each ready pet, and a relaying player gets the
			// removal animation on UI slot 3.
			if (_main.player.isLastBoosting == true) {
				UIManager.GetInstance().usingItems[2].animation.Play("icon_using");
				if (Options.staticPerformanceLevel == 3) {
					effBooster_last.particle.Play();
				}
			}
			else {
				if (Options.staticPerformanceLevel == 3) {
					effBooster.particle.Play();
				}
				if (_main.petLand.isReady == true && Options.staticPerformanceLevel == 3) {
					effBooster_pet.particle.Play();
				}
				if (_main.petSky.isReady == true && Options.staticPerformanceLevel == 3) {
					effBooster_pet2.particle.Play();
				}
				if (_main.player.isRelaying == true) {
					UIManager.GetInstance().usingItems[3].animation.Play("icon_remove");
				}
			}
		}
	}
	
	/// <summary>
	/// After the expiry check, the trail is placed behind the player, 100 units back without a
	/// vehicle and 30 with one. Its size follows the player as 250 + scaleX*100, so scaleX 1 gives
	/// 350. The return value reflects the state after the expiry check.
	/// </summary>
	public bool isBoosterAndUpdate () {
		if (isBoosterOn && boosterEndTime < Time.time) {
			StopBooster();
		}
		if (_isBoosterEffFallow == true) {
			if (Options.staticPerformanceLevel == 3) {
				if (_main.player.isLastBoosting == true) {
					effBooster_last.x = _main.player.x-100;
					effBooster_last.y = _main.player.y;
					effBooster_last.RenderPosition();
				}
				else {
					if (PlayerInfo.GetInstance().vehicle == string.Empty) {
						effBooster.x = _main.player.x-100;
					}
					else {
						effBooster.x = _main.player.x-30;
					}
					effBooster.y = _main.player.y;
					effBooster.RenderPosition();
					effBooster.particle.startSize = 250 + _main.player.scaleX*100;
					if (_main.petLand.isReady == true) {
						effBooster_pet.x = _main.petLand.x-37;
						effBooster_pet.y = _main.petLand.y-50;
						effBooster_pet.RenderPosition();
					}
					if (_main.petSky.isReady == true) {
						effBooster_pet2.x = _main.petSky.x-40;
						effBooster_pet2.y = _main.petSky.y-50;
						effBooster_pet2.RenderPosition();
					}
				}
			}
		}
		
		return isBoosterOn;
	}
	
	/// 호출주체 : ItemStatusManager.isBoosterAndUpdate
	public void StopBooster () {
		if (isBoosterOn == true) {
			StartAllKill();
			if (isFever == false) {
				EffectManager.GetInstance().ResumeSnow();
			}
			isBoosterOn = false;
			RefreshDarkEffect();
			isStartBooster = false;
			
			if (Options.staticPerformanceLevel == 3) {
				effBooster.particle.Stop();
				effBooster_last.particle.Stop();
				effBooster_pet.particle.Stop();
				effBooster_pet2.particle.Stop();
				Invoke("StopBoosterEff", 1f);
			}

			//remove this using item effect
			UIManager.GetInstance().StartRemoveUsingItems(shieldCheckArr);
		}
	}
	
	/// <summary>
	/// Pet trails are hidden only if that pet is ready when this runs.
	/// </summary>
	private void StopBoosterEff () {
		_isBoosterEffFallow = false;
		
			effBooster.x = -1000;
			effBooster.y = -1000;
			effBooster.RenderPosition();
			effBooster_last.x = -1000;
			effBooster_last.y = -1000;
			effBooster_last.RenderPosition();
			if (_main.petLand.isReady == true) {
				effBooster_pet.x = -1000;
				effBooster_pet.y = -1000;
				effBooster_pet.RenderPosition();
			}
			if (_main.petSky.isReady == true) {
				effBooster_pet2.x = -1000;
				effBooster_pet2.y = -1000;
				effBooster_pet2.RenderPosition();
			}
	}
	
	/// <summary>
	/// Negative once the booster has expired.
	/// </summary>
	public float GetBoosterLeftTime () {
		return (boosterEndTime-Time.time);
	}
	
	/// <summary>
	/// Measured from the latest fresh start, because calls made while a booster is on do not reset
	/// boosterStartTime.
	/// </summary>
	public float GetBoosterElapsedTime () {
		return (Time.time-boosterStartTime);
	}
	#endregion
	
	#region. Bridge
	public Xbool isBridgeOn = false;
	public float bridgeEndTime;
	
	/// <summary>
	/// The duration is the level's timeBridge plus each equipped pet's bridgeTime.
	/// </summary>
	private float GetBridgeItemTime () {
		_pi = PlayerInfo.GetInstance();
		_li = PlayerInfo.GetInstance().GetPlayingLevelInfo();

		//{툴팁-아이템 지속시간증가 項
		_tmpTimeBonus = 0;
		if (_pi.petData != null) {
			_tmpTimeBonus += _pi.petData.bridgeTime;
		}
		if (_pi.petData2 != null) {
			_tmpTimeBonus += _pi.petData2.bridgeTime;
		}
		
		return _li.timeBridge + _tmpTimeBonus;
	}
	
	public void StartBridgeItem (bool isGameItem_p) {
		StartBridgeItem(GetBridgeItemTime(), isGameItem_p);
	}
	/// <summary>
	/// Unlike the booster and magnet, every call restarts the end time from now, so a shorter call
	/// can shorten a running bridge.
	/// </summary>
	public void StartBridgeItem (float sec_p, bool isGameItem_p) {
		if (isGameItem_p) {
			SetUsingItemTime(sec_p);
		}
		isBridgeOn = true;
		bridgeEndTime = Time.time + sec_p;
		
		SoundManager.GetInstance().bridge.PlaySound();
	}
	
	/// <summary>
	/// Does not check isBridgeOn, so after expiry StopBridgeItem runs on every poll; it only clears
	/// the flag.
	/// </summary>
	public void CheckBrigde () {
		if (bridgeEndTime < Time.time) {
			StopBridgeItem();
		}
	}
	public void StopBridgeItem () {
		isBridgeOn = false;
	}
	
	public float GetBridgeLeftSec () {
		return (bridgeEndTime-Time.time);
	}
	#endregion
	#region. Bomb
	public Xbool isBombOn = false;
	public float bombEndTime;
	/// <summary>
	/// Makes the pre-expiry flash fire once per bomb; StartBombItem clears it.
	/// </summary>
	private bool _wasAlertBomb = false;
	public FieldObject effBomb;

	/// <summary>
	/// The duration is the level's timeBig plus each equipped pet's bombTime.
	/// </summary>
	private float GetBombItemTime () {
		_pi = PlayerInfo.GetInstance();
		_li = PlayerInfo.GetInstance().GetPlayingLevelInfo();
		
		//{툴팁-아이템 지속시간증가 項
		_tmpTimeBonus = 0;
		if (_pi.petData != null) {
			_tmpTimeBonus += _pi.petData.bombTime;
		}
		if (_pi.petData2 != null) {
			_tmpTimeBonus += _pi.petData2.bombTime;
		}
		
		return _li.timeBig + _tmpTimeBonus;
	}
	
	public void StartBombItem (bool isGameItem_p) {
		StartBombItem(GetBombItemTime(), isGameItem_p);
	}
	/// <summary>
	/// Every call restarts the end time from now, makes the player big and resets the alert.
	/// </summary>
	public void StartBombItem (float sec_p, bool isGameItem_p) {
		if (isGameItem_p) {
			SetUsingItemTime(sec_p);
		}
		isBombOn = true;
		_wasAlertBomb = false;
		bombEndTime = Time.time + sec_p;
		
		Main m = Main.GetInstance();
		m.player.goBig();
		SoundManager.GetInstance().bomb.PlaySound();
		if (Options.staticPerformanceLevel == 3) {
			effBomb.particle.Play();
		}
	}
	
	/// <summary>
	/// Example: a 10-second bomb started at 100 ends at 110, and just after 107 the 3-second flash
	/// fires once. After expiry StopBombItem runs on every poll, but its all-kill fires only while
	/// isBombOn was still true, so it fires once.
	/// </summary>
	public bool isBombAndUpdate () {
		if (bombEndTime < Time.time) {
			StopBombItem();
		}
		if (isBombOn == true) {
			if (bombEndTime-ALERT_DEFAULT_SEC < Time.time && _wasAlertBomb == false) {
				_wasAlertBomb = true;
				EffectManager.GetInstance().StartEffect("type_flash", Main.GetInstance().player, ALERT_DEFAULT_SEC);
			}
			if (Options.staticPerformanceLevel == 3) {
				// Offset from the player is (+5,+20) without a vehicle and (-15,+115) with one.
				effBomb.x = _main.player.x + 5;
				if (_main.player.vehicle == string.Empty) {
					effBomb.x = _main.player.x + 5;
					effBomb.y = _main.player.y + 20;
				}
				else {
					effBomb.x = _main.player.x - 15;
					effBomb.y = _main.player.y + 115;
				}
				effBomb.RenderPosition();
			}
		}
		return isBombOn;
	}
	
	/// 호출주체 : ItemStatusManager.isBombAndUpdate
	public void StopBombItem () {
		StopBombItem(true);
	}
	/// <summary>
	/// The all-kill is skipped when isAllkill_p is false, during tutorial status, or when no bomb
	/// was on. The flag is cleared and the effect hidden in every case.
	/// </summary>
	public void StopBombItem (bool isAllkill_p) {
		if (isBombOn == true && isAllkill_p) {
			if (_main.playStatus != Main.STATUS_TUTORIAL) {
				StartAllKill();
}
}
		isBombOn = false;
		if (Options.staticPerformanceLevel == 3) {
			effBomb.x = -1000;
			effBomb.y = -1000;
			effBomb.RenderPosition();
			effBomb.particle.Stop();
		}
	}
	
	/// 호출주체 : ItemStatusManager.StopBombItem && ItemStatusManager.StopBooster
	public void StartAllKill () {
		SoundManager.GetInstance().allkill.PlaySound();
		
		Main m = Main.GetInstance();
		m.isAllKilling = true;
		m.allKillEffect.gameObject.SetActiveRecursively(true);
		m.allKillEffect.x = m.player.x;
		m.allKillEffect.y = m.player.y;
		m.allKillEffect.RenderPosition();
		m.allKillEffect.particle.Play();
}
	#endregion
	#region .Fever
	public Xbool isFever = false;
	public UnityEngine.ParticleSystem[] effFevers;
	/// <summary>
	/// Map index returned by InsertFeverMap; fever ends once Main.mapStartIndex moves past it.
	/// </summary>
	private int feverEndIndex = 0;
	/// <summary>
	/// One random roll of 0-99 shared by both pets' fever magnet checks.
	/// </summary>
	private int feverMagnetPercent = 0;
	
	/// <summary>
	/// Logs only a run's first fever (feverN still 0), then counts it. It fires an all-kill,
	/// inserts the fever map and darkens the background. It then starts a 0.5-second booster not
	/// counted as item use, which dashes and grants a matching magnet.
	/// </summary>
	public void StartFever () {
		if (GameData.feverN <= 0) {
			PlayerInfo.GetInstance().WriteLog("FEVER", (int)GameData.distance);
		}
		GameData.feverN++;
		isFever = true;
		
		StartAllKill();
		
		feverEndIndex = Main.GetInstance().InsertFeverMap();
		RefreshDarkEffect();
		if (Options.staticPerformanceLevel == 3) {
		Main.GetInstance().player.AfterimageOn();
		}
		
		StartBoosterItem(0.5f, false);
		
		SoundManager.GetInstance().feverStart.PlaySound();
		
		if (Options.staticPerformanceLevel < 3) {
			Options.GetInstance().SetPerformanceLevel(1);
		}
		
		if (Options.staticPerformanceLevel == 3) {
			// Falls back to the first fever particle when the stage number is beyond the array.
			if (_main.GetStageNum() < effFevers.Length) {
				effFevers[_main.GetStageNum()].Play();
			}
			else {
				effFevers[0].Play();
			}
			EffectManager.GetInstance().PauseSnow();
		}
		
		// Invoke counts scaled time, so 0.5 seconds at timeScale 0.5 keeps half speed for about
		// one real second.
		Time.timeScale = 0.5f;
		UIManager.GetInstance().effFeverTime.Play();
		Invoke("RestoreTime", 0.5f);
		
		_pi = PlayerInfo.GetInstance();
		// Integer Random.Range excludes the maximum, so a pet with feverMagnetPercent 30 wins on
		// rolls 0-29, a 30% chance. Each winning pet starts a 12-second magnet at strength 100.
		feverMagnetPercent = UnityEngine.Random.Range(0, 100);
		if (_pi != null && _pi.pet != string.Empty && _pi.petData.feverMagnetPercent > feverMagnetPercent) {
			StartMagnetItem(12, 100, false);
			if (_pi.petData.isSky == true) {
				_main.petSky.PlayParticleTail(4);
			}
		}
		if (_pi != null && _pi.pet2 != string.Empty && _pi.petData2.feverMagnetPercent > feverMagnetPercent) {
			StartMagnetItem(12, 100, false);
			if (_pi.petData2.isSky == true) {
				_main.petSky.PlayParticleTail(4);
			}
		}
	}
	private void RestoreTime () {
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// During fever, this ends it once the map has scrolled past the inserted fever section.
	/// Otherwise, while no booster is on, a gauge of 1000 or more is emptied and fever starts; for
	/// example 1003 goes to 0.
	/// </summary>
	public void CheckFever () {
		if (isFever == true) {
			if (Main.GetInstance().mapStartIndex > feverEndIndex) {
				EndFever();
			}
		}
		else {
			if (isBoosterOn == false) {
				float fever_l = Main.GetInstance().fever;
				if (fever_l >= 1000) {
					Main.GetInstance().fever = 0;
					UIManager.GetInstance().UpdateFeverGauge();
					StartFever();
				}
			}
		}
	}
	
	/// 호출주체 : ItemStatusManager.CheckFever
	private void EndFever () {
		if (Options.staticPerformanceLevel == 3) {
			StopFeverEffect();
			EffectManager.GetInstance().ResumeSnow();
		}
		
		isFever = false;
		StartAllKill();
		RefreshDarkEffect();
		StartHurdleLock(4);
		if (Options.staticPerformanceLevel == 3) {
		Main.GetInstance().player.AfterimageOff();
		}
	}
	
	private void StopFeverEffect () {
		for (int i=0; i<effFevers.Length; i++) {
			effFevers[i].Stop();
		}
	}
	#endregion
	#region .Hurdle Lock
	public Xbool isHurdleLockOn = false;
	private float _hurdleLockEndTime;
	
	/// <summary>
	/// A new call replaces the end time instead of extending it.
	/// </summary>
	public void StartHurdleLock (float time_p) {
		isHurdleLockOn = true;
		_hurdleLockEndTime = Time.time + time_p;
	}
	
	public void CheckHurdleLock () {
		if (isHurdleLockOn == true && Time.time > _hurdleLockEndTime) {
			isHurdleLockOn = false;
		}
	}
	#endregion
	#region .Shield
	/// <summary>
	/// Stacked shield count; each StopShield consumes one, and index readyShieldNum-1 selects which
	/// shield particle plays.
	/// </summary>
	public Xint readyShieldNum = 0;
	
	public Xbool isShieldOn = false;
	public float shieldEndTime;
	public FieldObject effShield;
	public UnityEngine.ParticleSystem[] eff_shields;
	
	public void StartShieldItem () {
		// 100000000 seconds means the shield in practice ends only through StopShield.
		StartShieldItem(100000000);
	}
	/// <summary>
	/// Leaves readyShieldNum unchanged; with a count of 0, RefreshShieldEffect stops every shield
	/// particle.
	/// </summary>
	public void StartShieldItem (float sec_p) {
		isShieldOn = true;
		shieldEndTime = Time.time + sec_p;
		
		RefreshShieldEffect();
	}
	
	private bool[] shieldCheckArr = new bool[4];
	/// <summary>
	/// Without a vehicle the effect sits at (-5,-10) with size 200, and with one at (-25,-3) with
	/// size 250. It moves off screen while the player is big. Sizes are written only when they
	/// differ.
	/// </summary>
	public bool isShieldAndUpdate () {
		if (isShieldOn == true && shieldEndTime < Time.time) {
			StopShield();
		}
		if (isShieldOn == true) {
			if (_main.player.vehicle == string.Empty) {
				if (_main.player.isBig == false) {
		effShield.x = _main.player.x-5;
		effShield.y = _main.player.y-10;
				if (effShield.particle.startSize != 200) {
					effShield.particle.startSize = 200;
					for (_tmpShieldIndex=0; _tmpShieldIndex<eff_shields.Length; _tmpShieldIndex++) {
						eff_shields[_tmpShieldIndex].startSize = 200;
					}
				}
			}
			else if (_main.player.isBig == true) {
				effShield.x = -1000;
				effShield.y = -1000;
			}
			}
			else {
				if (_main.player.isBig == false) {
					effShield.x = _main.player.x-25;
					effShield.y = _main.player.y-3;
				if (effShield.particle.startSize != 250) {
					effShield.particle.startSize = 250;
					for (_tmpShieldIndex=0; _tmpShieldIndex<eff_shields.Length; _tmpShieldIndex++) {
						eff_shields[_tmpShieldIndex].startSize = 250;
					}
				}
			}
			else if (_main.player.isBig == true) {
				effShield.x = -1000;
				effShield.y = -1000;
			}
			}
			effShield.RenderPosition();
		}
		return isShieldOn;
	}
	
	private int _tmpShieldIndex;
	/// <summary>
	/// Consumes one shield. When none remain, it clears readyItems[1], plays the break particle and
	/// hides the effect after a second; otherwise it shows the next lower shield, so 2 becomes 1
	/// and index 0 plays. The player always gets 3 seconds of ghost blinking.
	/// </summary>
	public void StopShield () {
		PlayerInfo.GetInstance().WriteLog("ITEM_SHIELD", (int)GameData.distance);
		
		readyShieldNum--;
		if (readyShieldNum <= 0) {
			isShieldOn = false;
			PlayerInfo.GetInstance().readyItems[1] = 0;
			
			effShield.particle.Stop();
			effShield.particle2.Play();
			Invoke("RemoveShieldFromScreen", 1f);
			
			UIManager.GetInstance().StartRemoveUsingItems();
		}
		else {
			RefreshShieldEffect();
		}
		
		StartGhostItem();
	}
	
	private void RemoveShieldFromScreen () {
		effShield.x = -1000;
		effShield.y = -1000;
		effShield.RenderPosition();
	}
	
	/// <summary>
	/// Only index readyShieldNum-1 plays; for example 3 shields play index 2, and a count outside
	/// the array stops them all.
	/// </summary>
	private void RefreshShieldEffect () {
		for (_tmpShieldIndex=0; _tmpShieldIndex<eff_shields.Length; _tmpShieldIndex++) {
			if (readyShieldNum-1 == _tmpShieldIndex) {
				eff_shields[_tmpShieldIndex].Play();
			}
			else {
				eff_shields[_tmpShieldIndex].Stop();
			}
		}
	}
	#endregion
	#region .Ghost
	public Xbool isGhostOn = false;
	public float ghostEndTime;
	
	public void StartGhostItem () {
		StartGhostItem(3);
	}
	/// <summary>
	/// Alpha resets to 1 and the next change time is set to now, so the first blink happens on the
	/// next check.
	/// </summary>
	public void StartGhostItem (float sec_p) {
		isGhostOn = true;
		ghostEndTime = Time.time + sec_p;
		_ghostLastAlpha = 1;
		_ghostNextChangedTime = Time.time;
	}
	
	private float _ghostNextChangedTime;
	private float _ghostLastAlpha;
	/// <summary>
	/// Every 0.05 seconds the alpha alternates between 0.7 and 0.3. The first change goes from 1 to
	/// 0.7, because only exactly 0.7 flips to 0.3.
	/// </summary>
	public void CheckGhostItem () {
		if (isGhostOn == true) {
			if (ghostEndTime < Time.time) {
				StopGhostItem();
			}
			else if (_ghostNextChangedTime < Time.time) {
				_ghostNextChangedTime = Time.time + 0.05f;
				if (_ghostLastAlpha == 0.7f) {
					_ghostLastAlpha = 0.3f;
				}
				else {
					_ghostLastAlpha = 0.7f;
				}
				SetGhostColor(_ghostLastAlpha);
			}
		}
	}
	
	public void StopGhostItem () {
		isGhostOn = false;
		SetGhostColor(1f);
	}
	
	/// <summary>
	/// Inactive decos keep their old alpha.
	/// </summary>
	private void SetGhostColor (float col_p) {
		_main.player.colorA = col_p;
		_main.player.RenderColor();
		if (_main.player.deco0.gameObject.active == true) {
			_main.player.deco0.colorA = col_p;
			_main.player.deco0.RenderColor();
		}
		if (_main.player.vehicle != string.Empty) {
			_main.player.vehicleObject.colorA = col_p;
			_main.player.vehicleObject.RenderColor();
			for (var i=0; i<_main.player.vehicleObject.decos.Length; i++) {
				if (_main.player.vehicleObject.decos[i].gameObject.active == true) {
					_main.player.vehicleObject.decos[i].colorA = col_p;
					_main.player.vehicleObject.decos[i].RenderColor();
				}
			}
		}
	}
	#endregion
	
	#region .Is Use New Object
	/// <summary>
	/// Background object 0 is tinted to 0.3 during fever and to full brightness otherwise; it is
	/// called after each fever or booster change so the tint follows isFever.
	/// </summary>
	private void RefreshDarkEffect () {
		if (isFever == true) {
			Main.GetInstance().bgObjects[0].colorR = 0.3f;
			Main.GetInstance().bgObjects[0].colorG = 0.3f;
			Main.GetInstance().bgObjects[0].colorB = 0.3f;
			Main.GetInstance().bgObjects[0].RenderColor();
		}
		else {
			Main.GetInstance().bgObjects[0].colorR = 1f;
			Main.GetInstance().bgObjects[0].colorG = 1f;
			Main.GetInstance().bgObjects[0].colorB = 1f;
			Main.GetInstance().bgObjects[0].RenderColor();
		}
	}
	#endregion
}
