/*
 * Runs the screen where the player may save the current scene's still image to the collection.
 * Startup is a chain of callbacks: the story list, then the still list, which together build a
 * GameState; then the still texture, then the user; only then do music, view and animation start.
 * A failed step stops the chain. Saving may cost tickets: a positive cost asks for confirmation, a
 * short balance offers the shop and retries, and both a save and a skip mark the still step
 * cleared before loading the clear scene.
 */
using UnityEngine;
using App.Widget;
using App.Model;
using App.Data;

namespace App.Controller {
    public class StillGetController : AppController<StillGetController> {

    public MeshRenderer mainImage;

    public GameObject animationRoot;
    public GameObject footer;

    public UILabel requiredTicketsLabel;
    public UILabel confirmLabel;

    public UIButton leftButton;
    public UIButton rightButton;
    public UIButton centerButton;

    public AudioSource bgm;

    private GameState gameState;
    private SceneState currentScene;

    private User userInfo;

    // Use this for initialization
    private void Start() {
        // Volume is applied before the request chain, so it is already set when FinishStartup
        // plays the music.
        bgm.volume = Session.BgmVolume;
        RenvavoAPI.Instance.GetStoryInfoList(delegate(APIResponse resp1) {
            if (ValidateResponseWhileStartup(resp1)) {
                StoryInfoList storyInfoList = (StoryInfoList)resp1;
                RenvavoAPI.Instance.GetScenarioStillList(delegate(APIResponse resp2) {
                    if (ValidateResponseWhileStartup(resp2)) {
                        ScenarioStillList scenarioStillList = (ScenarioStillList)resp2;
                        // The still list is requested only inside the story list callback, so both
                        // lists are validated before the state is built.
                        gameState = GameState.Load(storyInfoList, scenarioStillList);
                        LoadStillImage();
                    }
                }, true, true);
            }
        }, true, true);
    }

        private void LoadStillImage() {
            currentScene = gameState.CurrentScene;
            // A missing scene or still info is fatal, because there is nothing to show or save.
            if (currentScene == null) {
                Debug.LogError("CurrentScene Not Found.");
                MessageBox.ShowError(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal, null);
                return;
            }
            if (currentScene.StillInfo == null) {
                Debug.LogError("StillInfo Not Found.");
                MessageBox.ShowError(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal, null);
                return;
            }
            RenvavoAssetBundleLoader.Instance.LoadStillImage(delegate(AssetBundleLoader.Result s) {
                if (ValidateResponseWhileStartup(s)) {
                    // The texture is set before the user is fetched, so the image is in place when
                    // FinishStartup activates the view.
                    mainImage.material.mainTexture = s.GetAsset<Texture2D>();
                    LoadUser();
                }
            }, currentScene.StillInfo, gameObject);
        }

        /// <summary>
        /// Also called after a shop purchase to refresh the ticket count; each successful reload
        /// runs FinishStartup again, which calls bgm.Play and UpdateView once more.
        /// </summary>
        private void LoadUser() {
            RenvavoAPI.Instance.GetUser(delegate(APIResponse response) {
                if (ValidateResponseWhileStartup(response)) {
                    userInfo = (User)response;
                    FinishStartup();
                }
            }, false, true);
        }

        private void FinishStartup() {
            bgm.Play();
            UpdateView();
            animationRoot.SetActive(true);
            footer.SetActive(true);
        }

    private void UpdateView() {
        if (currentScene.StillInfo != null) {
            int consumeTicket = currentScene.StillInfo.consume_ticket_save;

            requiredTicketsLabel.text = string.Format(Localization.Get("label_required_tickets_to_save_still"), consumeTicket);

            // A cost of zero hides the left and right buttons and shows only the center one with
            // the special label; any other cost keeps the default buttons.
            if (consumeTicket == 0) {
                confirmLabel.text = Localization.Get("label_save_to_collection_special");
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(false);
                centerButton.gameObject.SetActive(true);
            } else {
                confirmLabel.text = Localization.Get("label_save_to_collection");
            }
        }

        Loading.Close();
    }

    public void OnSaveStill() {
        ScenarioStill scenarioStill = currentScene.StillInfo;
        if (scenarioStill == null) {
            MessageBox.ShowError("Cannot save still. StillInfo is null.", ErrorHandleType.Fatal, null);
            return;
        }

        // Example: cost 3 with 5 tickets held shows 3 and 5 in the confirm text, and Yes goes on
        // to SaveStill. A cost of 0 skips the dialog.
        int ticket = currentScene.StillInfo.consume_ticket_save;
        // チケットかかるかどうか
        if (ticket > 0) {
            MessageBox.ShowYesNo(string.Format(Localization.Get("confirm_save_still"), ticket, userInfo.ticket), delegate(MessageBox.Selection s) {
                if (s == MessageBox.Selection.Yes) {
                    //チケットが足りているかどうか
                    SaveStill();
                }
            });
        } else {
            SaveStill();
        }
    }

    private void SaveStill() {
        ScenarioStill scenarioStill = currentScene.StillInfo;

        // Example: 1 ticket held for a cost of 3 offers the shop. After a purchase, the balance is
        // taken from the result only when it is positive, and OnSaveStill starts the confirmation
        // again.
        if (userInfo.ticket < scenarioStill.consume_ticket_save) {
            // チケット販売
            MessageBox.ShowYesNoWithCloseCallback(Localization.Get("confirm_shop"), delegate(MessageBox.Selection s) {
                if (s == MessageBox.Selection.Yes) {
                    ShopBox.Instance.Show(gameObject, null, delegate(BuyShopItemResult r) {
                        if (r.ticket > 0) userInfo.ticket = r.ticket;
                        OnSaveStill();
                    });
                }
            });
        } else {
            RenvavoAPI.Instance.SaveScenarioStill(delegate(APIResponse resp) {
                if (ValidateResponse(resp)) {
                    MessageBox.ShowOk(Localization.Get("still_save_complete"), delegate(MessageBox.Selection s) {
                        GoToClearScene();
                    });
                } else if (resp.ErrorCode == ErrorCode.DataLocked) {
                    // On a DataLocked error, the scene is marked cleared in the game state, but
                    // the screen does not change.
                    gameState.SetSceneStillGetCleared(true);
                }
            }, scenarioStill.still_id, true);
        }
    }

    public void OnGoToNext() {
        MessageBox.ShowYesNo(Localization.Get("confirm_skip_still_get"), delegate(MessageBox.Selection s) {
            if (s == MessageBox.Selection.Yes) {
                GoToClearScene();
            }
        });
    }

    /// <summary>
    /// Both the successful save and the skip confirmation end here; the flag is set before the
    /// level load.
    /// </summary>
    private void GoToClearScene() {
        gameState.SetSceneStillGetCleared(true);
        Application.LoadLevel(AppConfig.ClearSceneName);
    }

    public void OnBuyItemFinished() {
        ShopBox.Instance.Close();
        LoadUser();
    }

}

}
