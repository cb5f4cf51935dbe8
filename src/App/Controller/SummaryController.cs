/*
 * Fills the summary screen from the game state that the PreAdvController base prepares, running
 * UpdateView when the base finishes its startup. With a current unfinished story, it shows that
 * story's head item, one progress panel and the story list. Otherwise it shows only the
 * alternative list. Item handlers confirm playing a story, reload the user after a shop purchase,
 * or show a storyline image.
 */
using UnityEngine;
using App.Widget;
using App.Model;
using App.Data;

namespace App.Controller {
    public class SummaryController : PreAdvController<SummaryController> {

    public GameObject playingStoryRoot;
    public StoryListView storyListView;
    public StoryListItemView headStoryViewNormal;
    public StoryListItemView headStoryViewSpecial;

    public GameObject noPlayingStoryRoot;
    public StoryListView noPlayingStoryListView;

    public PlayInfoPanel chapterInfoPanel;
    public PlayInfoPanel happyEndInfoPanel;
    public PlayInfoPanel normalEndInfoPanel;
    public PlayInfoPanel epilogueInfoPanel;

    public TweenableWidget storyDetail;


    protected override void Start() {
        base.Start();
    }

    protected override void FinishStartup() {
        UpdateView();
    }

    private void UpdateView() {
        SceneState currentScene = gameState.CurrentScene;
        StoryState playingStory = null;

        // A finished current story counts as no playing story; in both cases the no-playing root
        // is shown and the scene reference is dropped.
        if (currentScene == null || currentScene.Story.Finished) {
            playingStoryRoot.SetActive(false);
            noPlayingStoryRoot.SetActive(true);
            playingStory = null;
            currentScene = null;
        } else {
            playingStoryRoot.SetActive(true);
            noPlayingStoryRoot.SetActive(false);
            playingStory = currentScene.Story;
        }
        // Only one of the normal and special head views is active, chosen by the story's special
        // flag.
        if (playingStory != null) {
            if (playingStory.IsSpecial) {
                headStoryViewSpecial.gameObject.SetActive(true);
                headStoryViewNormal.gameObject.SetActive(false);
                headStoryViewSpecial.Initialize(playingStory, false, null);
            } else {
                headStoryViewNormal.gameObject.SetActive(true);
                headStoryViewSpecial.gameObject.SetActive(false);
                headStoryViewNormal.Initialize(playingStory, false, null);
            }

            // All four panels are closed first, so only the one chosen below stays open.
            ResetPlayInfoPanels();

            // The checks run in priority order: epilogue, then happy end, then normal end; the
            // chapter panel is shown only when none of these applies.
            if (playingStory.EpilogueNow) {
                epilogueInfoPanel.Show(currentScene);
            } else if (playingStory.IsPlayingHappyEnd) {
                happyEndInfoPanel.Show(currentScene);
            } else if (playingStory.IsPlayingNormalEnd) {
                normalEndInfoPanel.Show(currentScene);
            } else {
                chapterInfoPanel.Show(currentScene);
            }

            storyListView.Initialize(gameState, playingStory, newStoryList);
        } else {
            // playingStory is always null on this branch.
            noPlayingStoryListView.Initialize(gameState, playingStory, newStoryList);
        }
        Loading.Close();
    }

    private void ResetPlayInfoPanels() {
        chapterInfoPanel.Close();
        happyEndInfoPanel.Close();
        normalEndInfoPanel.Close();
        epilogueInfoPanel.Close();
    }

    public void OnPlayConfirm(StoryListItemView item) {
        int storyId = item.Story.Id;
        // The story is always requested as new, which lets the game state create a playable scene
        // for it if none exists.
        bool isNewStory = true;
        SceneState scene = gameState.GetPlayableSceneCreateIfMissing(storyId, isNewStory);
        ShowConfirmPlaying(scene);
    }

    public void OnBuyItemFinished() {
        ShopBox.Instance.Close();
        ReloadUser();
    }

    public void OnShowStoryLine(StoryListItemView item) {
        RenvavoAssetBundleLoader.Instance.LoadStorylineImage(delegate(AssetBundleLoader.Result result) {
            if (ValidateResponse(result)) {
                storyDetail.ShowWidget();

                // Requires a UITexture under the detail widget; the texture is assigned after the
                // widget is shown.
                UITexture tex = storyDetail.GetComponentInChildren<UITexture>();
                tex.mainTexture = (Texture2D)result.mainAsset;
            }
        }, item.Story.StoryInfo, gameObject);
    }
}

}
