namespace Network
{
	public class FriendListParam : DefaultParam
	{
		public FriendListParam(int st, int p)
		{
			param.Add(new StringParam<int>("friendKind", st));
			param.Add(new StringParam<int>("page", p));
		}
	}
}
