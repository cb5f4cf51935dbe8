/*
 * Builds the still collection grid with one container per story that has stills, and shows or
 * hides itself on request or with a toggle.
 */
using UnityEngine;
using WeldaNex;
using App.Model;

namespace App.Widget
{
	public class ScenarioStillListView : SingletonWidget<ScenarioStillListView>
	{
		public GameObject stillListItemPrefab;
		public UIToggle stillListToggle;
		public UIGrid grid;

		public void Initialize (ScenarioStillList stillList, StoryInfoList storyInfoList)
		{
			// 作品ごとに分類して未取得データを除外
			var sortedStillList = stillList.GroupByStoryId();
			// Returns before clearing the grid, so a null grouping leaves the existing items in
			// place.
			if(sortedStillList == null)
				return;

			// 子供を全て削除
			grid.transform.RemoveChildren();

			foreach(var stillGroup in sortedStillList)
			{
				// アイテムのプレハブを初期化
				var obj = Object.Instantiate(stillListItemPrefab) as GameObject;
				var item = obj.GetComponent<ScenarioStillListContainerView>();
				int storyId = stillGroup.Key;
				var storyInfo = storyInfoList.Get(storyId);

				// The whole list is passed in, and each container filters it by its own story id.
				item.Initialize(stillList, storyInfo);
				// 子供に追加
				grid.transform.AddChild(obj);
			}
			grid.Reposition();
		}

		public void Show() {
			this.gameObject.SetActive(true);
		}
		public void Close() {
			this.gameObject.SetActive(false);
		}
		
		public void OnSelectionChange() {
			this.gameObject.SetActive(stillListToggle.value);
		}
	}
}
