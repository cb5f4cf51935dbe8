/*
 * Collects a two-part user name from two labels. When OK is pressed, it passes the name to the
 * callback given to Show.
 */
using UnityEngine;

using System;

using App.Model;
using App.Controller;

namespace App.Widget
{
	public class RegistrationBox : SingletonWidget<RegistrationBox>
	{
		[SerializeField]
		UILabel rightName;
		[SerializeField]
		UILabel leftName;

		//――― メソッド ―――

		Action<UserName> callback;

		// ウィジェットを表示して、OKボタンが押されると渡したコールバックを実行する
		public void Show(Action<UserName> callback_)
		{
			callback = callback_;
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		public bool Active
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		// UI用メソッド

		public void OnOk()
		{
			// In English the left label fills the first UserName part. In any other language the
			// right label does, and the left label fills the second.
			var left = (Session.CurrentLanguage == Language.English) ? leftName.text : rightName.text;
			var right = (Session.CurrentLanguage == Language.English) ? rightName.text : leftName.text;

			if(callback != null)
				callback(new UserName(left, right));
		}
	}
}
