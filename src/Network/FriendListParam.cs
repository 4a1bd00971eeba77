/*
 * Parameters for a friend list request: friendKind and page number.
 */
namespace Network
{
	public class FriendListParam : DefaultParam
	{
		public FriendListParam(int friendKind, int page)
		{
			param.Add(new StringParam<int>("friendKind", friendKind));
			param.Add(new StringParam<int>("page", page));
		}
	}
}
