// Stand-in for the Unity engine's WWW and WWWForm: files are read, http(s) goes to EngineHost.WebHandler (not the real engine).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly string m_url;
		byte[] m_bytes;
		string m_error;
		bool m_done;
		Texture2D m_texture;

		// A GET: the handler gets no post body.
		public WWW(string url)
		{
			m_url = url ?? "";
			try { Fetch(); }
			catch (Exception e) { m_bytes = null; m_error = e.Message; }
			EngineHost.AfterFrame(() => m_done = true);
		}

		void Fetch()
		{
			string u = m_url;
			if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Func<string, byte[], byte[]> h = EngineHost.WebHandler;
				m_bytes = h == null || Application.internetReachability == NetworkReachability.NotReachable ? null : h(u, null);
				if (m_bytes == null) m_error = "network error";
				return;
			}
			if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) u = Uri.UnescapeDataString(u.Substring(7));
			if (u.Contains("://")) { m_error = "unsupported URL"; return; }
			if (!File.Exists(u)) { m_error = "Couldn't open file " + u; return; }
			m_bytes = File.ReadAllBytes(u);
		}

		public bool isDone { get { return m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Texture2D texture
		{
			get
			{
				if (m_texture != null) return m_texture;
				Texture2D t = new Texture2D(2, 2) { name = m_url };
				if (m_done && m_bytes != null && m_bytes.Length > 0) { t.LoadImage(m_bytes); t.name = m_url; m_texture = t; }
				return t;
			}
		}
	}

	// The fields are not kept: FB.API, the only receiver of a form here, does not hand them on.
	// As in Unity, null binary contents throw (Unity reads their length).
	public sealed class WWWForm
	{
		public void AddField(string fieldName, string value) { }
		public void AddBinaryData(string fieldName, byte[] contents) { if (contents == null) throw new NullReferenceException(); }
	}
}
