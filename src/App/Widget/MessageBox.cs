using UnityEngine;
using System;

using App.Data;
using App.Model;

namespace App.Widget
{
	/// <summary>
	/// The scene's dialog: a text and the buttons for the kind of question. A choice hides the box
	/// before the callback runs, so the callback may show the box again.
	/// </summary>
	public class MessageBox : SingletonWidget<MessageBox>
	{
		public enum Selection
		{
			Yes,
			No,
			Close
		}

		[SerializeField]
		UILabel label;
		[SerializeField]
		UIButton yesButton;
		[SerializeField]
		UIButton noButton;
		[SerializeField]
		UIButton okButton;
		[SerializeField]
		UIButton closeButton;

		Action<Selection> callback;
		// Set only while an error is shown: what follows its OK.
		ErrorHandleType? errorHandleType;

		void Awake()
		{
			yesButton.onClick.Add(new EventDelegate(OnYes));
			noButton.onClick.Add(new EventDelegate(OnNo));
			okButton.onClick.Add(new EventDelegate(OnOk));
			closeButton.onClick.Add(new EventDelegate(OnClose));
		}

		//――― 表示 ―――

		// OK (and the error OK) calls back with Yes.
		public static void ShowOk(string message, Action<Selection> callback_ = null)
		{
			if(Instance != null) Instance.Open(message, callback_, false, false, null);
		}

		public static void ShowYesNo(string message, Action<Selection> callback_ = null)
		{
			if(Instance != null) Instance.ShowYesNoInternal(message, callback_);
		}

		/// <summary>
		/// Adds the close button, which calls back with Selection.Close.
		/// </summary>
		public static void ShowYesNoWithCloseCallback(string message, Action<Selection> callback_ = null)
		{
			if(Instance != null) Instance.Open(message, callback_, true, true, null);
		}

		public void ShowYesNoInternal(string message, Action<Selection> callback_)
		{
			Open(message, callback_, true, false, null);
		}

		/// <summary>
		/// After OK, errorHandleType decides: Fatal goes back to the title scene, QuitApplication
		/// quits, Interruption and Retryable run the callback.
		/// </summary>
		public static void ShowError(string message, ErrorHandleType errorHandleType, Action<Selection> callback_)
		{
			if(Instance != null) Instance.Open(message, callback_, false, false, errorHandleType);
		}

		public static void ShowError(APIResponse response, Action<Selection> callback_)
		{
			ShowError(response, response.ErrorHandleType, callback_);
		}

		public static void ShowError(APIResponse response, ErrorHandleType errorHandleType, Action<Selection> callback_)
		{
			ShowError(ErrorText(response.ErrorCode), errorHandleType, callback_);
		}

		public static void ShowError(AssetBundleLoader.Result result, Action<Selection> callback_)
		{
			ShowError(result, result.errorType, callback_);
		}

		public static void ShowError(AssetBundleLoader.Result result, ErrorHandleType errorHandleType, Action<Selection> callback_)
		{
			ShowError(ErrorText(result.errorCode), errorHandleType, callback_);
		}

		public static void ShowError(AsyncResult result, Action<Selection> callback_)
		{
			ShowError(result, result.ErrorHandleType, callback_);
		}

		public static void ShowError(AsyncResult result, ErrorHandleType errorHandleType, Action<Selection> callback_)
		{
			ShowError(ErrorText(result.ErrorCode), errorHandleType, callback_);
		}

		// One text per error code (the server's own message is not shown), e.g. error_NetworkError.
		static string ErrorText(object errorCode)
		{
			return Localization.Get("error_" + errorCode);
		}

		void Open(string message, Action<Selection> callback_, bool yesNo, bool withClose, ErrorHandleType? errorHandleType_)
		{
			label.text = message;
			yesButton.gameObject.SetActive(yesNo);
			noButton.gameObject.SetActive(yesNo);
			okButton.gameObject.SetActive(!yesNo);
			closeButton.gameObject.SetActive(withClose);
			callback = callback_;
			errorHandleType = errorHandleType_;
			gameObject.SetActive(true);
		}

		//――― ボタン ―――

		void OnYes()
		{
			Choose(Selection.Yes);
		}

		void OnNo()
		{
			Choose(Selection.No);
		}

		void OnClose()
		{
			Choose(Selection.Close);
		}

		void OnOk()
		{
			if(errorHandleType == ErrorHandleType.Fatal)
			{
				gameObject.SetActive(false);
				Application.LoadLevel(AppConfig.TitleSceneName);
			}
			else if(errorHandleType == ErrorHandleType.QuitApplication)
			{
				gameObject.SetActive(false);
				Application.Quit();
			}
			else
			{
				Choose(Selection.Yes);
			}
		}

		void Choose(Selection selection)
		{
			gameObject.SetActive(false);
			if(callback != null)
				callback(selection);
		}
	}
}
