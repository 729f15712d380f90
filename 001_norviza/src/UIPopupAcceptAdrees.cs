/*
 * Shows a message popup whose two buttons both close it. Closing also hides the result popup's
 * object and calls its CheckPopupStart. Open removes each handler before adding it, so opening the
 * popup again does not stack duplicate handlers.
 */
using UnityEngine;

public class UIPopupAcceptAdrees : MonoBehaviour
{
	public UILabel lblMsg;
	public UIButton btnOk;
	public UIButton btnCancel;
	
	public void Open( string msg )
	{
		Debug.Log("bestScore");
		gameObject.SetActiveRecursively( true );
		
		UIEventListener.Get(btnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(btnOk.gameObject).onClick += OnClickOk;
		UIEventListener.Get(btnCancel.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(btnCancel.gameObject).onClick += OnClickOk;
		
		lblMsg.text = msg;
	}
	
	public void OnClickOk(GameObject go)
	{
		// Both buttons end in the same close path.
		if( go == btnCancel.gameObject )
		{
			closePopup();
		}
		else
		{
			closePopup();
		}
	}
	
	private void closePopup()
	{
		gameObject.SetActiveRecursively( false );
		UIManager.GetInstance().popupResult.popupObject.SetActiveRecursively( false );
		UIManager.GetInstance().popupResult.CheckPopupStart();
	}
}
