/*
 * Opens the message popup with all grid panels hidden and requests the message list from the
 * network manager. RefreshMassage takes a message list, activates one panel per message, fills the
 * grid and resets the scroll. It enables the receive-all button only when the list has entries,
 * and that button sends "ALL" to SendReceiveShoes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupMessage : UIPopupBase
{
	public UIButton btnReceiveAll;

	public listGrid messageListGrid;
	public UIDraggablePanel panel;
	
	public void Open()
	{
		base.Open();
		
		this.gameObject.SetActiveRecursively(true);
		
		
		for(int i = 0 ; i < this.messageListGrid.panels.Count ; i++)
		{
			this.messageListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}
		
		// Panels remain hidden until RefreshMassage supplies data.
		NetworkManager.GetInstance().SendGetMessageList();
	}
	
	public void RefreshMassage(List<MessageData> list_p)
	{
		this.messageListGrid.gameObject.SetActiveRecursively(true);

		//Hide UnUsed panels
		for(int i = 0 ; i < this.messageListGrid.panels.Count ; i++)
		{
			if(i < list_p.Count)
				this.messageListGrid.panels[i].gameObject.SetActiveRecursively(true);
			else
				this.messageListGrid.panels[i].gameObject.SetActiveRecursively(false);
		}
		
		List<object> list = new List<object>();
		for(int i = 0; i < list_p.Count; ++i)
		{
			list.Add(list_p[i]);
		}
		
		this.messageListGrid.setData(list, true);
		panel.ResetPosition();
		
		if(list_p.Count == 0)
		{
			btnReceiveAll.isEnabled = false;
		}
		else
		{
			btnReceiveAll.isEnabled = true;
			// Remove-then-add keeps one click handler across repeated refreshes; an empty list
			// only disables the button.
			UIEventListener.Get(this.btnReceiveAll.gameObject).onClick -= new UIEventListener.VoidDelegate(OnReceiveAll);
			UIEventListener.Get(this.btnReceiveAll.gameObject).onClick += new UIEventListener.VoidDelegate(OnReceiveAll);
		}
		
	}

	void OnReceiveAll(GameObject go)
	{
		NetworkManager.GetInstance().SendReceiveShoes("ALL");
	}
}
