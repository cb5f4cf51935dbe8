// Stand-in for the unity-webview plugin's WebViewObject (plugin not shipped): prints the page it is asked to open; nothing is shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public void LoadURL(string url)
	{
		Host.Print("WebView: " + url);
	}

	public void SetVisibility(bool visible) { }
}
