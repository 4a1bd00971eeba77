/*
 * Parameters for a friend search carrying kind, user code, name, a level range and page; SetPage
 * lets the same search be sent again for another page.
 */
using System.Linq;
using System.Collections.Generic;

namespace Network
{
	public class FriendSearchParam : DefaultParam
	{
		public FriendSearchParam(long searchKind, string userCode, string userName, long levelLower, long levelHigher, long page)
		{
			var list = new List<IParamElement>
			{
				new StringParam<long>("searchKind", searchKind),
				new StringParam<string>("userCode", userCode),
				new StringParam<string>("userName", userName),
				new StringParam<long>("levelLower", levelLower),
				new StringParam<long>("levelHigher", levelHigher),
				new StringParam<long>("page", page)
			};
			param = param.Concat(list).ToList();
		}
		public void SetPage(int page)
		{
			// The old page element is removed and a new one appended; its position does not matter
			// because query and signature output are sorted by key.
			var pageParam = param.FirstOrDefault(e => e.Key == "page");
			if (pageParam == null)
			{
				return;
			}
			param.Remove(pageParam);
			param.Add(new StringParam<long>("page", page));
		}
	}
}
