/*
 * Implements the API client with no network access: every request is a FakeRequest with a fixed
 * JSON body, all URLs are empty, the user id is always 1, and Init and SetUser do nothing.
 */
namespace Network
{
	public class DummyClient : ApiClient
	{
		public IRequest GetURL()
		{
			return new FakeRequest("{}");
		}

		public string GetBaseURL()
		{
			return string.Empty;
		}

		public string GetAssetBundleURL()
		{
			return string.Empty;
		}

		public string GetUtageURL()
		{
			return string.Empty;
		}

		public bool inReview { get { return false; } }

		public long userId
		{
			get { return 1L; }
			// Assignments are ignored, so the id stays 1.
			set { }
		}

		public void Init()
		{
		}

		public void SetUser(long _userId, string cryptedId, string iv)
		{
		}

		public IRequest First()
		{
			// The only request with a non-empty body; it returns a fixed setup response instead of
			// {}.
			return
				new FakeRequest("{\"firstSetup\":{\"ivs\":\"15ed14fa828a07c7\",\"eud\":\"a139d32e7ce07a7f1cddbe46d7859a61d36ace90ff7a5614416988b67824f6227bd07a15c5208a1c\",\"tpid\":1653},\"ts\":1408324613,\"result\":true,\"rev\":17,\"sig\":\"XQqc4dKFl84SrDkv%2BAW4ellsDqo%3D\"}");
		}

		public IRequest RegisterUserId()
		{
			return new FakeRequest("{}");
		}

		public IRequest MakeRequest(string apiName, bool includeUserId)
		{
			return new FakeRequest("{}");
		}

		public IRequest MakeRequest(string apiName, IParam param, bool includeUserId)
		{
			return new FakeRequest("{}");
		}
	}
}
