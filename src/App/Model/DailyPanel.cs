using System;
using System.Collections.Generic;
using System.Linq;
using App.Data;

namespace App.Model
{
	/// <summary>
	/// A picture hidden under PositionCount masks; each open uncovers one position.
	/// </summary>
	public class DailyPanel : AppModel
	{
		/// <summary>
		/// Positions run 1 to PositionCount, one per mask (DailyPanelListItemView has five).
		/// </summary>
		public const int PositionCount = 5;

		private static readonly Random random = new Random();

		public DailyPanel()
		{
		}

		public int pannel_id;
		public int consume_ticket;
		public Bool completed;
		/// <summary>
		/// True once any position is open.
		/// </summary>
		public Bool have_flag;
		public int[] opened_positions;

		public IList<int> OpenedPositions
		{
			get
			{
				return opened_positions;
			}
		}

		/// <summary>
		/// The day's free open: a random closed position is opened without spending tickets.
		/// </summary>
		public void OpenPanelRandomlyAsync(Action<OpenDailyPanelResult> callback, bool showLoading)
		{
			List<int> closed = Enumerable.Range(1, PositionCount).Where(p => !opened_positions.Contains(p)).ToList();
			int position = closed[random.Next(closed.Count)];
			RenvavoAPI.Instance.OpenDailyPanel(response => callback((OpenDailyPanelResult)response), pannel_id, position, false, showLoading);
		}
	}
}
