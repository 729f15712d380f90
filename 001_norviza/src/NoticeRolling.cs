/*
 * Scrolls a one-line notice from right to left and hides the object once the text has passed.
 * StartNotice shows the object and places the text, Update moves it while started, and EndNotice
 * clears the text and hides the object.
 */
using UnityEngine;

public class NoticeRolling : MonoBehaviour 
{
    public UILabel          lblText;
	
	bool                    _isStart = false;
	Transform				_transformText;
	Vector3					_posText;
	float					_endX;

	void Start()
	{
	    _transformText = lblText.transform;
		_posText = new Vector3(0.0f, -8.0f, -25.0f);
		init ();
	}
	
	public void init()
	{
		this.gameObject.SetActiveRecursively(false);
		_isStart = false;
	}
	
	public void StartNotice(string text_p)
	{
		// A null or empty text ends any running notice instead of starting one.
		if( string.IsNullOrEmpty(text_p) )
		{
			EndNotice();
			return;	
		}
		
		this.gameObject.SetActiveRecursively(true);
	    _isStart = true;        
		lblText.text = text_p;
		_posText.x = 1000.0f;
		// The run ends once the text's start is left of minus its own width, which puts its right
		// edge past x 0.
		_endX = -(lblText.relativeSize.x * lblText.transform.localScale.x);
		_transformText.localPosition = _posText;
	}
	
	public void EndNotice()
	{
		lblText.text = string.Empty;
	    _isStart = false;
		this.gameObject.SetActiveRecursively(false);
	}
	
	void Update()
	{
		if( _isStart )
		{
			// Moves 400 units a second. For example, text 600 wide starts at 1000, ends below
			// -600, and takes about four seconds.
			_posText.x -= 400.0f * Time.deltaTime;
			_transformText.localPosition = _posText;
			
			if( _posText.x < _endX )
			{   
				EndNotice();
			}
		}
	}
}
