/*
 * Base controller for the app's screens: on Awake it pushes the session's BGM and sound-effect
 * volumes to the audio components it can find in the loaded scene, and it routes each error
 * overload of the base controller to MessageBox.ShowError, passing null as the last argument.
 */
using UnityEngine;
using ZDatabase;
using App.Model;
using App.Widget;
using App.Data;

namespace App.Controller
{
    /// <summary>
    /// AppController<T>の抽象クラスです。
    /// 基本機能を集約する役目を持ちます。
    /// </summary>
    /// <typeparam name="T">MonoBehaviourを継承した型</typeparam>
    public abstract class AppController<T> : Controller<T> where T : MonoBehaviour
    {
        [SerializeField]
        private Model.Session.SessionInternal session;

		protected BgmPlayer bgmPlayer;

		/// <summary>
		/// Subclasses that override Awake must call base.Awake so the volumes are applied when the
		/// scene loads.
		/// </summary>
		protected virtual void Awake()
		{
			UpdateVolumeSetting();
		}

		/// <summary>
		/// Public so it can be rerun; each call looks up the BgmPlayer again, so the field holds
		/// whatever player the current scene has, or null if there is none.
		/// </summary>
		public void UpdateVolumeSetting()
		{
			bgmPlayer = FindObjectOfType<BgmPlayer>();
			if (bgmPlayer != null)
			{
				bgmPlayer.Volume = Session.BgmVolume;
			}
			var sounds = FindObjectsOfType<UIPlaySound>();
			if (sounds != null)
			{
				foreach (var sound in sounds)
				{
					sound.volume = Session.SeVolume;
				}
			}
			// The SoundManage audio source also receives the SE volume, so it follows the same
			// session setting as the UIPlaySound components.
			var _audioSource = SoundManage.GetAudioSourceInstance();
			if (_audioSource != null)
			{
				_audioSource.SetSEVolume(Session.SeVolume);
			}
		}

        protected override void ShowErrorMessageBox(string message, ErrorHandleType errorHandleType)
        {
            MessageBox.ShowError(message, errorHandleType, null);
        }

        protected override void ShowErrorMessageBox(APIResponse response)
        {
            MessageBox.ShowError(response, null);
        }

        protected override void ShowErrorMessageBox(AssetBundleLoader.Result result)
        {
            MessageBox.ShowError(result, null);
        }

        protected override void ShowErrorMessageBox(AsyncResult result)
        {
            MessageBox.ShowError(result, null);
        }

        protected override void ShowErrorMessageBox(APIResponse response, ErrorHandleType errorHandleType)
        {
            MessageBox.ShowError(response, errorHandleType, null);
        }

        protected override void ShowErrorMessageBox(AssetBundleLoader.Result result, ErrorHandleType errorHandleType)
        {
            MessageBox.ShowError(result, errorHandleType, null);
        }

        protected override void ShowErrorMessageBox(AsyncResult result, ErrorHandleType errorHandleType)
        {
            MessageBox.ShowError(result, errorHandleType, null);
        }
    }
}
