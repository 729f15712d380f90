/*
 * Controls the runner character for one run. Init loads per-run state from main.startedGameData.
 * Input methods such as Jump, Press, FastFall, Dash, StartDescent and StartDashAttack set flags
 * and the vertical speed dy, and Land clears the air state. UpdateMotion scales its steps by frame
 * time and applies descent, the dash glide, growing and shrinking, spin and dust effects, then
 * keeps the vehicle and decoration sprites aligned with the player. While riding, Play sends each
 * clip to the vehicle and its parts and keeps the rider on "boarding". Die starts a chain of
 * Invoke-delayed methods that either revives the player or ends in main.GameOver.
 */
using UnityEngine;
using System;

/// <summary>
/// Playerクラス.
/// </summary>
public class Player : FieldObject
{
	/// <summary>X-Position.</summary>
	public const int BASE_X_PLAYING = 125;
	/// <summary>BodyTypeList-Base.</summary>
	public const int BODY_TYPE_BASE = 0;
	/// <summary>BodyTypeList-Item.</summary>
	public const int BODY_TYPE_ITEM = 1;
	/// <summary>BodyTypeList-Land.</summary>
	public const int BODY_TYPE_LAND = 2;
	
	/// <summary>
	/// Copied from startedGameData in Init and set false by GetdownVehicle.
	/// </summary>
	public Xbool isDescentable = false;
	public Xbool isRevivable = false;
	public Xbool isDashAttackable = false;
	public Xbool isDashAttack = false;
	public FieldObject effobj_dashattack;
	public ParticleSystem eff_dashattack;
	/// <summary>
	/// Filled in Init as a parallel pair with listFireRates, so the same index pairs a fire type
	/// name with its rate.
	/// </summary>
	public string[] listFireTypes;
	public float[] listFireRates;
	public string nowCharType;
	/// <summary>
	/// GetdownVehicle lowers this to 2 when the player dismounts.
	/// </summary>
	public Xint jumpCountMax;
	/// <summary>
	/// Jump increments this before comparing it to jumpCountMax, and Land resets it to 0.
	/// StartDescent and StartDashAttack need it to equal jumpCountMax, that is, every allowed jump
	/// has been used.
	/// </summary>
	public Xint jumpCount;
	public float baseSpeed;
	/// <summary>
	/// UpdateMotion uses this to move the dead player and the air-jump effect. Dust needs it above
	/// 500, RefreshRunFPS maps it to animation speed, and FastFall sets it to 30.
	/// </summary>
	public float speed;
	public float speedLast;
	public bool isChangeSpeed;
	public FieldObject deco0;
	public Vehicle vehicleObject;

	/// <summary>
	/// Holds the value in the form MathDatas.ParseToMulti produces, so read and write it only
	/// through _descentCount.
	/// </summary>
	int __descentCount;
	float _descentEndTime;

	/// <summary>
	/// StartDescent increments this and only starts when it is 0, which allows one descent per
	/// airtime. Land and Press reset it.
	/// </summary>
	int _descentCount {
		get {
			return MathDatas.ParseToNumber (__descentCount);
		}
		set {
			__descentCount = MathDatas.ParseToMulti (value);
		}
	}
	/// <summary>
	/// Stored as the int _isJump through MathDatas conversions rather than as a plain bool.
	/// </summary>
	public bool isJump {
		get{ return MathDatas.IsBool(_isJump); }
		set{ _isJump = MathDatas.ConvertBoolToInt (value); }
	}
	public bool isDash {
		get{ return MathDatas.IsBool(_isDash); }
		set{ _isDash = MathDatas.ConvertBoolToInt (value); }
	}

	/// <summary>
	/// Allows one dash attack per airtime, because StartDashAttack needs 0 and increments it and
	/// only Land resets it.
	/// </summary>
	public int _dashAttackCount = 0;
	/// <summary>
	/// StartDashAttack sets this to 10 s ahead. Land sets it to 0.3 s ahead, so an attack still
	/// running at touchdown ends shortly after through UpdateMotion.
	/// </summary>
	public float dashAttackEndTime;
	public Xbool isFastFall = false;
	public Xbool isDied = false;
	public Xbool isBig = false;
	public bool isStartBoosting = false;
	public bool isLastBoosting = false;
	public bool isRelaying = false;
	public bool isRubyRelay = false;
	public Xbool isDescent = false;

	public FieldObject effAirJump;
	/// <summary>
	/// Points at one of the five 12-entry tables below. UpdateVehicleMarginPos indexes it by the
	/// vehicle's run frame and uses x and y as marginX and marginY and z as rotation.
	/// </summary>
	Vector3[] marginRunPositions;
	/// <summary>RunningPosition-Fenrir.</summary>
	Vector3[] fenrirRunPositions = new Vector3[]{
		new Vector3(-10f, 0f, 3f),new Vector3(-10f, -3f, 5f),new Vector3(-10f, -4f, 7f),new Vector3(-10f, -6f, 9f),
		new Vector3(-10f, -5f, 8f),new Vector3(-10f, -4f, 4f),new Vector3(-10f, -2f, 0f),new Vector3(-10f, -1f, -2f),
		new Vector3(-10f, -1f, -4f),new Vector3(-10f, 0f, -7f),new Vector3(-10f, 1f, -5f),new Vector3(-10f, 2f, -3f)
	};
	/// <summary>RunningPosition-Griffin.</summary>
	Vector3[] griffinRunPositions = new Vector3[]{
		new Vector3(-15f, 0f, 3f),new Vector3(-15f, -3f, 5f),new Vector3(-15f, -4f, 7f),new Vector3(-15f, -6f, 9f),
		new Vector3(-15f, -5f, 8f),new Vector3(-15f, -4f, 4f),new Vector3(-15f, -2f, 0f),new Vector3(-15f, -1f, -2f),
		new Vector3(-15f, -1f, -4f),new Vector3(-15f, 0f, -7f),new Vector3(-15f, 1f, -5f),new Vector3(-15f, 2f, -3f)
	};
	/// <summary>RunningPosition-Unicon.</summary>
	Vector3[] uniconRunPositions = new Vector3[]{
		new Vector3(0f, 0f, 3f),new Vector3(0f, -3f, 5f),new Vector3(0f, -4f, 7f),new Vector3(0f, -6f, 9f),
		new Vector3(0f, -5f, 8f),new Vector3(0f, -4f, 4f),new Vector3(0f, -2f, 0f),new Vector3(0f, -1f, -2f),
		new Vector3(0f, -1f, -4f),new Vector3(0f, 0f, -7f),new Vector3(0f, 1f, -5f),new Vector3(0f, 2f, -3f)
	};
	/// <summary>RunningPosition-WhiteTiger.</summary>
	Vector3[] whitetigerRunPositions = new Vector3[]{
		new Vector3(-10f, 0f, 3f),new Vector3(-10f, -3f, 5f),new Vector3(-10f, -4f, 7f),new Vector3(-10f, -6f, 9f),
		new Vector3(-10f, -5f, 8f),new Vector3(-10f, -4f, 4f),new Vector3(-10f, -2f, 0f),new Vector3(-10f, -1f, -2f),
		new Vector3(-10f, -1f, -4f),new Vector3(-10f, 0f, -7f),new Vector3(-10f, 1f, -5f),new Vector3(-10f, 2f, -3f)
	};
	/// <summary>RunningPosition-Fawn.</summary>
	Vector3[] faunRunPositions = new Vector3[]{
		new Vector3(10f, 0f, 3f),new Vector3(10f, -3f, 5f),new Vector3(10f, -4f, 7f),new Vector3(10f, -6f, 9f),
		new Vector3(10f, -5f, 8f),new Vector3(10f, -4f, 4f),new Vector3(10f, -2f, 0f),new Vector3(10f, -1f, -2f),
		new Vector3(10f, -1f, -4f),new Vector3(10f, 0f, -7f),new Vector3(10f, 1f, -5f),new Vector3(10f, 2f, -3f)
	};

	/// <summary>BaseX.</summary>
	public float baseX = BASE_X_PLAYING;
	/// <summary>NowVehicle.</summary>
	public string vehicle;

	/// <summary>FireType.</summary>
	public int fireType = 0;
	/// <summary>FireGrade.</summary>
	public int fireGrade = 0;
	/// <summary>FireSpeedRate.</summary>
	public float fireSpeedRate = 1f;

	/// <summary>
	/// Backing int for isJump. Set it through the property so the MathDatas encoding stays
	/// consistent.
	/// </summary>
	public int _isJump = 0;
	int _isDash = 0;
	/// <summary>
	/// While true, UpdateMotion spins the player and vehicle. When it becomes false, the next
	/// update snaps rotation back to 0.
	/// </summary>
	bool _isRolling = false;
	/// <summary>
	/// _isBigging and _isSmalling exclude each other. goBig and goSmall set one and clear the
	/// other, and UpdateMotion clears each once its target scale is reached.
	/// </summary>
	bool _isBigging = false;
	bool _isSmalling = false;
	
	/// <summary>Has Gun.</summary>
	public bool hasGun = false;

	/// <summary>
	/// Built in Init. Index 0 is the first jump (20.64), 1 the second (16.8), 2 the third jump,
	/// Press and dash attack (14.4), and 3 the lift after StopDash (9.6).
	/// </summary>
	float[] _jumpSpeeds;
	/// <summary>
	/// Captured by Dash and eased toward 530 each update while dashing.
	/// </summary>
	float _dashStartY;
	
	public Sash sash0;
	public Sash sash1;
	/// <summary>
	/// Animation frame seen on the previous UpdateMotion, from the vehicle when riding. Comparing
	/// it to the current frame detects the moment a run cycle passes frame 4 or 11.
	/// </summary>
	int _tmpLastFrame;
	Effect  _effDust;
	int _vehicleFrame;

	/// <summary>
	/// Scratch fields reused by the revive and fps methods instead of locals.
	/// </summary>
	string nextCharCode_tmp;
	int decoLv_tmp;
	PlayerInfo pi_tmp;
	
	/// <summary>Init.</summary>
	public void Init ()
	{
		// The runner sprite set depends on the character type chosen for this run.
		ani.anim = ResourceManager.GetInstance ().GetRunnerSprite (main.startedGameData.type);
		
		// Deco sprites are indexed from 0, so deco level 1 loads index 0. Level 0 hides the deco
		// object.
		if (main.startedGameData.GetDecoCharacterLevel () > 0) {
			deco0.gameObject.SetActiveRecursively (true);
			deco0.ani.anim = ResourceManager.GetInstance ().GetRunnerDecoSprite (main.startedGameData.type, main.startedGameData.GetDecoCharacterLevel () - 1);
		} else {
			deco0.gameObject.SetActiveRecursively (false);
		}
		
		isRevivable = main.startedGameData.isRevivable;
		ani.Play ("run");
		hasGun = false;
		jumpCount = 0;
		jumpCountMax = main.startedGameData.jumpCountMax;
		isJump = false;
		isDash = false;
		isFastFall = false;
		isBig = false;
		fireSpeedRate = 1f;
		fireType = 0;
		fireGrade = 0;
		_descentCount = 0;
		_isRolling = false;
		isDescentable = main.startedGameData.isDescent;

		isDashAttack = false;
		isDashAttackable = main.startedGameData.isDashAttack;		
		vehicle = main.startedGameData.vehicle;		
		isStartBoosting = false;
		isLastBoosting = false;
		isRelaying = false;
		isRubyRelay = false;
		nowCharType = main.startedGameData.type;
		isDied = false;
		
		dx = 0f;
		dy = 0f;
		
		baseX = BASE_X_PLAYING;
		
		// Reset on every Init along with the other per-run values below.
		listFireTypes = new string[]{ "normal", "wave", "missile", "laser"};
		listFireRates = new float[]{0.2f, 0.1f, 0.4f, 0.00001f};
		
		_jumpSpeeds = new float[]{ 1032f*0.02f, 840f*0.02f, 720f*0.02f, 480f*0.02f };
		
		// Resets scale and color, so a big body or the 0.7 alpha of a dash from an earlier state
		// does not carry into the new run.
		scaleX = 1f;
		scaleY = 1f;
		RenderScale ();
		
		colorR = 1f;
		colorG = 1f;
		colorB = 1f;
		colorA = 1f;
		RenderColor ();
		
		// Each known ride code shows the vehicle, makes it the body delegate and picks its margin
		// table. Any other value, including an empty string, hides the vehicle, removes the
		// delegate and still points the table at the unicon positions.
		switch (vehicle) {
		case "RIDE1":
			vehicleObject.gameObject.SetActiveRecursively (true);
			SetBodyDelegateObject(vehicleObject);
			marginRunPositions = fenrirRunPositions;
			break;
		case "RIDE3":
			vehicleObject.gameObject.SetActiveRecursively (true);
			SetBodyDelegateObject(vehicleObject);
			marginRunPositions = griffinRunPositions;
			break;
		case "RIDE2":
			vehicleObject.gameObject.SetActiveRecursively (true);
			SetBodyDelegateObject(vehicleObject);
			marginRunPositions = uniconRunPositions;
			break;
		case "RIDE4":
			vehicleObject.gameObject.SetActiveRecursively (true);
			SetBodyDelegateObject(vehicleObject);
			marginRunPositions = whitetigerRunPositions;
			break;
		case "RIDE5":
			vehicleObject.gameObject.SetActiveRecursively (true);
			SetBodyDelegateObject(vehicleObject);
			marginRunPositions = faunRunPositions;
			break;
		default:
			vehicleObject.gameObject.SetActiveRecursively (false);
			RemoveBodyDelegateObject();
			marginRunPositions = uniconRunPositions;
			break;
		}
		// Only a shown vehicle is initialised, and its wing is shown or hidden to match isWing.
		if (vehicleObject.gameObject.active == true) {
			vehicleObject.Init ();
			if(vehicleObject.isWing==true){
				vehicleObject.wing.gameObject.SetActiveRecursively(true);
			}else{
				vehicleObject.wing.gameObject.SetActiveRecursively(false);
			}
		}

		
		// Replays "run" through Play 0.1 s later, which also routes the clip to the vehicle parts
		// when riding.
		Invoke ("InitForDelay", 0.1f);
	}
	
	/// <summary>Init for delay.</summary>
	void InitForDelay ()
	{
		Play ("run");
	}
	
	/// <summary>Sets the vehicle positions.</summary>
	public void SetVehiclePositions ()
	{
		SetVehiclePositions (vehicle);
	}
	
	/// <summary>Sets the vehicle positions.</summary>
	/// <param name="vehicleType_p">NowVehicle.</param>
	public void SetVehiclePositions (string vehicleType_p)
	{
		// Uses the same code-to-table mapping as Init but does not show or hide the vehicle.
		// Unknown codes fall back to the unicon table.
		switch (vehicleType_p) {
		case "RIDE1":
			marginRunPositions = fenrirRunPositions;
			break;
		case "RIDE3":
			marginRunPositions = griffinRunPositions;
			break;
		case "RIDE2":
			marginRunPositions = uniconRunPositions;
			break;
		case "RIDE4":
			marginRunPositions = whitetigerRunPositions;
			break;
		case "RIDE5":
			marginRunPositions = faunRunPositions;
			break;
		default:
			marginRunPositions = uniconRunPositions;
			break;
		}
	}
	
	/// <summary>Gets the vehicle object.
	/// NowVehicleObjectInstance.</summary>
	/// <returns>The vehicle object.</returns>
	public FieldObject GetVehicleObject ()
	{
		return vehicleObject;
	}

	public void StartDashAttack ()
	{
		// Allowed only when no attack is active, none was used this airtime, the player is not
		// dashing, is airborne and has used every jump. The second dy assignment below overrides
		// the zero and gives a small upward push of 14.4.
		if (isDashAttack == false && _dashAttackCount == 0 && !isDash && isAir && jumpCount == jumpCountMax) {
			Play ("dash");
			isDashAttack = true;
			dy = 0f;
			_dashAttackCount++;
			dashAttackEndTime = Time.time + 10f;
			
			_isRolling = false;
			dy = _jumpSpeeds [2];
			
			// The attack and air-jump effects play only at performance level 3.
			if(Options.staticPerformanceLevel == 3){
				eff_dashattack.Play();

				effAirJump.x = x;
				effAirJump.y = body_bottom-5;
				effAirJump.RenderPosition();
				effAirJump.particle.Play ();
			}
			
		}
	}
	
	public void EndDashAttack ()
	{
		// Parks the effect object at x -1000 and stops its particles. It does nothing when no
		// attack is active.
		if (isDashAttack == true) {
			isDashAttack = false;
			effobj_dashattack.x = -1000f;
			effobj_dashattack.RenderPosition();
			eff_dashattack.Stop();
		}
	}
	
	/// <summary>Starts the descent.</summary>
	public void StartDescent ()
	{
		// Uses the same gates as StartDashAttack. The fall itself is applied in UpdateMotion until
		// descentTimeMax seconds have passed.
		if (isDescent == false && _descentCount == 0 && !isDash && isAir && jumpCount == jumpCountMax) {
			Play ("descent");
			isDescent = true;
			dy = 0;
			_descentCount++;
			_descentEndTime = Time.time + main.startedGameData.descentTimeMax;
		}
	}

	/// <summary>Ends the descent.</summary>
	public void EndDescent ()
	{
		// Restores the falling clip and stops any spin.
		if (isDescent == true) {
			Play ("jump_down");
			isDescent = false;
			_isRolling = false;
		}
	}

	/// <summary>Jump. *DefaultValue is isDrop=false</summary>
	public void Jump ()
	{
		// Plain jump, which triggers StopDash and the jump speeds.
		Jump (false);
	}

	/// <summary>Jump.</summary>
	/// <param name="isDrop">Is drop.</param>
	public void Jump (bool isDrop)
	{
		// Ignored while dead or dashing. With jumpCountMax 2, the first call sets dy 20.64, the
		// second 16.8 with spin, and a third only raises jumpCount to 3 and changes nothing else.
		if (isDied == false && !isDash) {
			jumpCount++;
			if (jumpCount <= jumpCountMax) {
				isJump = true;
				isAir = true;
				
				// StopDash also sets dy and plays "run", but the branches below overwrite both.
				if (!isDrop) {
					StopDash ();
				}
				
				// A drop starts falling from the current height with dy 0 and uses no jump speed
				// or sound. Die, goBig and goSmall use it.
				if (isDrop) {
					Play ("jump_up");
					dy = 0f;
				} else if (jumpCount == 1) {
					Play ("jump_up");
					dy = _jumpSpeeds [0];
					
					// The sound depends on size first, then on whether a vehicle is ridden.
					if (isBig) {
						SoundManager.GetInstance ().jump_big.PlaySound ();
					} else if (vehicle == "") {
						SoundManager.GetInstance ().jump.PlaySound ();
					} else {
						SoundManager.GetInstance ().jump_pet.PlaySound ();
					}
					
					// The jump effect is placed relative to the shadow, not the player.
					main.CreateFieldEffect ("jump_start", main.shadow.x+30, main.shadow.y+220f);
				} else if (jumpCount == 2) {
					Play ("jump_up2");
					_isRolling = true;
					dy = _jumpSpeeds [1];
					
					// The air-jump burst is placed at the player's feet and only shown at
					// performance level 3.
					if(Options.staticPerformanceLevel == 3){
						effAirJump.x = x;
						effAirJump.y = body_bottom-5;
						effAirJump.RenderPosition();
						effAirJump.particle.Play ();
					}
					
					if (isBig) {
						SoundManager.GetInstance ().jump2_big.PlaySound ();
					} else if (vehicle == "") {
						SoundManager.GetInstance ().jump2.PlaySound ();
					} else {
						SoundManager.GetInstance ().jump2_pet.PlaySound ();
					}
				} else if (jumpCount == 3) {
					// The third jump repeats the second-jump effects with a lower speed.
					Play ("jump_up2");
					_isRolling = true;
					dy = _jumpSpeeds [2];
					
					if(Options.staticPerformanceLevel == 3){
						effAirJump.x = x;
						effAirJump.y = body_bottom-5;
						effAirJump.RenderPosition();
						effAirJump.particle.Play ();
					}
					
					if (isBig) {
						SoundManager.GetInstance ().jump2_big.PlaySound ();
					} else if (vehicle == "") {
						SoundManager.GetInstance ().jump2.PlaySound ();
					} else {
						SoundManager.GetInstance ().jump2_pet.PlaySound ();
					}
				}
			}
		}
	}
		
	/// <summary>Press.</summary>
	public void Press ()
	{
		// Forces jumpCount to 1 whatever it was before, which restores the remaining air jumps and
		// allows another descent. It does not reset _dashAttackCount.
		if (isDied == false && !isDash) {
			jumpCount = 1;
			isJump = true;
			isAir = true;
			Play ("jump_up");
			dy = _jumpSpeeds [2];
			
			isDescent = false;
			_descentCount = 0;

			// Restarts the dash-attack effect if an attack is still active.
			if(isDashAttack == true && Options.staticPerformanceLevel == 3){
				eff_dashattack.Play();
			}
		}
	}
	
	/// <summary>Fasts the fall.</summary>
	public void FastFall ()
	{
		// Does nothing on the ground. The fall continues until Land, which turns it into a bounce.
		if (isAir) {
			dy = -30f;
			isFastFall = true;
			
			if (isDied == false) {
				speed = 30f;
				Play ("kick_down");
			}
		}
	}
	
	/// <summary>Lands this instance.</summary>
	public void Land ()
	{
		// An active dash attack ends 0.3 s after touchdown, because UpdateMotion compares
		// Time.time against this value.
		dashAttackEndTime = Time.time + 0.3f;
		_descentCount = 0;

		_dashAttackCount = 0;
		jumpCount = 0;
		isJump = false;
		isAir = false;
		isDescent = false;
		
		_isRolling = false;
		if (isDied == false) {
			Play ("run");
		}
		
		dy = 0f;
		
		// A big landing also shakes the camera.
		if (isBig == true) {
			CameraManager.GetInstance ().StartEarthquake ();
			SoundManager.GetInstance ().landing_big.PlaySound ();
		} else if (vehicle == "") {
			SoundManager.GetInstance ().landing_small.PlaySound ();
		} else {
			SoundManager.GetInstance ().landing_pet.PlaySound ();
		}
		
		// A fast-fall landing becomes a roll bounce. dy becomes 850*0.02 = 17 and isAir is set
		// again, so the player leaves the ground, and clearing isFastFall makes the next Land
		// normal.
		if (isFastFall == true) {
			isFastFall = false;
			if (isDied == false) {
				Play ("roll");
			}
			dy = 850f*0.02f;
			
			isAir = true;
		}
	}
	
	/// <summary>Updates the motion.</summary>
	public void UpdateMotion ()
	{
		// The dead player only drifts left. The effect, vehicle and deco updates after this branch
		// still run.
		if (isDied == true) {
			x -= speed * Time.smoothDeltaTime;
		} else {
			lastX = x;
			lastY = y;
			
			// Checks the attack's end time each update and keeps the effect object on the player
			// while its particles play.
			if (isDashAttack == true) {
				if (Time.time > dashAttackEndTime){
					EndDashAttack();
				}else{
					if (eff_dashattack.isPlaying){
						effobj_dashattack.x = x;
						effobj_dashattack.y = y;
						
						effobj_dashattack.RenderPosition();
					}
				}
			}
			
			// Descent moves y itself at -50 units per second. At 60 fps that is about -0.83 per
			// update.
			if (isDescent == true) {
				if (_isRolling==true){
					_isRolling = false;
				}
				dy = -50f * Time.deltaTime;
				y += dy;

				if ( Time.time > _descentEndTime ){
					EndDescent();
				}
			} else if (isDash) {
				// While dashing the player cannot fall behind baseX, except during the intro.
				if (x<baseX && main.playStatus!=Main.STATUS_INTRO){
					x = baseX;
				}
				
				float _t = main.itemStatusManager.GetBoosterLeftTime () ;

				// Eases 20% of the remaining gap toward height 530 each update. From 500 it goes
				// to 506, then 510.8. The line below adds a ±30 wave from MathDatas.Cos driven by
				// the booster's remaining time.
				_dashStartY += (530 - _dashStartY) * 0.2f;
				y = _dashStartY + (MathDatas.Cos((int)(_t*600))*30);
			} else {
				if (isFastFall == false) {
					// After a normal jump, the first update with dy below 0 switches to
					// "jump_down" once, because isJump is cleared.
					if (isJump && dy < 0) {
						isJump = false;
						if (isDied == false) {
							if(ani.CurrentClip.name != "jump_down"){
								Play ("jump_down");
								_isRolling = false;
							}
						}
					}
				}
			}
			
			
			//---大きさ調整
			if (_isBigging == true) {
				// Grows 30% of the gap to 1.75 each update (1 → 1.225 → 1.3825 …) and snaps to
				// 1.75 once scaleX reaches 1.7, so the easing ends in a finite number of steps.
				scaleX += (1.75f - scaleX) * 0.3f;
				scaleY += (1.75f - scaleY) * 0.3f;
				if (scaleX >= 1.7f) {
					scaleX = 1.75f;
					scaleY = 1.75f;
					_isBigging = false;
				}
				RenderScale ();
			} else if (_isSmalling == true) {
				// Shrinks the same way toward 1 and snaps once scaleX is 1.1 or less.
				scaleX += (1f - scaleX) * 0.3f;
				scaleY += (1f - scaleY) * 0.3f;
				if (scaleX <= 1.1f) {
					scaleX = 1f;
					scaleY = 1f;
					_isSmalling = false;
				}
				RenderScale ();
			}
			
			sash0.UpdateMotion();
			
			
			// Dust appears only at performance level 3 and speed above 500. It is emitted when the
			// run animation passes frame 4 or 11 on foot, or frame 4 when riding.
			if(Options.staticPerformanceLevel == 3 && speed > 500f){
				if (vehicle == "") {
					if( ani.CurrentClip.name == "run" ){
						if (_tmpLastFrame < 4 && 4 <= ani.previousFrame) {
							// Switches to the land body so body_right is measured from it, then
							// restores the base body.
							SetBodyIndex (BODY_TYPE_LAND);
							_effDust = main.CreateFieldEffect ("dust", body_right - 170, main.shadow.y);
							_effDust.dx = speed * 0.8f;
							SetBodyIndex (BODY_TYPE_BASE);
						} else if (_tmpLastFrame < 11 && 11 <= ani.previousFrame) {
							SetBodyIndex (BODY_TYPE_LAND);
							_effDust = main.CreateFieldEffect ("dust", body_right - 170, main.shadow.y);
							_effDust.dx = speed * 0.8f;
							SetBodyIndex (BODY_TYPE_BASE);
						}
					}
				} else {
					if(vehicleObject!=null && vehicleObject.ani.CurrentClip.name == "run" ){
						if (vehicle == "RIDE1") {
							if (_tmpLastFrame < 4 && 4 <= vehicleObject.ani.previousFrame) {
								SetBodyIndex (BODY_TYPE_LAND);
								_effDust = main.CreateFieldEffect ("run_dust", body_right - 170, main.shadow.y);
								_effDust.dx = speed * 0.8f;
								SetBodyIndex(BODY_TYPE_BASE);
							}
						} else if (vehicle == "RIDE3") {
							if (_tmpLastFrame < 4 && 4 <= vehicleObject.ani.previousFrame) {
								SetBodyIndex (BODY_TYPE_LAND);
								_effDust = main.CreateFieldEffect ("run_dust", body_right - 170, main.shadow.y);
								_effDust.dx = speed * 0.8f;
								SetBodyIndex(BODY_TYPE_BASE);
							}
						} else if (vehicle == "RIDE2") {
							if (_tmpLastFrame < 4 && 4 <= vehicleObject.ani.previousFrame) {
								SetBodyIndex (BODY_TYPE_LAND);
								_effDust = main.CreateFieldEffect ("run_dust", body_right - 170, main.shadow.y);
								_effDust.dx = speed * 0.8f;
								SetBodyIndex(BODY_TYPE_BASE);
							}
						} else if (vehicle == "RIDE4") {
							if (_tmpLastFrame < 4 && 4 <= vehicleObject.ani.previousFrame) {
								SetBodyIndex (BODY_TYPE_LAND);
								_effDust = main.CreateFieldEffect ("run_dust", body_right - 170, main.shadow.y);
								_effDust.dx = speed * 0.8f;
								SetBodyIndex(BODY_TYPE_BASE);
							}
						} else if (vehicle == "RIDE5") {
							if (_tmpLastFrame < 4 && 4 <= vehicleObject.ani.previousFrame) {
								SetBodyIndex (BODY_TYPE_LAND);
								_effDust = main.CreateFieldEffect ("run_dust", body_right - 170, main.shadow.y);
								_effDust.dx = speed * 0.8f;
								SetBodyIndex(BODY_TYPE_BASE);
							}
						}
					}
				}
			}

			//---回転処理
			if (_isRolling == true) {
				// Spins at 3000 rotation units per second and copies the angle to the vehicle so
				// both turn together.
				rotation -= 3000f * Time.deltaTime;
				RenderRotation ();
				
				if (vehicleObject != null) {
					vehicleObject.rotation = rotation;
					vehicleObject.RenderRotation ();
				}
			} else if(rotation != 0){
				rotation = 0;
				RenderRotation ();
				
				if (vehicleObject != null) {
					vehicleObject.rotation = rotation;
					vehicleObject.RenderRotation ();
				}
			}

			// Saves the frame for the next update's crossing check, taken from the vehicle when
			// riding because the rider stays on "boarding".
			if (vehicle == "") {
				_tmpLastFrame = ani.previousFrame;
			} else {
				_tmpLastFrame = vehicleObject.ani.previousFrame;
			}
		}

		//---エフェクト２座標の計算
		if (effAirJump.particle.isPlaying == true) {
			effAirJump.x -= speed * Time.deltaTime;
			effAirJump.RenderPosition ();
		}

		//---乗り物座標等の計算
		UpdateVehicle ();
		
		//---デコ座標等の計算
		UpdateDeco0 ();
	}

	/// <summary>Updates the vehicle.</summary>
	void UpdateVehicle ()
	{
		// When riding, the vehicle follows the player's position and takes its scale only when the
		// scales differ. Without a vehicle, the margin offsets are zeroed.
		if (vehicle != "" && vehicleObject != null) {
			vehicleObject.x = x;
			vehicleObject.y = y;
			vehicleObject.RenderPosition ();
			if(scaleX != vehicleObject.scaleX){
				vehicleObject.scaleX = scaleX;
				vehicleObject.scaleY = scaleY;
				vehicleObject.RenderScale();
			}
			
			UpdateVehicleMarginPos ();
		} else {
			marginX = 0;
			marginY = 0;
			marginZ = 0;
		}
	}

	/// <summary>Updates the vehicle margin position.</summary>
	public void UpdateVehicleMarginPos ()
	{
		// Applies only during the vehicle's run clip. A frame past the table end is clamped. For
		// example, frame 15 on a 12-entry table uses index 11.
		if (vehicleObject.ani.CurrentClip!=null && vehicleObject.ani.CurrentClip.name == "run") {
			_vehicleFrame = vehicleObject.GetFrame();
			if(_vehicleFrame>=marginRunPositions.Length){
				_vehicleFrame = marginRunPositions.Length-1;
			}
			marginX = marginRunPositions [_vehicleFrame].x;
			marginY = marginRunPositions [_vehicleFrame].y;
			rotation = marginRunPositions [_vehicleFrame].z;
			RenderRotation ();
			RenderPosition();
		}
	}

	/// <summary>Updates the deco0 motion.</summary>
	void UpdateDeco0 ()
	{
		// Copies the player's color so the deco fades with it, for example to 0.7 alpha during a
		// dash.
		if (deco0.gameObject.active == true) {
			deco0.colorR = colorR;
			deco0.colorG = colorG;
			deco0.colorB = colorB;
			deco0.colorA = colorA;
			deco0.RenderColor ();
		}
	}

	/// <summary>Play the specified clipname.</summary>
	/// <param name="clipname_p">Clipname.</param>
	public void Play (string clipname_p)
	{
		// When riding, the rider plays "boarding" and the requested clip goes to the vehicle, its
		// wing, wing deco and active decos. Each copies the frame rate of the rider's current
		// clip.
		if (vehicle != "") {
			PlayerInfo _PlayerInfo = main.startedGameData;
			if (ani.CurrentClip.name != "boarding") {
				ani.Play ("boarding");
			}
			vehicleObject.ani.Play (clipname_p);
			vehicleObject.ani.CurrentClip.fps = ani.CurrentClip.fps;
			
			if (vehicleObject.isWing == true) {
				vehicleObject.wing.ani.Play (clipname_p);
				if(vehicleObject.wing.ani.CurrentClip!=null)
					vehicleObject.wing.ani.CurrentClip.fps = ani.CurrentClip.fps;
				if(vehicleObject.isWingDeco==true){
					vehicleObject.decowing.ani.Play (clipname_p);
					vehicleObject.decowing.ani.CurrentClip.fps = ani.CurrentClip.fps;
				}
			}
			
			//デコ再生
			if (_PlayerInfo.GetVehicleLevel () > 0) {
				// Vehicle decos are indexed from 0, so deco level n plays decos 0 to n-1, and only
				// active ones.
				for (int i=1; i<=_PlayerInfo.GetDecoVehicleLevel(); i++) {
					if (vehicleObject.decos [i - 1].gameObject.active == true) {
						vehicleObject.decos [i - 1].ani.Play (clipname_p);
						vehicleObject.decos [i - 1].ani.CurrentClip.fps = ani.CurrentClip.fps;
					}
				}
			}
			// Replaced so the character deco below plays "boarding" as well.
			clipname_p = "boarding";
		} else {
			ani.Play (clipname_p);
		}
		
		// Checks the deco level of nowCharType, which the relay revives change during the run.
		if (main.startedGameData.GetDecoCharacterLevel (nowCharType) > 0) {
			deco0.ani.Play (clipname_p);
			deco0.ani.CurrentClip.fps = ani.CurrentClip.fps;
		}
	}

	/// <summary>Start Dash.</summary>
	public void Dash ()
	{
		// Lifts y by 1 and records the start height that UpdateMotion eases toward 530. The 0.7
		// alpha below is reverted by StopDash.
		y += 1;
		dy = 0;
		_dashStartY = y;
		isDash = true;
		_isRolling = false;
		if (isDied == false) {
			Play ("dash");
			SoundManager.GetInstance ().booster.PlaySound ();
		}
		
		colorA = 0.7f;
		RenderColor ();
	}
	
	/// <summary>Stop the Dash.</summary>
	public void StopDash ()
	{
		// Sets the player airborne with dy 9.6, so leaving a dash ends with a short rise followed
		// by a fall into Land.
		isDash = false;
		isAir = true;
		if (isDied == false) {
			Play ("run");
		}
		dy = _jumpSpeeds [3];
		colorA = 1f;
		RenderColor ();
	}
	
	/// <summary>Determines if is ableTo die this instance.</summary>
	/// <returns><c>true</c> if this instance can die; otherwise, <c>false</c>.</returns>
	public bool CanDie ()
	{
		// Returns true only when the player is not big, main is not in all-killing mode and no
		// dash is active.
		if (isBig == false && main.isAllKilling == false && !isDash) {
			return true;
		}
		return false;
	}
	
	/// <summary>Die start the specified message.</summary>
	public void Die ()
	{
		// Ignored while dashing or already dead. In the air, Jump(true) plays "jump_up" and zeroes
		// dy only if jumpCount was still below jumpCountMax.
		if (!isDash && isDied == false) {
			if (isAir) {
				Jump (true);
			}
			if (isBig == true) {
				goSmall ();
			}
			isDied = true;
			main.CreateFieldParticle("crash",x+10f,y+10f,z-10f);

			#region サウンド

			SoundManager.GetInstance().bgm_play.Pause();
			
			// The death sound depends on the current PlayerInfo character code, with die0 for any
			// code not listed.
			switch (PlayerInfo.GetInstance().nowPlayingChar) {
			case "CHAR2" : 
				SoundManager.GetInstance().die1.PlaySound();
				break;
				
			case "CHAR3" : 
				SoundManager.GetInstance().die2.PlaySound();
				break;
				
			default : 
				SoundManager.GetInstance().die0.PlaySound();
				break;
			}
			
			#endregion
			
			AfterimageOff();

			#region InvokeMessage

			CameraManager.GetInstance ().StartEarthquake (0.5f, 3f, "H");
			main.itemStatusManager.StopAllItemEffects ();

			// Starts the chain: StartGameOverSequence after 0.01 s, then after another 0.1 s
			// StartGameOverSequence2 decides between a revive and game over.
			Invoke ("StartGameOverSequence", 0.01f);

			#endregion
		}
	}
	
	/// <summary>Reviveで使用する</summary>
	void ReviveBlueWolf ()
	{
		// Each revive first turns off any running shield.
		if(main.itemStatusManager.isShieldOn==true){
			main.itemStatusManager.StopShield();
		}
		isDied = false;
		// Clearing isRevivable lets this revive happen only once per run.
		isRevivable = false;
		SoundManager.GetInstance ().bgm_play.Resume ();

		// Resets item effects, then starts a 0.5 s booster.
		main.itemStatusManager.Init ();
		main.itemStatusManager.StartBoosterItem (0.5f, false);
		CameraManager.GetInstance ().ReleaseTimeDelay ();
		PlayerInfo _PlayerInfo = PlayerInfo.GetInstance ();
		_PlayerInfo.levelBonusScoreStack.Add ("+"+_PlayerInfo.GetPlayingLevelBonusScorePercent()+"%");
		_PlayerInfo.levelBonusMoneyStack.Add ("+"+_PlayerInfo.GetPlayingLevelBonusMoneyPercent()+"%");
		UIManager.GetInstance ().PlayNowCharacterInGame ();
	}
	
	/// <summary>Revive(Booster-L)で使用する</summary>
	void ReviveLastBooster ()
	{
		if(main.itemStatusManager.isShieldOn==true){
			main.itemStatusManager.StopShield();
		}
		// Records the score before the last spurt. It then clears readyItems[2] so the item counts
		// as used, starts a 3 s booster and saves.
		GameData.display_score_lastspurt_before = GameData.GetTotalScore ();
		isDied = false;
		PlayerInfo.GetInstance ().readyItems [2] = 0;
		
		main.itemStatusManager.StartBoosterItem (3, false);
		
		PlayerInfo.GetInstance ().SaveLocalDatas ();
	}
	
	/// <summary>ReviveRelayで使用する</summary>
	void ReviveRelay ()
	{
		isDied = false;

		if(main.itemStatusManager.isShieldOn==true){
			main.itemStatusManager.StopShield();
		}
		
		// The relay revive restarts from y 0 with no vertical speed.
		dy = 0;
		y = 0;
		SoundManager.GetInstance ().bgm_play.Resume ();
		PlayerInfo _PlayerInfo = PlayerInfo.GetInstance();
		nextCharCode_tmp = _PlayerInfo.nowPlayingChar;
		// Uses the character already chosen for the relay. Otherwise AutoSelectRelayChar fills
		// relayReadyCharacter, which is then read.
		if (!String.IsNullOrEmpty (_PlayerInfo.relayReadyCharacter)) {
			//Relayできるキャラクタ指定済み
			nextCharCode_tmp = _PlayerInfo.relayReadyCharacter;
		} else {
			//オート選択
			_PlayerInfo.AutoSelectRelayChar();

			nextCharCode_tmp = _PlayerInfo.relayReadyCharacter;
		}

		decoLv_tmp = 0;

		nowCharType = nextCharCode_tmp;
		decoLv_tmp = _PlayerInfo.GetDecoCharacterLevel (nextCharCode_tmp);
		// Swaps the runner sprites and the deco to the relay character, using the same
		// level-minus-one deco index as Init.
		ani.anim = ResourceManager.GetInstance ().GetRunnerSprite (nowCharType);
		
		if (decoLv_tmp > 0) {
			deco0.gameObject.SetActiveRecursively (true);
			deco0.ani.anim = ResourceManager.GetInstance().GetRunnerDecoSprite (nowCharType, decoLv_tmp - 1);
		} else {
			deco0.gameObject.SetActiveRecursively (false);
		}
		
		// A rider returns to "boarding" after the sprite swap.
		if (vehicle != "") {
			ani.Play ("boarding");
		}

		PlayerInfo.GetInstance ().nowPlayingChar = nowCharType;

		// The booster lasts 1 s when the new character has the relay bonus ability, otherwise 0.5
		// s. A 3.5 s ghost follows.
		if (PlayerInfo.GetInstance ().GetCharacterAbillity_playing ().charAbillity_relayPlus1Sec > 0) {
			main.itemStatusManager.StartBoosterItem (1f, false);
		} else {
			main.itemStatusManager.StartBoosterItem (0.5f, false);
		}

		main.itemStatusManager.StartGhostItem (3.5f);
		
		PlayerInfo.GetInstance ().SaveLocalDatas ();
		
		// Adds the rounded bonus percentages for the new character.
		_PlayerInfo.levelBonusScoreStack.Add ("+"+_PlayerInfo.GetPlayingLevelBonusScorePercentUseRound()+"%");
		_PlayerInfo.levelBonusMoneyStack.Add ("+"+_PlayerInfo.GetPlayingLevelBonusMoneyPercentUseRound()+"%");
		UIManager.GetInstance ().PlayNowCharacterInGame ();
	}
	
	/// <summary>ReviveRelay_rubyで使用する</summary>
	void ReviveRelay_ruby ()
	{
		isDied = false;

		if(main.itemStatusManager.isShieldOn==true){
			main.itemStatusManager.StopShield();
		}
		
		dy = 0;
		y = 0;
		SoundManager.GetInstance ().bgm_play.Resume ();
		PlayerInfo _PlayerInfo = PlayerInfo.GetInstance();
		// The ruby relay keeps the current character, so the sprite reload below loads the same
		// character again.
		nextCharCode_tmp = _PlayerInfo.nowPlayingChar;
		decoLv_tmp = 0;

		nowCharType = nextCharCode_tmp;
		decoLv_tmp = _PlayerInfo.GetDecoCharacterLevel (nextCharCode_tmp);
		ani.anim = ResourceManager.GetInstance ().GetRunnerSprite (nowCharType);
		
		if (decoLv_tmp > 0) {
			deco0.gameObject.SetActiveRecursively (true);
			deco0.ani.anim = ResourceManager.GetInstance().GetRunnerDecoSprite (nowCharType, decoLv_tmp - 1);
		} else {
			deco0.gameObject.SetActiveRecursively (false);
		}
		
		if (vehicle != "") {
			ani.Play ("boarding");
		}

		PlayerInfo.GetInstance ().nowPlayingChar = nowCharType;

		if (PlayerInfo.GetInstance ().GetCharacterAbillity_playing ().charAbillity_relayPlus1Sec > 0) {
			main.itemStatusManager.StartBoosterItem (1f, false);
		} else {
			main.itemStatusManager.StartBoosterItem (0.5f, false);
		}

		main.itemStatusManager.StartGhostItem (3.5f);

		// Unlike ReviveRelay, this also grants the run's starting shields.
		if (PlayerInfo.GetInstance ().GetStartShieldNum () > 0) {
			main.itemStatusManager.readyShieldNum = PlayerInfo.GetInstance ().GetStartShieldNum();
			main.itemStatusManager.StartShieldItem ();
		}
		PlayerInfo.GetInstance ().SaveLocalDatas ();
		
		_PlayerInfo.levelBonusScoreStack.Add ("+"+_PlayerInfo.GetPlayingLevelBonusScorePercentUseRound()+"%");
		_PlayerInfo.levelBonusMoneyStack.Add ("+"+_PlayerInfo.GetPlayingLevelBonusMoneyPercentUseRound()+"%");
		UIManager.GetInstance ().PlayNowCharacterInGame ();
	}

	/// <summary>Starts the game over sequence.</summary>
	private void StartGameOverSequence ()
	{
		// Starts the camera time delay, and after 0.1 s moves on to the revive decision.
		CameraManager.GetInstance ().StartTimeDelay ();

		Invoke ("StartGameOverSequence2", 0.1f);
	}
	private void StartGameOverSequence2 ()
	{
		// The order sets priority: ride revive, then relay item 3, then last booster item 2, each
		// usable once per run through its flag, and otherwise the ruby relay offer after 0.5 s.
		// Each choice is logged with the distance.
		if (isRevivable == true) {
			Invoke ("ReviveBlueWolf", 0.1f);
			PlayerInfo.GetInstance ().WriteLog ("REVIVE_RIDE", (int)GameData.distance);
		} else if (!isRelaying && main.IsReadyItem (3)) {
			isRelaying = true;
			Invoke ("ReviveRelay", 0.1f);
			PlayerInfo.GetInstance ().WriteLog ("ITEM_RELAY", (int)GameData.distance);
		} else if (!isLastBoosting && main.IsReadyItem (2)) {
			isLastBoosting = true;
			Invoke ("ReviveLastBooster", 0.1f);
			PlayerInfo.GetInstance ().WriteLog ("ITEM_LASTSPURT", (int)GameData.distance);
		} else {
			Invoke ("StartGameOverSequence3", 0.5f);
		}
	}

	public void StartGameOverSequence3()
	{
		// Offers the ruby relay only if it has not been used this run and at least 3 gold is held.
		// SendRubyRelay and StartGameOverSequence4 are the popup's two close callbacks.
		if( !isRubyRelay && PlayerInfo.GetInstance().gold>=3 ){
			UISystemPopup.OpenPopup(TextDatas.POPUP_BUY_RUBY_RELAY,"ok_cancel"
			                        ,new UISystemPopup.ExcuteAfterClose(SendRubyRelay)
			                        ,new UISystemPopup.ExcuteAfterClose(StartGameOverSequence4)
			                        );
		}else{
			Invoke ("StartGameOverSequence4", 0.5f);
		}
	}

	public void SendRubyRelay()
	{
		// Only sends the request. The revive happens in StartRubyRelay.
		NetworkManager.GetInstance().SendRubyRelay();
	}

	public void StartRubyRelay()
	{
		// Setting isRubyRelay stops the offer from repeating. Clearing isLastBoosting lets the
		// last booster item be used again on a later death.
		isRubyRelay = true;
		isLastBoosting = false;
		Invoke ("ReviveRelay_ruby", 0.1f);
		PlayerInfo.GetInstance ().WriteLog ("RUBY_RELAY", (int)GameData.distance);
	}

	public void StartGameOverSequence4()
	{
		// Writes the run statistics to the log before main.GameOver ends the run.
		PlayerInfo.GetInstance ().WriteLog ("END", (int)GameData.distance);
		PlayerInfo.GetInstance ().WriteLog ("WING_NUM", GameData.number_WingStarBonus);
		PlayerInfo.GetInstance ().WriteLog ("MONSTER_NUM", GameData.number_KilledMonster);
		PlayerInfo.GetInstance ().WriteLog ("STARBONUS_NUM", GameData.number_StarComboBonus);
		PlayerInfo.GetInstance ().WriteLog ("PAUSE_NUM", GameData.pauseN);
		PlayerInfo.GetInstance ().WriteLog ("FEVER_NUM", GameData.feverN);
		main.GameOver ();
	}
	
	/// <summary>乗り物から降りる</summary>
	public void GetdownVehicle ()
	{
		// After this, vehicle is empty, so Play, sounds, dust and UpdateVehicle take their on-foot
		// paths. The jump limit becomes 2 and descent is disabled.
		vehicle = "";
		PlayerInfo.GetInstance ().nowPlayingVehicle = vehicle;
		vehicleObject.gameObject.SetActiveRecursively (false);
		jumpCountMax = 2;
		isDescentable = false;
		RemoveBodyDelegateObject ();
	}
	
	/// <summary>Gos the big.</summary>
	public void goBig ()
	{
		// The grow easing starts only when the player was small. On the ground, y is lifted by 1
		// and Jump(true) is called, so the player falls back and Land runs, which shakes the
		// camera when big.
		if (isBig == false) {
			_isSmalling = false;
			_isBigging = true;
		}
		isBig = true;
		
		if (!isAir) {
			y += 1;
			Jump (true);
		}
	}
	
	/// <summary>Gos the small.</summary>
	public void goSmall ()
	{
		// Mirrors goBig: shrinking starts only when the player was big, and a grounded player is
		// dropped so Land runs again.
		if (isBig == true) {
			_isSmalling = true;
			_isBigging = false;
		}
		isBig = false;
		
		if (!isAir) {
			y += 1;
			Jump (true);
		}
	}
	
	/// <summary>Refreshs the run FPS.</summary>
	public void RefreshRunFPS ()
	{
		if (ani.CurrentClip.name == "run" || ani.CurrentClip.name == "boarding" ) {
			// (int)(speed - 600) is divided as an integer by 20 and added to 15, then clamped to
			// 15 to 30. Speed 700 gives 20, 619 gives 15 and 900 gives 30.
			ani.CurrentClip.fps = 15 + (int)(speed - 600) / 20;
			if(ani.CurrentClip.fps < 15){
				ani.CurrentClip.fps = 15;
			}else if(ani.CurrentClip.fps > 30){
				ani.CurrentClip.fps = 30;
			}
			// Copies the new rate to the vehicle, its active decos, wing and wing deco, skipping
			// any without a current clip.
			if (vehicleObject != null && vehicleObject.ani.CurrentClip!=null) {
				vehicleObject.ani.CurrentClip.fps = ani.CurrentClip.fps;
				//デコ再生
				pi_tmp = main.startedGameData;
				if (pi_tmp.GetVehicleLevel () > 0) {
					for (int i=1; i<=pi_tmp.GetDecoVehicleLevel(); i++) {
						if (vehicleObject.decos [i - 1].gameObject.active == true && vehicleObject.decos [i - 1].ani.CurrentClip!=null) {
							vehicleObject.decos [i - 1].ani.CurrentClip.fps = ani.CurrentClip.fps;
						}
					}
				}
				
				//ウィング再生
				if(vehicleObject.isWing==true){
					if(vehicleObject.wing.ani.CurrentClip!=null)
						vehicleObject.wing.ani.CurrentClip.fps = ani.CurrentClip.fps;
					if(vehicleObject.isWingDeco==true){
						if(vehicleObject.decowing.ani.CurrentClip!=null)
							vehicleObject.decowing.ani.CurrentClip.fps = ani.CurrentClip.fps;
					}
				}
			}
		}
	}

	/// <summary>Afterimages the on.</summary>
	public void AfterimageOn ()
	{
		// sash0 draws the afterimage trail. Die clears it through AfterimageOff.
		sash0.DrawStart ();
	}

	/// <summary>Afterimages the off.</summary>
	public void AfterimageOff ()
	{
		sash0.ClearFromScreen ();
	}

	/// <summary>Refreshs the deco fps.</summary>
	public void RefreshDecoFps ()
	{
		// Matches the character deco's rate to the run clip, only while running with a deco that
		// has a current clip.
		if (ani.CurrentClip.name == "run" && main.startedGameData.GetDecoCharacterLevel () > 0 && deco0.ani.CurrentClip != null) {
			deco0.ani.CurrentClip.fps = ani.CurrentClip.fps;
		}
	}
}
