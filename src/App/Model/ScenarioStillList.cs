/*
 * API response holding an array of stills, filled from a list response through SetList, with
 * helpers to filter by story, sort by chapter and group by story. Each helper returns null, not an
 * empty result, when the array is null. Get, GetByStory and SortByChapter also return null when
 * nothing matches. Cache loading ignores the id and reads the single list cache key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.Model
{
	public class ScenarioStillList : APIResponse
	{
		public ScenarioStill[] stills;

		public ScenarioStillList()
		{

		}

		public ScenarioStillList(ScenarioStill[] items)
		{
			this.stills = items;
		}

		public List<ScenarioStill> Get(int storyId)
		{
			if(stills == null)
			{
				return null;
			}

			// Get returns the matches as a List; GetByStory wraps the same still objects in a new
			// ScenarioStillList.
			IEnumerable<ScenarioStill> items = from n in stills where (n.story_id == storyId) select n;
			if(items.Count() == 0)
			{
				return null;
			}

			return items.ToList<ScenarioStill>();
		}

		public ScenarioStillList GetByStory(int storyId)
		{
			if(stills == null)
			{
				return null;
			}

			IEnumerable<ScenarioStill> items = from n in stills where (n.story_id == storyId) select n;
			if(items.Count() == 0)
			{
				return null;
			}

			return new ScenarioStillList(items.ToArray<ScenarioStill>());
		}

		public ScenarioStillList SortByChapter()
		{
			if(stills == null)
			{
				return null;
			}

			// OrderBy is stable, so stills in the same chapter keep their array order.
			var order = from n in stills orderby n.chapter ascending select n;
			if(order.Count() == 0)
			{
				return null;
			}

			return new ScenarioStillList(order.ToArray<ScenarioStill>());
		}

		public IEnumerable<IGrouping<int, ScenarioStill>> GroupByStoryId()
		{
			if(stills == null)
			{
				return null;
			}

			// The grouping is lazy and runs when enumerated; groups appear in order of each
			// story_id's first occurrence.
			var group = from still in stills
				group still by still.story_id;

			return group;
		}

		public bool Empty
		{
			get
			{
				return (stills == null || stills.Length == 0);
			}
		}

		protected override string GetCacheKey ()
		{
			return "c_scenario_still_list";
		}

		protected override void SetList (AppModel[] items)
		{
			// The array cast needs a runtime ScenarioStill[]; any other array type throws
			// InvalidCastException.
			stills = (ScenarioStill[])items;	
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.CreateWithList<ScenarioStillList, ScenarioStill>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.CreateWithList<ScenarioStillList, ScenarioStill>(jsonText);
		}

		public override APIResponse CreateFromCache(string id)
		{
			return APIResponse.CreateFromCache<ScenarioStillList>();
		}
	}
}
