namespace App.Model
{
	/// <summary>
	/// A gift-box message. One with tickets is a gift, received once; one without is a notice.
	/// </summary>
	public class Message : AppModel
	{
		public Message()
		{
		}

		public int message_id;
		public string message_title;
		public string message_body;
		/// <summary>
		/// Unix seconds.
		/// </summary>
		public long expire_time;
		public int ticket;
		public Bool received;

		/// <summary>
		/// A gift not yet received.
		/// </summary>
		public bool Openable
		{
			get
			{
				return ticket > 0 && received != Bool.True;
			}
		}

		/// <summary>
		/// A notice, with nothing to receive.
		/// </summary>
		public bool NoGift
		{
			get
			{
				return ticket <= 0;
			}
		}
	}
}
