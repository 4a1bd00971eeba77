/*
 * Tests the network client's requests against a local server: login's common params and signature,
 * list params spread over the URL but signed as one JSON list, and a webview URL with its params
 * sorted. Sign and SignFields rebuild the signature as the class summary states, so each test
 * compares the client's sig with one computed here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Network;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>
	/// The signing rule (shared/gaps/boot.md 5.1): sig = escape(base64(HMAC-SHA1(key, every other
	/// param sorted by key as key=value joined by &amp;))), the key being the binary hash, followed by
	/// "&amp;uuid" once the user's uuid is known.
	/// </summary>
	public class RequestTests : IDisposable
	{
		const string BinaryHash = "YOUR_BINARY_HASH";
		const string TripleDesKey = "YOUR_TRIPLE_DES_KEY_HERE";

		readonly GameServer.Server server;

		public RequestTests()
		{
			var dataPath = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataPath);
			Engine.Start(dataPath);
			server = GameServer.Server.Start(dataPath + "-server");
			// Requests to api.game.example go to the local server's port.
			Engine.HostMap = new Dictionary<string, string> { ["api.game.example"] = "127.0.0.1:" + server.Port };
		}

		public void Dispose()
		{
			server.Dispose();
		}

		static string Sign(string key, string message)
		{
			using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key))) {
				// EscapeDataString turns base64's +, / and = into percent escapes.
				return Uri.EscapeDataString(Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(message))));
			}
		}

		static string SignFields(string key, IDictionary<string, string> fields)
		{
			// sig itself is left out, and the keys are sorted by ordinal char code, not by
			// culture.
			return Sign(key, string.Join("&", fields.Where(f => f.Key != "sig").OrderBy(f => f.Key, StringComparer.Ordinal)
				.Select(f => f.Key + "=" + f.Value)));
		}

		/// <summary>Runs a request to its end; the engine's WWW is done when it is made.</summary>
		static void Run(IEnumerator connect)
		{
			// Each MoveNext steps the request on, and the loop ends when the request's enumerator
			// is done.
			while (connect.MoveNext()) {
			}
		}

		[Fact]
		public void LoginPostsTheCommonParamsSignedWithTheUsersKey()
		{
			const string uuid = "6f9619ff-8b86-d011-b42d-00c04fc964ff";
			var iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
			var tdes = TripleDES.Create();
			tdes.Key = Encoding.ASCII.GetBytes(TripleDesKey);
			// The client gets the uuid only encrypted, as hex with its IV; the sig check below
			// passes only if the client decrypts it into the key.
			var eud = tdes.EncryptCbc(Encoding.ASCII.GetBytes(uuid), iv, PaddingMode.PKCS7);
			var client = NetworkUtil.GetClient();
			client.SetUser(100001, Convert.ToHexString(eud), Convert.ToHexString(iv));

			IDictionary answer = null;
			var request = client.MakeRequest("login", true);
			request.onSuccess = response => answer = response;
			Run(request.Connect());

			var received = server.Received.Last();
			Assert.Equal("login", received.Key);
			var form = received.Value;
			Assert.Equal("1.0", form["ver"]);
			Assert.Equal("1", form["rev"]);
			Assert.Equal("2", form["deviceKind"]);
			Assert.Equal("100001", form["pid"]);
			// The key is the binary hash, then &, then the uuid.
			Assert.Equal(SignFields(BinaryHash + "&" + uuid, form), form["sig"]);
			Assert.NotNull(answer);
			Assert.True(request.HasFinished());
		}

		[Fact]
		public void ListParamsAreFlattenedAndSignedAsAJsonList()
		{
			var client = NetworkUtil.GetClient();

			var request = client.MakeRequest("card/composition", new PowerUPCardParam(2, new List<long> { 3, 4 }), false);

			var url = request.GetURL();
			Assert.StartsWith("http://api.game.example/card/composition?", url);
			// The query split into its key=value pairs.
			var query = url.Substring(url.IndexOf('?') + 1).Split('&');
			Assert.Contains("baseUserCardId=2", query);
			Assert.Contains("useUserCardId[]=3", query);
			Assert.Contains("useUserCardId[]=4", query);
			// No pid is sent with this request.
			Assert.DoesNotContain(query, q => q.StartsWith("pid="));
			var ts = query.Single(q => q.StartsWith("ts=")).Substring(3);
			// The two useUserCardId[] pairs are signed as one key without brackets, holding a JSON
			// list of the ids as strings; all keys are in ordinal order.
			var message = "baseUserCardId=2&deviceKind=2&rev=1&ts=" + ts + "&useUserCardId=[\"3\",\"4\"]&ver=1.0";
			Assert.Equal("sig=" + Sign(BinaryHash, message), query.Single(q => q.StartsWith("sig=")));
		}

		[Fact]
		public void WebViewUrlIsTheEndpointWithItsParamsSortedByKeySigAmongThem()
		{
			var url = NetworkUtil.GetClient().MakeRequest("webview/tos", false).GetURL();

			// ts sits between &ts= and &ver=, its neighbours in sorted order.
			var ts = url.Substring(url.IndexOf("&ts=") + 4, url.IndexOf("&ver=") - url.IndexOf("&ts=") - 4);
			var sig = Sign(BinaryHash, "deviceKind=2&rev=1&ts=" + ts + "&ver=1.0");
			// sig lands between rev and ts because it is sorted along with the other params.
			Assert.Equal("http://api.game.example/webview/tos?deviceKind=2&rev=1&sig=" + sig + "&ts=" + ts + "&ver=1.0", url);
		}
	}
}
