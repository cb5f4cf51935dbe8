/*
 * Base class for scenes that lead into the adventure scene. Start fetches the user, the story info
 * list and the scenario still list in turn, builds GameState from them and works out which stories
 * are new, then runs the subclass's FinishStartup. ShowConfirmPlaying walks a chain of dialogs for
 * the chosen scene: still get, happy end help, story reset warnings, ticket confirmation and
 * epilogue, ending in PlayStart. Dialogs that send the player to the shop come back to
 * ShowConfirmPlaying afterward, so the whole chain is checked again with the new ticket count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using App.Data;
using App.Model;
using App.Widget;

namespace App.Controller
{
    public abstract class PreAdvController<T> : AppController<T> where T : MonoBehaviour
    {
        protected User userInfo;
        protected GameState gameState;
        /// <summary>
        /// Holds the stories in the fetched list that are not in the previously saved list.
        /// </summary>
        protected List<StoryInfo> newStoryList;

        protected virtual void Start()
        {
            Debug.Log("Start");

            RenvavoAPI.Instance.GetUser(GetUserInfoCallback, false, true);
        }

        private void GetUserInfoCallback(APIResponse response)
        {
            Debug.Log("GetUserInfoCallback");
            if (ValidateResponseWhileStartup(response))
            {
                userInfo = (User)response;
                // The saved list is read before SaveLastStoryInfoList overwrites it with the new
                // one; in the reverse order, Except would compare the new list with itself. A
                // JsonException while loading leaves the old list null.
                StoryInfoList oldStoryInfoList;
                try
                {
                    oldStoryInfoList = StoryInfoList.LoadLastStoryInfoList();
                }
                catch (LitJson.JsonException ex)
                {
                    Debug.LogError(ex.ToString());
                    oldStoryInfoList = null;
                }
                RenvavoAPI.Instance.GetStoryInfoList(resp1 =>
                {
                    if (ValidateResponseWhileStartup(resp1))
                    {
                        StoryInfoList storyInfoList = (StoryInfoList)resp1;
                        StoryInfoList.SaveLastStoryInfoList(storyInfoList);

                        RenvavoAPI.Instance.GetScenarioStillList(resp2 =>
                        {
                            if (ValidateResponseWhileStartup(resp2))
                            {
                                ScenarioStillList stillList = (ScenarioStillList)resp2;
                                // GameState is built only after both lists arrive, since Load
                                // takes the stories and the stills together.
                                gameState = GameState.Load(storyInfoList, stillList);
                                newStoryList = storyInfoList.Except(oldStoryInfoList);
                                FinishStartup();
                            }
                        }, false, true);
                    }
                }, false, true);
            }
        }

        /// <summary>
        /// Refreshes only the user and then calls FinishStartup again, so subclasses can see
        /// FinishStartup more than once.
        /// </summary>
        protected void ReloadUser()
        {
            RenvavoAPI.Instance.GetUser(response => {
                if (ValidateResponseWhileStartup(response))
                {
                    userInfo = (User)response;
                    FinishStartup();
                }
            }, false, true);
        }

        protected abstract void FinishStartup();

        protected void ShowConfirmPlaying(SceneState selectedScene)
        {

            // A scene in StillGet status goes to the still get scene only when its StillInfo
            // exists and is not owned yet. A missing or already owned still falls through to the
            // normal play checks.
            if (selectedScene.Status == SceneState.PlayStatus.StillGet)
            {
                if (selectedScene.StillInfo == null)
                {
                    Debug.LogWarning("Still Info is null.");
                }
                else if (selectedScene.StillInfo.have_flag == AppModel.Bool.True)
                {
                    Debug.LogError("This still had already saved[id=" + selectedScene.StillInfo.still_id + "]");
                }
                else
                {
                    GoToStillGet();
                    return;
                }

            }

            StoryState story = selectedScene.Story;
            // Happy end help is offered only for a normal-end story that has help enabled, is not
            // playing its ending and is not finished.
            if (story.HappyEndHelpEnabled && story.IsNormalEnd && !story.IsPlayingEnding && !story.Finished)
            {
                ShowConfirmHappyEndHelp(selectedScene);
            }
            else
            {
                ShowConfirmResetPlayingStory(selectedScene);
            }
        }

        private void ShowConfirmHappyEndHelp(SceneState selectedScene)
        {
            int requiredTickets = selectedScene.Story.StoryInfo.happy_end_assist_ticket;
            string message = string.Format(Localization.Get("confirm_happy_end_help"), requiredTickets);
            LargeMessageBox.ShowYesNo(message, s =>
            {
                if (s == MessageBox.Selection.Yes)
                {
                    // Saying yes with too few tickets opens the shop. Saying no asks whether to
                    // give up help, and refusing that returns to this dialog.
                    if (userInfo.ticket < requiredTickets)
                    {
                        ShowShop(selectedScene);
                    }
                    else
                    {
                        ApplyHappyEndHelp(selectedScene);
                    }
                }
                else
                {
                    ShowConfirmHappyEndHelpDenial(selectedScene);
                }
            });
        }

        private void ShowShop(SceneState selectedScene)
        {
            string msg = string.Format(Localization.Get("confirm_shop"));
            MessageBox.ShowYesNoWithCloseCallback(msg, s =>
            {
                if (s == MessageBox.Selection.Yes)
                {
                    ShopBox.Instance.Show(gameObject, null, r =>
                    {
                        if (r.ticket > 0)
                        {
                            userInfo.ticket = r.ticket;
                        }
                        // When the shop closes, a positive ticket count from it replaces the local
                        // one, and the chain starts again from ShowConfirmPlaying.
                        ShowConfirmPlaying(selectedScene);
                    });
                }
            });
        }

        private void ApplyHappyEndHelp(SceneState selectedScene)
        {
            int tickets = selectedScene.Story.StoryInfo.happy_end_assist_ticket;
            string msg = string.Format(Localization.Get("confirm_consume_happy_end_help_tickets"), tickets);
            // This is a second confirmation before tickets are consumed. Declining goes back to
            // the start of the chain, and a successful apply calls ReloadScene.
            MessageBox.ShowYesNo(msg, s =>
            {
                if (s == MessageBox.Selection.Yes)
                {
                    gameState.ApplyHappyEndHelpAsync(result => {
                        if (ValidateResponse(result))
                        {
                            ReloadScene();
                        }
                    });
                }
                else
                {
                    ShowConfirmPlaying(selectedScene);
                }
            });
        }

        private void ShowConfirmHappyEndHelpDenial(SceneState selectedScene)
        {
            string message = Localization.Get("confirm_deny_happy_end_help");
            MessageBox.ShowYesNo(message, s =>
            {
                if (s == MessageBox.Selection.Yes)
                {
                    // Giving up help disables it in GameState before moving on to the reset
                    // warnings.
                    gameState.DisableHappyEndHelp();
                    ShowConfirmResetPlayingStory(selectedScene);
                }
                else
                {
                    ShowConfirmHappyEndHelp(selectedScene);
                }
            });
        }

        private void ShowConfirmResetPlayingStory(SceneState selectedScene)
        {
            // The two reset warnings come in order: playing story first, then cleared chapters.
            // Each is shown only when its condition holds, and declining either one ends the
            // chain.
            if (gameState.WillCurrentStoryReset(selectedScene))
            {
                string message = Localization.Get("confirm_reset_playing_story");
                MessageBox.ShowYesNo(message, s =>
                {
                    if (s == MessageBox.Selection.Yes)
                    {
                        ShowConfirmResetClearedStory(selectedScene);
                    }
                });
            }
            else
            {
                ShowConfirmResetClearedStory(selectedScene);
            }
        }

        private void ShowConfirmResetClearedStory(SceneState selectedScene)
        {
            if (selectedScene.Story.IsClearedAndResetedChapters)
            {
                string message = Localization.Get("confirm_reset_cleared_story");
                MessageBox.ShowYesNo(message, s =>
                {
                    if (s == MessageBox.Selection.Yes)
                    {
                        ShowLastConfirmPlaying(selectedScene);
                    }
                });
            }
            else
            {
                ShowLastConfirmPlaying(selectedScene);
            }
        }

        private void ShowLastConfirmPlaying(SceneState selectedScene)
        {
            int requiredTickets = selectedScene.RequiredTicketsCount;
            // When tickets are required, the server status check decides: true plays without the
            // ticket dialog, false asks for confirmation. A scene needing no tickets plays
            // directly.
            if (requiredTickets != 0)
            {
                gameState.CheckServerStoryStatusWithUpdate(result =>
                {
                    if (result)
                    {
                        PlayDirect(selectedScene);
                    }
                    else
                    {
                        PlayWithConfirm(selectedScene);
                    }
                }, selectedScene);
            }
            else
            {
                PlayDirect(selectedScene);
            }
        }

        private void PlayWithConfirm(SceneState selectedScene)
        {
            StoryState story = selectedScene.Story;
            int requiredTicketCount = selectedScene.RequiredTicketsCount;
            string message = Localization.Get("confirm_use_ticket");
            // Each message format takes its own argument list. The special one gets required and
            // held tickets. Normal end and happy end get required tickets, scene id, total scenes
            // and held tickets. The default adds the chapter id after the required tickets.
            if (story.IsSpecial)
            {
                message = Localization.Get("confirm_use_ticket_special");
                message = string.Format(message, requiredTicketCount, userInfo.ticket);
            }
            else if (story.IsNormalEnd && !story.IsClearedAndResetedChapters)
            {
                message = Localization.Get("confirm_use_ticket_normal_end");
                message = string.Format(message, requiredTicketCount, selectedScene.Id,
                                        selectedScene.Chapter.TotalScenesCount, userInfo.ticket);
            }
            else if (story.IsHappyEnd && !story.IsClearedAndResetedChapters)
            {
                message = Localization.Get("confirm_use_ticket_happy_end");
                message = string.Format(message, requiredTicketCount, selectedScene.Id,
                                        selectedScene.Chapter.TotalScenesCount, userInfo.ticket);
            }
            else
            {
                message = string.Format(message, requiredTicketCount,
                                        selectedScene.Chapter.Id, selectedScene.Id,
                                        selectedScene.Chapter.TotalScenesCount,
                                        userInfo.ticket);
            }
            MessageBox.ShowYesNo(message, s =>
            {
                if (s == MessageBox.Selection.Yes)
                {
                    // The held count is checked again after the dialog, and a shortfall opens the
                    // shop instead of starting play.
                    if (userInfo.ticket >= requiredTicketCount)
                    {
                        PlayStart(selectedScene);
                    }
                    else
                    {
                        ShowShop(selectedScene);
                    }
                }
            });
        }

        private void PlayDirect(SceneState selectedScene)
        {
            StoryState story = selectedScene.Story;
            // During the epilogue, one more yes is needed before play starts.
            if (story.EpilogueNow)
            {
                string message = Localization.Get("confirm_epilogue");
                MessageBox.ShowYesNo(message, s =>
                {
                    if (s == MessageBox.Selection.Yes)
                    {
                        PlayStart(selectedScene);
                    }
                });
            }
            else
            {
                PlayStart(selectedScene);
            }
        }

        private void GoToStillGet()
        {
            Application.LoadLevel(AppConfig.StillGetSceneName);
        }

        private void PlayStart(SceneState selectedScene)
        {
            gameState.PlayStory(PlayStoryCallback, selectedScene);
        }

        private void PlayStoryCallback(AsyncResult result)
        {
            // A retryable error shows an interrupting error box and calls ReloadScene when it
            // closes. Success loads the adventure scene. Any other failure shows the error and
            // also calls ReloadScene.
            if (result.ErrorHandleType == ErrorHandleType.Retryable)
            {
                string message = Localization.Get("failed_to_get_data_retryable");
                MessageBox.ShowError(message, ErrorHandleType.Interruption, r => ReloadScene());
            }
            else if (result.Success)
            {
                Application.LoadLevel(AppConfig.AdvSceneName);
            }
            else
            {
                MessageBox.ShowError(result, r => ReloadScene());
            }
        }
    }
}
