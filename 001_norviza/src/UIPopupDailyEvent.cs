/*
 * Shows a 28-day attendance reward grid. Start builds the icon grid, and Open either stores the
 * data until then or fills the grid. Days up to the current day are marked checked, and later days
 * show the reward parsed from a "KIND:count" string keyed by day number, or no icon.
 */
using UnityEngine;
using System;
using lormevex;
using System.Collections.Generic;
/**
 * class UIPopupDailyEvent
 */
public class UIPopupDailyEvent : UIPopupBase
{

	public UIButton closeBtn;

	public DailyEventIcon icon;
	public UILabel msg;

	private DailyEventIcon[] iconArr;
	private bool isStartOpen;
	private P_AttendanceEventData _data;
	private bool isStart = false;
	
	
	public void Open(P_AttendanceEventData data){



		// If Start has not built the icons yet, the data is kept and Start calls Open again once
		// the grid exists.
		if (!isStart) {
			_data = data;
			isStartOpen = true;
			return;
		}
		isStartOpen = false;
		Open();
		gameObject.SetActiveRecursively(true);
		Debug.Log ("event Opened");
		UIEventListener.Get (closeBtn.gameObject).onClick = OnClickClose;
		msg.text = data.msg;

		Dictionary<string,string> list =  data.reward;
		
		int targetDay = 0;
			// data.day is 1-based, so day 3 gives targetDay 2 and icons 0 to 2 are checked.
			targetDay = data.day-1;

		
		for(int i = 0; i < 28; i++){
				DailyEventIcon myIcon = iconArr[i];
				if(i <= targetDay){
					myIcon.isChecked = true;
				}else{
					// Reward keys are 1-based day numbers as strings, so icon 5 looks up "6".
					if(!list.ContainsKey((i+1).ToString())){
						myIcon.showItemIcon(DailyEventIcon.ITEM_KINDS.NONE);
					}else{
						setItem(myIcon,list[(i+1).ToString()]);
					}
				}
		}
		
	}

	private void setItem(DailyEventIcon icon,string data){
		// A value such as "ITM1:2" shows STARTDASH with count 2, and any unlisted kind falls back
		// to NONE.
		string kind = data.Split (':')[0];
		int num = int.Parse(data.Split (':')[1]);
		
		DailyEventIcon.ITEM_KINDS iconKind = DailyEventIcon.ITEM_KINDS.NONE;
		switch(kind){
		case "MONEY":
			iconKind = DailyEventIcon.ITEM_KINDS.GOLD;
			break;
		case "LIFE":
			iconKind = DailyEventIcon.ITEM_KINDS.SHOES;
			break;
		case "GOLD":
			iconKind = DailyEventIcon.ITEM_KINDS.RUBY;
			break;
		case "ITM5":
			iconKind = DailyEventIcon.ITEM_KINDS.SUMMON;
			break;
		case "ITM1":
			iconKind = DailyEventIcon.ITEM_KINDS.STARTDASH;
			break;
		case "ITM2":
			iconKind = DailyEventIcon.ITEM_KINDS.SHILD;
			break;
		case "ITM4":
			iconKind = DailyEventIcon.ITEM_KINDS.RELAY;
			break;
		case "ITM3":
			iconKind = DailyEventIcon.ITEM_KINDS.LASTDASH;
			break;
		}
		
		
		
		icon.showItemIcon(iconKind, num);
	}

	private void OnClickClose(GameObject go){
		Close ();
	}

	private static Dictionary<string,int> dj;







	// Use this for initialization
	void Start () {
		iconArr = new DailyEventIcon[28];
		
		float startx = -330;
		float starty = 100;
		for(int i = 0; i < 28; i++){
			DailyEventIcon obj = Instantiate(icon) as DailyEventIcon;
			obj.transform.parent = this.transform;
			// Seven columns 108 apart and four rows 64 apart, so icon 9 is in column 2, row 1, at
			// (-114, 36).
			float px = (i % 7) * 108 + startx; 
			float py = starty - ((i / 7) * 64); 
			obj.transform.localPosition = new Vector3(px,py,0);

			iconArr[i] = obj;
		}
		isStart = true;
		if(isStartOpen){
			Open(_data);
		}
	}
}
