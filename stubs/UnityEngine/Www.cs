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
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal static int inFlight;
		volatile bool done;
		byte[] body;
		string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { failure = e.Message; }
				done = true;
				Interlocked.Decrement(ref inFlight);
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }
		public string text { get { return AssetFactory.Text(bytes); } }
		public void Dispose() { }
	}
}
