using UnityEngine;

/**
 * 2DToolKit 게임카메라 : 고정해상도와 화면에서 차지하는 영역(0~1 정규화)
 */
public class c_tk2dGameCamera : MonoBehaviour
{
	public Rect forceRect = new Rect(0f, 0f, 1f, 1f);
	public float forceResolutionScale = 1f;
	public Vector2 forceResolution = new Vector2(960f, 640f);
}
