// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): file:// URLs are read from disk, http
// URLs are requested with HttpClient (the game's settings point them at this machine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task task;

		byte[] result = new byte[0];

		public string url { get; }

		public string error { get; private set; }

		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try
				{
					result = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				task = Task.CompletedTask;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
				{
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				}
				result = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public byte[] bytes
		{
			get { return isDone ? result : new byte[0]; }
		}

		public string text
		{
			get { return isDone ? Encoding.UTF8.GetString(result) : ""; }
		}

		/// <summary>
		/// Does nothing in this stub, so a request that is still running goes on to completion,
		/// whereas Unity's Dispose aborts it and frees its resources.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
