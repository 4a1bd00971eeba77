/*
 * Parameters to start a mission: friend id, main deck number and the stage's three identifiers.
 */
using System.Linq;

namespace Network
{
	public class MissionStartParam : DefaultParam
	{
		public MissionStartParam(MissionStage stage, long friendId, int mainDeckNo)
		{
			param.Add(new StringParam<long>("friendId", friendId));
			param.Add(new StringParam<long>("mainDeckNo", mainDeckNo));
			param = param.Concat(stage.ToList()).ToList();
		}
	}
}
