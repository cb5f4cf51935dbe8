/*
 * Opens a web view. The address comes, in order of preference, from a transferred url, from a
 * transferred page name under the static page base, or from this component's own pageName. The
 * title follows the same source and is localized only in the last case. BackScene returns through
 * the transfer object.
 */
using UnityEngine;
using App.Widget;
using App.Data;

namespace App.Controller {
    public class WebViewController : AppController<WebViewController> {

    public ScalableWebView webview;
    public UILabel titleLabel;

    public string title;
    public string pageName;

    #region method

    // Use this for initialization
    private void Start() {
        WebViewDataTransfer transfer = SceneDataTransfer<WebViewDataTransfer>.Instance;
        // A non-empty url wins even when a page name is also set.
        if (!string.IsNullOrEmpty(transfer.url)) {
            if (titleLabel != null) {
                titleLabel.text = transfer.title;
            }
            webview.Url = transfer.url;
        } else if(!string.IsNullOrEmpty(transfer.pageName)) {
            if (titleLabel != null) {
                titleLabel.text = transfer.title;
            }
            webview.Url = AppConfig.StaticPageUrlBase + transfer.pageName;
        } else {
            if (titleLabel != null) {
                titleLabel.text = Localization.Get(title);
            }
            webview.Url = AppConfig.StaticPageUrlBase + pageName;
        }
        // Set before Load, so it applies to this load.
        webview.openBrowserOnPageLoading = transfer.openBrowserOnPageLoading;
        webview.Load();
    }
    #endregion

    #region UnityEvent
    public void BackScene() {
        SceneDataTransfer<WebViewDataTransfer>.Instance.BackToParentScene();
    }
    #endregion
    }

}
