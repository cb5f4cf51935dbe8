/*
 * Loads daily panels, scenario stills and story info one request at a time, with each callback
 * starting the next request. It then hands the lists to the two list views and closes the loading
 * overlay.
 */
using App.Data;
using App.Model;
using App.Widget;
using UnityEngine;
using ZDatabase;

namespace App.Controller
{
	public class CollectionController : AppController<CollectionController>
	{

		public DailyPanelListView dailyPanelListView;
		public ScenarioStillListView scenarioStillListView;
		public UIToggle dailyPanelToggle;
		public UIToggle scenarioStillToggle;
		ScenarioStillList stillList;
		DailyPanelList dailyPanelList;
		StoryInfoList storyInfoList;

		void Start()
		{
			// The transferred view type decides which of the two toggles starts on.
			var type = SceneDataTransfer<CollectionDataTransfer>.Instance.type;
			dailyPanelToggle.value = (type == CollectionDataTransfer.ViewType.DailyPanel);
			scenarioStillToggle.value = (type == CollectionDataTransfer.ViewType.ScenarioStill);
			RenvavoAPI.Instance.GetDailyPanelList(GetDailyPanelListCallback, false, true);
		}

		void GetDailyPanelListCallback(APIResponse response)
		{
			// If validation fails the chain stops here, so the later requests, UpdateView and
			// Loading.Close are not reached from this path.
			if (ValidateResponseWhileStartup(response))
			{
				dailyPanelList = (DailyPanelList)response;
				RenvavoAPI.Instance.GetScenarioStillList(GetScenarioStillListCallback, false, true);
			}
		}

		void GetScenarioStillListCallback(APIResponse response)
		{
			if (ValidateResponseWhileStartup(response))
			{
				stillList = (ScenarioStillList)response;
				RenvavoAPI.Instance.GetStoryInfoList(GetStoryInfoListCallback, false, true);
			}
		}

		void GetStoryInfoListCallback(APIResponse response)
		{
			if (ValidateResponseWhileStartup(response))
			{
				storyInfoList = (StoryInfoList)response;
				FinishStartup();
			}
		}

		void FinishStartup()
		{
			UpdateView();
		}

		void UpdateView()
		{
			dailyPanelListView.Initialize(dailyPanelList);
			// The still list view needs both the stills and the story info, so this can only run
			// after the last callback.
			scenarioStillListView.Initialize(stillList, storyInfoList);
			Loading.Close();
		}
	}
}
