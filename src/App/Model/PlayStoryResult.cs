/*
 * An API result with no fields of its own, built by APIResponse.Create.
 */
using UnityEngine;

namespace App.Model
{
	public class PlayStoryResult : APIResponse
	{
		public PlayStoryResult()
		{
		}

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<PlayStoryResult>(www);
		}
	}
}
