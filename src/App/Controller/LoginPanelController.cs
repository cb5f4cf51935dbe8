/*
 * Runs the daily panel shown at login. It loads the current panel and its image, opens one cell at
 * random on the server, then reloads the panel and animates the newly opened cell. The opened flag
 * and the openedPanel field carry the open result from OpenPanel through ReloadDailyPanelList into
 * UpdateView. Update refreshes the count labels once the animation time has passed. When there is
 * no current panel, it goes to the top scene instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Data;
using App.Model;
using App.Widget;

namespace App.Controller
{
    public class LoginPanelController : AppController<LoginPanelController>
    {
        public MeshRenderer mainImage;
        public UIButton okButton;

        public GameObject oneOpen;

        public GameObject oneOpenAnimation;
        public GameObject allOpenAnimation;

        public UILabel openedCountLabel;
        public UILabel openedCountLabelAllOpen;

        public GameObject[] panelMasks;
        public GameObject[] panelAnimations;

        private DailyPanel dailyPanel;
        /// <summary>
        /// opened becomes true after a successful random open.
        /// </summary>
        private bool opened;
        private OpenDailyPanelResult openedPanel;
        /// <summary>
        /// Holds the Time.time at which a cell animation started, or zero when none is running.
        /// </summary>
        private float animationPlayTime;
        public float animationDuration = 5f;

        private void Start()
        {
            LoadDailyPanelList();
        }

        private void LoadDailyPanelList()
        {
            RenvavoAPI.Instance.GetDailyPanelList(res =>
            {
                if (ValidateResponseWhileStartup(res))
                {
                    DailyPanelList list = (DailyPanelList)res;
                    dailyPanel = list.CurrentPanel;
                    // list.CurrentPanel can be null; with no panel opened yet, the player is sent
                    // to the top scene.
                    if (!opened && dailyPanel == null)
                    {
                        Application.LoadLevel(AppConfig.TopSceneName);
                        return;
                    }
                    RenvavoAssetBundleLoader.Instance.LoadDailyPanelImage(LoadDailyPanelImageCallback, dailyPanel, gameObject);
                }
            }, true, true);
        }

        private void ReloadDailyPanelList()
        {
            RenvavoAPI.Instance.GetDailyPanelList(res =>
            {
                if (ValidateResponseWhileStartup(res))
                {
                    DailyPanelList list = (DailyPanelList)res;
                    // The panel is looked up again by its pannel_id, so the view reflects the cell
                    // just opened.
                    dailyPanel = list.Get(dailyPanel.pannel_id);
                    UpdateView();
                }
            }, false, true);
        }

        private void LoadDailyPanelImageCallback(AssetBundleLoader.Result result)
        {
            if (ValidateResponseWhileStartup(result))
            {
                mainImage.material.mainTexture = (Texture2D)result.mainAsset;
                FinishStartup();
            }
        }

        private void FinishStartup()
        {
            // The labels are set from the count before the random open, and Update sets them again
            // after the animation. So a panel with 3 opened cells shows 3 at first and then 4.
            openedCountLabel.text = openedCountLabelAllOpen.text
                = dailyPanel.OpenedPositions.Count.ToString();
            UpdateView();
            // OpenPanel runs only while opened is still false.
            if (!opened)
            {
                OpenPanel();
            }
        }

        private void UpdateView()
        {
            StartCoroutine(CoOpenPanels());

            if (openedPanel != null)
            {
                // position_id is 1-based, so position 1 animates panelAnimations[0]; an index past
                // the array plays no animation. Clearing openedPanel stops later updates from
                // replaying it.
                int index = openedPanel.position_id - 1;
                if (index < panelAnimations.Length)
                {
                    panelAnimations[index].gameObject.SetActive(true);
                    openedPanel = null;
                    animationPlayTime = Time.time;

                    oneOpenAnimation.SetActive(true);

                    // When this open completes the panel, the one-open animation is swapped for
                    // the all-open one and oneOpen is hidden.
                    if (dailyPanel.completed == AppModel.Bool.True)
                    {
                        allOpenAnimation.SetActive(true);
                        oneOpenAnimation.SetActive(false);
                        oneOpen.SetActive(false);
                    }

                }
            }
            Loading.Close();
        }

        private IEnumerator CoOpenPanels()
        {
            yield return null;
            IList<int> openedPositions = dailyPanel.OpenedPositions;
            foreach (int position in openedPositions)
            {
                // 1-based positions map to panelMasks indices; positions past the array are
                // skipped.
                int index = position - 1;
                if (index >= panelMasks.Length)
                {
                    continue;
                }
                panelMasks[index].gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if (animationPlayTime != 0f)
            {
                float diff = Time.time - animationPlayTime;
                // After animationDuration seconds (5 by default), the label count catches up with
                // the reloaded panel. For a completed panel, the label is also hidden.
                if (diff > animationDuration)
                {
                    if (dailyPanel.completed == AppModel.Bool.True)
                    {
                        openedCountLabel.gameObject.SetActive(false);
                    }
                    openedCountLabel.text = openedCountLabelAllOpen.text
                        = dailyPanel.OpenedPositions.Count.ToString();
                    animationPlayTime = 0f;
                }
            }
        }

        private void OpenPanel()
        {
            dailyPanel.OpenPanelRandomlyAsync(res => {
                if (ValidateResponse(res))
                {
                    opened = true;
                    openedPanel = res;
                    ReloadDailyPanelList();
                    // The session is marked as having opened the daily panel after a success, and
                    // also after a DataLocked error.
                    Session.SetDailyPanelOpened();
                }
                else
                {
                    // An Interruption error still shows the one-open animation.
                    if (res.ErrorHandleType == ErrorHandleType.Interruption)
                    {
                        oneOpenAnimation.SetActive(true);
                    }
                    if (res.ErrorCode == ErrorCode.DataLocked)
                    {
                        Session.SetDailyPanelOpened();
                    }
                }
            }, false);
        }
    }
}
