/*
 * Static wrappers that pass each object straight to Unity's Debug console at info, error or
 * warning severity.
 */
using UnityEngine;

namespace lormevex
{
	internal class GUIDebug : MonoBehaviour
	{
		public static string msg = "===log===\n";
		public static void Log(object obj)
		{
			Debug.Log(obj);
		}
		public static void LogError(object obj)
		{
			Debug.LogError(obj);
		}
		public static void LogWarning(object obj)
		{
			Debug.LogWarning(obj);
		}
	}
}
