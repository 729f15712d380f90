// Stand-in for NGUI 2.x UIEventListener (plugin not available here), plus Click/Press for the host and tests to give input.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	// On screen: active in the hierarchy and not under a disabled camera (NGUI draws and touches through enabled cameras only).
	public static bool Shown(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Camera cam = t.GetComponent<Camera>();
			if (cam != null && !cam.enabled) return false;
		}
		return true;
	}

	// A touch reaches an object on screen whose UIButton (if any) is enabled, as NGUI's collider would.
	static bool Reaches(GameObject go)
	{
		if (!Shown(go)) return false;
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}

	public static void Click(GameObject go)
	{
		if (!Reaches(go)) return;
		UICheckbox checkbox = go.GetComponent<UICheckbox>();
		if (checkbox != null && checkbox.enabled) checkbox.isChecked = !checkbox.isChecked;
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onClick != null) listener.onClick(go);
	}

	public static void Press(GameObject go, bool pressed)
	{
		if (!Reaches(go)) return;
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener != null && listener.onPress != null) listener.onPress(go, pressed);
	}
}
