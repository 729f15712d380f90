/*
 * Declares an empty MonoBehaviour component in the norviza namespace.
 */
using UnityEngine;

namespace norviza 
{
	public class UIConnector : MonoBehaviour 
	{
	}
}
