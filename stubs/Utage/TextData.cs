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
		static CameraManager instance;

		public float defaultWidth = 640f;
		public float defaultHeight = 1136f;
		public float pixelsToUnits = 100f;

		// Null when the scene has none.
		public static CameraManager GetInstance()
		{
			if (instance == null)
				instance = FindObjectOfType<CameraManager>();
			return instance;
		}

		public float DefaultHeight { get { return defaultHeight; } }
		public float CurrentHeight { get { return defaultWidth * Screen.height / Screen.width; } }
		public float PixelsToUnits { get { return pixelsToUnits; } }
	}
}
