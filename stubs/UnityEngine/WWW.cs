// Stand-in for the Unity engine: WWW, WWWForm and AssetBundle; real HTTP, done when the WWW is made; a bundle is a JSON object of asset name -> text.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Web;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		AssetBundle bundle;
		Texture2D tex;

		readonly string url;
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public string error { get; private set; }
		/// <summary>
		/// Always true in this stub, since the constructor already waited for the response; in
		/// Unity isDone stays false while the download runs.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		/// <summary>
		/// A blank Texture2D that ignores bytes, unlike Unity, which fills the texture from the
		/// downloaded image.
		/// </summary>
		public Texture2D texture { get { return tex ?? (tex = new Texture2D()); } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try {
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url));
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using (var response = client.Send(request)) {
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		// The host map (host name -> "127.0.0.1:PORT") is the only thing that changes where a URL goes.
		static Uri MapHost(string url)
		{
			var uri = new Uri(url);
			string to;
			if (Engine.HostMap == null || !Engine.HostMap.TryGetValue(uri.Host, out to)) return uri;
			var b = new UriBuilder(uri);
			var parts = to.Split(':');
			b.Host = parts[0];
			if (parts.Length > 1) b.Port = int.Parse(parts[1]);
			return b.Uri;
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle != null || error != null) return bundle;
				try {
					var assets = new Dictionary<string, string>();
					foreach (var p in JsonDocument.Parse(bytes).RootElement.EnumerateObject()) {
						assets[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
					}
					bundle = new AssetBundle(assets);
				} catch (Exception) {
					Debug.LogError("The AssetBundle '" + url + "' can't be loaded because it is not a bundle.");
				}
				return bundle;
			}
		}

		/// <summary>
		/// Empty in this stub, unlike Unity, where Dispose aborts a download that is still running.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, string> assets;
		internal AssetBundle(Dictionary<string, string> assets) { this.assets = assets; }

		public bool Contains(string name) { return assets.ContainsKey(name); }

		// Text as a TextAsset; art and sound, {"type": "Texture2D"}, as a blank asset of that engine type.
		public Object Load(string name)
		{
			string text;
			if (!assets.TryGetValue(name, out text)) return null;
			if (text.StartsWith("{\"type\"")) {
				var asset = (Object)Activator.CreateInstance(Type.GetType("UnityEngine." + JsonDocument.Parse(text).RootElement.GetProperty("type").GetString()));
				asset.name = name;
				return asset;
			}
			return new TextAsset(text) { name = name };
		}

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name), isDone = true }; }

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset;
	}
}
