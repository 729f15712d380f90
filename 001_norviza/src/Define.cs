/**
 * 공용 정의. MISSION_TYPE의 값은 MissionData.MISSION_TYPE_* 와 같은 순서(0~4)
 */
public class Define
{
	public enum MISSION_TYPE
	{
		STAGE = MissionData.MISSION_TYPE_SCORE,
		DISTANCE = MissionData.MISSION_TYPE_DISTANCE,
		ITEM = MissionData.MISSION_TYPE_MONSTER,
		COIN = MissionData.MISSION_TYPE_BONUS,
		JEWEL = MissionData.MISSION_TYPE_WINGCOIN
	}
}
