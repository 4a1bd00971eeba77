/*
 * Sends one API call as a POST form, parses the JSON reply, and either passes it to onSuccess or
 * routes the error to the shared ErrorPanel. Connect is a coroutine, so onSuccess must be set
 * before it starts; the retry button restarts the same coroutine on the panel. finished turns true
 * after success or after the user cancels, and GetProgress reports the WWW download progress while
 * the call runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Response;

namespace Network {
	public class Request : IRequest, ProgressTask {
		string url;
		IParam param;
		WWW connection;
		bool canReconnect;
		bool finished;

		public Request (string url, IParam param) {
			SetURL (url);
			this.canReconnect = true;
			this.param = param;
			this.finished = false;
		}

		public OnSuccessCallBack onSuccess { get; set; }
		public OnFailCallBack onFail { get; set; }

		public void SetReconnect (bool reconnect) {
			canReconnect = reconnect;
		}

		public void SetURL (string url) {
			this.url = url;
		}

		/// <summary>
		/// Builds a query-string URL from the params; Connect sends them as form fields instead,
		/// and the maintenance case uses this URL form for its web view.
		/// </summary>
		public string GetURL () {
			return this.url+"?"+this.param.Param();
		}

		public IEnumerator Connect () {
			if (onSuccess == null) {
				Debug.LogError ("Success Callback is not set.");
				yield break;
			}
			WWWForm form = new WWWForm ();
			// Each param entry can hold several key/value pairs, and all of them are flattened
			// into the form.
			foreach (var p in this.param.ToList().SelectMany(e => e.ToList())) {
				form.AddField (p.Key, p.Value);
			}

			connection = new WWW (url, form);
			yield return connection;
			// Transport failures show a generic message and offer retry only if SetReconnect left
			// canReconnect true; server errors below never offer retry.
			if (!string.IsNullOrEmpty (connection.error)) {
				Debug.LogError (string.Format ("{0}: {1}", url, connection.error));
				ShowError (new APIError (-1, "通信エラーが発生しました"), canReconnect);
				yield break;
			}

			IDictionary json = (IDictionary)MiniJSON.Json.Deserialize (connection.text);
			APIError error = ParseError (json);
			if (error != null) {
				ShowError (error, false);
			} else {
				onSuccess (json);
				finished = true;
			}
		}

		void ShowError (APIError error, bool canRetry) {
			ErrorPanel panel = SingletonMonoBehaviour<ErrorPanel>.Instance;
			if (panel == null) {
				Debug.LogError ("ErrorPanel is missing.");
				return;
			}
			panel.Hide ();
			switch (error.code) {
			// For 304 the error message is the address opened by the update button, which is why
			// ParseError keeps that message.
			case 304:
				SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
				panel.SetError ("対応バージョンのアプリではありません。\n更新してください。");
				panel.AddCallback ("更新する", () => {
					Application.OpenURL (error.message);
				});
				panel.Show ();
				break;
			// for exam maintenance
			case 305:
				ApiClient client = NetworkUtil.GetClient ();
				IRequest request = client.MakeRequest ("webview/news/list", false);

				//for non login
				WebViewButton.ShowInstantWebView(request.GetURL(), "index_maintenance", "indexBG_black");

				SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
				break;
			// 3901 refreshes the stone count and then shows the usual error panel.
			case 3901:
				SingletonMonoBehaviour<PurchaseController>.Instance.UpdateStone ();
				goto default;
			default:
				panel.SetError (error.message);
				if (canRetry) {
					panel.AddCallback ("リトライ", () => {
						SingletonMonoBehaviour<ErrorPanel>.Instance.StartCoroutine (Connect ());
					});
				}
				if (onFail != null) {
					panel.AddCallback ("キャンセル", () => {
						onFail ();
						finished = true;
					});
				}
				panel.Show ();
				break;
			}
		}

		/// <summary>
		/// A normalError object wins and keeps its server message; otherwise an error object is
		/// read, and every code but 304 gets the generic message, with codes other than 304 and 305
		/// also logged. Returns null when neither is present.
		/// </summary>
		APIError ParseError (IDictionary json) {
			var normalErrorJson = (IDictionary)json ["normalError"];
			if (normalErrorJson != null) {
				return new APIError((long)normalErrorJson["normalErrorCode"], (string)normalErrorJson["normalErrorMessage"]);
			}

			var errorJson = (IDictionary)json ["error"];
			if (errorJson == null) {
				return null;
			}

			long code = (long)errorJson ["errorCode"];
			string message =  (string) errorJson ["errorMessage"];
			switch (code) {
			case 304:
				return new APIError (code, message);
			case 305:
				break;
			default:
				Debug.LogError (string.Format ("{0}: {1}", url, message));
				break;
			}
			// ユーザーに予想外のエラー表示がされるのを防ぐため
			return new APIError (code, "システムエラーが発生しました");
		}

		public float GetProgress () {
			if (connection != null) {
				return connection.progress;
			} else {
				return 0;
			}
		}

		public bool HasFinished () {
			return finished;
		}
	}
}
