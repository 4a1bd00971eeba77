/*
 * Builds the server requests that callers then run with Connect, as PurchaseController does with
 * MakeRequest and an onSuccess callback.
 */
namespace Network
{
	public interface ApiClient
	{
		IRequest GetURL();

		string GetAssetBundleURL();

		bool inReview { get; }

		long userId { get; }

		void Init();

		void SetUser(long userId, string cryptedId, string iv);

		IRequest First();

		IRequest RegisterUserId();

		IRequest MakeRequest(string apiName, bool includeUserId);

		IRequest MakeRequest(string apiName, IParam param, bool includeUserId = true);
	}
}
