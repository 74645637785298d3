// Stand-in for the Unity engine: WWW and WWWForm doing real HTTP with HttpClient, and
// AndroidJavaClass, which is reached only on Android and does nothing here.
// The environment variable GAME_HTTP_BASE (e.g. http://127.0.0.1:8081/) replaces the
// scheme://host[:port]/ of every request URL; when it is unset a request fails at once as a
// network error and no connection is made, so no address that the game names is contacted.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		internal byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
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

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly object m_lock = new object();
		bool m_done;
		string m_error;
		byte[] m_bytes = new byte[0];
		readonly int m_frame = Time.frameCount;

		public WWW(string url, WWWForm form)
		{
			Send(url, form.data);
		}

		// As in the engine, a request is done at the earliest in the frame after the one that sent it.
		public bool isDone
		{
			get
			{
				lock (m_lock)
				{
					return m_done && Time.frameCount > m_frame;
				}
			}
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		// Null until done, and when the request succeeded.
		public string error
		{
			get
			{
				lock (m_lock)
				{
					return m_error;
				}
			}
		}

		public byte[] bytes
		{
			get
			{
				lock (m_lock)
				{
					return m_done ? m_bytes : new byte[0];
				}
			}
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// The request URL with its scheme://host[:port]/ replaced by GAME_HTTP_BASE; null when unset.
		internal static string MapUrl(string url)
		{
			string baseUrl = Environment.GetEnvironmentVariable("GAME_HTTP_BASE");
			Uri uri;
			if (string.IsNullOrEmpty(baseUrl) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				return null;
			}
			return baseUrl.TrimEnd('/') + "/" + uri.PathAndQuery.TrimStart('/');
		}

		void Send(string url, byte[] body)
		{
			string mapped = MapUrl(url);
			if (mapped == null)
			{
				Finish(null, "Cannot connect to destination host (GAME_HTTP_BASE is not set)");
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, mapped);
			request.Content = new ByteArrayContent(body);
			request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_client.SendAsync(request))
					{
						byte[] data = await response.Content.ReadAsByteArrayAsync();
						Finish(data, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
					}
				}
				catch (Exception e)
				{
					Finish(null, e.Message);
				}
			});
		}

		void Finish(byte[] data, string error)
		{
			lock (m_lock)
			{
				m_bytes = data ?? new byte[0];
				m_error = error;
				m_done = true;
			}
		}
	}

	public class AndroidJavaObject
	{
		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
