using UnityEngine;

namespace App.Model
{
	public class HelpHappyEndResult : APIResponse
	{
		public HelpHappyEndResult()
		{
		}

		/// <summary>
		/// The story's score after the help, which replaces the local one.
		/// </summary>
		public int favorability;

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<HelpHappyEndResult>(www);
		}
	}
}
