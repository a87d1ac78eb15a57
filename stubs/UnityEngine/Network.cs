// Stand-in for the Unity engine's WWW, WWWForm, AssetBundle and Caching: real HTTP for http URLs
// (form fields posted), files for file URLs. The GAME_SERVER setting (default 127.0.0.1:8282) is
// where the game's two host names, game.example and coupon.game.example, point: the game-server
// stand-in listens there. Any other host is refused; no other address is ever called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class AssetBundle : Object
	{
		internal byte[] m_Bytes;
		public Object Load(string name) { return new TextAsset { name = name, text = "" }; }
		public void Unload(bool unloadAllLoadedObjects) { m_Bytes = null; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
		readonly Task<byte[]> m_Task;
		string m_Error;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_Task = Fetch(url, form);
		}
		WWW(string url, byte[] cached)
		{
			this.url = url;
			m_Task = Task.FromResult(cached);
		}

		public string url { get; private set; }

		/// <summary>The URL as this machine reaches it: the game's own hosts go to GAME_SERVER.</summary>
		public static string Resolve(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != "http") return url;
			if (uri.Host != "game.example" && uri.Host != "coupon.game.example") return null;
			string server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:8282";
			return "http://" + server + uri.PathAndQuery;
		}

		static async Task<byte[]> Fetch(string url, WWWForm form)
		{
			await Task.Yield();
			if (url.StartsWith("file://")) return File.ReadAllBytes(new Uri(url).LocalPath);
			string target = Resolve(url);
			if (target == null) throw new HttpRequestException("Could not resolve host: " + new Uri(url).Host);
			HttpResponseMessage response = form == null ? await client.GetAsync(target)
				: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
			if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
			return await response.Content.ReadAsByteArrayAsync();
		}

		/// <summary>Keeps what it fetched by URL and version, and answers from that copy next time.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			byte[] kept;
			string key = url + "#" + version;
			if (cache.TryGetValue(key, out kept)) return new WWW(url, kept);
			WWW www = new WWW(url);
			www.m_Task.ContinueWith(t => { if (t.Status == TaskStatus.RanToCompletion) lock (cache) cache[key] = t.Result; });
			return www;
		}

		/// <summary>The request is finished within the frame that asks, so a download takes a frame
		/// of game time whatever it takes on the wire.</summary>
		public bool isDone { get { ((IAsyncResult)m_Task).AsyncWaitHandle.WaitOne(client.Timeout); return m_Task.IsCompleted; } }
		public float progress { get { return m_Task.IsCompleted ? 1f : 0f; } }
		public string error
		{
			get
			{
				if (!m_Task.IsCompleted) return null;
				if (m_Task.IsFaulted && m_Error == null) m_Error = m_Task.Exception.GetBaseException().Message;
				return m_Error;
			}
		}
		public byte[] bytes { get { return m_Task.Status == TaskStatus.RanToCompletion ? m_Task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D { name = url }; } }
		public AssetBundle assetBundle { get { return error == null && isDone ? new AssetBundle { name = url, m_Bytes = bytes } : null; } }
		public void Dispose() { }
	}
}
