/*
 * Wraps a float so it sits in memory only as SecurityData.Encrypt output of its round-trip "R"
 * string, plus the checksum in sum. Each read goes through the implicit float conversion, which
 * decrypts and parses the value.
 */
using UnityEngine;

public class Sfloat
{
	public float orgValue;
	public int sum;
	public byte[] _value;
	
	public Sfloat (float  v)
	{	
		_value = SecurityData.Encrypt(v.ToString("R"), ref sum);;
	}
	
	public override string ToString ()
	{
		return string.Format ("" + (float)this);
	}
	 
	public static implicit operator Sfloat(float v)
	{
		return new Sfloat (v);
	}
		
	/// <summary>
	/// If the checksum fails, Decrypt returns "0", so the value reads as zero.
	/// </summary>
	public static implicit operator float(Sfloat sValue)
	{
		return float.Parse(SecurityData.Decrypt(sValue._value, sValue.sum));
	}
	
	/// <summary>
	/// Builds a new Sfloat from the decrypted value plus one and leaves the original instance
	/// unchanged.
	/// </summary>
	public static Sfloat operator++(Sfloat s1)
	{
		return s1 = (s1 + 1);
	}
	public static Sfloat operator--(Sfloat s1)
	{
		return s1 = (s1 - 1);
	} 
	/// <summary>
	/// Null operands are compared by reference before any decryption.
	/// </summary>
	public static bool operator ==(Sfloat s1, Sfloat s2)
	{
		if((object)s1 == null || (object)s2 == null)
			return (object)s1 == (object)s2;
		float a = s1;
		float b = s2;
		
		return a == b;
	}
	public static bool operator !=(Sfloat s1, Sfloat s2)
	{
		if((object)s1 == null || (object)s2 == null)
			return (object)s1 != (object)s2;
		float a = s1;
		float b = s2;
		
		return !(a == b);
	}
	public static bool operator < (Sfloat s1, Sfloat s2)
	{
		float a = s1;
		float b = s2;
		
		return a < b;
	}
	
	public static bool operator > (Sfloat s1, Sfloat s2)
	{
		float a = s1;
		float b = s2;
		return a > b;
	}
	
	public static bool operator >= (Sfloat s1, Sfloat s2)
	{
		float a = s1;
		float b = s2;
		return a >= b;
	}
	
	public static bool operator <= (Sfloat s1, Sfloat s2)
	{
		float a = s1;
		float b = s2;
		return a <= b;
	}
}
