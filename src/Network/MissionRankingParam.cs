/*
 * Parameter sets for mission rankings. The general one sends missionId, chapterId, page, an
 * optional year, month and day, and a display kind under the key dispKind, with the optional
 * values defaulting to 0; the friend variant sends only chapter, mission and page.
 */
using System.Linq;
using System.Collections.Generic;

namespace Network
{
	public class MissionRankingParam : DefaultParam
	{
		public MissionRankingParam(long missionId, long chapterId, long page, long year = 0, long month = 0, long day = 0, long displayKind = 0)
		{
			var list = new List<IParamElement>
			{
				new StringParam<long>("missionId", missionId),
				new StringParam<long>("chapterId", chapterId),
				new StringParam<long>("page", page),
				new StringParam<long>("year", year),
				new StringParam<long>("month", month),
				new StringParam<long>("day", day),
				new StringParam<long>("dispKind", displayKind)
			};
			param = param.Concat(list).ToList();
		}
	}
	public class MissionFriendRankingParam : DefaultParam
	{
		public MissionFriendRankingParam(long missionId, long chapterId, long page)
		{
			// The listing order differs from the class above, but query and signature output are
			// sorted by key, so the order has no effect there.
			var list = new List<IParamElement>
			{
				new StringParam<long>("chapterId", chapterId),
				new StringParam<long>("missionId", missionId),
				new StringParam<long>("page", page)
			};
			param = param.Concat(list).ToList();
		}
	}
}
