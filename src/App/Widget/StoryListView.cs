using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;

using App.Model;

namespace App.Widget
{
	/// <summary>
	/// The stories to choose from, newest first, without the one being played.
	/// </summary>
	public class StoryListView : MonoBehaviour
	{
		public GameObject eventHandler;
		public UIGrid grid;
		public GameObject storyItemPrefab;

		public void Initialize(GameState gameState, StoryState playingStory, List<StoryInfo> newStoryList)
		{
			grid.transform.RemoveChildren();

			foreach(var info in gameState.StoryInfoList.SortByTimestampDescending())
			{
				if(playingStory != null && playingStory.Id == info.story_id)
				{
					continue;
				}

				// A story never played gets a state of its own that is not added to the game state:
				// GetStoryCreateIfMissing would save it as started.
				var story = gameState.GetStory(info.story_id)
					?? new StoryState(info, gameState.StillInfoList.Get(info.story_id));
				bool isNew = newStoryList != null && newStoryList.Any(n => n.story_id == info.story_id);

				var obj = Object.Instantiate(storyItemPrefab) as GameObject;
				var item = obj.GetComponent<StoryListItemView>();
				item.Initialize(story, isNew, eventHandler);
				grid.transform.AddChild(obj);
			}
			grid.Reposition();
		}
	}
}
