// Stand-in for NGUI 2.x widgets (plugin not available here): plain state, nothing renders.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Material material;

	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;

	// Printed size in font-size units: about half a font size per character, one per line.
	public Vector2 relativeSize
	{
		// An estimate from character counts; NGUI measures with the label's font.
		get
		{
			if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public UIAtlas atlas;
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// Empty in this stub; NGUI's moves the scrolled content back to its start.
	/// </summary>
	public void ResetPosition() { }
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public OnStateChange onStateChange;
	[SerializeField] bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (onStateChange != null) onStateChange(value);
		}
	}
}
