/*
 * API response for the current user: login id, ticket count and server time. It is cached under a
 * single key, and the id is ignored on cache load.
 */
using System;
using UnityEngine;

using WeldaNex;

namespace App.Model
{
	public class User : APIResponse
	{
		public User()
		{

		}

		public string login_id;
		public int ticket;
		public DateTime CurrentDate
		{
			get
			{
				// Computed on every read from current_time via DateTimeUtil.FromUnixTime; the
				// DateTime is not stored.
				return DateTimeUtil.FromUnixTime(this.current_time);
			}
		}
		public long current_time;

		protected override string GetCacheKey ()
		{
			return "c_user";
		}

		protected override void SetList (AppModel[] items)
		{
			//nop
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<User>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.Create<User>(jsonText);
		}

		public override APIResponse CreateFromCache(string id)
		{
			return APIResponse.CreateFromCache<User>();
		}
	}
}
