namespace App.Widget
{
	/// <summary>
	/// The scene's loading overlay. Without one in the scene, Show and Close do nothing and Active
	/// stays false.
	/// </summary>
	public class Loading : SingletonWidget<Loading>
	{
		public static bool Active
		{
			get
			{
				return Instance != null && Instance.gameObject.activeSelf;
			}
		}

		public static void Show()
		{
			if(Instance != null) Instance.gameObject.SetActive(true);
		}

		public static void Close()
		{
			if(Instance != null) Instance.gameObject.SetActive(false);
		}
	}
}
