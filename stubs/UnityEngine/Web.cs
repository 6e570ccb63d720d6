// Part of the Unity engine stand-in: WWW and WWWForm doing real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// Requests give up with an error after 30 seconds; Unity's WWW has no timeout.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal static readonly List<WWW> pending = new List<WWW>();
		readonly Task task;
		readonly CancellationTokenSource abort = new CancellationTokenSource();
		byte[] _bytes;
		string _error;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Fetch(form);
			pending.Add(this);
		}

		async Task Fetch(WWWForm form)
		{
			try
			{
				using var res = form == null ? await client.GetAsync(url, abort.Token) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields), abort.Token);
				_bytes = await res.Content.ReadAsByteArrayAsync();
				if (!res.IsSuccessStatusCode) _error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { _error = e.Message; _bytes = new byte[0]; }
		}

		internal static bool Busy { get { pending.RemoveAll(w => w.isDone); return pending.Count > 0; } }

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? _error : null;
		public byte[] bytes => isDone ? _bytes : new byte[0];

		public void Dispose() => abort.Cancel();	// aborts a request that has not finished

		public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
	}
}
