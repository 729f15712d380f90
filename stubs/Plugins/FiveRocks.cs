// Stand-in for the FiveRocks analytics SDK (not available here): records each call in a list and logs it, nothing more.
using System.Collections.Generic;
using UnityEngine;

namespace FiveRocksUnity
{
	/// <summary>
	/// Each call here only logs and appends to events; the real FiveRocks SDK sends events to its
	/// analytics service.
	/// </summary>
	public static class FiveRocks
	{
		public static readonly List<string> events = new List<string>();

		static void Record(string entry)
		{
			events.Add(entry);
			Debug.Log("FiveRocks " + entry);
		}

		public static void TrackEvent(string name) { Record("TrackEvent " + name); }

		public static void TrackEvent(string category, string name) { Record("TrackEvent " + category + " " + name); }

		public static void TrackPurchase(string productId, string currencyCode, double price, object campaignId, string transactionInfo)
		{
			Record("TrackPurchase " + productId + " " + currencyCode + " " + price + " " + transactionInfo);
		}

		public static void SetUserProperty(string key, string value) { Record("SetUserProperty " + key + " " + value); }

		public static void TrackEventStart(string name) { Record("TrackEventStart " + name); }

		public static void TrackEventEnd(string name, string parameter) { Record("TrackEventEnd " + name + " " + parameter); }
	}
}
