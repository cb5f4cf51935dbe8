/*
 * Loads the top screen through a fixed chain of API calls, then shows the ticket count, the
 * message badge and any login message. On a first login it skips the login call and goes straight
 * to the shop items. Otherwise it logs in, may leave for the daily panel scene, and then loads the
 * shop items. After the shop items, unfinished purchases are retried, and once pending
 * transactions are consumed it fetches the messages and then the user. Completed purchases and
 * shop closes reload the user, which runs the view update again.
 */
using UnityEngine;
using App.Widget;
using App.Model;
using App.Data;
using App.Data.Purchase;

namespace App.Controller {
    public class TopController : AppController<TopController> {

    public UILabel ticketLabel;

    public UISprite messageNoticeBadge;

    private User user;
    private MessageList messageList;
    private ShopItemList shopItemList;

    private string loginMessage = string.Empty;

    #region method
    protected override void Awake() {
        base.Awake();

        // iMobile SDK
        IMobileSdkAdsUnityPlugin.registerFullScreen(AppConfig.iMobilePublisherId, AppConfig.iMobileMediaId, AppConfig.iMobileSpotId);
        IMobileSdkAdsUnityPlugin.start(AppConfig.iMobileSpotId);
    }

    private void OnEnable() {
        if (RenvavoInAppPurchase.Instance != null) {
            // Matched by the removal in OnDisable; if no purchase instance exists at enable time,
            // purchase completions are not heard.
            RenvavoInAppPurchase.Instance.buyItemCompletedCallback += OnPurchaseCompleted;
        }
    }

    private void OnDisable() {
        if (RenvavoInAppPurchase.Instance != null) {
            RenvavoInAppPurchase.Instance.buyItemCompletedCallback -= OnPurchaseCompleted;
        }
    }

    private void OnPurchaseCompleted(AsyncResult result) {
        Debug.Log("******************** TopController.OnPurchaseCompleted *************************");
        if (result.Success) {
            ReloadUser();
        }
    }

    // Use this for initialization
    private void Start() {
        messageNoticeBadge.gameObject.SetActive(false);

        // The login message is copied from the session and cleared there, so it is shown only
        // once.
        if (Session.IsFirstLogin) {
            bgmPlayer.PlayAuto();

            loginMessage = Session.LoginMessage;
            Session.ClearLoginMessage();

            RenvavoAPI.Instance.GetShopItemList(GetShopItemListCallback, false, true);

            AdXTracking.SendAdXEvent(AppConfig.AdXClientId, "Tutorial_Clear", string.Empty, string.Empty);
        } else {
            RenvavoAPI.Instance.Login(LoginCallback, Session.CurrentLanguage, Session.DeviceToken, true);
        }
    }

    private void LoginCallback(APIResponse resp) {
        if (ValidateResponseWhileStartup(resp)) {
            LoginResult result = (LoginResult)resp;
            // An empty server message keeps any message already held.
            if (!string.IsNullOrEmpty(result.login_message)) {
                loginMessage = result.login_message;
            }
            //　最終ログイン日と日数チェック
            if (Session.CheckDailyPanelOpenable(result.login_day_count)) {
                RenvavoAPI.Instance.GetDailyPanelList(delegate(APIResponse res) {
                    if (ValidateResponseWhileStartup(res)) {
                        DailyPanelList dailyPanelList = (DailyPanelList)res;
                        if (dailyPanelList.HasOpenablePanel) {
                            Application.LoadLevel(AppConfig.DailyPanelSceneName);
                        } else {
                            Debug.LogWarning("No openable dailypanel.");
                            GetShopItem();
                        }
                    }
                }, false, true);
            } else {
                GetShopItem();
            }
        }
    }

    private void GetShopItem() {
        bgmPlayer.PlayAuto();
        RenvavoAPI.Instance.GetShopItemList(GetShopItemListCallback, false, true);
    }

    private void GetShopItemListCallback(APIResponse resp) {
        if (ValidateResponseWhileStartup(resp)) {
            shopItemList = (ShopItemList)resp;
            // Unfinished purchases are retried against the fresh item list; the message list is
            // requested only when RetryConsumeTransactions calls back.
            RenvavoInAppPurchase.Instance.RetryUnfinishedBuyShopItem(shopItemList);
            RenvavoInAppPurchase.Instance.RetryConsumeTransactions(StartGetMessageList);
        }
    }

    private void StartGetMessageList() {
        RenvavoAPI.Instance.GetMessageList(GetMessageListCallback, false, true);
    }

    private void GetMessageListCallback(APIResponse resp) {
        if (ValidateResponseWhileStartup(resp)) {
            messageList = (MessageList)resp;
            RenvavoAPI.Instance.GetUser(GetUserCallback, false, true);
        }
    }

    private void GetUserCallback(APIResponse resp) {
        if (ValidateResponseWhileStartup(resp)) {
            user = (User)resp;
            FinishStartup();
        }
    }

    /// <summary>
    /// Reached again on each ReloadUser, so the label and badge are refreshed each time.
    /// </summary>
    private void FinishStartup() {
        UpdateView();
    }

    private void UpdateView() {
        ticketLabel.text = user.ticket.ToString();

        // The badge is only switched on here, never off, so once shown it stays for the life of
        // the screen.
        if (messageList.HasOpenableMessage) {
            messageNoticeBadge.gameObject.SetActive(true);
        }
        Loading.Close();

        // Cleared after showing, so a later user reload does not show it again.
        if (!string.IsNullOrEmpty(loginMessage)) {
            MessageBox.ShowOk(loginMessage, null);
            loginMessage = string.Empty;
        }
    }

    private void ReloadUser() {
        RenvavoAPI.Instance.GetUser(GetUserCallback, false, true);
    }
        #endregion


    #region UNITY_EVENT
        public void OnShowShop() {
            // Passes the cached list, which is still null if startup has not reached
            // GetShopItemListCallback.
            ShopBox.Instance.Show(gameObject, shopItemList, null);
        }

        public void OnBuyItemFinished(BuyShopItemResult result) {
            ShopBox.Instance.Close();
            ReloadUser();
        }
        #endregion
    }

}
