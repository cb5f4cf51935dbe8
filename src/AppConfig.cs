/// <summary>
/// App-wide settings: the scene names as the build lists them, the ad and tracking ids, the pages
/// and where story resources come from.
/// </summary>
public static class AppConfig {

    public const string TitleSceneName = "Title";
    public const string NewsSceneName = "News";
    public const string AdvSceneName = "Adv";
    public const string TopSceneName = "Top";
    public const string SummarySceneName = "Summary";
    public const string DailyPanelSceneName = "DailyPanel";
    public const string ClearSceneName = "Clear";
    public const string StillGetSceneName = "StillGet";
    public const string EndrollSceneName = "Endroll";
    public const string CollectionSceneName = "Collection";
    public const string CollectionDetailSceneName = "CollectionDetail";
    public const string GiftBoxSceneName = "GiftBox";
    public const string SettingSceneName = "Setting";
    public const string WebViewSceneName = "WebView";

    // The services issue these ids per app; these are placeholders.
    public const string AdXClientId = "adx_client_id";
    public const string AppleITunesId = "000000000";
    public const string iMobilePublisherId = "00000";
    public const string iMobileMediaId = "000000";
    public const string iMobileSpotId = "0000000";

    /// <summary>
    /// Static pages (help, terms) are served under the asset server; a page name is appended.
    /// </summary>
    public static string StaticPageUrlBase {
        get { return BaseConfig.AssetServer + "pages/"; }
    }

    public const string SupportMailAddress = "support@example.com";

    /// <summary>
    /// False: stories are downloaded from the asset server, not read from bundled files.
    /// </summary>
    public static readonly bool UseStreamingAssets = false;

    /// <summary>
    /// {0} is the story id.
    /// </summary>
    public static string AdvResourceTestServerUrl {
        get { return BaseConfig.AssetServer + "adv/test/{0}/"; }
    }

    /// <summary>
    /// Relative to BaseConfig.AssetServer; {0} is AdvResourceKey and {1} the story id.
    /// </summary>
    public const string AdvResourcePath = "adv/{0}/{1}/";
    public const string AdvResourceKey = "android";

    // Longest first or last name, in characters.
    public const int UserNameCharsLimitEnglish = 12;
    public const int UserNameCharsLimitJapanease = 6;
}
