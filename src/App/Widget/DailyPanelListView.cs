/*
 * Fills a grid with one list item per daily panel and shows or hides itself with a toggle.
 */
using UnityEngine;
using WeldaNex;

namespace App.Widget
{
	public class DailyPanelListView : SingletonWidget<DailyPanelListView>
	{
		public GameObject dailyPanelListItemPrefab;
		public UIToggle dailyPanelToggle;
		public UIGrid grid;

		public void Initialize(Model.DailyPanelList dailyPanelList)
		{
			// Old items are removed before the null check, so a list without panels leaves the
			// grid empty.
			grid.transform.RemoveChildren();
			
			if(dailyPanelList.dailyPanels==null)
			{
				return;
			}
			foreach(var dailyPanel in dailyPanelList.dailyPanels)
			{
				var obj = Object.Instantiate(dailyPanelListItemPrefab) as GameObject;
				var item = obj.GetComponent<DailyPanelListItemView>();
				item.Initialize(dailyPanel);
				grid.transform.AddChild(obj);
			}
			grid.Reposition();
		}
		
		public  void OnSelectionChange() {
			this.gameObject.SetActive(dailyPanelToggle.value);
		}
	}
}
