/*
 * Toggles the adventure menu between an open tween group and a close tween group. It also opens
 * the backlog, quit and settings boxes through their singletons.
 */
using UnityEngine;

namespace App.Widget
{
	public class AdvMenuView : SingletonWidget<AdvMenuView>
	{
		public TweensController closeAnimation;
		public TweensController openAnimation;

		public void OnMenuClick()
		{
			// Opens unless the close group is hidden while the open group is active. So the first
			// click, with both groups hidden, opens the menu.
			if (closeAnimation.gameObject.activeSelf ||
			   (!closeAnimation.gameObject.activeSelf && !openAnimation.gameObject.activeSelf))
			{
				Open();
			}
			else
			{
				Close();
			}
		}

		public void Open()
		{
			closeAnimation.Close();
			openAnimation.Play();
		}

		public void Close()
		{
			openAnimation.Close();
			closeAnimation.Play();
		}

		public void OnShowBackLog()
		{
			SingletonWidget<BacklogBox>.Instance.Show();
		}

		public void OnShowQuitBox()
		{
			SingletonWidget<QuitBox>.Instance.Show();
		}

		public void OnShowSettingBox()
		{
			SingletonWidget<SettingBox>.Instance.Show();
		}
	}
}
