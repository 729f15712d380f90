/*
 * Shows one received message with a sender picture, text and a button that sends a receive request
 * for that message ID. setData binds the record and builds the text, setLoad starts the picture
 * download, and a click uses the stored msgId.
 */
using UnityEngine;
using System.Text;

public class MessagePanel : MonoBehaviour 
{
    public PhotoDownLoader 	face;
	public UILabel		lblLeftHour;
	public UILabel		lblLeftMin;
	public UILabel		lblContent;
	public UIButton 	btnReceiveShoes;
	
	int _idx;
	public string uid;
	public string type;
	
	MessageData _keepedData;

	// 남은 시간.
	int _leftTick;
	int _timeVal;

	StringBuilder text = new StringBuilder();

	public void setIndex(int idx)
	{
		_idx = idx;
	}

	public void setData(object Obj)
	{
		_keepedData = (MessageData)Obj;
		
		// The handler is removed before it is added, so rebinding a reused row does not double the
		// request.
		UIEventListener.Get(btnReceiveShoes.gameObject).onClick -= OnClickReceiveShoes;
		UIEventListener.Get(btnReceiveShoes.gameObject).onClick += OnClickReceiveShoes;
		
		
		// 이름 카츠
		string name = _keepedData.name;
		// Names over seven characters keep their first seven and get "...", for example
		// "Alexandria" becomes "Alexand...".
		if( name.Length > 7 )
		{   
			name = name.Substring(0, 7)+ "...";
		}
		
		face.init(_keepedData.face_url);
		// The builder is shared between calls, so it is cleared before the new message goes in.
		text.Remove(0, text.Length);
		text.Append(_keepedData.message);
		// Each "{from}" placeholder in the message becomes the shortened sender name.
		text.Replace("{from}", name);
		lblContent.text = text.ToString();
	}

	public void setLoad()
	{
		face.down (_keepedData.face_url);
	} 
	
	void OnClickReceiveShoes(GameObject go)
	{
		NetworkManager.GetInstance().SendReceiveShoes(_keepedData.msgId);
	}
	
	void Update()
	{
		if( _keepedData != null )
		{   
			
		}	
	}
}
