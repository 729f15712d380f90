/*
 * Closes other popups, shows today's mission and refreshes advertises on open, then again about
 * once a second from Update while active.
 */
using UnityEngine;

public class UIPopupMission : UIPopupBase
{
	private MissionData missionData;
	
	public MissionInfo missionInfoPanel;

	
	public void Open()
	{
		UIManager.GetInstance().CloseAllPopups();
		
		base.Open();

		this.gameObject.SetActiveRecursively(true);
		
		
		missionData = MissionData.GetTodayMission();
		
		
		this.missionInfoPanel.SetData(missionData);
		UIManager.GetInstance().RefreshAdvertises();
	}
	
	/// <summary>
	/// Starting at 0 makes the first Update refresh at once.
	/// </summary>
	private float adverTime = 0;
	
	void Update()
	{
		if(adverTime < Time.time)
		{
			Debug.Log("REFRESH");
			UIManager.GetInstance().RefreshAdvertises();
			adverTime = Time.time + 1;
		}
	}
}
