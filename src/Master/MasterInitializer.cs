/*
 * Loads every master table once and reports progress as a ProgressTask. Init requests the "master"
 * API, and ParseMaster turns the response into a map from each table name to the JSON text of its
 * rows. The Load coroutine then passes each text to the matching class's static Load, one table
 * per frame, and sets initialized at the end. WaitForInit lets other coroutines wait on that flag.
 * Two further coroutines read the tables, or a bundle, from asset bundles instead.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class MasterInitializer : SingletonMonoBehaviour<MasterInitializer> , ProgressTask {

		/// <summary>
		/// Moves through fixed steps of 0.1, 0.3, 0.5 and 0.8 and is never raised to 1; completion
		/// is reported through initialized instead.
		/// </summary>
		private float progress = 0.0f;

		public bool initialized { get; private set; }
		public float GetProgress() { return progress; }
		public bool HasFinished() { return initialized; }

		AssetBundle assetBundle;

		/// <summary>
		/// Serializes a table's tableValues list back to JSON text, because each table's Load takes
		/// a string.
		/// </summary>
		System.Func<System.Collections.IDictionary, string> encodejson = 
			json => MiniJSON.Json.Serialize((IList)json["tableValues"]);
		System.Func<System.Collections.IDictionary, string> gettablename =
			json => (string)json["tableName"];
		/// <summary>
		/// These table names are looked up by the asset-bundle path; the API path uses the names
		/// that arrive in the response.
		/// </summary>
		string[] assetNames = new string[] {
			"m_card",
			"m_mission",
			"m_chapter",
			"m_enemy",
			"m_enemy_party",
			"m_skill_leader",
			"m_skill_member",
			"m_card_level",
			"m_card_over_limit",
			"m_wave",
			"m_wave_block",
			"m_wave_message",
			"m_user_level",
			"m_mission_clear_reward",
            "m_mission_clear_rank",
            "m_shop_stone",
            "m_tips",
            "m_gacha",
            "m_login_bonus",
            "m_login_bonus_detail",
            "m_abnormal_condition",
            "m_enemy_abnormal_condition",
            "m_mission_bonus",
            "m_invite_contents"
		};

		void Awake() {
			// Keeps this object across scene loads, so the loaded state and any load coroutine
			// running on it survive scene changes.
			DontDestroyOnLoad(gameObject);
			initialized = false;
		}

		public void Init() {
			// Calls after a successful load do nothing. A call made while a load is still running
			// starts another request, because initialized is still false.
			if(initialized) return;
			LoadMasterByAPI();
		}

		public IEnumerator WaitForInit() {
			while(initialized == false) {
				yield return new WaitForEndOfFrame();
			}
		}

		IEnumerator LoadMasterFromAssetBundle() {
            string url = "http://assets-dev.example/assets";
            url += "/Android/";
            var www = new WWW(url + "CardMaster.unity3d");
            yield return www;
            assetBundle = www.assetBundle;
			Dictionary<string, TextAsset> assets = new Dictionary<string, TextAsset>();
            foreach(var key in assetNames) {
                if(assetBundle.Contains(key) == false) {
                    Debug.LogError(string.Format("{0} Asset is not contained.", key));
                    continue;
                }
                var req = assetBundle.LoadAsync(key, typeof(TextAsset));
                yield return req;
                assets[key] = req.asset as TextAsset;
            }
            // ToDictionary copies every text into strings at once, so unloading the bundle with
            // true on the next line does not lose the data.
            StartCoroutine( Load (assets.ToDictionary(p => p.Key, p => p.Value.text)) );
			assetBundle.Unload(true);
		}

		void LoadMasterByAPI() {
			progress = 0.1f;
			var api = Network.NetworkUtil.GetClient();
			var request = api.MakeRequest("master", false);
			request.onSuccess = ParseMaster;
			progress = 0.3f;
			StartCoroutine( request.Connect() );
		}

		void ParseMaster(IDictionary jsonObj) {
			progress = 0.5f;
			var masterData = jsonObj["masterData"] as IList;
			// Each entry must carry tableName and tableValues, and a repeated table name makes
			// ToDictionary throw.
			var jsons = masterData.Cast<IDictionary>().ToDictionary(gettablename, encodejson);
			StartCoroutine( Load(jsons) );
		}

		IEnumerator Load(IDictionary<string, string> data) {
			progress = 0.8f;
			// A table name missing from data throws here, which ends the coroutine with
			// initialized still false, so WaitForInit keeps waiting.
			Card.Load(data ["m_card"]);
			// Yielding null spreads the parsing over frames, with roughly one table per frame.
			yield return null;
			Chapter.Load (data ["m_chapter"]);
			yield return null;
			Mission.Load(data ["m_mission"]);
			yield return null;
			Enemy.Load(data ["m_enemy"]);
			yield return null;
			EnemyParty.Load(data ["m_enemy_party"]);
			yield return null;
			LeaderSkill.Load(data ["m_skill_leader"]);
			yield return null;
			MemberSkill.Load(data ["m_skill_member"]);
			yield return null;
			CardLevel.Load(data ["m_card_level"]);
			yield return null;
			CardOverLimit.Load(data ["m_card_over_limit"]);
			yield return null;
			Wave.Load(data ["m_wave"]);
			yield return null;
			WaveBlock.Load(data ["m_wave_block"]);
			yield return null;
			UserLevel.Load(data ["m_user_level"]);
			yield return null;
			MissionClearReward.Load(data ["m_mission_clear_reward"]);
			yield return null;
			MissionClearRank.Load(data ["m_mission_clear_rank"]);
			yield return null;
            ShopStone.Load(data ["m_shop_stone"]);
			yield return null;
			Tips.Load(data ["m_tips"]);
			yield return null;
            Gacha.Load(data ["m_gacha"]);
			yield return null;
            WaveMessage.Load(data ["m_wave_message"]);
			yield return null;
            LoginBonus.Load(data ["m_login_bonus"]);
			yield return null;
            LoginBonusDetail.Load(data ["m_login_bonus_detail"]);
			yield return null;
            AbnormalCondition.Load(data ["m_abnormal_condition"]);
			yield return null;
            EnemyAbnormalCondition.Load(data ["m_enemy_abnormal_condition"]);
			yield return null;
            MissionBonus.Load(data ["m_mission_bonus"]);
            InviteContents.Load(data ["m_invite_contents"]);
			// Set only after the last table loads, so anything waiting on it sees every table
			// ready.
			initialized = true;
		}

		IEnumerator LoadFromStreamingAssets(string assetBundleName) {
			string path = Application.streamingAssetsPath + "/Android/" + assetBundleName;
			WWW www = new WWW(path);
			yield return www;
			
			// On error the assetBundle field is left as it was.
			if (www.error != null) {
				Debug.LogError (string.Format("Cannot Load AssetBundle {0}", assetBundleName));
				yield break;
			}
			
			assetBundle = www.assetBundle;
		}
	}
}
