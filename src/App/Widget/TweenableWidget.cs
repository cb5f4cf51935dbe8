namespace App.Widget
{
	/// <summary>
	/// A widget that appears with its tweens (those on it and its children) played from the start.
	/// </summary>
	public class TweenableWidget : Widget
	{
		public void ShowWidget()
		{
			// Activated first: inactive children's tweens are not found.
			gameObject.SetActive(true);
			foreach(var tween in GetComponentsInChildren<UITweener>())
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		public void HideWidget()
		{
			gameObject.SetActive(false);
		}
	}
}
