/*
 * Scrolls testBack left at 500 units per second at depth 300, wrapping x from below -500 back to
 * 500.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public GameObject testBack;
	Vector3 _backVector = new Vector3(0, 0, 300);

	// Update is called once per frame
	void Update () {
		_backVector.x -= 500f * Time.smoothDeltaTime;

		if(_backVector.x < -500){
			_backVector.x = 500;
		}

		testBack.transform.localPosition =_backVector;
	}
}
