/*
 * Base class for scene controllers. It exposes a singleton Instance and turns failed API, asset
 * bundle and async results into error dialogs. Subclasses supply the ShowErrorMessageBox
 * overloads. The ValidateResponse helpers call those overloads and return false on any failure, so
 * callers can stop. A null result is logged and then shown as a fatal data-fetch error. The
 * startup variants differ only in raising an Interruption error to Fatal.
 */
using UnityEngine;

using Utage;

using App.Model;
using App.Controller;
using App.Data;

namespace App.Controller
{
	public abstract class Controller<T> : MonoBehaviour
		where T : MonoBehaviour
	{
		//――― プロパティ ―――
		public static T Instance
		{
			get
			{
				// Each closed generic type has its own Instance, so
				// Controller<AdvController>.Instance is resolved through
				// SingletonHelper<AdvController>.
				return SingletonHelper<T>.GetInstance(false, false);
			}
		}


		//――― メソッド ―――

		//注）ショートカット版//
		protected abstract void ShowErrorMessageBox(string message, ErrorHandleType errorHandleType);

		//LangPackに登録してあるエラーを表示//
		protected abstract void ShowErrorMessageBox(APIResponse response);
		protected abstract void ShowErrorMessageBox(AssetBundleLoader.Result result);
		protected abstract void ShowErrorMessageBox(AsyncResult result);

		//上記３つに「エラータイプ」を渡せる//
		protected abstract void ShowErrorMessageBox(APIResponse response, ErrorHandleType errorHandleType);
		protected abstract void ShowErrorMessageBox(AssetBundleLoader.Result result, ErrorHandleType errorHandleType);
		protected abstract void ShowErrorMessageBox(AsyncResult result, ErrorHandleType errorHandleType);

		/* APIResult&result = 失敗した時にエラー表示するだけでOKな時 */

		protected bool ValidateResponse(APIResponse apiResult)
		{
			// Returns true only when a response exists and reports Success. When it returns false,
			// the error dialog has already been shown.
			if(apiResult == null)
			{
				Debug.LogError("ValidateResponse: failed_to_get_data");
				ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				return false;
			}

			if(!apiResult.Success)
			{
				ShowErrorMessageBox(apiResult);
				return false;
			}

			return true;
		}
		/// <summary>
		/// Judges the parsed model rather than the response. A null model with a failed response
		/// shows that response's own error. A null model with no response, or with a successful
		/// one, is reported as a generic fatal fetch failure. A non-null model passes even if
		/// apiResult failed.
		/// </summary>
		protected bool ValidateResponse(App.Model.AppModel result, APIResponse apiResult)
		{
			if(result == null)
			{
				if(apiResult != null && !apiResult.Success)
				{
					ShowErrorMessageBox(apiResult);
				}
				else
				{
					Debug.LogError("ValidateResponse: failed_to_get_data");
					ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				}
				return false;
			}

			return true;
		}

		protected bool ValidateResponse(AssetBundleLoader.Result result)
		{
			if(result == null)
			{
				Debug.LogError("ValidateResponse: failed_to_get_data");
				ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				return false;
			}
			// Any errorCode other than None counts as failure, and the loader's error is shown
			// with its default handling type.
			if(result.errorCode != AssetBundleLoader.ErrorCode.None)
			{
				ShowErrorMessageBox(result);
				return false;
			}

			return true;
		}
		protected bool ValidateResponse(AsyncResult result)
		{
			if(result == null)
			{
				Debug.LogError("ValidateResponse: failed_to_get_data");
				ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				return false;
			}
			if(!result.Success)
			{
				ShowErrorMessageBox(result);
				return false;
			}

			return true;
		}

		/* 起動時に使うので「強制タイトルバック有り」 */

		protected bool ValidateResponseWhileStartup(APIResponse apiResult)
		{
			if(apiResult == null)
			{
				Debug.LogError("ValidateResponseWhileStartup: failed_to_get_data");
				ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				return false;
			}

			if(!apiResult.Success)
			{
				// During startup an Interruption error is raised to Fatal. Every other error type
				// is shown with its own handling.
				if(apiResult.ErrorHandleType == ErrorHandleType.Interruption)
				{
					ShowErrorMessageBox(apiResult, ErrorHandleType.Fatal);
				}
				else
				{
					ShowErrorMessageBox(apiResult);
				}

				return false;
			}

			return true;
		}

		protected bool ValidateResponseWhileStartup(AssetBundleLoader.Result result)
		{
			if (result == null)
			{
				Debug.LogError("ValidateResponseWhileStartup: failed_to_get_data");
				ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				return false;
			}

			if (result.errorCode != AssetBundleLoader.ErrorCode.None)
			{
				// Same escalation as the APIResponse variant, but the type is read from
				// result.errorType.
				if (result.errorType == ErrorHandleType.Interruption)
				{
					ShowErrorMessageBox(result, ErrorHandleType.Fatal);
				}
				else
				{
					ShowErrorMessageBox(result);
				}

				return false;
			}

			return true;
		}

		protected bool ValidateResponseWhileStartup(AsyncResult result)
		{
			if (result == null)
			{
				Debug.LogError("ValidateResponseWhileStartup: failed_to_get_data");
				ShowErrorMessageBox(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal);//データの取得に失敗しました。
				return false;
			}

			if (!result.Success)
			{
				if (result.ErrorHandleType == ErrorHandleType.Interruption)
				{
					ShowErrorMessageBox(result, ErrorHandleType.Fatal);
				}
				else
				{
					ShowErrorMessageBox(result);
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// 同階層のシーンをリロード
		/// </summary>
		protected void ReloadScene()
		{
			// Reloads the currently loaded scene by its index through the legacy LoadLevel API.
			UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
		}
	}
}
