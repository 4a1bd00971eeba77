// Stand-in for the game server: answers the client's endpoints on a loopback port from data/ and the state that requests change, kept in a file of its state folder.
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
	public partial class Server : IDisposable
	{
		// The key that the client decrypts the uuid with (EvaApiClient.TRIPLE_DES_KEY).
		const string TRIPLE_DES_KEY = "YOUR_TRIPLE_DES_KEY_HERE";

		static readonly JsonSerializerOptions JSON = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// The starter cards of the tutorial's card step, by selectCardNo.
		static readonly Dictionary<string, long> STARTER_CARDS = new Dictionary<string, long> { ["1"] = 43, ["2"] = 46, ["3"] = 50 };

		// A user card's status keys, each with its master row's keys default... and max...
		static readonly Dictionary<string, string> STATS = new Dictionary<string, string> { ["hp"] = "Hp", ["atk"] = "Attack", ["def"] = "Defence", ["recovery"] = "Recovery" };

		// The keys of a user's state that the login answers; the rest is the server's own.
		static readonly string[] LOGIN_KEYS = { "userStatus", "userCardList", "userDeckList", "chapterList" };

		readonly HttpListener listener = new HttpListener();
		readonly string dataPath;
		readonly string statePath;
		readonly Dictionary<long, JsonObject> users = new Dictionary<long, JsonObject>();
		readonly Dictionary<string, JsonObject> failures = new Dictionary<string, JsonObject>();
		long nextUserId = 100001;

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		/// <summary>Each request received, in order: the path without its leading slash and its form fields.</summary>
		public List<KeyValuePair<string, Dictionary<string, string>>> Received { get; } = new List<KeyValuePair<string, Dictionary<string, string>>>();

		/// <summary>inspection's review flag: the app is in the store's review.</summary>
		public bool Review { get; set; }

		/// <summary>A server whose users live in the state folder given (made if missing), as an earlier run left them.</summary>
		public static Server Start(string statePath, string dataPath = null)
		{
			var server = new Server(statePath, dataPath ?? Path.Combine(AppContext.BaseDirectory, "data"));
			server.Listen();
			return server;
		}

		Server(string statePath, string dataPath)
		{
			this.dataPath = dataPath;
			this.statePath = Path.Combine(statePath, "users.json");
			Directory.CreateDirectory(statePath);
			if (File.Exists(this.statePath)) {
				foreach (var user in JsonNode.Parse(File.ReadAllText(this.statePath)).AsObject()) {
					users[long.Parse(user.Key)] = user.Value.AsObject();
					nextUserId = Math.Max(nextUserId, long.Parse(user.Key) + 1);
				}
			}
		}

		void Save()
		{
			var all = new JsonObject();
			foreach (var user in users) {
				all[user.Key.ToString()] = user.Value.DeepClone();
			}
			var text = all.ToJsonString(JSON);
			File.WriteAllText(statePath, text);
			// Read back as a later start reads it, so that numbers are the JSON's own.
			foreach (var user in JsonNode.Parse(text).AsObject()) {
				users[long.Parse(user.Key)] = user.Value.AsObject();
			}
		}

		/// <summary>
		/// Sets values of a user's state, as a test arranges it: each key of the JSON object given
		/// replaces that key of the user's state (userStatus's keys one by one).
		/// </summary>
		public void SetUser(long userId, string json)
		{
			lock (users) {
				var user = users.ContainsKey(userId) ? users[userId] : NewUser(userId);
				foreach (var pair in JsonNode.Parse(json).AsObject()) {
					if (pair.Key == "userStatus") {
						foreach (var value in pair.Value.AsObject()) {
							Status(user)[value.Key] = value.Value?.DeepClone();
						}
					} else {
						user[pair.Key] = pair.Value?.DeepClone();
					}
				}
				Save();
			}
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
			if (path.StartsWith("images/")) {
				// Art: a blank image.
				text = "";
			} else if (path.StartsWith("assets/")) {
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
				var value = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
				// A list field (key[]) comes once for each value: its values joined by commas.
				form[key] = form.ContainsKey(key) ? form[key] + "," + value : value;
			}
			return form;
		}

		JsonObject Api(string api, Dictionary<string, string> form)
		{
			// The operator's maintenance: a file named maintenance in the state folder.
			if (File.Exists(Path.Combine(Path.GetDirectoryName(statePath), "maintenance"))) {
				return Error(305, "maintenance");
			}
			lock (failures) {
				JsonObject failure;
				if (failures.Remove(api, out failure)) {
					return failure;
				}
			}
			lock (users) {
				var answer = UserApi(api, form);
				Save();
				return answer;
			}
		}

		JsonObject UserApi(string api, Dictionary<string, string> form)
		{
			switch (api) {
			case "inspection":
				return new JsonObject { ["inspection"] = new JsonObject {
					["url"] = Url,
					["assetBundleUrl"] = Url + "assets",
					["utageResourceUrl"] = Url + "utage/",
					["review"] = Review } };
			case "setup/first":
				return SetupFirst();
			case "setup/comp":
				return UserOf(form, "tpid") == null ? Error(401, "unknown user") : new JsonObject { ["setupComp"] = new JsonObject() };
			case "master":
				return Master();
			}
			var user = UserOf(form, "pid");
			if (user == null) {
				return Error(401, "unknown user");
			}
			if (api == "login") {
				return new JsonObject { ["login"] = Login(user) };
			}
			// Each area's endpoints, in its own file; null when the area has no such endpoint.
			return MenuApi(api, user, form) ?? MissionApi(api, user, form) ?? CardsApi(api, user, form) ?? ShopApi(api, user, form)
				?? FriendsApi(api, user, form) ?? SettingsApi(api, user, form)
				?? Error(404, "unknown api " + api);
		}

		static JsonObject Error(long code, string message)
		{
			return new JsonObject { ["error"] = new JsonObject { ["errorCode"] = code, ["errorMessage"] = message } };
		}

		/// <summary>A refusal that the player is told as it is written (Request.ParseError shows a normalError's text).</summary>
		static JsonObject NormalError(long code, string message)
		{
			return new JsonObject { ["normalError"] = new JsonObject { ["normalErrorCode"] = code, ["normalErrorMessage"] = message } };
		}

		/// <summary>
		/// The user that the field names. A user id that the state folder does not know (another
		/// server's) starts again from data/user.json.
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

		static JsonObject Status(JsonObject user)
		{
			return (JsonObject)user["userStatus"];
		}

		static JsonObject Login(JsonObject user)
		{
			var login = new JsonObject();
			foreach (var key in LOGIN_KEYS) {
				login[key] = user[key].DeepClone();
			}
			foreach (var mission in login["chapterList"].AsArray().SelectMany(c => c["missionList"].AsArray()).Select(m => m.AsObject())) {
				mission["weekBestTime"] = WeekBestTime(mission);
			}
			return login;
		}

		JsonArray Table(string name)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, name + ".json"))).AsArray();
		}

		JsonObject Row(string table, string key, long id)
		{
			return Table(table).Select(r => r.AsObject()).FirstOrDefault(r => (long)r[key] == id);
		}

		/// <summary>A new card of that master row at level 1, its status the master's defaults, in the user's box.</summary>
		JsonObject AddCard(JsonObject user, JsonObject master)
		{
			var cards = user["userCardList"].AsArray();
			var card = NewCard(master, cards.Select(c => (long)c["userCardId"]).DefaultIfEmpty(0).Max() + 1);
			cards.Add(card);
			return card;
		}

		JsonObject NewCard(JsonObject master, long userCardId)
		{
			var card = new JsonObject {
				["userCardId"] = userCardId,
				["cardId"] = (long)master["cardId"],
				["rank"] = 1L,
				["maxLevel"] = (long)Table("m_card_over_limit").First(r => (long)r["rank"] == 1 && (long)r["rarityId"] == (long)master["rarityId"])["maxLevel"],
				["createTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
				["exp"] = 0L,
				["leaderSkillId"] = (long)master["leaderSkillId1"],
				["memberSkillId"] = (long)master["memberSkillId1"] };
			SetLevel(card, master, 1);
			return card;
		}

		/// <summary>
		/// The card's level, and its HP, ATK, DEF and REC from its master row: each in a straight line
		/// (the plainest curve, for every grow type) from its default at level 1 to its max at the last
		/// level of the card's rarity in m_card_level.
		/// </summary>
		void SetLevel(JsonObject card, JsonObject master, long level)
		{
			var last = Table("m_card_level").Where(r => (long)r["rarityId"] == (long)master["rarityId"]).Max(r => (long)r["level"]);
			card["level"] = level;
			foreach (var stat in STATS) {
				var from = (long)master["default" + stat.Value];
				card[stat.Key] = from + ((long)master["max" + stat.Value] - from) * (level - 1) / Math.Max(last - 1, 1);
			}
		}

		/// <summary>A new user from data/user.json, with its credentials.</summary>
		JsonObject SetupFirst()
		{
			var id = nextUserId;
			NewUser(id);
			return new JsonObject { ["firstSetup"] = Credentials("tpid", id) };
		}

		/// <summary>The user's id under the key given and a new uuid, 3DES-CBC encrypted, as hex with the hex iv.</summary>
		static JsonObject Credentials(string idKey, long id)
		{
			var tdes = TripleDES.Create();
			tdes.Key = Encoding.ASCII.GetBytes(TRIPLE_DES_KEY);
			tdes.GenerateIV();
			var uuid = Encoding.ASCII.GetBytes(Guid.NewGuid().ToString());
			var eud = tdes.EncryptCbc(uuid, tdes.IV, PaddingMode.PKCS7);
			return new JsonObject {
				[idKey] = id,
				["eud"] = Convert.ToHexString(eud),
				["ivs"] = Convert.ToHexString(tdes.IV) };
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

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		static long Long(Dictionary<string, string> form, string key)
		{
			string value;
			long number;
			return form.TryGetValue(key, out value) && long.TryParse(value, out number) ? number : 0;
		}

		/// <summary>The users that another user sees: the other players of this server and the users of data/others.json.</summary>
		IEnumerable<JsonObject> Others(JsonObject user)
		{
			foreach (var other in users.Where(u => u.Value != user && (long)Status(u.Value)["tutorialId"] == 0)) {
				var status = Status(other.Value);
				var card = other.Value["userCardList"].AsArray().Select(c => c.AsObject()).FirstOrDefault(c => (long)c["cardId"] == (long)status["myPageCardId"])
					?? other.Value["userCardList"][0].AsObject();
				yield return new JsonObject {
					["userId"] = other.Key, ["userName"] = (string)status["userName"], ["level"] = (long)status["level"],
					["comment"] = (string)status["comment"], ["loginSituation"] = "1時間以内", ["leaderCardStatus"] = card.DeepClone(),
					["follows"] = UserArray(other.Value, "follows").DeepClone() };
			}
			foreach (var other in JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "others.json"))).AsArray().Select(o => o.AsObject())) {
				var master = Row("m_card", "cardId", (long)other["leaderCardId"]);
				var card = NewCard(master, 1);
				SetLevel(card, master, (long)other["leaderCardLevel"]);
				other["leaderCardStatus"] = card;
				yield return other;
			}
		}


		/// <summary>The list that the user's state keeps under the key (follows, presentList, gachaDrawn, serialCodes, receipts), made when missing.</summary>
		static JsonArray UserArray(JsonObject user, string key)
		{
			if (user[key] == null) {
				user[key] = new JsonArray();
			}
			return user[key].AsArray();
		}

		/// <summary>Whether any user's list under the key (serialCodes, receipts) holds an entry that matches.</summary>
		bool AnyUserHolds(string key, Func<JsonNode, bool> match)
		{
			return users.Values.Any(u => u[key] != null && u[key].AsArray().Any(match));
		}

		/// <summary>Friend 1 (both follow), Follow 2, Follower 3, Guest 4, as the user sees the other.</summary>
		static long FriendStatus(JsonObject user, long userId, JsonObject other)
		{
			var follows = UserArray(user, "follows").Any(f => (long)f == (long)other["userId"]);
			var followed = other["follows"].AsArray().Any(f => (long)f == userId);
			return follows ? (followed ? 1 : 2) : (followed ? 3 : 4);
		}

		long IdOf(JsonObject user)
		{
			return users.First(u => u.Value == user).Key;
		}

		/// <summary>A reward: a card into the box (and into the list given), money, friend points, exp or stones.</summary>
		void Reward(JsonObject user, long type, long id, long num, JsonArray cards)
		{
			var status = Status(user);
			var key = type == 3 ? "money" : type == 4 ? "friendPoint" : type == 5 ? "exp" : type == 6 ? "stone" : null;
			if (type == 1) {
				for (var i = 0; i < num; i++) {
					cards.Add(AddCard(user, Row("m_card", "cardId", id)).DeepClone());
				}
			} else if (key != null) {
				status[key] = (long)status[key] + num;
			}
		}


		static void AddPresent(JsonObject user, long type, long id, long num, string message)
		{
			var presents = UserArray(user, "presentList");
			presents.Add(new JsonObject {
				["userPresentId"] = presents.Select(p => (long)p["userPresentId"]).DefaultIfEmpty(0).Max() + 1,
				["presentType"] = type,
				["presentId"] = id,
				["presentNum"] = num,
				["message"] = message,
				["situation"] = DateTime.UtcNow.ToString("yyyy/MM/dd") });
		}

		/// <summary>
		/// The asset bundles: BMData holds the TextAsset BundleData, the list of bundles and the files
		/// in each; a stand-in bundle is a JSON object of asset name to text, or to the engine type of
		/// a blank image or sound.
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
				var ext = Path.GetExtension(file.GetValue<string>());
				assets[Path.GetFileNameWithoutExtension(file.GetValue<string>())] = ext == ".png" ? new JsonObject { ["type"] = "Texture2D" }
					: ext == ".ogg" ? new JsonObject { ["type"] = "AudioClip" } : "";
			}
			return assets.ToJsonString(JSON);
		}

	}
}
