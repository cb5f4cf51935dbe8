// Stand-in for the unity-webview plugin's WebViewObject (plugin not shipped): prints the page it is asked to open; nothing is shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string Url { get; private set; }
	public bool Visible { get; private set; }

	public void LoadURL(string url)
	{
		Url = url;
		Host.Print("WebView: " + url);
	}

	public void SetVisibility(bool visible) { Visible = visible; }
}
