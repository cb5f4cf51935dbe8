// Stand-in for the AdX tracking SDK (plugin not shipped): prints each report, sends nothing.
using UnityEngine;

public class AdXTracking
{
	public static void reportAppOpen(string clientId, string appleId)
	{
		Host.Print("AdX: app open client=" + clientId + " apple=" + appleId);
	}

	public static void SendAdXEvent(string clientId, string eventName, string data, string currency)
	{
		Host.Print("AdX: event " + eventName + " client=" + clientId);
	}
}
