/*
 * Parses a string to an int, falling back to 0 whenever parsing throws.
 */
using UnityEngine;

public class Util
{
	public static int GetInt(string str)
	{
		try
		{
			return int.Parse(str);
		}
		catch
		{
			return 0;
		}
	}
}
