/*
 * Flies a trail-drawing particle from a start point toward a fixed target at (150, 670). It first
 * heads out at a random shallow angle, and once x passes a random turn line it steers toward the
 * target. StartEffect arms the flight with an optional delay. UpdateEffect must be driven by
 * outside code each frame, since the class has no Update of its own. On reaching the target or
 * leaving the bounds, the particle snaps to the target and after 0.3 s is parked off-screen at
 * (-1000, -1000).
 */
using UnityEngine;

public class BonusParticle : MonoBehaviour {

	public TrailRenderer trailRenderer;
	public bool isBonusEffect = false;

	float _bonusAngle = 0;
	float _deltaAngle;
	float _bonusSpeed;
	bool _isBonusEffectModeReturn = false;
	int _limitTurnLine = 0;
	bool _isDelay = false;

	Vector3 _bonusEffectVector = new Vector3();
	Vector3 _bonusEffectTargetVector = new Vector3 ();

	public void StartEffect(float startX_p, float startY_p, float delayTime_p) {
		// The trail is hidden by zero length rather than by deactivation, so no old trail shows at
		// the new start point.
		trailRenderer.time = 0;

		_bonusEffectVector.x = startX_p;
		_bonusEffectVector.y = startY_p;
		_bonusEffectVector.z = gameObject.transform.localPosition.z;
		gameObject.transform.localPosition = _bonusEffectVector;
		_bonusEffectTargetVector.x = 150;
		_bonusEffectTargetVector.y = 670;
		_bonusEffectTargetVector.z = _bonusEffectVector.z;

		isBonusEffect = true;
		// Integer Random.Range excludes its maximum, so speed is a whole number from 900 to 1000.
		_bonusSpeed = UnityEngine.Random.Range(900, 1001);
		// 처음 날아가는로 설정
		_bonusAngle = UnityEngine.Random.Range(0, 30);
		_isBonusEffectModeReturn = false; // 날아가는 모드
		// Turn line is an integer x from 300 to 399.
		_limitTurnLine = UnityEngine.Random.Range(300, 400);

		_isDelay = true;
		// A zero or negative delay starts movement on the next update.
		if(delayTime_p <= 0){
			EndDelay();
		} else {
			Invoke ("EndDelay", delayTime_p);
		}
	}

	void EndDelay (){
		_isDelay = false;
	}

	public void UpdateEffect() {
		if(isBonusEffect && !_isDelay){
			// 날아가는 이동각도 설정
			// 꼬리 효과는 active시키지 않고 time 값으로 관리 (갑자기 나타나면 어색하므로)
			if(trailRenderer.time == 0){
				trailRenderer.time = 0.2f;
			}

			if (_bonusEffectVector.x > _limitTurnLine) { // 일정 위치가 되면 다시 리턴 모드로 변경
				_isBonusEffectModeReturn = true;
			}
			
			if(_isBonusEffectModeReturn) {
				float preA = Mathf.Atan2((_bonusEffectTargetVector.y-_bonusEffectVector.y), (_bonusEffectTargetVector.x-_bonusEffectVector.x))*Mathf.Rad2Deg;
				// Wraps the target heading into the half-turn nearest the current angle: current
				// 170, target -170 gives dumA -340, so preA becomes 190 and the particle turns +20
				// instead of -340.
				float dumA = preA - _bonusAngle;
				if(Mathf.Abs(dumA) >= 180) {
					if(dumA < 0) {
						preA += 360;
					}
					else if(dumA > 0) {
						preA -= 360;
					}
				}
				// Closes 30% of the remaining angle gap per call, so turning rate depends on call
				// count, not elapsed time.
				_bonusAngle += (preA - _bonusAngle)*0.3f;
			}
			
			float dx = MathDatas.Cos((int)_bonusAngle)*(_bonusSpeed);
			float dy = MathDatas.Sin((int)_bonusAngle)*(_bonusSpeed);
			
			_bonusEffectVector.x += dx * Time.deltaTime;
			_bonusEffectVector.y += dy * Time.deltaTime;
			gameObject.transform.localPosition = _bonusEffectVector;
			// Speed grows by 100 per call regardless of frame time.
			_bonusSpeed += 100;
			
			// Finishes when the target is closer than one frame's step, so the particle cannot
			// overshoot it and keep flying.
			if(_isBonusEffectModeReturn && Vector3.Distance(_bonusEffectTargetVector, _bonusEffectVector) < _bonusSpeed * Time.deltaTime) { // 일정 위치 이내면 종료
				gameObject.transform.localPosition = _bonusEffectTargetVector;
				Invoke ("RemoveFromScreen", 0.3f);
				isBonusEffect = false;
			} else if (
				_bonusEffectVector.x < -150 || _bonusEffectVector.x > 1127 ||
				_bonusEffectVector.y < -100 || _bonusEffectVector.y > 760) {
				gameObject.transform.localPosition = _bonusEffectTargetVector;
				Invoke ("RemoveFromScreen", 0.3f);
				isBonusEffect = false;
			}
		}
	}

	void RemoveFromScreen() {
		trailRenderer.time = 0;

		_bonusEffectVector.x = -1000;
		_bonusEffectVector.y = -1000;
		gameObject.transform.localPosition = _bonusEffectVector;
	}




}
