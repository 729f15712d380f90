/*
 * Moves the main screen each frame to a base position plus a shake offset, and runs two other
 * timed effects: a sliding pair of mask objects and a one-second game-time freeze. UpdateCamera is
 * meant to be called once per frame; it advances the shake, the masks and the freeze, in that
 * order, and then writes centerX + centerDX and centerY + centerDY into Main's local position and
 * redraws its background. Shaking only happens when Options.staticPerformanceLevel is 3. The
 * singleton is set in Awake, so GetInstance returns null before that.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	
	/// <summary>
	/// Seconds between shake sign flips, and also between mask slide steps.
	/// </summary>
	const float TIME_DELAY_EARTHQUAKE = 0.05f;
	
	public const string EARTHQUAKE_DIR_VERTICAL = "V";
	public const string EARTHQUAKE_DIR_HORIZONTAL = "H";
	
	static CameraManager instance = null;
	
	void Awake () {
		instance = this;
		
		// Base screen position; the shake offsets centerDX and centerDY are added to these each
		// update.
		centerX = -480.0f;
		centerY = -320.0f;
		
		centerDX = 0.0f;
		centerDY = 0.0f;
		_mainScreenPosVector = new Vector3();
	}
	
	void Start () {
		
	}

	public static CameraManager GetInstance () {
		return instance;
	}
	
	public float centerX = 0.0f;
	public float centerY = 0.0f;
	public float centerDX = 0.0f;
	public float centerDY = 0.0f;
	
	Vector3 _mainScreenPosVector;

	public void UpdateCamera() {
		
		UpdateEarthquake();
		UpdateWideEffect();
		UpdateTimeDelay();
		UpdateCameraPos();
	}
	
	void UpdateCameraPos() {
		
		_mainScreenPosVector.x = centerX + centerDX;
		_mainScreenPosVector.y = centerY + centerDY;
		// Z comes from this camera object's own local position, not from Main's.
		_mainScreenPosVector.z = gameObject.transform.localPosition.z;
		
		Main.GetInstance().gameObject.transform.localPosition = _mainScreenPosVector;
		Main.GetInstance().UpdateBackground();
	}
	
	float _timeStartEarthquake = 0.0f;
	float _timeEndEarthquake = 0.0f;
	float _timeNowEarthquake = 0.0f;
	bool _isEarthquake = false;
	float _valueEarthquake = 0.0f;
	string _dir = null;
	
	public void StartEarthquake() {
		StartEarthquake(0.5f, 5.0f, EARTHQUAKE_DIR_VERTICAL);
	}

	/// <summary>
	/// sec is the duration, val the starting offset and dir the axis; any dir other than "V" shakes
	/// horizontally, and a new call replaces any shake already running.
	/// </summary>
	public void StartEarthquake(float sec, float val, string dir) {
		
		if (Options.staticPerformanceLevel==3) {
			_dir = dir;
			
			_isEarthquake = true;
			
			_timeStartEarthquake = Time.time;
			_timeEndEarthquake = _timeStartEarthquake + sec;
			_valueEarthquake = val;
		}
	}
	

	public void UpdateEarthquake() {
		if (Options.staticPerformanceLevel==3) {
			if (_isEarthquake) {
				
				// Time.time stops advancing while timeScale is 0, so during a freeze the shake
				// clock is advanced by fixedDeltaTime per call instead.
				if ( Time.timeScale > 0.0f ) {
					_timeNowEarthquake = Time.time;
				} else {
					_timeNowEarthquake = _timeNowEarthquake + Time.fixedDeltaTime;
				}
				//camera
				if ( _timeStartEarthquake + TIME_DELAY_EARTHQUAKE < _timeNowEarthquake ) { //TIME_DELAY_EARTHQUAKE sec
					
					_timeStartEarthquake = _timeNowEarthquake;
				
					if (_dir == EARTHQUAKE_DIR_VERTICAL ) {
						centerDY = _valueEarthquake;
					} else {
						centerDX = _valueEarthquake;
					}
					
					_valueEarthquake = _valueEarthquake*-1;
					
				}

				// Past the end time both offsets return to zero.
				if (_timeEndEarthquake  < _timeNowEarthquake) {
					EndEarthquake();
				}
				
			}
		}
	}
	
	public void EndEarthquake() {

		centerDX = 0.0f;
		centerDY = 0.0f;
		
	}
	
	public c_tk2dGameCamera gameCamera;
	public Transform mask0;
	public Transform mask1;
	
	int _dirWideEffect = 0;
	float _timeStartWideEffect = 0;
	
	public void StartWideEffect() {
		_dirWideEffect = 1;
		_timeStartWideEffect = Time.time;
	}
	
	/// <summary>
	/// Each step moves every mask halfway to its target y: +270 and -270 after StartWideEffect,
	/// +450 and -450 after EndWideEffect. For example, mask0 at 450 heading for 270 goes to 360,
	/// then 315, then 292.5.
	/// </summary>
	public void UpdateWideEffect() {
		if (_dirWideEffect != 0) {
			if ( _timeStartWideEffect + TIME_DELAY_EARTHQUAKE < Time.time ) { //TIME_DELAY_EARTHQUAKE sec
				
				_timeStartWideEffect = Time.time;

				if (_dirWideEffect > 0) {
					float mask0_y_l = mask0.transform.localPosition.y;
					mask0_y_l = mask0_y_l + (270 - mask0_y_l) * 0.5f;
					
					mask0.transform.localPosition = new Vector3(-13.0f, mask0_y_l, mask0.transform.localPosition.z);
					
					float mask1_y_l = mask1.transform.localPosition.y;
					mask1_y_l = mask1_y_l + (-270 - mask1_y_l) * 0.5f;
					
					mask1.transform.localPosition = new Vector3(-13.0f, mask1_y_l, mask1.transform.localPosition.z);
					
					if (mask0_y_l < 270) {
						_dirWideEffect = 0;
					}
				}
				
				if (_dirWideEffect < 0) {

					float mask0_y_l = mask0.transform.localPosition.y;
					mask0_y_l = mask0_y_l + (450 - mask0_y_l) * 0.5f;
					
					mask0.transform.localPosition = new Vector3(-13.0f, mask0_y_l, mask0.transform.localPosition.z);
					
					float mask1_y_l = mask1.transform.localPosition.y;
					mask1_y_l = mask1_y_l + (-450 - mask1_y_l) * 0.5f;
					
					mask1.transform.localPosition = new Vector3(-13.0f, mask1_y_l, mask1.transform.localPosition.z);

					if (mask0_y_l > 450) {
						_dirWideEffect = 0;
					}
				}
				
			}
		}
	}
	
	public void EndWideEffect() {
		_dirWideEffect = -1;
		gameCamera.forceResolution.Scale(new Vector2(1.0f, 1.0f));
	}

	bool _isTimeDelay = false;
	float _timeNowTimeDelay = 0.0f;
	float _timeEndTimeDelay = 0.0f;

	/// <summary>
	/// Stops game time at once; UpdateTimeDelay counts out about one second and then
	/// ReleaseTimeDelay restores it.
	/// </summary>
	public void StartTimeDelay() {
		
		Time.timeScale = 0.0f;
		
		_isTimeDelay = true;
		
		_timeEndTimeDelay = Time.time + 1.0f;
		_timeNowTimeDelay = Time.time;
	}
	
	void UpdateTimeDelay() {
		if (_isTimeDelay) {
			
			// Adds fixedDeltaTime per UpdateCamera call rather than real elapsed time, so the
			// freeze lasts a number of calls, not a fixed wall-clock time.
			_timeNowTimeDelay = _timeNowTimeDelay + Time.fixedDeltaTime;
			if (_timeEndTimeDelay < _timeNowTimeDelay) {
				ReleaseTimeDelay();
			}
			
		}
	}
	
	public void ReleaseTimeDelay() {
		_isTimeDelay = false;
		// Resets to 1 regardless of what the time scale was before the freeze.
		Time.timeScale = 1.0f;
	}
	
}
