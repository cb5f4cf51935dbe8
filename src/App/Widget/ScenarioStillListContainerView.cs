/*
 * Shows one story's stills as a title and either a single special thumbnail or one thumbnail per
 * still in chapter order.
 */
using UnityEngine;
using App.Model;
using WeldaNex;

namespace App.Widget
{
	public class ScenarioStillListContainerView : Widget
	{
		public UILabel title;
		public ScenarioStillListItemView[] thumbnails;
		public ScenarioStillListItemView specialThumbnail;

		public void Initialize(ScenarioStillList stillList, StoryInfo storyInfo)
		{
			title.text = storyInfo.story_name;
			// 検索結果を章で並び替え
			var stills = stillList.GetByStory(storyInfo.story_id).SortByChapter();
			// Returns before DeactiveAllItem, so the items keep their previous state when the
			// story has no stills.
			if(stills.Empty)
			{
				Debug.LogError("ScenarioStillListContainerView::Initialize: StillList of this story is null.");
				return;
			}

			DeactiveAllItem();
			// Special stories show only the first still.
			if(storyInfo.special_flag == StoryInfo.SpecialFlag.True)
			{
				specialThumbnail.gameObject.SetActive(true);
				var still = stills.stills[0]; // 章謎挿絵:章チェック無し
				specialThumbnail.Initialize(still);
			}else
			{
				// 各章に対して初期化
				for(int i=0; i<thumbnails.Length; i++)
				{
					// Thumbnails are filled by position in the sorted list, not by chapter number:
					// with three stills and five thumbnails the first three are shown and the last
					// two hidden.
					var item = thumbnails[i];

					// 章に対する挿絵データが存在しないか
					if(stills.stills.Length <= i )
					{
						item.gameObject.SetActive(false);
					}else
					{
						item.gameObject.SetActive(true);
						var still = stills.stills[i];
						item.Initialize(still);
					}
				}
			}
		}

		private void DeactiveAllItem()
		{
			specialThumbnail.gameObject.SetActive(false);
			System.Array.ForEach(thumbnails, 
			                     item => {
				item.gameObject.SetActive(false);
			});
		}
	}
}
