// Stand-in for the i-mobile ads SDK (plugin not shipped): prints each request, shows no ad.
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public static void registerFullScreen(string publisherId, string mediaId, string spotId) { Host.Print("Ads: register full screen publisher=" + publisherId + " media=" + mediaId + " spot=" + spotId); }

	public static void start(string spotId) { Host.Print("Ads: start spot=" + spotId); }

	public static void show(string spotId) { Host.Print("Ads: show spot=" + spotId); }
}
