namespace App.Data
{
	/// <summary>
	/// A url is opened as it is; otherwise pageName is a page under AppConfig.StaticPageUrlBase. The
	/// title is text to show, already localized.
	/// </summary>
	public class WebViewDataTransfer : SceneDataTransfer<WebViewDataTransfer>
	{
		public string url;
		public string pageName;
		public string title;
		public bool openBrowserOnPageLoading = true;
	}
}
