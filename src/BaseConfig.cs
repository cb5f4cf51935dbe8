/// <summary>
/// The server addresses are not fixed in the build: whoever starts the game sets them before the
/// first request (the example host points them at its stand-in server).
/// </summary>
public static class BaseConfig {

    public const string AppVersion = "1.0.0";

    /// <summary>
    /// URL prefix of the game API; a route name is appended.
    /// </summary>
    public static string ApiServer;

    /// <summary>
    /// URL prefix of the asset server; an asset path is appended.
    /// </summary>
    public static string AssetServer;
}
