/*
 * Turns a left-button press into a click or a four-way swipe reported for one frame only:
 * TrackMouse must run every frame, decides 0.06 seconds after the press whether the button is held
 * or not, and the query methods read that result.
 */
using UnityEngine;

public class MouseTracker : MonoBehaviour {

	private Vector2 _startMousePos;
	private Vector2 _lastMousePos;

	private bool _isDown;
	private int _dir;

	private float _eventTime;

	public MouseTracker () {
		_eventTime = 0.0f;
		_dir = 0;
		_isDown = false;
	}

	public void TrackMouse() {
		if (Input.GetMouseButtonDown (0)) {
			_eventTime = Time.time;
			_startMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		_lastMousePos = Input.mousePosition;
		// Zero marks no pending press; clearing it below makes the decision fire once.
		if (_eventTime != 0.0f && (Time.time - _eventTime) > 0.06f) {
			_eventTime = 0.0f;
			if(Vector2.Distance(_startMousePos, _lastMousePos) < 70.0f) {
				//クリックだった
				_isDown = true;
				_dir = 0;
			}
			else {
				_isDown = false;
				float dirX = _lastMousePos.x - _startMousePos.x;
				float dirY = _lastMousePos.y - _startMousePos.y;
				// A purely vertical move gives an infinite slope and falls to the up/down branch;
				// a move of (100, 30) gives 0.3, so right.
				float slope = (dirY)/(dirX);
				
				if(-0.5f < slope && slope < 0.5f){
					if(_startMousePos.x < _lastMousePos.x){
						_dir = 1;
					}
					else{
						_dir = 2;
					}
				}
				else {
					if(_startMousePos.y < _lastMousePos.y){
						_dir = 3;
					}
					else{
						_dir = 4;
					}
				}
			}
		} else {
			_dir = 0;
			_isDown = false;
		}
	}
	
	public bool IsDirRight() {
		//右に向いている。
		if (_dir == 1) {
			return true;
		}
		return false;
	}
	
	public bool IsDirLeft() {
		if (_dir == 2) {
			return true;
		}
		return false;
	}
	
	public bool IsDirUp() {
		if (_dir == 3) {
			return true;
		}
		return false;
	}
	
	public bool IsDirDown() {
		if (_dir == 4) {
			return true;
		}
		return false;
	}
	
	public bool IsJustPush() {
		return _isDown;
	}

}
