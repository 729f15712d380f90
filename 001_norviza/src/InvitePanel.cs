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
	}
	
	public void setLoad()
	{
		face.down(_keepedData.image_url);
	}

}
