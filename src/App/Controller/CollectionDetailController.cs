/*
 * Shows one collection item full screen: either a scenario still with optional voice, or a daily
 * panel whose opened cells are revealed over its image. Start reads the item kind from
 * CollectionDataTransfer and loads the image asset bundle. For daily panels it then fetches the
 * user, so the ticket count is known before any cell can be opened. Opening a cell goes through a
 * ticket confirmation, optionally the shop, the open request and a reload of the panel list, after
 * which UpdateDailyPanelView plays that cell's animation. The fields openedPanel and
 * animationPlayTime carry the just-opened cell and the animation start time from the reload to
 * Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using App.Model;
using App.Data;
using App.Widget;

namespace App.Controller
{
    public class CollectionDetailController : AppController<CollectionDetailController>
    {
        public MeshRenderer mainImage;
        public UIButton voicePlayButton;
        public AudioSource voiceSource;

        public UISprite panelOpenSprite;
        public GameObject maskRoot;
        public UILabel panelCountLabel;
        public UILabel panelCountLabelAllOpen;

        public GameObject oneOpen;
        public GameObject allOpen;

        public UISprite logoImage;

        public GameObject[] maskPanels;
        public GameObject[] panelAnimations;

        /// <summary>
        /// dailyPanel caches the panel from CollectionDataTransfer at each view update, so Update
        /// and CoOpenPanels read the state that was last rendered.
        /// </summary>
        private DailyPanel dailyPanel;
        /// <summary>
        /// openedPanel holds the server result of the latest open request until
        /// UpdateDailyPanelView has started its animation; after that it is cleared.
        /// </summary>
        private OpenDailyPanelResult openedPanel;
        private User user;

        /// <summary>
        /// animationPlayTime is the Time.time at which a cell animation started, or zero when none
        /// is running; Update and OpenPanel both test it.
        /// </summary>
        private float animationPlayTime;
        public float animationDuration = 5f;

        private void Start()
        {
            CollectionDataTransfer dt = CollectionDataTransfer.Instance;
            // When the transfer reports IsOwnerScene, the detail view logs an error and loads the
            // collection scene instead of showing anything.
            if (dt.IsOwnerScene)
            {
                Debug.LogError("CollectionDetail is not independent scene.");
                Application.LoadLevel(AppConfig.CollectionSceneName);
                return;
            }
            // ResetView hides the voice and panel controls first, so each start path turns on only
            // what its item kind needs.
            ResetView();
            if (dt.type == CollectionDataTransfer.ViewType.ScenarioStill)
            {
                StartScenarioStillDetail();
            }
            else if (dt.type == CollectionDataTransfer.ViewType.DailyPanel)
            {
                StartDailyPanelDetail();
            }
        }

        private void ResetView()
        {
            voicePlayButton.gameObject.SetActive(false);
            panelOpenSprite.gameObject.SetActive(false);
            maskRoot.SetActive(false);
            panelCountLabel.gameObject.SetActive(false);
        }
        
        private void StartScenarioStillDetail()
        {
            oneOpen.SetActive(false);
            ScenarioStill still = CollectionDataTransfer.Instance.Still;
            RenvavoAssetBundleLoader.Instance.LoadStillImage(LoadStillImageCallback, still, gameObject);
        }

        private void LoadStillImageCallback(AssetBundleLoader.Result result)
        {
            // Everything below depends on ValidateResponseWhileStartup accepting the load result.
            if (ValidateResponseWhileStartup(result))
            {
                ScenarioStill still = CollectionDataTransfer.Instance.Still;
                // A still with voice_flag True shows the play button and takes its AudioClip from
                // the same bundle; a still without voice shows the logo instead. If the bundle has
                // no clip, the button is still shown, but PlayVoice does nothing because the clip
                // stays null.
                if (still.voice_flag == AppModel.Bool.True)
                {
                    voicePlayButton.gameObject.SetActive(true);
                    AudioClip clip = result.GetAsset<AudioClip>();
                    if (clip != null)
                    {
                        voiceSource.clip = clip;
                    }
                    else
                    {
                        Debug.LogError("Cannot found voice data.");
                    }
                }
                else
                {
                    logoImage.gameObject.SetActive(true);
                }
                Texture2D mainTex = result.GetAsset<Texture2D>();
                // Renderer.material returns the renderer's own material instance, so this texture
                // change applies only to this renderer.
                mainImage.material.mainTexture = mainTex;
                Loading.Close();
            }
        }

        public void PlayVoice()
        {
            // Playing only when a clip exists and nothing is already playing keeps repeated taps
            // from restarting the voice.
            if (voiceSource.clip != null && !voiceSource.isPlaying)
            {
                voiceSource.volume = 1.0f;
                voiceSource.Play();
            }
        }

        private void StartDailyPanelDetail()
        {
            DailyPanel panel = CollectionDataTransfer.Instance.Panel;
            RenvavoAssetBundleLoader.Instance.LoadDailyPanelImage(LoadDailyPanelImageCallback, panel, gameObject);
        }

        private void LoadDailyPanelImageCallback(AssetBundleLoader.Result result)
        {
            if (ValidateResponseWhileStartup(result))
            {
                // oneOpen is shown on this path; the still path hides it in
                // StartScenarioStillDetail.
                oneOpen.SetActive(true);
                mainImage.material.mainTexture = (Texture2D)result.mainAsset;
                // The user is needed for its ticket count, which OpenPanel compares against the
                // panel's consume_ticket.
                RenvavoAPI.Instance.GetUser(GetUserCallback, true, true);
            }
        }

        private void GetUserCallback(APIResponse response)
        {
            // GetUserCallback also serves ReloadUser after a shop purchase, so each call first
            // re-masks every cell and then rebuilds the view from the current panel.
            if (ValidateResponseWhileStartup(response))
            {
                user = (User)response;
                ClosePanelAll();
                UpdateDailyPanelView();
            }
        }

        private void UpdateDailyPanelView()
        {
            panelOpenSprite.gameObject.SetActive(true);
            maskRoot.SetActive(true);
            panelCountLabel.gameObject.SetActive(true);

            // The panel is read again from the transfer because ReloadDailyPanel replaces it there
            // after an open.
            dailyPanel = CollectionDataTransfer.Instance.Panel;

            StartCoroutine(CoOpenPanels());
            IList<int> openedPanels = dailyPanel.OpenedPositions;
            // Both labels show the number of opened positions; for example, three opened cells
            // give "3".
            panelCountLabel.text = panelCountLabelAllOpen.text = openedPanels.Count.ToString();

            // A non-null openedPanel means this update follows an open request. position_id is
            // 1-based, so position 1 animates panelAnimations[0], and a position beyond the array
            // is skipped with no animation. Clearing openedPanel keeps later refreshes from
            // replaying the animation.
            if (openedPanel != null)
            {
                int index = openedPanel.position_id - 1;
                if (index < panelAnimations.Length)
                {
                    panelAnimations[index].gameObject.SetActive(true);
                    openedPanel = null;
                    animationPlayTime = Time.time;

                    // When this open completed the panel, the all-open state replaces the one-open
                    // state at once, and Update calls OpenPanelAll once the animation time has
                    // passed.
                    if (dailyPanel.completed == AppModel.Bool.True)
                    {
                        allOpen.SetActive(true);
                        oneOpen.SetActive(false);
                    }
                }
            }
            else if (dailyPanel.completed == AppModel.Bool.True)
            {
                // A panel that is already complete with no fresh open is shown uncovered straight
                // away, together with the logo.
                OpenPanelAll();
                logoImage.gameObject.SetActive(true);
            }
            Loading.Close();
        }

        private IEnumerator CoOpenPanels()
        {
            // The masks are hidden one frame after the coroutine starts, using dailyPanel as it is
            // at that point.
            yield return null;
            IList<int> openedPositions = dailyPanel.OpenedPositions;
            foreach (int position in openedPositions)
            {
                // Positions are 1-based, so position 4 hides maskPanels[3]; a position past the
                // array is skipped.
                int index = position - 1;
                if (index >= maskPanels.Length)
                {
                    continue;
                }
                maskPanels[index].gameObject.SetActive(false);
            }
        }

        private void OpenPanelAll()
        {
            maskRoot.SetActive(false);
            panelOpenSprite.gameObject.SetActive(false);
            panelCountLabel.gameObject.SetActive(false);
            oneOpen.SetActive(false);            
        }

        private void Update()
        {
            // Once more than animationDuration seconds (5 by default) have passed since the
            // animation started, a completed panel is uncovered. The timer is then reset to zero,
            // which also lets OpenPanel accept taps again.
            if (animationPlayTime != 0f)
            {
                float diff = Time.time - animationPlayTime;
                if (diff > animationDuration)
                {
                    if (dailyPanel.completed == AppModel.Bool.True)
                    {
                        OpenPanelAll();
                    }
                    animationPlayTime = 0f;
                }
            }
        }

        private void ClosePanelAll()
        {
            maskRoot.SetActive(true);
            foreach (GameObject mask in maskPanels)
            {
                mask.gameObject.SetActive(true);
            }
        }

        public void OpenPanel(int position)
        {
            // Taps are ignored while a cell animation is running.
            if (animationPlayTime > 0f)
            {
                return;
            }
            Debug.Log("OpenPanel=" + position);
            // This local variable shadows the field and reads the panel fresh from the transfer.
            DailyPanel dailyPanel = CollectionDataTransfer.Instance.Panel;
            if (dailyPanel.completed == AppModel.Bool.True)
            {
                Debug.LogError("This panel is completed.");
                return;
            }
            if (dailyPanel.OpenedPositions.Contains(position))
            {
                Debug.LogError("This panel position has opened.");
                return;
            }
            // requiredTickets is captured before the dialogs open. The shop callback re-enters
            // OpenPanel with the same position, so every check runs again against the updated
            // ticket count. A ticket value of zero or less from the shop leaves the local count
            // unchanged.
            int requiredTickets = dailyPanel.consume_ticket;
            MessageBox.ShowYesNo(string.Format(Localization.Get("confirm_use_ticket_open_panel"), requiredTickets), s1 =>
            {
                if (s1 == MessageBox.Selection.Yes)
                {
                    if (user.ticket < requiredTickets)
                    {
                        MessageBox.ShowYesNoWithCloseCallback(Localization.Get("confirm_shop"), s2 =>
                        {
                            if (s2 == MessageBox.Selection.Yes)
                            {
                                ShopBox.Instance.Show(gameObject, null, r =>
                                {
                                    if (r.ticket > 0)
                                    {
                                        user.ticket = r.ticket;
                                    }
                                    OpenPanel(position);
                                });
                            }
                        });
                    }
                    else
                    {
                        RenvavoAPI.Instance.OpenDailyPanel(OpenDailyPanelCallback, dailyPanel.pannel_id, position, true, true);
                    }
                }
            });
        }

        private void OpenDailyPanelCallback(APIResponse response)
        {
            if (ValidateResponse(response))
            {
                openedPanel = (OpenDailyPanelResult)response;
                // The server's remaining ticket count replaces the local one before the panel list
                // is reloaded.
                user.ticket = openedPanel.ticket;
                ReloadDailyPanel();
            }
        }

        private void ReloadDailyPanel()
        {
            RenvavoAPI.Instance.GetDailyPanelList(resp =>
            {
                if (ValidateResponse(resp))
                {
                    DailyPanel oldPanel = CollectionDataTransfer.Instance.Panel;
                    DailyPanelList list = (DailyPanelList)resp;
                    // The refreshed panel is looked up by the old panel's pannel_id and stored
                    // back in the transfer, where UpdateDailyPanelView reads it.
                    DailyPanel newPanel = list.Get(oldPanel.pannel_id);
                    CollectionDataTransfer.Instance.Panel = newPanel;

                    UpdateDailyPanelView();
                }
            }, false, true);
        }

        /// <summary>
        /// Closes the shop and reloads the user, which leads back through GetUserCallback to a full
        /// view rebuild.
        /// </summary>
        public void OnBuyItemFinished()
        {
            ShopBox.Instance.Close();
            ReloadUser();
        }

        private void ReloadUser()
        {
            RenvavoAPI.Instance.GetUser(GetUserCallback, false, true);
        }
    }
}
