/*
 * Lays out one mission line: a comma-formatted target number and a sprite naming the mission kind.
 * The mission type picks the sprite, and the align argument shifts the whole group sideways.
 * GetWidth returns the combined width, using the same label measure as the shift.
 */
using UnityEngine;

public class MissionInfo : MonoBehaviour 
{
	public const string ALIGN_CENTER = "CENTER";
	public const string ALIGN_LEFT = "LEFT";
	public const string ALIGN_RIGHT = "RIGHT";
	
	public UILabel      lblValue;
	public UISprite	    pnlText;

	public GameObject	mainPanel;
	
	/// <summary> 미션 아이템을 세팅한다 </summary>
	public void SetData(MissionData md_p)
	{
		// With no align given, the group is centred.
		SetData(md_p, ALIGN_CENTER);
	}
	
	/// <summary> 미션 아이템을 세팅한다 </summary>
	public void SetData(MissionData md_p, string align_p)
	{
		lblValue.text = UIManager.GetCommaScore(md_p.targetValue);
		
		// A type outside these five keeps whatever sprite was set before. Only DISTANCE gets a
		// unit suffix on the number.
		switch( md_p.missionType )
		{
		case (int)Define.MISSION_TYPE.STAGE:
			{
				pnlText.spriteName = "font_mission_01";
				break;
			}
		case (int)Define.MISSION_TYPE.DISTANCE:
			{
				lblValue.text += "m";
				pnlText.spriteName = "font_mission_02";
				break;
			}
		case (int)Define.MISSION_TYPE.ITEM:
			{
				pnlText.spriteName = "font_mission_03";
				break;
			}
		case (int)Define.MISSION_TYPE.COIN:
			{
				pnlText.spriteName = "font_mission_04";
				break;
			}
		case (int)Define.MISSION_TYPE.JEWEL:
			{
				pnlText.spriteName = "font_mission_05";
				break;
			}
		}
		
		// 폰트 => 미션명 변경으로 사이즈가 변경되면 처리를 해준다.
		pnlText.MakePixelPerfect();
				
		// 기념 0 이 아니면 좌우로 변경한다.
		float xPos = 0f;
		switch( align_p )
		{
			// Any string other than CENTER or RIGHT, null included, lands here. The group moves
			// right by the label's drawn width, its size times its scale.
			case ALIGN_LEFT:
			default:
			{
				xPos = lblValue.relativeSize.x * lblValue.transform.localScale.x;
				mainPanel.transform.localPosition = new Vector3(xPos, 0, 0);
				break;
			}
			case ALIGN_CENTER:
			{
				// Half the gap between label width and sprite width. For example, a label 120 wide
				// and a sprite 80 wide give 20.
				xPos = (lblValue.relativeSize.x * lblValue.transform.localScale.x - pnlText.transform.localScale.x) * 0.5f;
				mainPanel.transform.localPosition = new Vector3(xPos, 0, 0);
				break;
			}
			case ALIGN_RIGHT:
			{
				xPos = -(lblValue.relativeSize.x * lblValue.transform.localScale.x);
				mainPanel.transform.localPosition = new Vector3(xPos, 0, 0);
				break;
			}
		}
	}
	
	public float GetWidth()
	{
		// With those same numbers this returns 120 + 80 = 200.
		return lblValue.relativeSize.x * lblValue.transform.localScale.x + pnlText.transform.localScale.x;
	}
}
