/*
 * Shows one attendance day: a check mark that follows isChecked, and an item icon picked by kind
 * with an optional count beside it.
 */
using UnityEngine;

// One day of the attendance calendar: checked (already attended) or the reward of that day.
public class DailyEventIcon : MonoBehaviour
{
	public enum ITEM_KINDS {NONE, GOLD, SHOES, RUBY, SUMMON, STARTDASH, SHILD, RELAY, LASTDASH}

	public UISprite pnlCheck;
	public UISprite pnlItemIcon;
	public UILabel lblItemNum;

	private bool _isChecked;

	public bool isChecked
	{
		get { return _isChecked; }
		set
		{
			_isChecked = value;
			// The check mark's object is shown or hidden together with the flag, so set isChecked
			// rather than the field to keep them in step.
			pnlCheck.gameObject.SetActiveRecursively(value);
		}
	}

	public void showItemIcon(ITEM_KINDS kind_p)
	{
		showItemIcon(kind_p, 0);
	}

	public void showItemIcon(ITEM_KINDS kind_p, int num_p)
	{
		string spriteName = string.Empty;
		switch (kind_p)
		{
		case ITEM_KINDS.GOLD:		spriteName = "gold"; break;
		case ITEM_KINDS.SHOES:		spriteName = "shoes"; break;
		case ITEM_KINDS.RUBY:		spriteName = "ruby"; break;
		case ITEM_KINDS.STARTDASH:	spriteName = "item_1"; break;
		case ITEM_KINDS.LASTDASH:	spriteName = "item_2"; break;
		case ITEM_KINDS.SHILD:		spriteName = "item_3"; break;
		case ITEM_KINDS.RELAY:		spriteName = "item_4"; break;
		case ITEM_KINDS.SUMMON:		spriteName = "item_5"; break;
		}
		// NONE matches no case, so the sprite name stays empty and the icon object is hidden.
		pnlItemIcon.gameObject.SetActiveRecursively(kind_p != ITEM_KINDS.NONE);
		pnlItemIcon.spriteName = spriteName;
		// A count of zero or less, such as the default from the one-argument overload, leaves the
		// number label empty.
		if (num_p > 0)
			lblItemNum.text = num_p.ToString();
		else
			lblItemNum.text = string.Empty;
	}
}
