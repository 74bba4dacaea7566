// Stand-in for the Unity engine's WWW (no rendering/physics/sound): real HTTP GET/POST with HttpClient; the answer is taken in by the next Engine.Frame, which waits for it (10 s at most).
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task<HttpResponseMessage> m_Task;
		bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Texture2D m_Texture;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (DictionaryEntry h in headers)
					{
						string k = h.Key.ToString(), v = Convert.ToString(h.Value);
						if (!req.Headers.TryAddWithoutValidation(k, v) && req.Content != null)
						{
							req.Content.Headers.Remove(k);
							req.Content.Headers.TryAddWithoutValidation(k, v);
						}
					}
				}
				m_Task = s_Client.SendAsync(req);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				m_Done = true;
				return;
			}
			Engine.s_Www.Add(this);
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Only 0 or 1 here; Unity reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

		public Texture2D texture
		{
			get
			{
				// The first texture is kept and given back on each later read; Unity makes a new
				// Texture2D on each read.
				if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(m_Bytes); }
				return m_Texture;
			}
		}

		// Called by Engine.Frame: waits for the answer and takes it in.
		internal void Finish()
		{
			if (m_Done) return;
			m_Done = true;
			try
			{
				if (!m_Task.Wait(TimeSpan.FromSeconds(10))) { m_Error = "Request timeout"; return; }
				HttpResponseMessage res = m_Task.Result;
				m_Bytes = res.Content.ReadAsByteArrayAsync().Result;
				if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (AggregateException e) { m_Error = (e.InnerException ?? e).Message; }
			catch (Exception e) { m_Error = e.Message; }
		}

		/// <summary>
		/// Does nothing here; Unity's Dispose aborts an unfinished download.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}
}
