// Stand-in for the Unity engine's WWW (namespace UnityEngine): real HTTP requests. The frame loop
// waits for the requests in flight before each frame, so an answer arrives by the next frame.
// No request leaves this machine when the setting GARLARO_SERVER names a local server: every
// address of another host is sent there instead, as <GARLARO_SERVER>/<host>/<path>.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		private static readonly List<WWW> s_Pending = new List<WWW>();

		private readonly Task m_Task;
		private byte[] m_Bytes;
		private string m_Error;
		private volatile bool m_Done;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(url));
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
			lock (s_Pending)
			{
				s_Pending.Add(this);
			}
			m_Task = Run(request);
		}

		private static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GARLARO_SERVER");
			Uri uri;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsLoopback)
			{
				return url;
			}
			return server.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
		}

		private async Task Run(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
				m_Bytes = new byte[0];
			}
			finally
			{
				m_Done = true;
			}
		}

		/// <summary>Blocks until the requests in flight are answered (they time out on their own).</summary>
		internal static void WaitForPending()
		{
			WWW[] pending;
			lock (s_Pending)
			{
				pending = s_Pending.ToArray();
				s_Pending.Clear();
			}
			foreach (WWW w in pending)
			{
				try
				{
					w.m_Task.Wait();
				}
				catch (AggregateException)
				{
				}
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return m_Done; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public string text
		{
			get { return m_Done && m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; }
		}

		public byte[] bytes
		{
			get { return m_Done ? m_Bytes : new byte[0]; }
		}

		public override bool keepWaiting
		{
			get { return !m_Done; }
		}

		public void Dispose()
		{
		}
	}
}
