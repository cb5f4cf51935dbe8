// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite and UITexture (NGUI not shipped): they hold what is shown, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
