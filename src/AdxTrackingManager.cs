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

    private bool paused;

    private void OnApplicationPause(bool pause) {
        // Each return from the background is counted as another launch. The call that the engine
        // makes after Awake at start is not one.
        if (!pause && paused) {
            Debug.Log("########################## OnApplicationPause");
            AdXTracking.SendAdXEvent(AppConfig.AdXClientId, "Launch", string.Empty, string.Empty);
        }
        paused = pause;
    }

}
