/*
 * Shows one scenario still thumbnail, loads its image from an asset bundle when the still is held,
 * and opens the collection detail scene for it.
 */
using UnityEngine;
namespace App.Widget
{
	public class ScenarioStillListItemView : Widget
	{
		public UITexture thumbnail;
		public GameObject noImageSprite;
		public GameObject noImageVoiceSprite;
		public GameObject voiceFlag;
		private Model.ScenarioStill still;
		/// <summary>
		/// Shared by every LoadImage call: up to five retries five seconds apart, after which
		/// loading stops.
		/// </summary>
		private int retryCount = 5;

		public void Initialize (Model.ScenarioStill still_)
		{
			this.still = still_;
			// Only held stills load an image; the no-image sprite is chosen by voice_flag alone,
			// regardless of have_flag.
			if(still.have_flag == Model.AppModel.Bool.True)
			{
				thumbnail.enabled = true;
				LoadImage();
			}else
			{
				thumbnail.enabled = false;
			}	
			// The voice marker stays hidden until the image has loaded successfully.
			voiceFlag.SetActive(false);
			if(still.voice_flag == Model.AppModel.Bool.True)
			{
				noImageSprite.SetActive(false);
				noImageVoiceSprite.SetActive(true);
			}else
			{
				noImageSprite.SetActive(true);
				noImageVoiceSprite.SetActive(false);
			}
		}
		
		private void LoadImage()
		{
			Data.RenvavoAssetBundleLoader.Instance.LoadStillImageThumb(
				s =>{
					if(s.errorCode == Data.AssetBundleLoader.ErrorCode.None)
					{
						thumbnail.mainTexture = s.mainAsset as Texture2D;
						if(still.voice_flag == Model.AppModel.Bool.True)
						{
							voiceFlag.SetActive(true);
						}
					}else if(--retryCount >=0)
					{
						Debug.Log("LoadStillImageThumb: Retrying...");
						Invoke("LoadImage", 5.0f);
					}
				},this.still, this.gameObject);
		}
		
		public void ShowDetail()
		{
			Debug.Log ("ScenarioStillListItemView::ShowDetail");
			var li = Data.SceneDataTransfer<Data.CollectionDataTransfer>.Instance;

			li.type = Data.CollectionDataTransfer.ViewType.ScenarioStill;
			li.Still = this.still;
			li.TransferScene(AppConfig.CollectionDetailSceneName);
		}
	}
}
