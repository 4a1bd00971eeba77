/*
 * Parameters holding a single followUserId entry for the given user.
 */
namespace Network
{
	public class FollowParam : DefaultParam
	{
		public FollowParam(long userId)
		{
			param.Add(new StringParam<long>("followUserId", userId));
		}
	}
}
