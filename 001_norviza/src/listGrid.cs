using UnityEngine;
using System.Collections.Generic;

// A scrolled list: one panel (a clone of the template) per item, told its item by setIndex/setData/setLoad
// (InvitePanel, MessagePanel, BustItemPanel, ...). The panels beyond the item count are hidden.
public class listGrid : MonoBehaviour
{
	public GameObject template;
	public float cellHeight;
	public List<GameObject> panels = new List<GameObject>();

	public void setData(List<object> datas_p, bool isResetPos_p)
	{
		setData(datas_p, isResetPos_p, true);
	}

	// isResetPos_p: the callers reset the scroll themselves (UIDraggablePanel.ResetPosition).
	// isLoad_p: also call setLoad (downloads, e.g. faces) on the panels.
	public void setData(List<object> datas_p, bool isResetPos_p, bool isLoad_p)
	{
		while (panels.Count < datas_p.Count)
		{
			GameObject panel = (GameObject)Instantiate(template);
			panel.transform.parent = transform;
			panel.transform.localScale = Vector3.one;
			panel.SetActiveRecursively(true);
			panel.transform.localPosition = new Vector3(0, -cellHeight * panels.Count, 0);
			panels.Add(panel);
		}

		for (int i = datas_p.Count; i < panels.Count; i++)
			panels[i].SetActiveRecursively(false);
		for (int i = 0; i < datas_p.Count; i++)
		{
			if (!panels[i].activeSelf)
				panels[i].SetActiveRecursively(true);
			panels[i].SendMessage("setIndex", i);
			panels[i].SendMessage("setData", datas_p[i]);
			if (isLoad_p)
				panels[i].SendMessage("setLoad");
		}
	}
}
