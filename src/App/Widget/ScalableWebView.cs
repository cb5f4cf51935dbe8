using UnityEngine;

namespace App.Widget
{
	/// <summary>
	/// Shows a page in the web view plugin, or in the device's browser when
	/// openBrowserOnPageLoading is set.
	/// </summary>
	public class ScalableWebView : MonoBehaviour
	{
		public string Url { get; set; }
		public bool openBrowserOnPageLoading;

		WebViewObject webViewObject;

		public void Load()
		{
			if(openBrowserOnPageLoading)
			{
				Application.OpenURL(Url);
				return;
			}
			if(webViewObject == null)
				webViewObject = gameObject.AddComponent<WebViewObject>();
			webViewObject.LoadURL(Url);
			webViewObject.SetVisibility(true);
		}
	}
}
