/*
 * Wraps the ZDatabase store for the app's saved strings: game state, session, ADV settings and the
 * last story list. Each is kept under its own key and written and read through the store's Enc
 * calls. Clear removes every field, while DeleteSession removes only the session key.
 */
using UnityEngine;

namespace App.Data {
    using ZDatabase = global::ZDatabase.ZDatabase;
    public static class AppPrefs {

    /// <summary>
    /// Removes all fields in the store, not just the keys used below.
    /// </summary>
    public static void Clear() {
        ZDatabase.instance.RemoveAllFields();
    }

    public static void SetGameState(string serializedState) {
        ZDatabase.instance.WriteEnc("game_state", serializedState);
    }

    public static string GetGameState() {
        return ZDatabase.instance.ReadEncString("game_state");
    }

    public static void SetSession(string serializedData) {
        ZDatabase.instance.WriteEnc("session_data", serializedData);
    }

    public static string GetSession() {
        return ZDatabase.instance.ReadEncString("session_data");
    }

    public static void DeleteSession() {
        ZDatabase.instance.RemoveField("session_data");
    }


    public static void SetAdvSetting(string serializedData) {
        ZDatabase.instance.WriteEnc("adv_setting", serializedData);
    }

    public static string GetAdvSetting() {
        return ZDatabase.instance.ReadEncString("adv_setting");
    }

    public static void SetLastStoryInfoList(string storyList) {
        ZDatabase.instance.WriteEnc("last_story_list", storyList);
    }

    public static string GetLastStoryInfoList() {
        return ZDatabase.instance.ReadEncString("last_story_list");
    }
}

}
