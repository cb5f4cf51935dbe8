/*
 * Confirmation box that is shown or hidden by activation; Quit loads the top scene.
 */
using UnityEngine;

namespace App.Widget
{
	public class QuitBox : SingletonWidget<QuitBox>
	{
		public void Quit()
		{
			UnityEngine.Application.LoadLevel(AppConfig.TopSceneName);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}
	}
}
