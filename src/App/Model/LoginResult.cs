using UnityEngine;

namespace App.Model
{
	public class LoginResult : APIResponse
	{
		public LoginResult()
		{
		}

		public string session_id;
		/// <summary>
		/// Not empty only on the first login of a day (and on registration).
		/// </summary>
		public string login_message;
		public int login_day_count;

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<LoginResult>(www);
		}
	}
}
