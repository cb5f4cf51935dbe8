/*
 * On click, copies its URL, page name, localized title and browser option into the web view
 * transfer object and switches to that scene.
 */
using UnityEngine;

namespace App.Widget
{
	public class GoToWebViewButton : Widget
	{
		public string url;
		public string pageName;
		public string title;
		public bool openBrowserOnPageLoading = true;

		protected virtual void OnClick()
		{
			var wv = Data.SceneDataTransfer<Data.WebViewDataTransfer>.Instance;
			
			wv.url = this.url;
			wv.pageName = this.pageName;
			// The title field holds a localization key, not display text.
			wv.title = Localization.Get(title);
			wv.openBrowserOnPageLoading = openBrowserOnPageLoading;
			wv.TransferScene (AppConfig.WebViewSceneName);
		}
	}
}
