/*
 * Keeps int, float and bool values in memory only in encoded form, under keys that SecurityNumber
 * re-randomizes as the game runs. Xint and Xbool XOR the stored value with one key and store a
 * second copy XORed with another; Xfloat scales to a long and adds the keys instead. Every read
 * through the implicit conversion checks that the copies still agree, adds one to
 * SecurityNumber.errorCount if not, and re-encodes the value under the current keys.
 * SecurityNumber stops time and quits the app once errorCount is above zero.
 */
using System;
using UnityEngine;

public class SecurityNumber : MonoBehaviour
{
   
    /// <summary>
    /// Shared mismatch counter that the wrappers increment and Update and FixedUpdate check; any
    /// value above zero ends the app.
    /// </summary>
    public static int errorCount = 0;
    private int _count;
    /// <summary>
    /// Keys are copied into each wrapper when it is built or read, so changing them never breaks
    /// values already stored. Instances created before Awake use these starting values.
    /// </summary>
    public static int key = 1000;
    public static int key2 = 1000;
    public static long lKey = 1000;
    public static long lKey2 = 1000;
    public static int boolKey = 1000;
    
    #region Unity lifecycle
    void Awake()
    {
        errorCount = 0;
        // Unity's integer Random.Range excludes the maximum, so key is 1..499, key2 is 1..199 and
        // boolKey is 10..19.
        key = UnityEngine.Random.Range(1,500);
        key2 = UnityEngine.Random.Range(1,200);
        // The long keys mirror the int keys for Xfloat, which adds its keys rather than XORing
        // them.
        lKey = key;
        lKey2 = key2;
        boolKey = UnityEngine.Random.Range(10,20);
    }
    
    // Use this for initialization
    void Start () {
    
    }
	
    // Update is called once per frame
    void Update () {
        // Keys rotate every 30, 35 and 45 frames, so stored values are re-encoded with fresh keys
        // the next time they are read.
        if(Time.frameCount % 30 == 0)
        {
            key = UnityEngine.Random.Range(1,500);
            lKey = key;
        }

        if(Time.frameCount % 35 == 0)
        {
            key2 = UnityEngine.Random.Range(1,200);
            lKey2 = key2;
        }

        if(Time.frameCount % 45 == 0)
        {
            boolKey = UnityEngine.Random.Range(10,20);
        }
        if( errorCount > 0 )
        {
            Time.timeScale = 0f;
             Application.Quit();
        }
    }

    void FixedUpdate()
    {
        // Update can stall while time is slowed or stopped, so fixed steps keep rotating the keys
        // and checking errorCount in that case.
        if ( Time.timeScale < 1.0f )
        {
            // The counter runs 1..101: after 101 it is reset to 0 and then incremented to 1.
            if ( _count < 0 || _count > 100 )
            {
                _count = 0;
            }

            _count++;

            if ( _count % 10 == 0 )
            {
                key = UnityEngine.Random.Range( 1, 500 );
                lKey = key;
            }

            if ( _count % 15 == 0 )
            {
                key2 = UnityEngine.Random.Range( 1, 200 );
                lKey2 = key2;
            }

            if ( _count % 18 == 0 )
            {
                boolKey = UnityEngine.Random.Range( 10, 20 );
            }
            if ( errorCount > 0 )
            {
                Time.timeScale = 0f;
                Debug.LogError( errorCount );
                Application.Quit();
            }
        }
    }
    #endregion
}

public class Xint
{
    /// <summary>
    /// Holds the value XORed with _key; _encValue adds a second XOR with _key2 so a change to only
    /// one field can be detected.
    /// </summary>
    public int _value;
    public int _encValue;
    public int _key = 1000;
    public int _key2 = 1000;
    static int _returnValue;
    public Xint(int v)
    {
        this._key = SecurityNumber.key;
        this._key2 = SecurityNumber.key2;
        // Example: v=7, _key=3, _key2=5 gives _value=4 and _encValue=1.
        _value = v ^ _key;
        _encValue = _value ^ _key2;
    }
    public override string ToString()
    { 
        return string.Format("" + (int) this);
    }
    public static implicit operator Xint (int v)
    {
        return new Xint(v);
    }
    
    public static implicit operator int(Xint sValue)
    {
        // With the example fields, 1^5 gives 4, which matches _value; 4^3 then returns 7.
        if((sValue._encValue ^ sValue._key2) != sValue._value)
            SecurityNumber.errorCount++;
        
        // The static _returnValue is reused by every Xint read, and the result is taken before the
        // keys change.
        _returnValue = sValue._value ^sValue._key;
        sValue._key = SecurityNumber.key;
        sValue._key2 = SecurityNumber.key2;
        sValue._value =  _returnValue ^ sValue._key;
        sValue._encValue = sValue._value ^ sValue._key2;
        
        return _returnValue;
    }


	#region operators
	public static Xint operator ++(Xint s1)
    {
        // Reads the value, adds one, and returns a new Xint built with the current keys.
        return s1 = (int)s1 + 1;
    }
    
    public static Xint operator --(Xint s1)
    {
        return s1 = (int)s1 - 1;
    }
    
    public static bool operator == (Xint s1,Xint s2)
    {
       // Reading both operands re-encodes each of them under the current keys, so comparing has
       // that side effect.
       a = (int) s1;
       b = (int) s2;
       return a == b;
    }
    
    public static bool operator !=(Xint s1,Xint s2)
    {
        a = (int) s1;
        b = (int) s2;
        return !(a == b);
    }

    public static bool operator <(Xint s1,Xint s2)
    {
        a = (int) s1;
        b = (int) s2;
        return a<b;
    }

    public static bool operator >(Xint s1,Xint s2)
    {
        a = (int) s1;
        b = (int) s2;
        return a>b;
    }

    public static bool operator>=(Xint s1,Xint s2)
    {
        a = (int) s1;
        b = (int) s2;
        return a>=b;
    }

    public static bool operator <=(Xint s1,Xint s2)
    {
        a = (int) s1;
        b = (int) s2;
        return a<=b;
    }

    
    static int a,b;

	#endregion
}


public class Xfloat
{
    /// <summary>
    /// Stores the float times 1000 as a long plus _key, which keeps three decimal places.
    /// </summary>
    public long _value;
    public long _encValue;
    public long _key = 1000;
    public long _key2 = 1000;

    public float _key3 = 0.5f;
    public long _mv = 1000;
    public float _mvf = 1000f;
    public float _rmvf = 0.001f;
    
    static float _returnValue;

    public Xfloat(float v)
    {
        this._key = SecurityNumber.lKey;
        this._key2 = SecurityNumber.lKey2;

        // Example: v=1.5, _key=10, _key2=20 gives _value=1510 and _encValue=1530. The cast
        // truncates, so 1.2345 is stored as 1234.
        _value = ((long)(v * _mvf)) + _key;
        _encValue = _value + _key2;
    }

    public string ToShortString (int underPoint = 0) {
        return getShortFloat(this,underPoint) + "";
    }


    /// <summary>
    /// Example: underPoint=2 turns 3.14159 into 314.159, rounds that to 314, then divides to get
    /// 3.14.
    /// </summary>
    public float getShortFloat(float num, int underPoint = 0)
    {
        if(underPoint==0)
        {
            num = Mathf.Round(num);
        }
        else
        {
            num *= ((float)Math.Pow(10,underPoint));
            num = Mathf.Round(num);
            num /= ((float)Math.Pow(10,underPoint));
        }
        return num;
    }

    public override string ToString()
    { 
        return string.Format("" + (float) this);
    }

    public static implicit operator Xfloat (float v)
    {
        return new Xfloat(v);
    }
    
    public static implicit operator float(Xfloat sValue)
    {
        if(sValue._encValue - sValue._key2 != sValue._value)
            SecurityNumber.errorCount++;
        
        // With the example fields, 1530-20 gives 1510; (1510-10)*0.001 returns 1.5.
        _returnValue = ((float) ( (sValue._value ) - sValue._key)) * sValue._rmvf;
        sValue._key = SecurityNumber.lKey;
        sValue._key2 = SecurityNumber.lKey2;

        // Uses Round rather than truncation, so the value read back is not made smaller by float
        // error.
        sValue._value =  (long)Mathf.Round(_returnValue * sValue._mvf) + sValue._key;
        sValue._encValue = sValue._value + sValue._key2;
        return _returnValue;
    }

	#region operators

	public static Xfloat operator ++(Xfloat s1)
    {
        return s1 = (float)s1 + 1.0f;
    }
    
    public static Xfloat operator --(Xfloat s1)
    {
        return s1 = (float)s1 - 1.0f;
    }
    
    public static bool operator == (Xfloat s1,Xfloat s2)
    {
       a = (float) s1;
       b = (float) s2;
       return a == b;
    }
    
    public static bool operator !=(Xfloat s1,Xfloat s2)
    {
        a = (float) s1;
        b = (float) s2;
        return !(a == b);
    }

    public static bool operator <(Xfloat s1,Xfloat s2)
    {
        a = (float) s1;
        b = (float) s2;
        return a<b;
    }

    public static bool operator >(Xfloat s1,Xfloat s2)
    {
        a = (float) s1;
        b = (float) s2;
        return a>b;
    }

    public static bool operator>=(Xfloat s1,Xfloat s2)
    {
        a = (float) s1;
        b = (float) s2;
        return a>=b;
    }

    public static bool operator <=(Xfloat s1,Xfloat s2)
    {
        a = (float) s1;
        b = (float) s2;
        return a<=b;
    }

    static float a,b;

	#endregion

}

public class Xbool
{
    public int _value;
    public int _encValue;
    public int _key = 1000;
    public int _key2 = 1000;
    public int _baseKey = 100;
    static bool _returnValue;

    public Xbool(bool v)
    {
        // The sign of _baseKey carries the bool: boolKey is positive, so true is stored as a
        // positive number and false as a negative one.
        _baseKey = v ? SecurityNumber.boolKey : (-1 * SecurityNumber.boolKey);
        this._key = SecurityNumber.key;
        this._key2 = SecurityNumber.key2;
        _value = _baseKey ^ _key;
        _encValue = _value ^ _key2;
    }
    public override string ToString()
    { 
        return string.Format("" + (bool) this);
    }
    public static implicit operator Xbool (bool v)
    {
        return new Xbool(v);
    }
    
    public static implicit operator bool(Xbool sValue)
    {
        if((sValue._encValue ^ sValue._key2) != sValue._value)
            SecurityNumber.errorCount++;

        // XORing with _key gives back _baseKey exactly, and its sign decides the result.
        _returnValue = ((((sValue._value ) ^sValue._key)) < 0)?false:true;
        sValue._baseKey = _returnValue ? SecurityNumber.boolKey : (-1 * SecurityNumber.boolKey);
        sValue._key = SecurityNumber.key;
        sValue._key2 = SecurityNumber.key2;
        sValue._value =  sValue._baseKey ^ sValue._key;
        sValue._encValue = sValue._value ^ sValue._key2;
        return _returnValue;
    }

    #region operators
    public static bool operator == (Xbool s1,Xbool s2)
    {
       a = (bool) s1;
       b = (bool) s2;
       return a == b;
    }
    
    public static bool operator !=(Xbool s1,Xbool s2)
    {
        a = (bool) s1;
        b = (bool) s2;
        return !(a == b);
    }

    static bool a,b;

	#endregion
}
