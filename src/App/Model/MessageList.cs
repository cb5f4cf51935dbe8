/*
 * Holds the messages of an API response, built from a WWW or JSON text by the base class's
 * CreateWithList, or read back from the cached copy. SetList casts the base's items to Message[].
 */
using System.Linq;
using UnityEngine;

namespace App.Model
{
	public class MessageList : APIResponse
	{
		public Message[] messages;

		public MessageList()
		{
		}

		public bool HasOpenableMessage
		{
			get
			{
				// False both when no list was received and when no message is openable.
				return messages != null && messages.Any(m => m.Openable);
			}
		}

		protected override string GetCacheKey ()
		{
			return "c_message_list";
		}

		protected override void SetList (AppModel[] items)
		{
			messages = (Message[])items;
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.CreateWithList<MessageList, Message>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.CreateWithList<MessageList, Message>(jsonText);
		}

		public override APIResponse CreateFromCache (string id)
		{
			return APIResponse.CreateFromCache<MessageList>();
		}
	}
}
