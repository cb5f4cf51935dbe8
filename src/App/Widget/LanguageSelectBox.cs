using UnityEngine;
using System;

using App.Model;

namespace App.Widget
{
	/// <summary>
	/// Asks for the game's language on the first start.
	/// </summary>
	public class LanguageSelectBox : SingletonWidget<LanguageSelectBox>
	{
		[SerializeField]
		UIButton japaneseButton;
		[SerializeField]
		UIButton englishButton;

		Action<Language> callback;

		void Awake()
		{
			japaneseButton.onClick.Add(new EventDelegate(OnJapanese));
			englishButton.onClick.Add(new EventDelegate(OnEnglish));
		}

		public static void Show(Action<Language> callback_)
		{
			Instance.callback = callback_;
			Instance.gameObject.SetActive(true);
		}

		void OnJapanese()
		{
			Select(Language.Japanese);
		}

		void OnEnglish()
		{
			Select(Language.English);
		}

		// Hidden before the callback runs, which may load another scene.
		void Select(Language language)
		{
			gameObject.SetActive(false);
			callback(language);
		}
	}
}
