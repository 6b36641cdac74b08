// Engine stand-in for UnityEngine.WWW and WWWForm: a real HTTP request, but always to the host named by
// GAME_WEB_HOST (default 127.0.0.1; host or host:port), keeping only the URL's path and query (see README.md).
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine {
	public sealed class WWWForm {
		readonly StringBuilder m_Body = new StringBuilder();
		public void AddField(string fieldName, string value) {
			if(m_Body.Length > 0) m_Body.Append('&');
			m_Body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
	}

	/// <summary>GET, or POST of a form. The frames here take no real time, so the request is made at once,
	/// when the WWW is made: it is done (answered or failed) by the next frame.</summary>
	public sealed class WWW: IDisposable {
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url) : this(url, (byte[])null) {}
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) {}
		WWW(string url, byte[] postData) {
			this.url = url;
			string target = LocalUrl(url);
			Fetch(target, postData);
		}

		/// <summary>http://GAME_WEB_HOST + the path and query of the given URL.</summary>
		internal static string LocalUrl(string url) {
			string host = Environment.GetEnvironmentVariable("GAME_WEB_HOST");
			if(string.IsNullOrEmpty(host)) host = "127.0.0.1";
			Uri u;
			string pathAndQuery = Uri.TryCreate(url, UriKind.Absolute, out u) ? u.PathAndQuery : "/" + url.TrimStart('/');
			return "http://" + host + pathAndQuery;
		}

		void Fetch(string target, byte[] postData) {
			try {
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(target);
				req.Timeout = 10000;
				req.Proxy = null;	// straight to the host, never through a proxy
				if(postData != null) {
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using(Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using(HttpWebResponse res = (HttpWebResponse)req.GetResponse())
				using(MemoryStream ms = new MemoryStream()) {
					res.GetResponseStream().CopyTo(ms);
					m_Bytes = ms.ToArray();
				}
			} catch(WebException e) {
				HttpWebResponse res = e.Response as HttpWebResponse;
				m_Error = res != null ? ((int)res.StatusCode + " " + res.StatusDescription) : e.Message;
			} catch(Exception e) {
				m_Error = e.Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get {
			Texture2D tex = new Texture2D(2, 2);
			tex.name = url;
			tex.LoadImage(bytes);
			return tex;
		} }
		public void Dispose() {}
	}
}
