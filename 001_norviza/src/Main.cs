/*
 * Runs one round of a side-scrolling runner and builds the track it runs on. GameStart shows the
 * loading screen and resets the map lists. It then uses a chain of Invoke calls to fill the
 * parallel per-tile lists (mapData, mapSpeedData, mapItemData, mapHurdleData, isUseFieldItem,
 * mapMiddleData) until they hold more than 10000 tiles, and only then calls Init, which resets
 * pools, player, pets, lands and UI. After that, each Update runs the intro or tutorial step,
 * ManageGameData (distance, tile index, speed, item timers), ManageMotion (laying out the 20 land
 * tiles, landing, shadows, moving pooled field objects, death checks) and the camera. All of these
 * read and write the same tile lists through mapStartIndex, so the lists must stay equal in length
 * and be indexed together. A round ends through GameOver, which reports results once, and
 * SetEndGame, which raises a flag so that EndGame clears the pools and returns to the menu at the
 * end of the next Update.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public class Main : MonoBehaviour {
	
	/* constant영역 */
	public const int STATUS_TUTORIAL = 5;
	public const int STATUS_INTRO = 10;
	public const int STATUS_PLAY = 20;						//플레이중일때
	public const int STATUS_GAMEOVER = 30;					//게임끝날때

	/* //constant영역 */
	
	/**
	 * Singleton
	 */
	public static Main instance;			//Using UniCreator
	
	/**
	 * 2DToolKit Main Camera
	 */
	public c_tk2dGameCamera main2DCam;		//Using UniCreator
	
	/**
	 * 이번스테이지에서 오류가 났는가?
	 */
	private Xint _errorCount = 0;
	
	/// <summary>
	/// Init calls StartPanel only on the panels whose isUse is set.
	/// </summary>
	public List<AdvertisePanel> advPanels;
	
	public string rollingMessage;
	/**
	 * 시작했을때의 게임데이터
	 */
	public PlayerInfo startedGameData;
	
	/**
	 * 선수
	 */
	public Player player;
	
	/**
	 * 날으는 펫
	 */
	public PetSky petSky;
	
	/**
	 * 걷는 펫
	 */
	public PetLand petLand;
	
	/// <summary>
	/// bgMat is replaced with bgGO's MeshRenderer material whenever UpdateBackground retints, and
	/// its texture offset is scrolled from distance on every UpdateBackground call.
	/// </summary>
	public Transform background;					//Background의 transform
	public GameObject bgGO;							//Background의 GameObject
	public Material bgMat;						//Background의 Material
	
	/// <summary>
	/// Only bgObjects[0] is used here; Init and UpdateBackground play "depth{stage}_{n}" clips on
	/// it.
	/// </summary>
	public tk2dAnimatedSprite background0;		//Level1Background
	
	public FieldObject[] bgObjects = new FieldObject[1];				//각 배경 도형들
	/// <summary>
	/// Gravity step set to -1.032 in Init; the player falls with the full value and the land pet
	/// with 0.2 of it.
	/// </summary>
	private float g;
	
	/// <summary>
	/// Raised by bonus amounts in ManageMotion when coin groups are converted during a start-boost
	/// dash.
	/// </summary>
	public Xfloat fever;			//Bigger이벤트발생시점에 시작되는 타이머
	/// <summary>
	/// Scrolled world distance; GameData receives distance / 10, so 1234 here becomes 123.
	/// </summary>
	public Xfloat distance;
	public Xfloat lastDistance;
	/// <summary>
	/// True from Awake until Init finishes, and set again by EndGame; while true, Update returns at
	/// once.
	/// </summary>
	private bool isUpdateLock;				//업데이트 중지
	/// <summary>
	/// While true, ManageGameData does not advance distance; Init clears it for the tutorial and
	/// sets it for the intro.
	/// </summary>
	public bool isRunLock;					//달리기 중지
	/// <summary>
	/// Set to -160 in Init; it shifts both the on-screen x of each land tile and the tile index
	/// under the player.
	/// </summary>
	private int _marginX;
	
	/*맵 관련 영역*/
	private Xint _tileWidth;
	private float _localDistanceForTile;
	/// <summary>
	/// Tile tops for levels 1, 2 and 3 at indexes 0, 1 and 2 (210, 150, 90); land sprites are drawn
	/// 10 below these.
	/// </summary>
	private int[] _laneHors;
	/// <summary>
	/// Landing height for level 1 (240); each level above 1 lowers it by 60, so level 2 lands at
	/// 180 and level 3 at 120.
	/// </summary>
	private float _landingHor_standard;
	/// <summary>
	/// Twenty reused tile sprites. Slot i always shows map tile mapStartIndex + i, so the window
	/// moves one tile each time distance crosses a multiple of 79.
	/// </summary>
	public Land[] lands = new Land[20];
	
	/// <summary>
	/// Per-tile level. 0 is a gap and 1 to 3 are land levels. A value above 900 is an item tile
	/// whose level is the value minus 900; ManageMotion writes these when a bridge or all-kill
	/// fills a gap.
	/// </summary>
	public List<int> mapData;							//전체 맵데이터
	/// <summary>
	/// Filled with index % 3 (0, 1, 2, 0, ...), which picks the "middle" clip variant of a tile.
	/// </summary>
	public List<int> mapMiddleData;						//중간 빈타일 데이터
	/// <summary>
	/// Per-tile coin slots; in CreateFieldItem, slot i % 4 picks x and base y, and i / 4 picks the
	/// row.
	/// </summary>
	public List<int[]> mapItemData;						//필드아이템맵 데이터
	/// <summary>
	/// Per-tile hurdle spec. Element 0 is a type code whose range picks the pool; element 1, when
	/// present, is a height row.
	/// </summary>
	public List<float[]> mapHurdleData;					//장애물맵 데이터
	/// <summary>
	/// Horizontal speed per tile. A value of 0 means "keep the current baseSpeed" and is not
	/// treated as a speed.
	/// </summary>
	public List<float> mapSpeedData;					//이맵에서의 수평이동 속도
	/// <summary>
	/// Set to true once a tile's items and hurdles are spawned, so each tile spawns at most once
	/// even though it stays in the window for 20 tile widths.
	/// </summary>
	public List<bool> isUseFieldItem;					//필드아이템맵의 사용여부
	public int mapStartIndex;							//출력맵의 지점
	/*//맵 관련 영역*/
	
	//시스템
	public MouseTracker mouseTracker;							//마우스디버그
	public ItemStatusManager itemStatusManager;					//아이템별 지속시간을 관리
	public IntroManager introManager;							//인트로
	public TutorialManager tutorialManager;						//튜토리얼 with 인트로
	
	//화면 필드오브젝트 매니저
	public FieldObjectManager coinFieldManager;					//스프라이트이벤츠가 적용 안된 대부분의 낱개물체전용
	public FieldObjectManager hurdle1fFieldManager;				//1층장애물오브젝트
	public FieldObjectManager hurdle2fFieldManager;				//2층장애물오브젝트
	public FieldObjectManager icevoltFieldManager;				//냉기린
	public FieldObjectManager fireballFieldManager;				//불덩이
	public FieldObjectManager cloudFieldManager;				//먹구름
	public FieldObjectManager effectFieldManager;				//스프라이트 이벤트를 적용하기위한 오브젝트
	public FieldObjectManager effect3DFieldManager;				//실제파티클이 게임에 적용될때는 이게씀
	public FieldLabelManager labelFieldManager;					//라벨
	
	public Coin readyCoin;									//투명한 영역을 모심
	public Hurdle readyIcevolt;
	
	//악마
	public Devil devil;
	
	/// <summary>
	/// While its particle is alive, ManageGameData scrolls it left with the player speed and stops
	/// it once x drops below -300.
	/// </summary>
	public FieldObject effGetItem;						//각종아이템 획득시 이펙트 처리
	private bool _isEndGame;
	private string _targetEndAfterPageName;
	
	//배경색
	private int _backgroundType;
	private Vector3 _backgroundPosVector = new Vector3(0, 158, 0);
	/// <summary>
	/// Set by UpdateBackground; applied to every land sprite and to the "landfront" decoration
	/// effects made in ManageMotion.
	/// </summary>
	private Color _backgroundColor = new Color();
	
	//게임상태
	public int playStatus;	
	
	//메달용
	private float _lastNormalSpeed;					
	private bool _isSpeedUp;
	private bool _isSpeedDown;
	
	/// <summary>
	/// Twenty coin-group slots. CreateFieldItem adds one for each coin to the slot at
	/// coinGroupNumIndex, and after a tile with no items the index jumps to the first slot whose
	/// count is 0.
	/// </summary>
	public int[] coinGroupNums;							//같은 코인묶음수
	public int[] coinGroupGets;							//획득한 코인묶음수
	public bool[] coinGroupFails;						//실패유무
	public int coinGroupNumIndex;						//아이템그룹넘버
	
	public FieldObject allKillEffect;
	/// <summary>
	/// Kept as an int through MathDatas; the isAllKilling property converts to and from bool.
	/// </summary>
	private int _isAllKilling;
	public bool isAllKilling {
		set {_isAllKilling = MathDatas.ConvertBoolToInt(value);}
		get {return MathDatas.IsBool(_isAllKilling);}
	}
	public FieldSprite shadow;
	public FieldSprite shadow_pet;
	
	/// <summary>
	/// for test
	/// </summary>
	public LineRenderer[] lineRender;
	public UIButton touchBtn;
	public MapDataList mapDataList;
	/// <summary>
	/// 0:S:Blue, 1:S:Green, 2:S:Yellow, 3:S:Flower
	/// </summary>
	private int[] _airCoinCount;
	public AudioSource audioSource;
	
	public int skippedFrame;		//건너뛴 프레임수

	
	/**
	 * for FPS.
	 */
	private int _playerMapNowIndex;
	private int _playerLastStandingLevel = 0;
	/// <summary>
	/// Same formula using body_left; it is used when the right edge is over a gap.
	/// </summary>
	private int _playerMapNowIndex_spare;
	
	public FriendPanel[] friendPanels;
	
	/**
	 * 이번 게임에서 지나친 팬들의 FaceURL들
	 */
	public List<string> passingFriendFaceUrls;
	
	
	/// <summary>
	/// ---------------보조용변수---------------
	/// ------mapIndex가 많은 함수들을
	/// -----가진 보조 변수들입니다. 인식하기 힘들게
	/// -------무분별하게 public으로 작성했으나.
	/// -정신 나간것 같을지 몰라도 정석입니다.----
	/// --------(참고하세요)------
	/// ---------------보조용변수---------------
	/// </summary>
	/// 
	
	/// <summary>
	/// scale from 1 to 0;
	/// </summary>
	private float _tmpShadowDistanceScale;
	
	/// <summary>
	/// prefix "_tmp"는 update단위나 init류에서 리턴용으로 잠깐 쓰는 변수에 표시합니다.  
	/// </summary>
	private float _tmpBackGroundDy;
	private int _stageNumber;
	private bool _isGamePreProcessing = false;
	private int _mapIndex;
	
	private int _mapIndex2;
	private bool _tmpIsSpeedLock;
	private float _tmpMaxSpeed;
	private bool _isFirstPreLoadProcess;
	private float _tmpNowSpeed;
	/// <summary>
	/// Holds whichever bounds were read last. ManageMotion fills it from the player and then from
	/// the land pet; in the intro, the pet shadow x uses the player's bounds read just before.
	/// </summary>
	private Bounds _instantBounds;
	/// <summary>
	/// Scratch references to pooled objects, overwritten by each spawn. CreateFieldEffect returns
	/// _tmpEffect, so a caller's reference is not the only one pointing at that object.
	/// </summary>
	private Coin _tmpCoin;
	private Hurdle _tmpHurdle;
	private Cloud _tmpCloud;
	private Fireball _tmpFireball;
	private Effect _tmpEffect;
	private Particle3D _tmpParticle3D;
	private FieldLabel _tmpFieldLabel;
	
	/// <summary>
	/// Returns the static set in Awake; it is null before any Main has woken.
	/// </summary>
	public static Main GetInstance(){
		return instance;
	}
	
	void Awake(){
		// Registers the singleton and locks Update until Init unlocks it.
		instance = this;					//인스턴스 입력
		isUpdateLock = true;
		skippedFrame = 0;
		_backgroundType = 0;
		_isEndGame = false;
		_tileWidth = 79;
		this.passingFriendFaceUrls = new List<string>();
	}
	
	void Start(){
		// Prepares mapDataList, which GameStartPreProcessing and checkMapDataLength read from
		// later.
		mapDataList.setMapDatas();
	}
	
	/**
	 * 실제 게임을 시작!
	 */
	public void GameStart(){
		
		// Begins a round. Performance level 1 sets a 0.1 s minimum gap between repeated sounds;
		// other levels use 0.01 s.
		if(Options.staticPerformanceLevel == 1){
			SoundObject.limitPlayedTimeDelay = 0.1f;
		}else{
			SoundObject.limitPlayedTimeDelay = 0.01f;
		}
		LoadingCameraManager.GetInstance().StartLoadingScreen(TextDatas.LOADING);
		
		Tracer.Trace("GAME START");
		
		// Keeps Update idle while the map is built; Init clears it.
		_isGamePreProcessing = true;
		
		// Init later reads pet and pet2 from this object to choose the starting pets.
		startedGameData = PlayerInfo.GetInstance();
		startedGameData.SetLastInfo();
		
		
		
		_mapIndex = 0;
		_mapIndex2 = 0;
		// New empty lists, so a restarted round builds its map from scratch.
		mapData = new List<int>();
		mapItemData = new List<int[]>();
		mapHurdleData = new List<float[]>();
		mapSpeedData = new List<float>();
		isUseFieldItem = new List<bool>();
		mapMiddleData = new List<int>();
		_tmpIsSpeedLock = false;
		_tmpMaxSpeed = 0;
		
		// Restarts the null-object counter used by ActivationErrorCount.
		_errorCount = 0;
		_isFirstPreLoadProcess = true;
		// First step of the timed chain: 0.3 s to GameStartPreProcessing, then 0.1 s steps through
		// GameStartPerProcessing2 until the map is long enough.
		Invoke("GameStartPreProcessing", 0.3f);
	}
	
	
	/// <summary>
	/// Same condition Init uses to pick STATUS_TUTORIAL, so a tutorial round also starts on
	/// tutorial map data.
	/// </summary>
	private void GameStartPreProcessing(){
		MapDataArray dataArray;
		if(PlayerInfo.GetInstance().tutorialStep == 0 && NetworkManager.isGuest == false){
			dataArray = mapDataList.getTutorialData();
		}else{
			dataArray = mapDataList.getAllData();
		}
		
		// The four lists are appended from one chunk in the same order, so tile k of each list
		// describes the same tile.
		mapSpeedData.AddRange(dataArray.mapSpeedDatas);
		mapData.AddRange(dataArray.mapDatas);
		mapItemData.AddRange(dataArray.mapItemDatas);
		mapHurdleData.AddRange(dataArray.mapHurdleDatas);
		
		// Pads the two lists the chunk does not supply. Because Count equals the next index, the
		// middle variants repeat 0, 1, 2; for example, indexes 3 to 5 get 0, 1, 2.
		while(isUseFieldItem.Count < mapData.Count){
			isUseFieldItem.Add(false);
			mapMiddleData.Add(mapMiddleData.Count % 3);
		}
		
		Invoke("GameStartPerProcessing2", 0.1f);
	}
	
	/// <summary>
	/// Reschedules itself every 0.1 s. Each call passes mapData.Count to checkMapDataLength, whose
	/// test Count - 100 &lt; Count always holds, so each call appends one chunk until the map
	/// exceeds 10000 tiles and Init runs.
	/// </summary>
	private void GameStartPerProcessing2(){
		if(mapData.Count > 10000){
			LoadingCameraManager.GetInstance().EndLoadingScreen();
			Init();
		}else{
			checkMapDataLength(mapData.Count);
			Invoke("GameStartPerProcessing2", 0.1f);
		}
	}


	/**
	 * 게임상태를 바꿉니다
	 */
	public void ChangeStatus(int status){
		playStatus = status;
	}
	
	/**
	 * 초기화
	 */
	public void Init(){
		
		// Init clears the preprocessing flag; Update still returns until isUpdateLock is cleared
		// further down.
		_isGamePreProcessing = false;
		
		
		
		// Tutorial only for a non-guest at tutorialStep 0; every other case starts with the intro.
		if(PlayerInfo.GetInstance().tutorialStep == 0 && NetworkManager.isGuest == false){
			ChangeStatus(STATUS_TUTORIAL);
		}else{
			ChangeStatus(STATUS_INTRO);
		}
		PlayerInfo.GetInstance().ResetGameStartingStatus();
		GameData.Reset();
		
		// The vehicle code "RIDE4" turns on the money bonus for this round.
		if(PlayerInfo.GetInstance().nowPlayingVehicle == "RIDE4"){
			GameData.isMoneyBonus = 1;
		}
		
		UIManager.GetInstance().InitInGame();
		
		// Empties all nine pools so nothing from a previous round is still moved or drawn.
		coinFieldManager.RemoveAllUsingObjectsFromMemory();
		hurdle1fFieldManager.RemoveAllUsingObjectsFromMemory();
		hurdle2fFieldManager.RemoveAllUsingObjectsFromMemory();
		fireballFieldManager.RemoveAllUsingObjectsFromMemory();
		icevoltFieldManager.RemoveAllUsingObjectsFromMemory();
		effectFieldManager.RemoveAllUsingObjectsFromMemory();
		effect3DFieldManager.RemoveAllUsingObjectsFromMemory();
		labelFieldManager.RemoveAllUsingObjectsFromMemory();
		cloudFieldManager.RemoveAllUsingObjectsFromMemory();
		
		_isChangeBackgroundColor = false;
		_isEndGame = false;
		
		isAllKilling = false;
		skippedFrame = 0;
		
		g = -1.032f;
		distance = 0;
		
		fever = 0;
		
		_marginX = -160;
		
		mapStartIndex = 0;
		
		_lastNormalSpeed = 0;
		// Level 1, 2 and 3 tops; see also _landingHor_standard, which is 30 higher than the level
		// 1 top.
		_laneHors = new int[]{210, 150, 90};
		_landingHor_standard = 240;
		
		_airCoinCount = new int[4];
		
		// Fresh 20-slot coin-group arrays, so group counting restarts at slot 0.
		coinGroupNums = new int[20];
		coinGroupGets = new int[20];
		coinGroupFails = new bool[20];
		coinGroupNumIndex = 0;
		
		_playerLastStandingLevel = 0;
		
		// The player starts at x 450; baseX 450 is the x that ManageGameData steers the player
		// back toward.
		player.Init();
		player.x = 450;
		player.y = 241;
		player.RenderPosition();
		
		player.baseX = 450;
		
		if(player.sash0 != null){
			player.sash0.Init(player);
		}
		// Places the 20 tiles 80 apart from x -20 at the level 1 height (so slot 19 is at 1500)
		// and plays middle variants read from index mapStartIndex + i + 1.
		for(var i = 0; i < lands.Length; i++){
			lands[i].ani.Play("middle" + _stageNumber + "_" + mapMiddleData[mapStartIndex + i + 1]);
			lands[i].SetPos(-20 + i * 80, _laneHors[0] - 10);
		}
		
		// Parks both pets 1500 up and unready; SetStartPet readies only the ones the saved data
		// names.
		petSky.y = 1500;
		petSky.RenderPosition();
		petSky.isReady = false;
		petSky.StopAllParticleTails();
		
		petLand.y = 1500;
		petLand.RenderPosition();
		petLand.isReady = false;
		petLand.StopAllParticleTails();
		
		// Each of the two pet slots goes to the sky or the land pet by isSky, so two pets of the
		// same kind leave only the second in place.
		if(startedGameData.pet != string.Empty){
			SetStartPet(startedGameData.petData);
		}
		if(startedGameData.pet2 != string.Empty){
			SetStartPet(startedGameData.petData2);
		}
		
		// Resets the background tint to white before the stage clip is chosen.
		bgObjects[0].colorR = 1;
		bgObjects[0].colorG = 1;
		bgObjects[0].colorB = 1;
		bgObjects[0].RenderColor();
		
		//바닥그림자
		shadow_pet.x = -1000;
		// The pet shadow starts hidden at -1000 until ManageMotion places it.
		shadow_pet.y = -1000;
		shadow_pet.RenderPosition();
		
		// From here on, Update runs the frame logic.
		isUpdateLock = false;
		
		//스테이지 초기화
		if(playStatus == STATUS_TUTORIAL){
			// Stage 0 for the tutorial; otherwise UnityEngine.Random.Range(0, 3) returns 0, 1 or
			// 2. The stage number is part of every tile, hurdle and background clip name.
			_stageNumber = 0;
		}else{
			_stageNumber = UnityEngine.Random.Range(0, 3);
		}
		
		EffectManager.GetInstance().InitSnowRenderer();
		
		//악마
		devil.Init();
		
		//각종아이템 챙김
		itemStatusManager.Init();
		// Start shields are loaded here; DoStartItems later starts the shield effect when this
		// count is positive.
		itemStatusManager.readyShieldNum = PlayerInfo.GetInstance().GetStartShieldNum();
		EffectManager.GetInstance().EndAllEffects();
		
		//인게임의 터치 처리
		UIEventListener.Get(touchBtn.gameObject).onPress -= OnTouch;
		// Removing before adding keeps one OnTouch subscription no matter how many times Init
		// runs.
		UIEventListener.Get(touchBtn.gameObject).onPress += OnTouch;
		
		
		// The tutorial runs with distance unlocked and the distance and speed UI hidden; the intro
		// keeps running locked and hides the tutorial widgets.
		if(PlayerInfo.GetInstance().tutorialStep == 0 && NetworkManager.isGuest == false){
			isRunLock = false;
			
			tutorialManager.Init();
			UIManager.GetInstance().distanceLabel.gameObject.SetActiveRecursively(false);
			UIManager.GetInstance().speedGauge.gameObject.SetActiveRecursively(false);
			
		}else{
			UIManager.GetInstance().distanceLabel.gameObject.SetActiveRecursively(true);
			UIManager.GetInstance().speedGauge.gameObject.SetActiveRecursively(true);
			tutorialManager.pnlTalkBack.SetActiveRecursively(false);
			tutorialManager.finger.gameObject.SetActiveRecursively(false);
			
			
			isRunLock = true;
			tutorialManager.talkLabel.gameObject.SetActiveRecursively(false);
			introManager.Init();
			
		}
		
		UIManager uiManager = UIManager.GetInstance();
		uiManager.InitGamePlayUI();
		
		this.passingFriendFaceUrls.Clear();
		SimpleFriendData[] rankerFivePeoples = RankingManager.GetInstance().GetRankerFive();
		// Panel i shows ranker i; a negative distance marks an empty ranking entry, and its panel
		// is hidden.
		for(int i = 0; i < rankerFivePeoples.Length; i++){
			if(rankerFivePeoples[i].distance < 0){
				friendPanels[i].gameObject.SetActiveRecursively(false);
			}else{
				friendPanels[i].gameObject.SetActiveRecursively(true);
				friendPanels[i].Init( rankerFivePeoples[i] );
			}
		}
		for(int i = 0; i < advPanels.Count; i++){
			if(advPanels[i].isUse){
				advPanels[i].StartPanel();
			}
		}
		
		
		//강화능력 출력
		Tracer.Trace("Lv : " + PlayerInfo.GetInstance().GetLevel() + 
					 " Magnet : " + PlayerInfo.GetInstance().levelInfo.timeMagnet + 
					 "\" Bridge : " + PlayerInfo.GetInstance().levelInfo.timeBridge + 
					 "\" Booster : " + PlayerInfo.GetInstance().levelInfo.timeBooster + 
					 "\" Big : " + PlayerInfo.GetInstance().levelInfo.timeBig + 
					 "\" Wing Coin : " + PlayerInfo.GetInstance().levelInfo.rateWingCoin + "%");
		
		// After setup, the stage's first background clip is shown and a garbage collection plus
		// unused-asset unload runs.
		bgObjects[0].ani.Play("depth" + _stageNumber + "_0");
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	/**
	 * 왔다리갔다리 2.0
	 */
	private void SetStartPet(PetData petData_p){
		// Sky pets are only readied and animated. Land pets also start at y -1500 and call
		// Jump(true). Particle tails play only at performance level 3; type "R" uses a fixed tail
		// index, listed codes map to their own index, and any other code gets no tail.
		if(petData_p.isSky){
			petSky.isReady = true;
			petSky.nowPetData = petData_p;
			petSky.ChangeAnimation(petData_p.code);
			if(Options.staticPerformanceLevel == 3){
				if(petData_p.type == "R"){
					petSky.PlayParticleTail(2);
				}else{
					switch(petData_p.code){
						case "PET_S_001" : petSky.PlayParticleTail(0); break;		//초소형
						case "PET_S_002" : petSky.PlayParticleTail(1); break;
						case "PET_N_026" : petSky.PlayParticleTail(3); break;
						case "PET_L_001" : petSky.PlayParticleTail(5); break;		//대형
						case "PET_L_002" : petSky.PlayParticleTail(6); break;
						case "PET_L_003" : petSky.PlayParticleTail(7); break;
						case "PET_L_007" : petSky.PlayParticleTail(8); break;
						case "PET_S_006" : petSky.PlayParticleTail(9); break;
					}
				}
			}
		}else{
			petLand.isReady = true;
			petLand.nowPetData = petData_p;
			petLand.ChangeAnimation(petData_p.code);
			petLand.y = -1500;
			petLand.RenderPosition();
			petLand.Jump(true);
			if(Options.staticPerformanceLevel == 3){
				if(petData_p.type == "R"){
					petLand.PlayParticleTail(3);
				}else{
					switch(petData_p.code){
						case "PET_S_003" : petLand.PlayParticleTail(0); break;
						case "PET_S_004" : petLand.PlayParticleTail(1); break;
						case "PET_S_005" : petLand.PlayParticleTail(2); break;		//소형
						//부스트 달리기
						case "PET_L_004" : petLand.PlayParticleTail(4); break;		//대형
						case "PET_L_005" : petLand.PlayParticleTail(5); break;
						case "PET_L_006" : petLand.PlayParticleTail(6); break;
						//부스트 비행
						case "PET_S_007" : petLand.PlayParticleTail(7); break;		//소형
						case "PET_S_008" : petLand.PlayParticleTail(8); break;
					}
				}
			}
		}
	}
	
	public void CheckStartItems(){
		// Sets the player's last speed to 800 and runs DoStartItems 0.1 s later.
		player.speedLast = 800;
		Invoke("DoStartItems", 0.1f);
	}
	
	public int GetStageNum(){
		return _stageNumber;
	}
	
	/**
	 * 시작아이템 실시간으로 체크
	 */
	private void DoStartItems(){
		// The start-dash ability gives an 8.75 s boost when ready item 0 is held (and uses it up)
		// or 3.75 s without it. With no ability, holding item 0 alone gives 5 s. Every case resets
		// distance to 0 and shakes the camera for the same duration.
		PlayerInfo playerInfo = PlayerInfo.GetInstance();
		if(playerInfo.GetCharacterAbillity_playing().charAbillity_startdash > 0){
			PlayerInfo.GetInstance().WriteLog("ITEM_STARTDASH", (int)GameData.distance);
			itemStatusManager.isStartBooster = true;
			player.isStartBoosting = true;
			distance = 0;
			if(IsReadyItem(0)){
				itemStatusManager.StartBoosterItem(8.75f, false);
				CameraManager.GetInstance().StartEarthquake(8.75f, 5, "H");
				UIManager.GetInstance().usingItems[0].animation.Play("icon_using");
				playerInfo.readyItems[0] = 0;
				
			}else{
				itemStatusManager.StartBoosterItem(3.75f, false);
				CameraManager.GetInstance().StartEarthquake(3.75f, 5, "H");
			}
		}else if(IsReadyItem(0)){
			PlayerInfo.GetInstance().WriteLog("ITEM_STARTDASH", (int)GameData.distance);
			itemStatusManager.isStartBooster = true;
			player.isStartBoosting = true;
			distance = 0;
			itemStatusManager.StartBoosterItem(5, false);
			CameraManager.GetInstance().StartEarthquake(5, 5, "H");
			UIManager.GetInstance().usingItems[0].animation.Play("icon_using");
			playerInfo.readyItems[0] = 0;
		}
		
		// Starts the shield effect when the start shield count is positive.
		if(playerInfo.GetStartShieldNum() > 0){
			itemStatusManager.StartShieldItem();
		}
	}
	
	/**
	 * 업데이트
	 */
	private void Update(){
		// Frame logic runs only after map building is done, the map has tiles and the lock is off.
		// The order is: intro or tutorial step, game data, motion, camera; a flagged EndGame then
		// runs last in the same frame.
		if(player != null && _isGamePreProcessing == false && mapData != null){
			if(isUpdateLock == true || mapData.Count == 0){
				return;
			}
			
			if(playStatus == STATUS_INTRO){
				// Holds the player animation at 20 fps during the intro and tutorial.
				if(player.ani.CurrentClip != null){
					player.ani.CurrentClip.fps = 20;
				}
				introManager.ManageIntroStory();
			}else if(playStatus == STATUS_TUTORIAL){
				if(player.ani.CurrentClip != null){
					player.ani.CurrentClip.fps = 20;
				}
				tutorialManager.ManageTutorialStep();
			}
			
			ManageGameData();		//보조데이터조작
			ManageMouse();			//마우스
			ManageMotion();			//실제 움직임
			
			CameraManager.GetInstance().UpdateCamera();
			
			if(_isEndGame){
				EndGame();
			}
		}
	}

	/**
	 * 게임을 끝냅니다.
	 */
	public void SetEndGame() {
		// Ends without a page change; the two overloads pass null down to the full version.
		SetEndGame(null);
	}
	
	public void SetEndGame(String targetPageName_p) {
		SetEndGame(targetPageName_p, null);
	}
	
	public void SetEndGame(String targetPageName_p, String option) {
		Debug.Log("setEndGame");
		// Sets the flag Update checks. "ranking" and "shop" also switch UI pages first; any other
		// name, including null, matches no case and only ends the game.
		PlayerInfo.GetInstance().RemoveTryMode();
		_isEndGame = true;
		
		switch(targetPageName_p){
			case "ranking"	:  UIManager.GetInstance().GoRankingFromShop(); break;
			case "shop" 	:  UIManager.GetInstance().GoShopFromRanking(option); break;
			
		}
	}
	
	private void EndGame() {
		// Locks Update first so no further frame logic touches the pools while they are emptied;
		// the round then returns to the menu through a loading screen.
		isUpdateLock = true;
		_isEndGame = false;
		
		coinFieldManager.RemoveAllUsingObjectsFromMemory();
		hurdle1fFieldManager.RemoveAllUsingObjectsFromMemory();
		hurdle2fFieldManager.RemoveAllUsingObjectsFromMemory();
		fireballFieldManager.RemoveAllUsingObjectsFromMemory();
		icevoltFieldManager.RemoveAllUsingObjectsFromMemory();
		effectFieldManager.RemoveAllUsingObjectsFromMemory();
		effect3DFieldManager.RemoveAllUsingObjectsFromMemory();
		labelFieldManager.RemoveAllUsingObjectsFromMemory();
		cloudFieldManager.RemoveAllUsingObjectsFromMemory();
		
		//실행될때의 보조자들 중지.
		itemStatusManager.StopAllItemEffects();
		SoundManager.GetInstance().bgm_play.Stop();
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		SceneManager.GetInstance().GoMenuWithLoading();
		
	}
	
	/**
	 * 게임오버입니다~
	 */
	public void GameOver(){
		// Runs only once per round because the status is switched to STATUS_GAMEOVER first.
		if(playStatus != STATUS_GAMEOVER){
			playStatus = STATUS_GAMEOVER;
			
			int gotScore = GameData.GetTotalScore();
			int gotCredit = GameData.GetGotMoney();
			int friendPassingBonusMoney = 0;
			// Bonus money is read by passed-friend count minus one. It is added to the amount
			// recorded in history and sent to the server, but not to AddMoney.
			if(passingFriendFaceUrls.Count > 0){
				friendPassingBonusMoney = (int)GameData.friendPassingBonusMoney[passingFriendFaceUrls.Count - 1];
			}
			
			PlayerInfo.GetInstance().AddMoney( gotCredit );
			PlayerInfo.GetInstance().AddHistoryData( (int)GameData.score + (int)GameData.score_bonus, (int)GameData.distance, gotCredit + friendPassingBonusMoney);
			
			//게스트면 임시 결과창
			if(NetworkManager.isGuest){
				isRunLock = true;
				UISystemPopup.OpenPopup(String.Empty, TextDatas.POPUP_FINISH_GUEST_MODE, "ok", NetworkManager.GetInstance().OnRestartApplication);
			}else if(PlayerInfo.GetInstance().isTry == true){
				NetworkManager.GetInstance().ShowResult();
			}else{
				NetworkManager.GetInstance().SendFinishGame(gotScore, (int)GameData.distance, gotCredit + friendPassingBonusMoney, passingFriendFaceUrls.Count);
			}
			
			Tracer.Trace("GAME OVER : mapIndex : " + mapStartIndex);
		}
	}
	
	/**
	 * 게임데이터 관리
	 */
	private void ManageGameData(){
		//달리기 시작
		lastDistance = distance;
		// lastDistance keeps the value from before this frame's step. The play state advances by
		// smoothDeltaTime, other states by deltaTime; for example, speed 800 at 1/60 s adds about
		// 13.3.
		if(isRunLock == false){
			if(playStatus == STATUS_PLAY){
				distance += player.speed * Time.smoothDeltaTime;
			}else{
				distance += player.speed * Time.deltaTime;
			}
			
			UIManager.GetInstance().UpdateDistance();
		}
		
		if(player.isDied == false){
			// The reported distance freezes once the player dies.
			GameData.SetDistance((int)((float)distance / 10));
		}
		
		//도는 스킬
		_localDistanceForTile = (float)distance % (int)_tileWidth;
		// Window start tile and in-tile offset; for example, distance 1000 gives tile 12 and
		// offset 52.
		mapStartIndex = (int)((float)distance / (int)_tileWidth);
		
		//플레이어와 펫관련.
		if(!player.isDash && player.isDescent == false){
			// No gravity while dashing or descending.
			player.MoveGravityDropWithDeltaTime(g);
		}
		if(petLand.isReady == true){
			petLand.MoveGravityDropWithDeltaTime(g * 0.2f);
		}
		
		// The edge tile indexes are measured with the land body, and the base body is restored
		// afterwards, because later code reads body values from the base body.
		player.SetBodyIndex(Player.BODY_TYPE_LAND);
		_playerMapNowIndex = (int)(((float)distance + player.body_right - _marginX) / (int)_tileWidth);
		_playerMapNowIndex_spare = (int)(((float)distance + player.body_left - _marginX) / (int)_tileWidth);
		player.SetBodyIndex(Player.BODY_TYPE_BASE);
		
		//대쉬아이템 실제작동 체크
		if(!itemStatusManager.isBoosterAndUpdate()){
			// When the booster check returns false but a dash is still running, the dash stops and
			// the player is left with one jump used.
			if(player.isDash == true){
				player.StopDash();
				player.jumpCount = 1;
			}
		}
		
		itemStatusManager.CheckMagnetItem();
		itemStatusManager.CheckBrigde();
		itemStatusManager.CheckGhostItem();
		if(!itemStatusManager.isBombAndUpdate()){
			// When the bomb check returns false, a big player shrinks back.
			if(player.isBig == true){
				player.goSmall();
			}
		}
		itemStatusManager.CheckFever();
		itemStatusManager.isShieldAndUpdate();
		itemStatusManager.CheckHurdleLock();
		
		if(_isGamePreProcessing == false && player.isDied == false){
			if(playStatus == STATUS_PLAY || playStatus == STATUS_TUTORIAL){
				
				// A positive tile speed becomes the base speed; a 0 leaves the previous base speed
				// in place.
				_tmpNowSpeed = mapSpeedData[mapStartIndex];
				if(_tmpNowSpeed > 0){
					player.baseSpeed = _tmpNowSpeed;
				}
				
				// Fever adds 50 per frame up to 1500; dash multiplies the base speed by 10 for the
				// start booster and by 3 otherwise, so a base of 1200 gives 12000 or 3600.
				if(itemStatusManager.isFever == true){
					if(player.speed < 1500){
						player.speed += 50;
					}else{
						player.speed = 1500;
					}
				
				}else if(mapSpeedData[mapStartIndex] == 0){
					player.speed = player.baseSpeed;
				
				}else if(player.isDash == true){
					if(itemStatusManager.isStartBooster){
						player.speed = player.baseSpeed * 10;
					}else{
						player.speed = player.baseSpeed * 3;
					}
				}else{
					player.speed = player.baseSpeed;
				}
				
				// speedLast is updated only outside fever and dash, so these boosts are not
				// reported as a speed change.
				if(player.baseSpeed != player.speedLast){
					player.isChangeSpeed = true;
				}else{
					player.isChangeSpeed = false;
				}
				
				if(player.baseSpeed > 0 && itemStatusManager.isFever == false && player.isDash == false){
					player.speedLast = player.baseSpeed;
				}
				
				player.RefreshRunFPS();
			}
		}
		
		player.RefreshDecoFps();
		
		//플레이어 관련. - 움직임
		if(player.isDied == true){
			// A dead player slows by 300 per second and is clamped to 0 below 0.5.
			if(player.speed < 0.5f){
				player.speed = 0;
			}else{
				player.speed -= 300 * Time.smoothDeltaTime;
			}
		}else if(playStatus != STATUS_INTRO){
			
			// Behind baseX by more than 0.3, the player creeps forward 1 per frame. Ahead of it,
			// the player drifts back by 0.8 of the scroll step. Within 0.3, x snaps to baseX.
			if(player.x < player.baseX - 0.3f){
				player.x += 1;
			}else if(player.x > player.baseX + 0.3f){
				player.x -= player.speed * Time.smoothDeltaTime * 0.8f;
			}else{
				player.x = player.baseX;
			}
		}
		
		//메달용 보조데이터관리
		if(playStatus == STATUS_PLAY){
			// Speed-up or speed-down is judged against the last positive tile speed. Speed-up
			// effects play only above base speed 800, and the gauge refreshes on speed-up or on
			// any base speed change.
			_isSpeedUp = false;
			_isSpeedDown = false;
			
			if(_lastNormalSpeed < mapSpeedData[mapStartIndex]){
				_isSpeedUp = true;
			}else if(_lastNormalSpeed > mapSpeedData[mapStartIndex]){
				_isSpeedDown = true;
			}
			
			if(_isSpeedUp){
				if(player.baseSpeed > 800){
					UIManager.GetInstance().speedup.particle.Play();
					UIManager.GetInstance().speedup.animation.Play();
					SoundManager.GetInstance().speedup.PlaySound();
				}
				UIManager.GetInstance().UpdateSpeedGauge();
			}
			if(player.isChangeSpeed){
				UIManager.GetInstance().UpdateSpeedGauge();
			}
			if(mapSpeedData[mapStartIndex] > 0){
				_lastNormalSpeed = mapSpeedData[mapStartIndex];
			}
		}
		
		if(effGetItem.particle.IsAlive()){
			effGetItem.x -= player.speed * Time.deltaTime;
			effGetItem.RenderPosition();
			if(effGetItem.x < -300){
				effGetItem.particle.Stop();
			}
		}
	}

	/**
	 * 이벤트헨들러, 점프
	 * @param	go	해당 GameObject
	 * @param	isTouch	다운인가 업인가?
	 */
	private void OnTouch(GameObject go, bool isTouch){
		// On a press during play, a player who has used all jumps descends or dash-attacks if
		// allowed; otherwise the player jumps. On release, an active descent ends. Intro touches
		// are ignored and tutorial touches are forwarded.
		if(isTouch){
			if(player.isDied == false){
				if(playStatus == STATUS_PLAY){
					if(player.jumpCount == player.jumpCountMax){
						if(player.isDescentable == true){
							player.StartDescent();
						}else if(player.isDashAttackable == true){
							player.StartDashAttack();
						}
					}else{
						
						player.Jump();
					}
				}else if(playStatus == STATUS_INTRO){
					
				}else if(playStatus == STATUS_TUTORIAL){
					tutorialManager.OnTouch(true);
				}
			}
			
		}else{
			if(playStatus == STATUS_INTRO){
				
			}else if(playStatus == STATUS_PLAY){
				if(player.isDescent == true){
					player.EndDescent();
				}
			}else if(playStatus == STATUS_TUTORIAL){
				tutorialManager.OnTouch(false);
			}
		}
	}
	
	private void ManageMouse(){
		
	}
	
	/// <summary>
	/// Appends one chunk when fewer than 100 tiles lie past length. For example, Count 12000 with
	/// length 11950 gives 11900 &lt; 11950, so a chunk is added. Tutorial step 0 requests speed-800
	/// data and any other step requests speed-1200 data.
	/// </summary>
	private void checkMapDataLength(int length){
		
		if(mapData.Count - 100 < length){
			MapDataArray dataArray;
			if(PlayerInfo.GetInstance().tutorialStep == 0){
				dataArray = mapDataList.getDataAtSpeed(800);
			}else{
				dataArray = mapDataList.getDataAtSpeed(1200);
			}
			Debug.Log("mapData.Count " + mapData.Count + "   " + length);
			mapSpeedData.AddRange(dataArray.mapSpeedDatas);
			mapData.AddRange(dataArray.mapDatas);
			mapItemData.AddRange(dataArray.mapItemDatas);
			mapHurdleData.AddRange(dataArray.mapHurdleDatas);
			
			while(isUseFieldItem.Count < mapData.Count){
				isUseFieldItem.Add(false);
				mapMiddleData.Add(mapMiddleData.Count % 3);
			}
			
		}
	}
	
	/**
	 * 필드 발판의 움직임등을 관리
	 */
	private void ManageMotion(){
		
		// The pets and player move first, then the map is extended, then the 20 tiles are laid out
		// from the new position.
		player.UpdateMotion();
		
		petLand.MoveAndUpdate();
		
		petSky.MoveAndUpdate();
		
		checkMapDataLength(mapStartIndex);
		
		//일단 플레이어 그림자가 보이지 않게 해놓고, 보이게 하는것으로 바꿈.
		shadowY = -1000;
		// Hidden by default; only the tile under the player sets a visible shadow height below.
		for(var i = 0; i < lands.Length; i++){
			// Layout stops at the first slot beyond the end of the map.
			if(mapData.Count > mapStartIndex + i){
				// Flattens a one-tile level bump below 900 to its left neighbour's level; for
				// example, 2, 3, 2 becomes 2, 2, 2.
				if(i > 0 && mapData[mapStartIndex + i - 1] != mapData[mapStartIndex + i] && mapData[mapStartIndex + i] != mapData[mapStartIndex + i + 1] && mapData[mapStartIndex + i] < 900){
					mapData[mapStartIndex + i] = mapData[mapStartIndex + i - 1];
				}
				
				// x = 40 + margin - offset + i * 79 - 2; with offset 52, slot 0 sits at -174 and
				// slot 19 at 1327.
				lands[i].x = 40 + _marginX - _localDistanceForTile + i * (int)_tileWidth - 2;
				if(mapData[mapStartIndex + i] == 0){
					// With all-kill or a bridge, a gap becomes an item tile at the level of the
					// nearest earlier non-empty tile, or level 3 if none is found. It is stored as
					// 900 + level so later frames keep it; for example, a 0 after a 2 becomes 902.
					if(isAllKilling || itemStatusManager.isBridgeOn == true){
						lands[i].ani.Play("item");
						lastLandLevel = 3;
						for(int j = mapStartIndex + i; j >= 0; j--){
							if(mapData[j] > 900){
								lastLandLevel = mapData[j] - 900;
								break;
							}else if(mapData[j] > 0){
								lastLandLevel = mapData[j];
								break;
							}
						}
						mapData[mapStartIndex + i] = 900 + lastLandLevel;
						if(lastLandLevel == 3){
							lands[i].y = _laneHors[2] - 10;
						}else if(lastLandLevel == 2){
							lands[i].y = _laneHors[1] - 10;
						}else{
							lands[i].y = _laneHors[0] - 10;
						}
					}else{
						// Plain gaps are moved far off-screen.
						lands[i].y = -2000;
					}
				}else if(mapData[mapStartIndex + i] > 900){
					lands[i].ani.Play("item");
					lastLandLevel = mapData[mapStartIndex + i] - 900;
					if(lastLandLevel == 3){
						lands[i].y = _laneHors[2] - 10;
					}else if(lastLandLevel == 2){
						lands[i].y = _laneHors[1] - 10;
					}else{
						lands[i].y = _laneHors[0] - 10;
					}
					
				}else{
					if(mapData[mapStartIndex + i] == 3){
						lands[i].y = _laneHors[2] - 10;
					}else if(mapData[mapStartIndex + i] == 2){
						lands[i].y = _laneHors[1] - 10;
					}else{
						lands[i].y = _laneHors[0] - 10;
					}
					
					// Tile art: "start" when the left neighbour's level differs (only past index
					// 20), "end" when the right neighbour differs (not for the last slot),
					// otherwise a middle variant.
					tileType = "middle" + _stageNumber + "_" + mapMiddleData[mapStartIndex + i + 1];
					
					if(mapStartIndex > 20 && mapData[mapStartIndex + i - 1] != mapData[mapStartIndex + i]){
						tileType = "start" + _stageNumber;
					}else if(i < lands.Length - 1 && mapData[mapStartIndex + i + 1] != mapData[mapStartIndex + i]){
						tileType = "end" + _stageNumber;
					}else{
						tileType = "middle" + _stageNumber + "_" + mapMiddleData[mapStartIndex + i + 1];
					}
					
					lands[i].ani.Play(tileType);
				}
				// Item tiles are drawn at z -5 and normal tiles at z 0.
				if(lands[i].ani.CurrentClip.name == "item"){
					lands[i].z = -5;
				}else{
					lands[i].z = 0;
				}
				
				lands[i].RenderPosition();
				
				// The tile under the player's right edge gives the shadow height, 50 below the
				// tile.
				if(_playerMapNowIndex - mapStartIndex == i){
					shadowY = lands[i].y - 50;
				}
				
				// Spawns each tile's content once; hurdles are skipped on item tiles.
				if(!isUseFieldItem[mapStartIndex + i]){
					isUseFieldItem[mapStartIndex + i] = true;
					
					isCreatedItem = CreateFieldItem(i, mapStartIndex + i);
					if(lands[i].ani.CurrentClip.name != "item"){
						CreateFieldHurdle(i, mapStartIndex + i);
					}
					// A tile with no items closes the current coin group. At performance level 1,
					// during a start-boost dash under distance 100000 with more than two groups
					// used, groups 0 to 3 are cashed in: each gives count * 3 * 0.2 fever (10
					// coins give 6), plus score scaled by the star combo. The index then moves to
					// the first empty group, and stays put if none is empty.
					if(!isCreatedItem){
						if(Options.staticPerformanceLevel == 1){
							if(coinGroupNumIndex > 2){
								if(player.isStartBoosting && player.isDash && (float)distance < 100000){
									tmpBonusFever = coinGroupNums[0] * 3 * 0.2f;
									fever += tmpBonusFever;
									GameData.AddScore((int)(tmpBonusFever * PlayerInfo.GetInstance().GetBonusStarComboScale()));
									coinGroupGets[0] = 0;
									coinGroupNums[0] = 0;
									coinGroupFails[0] = false;
									
									tmpBonusFever = coinGroupNums[1] * 3 * 0.2f;
									fever += tmpBonusFever;
									GameData.AddScore((int)(tmpBonusFever * PlayerInfo.GetInstance().GetBonusStarComboScale()));
									coinGroupGets[1] = 0;
									coinGroupNums[1] = 0;
									coinGroupFails[1] = false;
									
									tmpBonusFever = coinGroupNums[2] * 3 * 0.2f;
									fever += tmpBonusFever;
									GameData.AddScore((int)(tmpBonusFever * PlayerInfo.GetInstance().GetBonusStarComboScale()));
									coinGroupGets[2] = 0;
									coinGroupNums[2] = 0;
									coinGroupFails[2] = false;
									
									tmpBonusFever = coinGroupNums[3] * 3 * 0.2f;
									fever += tmpBonusFever;
									GameData.AddScore((int)(tmpBonusFever * PlayerInfo.GetInstance().GetBonusStarComboScale()));
									coinGroupGets[3] = 0;
									coinGroupNums[3] = 0;
									coinGroupFails[3] = false;
									
									coinGroupNumIndex = 0;
								}
								
								
							}
						}
						for(int n = 0; n < coinGroupNums.Length; n++){
							if(coinGroupNums[n] == 0){
								coinGroupNumIndex = n;
								break;
							}
						}
					}
					
					// At performance level 3, after tile 10, one tile in ten on average gets a
					// front decoration, and only when it is a normal tile level with both
					// neighbours. The stage picks the clip range, and the effect is tinted with
					// the background colour.
					if(Options.staticPerformanceLevel == 3 && UnityEngine.Random.Range(0, 10) == 0 && mapStartIndex > 10){		//배경 낮에사용
						if(lands[i].ani.CurrentClip.name != "item" && mapData[mapStartIndex + i - 1] == mapData[mapStartIndex + i] && mapData[mapStartIndex + i + 1] == mapData[mapStartIndex + i]){
							if(_stageNumber == 0){
								_tmpEffect = CreateFieldEffect("landfront" + UnityEngine.Random.Range(0, 2), lands[i].x, lands[i].y - 3, 800 - 0.1f * (i % 4) - 0.1f);
							}else if(_stageNumber == 1){
								_tmpEffect = CreateFieldEffect("landfront" + UnityEngine.Random.Range(2, 5), lands[i].x, lands[i].y - 3, 800 - 0.1f * (i % 4) - 0.1f);
							}else if(_stageNumber == 2){
								_tmpEffect = CreateFieldEffect("landfront" + UnityEngine.Random.Range(5, 7), lands[i].x, lands[i].y - 3, 800 - 0.1f * (i % 4) - 0.1f);
							}
							_tmpEffect.colorR = _backgroundColor.r;
							_tmpEffect.colorG = _backgroundColor.g;
							_tmpEffect.colorB = _backgroundColor.b;
							_tmpEffect.colorA = _backgroundColor.a;
							_tmpEffect.RenderColor();
						}
					}
					
				}
			}else{
				break;
			}
		}
		
		// Landing and collision use the tiles under the body's right and left edges. If either
		// index falls outside the map, the rest of ManageMotion is skipped for this frame.
		checkLandIndex = _playerMapNowIndex;
		checkLandIndex_spare = _playerMapNowIndex_spare;
		
		
		if(checkLandIndex < 0 || checkLandIndex >= mapData.Count || checkLandIndex_spare < 0 || checkLandIndex_spare >= mapData.Count){
			return;
		}
		
		landData0 = mapData[checkLandIndex];
		landData1 = mapData[checkLandIndex_spare];
		// Item tiles are read as their plain level.
		if(landData0 > 900){
			landData0 -= 900;
		}
		if(landData1 > 900){
			landData1 -= 900;
		}

		if(checkLandIndex > 0 && checkLandIndex_spare > 0){
			// In the air, the right-edge tile is checked first, then the left. The landing height
			// is 240 - 60 * (level - 1), so level 2 gives 180. The lower bound adds this frame's
			// fall dy scaled to 60 fps, and a previous tile that is a gap gives a front height of
			// -1000.
			if(player.isAir){
				landData = -1;
				landData_front = -1000;
				
				if(landData0 > 0){						//먼저 오른발
					landData = landData0;
					landData_front = mapData[checkLandIndex - 1];
					if(landData_front > 900){
						landData_front -= 900;
					}
				}else if(landData1 > 0){				//왼발
					landData = landData1;
					landData_front = mapData[checkLandIndex_spare - 1];
					if(landData_front > 900){
						landData_front -= 900;
					}
				}
				
				//블록이 있다면
				if(landData > 0 && player.isLastBoosting == false){				//부스팅할때는 발판 무시..
					landY_tmp = _landingHor_standard - 60 * (landData - 1);
					landY_min_tmp = landY_tmp + player.dy * (Time.deltaTime / 0.0166666f);
					landY_front_tmp = _landingHor_standard - 60 * (landData_front - 1);
					if(landData_front == 0){
						landY_front_tmp = -1000;
					}
					
					
					// A big player stands 65 higher.
					if(player.isBig == true){
						landY_tmp += 65;
						landY_min_tmp += 65;
					}
						
						
					//랜딩
					if(landY_tmp >= player.y ){
						// The tutorial always snaps down onto the tile. Otherwise the player lands
						// when within one frame's fall of the top or not above the previous tile's
						// top; failing both, the player hit the tile's side and is pushed back so
						// the land body's right edge meets the tile's x.
						if(playStatus == STATUS_TUTORIAL){
							//튜토리얼일때는 내려찍힘
							player.Land();
							player.y = landY_tmp;
							_playerLastStandingLevel = landData;
							
						}else if(landY_min_tmp <= player.y || landY_front_tmp >= player.y){
							//착지! 
							player.Land();
							player.y = landY_tmp;
							_playerLastStandingLevel = landData;
							
							//호수 처리
							if(player.isBig == true){
								CreateFieldEffect("pop", player.x + 40, landY_tmp + 60);
							}
							
						}else if(checkLandIndex >= mapStartIndex){		//빈중간 발판 처리
							//ㅇ 이걸끄면 발판끼리 겹치는 사이로 지나가버림.
							player.SetBodyIndex(Player.BODY_TYPE_LAND);
							float tmp_changeX = player.body_right - player.body_center_x;
							player.x = lands[checkLandIndex - mapStartIndex].x - tmp_changeX;
							player.SetBodyIndex(Player.BODY_TYPE_BASE);			//주의!
						}
						
					}
				}
			}else if(landData0 != _playerLastStandingLevel && player.isDash == false){
				if(landData0 != 0 && landData0 < _playerLastStandingLevel){
					player.SetBodyIndex(Player.BODY_TYPE_LAND);
					float tmp_changeX = player.body_right - player.body_center_x;
					if(checkLandIndex - mapStartIndex >= 0){
						player.x = lands[checkLandIndex - mapStartIndex].x - tmp_changeX;
						player.SetBodyIndex(Player.BODY_TYPE_BASE);			//주의!
					}
				}else if(landData1 != _playerLastStandingLevel){
					player.Jump(true);
				}
			}
		}
		
		//측정된 플레이어의 발밑과 그림자의 거리
		
		
		if(shadowY > player.body_bottom){
			
			// The shadow is hidden when the player's feet are below the tile top.
			shadow.x = player.x;
			shadow.y = -1000;
			shadow.RenderPosition();
			
		}else{
			if(player.vehicle == string.Empty){
				_instantBounds = player.ani.GetBounds();
			}else{
				_instantBounds = player.GetVehicleObject().ani.GetBounds();
			}
			
			// The shadow x follows the visible sprite's centre, using the vehicle's bounds when a
			// vehicle is ridden.
			shadow.x = player.x + _instantBounds.center.x;
			shadow.y = shadowY;
			shadow.RenderPosition();
			
			// The shadow fades and shrinks over 700 units of height: 350 above the tile gives
			// scale and alpha 0.5.
			_tmpShadowDistanceScale = (700 + shadowY - player.body_bottom) / 700;
			
			if(player.y < 0){
				shadow.scaleX = 0;
			}else{
				shadow.scaleX = _instantBounds.size.x * (float)player.scaleX / 53 * 0.9f * _tmpShadowDistanceScale;
			}
			
			shadow.RenderScale();
			shadow.colorA = _tmpShadowDistanceScale;
			shadow.RenderColor();
		}
		
		
		// The land pet always checks tile slot 12 of the window.
		checkLandIndex = 10 + 2;
		checkLandIndex_spare = 10 + 2 + 2;
		
		
		if(playStatus == STATUS_INTRO){
			shadow_pet.x = petLand.x + _instantBounds.center.x;
			shadow_pet.y = -1000;
			shadow_pet.RenderPosition();
		}else{
			// The pet cannot sink below 30 above that tile, and its shadow sits 57 below the tile.
			if(petLand.y < lands[checkLandIndex].y + 30){
				petLand.Land();
				petLand.y = lands[checkLandIndex].y + 30;
			}
			petLand.lastCheckedLandY = lands[checkLandIndex].y;
			
			_instantBounds = petLand.ani.GetBounds();
			
			shadow_pet.x = petLand.x + _instantBounds.center.x;
			shadow_pet.y = lands[checkLandIndex].y - 57;
			shadow_pet.RenderPosition();
			
			_tmpShadowDistanceScale = (700 + shadow_pet.y - petLand.body_bottom) / 700;
			
			if(petLand.y < 0){
				shadow_pet.scaleX = 0;
			}else{
				shadow_pet.scaleX = _instantBounds.size.x * (float)petLand.scaleX / 53 * 0.9f * _tmpShadowDistanceScale;
			}
			
			shadow_pet.RenderScale();
			shadow_pet.colorA = _tmpShadowDistanceScale;
			shadow_pet.RenderColor();
		}
		
		// Positions are drawn after every landing correction made this frame.
		petSky.RenderPosition();
		player.RenderPosition();
		petLand.RenderPosition();
		
		//코인
		coinFieldManager.InitSearch();
		while(coinFieldManager.IsLeftNextObject()){
			_tmpCoin = (Coin)coinFieldManager.GetNextFieldObject();
			if(_tmpCoin == null){
				ActivationErrorCount();
			}else{
				_tmpCoin.MoveAndUpdate(distance);
				_tmpCoin.RenderPosition();
			}
		}
		//Hurdle1f;
		hurdle1fFieldManager.InitSearch();
		while(hurdle1fFieldManager.IsLeftNextObject()){
			_tmpHurdle = (Hurdle)hurdle1fFieldManager.GetNextFieldObject();
			if(_tmpHurdle == null){
				ActivationErrorCount();
			}else{
				_tmpHurdle.MoveAndUpdate(distance, hurdle1fFieldManager);
				_tmpHurdle.RenderPosition();
			}
		}
		//Hurdle2f;
		hurdle2fFieldManager.InitSearch();
		while(hurdle2fFieldManager.IsLeftNextObject()){
			_tmpHurdle = (Hurdle)hurdle2fFieldManager.GetNextFieldObject();
			if(_tmpHurdle == null){
				ActivationErrorCount();
			}else if(_tmpHurdle != null){
				_tmpHurdle.MoveAndUpdate(distance, hurdle2fFieldManager);
				_tmpHurdle.RenderPosition();
			}
		}
		//Icevolt;
		icevoltFieldManager.InitSearch();
		while(icevoltFieldManager.IsLeftNextObject()){
			_tmpHurdle = (Hurdle)icevoltFieldManager.GetNextFieldObject();
			if(_tmpHurdle == null){
				ActivationErrorCount();
			}else if(_tmpHurdle != null){
				_tmpHurdle.MoveAndUpdate(distance, icevoltFieldManager);
				_tmpHurdle.RenderPosition();
			}
		}
		//Cloud;
		cloudFieldManager.InitSearch();
		while(cloudFieldManager.IsLeftNextObject()){
			_tmpCloud = (Cloud)cloudFieldManager.GetNextFieldObject();
			if(_tmpCloud == null){
				ActivationErrorCount();
			}else{
				_tmpCloud.MoveAndUpdate(distance);
				_tmpCloud.RenderPosition();
			}
		}
		//Fireball;
		fireballFieldManager.InitSearch();
		while(fireballFieldManager.IsLeftNextObject()){
			_tmpFireball = (Fireball)fireballFieldManager.GetNextFieldObject();
			if(_tmpFireball == null){
				ActivationErrorCount();
			}else if(_tmpFireball != null){
				_tmpFireball.MoveAndUpdate(distance);
				_tmpFireball.RenderPosition();
			}
		}
		//effect;
		effectFieldManager.InitSearch();
		while(effectFieldManager.IsLeftNextObject()){
			_tmpEffect = (Effect)effectFieldManager.GetNextFieldObject();
			if(_tmpEffect == null){
				ActivationErrorCount();
			}else if(_tmpEffect != null){
				_tmpEffect.MoveAndUpdate(distance);
				_tmpEffect.RenderPosition();
			}
		}
		//effect3D;
		effect3DFieldManager.InitSearch();
		while(effect3DFieldManager.IsLeftNextObject()){
			_tmpParticle3D = (Particle3D)effect3DFieldManager.GetNextFieldObject();
			if(_tmpParticle3D == null){
				ActivationErrorCount();
			}else if(_tmpParticle3D != null){
				_tmpParticle3D.MoveAndUpdate(distance);
				_tmpParticle3D.RenderPosition();
			}
		}
		
		//label;
		labelFieldManager.InitSearch();
		while(labelFieldManager.IsLeftNextObject()){
			_tmpFieldLabel = labelFieldManager.GetNextFieldLabel();
			if(_tmpFieldLabel == null){
				ActivationErrorCount();
			}else if(_tmpFieldLabel != null){
				_tmpFieldLabel.MoveAndUpdate(distance);
				_tmpFieldLabel.RenderPosition();
			}
		}
		
		
		//isAllKilling 이펙트다 끝나면....
		if(isAllKilling && !allKillEffect.particle.isPlaying){
			isAllKilling = false;
			allKillEffect.gameObject.SetActiveRecursively(false);
			allKillEffect.x = -1000;
			allKillEffect.y = -1000;
			allKillEffect.RenderPosition();
		}
		
		EffectManager.GetInstance().RefreshSnowEmitterSpeed();
		
		if(player.isDied == false){
			if(playStatus != STATUS_INTRO){
				// Deaths: falling below y -200 or being pushed past x -180. The cause is logged
				// only when not dashing. Distance beyond 100000000 stops all item effects and also
				// kills the player.
				if(player.y < -200){
					if(!player.isDash && player.isDied == false){
						PlayerInfo.GetInstance().WriteLog("DIE_FALL", (int)GameData.distance);
					}
					player.Die();
				}else if(player.x < -180){
					if(!player.isDash && player.isDied == false){
						PlayerInfo.GetInstance().WriteLog("DIE_BUMP", (int)GameData.distance);
					}
					player.Die();
				}else if((float)distance > 100000000){
					itemStatusManager.StopAllItemEffects();
					player.Die();
				}
			}
		}
	}
	
	/**
	 * 현재 유물에 에러카운트+1. 특정값에 도달하면 다시시작하게 끊어버림.
	 */
	public void ActivationErrorCount(){
		// The sixth null pooled object since GameStart freezes time and quits the application.
		_errorCount++;
		if(_errorCount > 5){
			UnityEngine.Time.timeScale = 0;
			UnityEngine.Application.Quit();
		}
	}
	
	/**
	 * 필드아이템 만들기
	 */
	private bool CreateFieldItem(int laneIndex_p, int mapIndex_p) {
		// Returns true when any coin slot is positive. Slot i uses x ± 20 by i % 4, a base y of
		// 625 or 565, and drops 120 per row i / 4; for example, slot 6 gives land x - 20 and y
		// 445. Coins join the current group, and only slots 0 to 7 feed the sky pet's counters.
		returnValue1 = false;
		fieldItems = mapItemData[mapIndex_p];
		if(fieldItems != null){
			_i_tmp2 = 0;
			while(_i_tmp2 < fieldItems.Length){
				if(fieldItems[_i_tmp2] > 0){
					returnValue1 = true;
					_tmpCoin = (Coin)coinFieldManager.GetNewObject();
					int mod = _i_tmp2 % 4;
					float div = _i_tmp2 / 4;
					switch(mod){
						case 0 :  _tmpCoin.x = lands[laneIndex_p].x - 20; 
								 _tmpCoin.y = 625 - 120 * div; 
								 break;
						case 1 : _tmpCoin.x = lands[laneIndex_p].x + 20; 
								 _tmpCoin.y = 625 - 120 * div; 
								 break;
						case 2 : _tmpCoin.x = lands[laneIndex_p].x - 20; 
								 _tmpCoin.y = 565 - 120 * div; 
								 break;
						case 3 : _tmpCoin.x = lands[laneIndex_p].x + 20; 
								 _tmpCoin.y = 565 - 120 * div; 
								 break;
					}
					
					_tmpCoin.Init(fieldItems[_i_tmp2], _tmpCoin.x, _tmpCoin.y, distance);
					if(_tmpCoin.IsCoin()){
						if(coinGroupNums[coinGroupNumIndex] == 0){
							coinGroupFails[coinGroupNumIndex] = false;
						}
						_tmpCoin.itemGroup = coinGroupNumIndex;
						coinGroupNums[coinGroupNumIndex]++;
					}
					if(petSky.isReady == true){
						int coinIndex = -1;
						if(_i_tmp2 == 0 || _i_tmp2 == 1){
							coinIndex = 0;
						}else if(_i_tmp2 == 2 || _i_tmp2 == 3){
							coinIndex = 1;
						}else if(_i_tmp2 == 4 || _i_tmp2 == 5){
							coinIndex = 2;
						}else if(_i_tmp2 == 6 || _i_tmp2 == 7){
							coinIndex = 3;
						}
						if(coinIndex > -1){
							_airCoinCount[coinIndex]++;
							if(_airCoinCount[coinIndex] >= 2){
								petSky.SetTargetY(UnityEngine.Random.Range(415, 620), 1);
								_airCoinCount[0] = 0;
								_airCoinCount[1] = 0;
								_airCoinCount[2] = 0;
								_airCoinCount[3] = 0;
							}
						}
					}
				}
				_i_tmp2++;
			}
		}
		return returnValue1;
	}
	
	/**
	 * 날개 코인획득률 %당 코인으로 계산하에 코인출력.
	 */
	public void CreateFieldWingCoin(float x_p, float y_p){
		// Range(0, 100) returns 0 to 99, so a wing-coin percent of 25 spawns a type-10 coin on 25
		// of 100 values.
		if(UnityEngine.Random.Range(0, 100) < PlayerInfo.GetInstance().GetWingCoinPercent()){
			_tmpCoin = (Coin)coinFieldManager.GetNewObject();
			_tmpCoin.Init(10, x_p, y_p, distance);
		}
	}
	
	/**
	 * 필드 장애물 만들기
	 */
	private void CreateFieldHurdle(int laneIndex_p, int mapIndex_p) {
		// No hurdles during fever or hurdle lock. Code 1 to 99 is a ground hurdle (code 2 uses the
		// second pool), 100 to 299 an icevolt, 300 to 399 a cloud and 400 to 499 a fireball;
		// larger codes spawn nothing.
		if(itemStatusManager.isFever == true || itemStatusManager.isHurdleLockOn == true){
			return;
		}else{
			if(mapHurdleData[mapIndex_p] != null){
				hurdleVal = mapHurdleData[mapIndex_p];
				if(hurdleVal[0] > 0){				//하단 진행위치.
					if(hurdleVal[0] < 100){
						if(hurdleVal[0] == 2){
							_tmpHurdle = (Hurdle)hurdle2fFieldManager.GetNewObject();
						}else{
							_tmpHurdle = (Hurdle)hurdle1fFieldManager.GetNewObject();
						}
						_tmpHurdle.Init(lands[laneIndex_p].x, distance, "normal" + _stageNumber + "_" + ((int)hurdleVal[0] - 1));
						_tmpHurdle.ani.Play("normal" + _stageNumber + "_" + (hurdleVal[0] - 1));
						//높이처리
						if(hurdleVal.Length == 1){
							_tmpHurdle.y = lands[laneIndex_p].y + 430;
						}else{
							if(mapData[mapIndex_p] == 2){
								_tmpHurdle.y = 90 + 120 * hurdleVal[1] + 320 + 10;
							}else{
								_tmpHurdle.y = 90 + 120 * hurdleVal[1] + 260 + 10;
							}
						}
						
					}else if(hurdleVal[0] < 300){
						
						_tmpHurdle = (Hurdle)icevoltFieldManager.GetNewObject();
						_tmpHurdle.Init(lands[laneIndex_p].x, distance, "icevolt");
						_tmpHurdle.y = lands[laneIndex_p].y + 320 + 100 - 160;
						
						// Each icevolt, cloud or fireball also starts the devil hovering.
						devil.StartHovering();
						
					}else if(hurdleVal[0] < 400){
						
						_tmpCloud = (Cloud)cloudFieldManager.GetNewObject();
						_tmpCloud.Init(lands[laneIndex_p].x, distance);
						_tmpCloud.y = 90 + 120 * hurdleVal[1];
						
						devil.StartHovering();
						
					}else if(hurdleVal[0] < 500){
						
						_tmpFireball = (Fireball)fireballFieldManager.GetNewObject();
						_tmpFireball.Init(lands[laneIndex_p].x, distance);
						_tmpFireball.y = 90 + 120 * hurdleVal[1];
						
						devil.StartHovering();
						
					}
				}
			}
		}

	}
	
	/**
	 * 필드 이펙트(2d) 생성기
	 */
	public Effect CreateFieldEffect(string type_p, float x_p, float y_p){
		// The default depth is the z of the effect pool's template object.
		return CreateFieldEffect(type_p, x_p, y_p, effectFieldManager.targetObject.transform.localPosition.z);
	}
	
	/**
	 * 필드 이펙트(2d) 생성기2
	 */
	public Effect CreateFieldEffect(string type_p, float x_p, float y_p, float depth_p){
		// The effect comes from the pool and is stamped with the current distance, so it scrolls
		// from the spot where it was made.
		_tmpEffect = (Effect)effectFieldManager.GetNewObject();
		_tmpEffect.Init(type_p, x_p, y_p, distance, depth_p);
		return _tmpEffect;
	}
	
	/**
	 * 필드 파티를 만듭니다.
	 */
	public Particle3D CreateFieldParticle(string type_p, float x_p, float y_p, float z_p){
		_tmpParticle3D = (Particle3D)effect3DFieldManager.GetNewObject();
		_tmpParticle3D.Init(type_p, x_p, y_p, z_p, distance);
		return _tmpParticle3D;
	}
	
	/**
	 * 필드라벨만들기
	 */
	public FieldLabel CreateFieldLabel(string text_p, float x_p, float y_p, string subText_p){
		// This overload always randomises the position.
		return CreateFieldLabel(text_p, x_p, y_p, true, subText_p);
	}
	
	/**
	 * 필드라벨만들기 + 필드위치랜덤
	 */
	public FieldLabel CreateFieldLabel(string text_p, float x_p, float y_p, bool isRandomPos_p, string subText_p){
		if(isRandomPos_p){
			// Integer Range excludes its maximum, so the offsets are 60 to 74 in x and 20 to 34 in
			// y.
			x_p += UnityEngine.Random.Range(60, 75);
			y_p += UnityEngine.Random.Range(20, 35);
		}
		return CreateFieldLabel(text_p, x_p, y_p, labelFieldManager.targetLabel.z, subText_p);
	}
	
	/**
	 * 필드라벨만들기 +z좌표
	 */
	public FieldLabel CreateFieldLabel(string text_p, float x_p, float y_p, float depth_p, string subText_p){
		//성능 1단계는 dash때 안나옴!!
		if(Options.staticPerformanceLevel == 1){
			// At performance level 1 no label is made during a dash, and null is returned, so
			// callers receive null then.
			if(player.isDash){
				return null;
			}
		}
		
		_tmpFieldLabel = labelFieldManager.GetNewObject();
		_tmpFieldLabel.Init(text_p, x_p, y_p, distance, depth_p, subText_p);
		return _tmpFieldLabel;
	}
	
	/**
	 * 배경갱신
	 */
	public void UpdateBackground(){
		// Retints only in a frame flagged as a speed-up. Base speed up to 900 uses clip _0 in
		// white, up to 1000 clip _1 in white, and above that clip _2 at 0.8 grey. The texture
		// offset scrolls on every call; distance 3450 gives 0.5. Before any retint, the offset is
		// applied to whatever bgMat already holds.
		if(player == null){
			return;
		}
		
		if(_isSpeedUp){
			_isChangeBackgroundColor = true;
		}else{
			_isChangeBackgroundColor = false;
		}
		
		if(_isChangeBackgroundColor){
			if(player.baseSpeed <= 800){
				bgObjects[0].ani.Play("depth" + _stageNumber + "_0");
				_backgroundColor.r = 1.0f;
				_backgroundColor.g = 1.0f;
				_backgroundColor.b = 1.0f;
				_backgroundColor.a = 1.0f;
			}else if(player.baseSpeed <= 900){
				bgObjects[0].ani.Play("depth" + _stageNumber + "_0");
				_backgroundColor.r = 1.0f;
				_backgroundColor.g = 1.0f;
				_backgroundColor.b = 1.0f;
				_backgroundColor.a = 1.0f;
			}else if(player.baseSpeed <= 1000){
				bgObjects[0].ani.Play("depth" + _stageNumber + "_1");
				_backgroundColor.r = 1.0f;
				_backgroundColor.g = 1.0f;
				_backgroundColor.b = 1.0f;
				_backgroundColor.a = 1.0f;
			}else if(player.baseSpeed <= 1100){
				bgObjects[0].ani.Play("depth" + _stageNumber + "_2");
				_backgroundColor.r = 0.8f;
				_backgroundColor.g = 0.8f;
				_backgroundColor.b = 0.8f;
				_backgroundColor.a = 1.0f;
			}else{
				bgObjects[0].ani.Play("depth" + _stageNumber + "_2");
				_backgroundColor.r = 0.8f;
				_backgroundColor.g = 0.8f;
				_backgroundColor.b = 0.8f;
				_backgroundColor.a = 1.0f;
			}
			
			bgMat = bgGO.GetComponent<MeshRenderer>().material;
			
			for(var i = 0; i < lands.Length; i++){
				lands[i].colorR = _backgroundColor.r;
				lands[i].colorG = _backgroundColor.g;
				lands[i].colorB = _backgroundColor.b;
				lands[i].colorA = _backgroundColor.a;
				lands[i].RenderColor();
			}
		}
		
		bgMat.SetTextureOffset("_MainTex", new Vector2((float)distance / 6900, 0));
	}

	/**
	 * 준비물을 채크
	 * @param	index	아이템자리
	 * @return	준비물
	 */
	public bool IsReadyItem(int index_p){
		// The stored ready-item count is cast to int; any count above 0 counts as ready.
		int num = (int)PlayerInfo.GetInstance().readyItems[index_p];
		if(num > 0){
			return true;
		}else{
			return false;
		}
		
	}
	
	/// <summary>
	/// Inserts a fever chunk just past the 20-tile window, so the visible tiles stay the same, and
	/// pads the two extra lists. It returns mapStartIndex + chunk length - 6; for example, 500 with
	/// a 60-tile chunk gives 554.
	/// </summary>
	public int InsertFeverMap(){
		_tmpMapDataArray = mapDataList.getFeverData();
		
		mapSpeedData.InsertRange(mapStartIndex + lands.Length, _tmpMapDataArray.mapSpeedDatas);
		mapData.InsertRange(mapStartIndex + lands.Length, _tmpMapDataArray.mapDatas);
		mapItemData.InsertRange(mapStartIndex + lands.Length, _tmpMapDataArray.mapItemDatas);
		mapHurdleData.InsertRange(mapStartIndex + lands.Length, _tmpMapDataArray.mapHurdleDatas);
		
		while(isUseFieldItem.Count < mapData.Count){
			isUseFieldItem.Add(false);
			mapMiddleData.Add(mapMiddleData.Count % 3);
		}
		return mapStartIndex + _tmpMapDataArray.mapDatas.Count - 6;
	}
	
	//백그라운드 처리할때 스크러블을 바로 모션설정해줌 ㅠㅠ
	private float shadowY;
	
	/// <summary>
	/// Per-frame scratch values for ManageMotion, CreateFieldItem and CreateFieldHurdle,
	/// overwritten on each use.
	/// </summary>
	private string tileType;
	private int lastLandLevel;
	private bool isCreatedItem;
	private bool _isChangeBackgroundColor;
	
	private int tmpCoinGroupNumIndex;
	
	private float tmpBonusFever;
	private int checkLandIndex;
	private int checkLandIndex_spare;
	private int landData0;
	private int landData1;
	private int landData = -1;
	private int landData_front = -1000;
	private float landY_tmp;
	private float landY_min_tmp;
	private float landY_front_tmp;
	private int[] fieldItems;
	private bool returnValue1;
	private int _i_tmp2;
	
	private float[] hurdleVal;
	
	private MapDataArray _tmpMapDataArray;

	/* 카운팅 영역 */
	private static Dictionary<string, int> cp;
	private static Dictionary<string, int> cq;
	private static Dictionary<string, int> cr;
	/* //카운팅 영역 */
	
	private void OnApplicationPause(bool flag) {
		// Pausing the application during play opens the UI pause; resuming does nothing here.
		if(flag){
			if(playStatus == STATUS_PLAY){
				UIManager.GetInstance().Pause();
			}
		}
	}
}
