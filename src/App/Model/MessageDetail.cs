/*
 * Message detail API response with no list payload: built from a web response or JSON text, or
 * loaded from the cache by id under a fixed key.
 */
using UnityEngine;

namespace App.Model
{
	public class MessageDetail : APIResponse
	{
		protected override string GetCacheKey ()
		{
			return "c_message_detail";
		}

		protected override void SetList (AppModel[] items)
		{
			//nop
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<MessageDetail>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.Create<MessageDetail>(jsonText);
		}

		public override APIResponse CreateFromCache(string id)
		{
			return APIResponse.CreateFromCacheById<MessageDetail>(id);
		}
	}
}
