/*
 * Shows one daily panel as a list item: a thumbnail under five masks that are lifted as positions
 * open, plus a link to the collection detail scene. Initialize picks one of three looks from the
 * panel's completed and have_flag values.
 */
using UnityEngine;

namespace App.Widget
{
	public class DailyPanelListItemView : Widget
	{
		public GameObject[] maskPanels; 	// Size:5 ; Mask 5枚
		public GameObject maskPanelRoot; 	// all off:クリア状態
		public GameObject maskOutline;
		public UITexture thumbnail;
		
		private Model.DailyPanel dailyPanel;
		/// <summary>
		/// Shared by every LoadImage call on this item: five failures are retried five seconds
		/// apart, and the sixth failure stops.
		/// </summary>
		private int retryCount = 5;
		
		public void Initialize(Model.DailyPanel dailyPanel_)
		{
			this.dailyPanel = dailyPanel_;

			// Completed is checked first and shows the full image; a panel not held hides both
			// image and masks; otherwise only the opened masks are lifted.
			if(this.dailyPanel.completed == Model.AppModel.Bool.True)
			{
				ClearMasks();
				LoadImage();
			}
			else if(this.dailyPanel.have_flag == Model.AppModel.Bool.False)
			{
				DisableThumbnail();
			}
			else
			{
				OpenMaskPanels();
				LoadImage();
			}
		}
			
		private void LoadImage()
		{
			Data.RenvavoAssetBundleLoader.Instance.LoadDailyPanelImageThumb(
				s =>{
					if(s.errorCode == Data.AssetBundleLoader.ErrorCode.None)
					{
						thumbnail.mainTexture = s.mainAsset as Texture2D;
					}else if(--retryCount >=0)
					{
						Debug.Log("LoadDailyPanelImageThumb: Retrying...");
						Invoke("LoadImage", 5.0f);
					}
				}, this.dailyPanel, this.gameObject);
		}
		
		private void DisableThumbnail()
		{
			thumbnail.enabled = false;
			ClearMasks();
		}

		private void ClearMasks()
		{
			maskOutline.SetActive(false);
			maskPanelRoot.SetActive(false);
		}
		      
		private void OpenMaskPanels()
		{
			// Position p maps to maskPanels[p - 1], e.g. position 3 hides maskPanels[2]; masks not
			// listed are left unchanged.
			var openedPositions = this.dailyPanel.OpenedPositions;
			for(int i=0; i<maskPanels.Length; i++)
			{
				var pos = i + 1;
				if(openedPositions.Contains(pos))
				{
					maskPanels[i].SetActive(false);
				}
			}
		}
		
		public void ShowDetail()
		{
			Debug.Log ("DailyPanelListItemView::ShowDetail");
			var li = Data.SceneDataTransfer<Data.CollectionDataTransfer>.Instance;

			li.type = Data.CollectionDataTransfer.ViewType.DailyPanel;
			li.Panel = this.dailyPanel;
			li.TransferScene(AppConfig.CollectionDetailSceneName);
		}
	}
}
