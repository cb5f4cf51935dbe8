/*
 * The result of opening a daily panel: the opened position and a ticket value, built by
 * APIResponse.Create.
 */
using UnityEngine;

namespace App.Model
{
	public class OpenDailyPanelResult : APIResponse
	{
		public OpenDailyPanelResult()
		{
		}

		/// <summary>
		/// 1-based, as DailyPanel.OpenedPositions.
		/// </summary>
		public int position_id;
		public int ticket;

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<OpenDailyPanelResult>(www);
		}
	}
}
