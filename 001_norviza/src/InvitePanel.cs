/*
 * Shows one row of an invite list: setData binds a user record, starts that user's picture and
 * wires the row's button. setLoad starts the picture download, and a click sends an invite for the
 * stored user ID.
 */
using UnityEngine;

public class InvitePanel : MonoBehaviour 
{
	public PhotoDownLoader face;
	public UIButton	shoesBtn;
	
	int _idx;
	public string uid;
	
	lormevex.GameUser _keepedData;
	
	public void setIndex(int idx)
	{
		_idx = idx;
	}

	public void setData(object Obj)
	{
		_keepedData = (lormevex.GameUser)Obj;

		face.init(_keepedData.image_url);
		// The handler is removed before it is added, so a reused row that gets setData again still
		// sends one invite per click.
		UIEventListener.Get(shoesBtn.gameObject).onClick -= OnClickInvite;
		UIEventListener.Get(shoesBtn.gameObject).onClick += OnClickInvite;
		// the heading rows of the invite list (WEIBO_PNL, MEMBER_PNL, PHONE_PNL) have no button
		shoesBtn.gameObject.SetActiveRecursively(!_keepedData.userID.EndsWith("_PNL"));
	}
	
	void OnClickInvite(GameObject go)
	{
		NetworkManager.GetInstance().SendInvite(_keepedData.userID);
	}
	
	public void setLoad()
	{
		// Needs setData to have run first, because it reads the stored record's image URL.
		face.down(_keepedData.image_url);
	}

}
