// Stand-in for Unity's WWW (engine absent here): real HTTP through HttpClient (HTTP_PROXY applies); done from the next frame on.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient s_client = new HttpClient(new HttpClientHandler()) { Timeout = TimeSpan.FromSeconds(20) };
		internal static readonly List<WWW> s_pending = new List<WWW>();

		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		Texture2D m_texture;

		public string url { get; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }

		// The answer's image when it is a PNG or JPEG, else a blank texture.
		public Texture2D texture
		{
			get
			{
				if (m_texture == null) { m_texture = new Texture2D(2, 2); m_texture.LoadImage(bytes); }
				return m_texture;
			}
		}

		public WWW(string url)
		{
			this.url = url;
			m_task = Fetch();
			s_pending.Add(this);
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage resp = await s_client.GetAsync(url).ConfigureAwait(false))
				{
					m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					var h = new Dictionary<string, string>();
					foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					m_headers = h;
					if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}

		// At the start of each frame the engine waits for the requests made before it.
		internal static void CompletePending()
		{
			foreach (WWW w in s_pending.ToArray())
			{
				try { w.m_task.Wait(TimeSpan.FromSeconds(30)); } catch (Exception) { }
				if (!w.m_task.IsCompleted && w.m_error == null) w.m_error = "timed out";
				w.isDone = true;
			}
			s_pending.Clear();
		}
	}
}
