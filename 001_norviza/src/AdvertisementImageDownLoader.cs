/*
 * Pins this UITexture object's local scale every frame to the width and height last given to
 * SetSize.
 */
using UnityEngine;

[RequireComponent (typeof (UITexture))]
public class AdvertisementImageDownLoader : PhotoDownLoader {

	float _sizeW = 0;
	float _sizeH = 0;

	public void SetSize(float w, float h){
		_sizeW = w;
		_sizeH = h;
	}

	void Update() {
		transform.localScale = new Vector3(_sizeW, _sizeH, 1);
	}

}
