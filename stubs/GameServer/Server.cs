// Stand-in for the game server: answers the client's endpoints on a loopback port from data/ and the state that requests change, in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		// The key that the client decrypts the uuid with (EvaApiClient.TRIPLE_DES_KEY).
		const string TRIPLE_DES_KEY = "YOUR_TRIPLE_DES_KEY_HERE";

		static readonly JsonSerializerOptions JSON = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly HttpListener listener = new HttpListener();
		readonly string dataPath;
		readonly Dictionary<long, JsonObject> users = new Dictionary<long, JsonObject>();
		readonly Dictionary<string, JsonObject> failures = new Dictionary<string, JsonObject>();
		long nextUserId = 100001;

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>Each request received, in order: the path without its leading slash and its form fields.</summary>
		public List<KeyValuePair<string, Dictionary<string, string>>> Received { get; } = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public static Server Start(string dataPath = null)
		{
			var server = new Server(dataPath ?? Path.Combine(AppContext.BaseDirectory, "data"));
			server.Listen();
			return server;
		}

		Server(string dataPath)
		{
			this.dataPath = dataPath;
		}

		void Listen()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		/// <summary>The next call of this endpoint answers the error object given, e.g. {"error":{"errorCode":305,"errorMessage":"..."}}.</summary>
		public void FailNext(string api, string errorJson)
		{
			lock (failures) {
				failures[api] = JsonNode.Parse(errorJson).AsObject();
			}
		}

		void Serve()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					Answer(context);
				} catch (Exception e) {
					Console.WriteLine("GameServer: " + e);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			var path = context.Request.Url.AbsolutePath.TrimStart('/');
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
				body = reader.ReadToEnd();
			}
			var form = ParseForm(body);
			Console.WriteLine("GameServer: " + context.Request.HttpMethod + " " + path);
			lock (Received) {
				Received.Add(new KeyValuePair<string, Dictionary<string, string>>(path, form));
			}

			string text;
			if (path.StartsWith("assets/")) {
				text = Bundle(path.Substring("assets/".Length).TrimStart('/'));
				if (text == null) {
					context.Response.StatusCode = 404;
					context.Response.Close();
					return;
				}
			} else {
				text = Api(path, form).ToJsonString(JSON);
			}
			var bytes = Encoding.UTF8.GetBytes(text);
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		static Dictionary<string, string> ParseForm(string body)
		{
			var form = new Dictionary<string, string>();
			foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				var i = pair.IndexOf('=');
				var key = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
				form[key] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
			}
			return form;
		}

		JsonObject Api(string api, Dictionary<string, string> form)
		{
			lock (failures) {
				JsonObject failure;
				if (failures.Remove(api, out failure)) {
					return failure;
				}
			}
			lock (users) {
				switch (api) {
				case "inspection":
					return new JsonObject { ["inspection"] = new JsonObject {
						["url"] = Url,
						["assetBundleUrl"] = Url + "assets",
						["utageResourceUrl"] = Url + "utage/",
						["review"] = false } };
				case "setup/first":
					return SetupFirst();
				case "setup/comp":
					return UserOf(form, "tpid") == null ? Error(401, "unknown user") : new JsonObject { ["setupComp"] = new JsonObject() };
				case "master":
					return Master();
				case "login":
					var user = UserOf(form, "pid");
					return user == null ? Error(401, "unknown user") : new JsonObject { ["login"] = user.DeepClone() };
				case "tutorial/result":
					return TutorialResult(UserOf(form, "pid"));
				}
			}
			return Error(404, "unknown api " + api);
		}

		static JsonObject Error(long code, string message)
		{
			return new JsonObject { ["error"] = new JsonObject { ["errorCode"] = code, ["errorMessage"] = message } };
		}

		/// <summary>
		/// The user that the field names. State lives only as long as the server, so a user id
		/// that an earlier server gave out starts again from data/user.json.
		/// </summary>
		JsonObject UserOf(Dictionary<string, string> form, string key)
		{
			string value;
			long id;
			if (!form.TryGetValue(key, out value) || !long.TryParse(value, out id) || id <= 0) {
				return null;
			}
			JsonObject user;
			if (!users.TryGetValue(id, out user)) {
				user = NewUser(id);
			}
			return user;
		}

		JsonObject NewUser(long id)
		{
			var user = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "user.json"))).AsObject();
			users[id] = user;
			nextUserId = Math.Max(nextUserId, id + 1);
			return user;
		}

		/// <summary>A new user from data/user.json; its uuid goes back 3DES-CBC encrypted, as hex with the hex iv.</summary>
		JsonObject SetupFirst()
		{
			var id = nextUserId;
			NewUser(id);

			var tdes = TripleDES.Create();
			tdes.Key = Encoding.ASCII.GetBytes(TRIPLE_DES_KEY);
			tdes.GenerateIV();
			var uuid = Encoding.ASCII.GetBytes(Guid.NewGuid().ToString());
			var eud = tdes.EncryptCbc(uuid, tdes.IV, PaddingMode.PKCS7);
			return new JsonObject { ["firstSetup"] = new JsonObject {
				["tpid"] = id,
				["eud"] = Convert.ToHexString(eud),
				["ivs"] = Convert.ToHexString(tdes.IV) } };
		}

		/// <summary>Every data/m_*.json file, named by its file name.</summary>
		JsonObject Master()
		{
			var tables = new JsonArray();
			foreach (var file in Directory.GetFiles(dataPath, "m_*.json").OrderBy(f => f)) {
				tables.Add(new JsonObject {
					["tableName"] = Path.GetFileNameWithoutExtension(file),
					["tableValues"] = JsonNode.Parse(File.ReadAllText(file)) });
			}
			return new JsonObject { ["masterData"] = tables };
		}

		/// <summary>The step just finished moves the user on to the next one.</summary>
		JsonObject TutorialResult(JsonObject user)
		{
			if (user == null) {
				return Error(401, "unknown user");
			}
			var status = (JsonObject)user["userStatus"];
			var next = (long)status["tutorialId"] + 1;
			status["tutorialId"] = next;
			return new JsonObject { ["tutorialResult"] = new JsonObject { ["tutorial"] = new JsonObject { ["tutorialId"] = next } } };
		}

		/// <summary>
		/// The asset bundles: BMData holds the TextAsset BundleData, the list of bundles and the files
		/// in each; a stand-in bundle is a JSON object of asset name to text.
		/// </summary>
		string Bundle(string name)
		{
			var bundles = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "bundles.json"))).AsObject();
			if (name == "BMData") {
				var list = new JsonArray();
				foreach (var bundle in bundles) {
					list.Add(new JsonObject { ["name"] = bundle.Key, ["includs"] = bundle.Value.DeepClone() });
				}
				return new JsonObject { ["BundleData"] = list.ToJsonString(JSON) }.ToJsonString(JSON);
			}
			if (!name.EndsWith(".assetBundle") || !bundles.ContainsKey(name.Substring(0, name.Length - ".assetBundle".Length))) {
				return null;
			}
			var assets = new JsonObject();
			foreach (var file in bundles[name.Substring(0, name.Length - ".assetBundle".Length)].AsArray()) {
				assets[Path.GetFileNameWithoutExtension(file.GetValue<string>())] = "";
			}
			return assets.ToJsonString(JSON);
		}
	}
}
