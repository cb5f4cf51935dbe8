/*
 * API response holding all story metadata, with lookups by id, a diff against another list and a
 * newest-first sort by published_time. The static pair SaveLastStoryInfoList and
 * LoadLastStoryInfoList keeps the last list in AppPrefs as serialized text. Get and GetLatest
 * return null when the array is null or nothing matches.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using App.Data;

namespace App.Model
{
	public class StoryInfoList : APIResponse
	{
		public StoryInfo[] storyInfos;

		public StoryInfoList ()
		{
		}

		public StoryInfoList (StoryInfo[] stories_)
		{
			storyInfos = stories_;
		}

		protected override string GetCacheKey ()
		{
			return "c_story_list";
		}

		protected override void SetList (AppModel[] items)
		{
			storyInfos = (StoryInfo[]) items;	
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.CreateWithList<StoryInfoList, StoryInfo>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.CreateWithList<StoryInfoList, StoryInfo>(jsonText);
		}
		
		public override APIResponse CreateFromCache(string id)
		{
			return APIResponse.CreateFromCache<StoryInfoList>();
		}

		/// Returne a list of elements that are not present in the target list
		public List<StoryInfo> Except(StoryInfoList target)
		{
			List<StoryInfo> result = new List<StoryInfo>();
			// A null or empty target means nothing is excluded, so every story in this list is
			// copied into the result.
			if(target == null || target.storyInfos == null || target.storyInfos.Length == 0)
			{
				result.AddRange(this.storyInfos);
				return result;
			}

			foreach(StoryInfo story in storyInfos)
			{
				// Stories are matched on story_id alone, scanning the whole target for each entry
				// of this list.
				int count = (from n in target.storyInfos where (n.story_id == story.story_id) select n).Count();
				if(count == 0)
				{
					result.Add(story);
				}
			}

			return result;
		}

		/// 指定したIDのストーリーを返す。一致するIDが無かった場合はnull。
		public StoryInfo Get(int id)
		{
			if(this.storyInfos == null)
			{
				return null;
			}

			IEnumerable<StoryInfo> items = from n in this.storyInfos where (n.story_id == id) select n;
			if(items.Count() == 0)
			{
				return null;
			}
			return items.First();
		}

		/// リスト要素の存在を確認
		public bool Empty
		{
			get
			{
				return (this.storyInfos == null || this.storyInfos.Length == 0);
			}
		}

		public StoryInfo GetLatest()
		{
			if(storyInfos == null)
			{
				return null;
			}

			// Ties on published_time keep array order, so the earlier array entry is returned.
			var order = from n in this.storyInfos orderby n.published_time descending select n;

			if(order.Count() == 0)
			{
				return null;
			}

			return order.First();
		}

		public List<StoryInfo> SortByTimestampDescending()
		{
			// 公開日順に
			var order = from n in this.storyInfos orderby n.published_time descending select n;
			return order.ToList();
		}

		public static void SaveLastStoryInfoList(StoryInfoList storyList)
		{
			// Stores this list's Serialize output; LoadLastStoryInfoList reads it back and returns
			// null when nothing or an empty string was stored.
			AppPrefs.SetLastStoryInfoList(storyList.Serialize());
		}

		public static StoryInfoList LoadLastStoryInfoList()
		{
			string val = AppPrefs.GetLastStoryInfoList();
			
			if(!string.IsNullOrEmpty(val))
			{
				return JsonSerializableModel.Deserialize<StoryInfoList>(val);
			}
			else
			{
				return null;
			}
		}
	}
}
