/*
 * Base for popups. The cancel and submit buttons both call Close, which runs the one-shot
 * OnCloseEvent at once and then closes all popups through UIManager 0.1 seconds later. Open here
 * only shows the shared popup cover.
 */
using UnityEngine;

public class UIPopupBase : MonoBehaviour
{
	public UIButton btnCloseCancel;
	public UIButton btnCloseSubmit;
	
	public delegate void ExcuteAfterClose();
	public ExcuteAfterClose OnCloseEvent;

	
	void Awake()
	{
		if( btnCloseCancel != null )
		{
			UIEventListener.Get(btnCloseCancel.gameObject).onClick -= OnCloseCancel;
			UIEventListener.Get(btnCloseCancel.gameObject).onClick += OnCloseCancel;
		}
		
		if( btnCloseSubmit != null )
		{
			UIEventListener.Get(btnCloseSubmit.gameObject).onClick -= OnCloseSubmit;
			UIEventListener.Get(btnCloseSubmit.gameObject).onClick += OnCloseSubmit;
		}
	}

	public void OnCloseCancel( GameObject go )
	{
		Close();
	}
	
	public void OnCloseSubmit( GameObject go )
	{
		Close();
	}

	public void Open()
	{
		UIManager.GetInstance().popupCover.SetActiveRecursively( true );
	}

	public void Close()
	{
		// The callback runs before the delayed close happens, and it is cleared so each assignment
		// fires only once.
		Invoke("closePopup", 0.1f);
		if( OnCloseEvent != null )
		{
			OnCloseEvent();
			OnCloseEvent = null;
		}
	}

	private void closePopup()
	{
		Debug.Log("closePOPUP");
		UIManager.GetInstance().CloseAllPopups ();
	}
}
