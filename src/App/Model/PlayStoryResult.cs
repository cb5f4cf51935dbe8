using UnityEngine;

namespace App.Model
{
	public class PlayStoryResult : APIResponse
	{
		public PlayStoryResult()
		{
		}

		/// <summary>
		/// Tickets left after the scene's tickets were spent.
		/// </summary>
		public int ticket;

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<PlayStoryResult>(www);
		}

		public override APIResponse CreateNew (string jsonText)
		{
			return APIResponse.Create<PlayStoryResult>(jsonText);
		}
	}
}
