/*
 * Callers set onSuccess, which receives the answer as a dictionary, and onFail, then start Connect
 * as a coroutine.
 */
using System.Collections;

namespace Network
{
	public delegate void OnSuccessCallBack(IDictionary response);

	public delegate void OnFailCallBack();

	public interface IRequest : ProgressTask
	{
		OnSuccessCallBack onSuccess { get; set; }

		OnFailCallBack onFail { get; set; }

		IEnumerator Connect();

		string GetURL();

		void SetReconnect(bool reconnect);
	}
}
