/*
 * Drives the clear screen: once startup finishes it fills the labels and, from the current story
 * state, picks one completion panel, an end notice, a play-button mode and a choice marker, then
 * animates the score gauge. A full-screen ad spot is registered in Awake and shown when
 * OnFinishSliderTween is called. The remaining public handlers start the next scene, open the
 * shop, refresh tickets after a purchase, or return to the top scene.
 */
using App.Data;
using App.Model;
using App.Widget;
using WeldaNex;
using UnityEngine;
using ZDatabase;

namespace App.Controller
{
    // クリア画面
    public class ClearController : PreAdvController<ClearController>
	{
		public UILabel ticketCountLabel;
		public UILabel scoreLabel;
		public GameObject bestChoice;
		public GameObject betterChoice;
		public GameObject goodChoice;
		public GameObject scoreUpPanel;
		public UILabel scoreUpNoticeLabel;
		public UISliderTween scoreGauge;
		public UILabel playButtonTitle;
		public UIButton webSiteButton;
		public UIButton playButton;

		public PlayInfoPanel chapterInfoPanel;
		public PlayInfoPanel happyEndInfoPanel;
		public PlayInfoPanel normalEndInfoPanel;
		public PlayInfoPanel epilogueInfoPanel;
		public float scoreUpSlideAmount = 40f;

		#region internal variable

		float scoreUpPanelInitialPositionY;
		bool initialized = false;
		bool adHasShown = false;

		#endregion

		protected override void Awake()
		{
			base.Awake();
			IMobileSdkAdsUnityPlugin.registerFullScreen(AppConfig.iMobilePublisherId, AppConfig.iMobileMediaId, AppConfig.iMobileSpotId);
			IMobileSdkAdsUnityPlugin.start(AppConfig.iMobileSpotId);
		}

		protected override void Start()
		{
			base.Start();
			// Cached so that UpdateChoiceResultNotice can offset from the original position; it
			// must be read before that method runs.
			scoreUpPanelInitialPositionY = scoreUpPanel.transform.localPosition.y;
		}

		protected override void FinishStartup()
		{
			UpdateView();
		}

		private void UpdateView()
		{
			ticketCountLabel.text = userInfo.ticket.ToString();
			var totalScore = gameState.CurrentStory.Score;
			scoreUpNoticeLabel.text = gameState.LastGotScore + "%";
			ResetPlayInfoPanels();
			UpdateCompleteInfoPanel();
			UpdateEndNoticePanel();
			UpdateButton();
			UpdateChoiceResultNotice();
			scoreUpPanel.SetActive(true);
			// The gauge animates only on the first update. totalScore is a percentage, so a score
			// of 75 sets the target to 0.75.
			if (!initialized)
			{
				scoreGauge.SetValue(0f, totalScore * 0.01f);
			}
			initialized = true;
			Loading.Close();
		}

		private void UpdateCompleteInfoPanel()
		{
			var storyState = gameState.CurrentStory;
			var sceneState = gameState.CurrentScene;
			// Checked in priority order after ResetPlayInfoPanels has closed all four panels, so
			// only one panel is shown; a story with both the happy and normal ends cleared but no
			// epilogue shows the happy-end panel.
			if (storyState.EpilogueFinished)
			{
				epilogueInfoPanel.Show(sceneState);
			}
			else if (storyState.IsPlayingHappyEnd || storyState.HappyEndCleared)
			{
				happyEndInfoPanel.Show(sceneState);
			}
			else if (storyState.IsPlayingNormalEnd || storyState.NormalEndCleared)
			{
				normalEndInfoPanel.Show(sceneState);
			}
			else
			{
				chapterInfoPanel.Show(sceneState);
			}
		}

		private void UpdateEndNoticePanel()
		{
			var storyState = gameState.CurrentStory;
			// The first matching state wins. Only the fall-through case resets the notice and
			// turns the score gauge on, so the other branches leave the gauge as it was.
			if (storyState.EpilogueFinished || storyState.IsSpecialEnd || storyState.NormalEndCleared)
			{
				EndNoticePanel.Instance.ShowEpilogueCleared();
				return;
			}
			if (storyState.IsPlayingHappyEnd)
			{
				EndNoticePanel.Instance.ShowHappyEndPlaying();
				return;
			}
			if (storyState.IsPlayingNormalEnd)
			{
				EndNoticePanel.Instance.ShowNormalEndPlaying();
				return;
			}
			if (storyState.EndingCleared)
			{
				EndNoticePanel.Instance.ShowEndingCleared();
				return;
			}
			EndNoticePanel.Instance.Reset();
			scoreGauge.gameObject.SetActive(true);

		}

		private void UpdateButton()
		{
			webSiteButton.gameObject.SetActive(false);
			playButton.gameObject.SetActive(true);
			var storyState = gameState.CurrentStory;
			// The !AllChaptersCleared test sends a story with everything cleared to the web-site
			// branch instead of Epilogue.
			if (storyState.HappyEndCleared && !storyState.AllChaptersCleared)
			{
				playButtonTitle.text = "Epilogue";
				return;
			}
			if (storyState.AllChaptersCleared)
			{
				playButtonTitle.text = "Web Site";
				webSiteButton.gameObject.SetActive(true);
				playButton.gameObject.SetActive(false);
				return;
			}
			playButtonTitle.text = "Next Story";
		}

		private void UpdateChoiceResultNotice()
		{
			Debug.Log(gameState.LastChoiceResultString);
			switch (gameState.LastChoiceResult)
			{
				case GameState.ChoiceType.Good:
					goodChoice.gameObject.SetActive(true);
					break;
				case GameState.ChoiceType.Better:
					betterChoice.gameObject.SetActive(true);
					break;
				case GameState.ChoiceType.Best:
					bestChoice.gameObject.SetActive(true);
					break;
				default:
					// Any other result shows no marker and lifts the panel instead; for example,
					// an initial Y of 100 plus the default 40 gives 140.
					scoreUpPanel.transform.SetLocalPositionY(scoreUpPanelInitialPositionY + scoreUpSlideAmount);
					break;
			}
		}

		private void ResetPlayInfoPanels()
		{
			chapterInfoPanel.Close();
			happyEndInfoPanel.Close();
			normalEndInfoPanel.Close();
			epilogueInfoPanel.Close();
		}

		public void OnPlayConfirm()
		{
			SceneState nextScene = gameState.GetNextPlayableSceneCreateIfMissing();

			// A null result means no playable scene remains, so an interruption error is shown and
			// nothing is confirmed.
			if (nextScene == null)
			{
				MessageBox.ShowError(Localization.Get("no_more_play_scenario"), ErrorHandleType.Interruption, null);
				return;
			}
			Debug.Log("NEXT SCENE=" + nextScene.Id);
			ShowConfirmPlaying(nextScene);
		}

		public void OnShowShop()
		{
			ShopBox.Instance.Show(gameObject);
		}

		public void OnBuyItemFinished(BuyShopItemResult result)
		{
			//通貨変動があった場合に限り、所持数の値は（0に抑えず）再設定する
			if (result.ticket > 0)
			{
				userInfo.ticket = result.ticket;
			}
			// The shop is closed before ReloadUser refreshes the user data.
			ShopBox.Instance.Close();
			ReloadUser();
		}

		public void OnGoToTop()
		{
			// The cleared flag is set on the transfer singleton before the scene switch so the top
			// scene can read it.
			SceneDataTransfer<ClearDataTransfer>.Instance.cleared = true;
			SceneDataTransfer<ClearDataTransfer>.Instance.TransferScene(AppConfig.TopSceneName);
		}

		public void OnFinishSliderTween()
		{
			IMobileSdkAdsUnityPlugin.show(AppConfig.iMobileSpotId);
		}
	}
}
