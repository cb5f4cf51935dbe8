using System.Collections;
using UnityEngine;
using App.Model;
using App.Widget;

namespace App.Data
{
	/// <summary>
	/// Posts one call to BaseConfig.ApiServer + route with the session id and the call's fields, and
	/// hands the parsed answer to the callback. Loading is shown while a call runs but not closed:
	/// the caller closes it when its chain of calls is done.
	/// </summary>
	public class GameAPI : MonoBehaviour
	{
		public delegate void Callback(APIResponse response);

		protected WWWForm CreateForm()
		{
			WWWForm form = new WWWForm();
			form.AddField("session_id", Session.ID ?? string.Empty);
			return form;
		}

		/// <summary>
		/// prototype is an empty instance of the answer type; it parses the answer and finds a
		/// cached one. With useCache a cached answer is handed back at once, without a request.
		/// cacheId keeps answers per id (for example per message).
		/// </summary>
		protected void Request(string route, WWWForm form, APIResponse prototype, Callback callback, bool useCache, bool showLoading, string cacheId = null)
		{
			if (useCache)
			{
				APIResponse cached = prototype.CreateFromCache(cacheId);
				if (cached != null)
				{
					callback(cached);
					return;
				}
			}
			if (showLoading)
			{
				Loading.Show();
			}
			StartCoroutine(CoRequest(route, form, prototype, callback, cacheId));
		}

		IEnumerator CoRequest(string route, WWWForm form, APIResponse prototype, Callback callback, string cacheId)
		{
			WWW www = new WWW(BaseConfig.ApiServer + route, form);
			yield return www;
			APIResponse response = prototype.CreateNew(www);
			if (string.IsNullOrEmpty(www.error))
			{
				response.SaveCache(www.text, cacheId);
			}
			callback(response);
		}
	}
}
