// Stand-in for the Unity engine's WWW and WWWForm: files are read, http(s) goes to EngineHost.WebHandler (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		readonly string m_url;
		byte[] m_bytes;
		string m_error;
		bool m_done;
		Texture2D m_texture;

		public WWW(string url) : this(url, (byte[])null, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url ?? "";
			try { Fetch(postData); }
			catch (Exception e) { m_bytes = null; m_error = e.Message; }
			EngineHost.AfterFrame(() => m_done = true);
		}

		void Fetch(byte[] post)
		{
			string u = m_url;
			if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Func<string, byte[], byte[]> h = EngineHost.WebHandler;
				m_bytes = h == null || Application.internetReachability == NetworkReachability.NotReachable ? null : h(u, post);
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
		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		readonly List<string> m_names = new List<string>();
		readonly List<byte[]> m_values = new List<byte[]>();
		readonly List<string> m_files = new List<string>();
		readonly List<string> m_types = new List<string>();
		bool m_multipart;

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { Add(fieldName, e.GetBytes(value ?? ""), null, null); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_multipart = true;
			Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
		}
		void Add(string n, byte[] v, string f, string t) { m_names.Add(n); m_values.Add(v); m_files.Add(f); m_types.Add(t); }
	}
}
