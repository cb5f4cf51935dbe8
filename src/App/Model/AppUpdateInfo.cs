/*
 * Answer to app_update_info for the sent app_version, parsed as this type by CreateNew.
 */
using UnityEngine;

namespace App.Model
{
	public class AppUpdateInfo : APIResponse
	{
		public AppUpdateInfo()
		{
		}

		public Bool update_flag;
		public string url_scheme;

		public override APIResponse CreateNew (WWW www)
		{
			return APIResponse.Create<AppUpdateInfo>(www);
		}
	}
}
