/*
 * Parameters holding a single followerUserId entry for the given user.
 */
namespace Network
{
	public class FollowerParam : DefaultParam
	{
		public FollowerParam(long userId)
		{
			param.Add(new StringParam<long>("followerUserId", userId));
		}
	}
}
