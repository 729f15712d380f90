/*
 * Plays the opening sequence before the game starts. Init resets positions and the step counter.
 * Each ManageIntroStory call then advances a step machine from 0 to 6 that moves the devil and the
 * train transform while mostly holding the player still. Each step moves on when a position is
 * reached, or in step 4 also when a time limit passes. Step 6 calls EndIntroAndStartGame, which
 * switches Main to play status and starts music and UI. Every call also tops up the field
 * managers' object pools. isLock blocks all of this until Init runs.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour {
	
	float _statusTimer = 0.0f;
	int _delayFrame = 0;
	int _introStep = 0;
	float _devilStopY = 0.0f;
	/// <summary>
	/// -999 marks that the hovering offset for step 4 has not been captured yet.
	/// </summary>
	float _devilHoveringStandardY = -999.0f;
	float _tmpCurveX, _tmpCurveY;
	
	public Transform train;
	public Main main;
	public bool isLock = true;
	float _limitTime;

	/// <summary>
	/// Must run before ManageIntroStory, because isLock starts true and only this clears it.
	/// </summary>
	public void Init() {
		
		isLock = false;
		
		main = Main.GetInstance();
		
		_statusTimer = Time.time;
		_introStep = 0;
		_delayFrame = 0;
		_devilHoveringStandardY = -999.0f;
		
		Main.GetInstance().player.speed = 300;
		CameraManager.GetInstance().StartWideEffect();
		
		train.localPosition = new Vector3(-1000.0f, -1000.0f, 499.0f);
		
		Main.GetInstance().isRunLock = false;
	}
	
	public void ManageIntroStory() {
		
		if (isLock) {
			return;
		}
		
		Main gMain = Main.GetInstance();
		
		switch (_introStep) {
			case 0:
				// Reset on every step-0 call, so step 4's 5-second limit counts from the last
				// step-0 frame.
				_limitTime = Time.time + 5.0f;
				
				_delayFrame++;
				
				gMain.player.speed = 0;
				gMain.player.x = -250;
				gMain.player.RenderPosition();
				
				train.localPosition = new Vector3(520, 290, train.localPosition.z);
				
				// Step 0 lasts 21 calls with player and devil parked at x = -250; on leaving it
				// the devil's dx becomes (500 - (-250)) * 2 = 1500 units per second.
				if (_delayFrame>20) {
					_statusTimer = Time.time;
					_introStep = 1;
					
					SoundManager.GetInstance().opening.PlaySound();
					
					gMain.devil.dx = (500 - gMain.devil.x)*2;
					
				} else {
					gMain.devil.x = -250;
					gMain.devil.y = 620;
					gMain.devil.RenderPosition();
					
					gMain.devil.train.SetActiveRecursively(false);
				}
				
				break;
			case 1:
				
				gMain.player.speed = 0;
				
				if (train.localPosition.x+100 < gMain.devil.x) {
					_statusTimer = Time.time;
					_introStep = 2;	
				} else {
					gMain.devil.x = gMain.devil.x + gMain.devil.dx*Time.deltaTime;
					// The angle term is 90 when the devil is at -250 and 0 when it reaches the
					// train's x, since (520 + 250) / (520 + 250) = 1; it is added to 90 before
					// MathDatas.Sin.
					gMain.devil.y = (620 - train.localPosition.y)*(1-MathDatas.Sin(90 + (int)((train.localPosition.x-gMain.devil.x)/(train.localPosition.x+250)*90))) + 240;
			
					gMain.devil.RenderPosition();
					
				}
				break;
			case 2:
				
				gMain.player.speed = 0;
				
				_statusTimer = Time.time;
				// Step 2 lasts one call: the devil is nudged forward and the train is moved
				// offscreen.
				_introStep = 3;	
				
				gMain.devil.x = gMain.devil.x + 50*Time.deltaTime;
				gMain.devil.RenderPosition();
				
				train.localPosition = new Vector3(-1000.0f, -1000.0f, train.localPosition.z);
				
				break;
			case 3:
				
				gMain.player.speed = 0;
				
				if (gMain.player.x+300 < gMain.devil.x) {
					_statusTimer = Time.time;
					_devilStopY = gMain.devil.y;
					_introStep = 4;
					
					train.localRotation = Quaternion.identity;
					
				} else {
					gMain.devil.x = gMain.devil.x + gMain.devil.dx*Time.deltaTime;
			
					// Eases the devil's y 10% per call toward 300 until it is more than 300 units
					// ahead of the player.
					gMain.devil.y = gMain.devil.y + (300 - gMain.devil.y)*0.1f;
					gMain.devil.RenderPosition();
					
				}
				
				break;
			case 4:
				
				gMain.player.speed = 0;
				gMain.player.x = gMain.player.x + 600*Time.deltaTime;
				
				// The player runs right at 600 units per second until within 500 of the devil or
				// until the 5-second limit passes; then the devil's speed doubles.
				if (gMain.player.x+500 > gMain.devil.x || Time.time > _limitTime) {
					_statusTimer = Time.time;
					_introStep = 5;	
					
					gMain.devil.dx = gMain.devil.dx*2;
				} else {
					
					float plusY_l = (Mathf.Cos((Time.time - _statusTimer)*5) * 50);
					
					// The first call stores the negated wave value, so the devil starts exactly at
					// _devilStopY and bobs up to 50 units from there without a jump.
					if (_devilHoveringStandardY == -999.0f) {
						_devilHoveringStandardY = -plusY_l;
					}
					
					gMain.devil.y = _devilStopY + plusY_l + _devilHoveringStandardY;
					gMain.devil.RenderPosition();
					
					TrainFallowDevil();
				}
				break;
			case 5:
				gMain.player.speed = 750;
				
				// Step 5 lets the devil fly off until x exceeds 1500, easing its y 1% per call
				// toward 900.
				if (1500 < gMain.devil.x) {
					_statusTimer = Time.time;
					_introStep = 6;	
				} else {
					gMain.devil.x = gMain.devil.x + gMain.devil.dx*Time.deltaTime;
			
					gMain.devil.y = gMain.devil.y + (900 - gMain.devil.y)*0.01f;
					gMain.devil.RenderPosition();
					
					TrainFallowDevil();
				}
			
				break;
			case 6:
				_statusTimer = Time.time;
				EndIntroAndStartGame();
				break;
			case 7:
				break;
			case 8:
				break;
			default:
				break;
		}
		
		// player
		if (gMain.player.x > 450) {
			// Clamps the player to x = 450 on every call, whichever step ran.
			gMain.player.x = 450;
		}
		
		//old, new manage
		
		if (gMain.coinFieldManager.GetReadyObjectsNum() < 200) {
			// Coins are topped up in batches of 5 until 200 are ready; the other pools are topped
			// up only on calls where coins already have that many.
			gMain.coinFieldManager.CreateNewObject(5);
		} else {
			
			if (Options.staticPerformanceLevel==3) {
				if (gMain.effectFieldManager.GetReadyObjectsNum() < 70) {
					gMain.effectFieldManager.CreateNewObject(5);
				}
			} else {
				if (gMain.effectFieldManager.GetReadyObjectsNum() < 10) {
					gMain.effectFieldManager.CreateNewObject(1);
				}
			}
			
			if (gMain.hurdle1fFieldManager.GetReadyObjectsNum() < 10) {
				gMain.hurdle1fFieldManager.CreateNewObject(1);
			}
			
			if (gMain.hurdle2fFieldManager.GetReadyObjectsNum() < 10) {
				gMain.hurdle2fFieldManager.CreateNewObject(1);
			}
			
			if (gMain.fireballFieldManager.GetReadyObjectsNum() < 10) {
				gMain.fireballFieldManager.CreateNewObject(1);
			}
			
			if (gMain.icevoltFieldManager.GetReadyObjectsNum() < 10) {
				gMain.icevoltFieldManager.CreateNewObject(1);
			}
			
			if (gMain.cloudFieldManager.GetReadyObjectsNum() < 10) {
				gMain.cloudFieldManager.CreateNewObject(1);
			}
					
		}
		
	}
	
	/// <summary>
	/// Resets _introStep so a later intro starts at step 0, restores normal time scale, and hands
	/// control to play status.
	/// </summary>
	void EndIntroAndStartGame() {
		
		Time.timeScale = 1.0f;
		
		Main gMain = Main.GetInstance();
		SoundManager.GetInstance().bgm_play.PlayBGM();
		
		_introStep = 0;
		
		gMain.ChangeStatus(Main.STATUS_PLAY);
		gMain.player.speed = 730;
		gMain.player.baseX = 125;
		gMain.player.Play("run");
		CameraManager.GetInstance().EndWideEffect();

		gMain.devil.StartHovering();
		
		gMain.CheckStartItems();
		
		gMain.petLand.Jump();
		
		if (gMain.rollingMessage != null) {
			UIManager.GetInstance().noticeRolling.StartNotice(gMain.rollingMessage.Trim());			
		}
		
		// With today's mission unfinished, the mission UI plays first and the character UI follows
		// 3.5 s later through Invoke.
		if (! MissionData.GetTodayMission().isComplete) {
			UIManager.GetInstance().PlayMissionInGame();		
			UIManager.GetInstance().Invoke("PlayNowCharacterInGame", 3.5f);
		} else {
			UIManager.GetInstance().PlayNowCharacterInGame();
		}
		
	}
	
	void TrainFallowPlayer() {
		Main gMain = Main.GetInstance();
		
		// Half the clip's frame count, raised to at least 1, is used as the bob cycle; with 12
		// frames and previous frame 2, cut is 2 % 6 - 3 = -1, so gy is -9.5.
		int len = gMain.player.ani.CurrentClip.frames.Length/2;
		if (len == 0) {
			len = 1;
		}
		
		int cut = gMain.player.ani.previousFrame%len;
		cut = cut-3;
		
		float gx = 0;
		float gy = -10 - cut*0.5f;
		
		if (gMain.player.ani.previousFrame > len) {
			gy = -10 + cut*0.5f;
		}
		
		train.localPosition = new Vector3(gMain.player.transform.localPosition.x+gx, gMain.player.transform.localPosition.y+gy, 499.0f);
	}
	
	/// <summary>
	/// Used in steps 4 and 5 so that devil.GrapTrain runs on each of those calls.
	/// </summary>
	void TrainFallowDevil() {
		Main gMain = Main.GetInstance();
		gMain.devil.GrapTrain();
	}
}
