/*
 * Serves a fixed JSON body as a request: Connect parses it and calls onSuccess, which must be set,
 * before yielding. onFail is never called, and as a progress task it reports finished at once with
 * progress 0.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace Network
{
	public class FakeRequest : IRequest, ProgressTask
	{
		public FakeRequest(string res)
		{
			response = res;
		}

		public OnSuccessCallBack onSuccess { get; set; }

		public OnFailCallBack onFail { get; set; }

		public void SetReconnect(bool reconnect)
		{
		}

		public IEnumerator Connect()
		{
			onSuccess((IDictionary)Json.Deserialize(response));
			yield break;
		}

		private string response;

		public string GetURL()
		{
			return string.Empty;
		}

		public float GetProgress()
		{
			return 0;
		}

		public bool HasFinished()
		{
			return true;
		}
	}
}
