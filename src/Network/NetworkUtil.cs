/*
 * Returns the shared EvaApiClient singleton as the client for callers.
 */
namespace Network
{
	public static class NetworkUtil
	{
		public static ApiClient GetClient()
		{
			return SingletonMonoBehaviour<EvaApiClient>.Instance;
		}
	}
}
