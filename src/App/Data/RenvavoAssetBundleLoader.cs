using UnityEngine;
using App.Model;

namespace App.Data
{
	/// <summary>
	/// The game's bundles, one path per kind and id under BaseConfig.AssetServer.
	/// </summary>
	public class RenvavoAssetBundleLoader : AssetBundleLoader
	{
		public static RenvavoAssetBundleLoader Instance
		{
			get
			{
				return SingletonHelper<RenvavoAssetBundleLoader>.GetInstance(true, true);
			}
		}

		/// <summary>
		/// The story's setting and every scenario of it.
		/// </summary>
		public void LoadScenario(System.Action<Result> callback, StoryInfo story, GameObject owner)
		{
			Load("scenario/" + story.story_id, callback, owner);
		}

		/// <summary>
		/// The still's image, with its voice when voice_flag is set.
		/// </summary>
		public void LoadStillImage(System.Action<Result> callback, ScenarioStill still, GameObject owner)
		{
			Load("still/" + still.still_id, callback, owner);
		}

		public void LoadStillImageThumb(System.Action<Result> callback, ScenarioStill still, GameObject owner)
		{
			Load("still_thumb/" + still.still_id, callback, owner);
		}

		public void LoadDailyPanelImage(System.Action<Result> callback, DailyPanel panel, GameObject owner)
		{
			Load("panel/" + panel.pannel_id, callback, owner);
		}

		public void LoadDailyPanelImageThumb(System.Action<Result> callback, DailyPanel panel, GameObject owner)
		{
			Load("panel_thumb/" + panel.pannel_id, callback, owner);
		}

		public void LoadStorylineImage(System.Action<Result> callback, StoryInfo story, GameObject owner)
		{
			Load("storyline/" + story.story_id, callback, owner);
		}

		/// <summary>
		/// The eight end-roll photos, named photo1 to photo8.
		/// </summary>
		public void LoadEndrollAssets(System.Action<Result> callback, StoryInfo story, GameObject owner)
		{
			Load("endroll/" + story.story_id, callback, owner);
		}
	}
}
