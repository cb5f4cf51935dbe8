using UnityEngine;
using WeldaNex;

public class AdxTrackingManager : MonoBehaviour {

    private void Awake() {
        // Only the first instance reports and survives scene loads; later copies are destroyed
        // first.
        if (GameObjectUtil.DestroyIfAlreadyExists<AdxTrackingManager>(gameObject)) return;
        Debug.Log("########################## AdXTracking.reportAppOpen");
        AdXTracking.reportAppOpen(AppConfig.AdXClientId, AppConfig.AppleITunesId);
        AdXTracking.SendAdXEvent(AppConfig.AdXClientId, "Launch", string.Empty, string.Empty);
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationPause(bool pause) {
        // Each return from the background is counted as another launch.
        if (!pause) {
            Debug.Log("########################## OnApplicationPause");
            AdXTracking.SendAdXEvent(AppConfig.AdXClientId, "Launch", string.Empty, string.Empty);
        }
    }

}
