using UnityEngine;

// An advertisement sent with START (GAME_DATA.advList): a text and a picture that come into the run's field
// at its distance and scroll past like the friend panels.
public class AdvertisePanel : MonoBehaviour
{
	public bool isUse;
	public int type;
	public string text;
	public string imgURL;
	public int size;
	public float distance;		// in GameData.distance units, a tenth of Main.distance

	public UILabel lblText;
	public PhotoDownLoader img;

	private bool _isStart;
	private Vector3 _pos;

	public void Init()
	{
		isUse = true;
		_isStart = false;
		lblText.text = text;
		img.init(imgURL);
		img.down(imgURL, size);
	}

	public void StartPanel()
	{
		_isStart = true;
		_pos = transform.localPosition;
	}

	void Update()
	{
		if (!_isStart || !isUse)
			return;
		_pos.x = 1300 - ((float)Main.GetInstance().distance - distance * 10);
		transform.localPosition = _pos;
		if (_pos.x < -500)
			_isStart = false;
	}
}
