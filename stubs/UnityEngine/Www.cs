// Stand-in for Unity's engine (not rebuilt): WWW and WWWForm over real HTTP (HttpClient), finishing in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		/// <summary>
		/// Only text fields are kept here and sent URL-encoded, whereas Unity's WWWForm also takes
		/// binary data through AddBinaryData and then sends multipart form data.
		/// </summary>
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal static int inFlight;
		volatile bool done;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
				done = true;
				Interlocked.Decrement(ref inFlight);
			});
		}

		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return AssetFactory.Text(bytes); } }
	}
}
