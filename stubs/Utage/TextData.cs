// Stand-in for Utage's TextData, TextArea2D and CameraManager (Utage not shipped): plain text, no tags rendered.
using UnityEngine;

namespace Utage
{
	public class TextData
	{
		string text;

		public TextData(string text) { this.text = text; }

		// Texts carry no tags here, so NGUI gets them as they are.
		public string ToNguiText() { return text; }
	}

	public class TextArea2D : MonoBehaviour
	{
		public string text = "";
	}

	/// <summary>
	/// The screen's size in game pixels: the design is 640 by 1136, and a screen of another shape
	/// keeps the width, so its height in game pixels differs.
	/// </summary>
	public class CameraManager : MonoBehaviour
	{
		public float defaultHeight = 1136f;

		// Null when the scene has none.
		public static CameraManager GetInstance() { return FindObjectOfType<CameraManager>(); }

		public float DefaultHeight { get { return defaultHeight; } }
		public float CurrentHeight { get { return 640f * Screen.height / Screen.width; } }
		public float PixelsToUnits { get { return 100f; } }
	}
}
