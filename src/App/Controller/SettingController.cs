/*
 * Runs the settings screen: volume sliders, a two-part user name kept in Session, and an inquiry
 * mail. Start fetches the user, and only after that response validates does UpdateView copy the
 * stored volumes and name into the widgets and close the loading overlay. Slider and input
 * handlers write back to Session on each change. The name inputs swap by language: in English the
 * left input holds the first name; in any other language it holds the last name.
 */
using UnityEngine;
using App.Widget;
using App.Model;
using App.Data;

namespace App.Controller {
    public class SettingController : AppController<SettingController> {


    public UISlider bgmSlider;
    public UISlider seSlider;
    public UIInput leftNameInput;
    public UIInput rightNameInput;

    private User user;

    private UserNameValidator validator;

    /// <summary>
    /// Looks the validator up in the scene on first access and caches it; if none is found,
    /// validator stays null and the search repeats on every access.
    /// </summary>
    private UserNameValidator Validator {
        get {
            return validator ?? (validator = FindObjectOfType<UserNameValidator>());
        }
    }

    // Use this for initialization
    private void Start() {
        // If validation fails, user stays null and the view is never filled; the user is needed
        // here only for the login id in the inquiry mail.
        RenvavoAPI.Instance.GetUser(delegate(APIResponse res) {
            if (ValidateResponseWhileStartup(res)) {
                this.user = (User)res;
                UpdateView();
            }
        }, true, true);
    }

        private void UpdateView() {
            float bgm = Session.BgmVolume;
            float se = Session.SeVolume;
            UserName userName = Session.UserName;

            //ボリューム
            bgmSlider.value = bgm;
            seSlider.value = se;
            // 名前
            leftNameInput.value = Session.CurrentLanguage == Language.English ? userName.FirstName : userName.LastName;
            rightNameInput.value = Session.CurrentLanguage == Language.English ? userName.LastName : userName.FirstName;

            Loading.Close();
        }

        //BGM音量変更
        public void OnChangeBgm() {
            Debug.Log("Change BGM Slider Value");
            Session.BgmVolume = bgmSlider.value;
            UpdateVolumeSetting();
        }

        //SE音量変更
        public void OnChangeSe() {
            Debug.Log("Change SE Slider Value");
            Session.SeVolume = seSlider.value;
            UpdateVolumeSetting();
        }

        //ユーザー名変更
        public void OnChangeLeftName(string leftName) {
            Debug.Log("OnChangeLeftName");
            // Rebuilds the whole name from Session and replaces only the part the left input maps
            // to. With Session name ("A", "B") and input "C", English gives ("C", "B"); any other
            // language gives ("A", "C").
            string fn = Session.CurrentLanguage == Language.English ? leftName : Session.UserName.FirstName;
            string ln = Session.CurrentLanguage == Language.English ? Session.UserName.LastName : leftName;
            UserName userName = new UserName(fn, ln);
            Session.UserName = userName;
        }

        public void OnChangeRightName(string rightName) {
            Debug.Log("OnChangeRightName");
            // Mirror of OnChangeLeftName. With Session name ("A", "B") and input "C", English
            // gives ("A", "C"); any other language gives ("C", "B").
            string fn = Session.CurrentLanguage == Language.English ? Session.UserName.FirstName : rightName;
            string ln = Session.CurrentLanguage == Language.English ? rightName : Session.UserName.LastName;
            UserName userName = new UserName(fn, ln);
            Session.UserName = userName;
        }

        public void OpenInquiryMail() {
            // If the user has not loaded, the login id in the mail is an empty string.
            string loginId = string.Empty;
            if (user != null) {
                loginId = user.login_id;
            }
            string addr = AppConfig.SupportMailAddress;
            string subject = Localization.Get("inquiry_mail_subject");
            string deviceModel = SystemInfo.deviceModel;
            // The localized body is a format string that takes login id, operating system, device
            // model and app version as arguments 0 to 3, in that order.
            string body = string.Format(Localization.Get("inquiry_mail_body"), loginId, SystemInfo.operatingSystem, deviceModel, BaseConfig.AppVersion);
            WeldaNex.Mail.Open(addr, subject, body);
        }

    }

}
