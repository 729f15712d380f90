/*
 * Picks one random daily mission and checks it against the current run's GameData counters.
 * GetTodayMission builds the mission on its first call and caches it in a static field.
 * CheckComplete reads that cached mission, compares the counter for its type with the target, and
 * marks it complete.
 */
using UnityEngine;

public class MissionData {

	public const int MISSION_TYPE_SCORE = 0;
	public const int MISSION_TYPE_DISTANCE = 1;
	public const int MISSION_TYPE_MONSTER = 2;
	public const int MISSION_TYPE_BONUS = 3;
	public const int MISSION_TYPE_WINGCOIN = 4;

	/// <summary>
	/// Shared by both static methods; nothing here clears it, so the first roll holds for the rest
	/// of the process.
	/// </summary>
	static MissionData _todayMission;

	public int missionType;
	public int missionLevel;
	public string title;
	public string content;
	public int targetValue;
	public bool isComplete;

	public MissionData () {
		isComplete = false;
	}

	public static MissionData GetTodayMission () {
		if(_todayMission == null) {
			_todayMission = new MissionData();

			PlayerInfo playerInfo = PlayerInfo.GetInstance();
				// A mission the player can't take today starts already complete, so CheckComplete
				// never reports it.
				if(!playerInfo.isAvailableTodayMission) {
					_todayMission.isComplete = true;
				}
				else {
					_todayMission.isComplete = false;
				}

				// Integer Range excludes its upper bound, so this gives 0 to 4, one value per type
				// constant, and the default case isn't reached from this roll.
				_todayMission.missionType = UnityEngine.Random.Range(0,5);
				int[] goalList;
				switch(_todayMission.missionType) {
				case MISSION_TYPE_SCORE:
					goalList = new int[]{4000,7000,13000,19000,25000};
					_todayMission.title = TextDatas.MISSION_TITLE_TYPE0;
					_todayMission.content = TextDatas.MISSION_CONTENT_TYPE0;
					break;
				case MISSION_TYPE_DISTANCE:
					goalList = new int[]{300,500,1000,1500,2000};
					_todayMission.title = TextDatas.MISSION_TITLE_TYPE1;
					_todayMission.content = TextDatas.MISSION_CONTENT_TYPE1;
					break;
				case MISSION_TYPE_MONSTER:
					goalList = new int[]{10,20,30,40,50};
					_todayMission.title = TextDatas.MISSION_TITLE_TYPE2;
					_todayMission.content = TextDatas.MISSION_CONTENT_TYPE2;
					break;
				case MISSION_TYPE_BONUS:
					goalList = new int[]{15,30,45,60,80};
					_todayMission.title = TextDatas.MISSION_TITLE_TYPE3;
					_todayMission.content = TextDatas.MISSION_CONTENT_TYPE3;
					break;
				case MISSION_TYPE_WINGCOIN:
					goalList = new int[]{5,10,15,20,25};
					_todayMission.title = TextDatas.MISSION_TITLE_TYPE4;
					_todayMission.content = TextDatas.MISSION_CONTENT_TYPE4;
					break;
				default:
					goalList = new int[5];
					_todayMission.title = string.Empty;
					_todayMission.content = string.Empty;
					break;
				}
				// A higher max level allows harder goals: max level 7 gives level 0 to 2, so a
				// score mission targets 4000, 7000 or 13000.
				int maxLevel = playerInfo.GetAllCharactersAndVehiclesMaxLevel();
				if(maxLevel < 5) {
					_todayMission.missionLevel = UnityEngine.Random.Range(0,2);
				}
				else if(maxLevel < 10) {
					_todayMission.missionLevel = UnityEngine.Random.Range(0,3);
				}
				else if(maxLevel < 15) {
					_todayMission.missionLevel = UnityEngine.Random.Range(0,4);
				}
				else {
					_todayMission.missionLevel = UnityEngine.Random.Range(0,5);
				}
				
				_todayMission.targetValue = goalList[_todayMission.missionLevel];
		}
		return _todayMission;
	}

	/// <summary>
	/// Returns true only on the call where the mission first becomes complete; after that
	/// isComplete is set and later calls return false.
	/// </summary>
	public static bool CheckComplete () {
		bool resultBool = false;
		MissionData td = GetTodayMission();
		if(!td.isComplete) {
			int value = -1;
			switch(td.missionType) {
			case MISSION_TYPE_SCORE:
				value = GameData.GetTotalScore();
				break;
			case MISSION_TYPE_DISTANCE:
				// The cast applies to distance before the integer division, so 5237.8 becomes 523,
				// which meets a 500 goal.
				value = (int)GameData.distance/10;
				break;
			case MISSION_TYPE_MONSTER:
				value = GameData.number_KilledMonster;
				break;
			case MISSION_TYPE_BONUS:
				value = GameData.number_StarComboBonus;
				break;
			case MISSION_TYPE_WINGCOIN:
				value = GameData.number_WingStarBonus;
				break;
			}
			if(td.targetValue <= value) {
				td.isComplete = true;
				resultBool = true;
			}
		}
		return resultBool;
	}
}
