/*
 * Runs a scripted tutorial that is triggered by run distance. Init builds an ascending list of
 * talk steps, and each call of ManageTutorialStep fires at most the next step once Main's distance
 * reaches it. Steps other than the no-stop kind freeze the game with Time.timeScale = 0 and show a
 * bubble that UpdateNowTalk fills in chunks. When the text is complete, _status becomes 99 and
 * OnTouch waits for a tap to resume, queuing a jump for jump steps. The end step hides the UI,
 * marks the tutorial complete, requests a game start and locks the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// Step kinds stored in TutorialData.type. The no-stop kind is 0, the same value as an idle
	/// _status, so its talk never reaches the tap-waiting state.
	/// </summary>
	private const int TYPE_TALK_AND_NOSTOP = 0;
	private const int TYPE_TALK_AND_JUMP = 1;
	private const int TYPE_TALK_AND_CONTINUE = 2;
	private const int TYPE_TALK_AND_END = 10;
	
	private Main _main;
	
	private List<TutorialData> _tutorialSteps;
	private int _totalStep;
	private int _step;
	/// <summary>
	/// 0 when idle, the pausing step's type while its talk is typing, and 99 once the text is fully
	/// shown and a tap is awaited.
	/// </summary>
	private int _status;
	
	/// <summary>
	/// Keeps the step type after _status is overwritten with 99, so OnTouch can still tell a jump
	/// step from a continue step.
	/// </summary>
	private int _savedStatus;
	
	/// <summary>
	/// Seconds since the current talk started. Taps and the finger hint are ignored until it passes
	/// _touchLimitTime, which Start sets to 1.2 s.
	/// </summary>
	private float _touchableTime;
	private float _touchLimitTime;
	
	private float _touchAnimationTime;
	private bool _isTouchAnimationFlip;
	
	public int tutorialItemStep;
	
	public UILabel talkLabel;
	public GameObject pnlTalkBack;
	
	public tk2dAnimatedSprite finger;
	
	public bool isTutorialLock;
	
	/// <summary>
	/// Set by a tap on a jump step and consumed on a later call where Time.deltaTime is non-zero,
	/// which means time has resumed.
	/// </summary>
	private bool _isJumpReservation;
	
	// 대화 말풍선 타이핑 효과
	private string _nowTalkText;
	private int _nowTalkLength;
	/// <summary>
	/// -1 means no talk is being typed; any other value is the time accumulated toward the next
	/// chunk.
	/// </summary>
	private float _nowTalkTime = -1;
	private float _nowTalkDelay;
	
	private void Start(){
		
		pnlTalkBack.SetActiveRecursively(false);
		finger.gameObject.SetActiveRecursively(false);
		isTutorialLock = false;
		
		_touchLimitTime = 1.2f;
		
	}
	
	/// <summary>
	/// Resets the tutorial to its first step and places the player at a fixed start. It must run
	/// before ManageTutorialStep, which reads _main and _tutorialSteps.
	/// </summary>
	public void Init() {
		isTutorialLock = false;
		
		_status = 0;
		_main = Main.GetInstance();
		
		_main.player.speed = 710;
		
		_main.player.x = 125;
		_main.player.baseX = 125;
		
		pnlTalkBack.SetActiveRecursively(false);
		
		_step = 0;
		tutorialItemStep = 0;
		
		
		
		// Distances must stay ascending because only the entry at _step is compared, so an
		// out-of-order entry fires on a later call instead of at its distance. The final end entry
		// has no text and is never shown.
		_tutorialSteps = new List<TutorialData>();
		
		_tutorialSteps.Add(new TutorialData(1001, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_0));
		_tutorialSteps.Add(new TutorialData(1201, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_1));
		_tutorialSteps.Add(new TutorialData(2703, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_2));
		_tutorialSteps.Add(new TutorialData(3203, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_3));
		_tutorialSteps.Add(new TutorialData(3703, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_4));
		_tutorialSteps.Add(new TutorialData(3800, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_5));
		_tutorialSteps.Add(new TutorialData(5076, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_6));
		_tutorialSteps.Add(new TutorialData(5319, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_7));
		_tutorialSteps.Add(new TutorialData(6265, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_8));
		_tutorialSteps.Add(new TutorialData(8007, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_9));
		_tutorialSteps.Add(new TutorialData(8447, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_10));
		_tutorialSteps.Add(new TutorialData(9555, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_11));
		_tutorialSteps.Add(new TutorialData(10902, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_12));
		_tutorialSteps.Add(new TutorialData(12007, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_13));
		_tutorialSteps.Add(new TutorialData(12871, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_14));
		_tutorialSteps.Add(new TutorialData(14762, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_15));
		_tutorialSteps.Add(new TutorialData(16587, TYPE_TALK_AND_JUMP, TextDatas.TUTORIAL_TALK_16));
		_tutorialSteps.Add(new TutorialData(17641, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_17));
		_tutorialSteps.Add(new TutorialData(18541, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_18));
		_tutorialSteps.Add(new TutorialData(21803, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_19));
		_tutorialSteps.Add(new TutorialData(21854, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_20));
		_tutorialSteps.Add(new TutorialData(21905, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_21));
		_tutorialSteps.Add(new TutorialData(22300, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_22));
		_tutorialSteps.Add(new TutorialData(25054, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_23));
		_tutorialSteps.Add(new TutorialData(25555, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_24));
		_tutorialSteps.Add(new TutorialData(26506, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_25));
		_tutorialSteps.Add(new TutorialData(28103, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_26));
		_tutorialSteps.Add(new TutorialData(28604, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_27));
		_tutorialSteps.Add(new TutorialData(29105, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_28));
		_tutorialSteps.Add(new TutorialData(29606, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_29));
		_tutorialSteps.Add(new TutorialData(31403, TYPE_TALK_AND_CONTINUE, TextDatas.TUTORIAL_TALK_30));
		_tutorialSteps.Add(new TutorialData(32403, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_31));
		_tutorialSteps.Add(new TutorialData(33903, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_32));
		_tutorialSteps.Add(new TutorialData(35503, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_33));
		_tutorialSteps.Add(new TutorialData(37003, TYPE_TALK_AND_NOSTOP, TextDatas.TUTORIAL_TALK_34));
		_tutorialSteps.Add(new TutorialData(39501, TYPE_TALK_AND_END, string.Empty));
		
		_totalStep = _tutorialSteps.Count;
		
	}
	
	
	public void ManageTutorialStep() {
		
		if(!isTutorialLock) {
		
			// Time.deltaTime is 0 while timeScale is 0, so the reserved jump waits for a call made
			// after time has resumed.
			if(_isJumpReservation && Time.deltaTime > 0) {
				_main.player.Jump();
				_isJumpReservation = false;
			}
			
			if((_totalStep > _step) && (_main.distance >= _tutorialSteps[_step].distance)) {
				
				// Snaps the distance back to the trigger point, e.g. a distance of 1010 against
				// the first step at 1001 becomes 1001.
				_main.distance = _tutorialSteps[_step].distance;
				
				// Tears down the UI, records completion and requests a game start with the
				// player's type, vehicle and pets. It then locks, so later calls only restore
				// timeScale.
				if(_tutorialSteps[_step].type == TYPE_TALK_AND_END) {
					pnlTalkBack.SetActiveRecursively(false);
					finger.gameObject.SetActiveRecursively(false);
					gameObject.SetActiveRecursively(false);
					
					PlayerInfo playerInfo = PlayerInfo.GetInstance();
					PlayerInfo.GetInstance().CompleteTutorial();
					NetworkManager.GetInstance().SendStartGame(playerInfo.type, playerInfo.vehicle, playerInfo.pet, playerInfo.pet2, string.Empty);
					isTutorialLock = true;
					return;
				}
				
				// Only pausing steps record their type and freeze time; a no-stop talk leaves
				// _status as it is and plays while the run continues.
				if(_tutorialSteps[_step].type != TYPE_TALK_AND_NOSTOP) {
					_status = _tutorialSteps[_step].type;
					_savedStatus = _status;
					Time.timeScale = 0;
				}
				StartTalk(_tutorialSteps[_step].text, true);
				
				_step++;
				
			}
			
			if(_nowTalkTime > -1) {
				UpdateNowTalk();
			}
			
		} else {
			Time.timeScale = 1;
		}
		
		// fixedDeltaTime is not scaled by timeScale, so this guard timer keeps advancing while the
		// game is paused.
		_touchableTime += Time.fixedDeltaTime;
		
		if(_touchableTime > _touchLimitTime && _status == 99) {
			finger.gameObject.SetActiveRecursively(true);
			
			_touchAnimationTime += Time.fixedDeltaTime;
			// Every 0.5 s the hint alternates between a 0.7 and a 0.1 playback argument.
			if(_touchAnimationTime > 0.5f) {
				_touchAnimationTime = 0;
				finger.Play(0.7f);
				_isTouchAnimationFlip = !_isTouchAnimationFlip;
				if(_isTouchAnimationFlip) {
					finger.Play(0.7f);
				} else {
					finger.Play(0.1f);
				}
			}
		} else {
			finger.gameObject.SetActiveRecursively(false);
		}
		
		
		
	}
	
	/// <summary>
	/// isTouch_p true is a press and false is a release.
	/// </summary>
	public void OnTouch(bool isTouch_p) {
		
		if(!isTutorialLock) {
			
			if(_touchableTime > _touchLimitTime) {
			
				// A press on a finished pausing talk resumes time, queues a jump for jump steps
				// and clears the bubble.
				if(_status == 99 && isTouch_p) {
					Time.timeScale = 1;
					
					if(_savedStatus == TYPE_TALK_AND_JUMP){
						_isJumpReservation = true;
					}
					_status = 0;
					talkLabel.text = string.Empty;
					pnlTalkBack.SetActiveRecursively(false);
					finger.gameObject.SetActiveRecursively(false);
				} else if(_status > 0) {
					
					// While a pausing talk is still typing, holding a press shortens the chunk
					// delay to 0.001 s, and releasing restores 0.05 s.
					if(isTouch_p) {
						_nowTalkDelay = 0.001f;
					} else {
						_nowTalkDelay = 0.05f;
					}
				}
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Resets the touch guard. false shows the whole text at once; true starts the chunked reveal
	/// from zero characters.
	/// </summary>
	private void StartTalk(string talk_p, bool isImmediately_p) {
		_nowTalkText = talk_p;
		if(!isImmediately_p) {
			
			talkLabel.text = _nowTalkText;
			_nowTalkLength = _nowTalkText.Length;	// 타이핑 효과를 쓰지않음
			
		} else {
		
			_nowTalkLength = 0;						// 타이핑 효과
			
		}
		_nowTalkTime = 0;
		_nowTalkDelay = 0.05f;
		
		pnlTalkBack.SetActiveRecursively(true);
		
		_touchableTime = 0;
	}
	
	/// <summary>
	/// Reveals text in 100-character chunks whenever the accumulated fixedDeltaTime passes
	/// _nowTalkDelay. For 150 characters, the first tick shows 0 and sets the length to 100. The
	/// second shows 100 and clamps the length to 150, and the third shows all 150 and stops.
	/// </summary>
	private void UpdateNowTalk() {
		_nowTalkTime += Time.fixedDeltaTime;
		if(_nowTalkTime > _nowTalkDelay) {
			
			talkLabel.text = _nowTalkText.Substring(0, _nowTalkLength);
			
			if(_nowTalkLength == _nowTalkText.Length) {
				// Only pausing talks move to 99; a no-stop talk with _status 0 finishes without
				// awaiting a tap.
				if(_status > 0) {
					_status = 99;
				}
				_nowTalkTime = -1;
			} else {
				_nowTalkLength += 100;
				
				if(_nowTalkLength > _nowTalkText.Length) {
					_nowTalkLength = _nowTalkText.Length;
				}
				_nowTalkTime = 0;
			}
		}
	}
	
}

/// <summary>
/// One scripted step: the distance that triggers it, one of the TYPE_ constants, and the text to
/// show.
/// </summary>
class TutorialData {
	
	public float distance;
	public int type;
	public string text;
	
	public TutorialData(float distance_p, int type_p, string text_p) {
		distance = distance_p;
		type = type_p;
		text = text_p;
	}
}
