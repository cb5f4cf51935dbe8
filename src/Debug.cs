/// <summary>
/// The game's log calls. Files without UnityEngine in scope use it, and so does every file that
/// imports UnityEngine at the top, because the global namespace is searched first; it forwards to
/// the engine's log.
/// </summary>
public static class Debug {

    public static void Log(object message) {
        UnityEngine.Debug.Log(message);
    }

    public static void LogWarning(object message) {
        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogError(object message) {
        UnityEngine.Debug.LogError(message);
    }
}
