/*
 * Keeps the player's state on a single Unity component: currency, the selected character, vehicle
 * and pets, unlock tables, levels, best records and a per-run event log. Awake publishes the
 * instance and calls Init, which builds defaults: per-character abilities, a 51-entry pet
 * catalogue keyed by codes like PET_N_001, and a default selection. LoadLocalDatas reads
 * PlayerPrefs and then calls RefreshFromServerDatas, which overwrites most of that state from
 * lormevex.GAME_DATA unless NetworkManager.isGuest is set. Selection methods accept a code only
 * when the unlock tables allow it or isTry is set. ResetGameStartingStatus snapshots the selection
 * into nowPlayingChar/nowPlayingVehicle, and the level-bonus getters read that snapshot during a
 * run.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text;

/**
 * PlayerInfo クラス
 */
public class PlayerInfo : MonoBehaviour {

	/// <summary>
	/// Character codes act as keys into charAbillityDic, unlockCharsDic and characterLevels.
	/// SelectCharacter falls back to TYPE_CHLOE for any code that is not unlocked, unless a trial
	/// is active.
	/// </summary>
	public const string TYPE_CHLOE = "CHAR1";
	public const string TYPE_STELLA = "CHAR2";
	public const string TYPE_LEO = "CHAR3";
	public const string TYPE_KYLIE = "CHAR4";
	public const string TYPE_LUKE = "CHAR5";
	/// <summary>
	/// No-vehicle is the empty string, so checks like vehicle == TYPE_VEHICLE_NONE are the same as
	/// testing for string.Empty, which SelectVehicleNone assigns.
	/// </summary>
	public const string TYPE_VEHICLE_NONE = "";
	/// <summary>
	/// Each vehicle code maps to a fixed slot in unlockVehicles, vehicleLevels and
	/// vehicleEvolutionLevels: FENRIR 0, GRIFFIN 1, UNICON 2, WHITETIGER 3, FAUN 4. Slot order does
	/// not follow the code suffix: GRIFFIN is "RIDE3" but slot 1, and UNICON is "RIDE2" but slot 2.
	/// </summary>
	public const string TYPE_VEHICLE_FENRIR = "RIDE1";
	public const string TYPE_VEHICLE_GRIFFIN = "RIDE3";
	public const string TYPE_VEHICLE_UNICON = "RIDE2";
	public const string TYPE_VEHICLE_WHITETIGER = "RIDE4";
	public const string TYPE_VEHICLE_FAUN = "RIDE5";
	/// <summary>
	/// An empty pet code means an empty pet slot. SelectPet treats it as clearing a slot rather
	/// than looking it up.
	/// </summary>
	public const string TYPE_PET_NONE = "";

	/// <summary>
	/// Tier thresholds for TransformDecoLevel and the GetDeco*Level methods. Levels 0–4 map to 0,
	/// 5–14 to 1, 15–24 to 2, and 25 or more to 3. Trial mode reports DECOLEVEL3 as its level,
	/// which lands in tier 3.
	/// </summary>
	public const int DECOLEVEL1 = 5;
	public const int DECOLEVEL2 = 15;
	public const int DECOLEVEL3 = 25;

	/// <summary>
	/// Tag strings for WriteLog, which appends each event as "TAG:distance," to log. WriteLog
	/// accepts any string, so these are conventions, not a closed set.
	/// </summary>
	public const string LOG_DIE_FALL = "DIE_FALL";
	public const string LOG_DIE_BUMP = "DIE_BUMP";
	public const string LOG_DIE_MONSTER = "DIE_MONSTER";
	public const string LOG_DIE_FIREBALL = "DIE_FIREBALL";
	public const string LOG_DIE_CLOUD = "DIE_CLOUD";
	public const string LOG_DIE_ICEVOLT = "DIE_ICEVOLT";

	public const string LOG_REVIVE_RIDE = "REVIVE_RIDE";
	public const string LOG_REVIVE_RELAY = "REVIVE_RELAY";

	public const string LOG_ITEM_STARTDASH = "ITEM_STARTDASH";
	public const string LOG_ITEM_SHIELD = "ITEM_SHIELD";
	public const string LOG_ITEM_RELAY = "ITEM_RELAY";
	public const string LOG_ITEM_LASTSPURT = "ITEM_LASTSPURT";

	public const string LOG_RESULT_WING_STAR_NUM = "WING_NUM";
	public const string LOG_RESULT_MONSTER_KILL_NUM = "MONSTER_NUM";
	public const string LOG_RESULT_STARBONUS_NUM = "STARBONUS_NUM";
	public const string LOG_RESULT_PAUSE_NUM = "PAUSE_NUM";

	public const string LOG_FEVER_NUM = "FEVER_NUM";

	public const string LOG_FEVER = "FEVER";
	public const string LOG_END = "END";
	public const string LOG_PAUSE = "PAUSE";

	public const string LOG_RUBY_RELAY = "RUBY_RELAY";

//-------------

	private static PlayerInfo instance;

	/**
	 * 所持金
	 */
	public Xint money;

	/**
	 * 所持ジェム
	 */
	public Xint gold;

	/** 購入ボタンを押して、まだ支払っていないアイテムの値段 */
	public int willPayItemPrice;
	/** プレイヤーがまだ支払っていないアイテムのリスト str */
	public string buyItemListStr = string.Empty;

	/**
	 * プレイヤーの階級
	 */
	public int rank = 0;

	/**
	 * ジャンプ回数
	 */
	public Xint jumpCountMax;

	/**
	 * 磁石係数
	 */
	public Xfloat magnetPercent;

	/// <summary>
	/// Reset to 100 together with magnetPercent by Init and InitVehicleAbillity. None of the
	/// vehicle selectors in this class change either value afterwards.
	/// </summary>
	public Xfloat boosterMagnetPercent;

	/**
	 * 初めから持っているシールドの数
	 */
	public Xint startShieldNum;

	/**
	 * チュートリアルの段階
	 */
	public int tutorialStep;

	/**
	 * タイプ
	 */
	public string savedType;

	/// <summary>
	/// The currently selected character code, written through SelectCharacter and LoadLocalDatas.
	/// savedType above is what RemoveTryMode restores through SelectCharacter when it is non-empty.
	/// </summary>
	public string type;

	/**
	 * 乗り物
	 */
	public string savedVehicle;
	/// <summary>
	/// The current vehicle code, empty for none. savedVehicle is what RemoveTryMode restores
	/// through SelectVehicle.
	/// </summary>
	public string vehicle;

	/**
	 * ペット
	 */
	public string pet;
	/// <summary>
	/// Second pet slot. With more than one slot, SelectPet places pets whose isSky is true here and
	/// the others in pet.
	/// </summary>
	public string pet2;

	/**
	 * ペット情報
	 */
	public PetData petData;
	/// <summary>
	/// Resolved entry from petDatasDic for pet2. It is null when the slot is empty or the pet is
	/// not in the matching unlock array, and in that case pet2 is also cleared.
	/// </summary>
	public PetData petData2;

	//ゲームを始める時のレベル情報
	public LevelInfo levelInfo;

	/**
	 * 下降できるか
	 */
	public Xbool isDescent = false;

	/**
	 * １回限りの復活可能か
	 */
	public Xbool isRevivable = false;
	/**
	 * 突進できるか
	 */
	public Xbool isDashAttack = false;

	/**
	 * 滑空時間の最大値
	 */
	public Xfloat descentTimeMax = 0;

	/** 最高得点 */
	public int bestScore;
	/** 一周ランキング得点 */
	public int weekScore;

	/**
	 * 靴
	 */
	public int totalShoes;
	/// <summary>
	/// shoesLeftTime and shoesLastTime are set only in RefreshFromServerDatas, and only when the
	/// server's lifeTimeRefreshDate differs from the stored shoesLastTime. Repeated refreshes with
	/// the same date therefore keep the same values.
	/// </summary>
	public int shoesLeftTime;
	public DateTime shoesLastTime;
	public DateTime shoesRefreshTime;

	/** 今日最毎日任務達成できるか（get_todaytheme遅い） */
	public bool isAvailableTodayMission = false;

	/** フレンドのポイント */
	public int friendPoint;

	/** フレンドへパウション残る */
	public int friendLeftTodayPoint;

	/** 選択のキャラクター */
	public string nowPlayingChar;

	/** 選択の乗り物 */
	public string nowPlayingVehicle;

	/** 今日最高に稼いだ金額 */
	public int nowPlayingMaxMoney;

	/** リレイで走るキャラクター */
	public string relayReadyCharacter;

	/**
	 * プレイヤーが所有しているアイテム用のリスト
	 * 一回でもお金を使って購入したら、このリストに追加
	 */
	public Xint[] boughtItems = null;

	/// <summary>
	/// Four slots, zeroed by both Init and LoadLocalDatas. GetStartShieldNum adds one starting
	/// shield when slot 1 is positive.
	/// </summary>
	public Xint[] readyItems = null;

	/// <summary>
	/// Three slots, but LoadLocalDatas and SaveLocalDatas move only indices 0 and 1.
	/// RefreshFromServerDatas zeroes all three. IsUnlockedCharacter and SelectCharacter consult
	/// unlockCharsDic, not this array.
	/// </summary>
	public Xint[] unlockChars = null;

	/// <summary>
	/// Zero means locked. RefreshFromServerDatas zeroes every slot and sets 1 for each ride code
	/// the server lists. The SelectFenrir-style methods test this array, not unlockVehicleDic.
	/// </summary>
	public Xint[] unlockVehicles = null;

	/// <summary>
	/// Indexed by the vehicle slot order. RefreshFromServerDatas fills both arrays with int.Parse
	/// on the server's level and evolution strings, so a non-numeric string throws FormatException
	/// there.
	/// </summary>
	public Xint[] vehicleLevels = null;
	public Xint[] vehicleEvolutionLevels = null;

	/// <summary>
	/// One slot per catalogue index in each rarity (26, 10, 8 and 7, matching the pets Init
	/// creates). A slot holds the pet's code when owned and null otherwise; PlayerPrefs reads can
	/// also leave an empty string.
	/// </summary>
	public string[] unlockPetsNormal = null;
	public string[] unlockPetsRare = null;
	public string[] unlockPetsSuperrare = null;
	/// <summary>
	/// Legend unlocks come only from RefreshFromServerDatas. LoadLocalDatas and SaveLocalDatas
	/// handle the other three arrays but not this one.
	/// </summary>
	public string[] unlockPetsLegend = null;

	/// <summary>
	/// Snapshot written by SetLastInfo. last_level is always reset to 0 there, and guests get 0 for
	/// all three.
	/// </summary>
	public int last_level = 0;
	public int last_bestscore;
	public int last_rank;

	/** ペットを持っている数 */
	public Xint totalPetSlot;

	/// <summary>
	/// False after Init and set true near the end of RefreshFromServerDatas, after the guest early
	/// return. Until then Update returns at once, so neither the shoe check nor the pet timers run.
	/// </summary>
	public bool isServerDataReceived;

	/// <summary>
	/// Rebuilt from scratch by Init. GetCharacterAbillity returns the TYPE_CHLOE entry for any code
	/// not present.
	/// </summary>
	public Dictionary<string, CharacterAbillity> charAbillityDic = null;

	public int levelCharacter;

	public int levelVehicle;

	/// <summary>
	/// Key presence marks an unlocked character; the stored value is always "Y".
	/// RefreshFromServerDatas adds or overwrites entries but never removes any, and Init does not
	/// clear this dictionary.
	/// </summary>
	public Dictionary<string, string>unlockCharsDic = new Dictionary<string, string>();

	/// <summary>
	/// Cleared by Init and RefreshFromServerDatas, then refilled from the server's character data.
	/// SetLevel adds a missing key before writing it.
	/// </summary>
	public Dictionary<string, Xint> characterLevels = new Dictionary<string, Xint>();

	/// <summary>
	/// Same add-or-overwrite pattern as unlockCharsDic, and never cleared in this class.
	/// IsUnlockedVehicle reads it, while vehicle selection reads the unlockVehicles array instead.
	/// </summary>
	public Dictionary<string, string> unlockVehicleDic = new Dictionary<string, string>();

	/// <summary>
	/// Best-of records. AddHistoryData stores score plus distance here. RefreshFromServerDatas
	/// instead copies the server bestScore and derives recordScoreSub as recordScore minus
	/// recordDistance.
	/// </summary>
	public int recordScore;

	public int recordDistance;

	public int recordScoreSub;

	public int recordPlayCount;

	public int recordGetMoney;

	/// <summary>
	/// Trial flag. When set, the Select* methods skip their unlock checks. When set and tryCharCode
	/// or tryVehicleCode is non-empty, the level and deco getters return fixed top values.
	/// RemoveTryMode clears it.
	/// </summary>
	public Xbool isTry = false;

	public int messageCount;

	/// <summary>
	/// Catalogue built once per Init with 51 entries. petData and petData2 hold entries returned
	/// from this dictionary, so changes made through them, such as SetServerPetData or
	/// UpdateProductTime, are seen here too.
	/// </summary>
	public Dictionary<string, PetData> petDatasDic;
	/// <summary>
	/// Replaced by the server lists only when the server's rewardedItems is non-null and non-empty.
	/// Otherwise the previous lists stay in place.
	/// </summary>
	public List<string> rewardedItems;
	public List<int> rewardedItemCounts;

	/**
	 *  レーニング用データ
	 */
	public bool isShoesCheckLock;

	/// <summary>
	/// ResetGameStartingStatus clears each list and pushes one "+N%" string. For example, a score
	/// bonus of 12.5 becomes "+12.5%".
	/// </summary>
	public List<string> levelBonusScoreStack;
	public List<string> levelBonusMoneyStack;

	/// <summary>
	/// Accumulates WriteLog entries for one run. ResetGameStartingStatus empties it at each game
	/// start.
	/// </summary>
	public StringBuilder log;

	/// <summary>
	/// Only emptiness is tested. A non-empty value while isTry is set switches the character level
	/// and deco getters to their trial values.
	/// </summary>
	public string tryCharCode;

	public string tryVehicleCode;

	/// <summary>
	/// Last value of lormevex.GAME_DATA.getLifeTick() read by Update.
	/// </summary>
	private int leftLifeTime;

	/// <summary>
	/// Returns whichever instance ran Awake most recently, and null before any Awake.
	/// </summary>
	public static PlayerInfo GetInstance() {
		return(instance);
	}

	/**
	 * プレイヤーが何か買い物をしていて、まだ支払っていないなら、
	 * 支払っていない金額を引いた値をプレイヤーが持っているお金にして返却
	 */
	public int getMyMoney () {
		// Spendable money: the stored amount minus purchases not yet paid for. For example, money
		// 500 with willPayItemPrice 120 gives 380. The result goes negative if the pending price
		// exceeds money.
		return (int)this.money - this.willPayItemPrice;
	}

	/**
	 * ペットの状態を反映しているかもしれないフラグ
	 */
	public bool isPetProductIssue = false;

	/// <summary>
	/// The static instance is set here, before Init, so GetInstance works once Awake has run. The
	/// bonus lists and log are created here rather than in Init, so a later Init call does not
	/// recreate them. isShoesCheckLock is set here and again in Init.
	/// </summary>
	void Awake() {
		this.isShoesCheckLock=true;
		instance = this;
		
		levelBonusScoreStack = new List<string>();

		levelBonusMoneyStack = new List<string>();

		this.log = new StringBuilder();
		Init();
	}

	void Update() {
		// Skips everything during play and before the first server refresh, so the shoe check and
		// pet timers run only outside a run.
		if( Main.GetInstance().playStatus == Main.STATUS_PLAY || this.isServerDataReceived == false ){
			return;
		}

		// The request is sent only when the tick is zero or below and isShoesCheckLock is false.
		// The tick is below 2000 in that case too. Update runs every frame, so the call repeats
		// each frame while both conditions hold.
		this.leftLifeTime = lormevex.GAME_DATA.getLifeTick();
		if(this.leftLifeTime < 2000 ){
			if(!this.isShoesCheckLock && this.leftLifeTime <= 0){
				NetworkManager.GetInstance().SendCheckShoes();//ここで[shoes_check]が発生します
		  	}
		}

		// Recomputed every frame. It becomes true if any legend-tier pet with server data reaches
		// leftProductSec 0 after UpdateProductTime. A value of -1 marks pets with no running
		// timer, and RefreshFromServerDatas sets it for pets missing from the server data.
		this.isPetProductIssue = false;
		// ペットの生産チェック
		foreach( string petCode in this.petDatasDic.Keys ){
			_tmpPetData = this.petDatasDic[ petCode ];
			if( _tmpPetData.type == "L" && _tmpPetData.serverPetData != null && _tmpPetData.serverPetData.leftProductSec > -1 ){
				_tmpPetData.UpdateProductTime();
				if( _tmpPetData.serverPetData.leftProductSec == 0 ){
					this.isPetProductIssue = true;
				}
			}
		}
	}

	/// <summary>
	/// Scratch fields shared by several methods. Each use overwrites the previous contents, so a
	/// value is meaningful only within the call that just set it.
	/// </summary>
	private LevelInfo _tmpLevelInfoChar;
	private LevelInfo _tmpLevelInfoVehile;
	private CharacterAbillity _tmpCharAbillity;
	private PetData _tmpPetData;
	private float _tmpFloat;


	/**
	 * ユーザーID取得
	 */
	public string GetUserID() {
		// Reads the id straight from lormevex.GAME_DATA.localUser, so it reflects whatever user
		// data that object currently holds.
		return lormevex.GAME_DATA.localUser.userID;
	}

	/**
	 * 新しいセッションで必要な初期化
	 */
	public void Init() {

		// イベント→
		rank = 0;
		// イベント↑
		
		// ショップ→
		money = 0;
		// Init also resets currency. Any in-memory balance is lost until LoadLocalDatas or
		// RefreshFromServerDatas repopulates it.
		gold = 0;
		
		// Same baseline that InitVehicleAbillity restores whenever a vehicle is chosen or cleared.
		jumpCountMax = 2;
		magnetPercent = 100;
		boosterMagnetPercent = 100;
		
		isDescent = false;
		descentTimeMax = 0;
		isRevivable = false;
		
		isAvailableTodayMission = false;
        // Records start at zero and are restored from PlayerPrefs or the server later.
        recordScore = 0;
		recordDistance = 0;
		recordScoreSub = 0;
		recordPlayCount = 0;
		recordGetMoney = 0;
		// ショップ↑
		
		// チュートリアルフラグ
		tutorialStep = -1;
		
		// ペットを持っている数
		totalPetSlot = 1;
		
		// Keeps Update idle until the next successful RefreshFromServerDatas.
		isServerDataReceived = false;
		
		// キャラクター能力データを生成していく→
		charAbillityDic = new Dictionary<string, CharacterAbillity>();
		
		// TYPE_CHLOE gets default abilities and the others get non-zero ability fields.
		// GetBonusMonsterScoreScale and GetBonusStarComboScale only test these fields for > 0 and
		// return fixed scales (2 and 5), not the stored numbers.
		charAbillityDic.Add( TYPE_CHLOE, new CharacterAbillity() );
		
		charAbillityDic.Add( TYPE_STELLA, new CharacterAbillity() );
		charAbillityDic[TYPE_STELLA].charAbillity_monsterkillDoubleBonus = 2;
		
		charAbillityDic.Add( TYPE_LEO, new CharacterAbillity() );
		charAbillityDic[TYPE_LEO].charAbillity_starBonusDoubleBonus = 2;
		
		charAbillityDic.Add( TYPE_KYLIE, new CharacterAbillity() );
		charAbillityDic[TYPE_KYLIE].charAbillity_startdash = 2;
		charAbillityDic[TYPE_KYLIE].charAbillity_feverScoreBonus = 2;
		
		charAbillityDic.Add( TYPE_LUKE, new CharacterAbillity() );
		charAbillityDic[TYPE_LUKE].charAbillity_startdash = 2;
		charAbillityDic[TYPE_LUKE].charAbillity_dashScoreBonusMultiple = 3;
		// キャラクター能力データを生成していく↑
		
		//お試し中は靴を消費しないフラグ初期値設定
		this.isShoesCheckLock=true;
		
		// ショップ用
		readyItems = new Xint[4];
		// Slot 1 is read by GetStartShieldNum.
		readyItems[0] = 0;
		readyItems[1] = 0;
		readyItems[2] = 0;
		readyItems[3] = 0;

		// Eight slots. RefreshFromServerDatas copies localUser.items into them by index, and
		// SaveLocalDatas writes exactly eight.
		boughtItems = new Xint[8];
		for( int i=0; i < boughtItems.Length; i++ ) {
			boughtItems[i] = 0;
		}
		
		unlockChars = new Xint[3];
		for( int i=0; i < unlockChars.Length; i++ ) {
			unlockChars[i] = 0;
		}
		
		unlockVehicles = new Xint[5];
		for( int i=0; i < unlockVehicles.Length; i++ ) {
			unlockVehicles[i] = 0;
		}

		// Array sizes must match the catalogue loops below, because PetData.index is used directly
		// as the slot index.
		unlockPetsNormal = new string[26];
		for( int i=0; i < unlockPetsNormal.Length; i++ ) {
			unlockPetsNormal[i] = null;
		}
		
		unlockPetsRare = new string[10];
		for( int i=0; i < unlockPetsRare.Length; i++ ) {
			unlockPetsRare[i] = null;
		}
		
		unlockPetsSuperrare = new string[8];
		for( int i=0; i < unlockPetsSuperrare.Length; i++ ) {
			unlockPetsSuperrare[i] = null;
		}
		
		unlockPetsLegend = new string[7];
		for( int i=0; i < unlockPetsLegend.Length; i++ ) {
			unlockPetsLegend[i] = null;
		}

		// Only the contents are cleared; the dictionary object itself is kept.
		characterLevels.Clear();
		vehicleLevels = new Xint[5];
		for( int i=0; i < vehicleLevels.Length; i++ ){
			vehicleLevels[i] = 0;
		}
		
		vehicleEvolutionLevels = new Xint[5];
		for( int i=0; i < vehicleEvolutionLevels.Length; i++ ){
			vehicleEvolutionLevels[i] = 0;
		}
		
		petDatasDic = new Dictionary<string, PetData>();
		// Builds zero-padded codes: i=0 gives "PET_N_001" and i=25 gives "PET_N_026". The stored
		// index is the zero-based slot in unlockPetsNormal, and isSky here is true only for
		// numbers 1–13.
		for (int i=0; i<26; i++) {
			string petCode = string.Format( "PET_N_{0:D3}", i+1 );
			petDatasDic[petCode] = new PetData();
			petDatasDic[petCode].code = petCode;
			petDatasDic[petCode].index = i;
			petDatasDic[petCode].type = "N";
			switch( i+1 ){
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
				petDatasDic[petCode].isSky = true;
				break;
			default:
				petDatasDic[petCode].isSky = false;
				break;
			}
		}
		
		// Rare catalogue with codes PET_R_001 to PET_R_010. Numbers 1–5 are sky pets.
		for (int i=0; i< 10; i++) {
			string petCode = string.Format( "PET_R_{0:D3}", i+1 );
			petDatasDic[petCode] = new PetData();
			petDatasDic[petCode].code = petCode;
			petDatasDic[petCode].index = i;
			petDatasDic[petCode].type = "R";
			switch( i+1 ) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				petDatasDic[petCode].isSky = true;
				break;
			default:
				petDatasDic[petCode].isSky = false;
				break;
			}
		}
		
		// Super-rare catalogue with codes PET_S_001 to PET_S_008. Numbers 1, 2 and 6 are sky pets.
		for (int i=0; i<8; i++) {
			string petCode = string.Format( "PET_S_{0:D3}", i+1 );
			petDatasDic[petCode] = new PetData();
			petDatasDic[petCode].code = petCode;
			petDatasDic[petCode].index = i;
			petDatasDic[petCode].type = "S";
			switch( i+1 ) {
			case 1:
			case 2:
			case 6:
				petDatasDic[petCode].isSky = true;
				break;
			default:
				petDatasDic[petCode].isSky = false;
				break;
			}
		}
		
		// Legend catalogue with codes PET_L_001 to PET_L_007. Numbers 1, 2, 3 and 7 are sky pets,
		// and these are the only pets whose production timers Update advances.
		for (int i=0; i<7; i++) {
			string petCode = string.Format( "PET_L_{0:D3}", i+1 );
			petDatasDic[petCode] = new PetData();
			petDatasDic[petCode].code = petCode;
			petDatasDic[petCode].index = i;
			petDatasDic[petCode].type = "L";
			switch( i+1 ) {
			case 1:
			case 2:
			case 3:
			case 7:
				petDatasDic[petCode].isSky = true;
				break;
			default:
				petDatasDic[petCode].isSky = false;
				break;
			}
		}
		
		// レジデンドペット
		petDatasDic["PET_L_001"].wingCoinMultiple = 6;
		// Each pet sets only some effect fields. Unset fields keep whatever PetData gives them at
		// construction.
		petDatasDic["PET_L_001"].moneyBonusPercent = 9;
		petDatasDic["PET_L_001"].boosterTime = 0.5f;
		
		petDatasDic["PET_L_002"].wingCoinMultiple = 8;
		petDatasDic["PET_L_002"].moneyBonusPercent = 8;
		petDatasDic["PET_L_002"].bombTime = 1.2f;
		
		petDatasDic["PET_L_003"].wingCoinMultiple = 10;
		petDatasDic["PET_L_003"].moneyBonusPercent = 5;
		petDatasDic["PET_L_003"].feverMagnetPercent = 40;
		
		petDatasDic["PET_L_004"].wingCoinMultiple = 8;
		petDatasDic["PET_L_004"].moneyBonusPercent = 9;
		petDatasDic["PET_L_004"].boosterTime = 0.5f;
		
		petDatasDic["PET_L_005"].wingCoinMultiple = 11;
		petDatasDic["PET_L_005"].moneyBonusPercent = 6;
		petDatasDic["PET_L_005"].magnetTime = 1.2f;
		
		petDatasDic["PET_L_006"].wingCoinMultiple = 12;
		petDatasDic["PET_L_006"].moneyBonusPercent = 5;
		petDatasDic["PET_L_006"].bridgeTime = 1.5f;
		
		petDatasDic["PET_L_007"].wingCoinMultiple = 8;
		petDatasDic["PET_L_007"].moneyBonusPercent = 7;
		petDatasDic["PET_L_007"].magnetTime = 1.5f;
		
		// スーパーレアペット
		petDatasDic["PET_S_001"].wingCoinMultiple = 6;
		petDatasDic["PET_S_001"].moneyBonusPercent = 3;
		petDatasDic["PET_S_001"].boosterTime = 0.5f;
		
		petDatasDic["PET_S_002"].wingCoinMultiple = 5;
		petDatasDic["PET_S_002"].moneyBonusPercent = 7;
		petDatasDic["PET_S_002"].wingCoinPercent = 10;
		
		petDatasDic["PET_S_003"].wingCoinMultiple = 8;
		petDatasDic["PET_S_003"].moneyBonusPercent = 4;
		
		petDatasDic["PET_S_004"].wingCoinMultiple = 7;
		petDatasDic["PET_S_004"].moneyBonusPercent = 4;
		petDatasDic["PET_S_004"].bombTime = 1.0f;
		
		petDatasDic["PET_S_005"].wingCoinMultiple = 6;
		petDatasDic["PET_S_005"].moneyBonusPercent = 5;
		petDatasDic["PET_S_005"].magnetTime = 1.0f;
		
		petDatasDic["PET_S_006"].wingCoinMultiple = 6;
		petDatasDic["PET_S_006"].moneyBonusPercent = 5;
		petDatasDic["PET_S_006"].bombTime = 1.0f;
		
		petDatasDic["PET_S_007"].wingCoinMultiple = 7;
		petDatasDic["PET_S_007"].moneyBonusPercent = 6;
		petDatasDic["PET_S_007"].bridgeTime = 1.0f;
		
		petDatasDic["PET_S_008"].wingCoinMultiple = 7;
		petDatasDic["PET_S_008"].moneyBonusPercent = 5;
		petDatasDic["PET_S_008"].wingCoinPercent = 10;
		
		// レアペット
		petDatasDic["PET_R_001"].wingCoinMultiple = 3;
		petDatasDic["PET_R_001"].bombTime = 0.5f;
		petDatasDic["PET_R_001"].magnetTime = 1.0f;
		
		petDatasDic["PET_R_002"].wingCoinMultiple = 3;
		petDatasDic["PET_R_002"].bombTime = 0.5f;
		petDatasDic["PET_R_002"].boosterTime = 0.5f;
		
		petDatasDic["PET_R_003"].wingCoinMultiple = 3;
		petDatasDic["PET_R_003"].magnetTime = 0.5f;
		petDatasDic["PET_R_003"].moneyBonusPercent = 3;
		
		petDatasDic["PET_R_004"].wingCoinMultiple = 4;
		petDatasDic["PET_R_004"].moneyBonusPercent = 2;
		
		petDatasDic["PET_R_005"].wingCoinMultiple = 3;
		petDatasDic["PET_R_005"].magnetTime = 1.0f;
		petDatasDic["PET_R_005"].bombTime = 0.5f;
		
		petDatasDic["PET_R_006"].wingCoinMultiple = 5;
		petDatasDic["PET_R_006"].bombTime = 0.5f;
		
		petDatasDic["PET_R_007"].wingCoinMultiple = 5;
		petDatasDic["PET_R_007"].magnetTime = 0.5f;
		petDatasDic["PET_R_007"].moneyBonusPercent = 1;
		
		petDatasDic["PET_R_008"].wingCoinMultiple = 4;
		petDatasDic["PET_R_008"].moneyBonusPercent = 1;
		
		petDatasDic["PET_R_009"].wingCoinMultiple = 3;
		petDatasDic["PET_R_009"].magnetTime = 1.0f;
		petDatasDic["PET_R_009"].moneyBonusPercent = 2;
		
		petDatasDic["PET_R_010"].wingCoinMultiple = 4;
		petDatasDic["PET_R_010"].bombTime = 0.5f;
		petDatasDic["PET_R_010"].moneyBonusPercent = 1;
		
		// ノーマルペット
		petDatasDic["PET_N_001"].wingCoinMultiple = 3;
		
		petDatasDic["PET_N_002"].wingCoinMultiple = 2;
		petDatasDic["PET_N_002"].magnetTime = 0.5f;
		
		petDatasDic["PET_N_003"].wingCoinMultiple = 2;
		petDatasDic["PET_N_003"].moneyBonusPercent = 1;
		
		petDatasDic["PET_N_004"].wingCoinMultiple = 3;
		petDatasDic["PET_N_004"].boosterTime = 0.3f;
		
		petDatasDic["PET_N_005"].wingCoinMultiple = 3;
		petDatasDic["PET_N_005"].moneyBonusPercent = 1;
		
		petDatasDic["PET_N_006"].wingCoinMultiple = 2;
		petDatasDic["PET_N_006"].bombTime = 0.5f;
		
		petDatasDic["PET_N_007"].bombTime = 0.5f;
		petDatasDic["PET_N_007"].magnetTime = 0.5f;
		
		petDatasDic["PET_N_008"].boosterTime = 0.2f;
		petDatasDic["PET_N_008"].moneyBonusPercent = 2;
		
		petDatasDic["PET_N_009"].wingCoinMultiple = 2;
		petDatasDic["PET_N_009"].magnetTime = 1.0f;
		
		petDatasDic["PET_N_010"].wingCoinMultiple = 2;
		petDatasDic["PET_N_010"].moneyBonusPercent = 1;
		
		petDatasDic["PET_N_011"].wingCoinMultiple = 3;
		petDatasDic["PET_N_011"].bombTime = 0.4f;
		
		petDatasDic["PET_N_012"].moneyBonusPercent = 1;
		petDatasDic["PET_N_012"].boosterTime = 0.4f;
		
		petDatasDic["PET_N_013"].wingCoinMultiple = 2;
		petDatasDic["PET_N_013"].magnetTime = 0.4f;
		
		petDatasDic["PET_N_014"].wingCoinMultiple = 2;
		petDatasDic["PET_N_014"].bombTime = 0.3f;
		
		petDatasDic["PET_N_015"].wingCoinMultiple = 4;
		petDatasDic["PET_N_015"].magnetTime = 0.5f;
		
		petDatasDic["PET_N_016"].moneyBonusPercent = 1;
		petDatasDic["PET_N_016"].bombTime = 1.0f;
		
		petDatasDic["PET_N_017"].wingCoinMultiple = 3;
		petDatasDic["PET_N_017"].moneyBonusPercent = 1;
		
		petDatasDic["PET_N_018"].moneyBonusPercent = 1;
		petDatasDic["PET_N_018"].magnetTime = 1.0f;
		
		petDatasDic["PET_N_019"].wingCoinMultiple = 3;
		petDatasDic["PET_N_019"].wingCoinPercent = 5;
		
		petDatasDic["PET_N_020"].moneyBonusPercent = 1;
		petDatasDic["PET_N_020"].bombTime = 0.5f;
		
		petDatasDic["PET_N_021"].wingCoinMultiple = 3;
		petDatasDic["PET_N_021"].bombTime = 0.7f;
		
		petDatasDic["PET_N_022"].bombTime = 0.5f;
		petDatasDic["PET_N_022"].magnetTime = 0.7f;
		
		petDatasDic["PET_N_023"].wingCoinMultiple = 3;
		petDatasDic["PET_N_023"].moneyBonusPercent = 1;
		
		petDatasDic["PET_N_024"].wingCoinMultiple = 4;
		petDatasDic["PET_N_024"].moneyBonusPercent = 1;
		
		petDatasDic["PET_N_025"].moneyBonusPercent = 1;
		petDatasDic["PET_N_025"].bombTime = 1.0f;
		
		// Overrides the false that the numbering switch gave this pet, so with two slots SelectPet
		// routes it to pet2.
		petDatasDic["PET_N_026"].isSky = true;
		petDatasDic["PET_N_026"].wingCoinMultiple = 2;
		petDatasDic["PET_N_026"].moneyBonusPercent = 2;
		
		// SelectCharacter falls back to TYPE_CHLOE anyway when unlockCharsDic lacks it.
		// totalPetSlot was just set to 1, so SelectPet clears the first slot, and
		// SelectVehicleNone resets the vehicle abilities.
		SelectCharacter(TYPE_CHLOE);
		SelectPet(TYPE_PET_NONE);
		SelectVehicleNone();
	}

	/**
	 * ゲーム開始した時の初期化処理
	 */
	public void ResetGameStartingStatus() {

		//ゲームを始める時のレベル情報
		GetInstance().UpdateLevelInfo();

		// Snapshots the selection for the run. The playing-level and bonus getters read these
		// fields, so selection changes during a run do not change the bonuses.
		nowPlayingChar = GetInstance().type;
		nowPlayingVehicle = GetInstance().vehicle;

		levelBonusScoreStack.Clear();
		// The score percent is not rounded, so it can show a fraction. The money percent is
		// already rounded by its getter.
		levelBonusScoreStack.Add("+"+GetPlayingLevelBonusScorePercent()+"%");

		levelBonusMoneyStack.Clear();
		levelBonusMoneyStack.Add("+"+GetPlayingLevelBonusMoneyPercent()+"%");

		//　プレー後　ログを一度クリアする
		this.log.Remove( 0, this.log.Length );
	}

	/**
	 * ローカルセーブデータ読み込み
	 */
	public void LoadLocalDatas() {
		// SetLevel writes into whatever type and vehicle are selected at this moment, before the
		// prefs selection below is applied. RefreshFromServerDatas later clears characterLevels
		// unless the player is a guest.
		SetLevel( PlayerPrefs.GetInt("level") );
		// PlayerPrefs.GetInt returns 0 for missing keys, so a first launch loads zeros.
		money = PlayerPrefs.GetInt("money");
		gold = PlayerPrefs.GetInt("gold");
		bestScore = PlayerPrefs.GetInt("bestScore");

		recordScore = PlayerPrefs.GetInt("recordScore");
		recordDistance = PlayerPrefs.GetInt("recordDistance");
		recordScoreSub = PlayerPrefs.GetInt("recordScoreSub");
		recordPlayCount = PlayerPrefs.GetInt("recordPlayCount");
		recordGetMoney = PlayerPrefs.GetInt("recordGetMoney");

		relayReadyCharacter = PlayerPrefs.GetString("relayReadyCharacter");

		// Ready items are never restored from storage and start empty on every load.
		readyItems[0] = 0;
		readyItems[1] = 0;
		readyItems[2] = 0;
		readyItems[3] = 0;

		for( int i=0; i < boughtItems.Length; i++ ) {
			boughtItems[i] = PlayerPrefs.GetInt("boughtItem"+i);
		}
		
		for( int i=0; i < 2; i++ ) {
			unlockChars[i] = PlayerPrefs.GetInt("unlockChars"+i);
		}
		
		for( int i=0; i < 5; i++ ) {
			unlockVehicles[i] = PlayerPrefs.GetInt("unlockVehicles"+i);
		}
		
		for( int i=0; i < unlockPetsNormal.Length; i++ ) {
			unlockPetsNormal[i] = PlayerPrefs.GetString("unlockPetsNormal"+i);
		}
		
		for( int i=0; i < unlockPetsRare.Length; i++ ) {
			unlockPetsRare[i] = PlayerPrefs.GetString("unlockPetsRare"+i);
		}
		
		for( int i=0; i < unlockPetsSuperrare.Length; i++ ) {
			unlockPetsSuperrare[i] = PlayerPrefs.GetString("unlockPetsSuperrare"+i);
		}

		for( int i=0; i < 5; i++ ) {
			vehicleLevels[i] = PlayerPrefs.GetInt("vehicleLevels"+i);
		}
		
		string tempSavedType = PlayerPrefs.GetString( "type" );
		if( tempSavedType == null || tempSavedType == string.Empty ){
			this.type = tempSavedType;
		}
		
		string tempSavedVehicle = PlayerPrefs.GetString( "vehicle" );
		if( tempSavedVehicle == null || tempSavedVehicle == string.Empty ){
			this.type = tempSavedVehicle;
		}
		
		string tempSavedPet = PlayerPrefs.GetString( "pet" );
		if( tempSavedPet == null || tempSavedPet == string.Empty ){
			this.type = tempSavedPet;
		}
		
		// PlayerPrefs.GetString returns "" for missing keys, which these fields treat as no
		// selection.
		type = PlayerPrefs.GetString( "type" );
		vehicle = PlayerPrefs.GetString( "vehicle" );
		pet = PlayerPrefs.GetString( "pet" );

		// The server refresh runs before the selectors below so they check up-to-date unlock
		// tables. For guests it returns at once and the prefs values stand.
		RefreshFromServerDatas();

		//リレイキャラはローカル
		//サーバから読み込んであとにキャラを読み込みます
		SelectRelayChar( relayReadyCharacter );
		
		SelectCharacter( type );
		
		// Unlike SelectVehicle, this switch maps unknown or empty codes to SelectVehicleNone,
		// resetting the vehicle abilities.
		switch( vehicle ) {
		case TYPE_VEHICLE_FENRIR:SelectFenrir();break;
		case TYPE_VEHICLE_GRIFFIN:SelectGriffin();break;
		case TYPE_VEHICLE_UNICON:SelectUnicon();break;
		case TYPE_VEHICLE_WHITETIGER:SelectWhiteTiger();break;
		case TYPE_VEHICLE_FAUN:SelectFaun();break;
		default:SelectVehicleNone();break;
		}
		
		if( pet == null || pet == string.Empty || pet == string.Empty ) {
			pet = string.Empty;
		}
		
		SelectPet( pet );
		
		if( pet2 == null || pet2 == string.Empty || pet2 == string.Empty ) {
			pet2 = string.Empty;
		}
		
		// pet2 is not read from PlayerPrefs here, so this re-applies whatever pet2 already held.
		if( totalPetSlot > 1 ){
			SelectPet( pet2 );
		}
	}

	/**
	 * サーバーデータ読み込み
	 */
	public void RefreshFromServerDatas() {
		// For guests nothing below runs, so isServerDataReceived stays false and the local values
		// remain.
		if(NetworkManager.isGuest == true){
			return;
		}    

		this.money = lormevex.GAME_DATA.money;
		this.gold = lormevex.GAME_DATA.gold;
		this.friendPoint = lormevex.GAME_DATA.friendPoint;
		this.friendLeftTodayPoint = lormevex.GAME_DATA.friendLeftTodayPoint;

		if( lormevex.GAME_DATA.rewardedItems != null && lormevex.GAME_DATA.rewardedItems.Count > 0 ){
			this.rewardedItems = lormevex.GAME_DATA.rewardedItems;
			this.rewardedItemCounts = lormevex.GAME_DATA.rewardedCounts;
		}

		bestScore = lormevex.GAME_DATA.localUser.bestScore;
		weekScore = lormevex.GAME_DATA.localUser.weekScore;
		
		// For example, a server bestScore of 5000 and bestDistance of 1800 give recordScore 5000
		// and recordScoreSub 3200.
		recordScore = bestScore;
		recordDistance = lormevex.GAME_DATA.localUser.bestDistance;
		recordScoreSub = recordScore - recordDistance;
		recordGetMoney = NetworkManager.GetInstance().GetGettingTotalMoney();
		recordPlayCount = NetworkManager.GetInstance().GetPlayNum();

		// オフライン時にセーブされたゲームデータを、サーバに表示する値に反映
		lormevex.GAME_DATA.bestScore = this.bestScore;
		lormevex.GAME_DATA.bestDistance = lormevex.GAME_DATA.localUser.bestDistance;
		lormevex.GAME_DATA.totalPlayN = this.recordPlayCount;

		totalPetSlot = lormevex.GAME_DATA.totalPetSlot;

		// Only the -1 set by Init is replaced, so the first refresh sets the step to the play
		// count (0 for a new player), and later refreshes keep it.
		if( tutorialStep == -1 ){
			tutorialStep = recordPlayCount;
		}
		
		

		//アンロックテーブルの更新
		for( int i=0; i < unlockChars.Length; i++ ) {
			unlockChars[i] = 0;
		}
		
		Dictionary<string,P_Character> tempCharacterDatas = lormevex.GAME_DATA.localUser.characterData;
		
		// Levels are rebuilt from server strings with int.Parse, which throws FormatException on a
		// non-numeric level.
		characterLevels.Clear();
		foreach( string characterCode in tempCharacterDatas.Keys ){
			string value;
			if( !this.unlockCharsDic.TryGetValue( characterCode, out value ) ){
				this.unlockCharsDic.Add( characterCode, "Y" );
			}else{
				this.unlockCharsDic[ characterCode ] = "Y";
			}

			characterLevels.Add( characterCode, int.Parse(tempCharacterDatas[characterCode].level) );
		}
		
		//アンロックテーブルの更新
		for( int i=0; i < unlockVehicles.Length; i++ ) {
			unlockVehicles[i] = 0;
		}

		//乗り物のレベル初期化と,進化状態を初期化
		for( int i=0; i < vehicleLevels.Length; i++ ){
			vehicleLevels[i] = 0;
			vehicleEvolutionLevels[i] = 0;
		}
		
		Dictionary<string,P_Ride> tempRideDatas = lormevex.GAME_DATA.localUser.rideData;
		if( tempRideDatas != null ) {
			foreach( string vehicleCode in tempRideDatas.Keys ){

				string value;
				if( !this.unlockVehicleDic.TryGetValue( vehicleCode, out value ) ){
					this.unlockVehicleDic.Add( vehicleCode, "Y" );
				}else{
					this.unlockVehicleDic[ vehicleCode ] = "Y";
				}
				
				// A ride code outside the five known constants is still recorded in
				// unlockVehicleDic but fills no array slot.
				switch( vehicleCode ){
				case TYPE_VEHICLE_FENRIR:
					vehicleLevels[0] = int.Parse( tempRideDatas[vehicleCode].level );
					vehicleEvolutionLevels[0] = int.Parse( tempRideDatas[vehicleCode].evolution );
					unlockVehicles[0] = 1;
					break;
				case TYPE_VEHICLE_GRIFFIN:
					vehicleLevels[1] = int.Parse( tempRideDatas[vehicleCode].level );
					vehicleEvolutionLevels[1] = int.Parse( tempRideDatas[vehicleCode].evolution );
					unlockVehicles[1] = 1;
					break;
				case TYPE_VEHICLE_UNICON:
					vehicleLevels[2] = int.Parse( tempRideDatas[vehicleCode].level );
					vehicleEvolutionLevels[2] = int.Parse( tempRideDatas[vehicleCode].evolution );
					unlockVehicles[2] = 1;
					break;
				case TYPE_VEHICLE_WHITETIGER:
					vehicleLevels[3] = int.Parse( tempRideDatas[vehicleCode].level );
					vehicleEvolutionLevels[3] = int.Parse( tempRideDatas[vehicleCode].evolution );
					unlockVehicles[3] = 1;
					break;
				case TYPE_VEHICLE_FAUN:
					vehicleLevels[4] = int.Parse( tempRideDatas[vehicleCode].level );
					vehicleEvolutionLevels[4] = int.Parse( tempRideDatas[vehicleCode].evolution );
					unlockVehicles[4] = 1;
					break;
				}

			}
		}

		//
		// ペットを購入して持っているか判定するデータを更新
		//

		// ペット一覧　配列を初期化
		for( int i=0; i < unlockPetsNormal.Length; i++ ) {
			unlockPetsNormal[i] = null;
		}
		for( int i=0; i < unlockPetsRare.Length; i++ ) {
			unlockPetsRare[i] = null;
		}
		for( int i=0; i < unlockPetsSuperrare.Length; i++ ) {
			unlockPetsSuperrare[i] = null;
		}
		for( int i=0; i < unlockPetsLegend.Length; i++ ) {
			unlockPetsLegend[i] = null;
		}

		// ペットを購入しているか
		if( lormevex.GAME_DATA.localUser.petData != null ){
			foreach( string petID in lormevex.GAME_DATA.localUser.petData.Keys ){
				PetData ownedPetData = this.GetPetData( petID );
				if( ownedPetData == null ){
					continue;
				}
				switch( ownedPetData.type ){
				case "R":unlockPetsRare[ownedPetData.index] = petID;break;
				case "S":unlockPetsSuperrare[ownedPetData.index] = petID;break;
				case "L":unlockPetsLegend[ownedPetData.index] = petID;break;
				// Every type other than R, S and L, including "N", goes to the normal array.
				default:unlockPetsNormal[ownedPetData.index] = petID;break;
				}
			}
		}

		//購入アイテム更新
		for( int i=0; i < boughtItems.Length; i++ ) {
			// Copies eight entries by index, so localUser.items must hold at least eight or this
			// throws IndexOutOfRangeException.
			boughtItems[i] = lormevex.GAME_DATA.localUser.items[i];
		}

		//ペットの情報更新
		if( lormevex.GAME_DATA.localUser.petData != null ){

			foreach( string petCode in petDatasDic.Keys ){
				P_Pet serverPetData = null;
				lormevex.GAME_DATA.localUser.petData.TryGetValue( petCode, out serverPetData );
				// A pet absent from the server data keeps its PetData but gets count 0 and
				// leftProductSec -1. Update then skips its timer, and the equipped-pet check below
				// drops it.
				if( serverPetData == null ){
					// サーバー取得データにそのペットのデータが無い場合
					if( petDatasDic[petCode].serverPetData != null ){
						petDatasDic[petCode].serverPetData.count = 0;
						petDatasDic[petCode].serverPetData.leftProductSec = -1;
					}
				}else{
					petDatasDic[petCode].SetServerPetData( lormevex.GAME_DATA.localUser.petData[petCode] );
				}
			}
		}
		
		//サーバから取れる靴の数なので、毎フレーム読み込まれても問題ない
		totalShoes = lormevex.GAME_DATA.life;

		if( !shoesLastTime.Equals( lormevex.GAME_DATA.lifeTimeRefreshDate ) ){
			shoesLastTime = lormevex.GAME_DATA.lifeTimeRefreshDate;
			shoesLeftTime = lormevex.GAME_DATA.lifeTime;
			//Check用の時間の再計算 
			lormevex.GAME_DATA.getLifeTick();
		}

		// ペット効果
		foreach( string petCode in lormevex.Shop.petAbillities.Keys ){
			petDatasDic[petCode].serverPetDefaultAbillity = lormevex.Shop.petAbillities[petCode];
		}
		
		isAvailableTodayMission = lormevex.GAME_DATA.isAvailableTodayMission;
		messageCount = lormevex.GAME_DATA.msgCount;
		
		// Set before the equipped-pet check, once all server fields above have been copied.
		isServerDataReceived = true;
		
		//持っているペットの数は必ず１以上
		PetData petData;
		// An equipped pet is kept only if its catalogue entry has server data with a non-zero
		// count. Otherwise both the code and the PetData reference are cleared.
		petDatasDic.TryGetValue( this.pet, out petData );
		if( petData == null || petData.serverPetData == null || petData.serverPetData.count == 0 ){
			this.pet = string.Empty;
			this.petData = null;
		}
		
		petData = null;
		petDatasDic.TryGetValue( this.pet2, out petData );
		if( petData == null || petData.serverPetData == null || petData.serverPetData.count == 0 ){
			this.pet2 = string.Empty;
			this.petData2 = null;
		}
	}

	/**
	 * ローカルデータ保存
	 */
	public void SaveLocalDatas() {
		// Guests write nothing here, so money and gold changes through AddMoney and its siblings
		// stay in memory only.
		if(NetworkManager.isGuest == true){
			return;
		}     
		
		PlayerPrefs.SetInt( "money", money );
		PlayerPrefs.SetInt( "gold", gold );
		PlayerPrefs.SetInt( "bestScore", bestScore );

		PlayerPrefs.SetString("type", type);
		PlayerPrefs.SetString("vehicle", vehicle);
		// Only the first pet slot is stored. pet2 is written neither here nor in SaveOptions.
		PlayerPrefs.SetString("pet", pet);
		
		PlayerPrefs.SetInt( "recordScore", recordScore );
		PlayerPrefs.SetInt( "recordDistance", recordDistance );
		PlayerPrefs.SetInt( "recordScoreSub", recordScoreSub );
		PlayerPrefs.SetInt( "recordPlayCount", recordPlayCount );
		PlayerPrefs.SetInt( "recordGetMoney", recordGetMoney );
		
		PlayerPrefs.SetString( "relayReadyCharacter", relayReadyCharacter );
		
		// Fixed counts: eight items, two character slots and five vehicle slots. Legend unlocks
		// and evolution levels are not stored.
		for( int i=0; i < 8; i++ ){
			PlayerPrefs.SetInt( "boughtItem"+i, boughtItems[i] );
		}

		//トレーニング購入データ
		for( int i=0; i < 2; i++ ){
			PlayerPrefs.SetInt( "unlockChars"+i, unlockChars[i] );
		}
		
		for( int i=0; i < 5; i++ ){
			PlayerPrefs.SetInt( "unlockVehicles"+i, unlockVehicles[i] );
		}
		
		for( int i=0; i < unlockPetsNormal.Length; i++ ){
			PlayerPrefs.SetString( "unlockPetsNormal"+i, unlockPetsNormal[i] );
		}
		
		for( int i=0; i < unlockPetsRare.Length; i++ ){
			PlayerPrefs.SetString( "unlockPetsRare"+i, unlockPetsRare[i] );
		}
		
		for( int i=0; i < unlockPetsSuperrare.Length; i++ ){
			PlayerPrefs.SetString( "unlockPetsSuperrare"+i, unlockPetsSuperrare[i] );
		}

		for( int i=0; i < 5; i++ ){
			PlayerPrefs.SetInt( "vehicleLevels"+i, vehicleLevels[i] );
		}
	}
	/**
	 * ローカルセーブデータファイル保存（選択しているキャラクター、乗り物、ペット）
	 */
	public void SaveOptions() {
		// Writes only the three selection keys and has no guest check, unlike SaveLocalDatas.
		PlayerPrefs.SetString("type", type);
		PlayerPrefs.SetString("vehicle", vehicle);
		PlayerPrefs.SetString("pet", pet);
	}

	/**
	 * キャラクターをアンロックしているかどうか
	 * @param	code_p	キャラクターコード
	 * @return	アンロックしているならtrue
	 */
	public bool IsUnlockedCharacter( string code_p ) {
		// Returns true only for a non-empty stored value. A missing key leaves value null, so the
		// result is false.
		string value;
		this.unlockCharsDic.TryGetValue( code_p, out value );
		if( string.IsNullOrEmpty( value ) ){
			return false;
		}
		
		return true;
	}
	/**
	 * キャラクタータイプを設定する
	 * @param	charCode_p	キャラクターコード
	 */
	public void SelectCharacter( string charCode_p ) {

		// Accepts any code while isTry is set. Otherwise an unknown code falls back to TYPE_CHLOE,
		// even if TYPE_CHLOE itself is not in unlockCharsDic.
		if( this.unlockCharsDic.ContainsKey( charCode_p ) || (bool)this.isTry == true ){
			type=charCode_p;
		}else{
			type = TYPE_CHLOE;
		}

		// リレイで走るキャラクターが選択したキャラクターと被っていたら、リレイのキャラクターを変更する
		if( !string.IsNullOrEmpty( this.relayReadyCharacter ) && this.type == this.relayReadyCharacter ){
			this.AutoSelectRelayChar();
		}
	}

	/**
	 * キャラクター能力データを取得する
	 */
	public CharacterAbillity GetCharacterAbillity_playing() {
		// Uses the run snapshot from ResetGameStartingStatus, not the current selection.
		return( GetCharacterAbillity( nowPlayingChar ) );
	}
	/**
	 * キャラクター能力データを取得する
	 * @param	code_p	キャラクターコード
	 * @return	キャラクター能力データ
	 */
	public CharacterAbillity GetCharacterAbillity( string code_p ) {
		// An unknown code gets TYPE_CHLOE's ability set.
		if( charAbillityDic.ContainsKey( code_p ) ) {
			return charAbillityDic[code_p];
		} else {
			return charAbillityDic[TYPE_CHLOE];
		}
	}

	/**
	 * 乗り物タイプを設定する(フェンリル)
	 */
	public void SelectFenrir() {
		// A locked vehicle outside trial mode becomes no vehicle. Otherwise InitVehicleAbillity
		// clears the previous vehicle's perks before this one's are applied. GetMoneyScale
		// separately checks nowPlayingVehicle for FENRIR.
		if( unlockVehicles[0] == 0 && isTry == false ){
			SelectVehicleNone();
		}else{
			vehicle = TYPE_VEHICLE_FENRIR;
			
			InitVehicleAbillity();
			
			isRevivable = true;
		}
	}

	/**
	 * 乗り物タイプを設定する(グリフォン)
	 */
	public void SelectGriffin() {
		if( unlockVehicles[1] == (Xint)0 && isTry == (Xbool)false ){
			SelectVehicleNone();
		}else{
			vehicle = TYPE_VEHICLE_GRIFFIN;
			
			InitVehicleAbillity();
			
			// Enables descent with a maximum time of 1. Other vehicles get descentTimeMax 0 from
			// InitVehicleAbillity.
			isDescent = true;
			descentTimeMax = 1f;
		}
	}

	/**
	 * 乗り物タイプを設定する(ユニコーン)
	 */
	public void SelectUnicon() {
		if( unlockVehicles[2] == (Xint)0 && isTry == (Xbool)false ){
			SelectVehicleNone();
		}else{
			vehicle = TYPE_VEHICLE_UNICON;
			
			InitVehicleAbillity();
			
			// Raises the jump limit from the default 2 to 3.
			jumpCountMax = 3;
		}
	}

	/**
	 * 乗り物タイプを設定する(白虎)
	 */
	public void SelectWhiteTiger() {
		if( unlockVehicles[3] == (Xint)0 && isTry == (Xbool)false  ){
			SelectVehicleNone();
		}else{
			vehicle = TYPE_VEHICLE_WHITETIGER;
			
			// Only the baseline abilities apply.
			InitVehicleAbillity();
		}
	}

	/**
	 * 乗り物タイプを設定する(カーバンクル)
	 */
	public void SelectFaun() {
		if( unlockVehicles[4] == (Xint)0 && isTry == (Xbool)false  ){
			SelectVehicleNone();
		}else{
			vehicle = TYPE_VEHICLE_FAUN;
			
			InitVehicleAbillity();
			
			// Runs after vehicle is set, so GetEvolutionVehicleLevel reads slot 4. For example,
			// evolution 1 gives 3 starting shields; in trial mode it gives 3 if
			// lormevex.SystemData.isAbleEvolution is set and 2 otherwise.
			startShieldNum = 2+GetEvolutionVehicleLevel();
		}
	}

	/**
	 * 乗り物タイプを設定する
	 */
	public void SelectVehicle( string vehicleCode_p ) {
		
		// There is no default case, so an empty or unknown code leaves the current vehicle and its
		// abilities unchanged.
		switch( vehicleCode_p ) {
		case TYPE_VEHICLE_FENRIR:SelectFenrir();break;
		case TYPE_VEHICLE_GRIFFIN:SelectGriffin();break;
		case TYPE_VEHICLE_UNICON:SelectUnicon();break;
		case TYPE_VEHICLE_WHITETIGER:SelectWhiteTiger();break;
		case TYPE_VEHICLE_FAUN:SelectFaun();break;
		}
	}

	/**
	 * 乗り物無し
	 */
	public void SelectVehicleNone() {
		// Clears the vehicle and restores the baseline abilities.
		vehicle = string.Empty;

		InitVehicleAbillity();
	}

	/**
	 * 乗り物能力データ初期化
	 */
	private void InitVehicleAbillity() {
		// Baseline abilities shared by Init and every vehicle selector. Each selector calls this
		// first and then sets only its own perks.
		jumpCountMax = 2;
		magnetPercent = 100;
		boosterMagnetPercent = 100;
		isDescent = false;
		descentTimeMax = 0;
		isRevivable = false;
		isDashAttack = false;

		startShieldNum = 0;
	}

	/**
	 * アンロックしている乗り物かどうか(コード指定)
	 * @param	code_p	乗り物コード
	 * @return アンロックしているならtrue
	 */
	public bool IsUnlockedVehicle( string code_p ) {
		// Same presence test as IsUnlockedCharacter, applied to unlockVehicleDic.
		string value;
		this.unlockVehicleDic.TryGetValue( code_p, out value );
		if( string.IsNullOrEmpty( value ) ){
			return false;
		}
		
		return true;
	}

	/**
	 * サーバーからデータ取ってきて、情報の更新
	 */
	public void UpdateInfoFromServerData() {

	}

	/**
	 * レベル情報を更新
	 */
	public void UpdateLevelInfo(){
		// Without a vehicle, the character level from GetLevel picks the LevelInfo. With a
		// vehicle, LevelDatas chooses from its own notion of the current vehicle.
		if(vehicle == String.Empty){
			levelInfo = LevelDatas.GetInstance().GetLevelInfoChar(GetLevel());
		}else {
			levelInfo = LevelDatas.GetInstance().GetLevelInfoNowVehicle();
		}

	}
	/**
	 * 時々サーバにつなぐので、その為にこれから使う情報を保持するメソッド
	 */

	public void SetLastInfo() {
		// The rank comes from RankingManager at call time, so calling this before the next server
		// exchange preserves the values from before that exchange.
		this.last_level = 0;
		if(!NetworkManager.isGuest){
			this.last_bestscore = lormevex.GAME_DATA.localUser.bestScore;
			this.last_rank      = RankingManager.GetInstance().GetMyRanking();
		}else{
			this.last_bestscore = 0;
			this.last_rank      = 0;
		}
		Tracer.Trace( "SAVE LAST DATA : lv="+ this.last_level +", score="+ this.last_bestscore +", rank="+ this.last_rank );
	}
	
	/**
	 * 初めからもっているシールドの数を取得
	 */
	public int GetStartShieldNum() {
		// For example, readyItems[1] = 1 with a FAUN at evolution 1 gives 1 + 3 = 4.
		int num = 0;

		if( readyItems[1] > 0 ){
			num ++;
		}

		if( startShieldNum > 0 ){
			num += startShieldNum;
		}
		return num;
	}

	/**
	 * 今持っているシールド数を取得
	 */
	public int GetLeftShieldNum() {
		// Reads the live count from Main's itemStatusManager, which may differ from
		// GetStartShieldNum once a run has used shields.
		return (int)Main.GetInstance().itemStatusManager.readyShieldNum;
	}

	/*
	 * チュートリアル完了
	 */
	public void CompleteTutorial() {
		// Overwrites whatever value RefreshFromServerDatas derived from the play count.
		tutorialStep = 1;
	}

	/*
	 * お金を増やす
	 * @param	m_p	増やすお金
	 */
	public void AddMoney( int m_p ) {
		// Each change triggers SaveLocalDatas, which writes the whole save set for non-guests.
		// Integer arithmetic here is unchecked, so extreme values wrap.
		money = (int)money + m_p;
		
		SaveLocalDatas();
	}
	/*
	 * お金を減らす
	 * @param	m_p	減らすお金
	 */
	public void RemoveMoney( int m_p ) {
		// There is no lower bound, so money can go negative.
		money = (int)money - m_p;

		SaveLocalDatas();
	}
	/*
	 * ジェムを増やす
	 * @param	m_p	増やすジェム
	 */
	public void AddGold( int m_p ) {
		gold = (int)gold + m_p;
		
		SaveLocalDatas();
	}
	/*
	 * ジェムを減らす
	 * @param	m_p	減らすジェム
	 */
	public void RemoveGold( int m_p ) {
		gold = (int)gold - m_p;

		SaveLocalDatas();
	}

	/*
	 * ペットの選択を空にする（１個か、２個両方かを判定して、選択を解除する）
	 */
	public void SelectPetAllNone() {

		// Clears both slots and both resolved references regardless of totalPetSlot.
		pet = TYPE_PET_NONE;

		pet2 = TYPE_PET_NONE;

		petData = null;
		
		petData2 = null;
	}

	/*
	 * お試し中の上書きされたデータをバッグアップからもとに戻す
	 */
	public void RemoveTryMode() {
		
		// isTry is cleared first so that the restoring selectors apply the normal unlock checks.
		// If a saved code is empty, the trial selection stays in type or vehicle.
		this.isTry = false;
		this.tryCharCode = "";
		this.tryVehicleCode = "";
		
		if(!String.IsNullOrEmpty(savedType)){
			SelectCharacter(savedType);
			savedType = "";
		}
		
		if(!String.IsNullOrEmpty(savedVehicle)){
			SelectVehicle(savedVehicle);
			savedVehicle = "";
		}
	}

	/*
	 * ペットをつける
	 * ペットの重複がないか認識するのは、ここ
	 * @param	petCode_p	つけるペットのコード
	 */
	public void SelectPet( string petCode_p ) {

		//０にすればつける指定　1にすればやり１にセットする２にすればやり2にセット
		int petFilter = 0;

		// With one slot everything goes to slot 1. With two slots, an empty code fills slot 1 if
		// it is empty, else slot 2. If both are occupied petFilter stays 0 and the else branch
		// clears slot 2. A real code goes to slot 2 if isSky, else slot 1. Codes must exist in
		// petDatasDic, because GetPetData returns null otherwise.
		if(totalPetSlot == 1){
			//ペットスロット１の人は、無条件に１に代入、２は無理
			petFilter = 1;
		}else if(petCode_p == string.Empty){ //この段階で、petCode_pは代入されている
			//ペットなしに設定する場合は、入っていないスロットに強制的にはめる
			if( this.pet == string.Empty ){
				petFilter = 1;
			}else if( this.pet2 == string.Empty ){
				petFilter = 2;
			}
		}else{
			//skyフラグを見て、空飛ぶペットは２の方にはまる空なし１には弾かれる
			PetData tempPetData = GetPetData( petCode_p );
			if( tempPetData.isSky ){
				petFilter = 2;
			}else{
				petFilter = 1;
			}
		}

		if( petFilter == 1 ){
			//ペットの１にあたる場合
			this.pet = petCode_p;
			if( pet == string.Empty || pet == string.Empty ) {
				pet = string.Empty;
				petData = null;
			} else {
				// The pet is accepted only if its rarity array holds a non-null entry at its
				// index. A rejected pet leaves both pet and petData empty.
				petData = GetPetData( petCode_p );
				switch( petData.type ){
				case "R":
					if( this.unlockPetsRare[petData.index] == null ){
						petData = null;
					}
					break;
				case "S":
					if( this.unlockPetsSuperrare[petData.index] == null ){
						petData = null;
					}
					break;
				case "L":
					if( this.unlockPetsLegend[petData.index] == null ){
						petData = null;
					}
					break;
				default:
					if( this.unlockPetsNormal[petData.index] == null ){
						petData = null;
					}
					break;
				}
			}
			if( petData == null ) {
				pet = string.Empty;
			}
		}else{
			//ペットの２にあたる場合
			this.pet2 = petCode_p;
			// Mirror of the slot 1 logic, writing pet2 and petData2.
			if( pet2 == string.Empty || pet2 == string.Empty ) {
				pet2 = string.Empty;
				petData2 = null;
			} else {
				petData2 = GetPetData( petCode_p );
				switch( petData2.type ){
				case "R":
					if( this.unlockPetsRare[petData2.index] == null ){
						petData2 = null;
					}
					break;
				case "S":
					if( this.unlockPetsSuperrare[petData2.index] == null ){
						petData2 = null;
					}
					break;
				case "L":
					if( this.unlockPetsLegend[petData2.index] == null ){
						petData2 = null;
					}
					break;
				default:
					if( this.unlockPetsNormal[petData2.index] == null ){
						petData2 = null;
					}
					break;
				}
			}
			if( petData2 == null ) {
				pet2 = string.Empty;
			}
		}
	}

	/*
	 * デコの生成レベルを判定
	 */
	public int TransformDecoLevel ( int lv ) {

		// For example, 4 gives 0, 5 and 14 give 1, 15 gives 2, and 25 or more gives 3.
		if( lv < DECOLEVEL1 ) {
			return 0;
		}
		if( lv < DECOLEVEL2 ) {
			return 1;
		}
		if( lv < DECOLEVEL3 ) {
			return 2;
		}

		return 3;
	}

	/*
	 * デコの生成レベルを取得
	 */
	public int GetDecoLevel() {
		// The vehicle's level decides the tier whenever a vehicle is selected; otherwise the
		// character's level does.
		if( vehicle == TYPE_VEHICLE_NONE ) {
			return GetDecoCharacterLevel();
		}else {
			return GetDecoVehicleLevel();
		}
	}
	/*
	 * キャラデコの生成レベルを取得
	 */
	public int GetDecoCharacterLevel() {
		return GetDecoCharacterLevel( type );
	}

	/*
	 * キャラデコの生成レベルを取得
	 */
	public int GetDecoCharacterLevel( string type_p ) {

		// A trial with a character code returns the top tier directly.
		if(isTry == true && !String.IsNullOrEmpty(tryCharCode)){
			return 3;
		}

		// The level goes through the same thresholds as TransformDecoLevel.
		int lv = GetCharacterLevel( type_p );
		
		if( lv < DECOLEVEL1 ) {
			return 0;
		}
		if( lv < DECOLEVEL2 ) {
			return 1;
		}
		if( lv < DECOLEVEL3 ) {
			return 2;
		}
		
		return 3;
	}

	/*
	 * 乗り物デコの生成レベルを取得
	 */
	public int GetDecoVehicleLevel() {
		return GetDecoVehicleLevel( vehicle );
	}
	
	/*
	 * 乗り物デコの生成レベルを取得
	 */
	public int GetDecoVehicleLevel( string type_p ) {

		// A trial with a vehicle code returns the top tier directly.
		if(isTry == true && !String.IsNullOrEmpty(tryVehicleCode)){
			return 3;
		}

		int lv = GetVehicleLevel( type_p );
		
		if( lv < DECOLEVEL1 ) {
			return 0;
		}
		if( lv < DECOLEVEL2 ) {
			return 1;
		}
		if( lv < DECOLEVEL3 ) {
			return 2;
		}
		
		return 3;
	}

	/*
	 * 乗り物デコの進化レベルを取得
	 */
	public int GetEvolutionVehicleLevel( ) {
		return GetEvolutionVehicleLevel( vehicle );
	}
	
	/*
	 * 乗り物デコの進化レベルを取得
	 */
	public int GetEvolutionVehicleLevel( string type_p ) {

		// During a vehicle trial, evolution is 1 only when lormevex.SystemData.isAbleEvolution is
		// set, and 0 otherwise.
		if(isTry == true && !String.IsNullOrEmpty(tryVehicleCode)){
			if(lormevex.SystemData.isAbleEvolution){
				return 1;
			}
			return 0;
		}

		// Unknown or empty codes, including no vehicle, give evolution 0.
		switch( type_p ){
		case PlayerInfo.TYPE_VEHICLE_FENRIR:return vehicleEvolutionLevels[0];
		case PlayerInfo.TYPE_VEHICLE_GRIFFIN:return vehicleEvolutionLevels[1];
		case PlayerInfo.TYPE_VEHICLE_UNICON:return vehicleEvolutionLevels[2];
		case PlayerInfo.TYPE_VEHICLE_WHITETIGER:return vehicleEvolutionLevels[3];
		case PlayerInfo.TYPE_VEHICLE_FAUN:return vehicleEvolutionLevels[4];
		default:return 0;
		}
	}
	/*
	 * プレイ中のレベルを取得（ステージやデコなどに影響を与えるが、能力には影響を与えないレベル）
	 */
	public int GetPlayingLevel() {
		
		// Reads the run snapshot, so the result is fixed for the duration of a run.
		if(nowPlayingVehicle == TYPE_VEHICLE_NONE){
			return GetCharacterLevel(nowPlayingChar);
		}else{
			return GetVehicleLevel(nowPlayingVehicle);
		}
	}
	
	/*
	 * プレイ中のレベル情報を取得
	 */
	public LevelInfo GetPlayingLevelInfo() {
		
		if(nowPlayingVehicle == TYPE_VEHICLE_NONE){
			return LevelDatas.GetInstance().GetLevelInfoChar(GetCharacterLevel(nowPlayingChar));
		}else{
			// Vehicle LevelInfo depends on both level and evolution.
			return LevelDatas.GetInstance().GetLevelInfoVehicle(GetVehicleLevel(nowPlayingVehicle), GetEvolutionVehicleLevel(nowPlayingVehicle));
		}
	}

	/*
	 * プレイ中のレベルボーナススコア％を取得
	 */
	public float GetPlayingLevelBonusScorePercent() {
		// Character and vehicle bonuses are always summed. With no vehicle, the vehicle getters
		// return 0, so a level-0, evolution-0 entry is added. For example, 3.5 + 2.0 gives 5.5.
		_tmpLevelInfoChar = LevelDatas.GetInstance().GetLevelInfoChar( GetCharacterLevel( nowPlayingChar ) );
		_tmpLevelInfoVehile = LevelDatas.GetInstance().GetLevelInfoVehicle( GetVehicleLevel( nowPlayingVehicle ), GetEvolutionVehicleLevel( nowPlayingVehicle ) );
		
		return _tmpLevelInfoChar.bonusScorePercent + _tmpLevelInfoVehile.bonusScorePercent;
	}

	/*
	 * プレイ中のレベルボーナススコア％を取得（四捨五入）
	 */
	public float GetPlayingLevelBonusScorePercentUseRound() {
		// Mathf.Round sends halves to the even neighbour: 5.5 becomes 6 but 4.5 becomes 4.
		return Mathf.Round( GetPlayingLevelBonusScorePercent() );
	}

	/*
	 * プレイ中のレベルボーナスお金％を取得
	 */
	public float GetPlayingLevelBonusMoneyPercent() {
		_tmpLevelInfoChar = LevelDatas.GetInstance().GetLevelInfoChar( GetCharacterLevel( nowPlayingChar ) );
		_tmpLevelInfoVehile = LevelDatas.GetInstance().GetLevelInfoVehicle( GetVehicleLevel( nowPlayingVehicle ), GetEvolutionVehicleLevel( nowPlayingVehicle ) );

		// Already rounded here, so the UseRound variant below returns the same value.
		return Mathf.Round( _tmpLevelInfoChar.bonusMoneyPercent + _tmpLevelInfoVehile.bonusMoneyPercent );
	}

	/*
	 * プレイ中のレベルボーナスお金％を取得（四捨五入）
	 */
	public float GetPlayingLevelBonusMoneyPercentUseRound() {
		return Mathf.Round( GetPlayingLevelBonusMoneyPercent() );
	}

	/**
	 * レベルボーナスを取得(選択中のキャラクターのレベルボーナスマネー％)
	 */
	public float GetSelectLevelBonusMoneyPercent() {
		
		// Uses the current selection rather than the run snapshot, so it reflects a pending choice
		// before a run starts.
		_tmpLevelInfoChar = LevelDatas.GetInstance().GetLevelInfoChar( GetCharacterLevel( type ) );
		_tmpLevelInfoVehile = LevelDatas.GetInstance().GetLevelInfoVehicle( GetVehicleLevel( vehicle ), GetEvolutionVehicleLevel( vehicle ) );
		
		return _tmpLevelInfoChar.bonusMoneyPercent + _tmpLevelInfoVehile.bonusMoneyPercent;
	}

	/**
	 * レベルボーナスを取得(選択中のキャラクターのレベルボーナスマネー％)　(四捨五入）
	 */
	public float GetSelectLevelBonusMoneyPercentUseRound() {
		return Mathf.Round( GetSelectLevelBonusMoneyPercent() );
	}

	/*
	 * 選択しているレベルを取得
	 */
	public int GetLevel() {

		// A vehicle's level takes precedence over the character's whenever a vehicle is selected.
		if(vehicle == TYPE_VEHICLE_NONE){
			return GetCharacterLevel();
		}else{
			return GetVehicleLevel();
		}
	}

	/*
	 * 選択しているキャラクターレベルを取得
	 */
	public int GetCharacterLevel() {
		return GetCharacterLevel(type);
	}

	/*
	 * キャラクターレベルを取得
	 */
	public int GetCharacterLevel( string type_p ) {
		// The guest check comes first, so guests get 0 even in trial mode. Trial mode then reports
		// DECOLEVEL3, and unknown codes report 0.
		if(NetworkManager.isGuest == true){
			return(0);
		}    

		if(isTry == true && !String.IsNullOrEmpty(tryCharCode)){
			return DECOLEVEL3;
		}

		if( !characterLevels.ContainsKey( type_p ) ) {
			return 0;
		}
		return characterLevels[type_p];
	}

	/*
	 * 選択しているビークルレベルを取得
	 */
	public int GetVehicleLevel() {
		return GetVehicleLevel(vehicle);
	}
	/*
	 * ビークルレベルを取得
	 * @param type_p 乗り物種類
	 */
	public int GetVehicleLevel( string type_p ) {
		// Same order as GetCharacterLevel: guest 0, then trial DECOLEVEL3, then the slot value,
		// with 0 for unknown codes.
		if(NetworkManager.isGuest == true){
			return(0);
		} 

		if(isTry == true && !String.IsNullOrEmpty(tryVehicleCode)){
			return DECOLEVEL3;
		}

		switch( type_p ){
		case PlayerInfo.TYPE_VEHICLE_FENRIR:return vehicleLevels[0];
		case PlayerInfo.TYPE_VEHICLE_GRIFFIN:return vehicleLevels[1];
		case PlayerInfo.TYPE_VEHICLE_UNICON:return vehicleLevels[2];
		case PlayerInfo.TYPE_VEHICLE_WHITETIGER:return vehicleLevels[3];
		case PlayerInfo.TYPE_VEHICLE_FAUN:return vehicleLevels[4];
		default:return(0);
		}
	}

	/**
	 * レベルを設定
	 */
	public void SetLevel(int value)
	{
		// Writes to the selected vehicle's slot, or to the character when no vehicle is selected.
		// Unknown vehicle codes are ignored.
		if(vehicle == TYPE_VEHICLE_NONE){
			if( !characterLevels.ContainsKey(type) ){
				characterLevels.Add(type,0);
			}
			characterLevels[type] = value;
		}else {
			switch( vehicle ){
				case TYPE_VEHICLE_FENRIR:vehicleLevels[0] = value;break;
				case TYPE_VEHICLE_GRIFFIN:vehicleLevels[1] = value;break;
				case TYPE_VEHICLE_UNICON:vehicleLevels[2] = value;break;
				case TYPE_VEHICLE_WHITETIGER:vehicleLevels[3] = value;break;
				case TYPE_VEHICLE_FAUN:vehicleLevels[4] = value;break;
				default:break;
			}
		}
	}

	/**
	 * リレイで走るキャラクターを選択する
	 */
	public void SelectRelayChar( string charCode_p ) {
		
		// すでに選択しているならランダム（選択できないようにしているので、これは一応。とりあえず入れておく）
		if(this.type == charCode_p){
			
			// The relay character must differ from the selected character and be unlocked.
			// Otherwise a random unlocked character is picked instead.
			AutoSelectRelayChar();
		}else if(this.unlockCharsDic.ContainsKey(charCode_p)){
			relayReadyCharacter = charCode_p;
		}else{
			
			AutoSelectRelayChar();
		}
	}

	/**
	 * ランダムでリレイに出場するキャラクターを選択する
	 */
	public void AutoSelectRelayChar() {
		
		// Candidates are every unlocked character except the selected one. Random.Range with ints
		// excludes its upper bound, so any index from 0 to Count−1 can be picked. With no
		// candidates the relay becomes empty.
		List<string> canSelectedCharCodeList = new List<string>();
		
		foreach( string characterCode in unlockCharsDic.Keys ){
			if(characterCode != this.type){
				canSelectedCharCodeList.Add(characterCode);
			}
		}
		
		if(canSelectedCharCodeList.Count > 0 ){
			int randomNum = UnityEngine.Random.Range(0, canSelectedCharCodeList.Count );
			relayReadyCharacter = canSelectedCharCodeList[randomNum];
		}else{
			relayReadyCharacter =  string.Empty;
		}
	}

	/**
	 *　一番高いキャラクターレベルか乗り物レベルを返す
	 */
	public int GetAllCharactersAndVehiclesMaxLevel() {
		
		// Starting from 0 means an empty or all-zero table returns 0.
		int maxLevel = 0;
		
		foreach( var characterCode in  characterLevels.Keys ){
			if (characterLevels[characterCode]  > maxLevel ){
				maxLevel = characterLevels[characterCode];
			}
		}

		for( int ind = 0; ind < vehicleLevels.Length; ++ind ){
			if (vehicleLevels[ind] > maxLevel ){
				maxLevel = vehicleLevels[ind];
			}
		}
		return maxLevel;
	}

	/**
	 * ペットのデータを返す
	 */
	public PetData GetPetData( string petCode ) {
		// Returns null for unknown codes, including "". A null code makes ContainsKey throw
		// ArgumentNullException.
		if( petDatasDic.ContainsKey( petCode ) ) {
			return petDatasDic[petCode];
		}
		return null;
	}

	/**
	 * まだロックしているペットの数を取得
	 */
	public int GetLeftLockPetNum() {
		
		// Counts owned pets across all four rarity arrays, skipping null and empty entries. The
		// result is the shop's pet count minus that number; for example, a 51-entry shop list with
		// 5 owned gives 46.
		int numberOfPurchase = 0;
		
		//ノーマル
		for( int i=0; i < this.unlockPetsNormal.Length; ++i ){
			
			if( this.unlockPetsNormal[i] != null && this.unlockPetsNormal[i] != string.Empty ){
				++numberOfPurchase;
			}
		}
		
		//レア
		for( int i=0; i < this.unlockPetsRare.Length; ++i ){
			if( this.unlockPetsRare[i] != null && this.unlockPetsRare[i] != string.Empty ){
				++numberOfPurchase;
			}
		}
		
		//スーパーレア
		for( int i=0; i < this.unlockPetsSuperrare.Length; ++i ){
			if( this.unlockPetsSuperrare[i] != null && this.unlockPetsSuperrare[i] != string.Empty ){
				++numberOfPurchase;
			}
		}
		
		//レジェンド
		for( int i=0; i < this.unlockPetsLegend.Length; ++i ){
			if( this.unlockPetsLegend[i] != null && this.unlockPetsLegend[i] != string.Empty ){
				++numberOfPurchase;
			}
		}

		return ShopDatas.GetInstance().petList.Count - numberOfPurchase;
	}

	/**
	 * ペットを持っているか判定
	 */
	public bool IsPetUnlock( string petId ) {
		PetData petData;
		
		petData = GetPetData( petId );
		
		if( petData == null ){
			return false;
		}
		
		switch( petData.type ){
		case "L":
			// A pet counts as owned only if its slot holds exactly its own code.
			if( this.unlockPetsLegend[petData.index] == petId ){
				return true;
			}
			break;
		case "S":
			if( this.unlockPetsSuperrare[petData.index] == petId ){
				return true;
			}
			break;
		case "R":
			if( this.unlockPetsRare[petData.index] == petId ){
				return true;
			}
			break;
		default:
			if( this.unlockPetsNormal[petData.index] == petId ){
				return true;
			}
			break;
		}
		
		return false;
	}

	/**
	 * モンスタースコアの倍率
	 */
	public float GetBonusMonsterScoreScale() {

		// Returns a fixed 2 whenever the ability field is positive, regardless of its stored
		// value.
		_tmpCharAbillity = GetCharacterAbillity_playing();
		
		if( _tmpCharAbillity.charAbillity_monsterkillDoubleBonus > 0 ) {
			return 2;
		}
		return 1;
	}

	/**
	 * スターコンボの倍率
	 */
	public float GetBonusStarComboScale() {

		// Returns 5 when the field is positive, even though Init stores 2 there.
		_tmpCharAbillity = GetCharacterAbillity_playing();
		
		if( _tmpCharAbillity.charAbillity_starBonusDoubleBonus > 0 ) {
			return 5;
		}
		return 1;
	}

	/**
	 * 倍率アイテム使用時の獲得Money倍率
	 */
	public float GetMoneyScale() {

		// Checks the run snapshot, so only a run started with FENRIR doubles money.
		if( nowPlayingVehicle == TYPE_VEHICLE_FENRIR ) {
			return 2;
		}
		return 1;
	}

	/**
	 * ウイングコインの増加パーセントを取得
	 */
	public int GetWingCoinPercent() {

		// Adds each equipped pet's wingCoinPercent to the level's rateWingCoin, then truncates.
		// For example, 12.7 + 10 gives 22.
		_tmpFloat = GetPlayingLevelInfo().rateWingCoin;
		
		// ペットによる増加パーセント加算
		if( this.pet != string.Empty ){
			
			_tmpPetData = GetPetData( this.pet );
			
			_tmpFloat += _tmpPetData.wingCoinPercent;
		}
		
		if( this.pet2 != string.Empty ){
			
			_tmpPetData = GetPetData( this.pet2 );
			
			_tmpFloat += _tmpPetData.wingCoinPercent;
		}
		
		return (int)_tmpFloat;
	}
	
	/// <summary>
	/// Counts the play and keeps the best totals. For example, score 1200 and distance 300 give a
	/// combined 1500 that replaces a lower recordScore, while the earnings simply accumulate.
	/// </summary>
	public void AddHistoryData( int score_p, int distance_p, int money_p ) {
		
		recordPlayCount++;
		
		int score = score_p + distance_p;
		
		if( recordScore < score ) {
			recordScore = score;
		}
		
		if( recordScoreSub < score_p ) {
			recordScoreSub = score_p;
		}
		
		if( recordDistance < distance_p ) {
			recordDistance = distance_p;
		}
		
		recordGetMoney += money_p;
		
		// These writes happen even for guests, unlike SaveLocalDatas.
		PlayerPrefs.SetInt( "recordScore", recordScore );
		PlayerPrefs.SetInt( "recordDistance", recordDistance );
		PlayerPrefs.SetInt( "recordScoreSub", recordScoreSub );
		PlayerPrefs.SetInt( "recordPlayCount", recordPlayCount );
		PlayerPrefs.SetInt( "recordGetMoney", recordGetMoney );
	}
	
	/// <summary>
	/// Appends one "type:distance," entry. For example, DIE_FALL at distance 1520 appends
	/// "DIE_FALL:1520,".
	/// </summary>
	public void WriteLog( string type, int distance ) {
		this.log.Append( type );
		this.log.Append( ":" );
		this.log.Append( distance.ToString() );
		this.log.Append( "," );
	}
}
