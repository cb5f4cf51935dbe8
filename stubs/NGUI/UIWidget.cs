// Stand-in for NGUI's widgets UILabel, UISprite and UITexture (NGUI not shipped): they hold what is shown, nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour { }

public class UITexture : MonoBehaviour
{
	public Texture2D mainTexture;
}
