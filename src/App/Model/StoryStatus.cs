/*
 * API response carrying a story's play_count. It has no cache key and CreateFromCache returns
 * null, so it is never served from cache.
 */
using UnityEngine;

namespace App.Model
{
	public class StoryStatus : APIResponse
	{
		public StoryStatus()
		{
		}

		public int play_count;

		protected override string GetCacheKey ()
		{
			return null;
		}

		protected override void SetList (AppModel[] items)
		{
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<StoryStatus>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.Create<StoryStatus>(jsonText);
		}

		public override APIResponse CreateFromCache (string id)
		{
			return null;
		}
	}
}
