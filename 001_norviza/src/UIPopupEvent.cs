/*
 * Defines two popups. UIPopupEvent opens after closing all others and hooks an empty close
 * handler. UIPopupEventReview's OK triggers the network review action and then closes the system
 * popup, while Cancel only closes it.
 */
using UnityEngine;


public class UIPopupEvent : UIPopupBase
{
	public UIPopupEvent()
	{
	}
	
	public void Open()
	{
		UIManager.GetInstance().CloseAllPopups();
		base.Open();
		
		base.gameObject.SetActiveRecursively(true);
		
		// Remove-then-add keeps one registration across repeated opens.
		base.OnCloseEvent -= CloseEvent;
		base.OnCloseEvent += CloseEvent;
	}

	private void CloseEvent()
	{
	}
}

public class UIPopupEventReview : MonoBehaviour
{
	public UIButton btnOk;
	public UIButton btnCancel;
	
	
	// Use this for initialization
	private void Start ()
	{
		UIEventListener.Get(btnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(btnOk.gameObject).onClick += OnClickOk;
		
		UIEventListener.Get(btnCancel.gameObject).onClick -= OnClickCancel;
		UIEventListener.Get(btnCancel.gameObject).onClick += OnClickCancel;
	}
	
	private void OnClickOk(GameObject go)
	{
		NetworkManager.GetInstance().GoReview();
		UISystemPopup.GetInstance().Close();
	}
	
	private void OnClickCancel(GameObject go)
	{
		UISystemPopup.GetInstance().Close();
	}
}
