using System.Linq;
using System.Collections.Generic;

namespace Network
{
	public class MissionRankingParam : DefaultParam
	{
		public MissionRankingParam(long mId, long cId, long p, long y = 0, long m = 0, long d = 0, long dKind = 0)
		{
			var list = new List<IParamElement>
			{
				new StringParam<long>("missionId", mId),
				new StringParam<long>("chapterId", cId),
				new StringParam<long>("page", p),
				new StringParam<long>("year", y),
				new StringParam<long>("month", m),
				new StringParam<long>("day", d),
				new StringParam<long>("dispKind", dKind)
			};
			param = param.Concat(list).ToList();
		}
	}
	public class MissionFriendRankingParam : DefaultParam
	{
		public MissionFriendRankingParam(long mId, long cId, long p)
		{
			var list = new List<IParamElement>
			{
				new StringParam<long>("chapterId", cId),
				new StringParam<long>("missionId", mId),
				new StringParam<long>("page", p)
			};
			param = param.Concat(list).ToList();
		}
	}
}
