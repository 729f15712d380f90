/*
 * Loads a notice picture and sizes its quad. StartDownLoad records a target size and starts the
 * download, initialising the downloader on the first call only. After that, Update resizes and
 * moves the picture each frame once the downloader reports a positive size.
 */
using UnityEngine;

public class NoticeDownloader : MonoBehaviour
{
    public PhotoDownLoader  photoDownloader;
	
	bool                    _isInit = false;
	Transform				_transform;
	Vector3					_scale = new Vector3(1.0f, 1.0f, 1.0f);
	Vector3					_pos = new Vector3(0.0f, 0.0f, 0.0f);
	int						_width;
	int						_height;

	void Start()
	{
		_transform = photoDownloader.gameObject.transform;
		_scale.x = 1.0f;
		_scale.y = 1.0f;
		_scale.z = 1.0f;
	}
	
	public void StartDownLoad(string url_p, int width, int height)
	{
		_width = width;
		_height = height;
		
		// Later calls reuse the initialised downloader and only start a new download.
		if( _isInit == false )
		{
			photoDownloader.init(url_p);
			
			_isInit = true;
		}
		
		photoDownloader.down(url_p);
	}
	
	public void StartDownLoad(string url_p)
	{
		StartDownLoad(url_p, 0, 0);
	}

	void Update()
	{

		if (_isInit && photoDownloader.GetWidth() > 0 && photoDownloader.GetHeight() > 0)
		{
			// A width or height of zero or less means the picture's own size is used on that axis.
			if (_width <= 0)
			{
				_scale.x = photoDownloader.GetWidth();
			}
			else
			{
				_scale.x = _width;
			}
			
			if (_height <= 0)
			{
				_scale.y = photoDownloader.GetHeight();
			}
			else
			{
				_scale.y = _height;
			}
			
			// Moves the quad right and down by half its size. For example, a picture 200 by 100
			// gets scale (200, 100, 1) and position (100, -50, 0).
			_pos.x = _scale.x * 0.5f;
			_pos.y = -_scale.y * 0.5f;
			_transform.localScale = _scale;
			_transform.localPosition = _pos;
			
	    }
	}
}
