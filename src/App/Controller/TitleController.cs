/*
 * Drives the title screen until startup work is done, then routes the player on. Start rejects
 * non-genuine builds, clears notifications and asks for a push token; OnLWFEnd later requests app
 * update info. Update sets initialized once the update check has finished, the dynamic font fix is
 * done, and push registration has succeeded or failed, or 15 seconds have passed. A start tap
 * before that shows the loading overlay, and the first Update after initialization closes it and
 * calls GoToNext.
 */
using UnityEngine;
using App.Model;
using App.Widget;
using App.Data;

namespace App.Controller {
    public class TitleController : AppController<TitleController> {

    public UIButton startButton;

    private PushNotificationManager notification;

    private float startTime;
    private bool errorNotification;
    private bool finishUpdateCheck;
    private bool initialized;
    private bool languageSelected;

    #region method
    protected override void Awake() {
        base.Awake();
    }

    // Use this for initialization
    private void Start() {
        // The check runs only on platforms where it is available.
        if (Application.genuineCheckAvailable && !Application.genuine) {
            MessageBox.ShowError(Localization.Get("aplication_cracked"), ErrorHandleType.QuitApplication, null);
            return;
        }

        // 起動時のみプッシュ通知が届いていたら、localNotificationを削除する
        notification = PushNotificationManager.Instance;
        notification.ClearNotifications();

        // プッシュ通知登録。起動時にクエリを発行しておくと登録が間に合う
        notification.QueryDeviceToken();

        startTime = Time.time;
    }

    //アプリ起動前の最初のみ実行
    private void GetAppUpdateInfoCallback(APIResponse response) {
        if (ValidateResponse(response)) {
            AppUpdateInfo appUpdateInfo = (AppUpdateInfo)response;
            // When an update is required, the message loops forever even though finishUpdateCheck
            // is still set below.
            if (appUpdateInfo.update_flag == AppModel.Bool.True) {
                ShowUpdateMessage(appUpdateInfo.url_scheme);
            }

            // Set only on a valid response, so an invalid one leaves Update waiting.
            finishUpdateCheck = true;
        }
    }

    //アップデートを促すメッセージを表示する
    private void ShowUpdateMessage(string url) {
        string message = Localization.Get("update_notice");
        MessageBox.ShowOk(message, delegate(MessageBox.Selection s) {
            Application.OpenURL(url);
            // Showing the message again after each OK keeps it on screen, so the player cannot get
            // past it.
            ShowUpdateMessage(url);
        });
    }

    // Update is called once per frame
    private void Update() {
        if (initialized) {
            // The overlay is active here only when a start tap came before initialization; that
            // tap is handled by closing the overlay and routing.
            if (Loading.Active) {
                Loading.Close();
                GoToNext();
            }
            return;
        }
        if (notification.NeedTokenPolling) {
            notification.CheckDeviceToken();
        }
        float delta = Time.time - startTime;
        if (finishUpdateCheck && NGUIEx.UIDynamicFontProblemFix.isFixed) {
            // Example: with the update check and font fix both done at 4 seconds, no token and no
            // error, initialized turns true on the first frame past 15 seconds.
            if (errorNotification || notification.IsRegistered || delta > 15.0f) {
                initialized = true;
            }
        }
    }

    /**
	 * プッシュ通知登録成功
	 */
    public void OnNotificationRegistered(string deviceToken) {
        // 前回値と比較
        string oldToken = Session.DeviceToken;
        // The token is stored only when it is non-empty and differs from the saved one.
        if (!string.IsNullOrEmpty(deviceToken) && oldToken != deviceToken) {
            // 差分があったら保持しておく
            Session.DeviceToken = deviceToken;
        }

        Debug.Log("Registration Success. token:" + deviceToken);
    }

    /**
	 * プッシュ通知登録失敗
	 */
    public void OnNotificationError(string errorId) {
        Debug.LogError("Faild to register notification. errorid=" + errorId);
        errorNotification = true;
    }

    public void OnStart() {
        if (!initialized) {
            Loading.Show();
        } else if (Session.Exists) {
            Application.LoadLevel(AppConfig.NewsSceneName);
        } else {
            LanguageSelectBox.Show(delegate(Language lang) {
                Session.CurrentLanguage = lang;
                Localization.language = Session.CurrentLanguageByString;
                languageSelected = true;
                if (!initialized) {
                    Loading.Show();
                } else {
                    Application.LoadLevel(AppConfig.AdvSceneName);
                }
            });
        }
    }

    // 初回はADVへ。2回目以降はNewsへ
    private void GoToNext() {
        if (Session.Exists) {
            Application.LoadLevel(AppConfig.NewsSceneName);
        } else if (languageSelected) {
            Application.LoadLevel(AppConfig.AdvSceneName);
        } else {
            // With no session and no language chosen, OnStart runs with initialized true, which
            // opens the language box.
            OnStart();
        }
    }

    public void OnLWFEnd() {
        RenvavoAPI.Instance.GetAppUpdateInfo(GetAppUpdateInfoCallback, false);
    }

    #endregion
    }

}
