using System.Linq;
using UnityEngine;

namespace App.Model
{
	public class DailyPanelList : APIResponse
	{
		public DailyPanel[] dailyPanels;

		public DailyPanelList()
		{
		}

		/// <summary>
		/// The panel the daily free open goes to: the first one, in list order, that is not
		/// completed. Null when every panel is completed.
		/// </summary>
		public DailyPanel CurrentPanel
		{
			get
			{
				if (dailyPanels == null)
				{
					return null;
				}
				return dailyPanels.FirstOrDefault(p => p.completed != Bool.True);
			}
		}

		public bool HasOpenablePanel
		{
			get
			{
				return CurrentPanel != null;
			}
		}

		public DailyPanel Get(int pannel_id)
		{
			if (dailyPanels == null)
			{
				return null;
			}
			return dailyPanels.FirstOrDefault(p => p.pannel_id == pannel_id);
		}

		protected override string GetCacheKey ()
		{
			return "c_daily_panel_list";
		}

		protected override void SetList (AppModel[] items)
		{
			dailyPanels = (DailyPanel[])items;
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.CreateWithList<DailyPanelList, DailyPanel>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.CreateWithList<DailyPanelList, DailyPanel>(jsonText);
		}

		public override APIResponse CreateFromCache (string id)
		{
			return APIResponse.CreateFromCache<DailyPanelList>();
		}
	}
}
