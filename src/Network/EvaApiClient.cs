/*
 * Builds requests to the game API and holds the decrypted id used to sign them. Init or SetUser
 * decrypts the stored id with Triple DES and appends it to the signing key. Requests carry
 * version, revision, timestamp, device kind and, when allowed and known, the player id; all but
 * the URL lookup are then signed with HMAC-SHA1 over the key-sorted parameters. GetURL's response
 * replaces the default URLs, so requests built before it arrives use the defaults.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace Network
{
	public class EvaApiClient : SingletonMonoBehaviour<EvaApiClient>, ApiClient
	{
		public const string VERSION = "1.0";
		private const string REVISION = "1";
		private const string TRIPLE_DES_KEY = "YOUR_TRIPLE_DES_KEY_HERE";
		private const string BINARY_HASH_V1 = "YOUR_BINARY_HASH";

		private string BASE_URL = "http://api.game.example/";
		private string ASSET_BUNDLE_URL = string.Empty;
		private string UTAGE_URL = "http://resource-dev.game.example/";
		public int deviceKind = 2;
		/// <summary>
		/// Signing key for every signed request; it starts as the fixed hash and gains "&amp;" plus
		/// the decrypted id after Decrypt.
		/// </summary>
		private string binaryHash;
		private string uuid;
		
		public bool inReview { get; private set; }

		public long userId
		{
			// Stored in PlayerPrefs; the default "-1" means no user yet, which Init and
			// CommonParams check.
			get { return long.Parse(PlayerPrefs.GetString("evaUserId", "-1")); }
			private set { PlayerPrefs.SetString("evaUserId", value.ToString()); }
		}

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			binaryHash = BINARY_HASH_V1;
		}

		public void Init()
		{
			// With no stored user there is nothing to decrypt, so the signing key stays the bare
			// hash.
			if (userId == -1)
			{
				return;
			}

			var cryptedId = PlayerPrefs.GetString("uuid");
			var iv = PlayerPrefs.GetString("iv");
			Decrypt(cryptedId, iv);
		}

		public void SetUser(long _userId, string cryptedId, string iv)
		{
			userId = _userId;
			PlayerPrefs.SetString("uuid", cryptedId);
			PlayerPrefs.SetString("iv", iv);
			Decrypt(cryptedId, iv);
		}

		private static byte[] StringToByteArray(string hex)
		{
			// Parses two hex digits per byte, so "0aff" gives {0x0A, 0xFF}; an odd length throws
			// on the last Substring.
			int strLen = hex.Length;
			var ret = new byte[strLen / 2];
			for (int i = 0; i < strLen; i += 2)
			{
				ret[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
			}
			return ret;
		}

		private void Decrypt(string encryptedUUID, string iv)
		{
			var encBytes = StringToByteArray(encryptedUUID);
			var ivBytes = StringToByteArray(iv);

			var tdes = TripleDES.Create();
			tdes.IV = ivBytes;
			tdes.Key = Encoding.ASCII.GetBytes(TRIPLE_DES_KEY);
			tdes.Mode = CipherMode.CBC;
			tdes.Padding = PaddingMode.PKCS7;
			var cryptoTransform = tdes.CreateDecryptor();
			var result = cryptoTransform.TransformFinalBlock(encBytes, 0, encBytes.Length);
			uuid = Encoding.ASCII.GetString(result, 0, result.Length);

			// Rebuilt from the constant each time, so repeated calls never stack ids.
			binaryHash = BINARY_HASH_V1 + "&" + uuid;
		}

		private IParam CommonParams(bool includeUserId = true)
		{
			var param = new DefaultParam();
			param.AddParam(new StringParam<string>("ver", VERSION));
			param.AddParam(new StringParam<string>("rev", REVISION));
			param.AddParam(new StringParam<long>("ts", TimeUtil.UnixTime()));
			param.AddParam(new StringParam<int>("deviceKind", deviceKind));
			// pid is left out when the caller asks or when no user id is stored.
			if (includeUserId && userId != -1)
			{
				param.AddParam(new StringParam<long>("pid", userId));
			}
			return param;
		}

		public string MakeSignature(IParam param, string sigKey)
		{
			// Signs the sorted Signature string with HMAC-SHA1 under sigKey, then Base64-encodes
			// and percent-escapes the digest so it can go into a query as is.
			var textKey = Encoding.UTF8.GetBytes(sigKey);
			var textBody = Encoding.UTF8.GetBytes(param.Signature());

			var hmac = new HMACSHA1(textKey);
			var textStream = new System.IO.MemoryStream(textBody);
			byte[] hash = hmac.ComputeHash(textStream);
			var base64 = Convert.ToBase64String(hash);
			return Uri.EscapeDataString(base64);
		}

		public IRequest MakeRequest(string apiName, bool includeUserId = true)
		{
			var param = CommonParams(includeUserId);
			// sig is added after signing, so it is not part of its own signature, and uses escape
			// false because MakeSignature already escaped it.
			param.AddParam(new StringParam<string>("sig", MakeSignature(param, binaryHash), false));
			return new Request(BASE_URL + apiName, param);
		}

		public IRequest MakeRequest(string apiName, IParam param, bool includeUserId = true)
		{
			var _param = CommonParams(includeUserId);
			// Caller parameters are merged before signing so the signature covers them; a key also
			// in the common set appears twice.
			_param.Merge(param);
			_param.AddParam(new StringParam<string>("sig", MakeSignature(_param, binaryHash), false));
			return new Request(BASE_URL + apiName, _param);
		}

		public IRequest GetURL()
		{
			string uri = BASE_URL + "inspection";
			var param = CommonParams(false);
			var request = new Request(uri, param);
			request.onSuccess = SetURL;
			return request;
		}

		private void SetURL(System.Collections.IDictionary response)
		{
			var inspection = (System.Collections.IDictionary)response["inspection"];
			BASE_URL = (string)inspection["url"];
			ASSET_BUNDLE_URL = (string)inspection["assetBundleUrl"];
			UTAGE_URL = (string)inspection["utageResourceUrl"];
			inReview = (bool)inspection["review"];
		}

		public string GetBaseURL()
		{
			return BASE_URL;
		}

		public string GetAssetBundleURL()
		{
			return ASSET_BUNDLE_URL;
		}

		public string GetUtageURL()
		{
			return UTAGE_URL;
		}

		public IRequest First()
		{
			string uri = BASE_URL + "setup/first";
			var param = CommonParams(false);
			param.AddParam(new StringParam<string>("sig", MakeSignature(param, binaryHash), false));
			return new Request(uri, param);
		}

		public IRequest RegisterUserId()
		{
			string uri = BASE_URL + "setup/comp";
			var param = CommonParams(false);
			param.AddParam(new StringParam<long>("tpid", userId));
			param.AddParam(new StringParam<string>("sig", MakeSignature(param, binaryHash), false));
			return new Request(uri, param);
		}
	}
}
