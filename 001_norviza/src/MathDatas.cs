/*
 * Keeps static sine and cosine tables for whole degrees, plus random keys that turn values into
 * stored forms and back. Start fills the tables and picks the keys once per run, and every static
 * method needs that to have happened.
 */
using UnityEngine;

public class MathDatas : MonoBehaviour {

	static float[] _sin;
	static float[] _cos;

	private static int[] boolIntList = new int[10];
	private static int boolIntIndex = 0;
	//bool false일경우
	private static int boolFalseInt = 5000;

	private static int[] multiIntList = new int[10];
	private static float[] multiFloatList = new float[10];
	private static int multiNumberIndex = 0;

	/// <summary>
	/// Wraps the angle into 0..359 by whole turns, so -30 reads entry 330 and 725 reads entry 5.
	/// </summary>
	public static float Sin ( int angle ) {
		for(;angle<0;angle+=360 ) {
			
		}
		for(;angle>=360;angle-=360 ) {
			
		}
		return _sin[angle];
	}
	
	public static float Cos ( int angle ) {
		
		for(;angle<0;angle+=360 ) {
			
		}
		for(;angle>=360;angle-=360 ) {
			
		}
		return _cos[angle];
	}

	/// <summary>
	/// Returns true only for the chosen true code. The false code comes from 600000..899999, a
	/// range that never overlaps the true codes.
	/// </summary>
	public static bool IsBool ( int num ) {
		if(num == boolIntList[boolIntIndex]) {
			return true;
		}
		return false;
	}

	public static int ConvertBoolToInt ( bool flag ) {
		if(flag) {
			return boolIntList[boolIntIndex];
		}
		return boolFalseInt;
	}

	/// <summary>
	/// Undoes ParseToMulti: with a key of 2000, 7 is stored as 2007 and read back as 7.
	/// </summary>
	public static int ParseToNumber ( int multi ) {
		return multi - multiIntList[multiNumberIndex];
	}

	public static int ParseToMulti ( int sourceInt ) {
		return multiIntList[multiNumberIndex] + sourceInt;
	}

	public static float ParseToNumber ( float multi ) {
		return multi - multiFloatList[multiNumberIndex];
	}

	public static float ParseToMulti ( float sourceFloat ) {
		return multiFloatList[multiNumberIndex] + sourceFloat;
	}



	// Use this for initialization
	void Start () {
		Init();
	}

	void Init () {
		_sin = new float[360];
		_cos = new float[360];

		for ( int i = 0;i<360;i++ ) {
			_sin[i] = Mathf.Sin ( (float)i*Mathf.Deg2Rad );
			_cos[i] = Mathf.Cos ( (float)i*Mathf.Deg2Rad );
		}

		// Drawn codes are at least 100000, so a nonzero first entry means keys were already
		// chosen, and they are kept.
		if(boolIntList[0] == 0) {
			boolIntIndex = UnityEngine.Random.Range(0,boolIntList.Length);
			for(int i=0;i<boolIntList.Length;i++) {
				boolIntList[i] = UnityEngine.Random.Range(100000,500000);
			}
			boolFalseInt = UnityEngine.Random.Range(600000,900000);
		}

		if(multiIntList[0] == 0) {
			multiNumberIndex = UnityEngine.Random.Range(0,boolIntList.Length);
			for(int i=0;i<multiIntList.Length;i++) {
				multiIntList[i] = UnityEngine.Random.Range(1532,5000);
				// Integer arguments select the int overload, so the float keys are whole numbers
				// from 1532 to 4999.
				multiFloatList[i] = UnityEngine.Random.Range(1532,5000);
			}
		}
	}
}
