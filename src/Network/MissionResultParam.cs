/*
 * Parameters for reporting a mission result: the stage's chapter, mission and kind, followed by
 * friend, reward, clear time, wave, result and follow flag. The first constructor takes a Friend,
 * uses its user id and leader card id, and turns the follow bool into 1 or 0 before delegating;
 * clearTime is also kept as a property.
 */
using System.Linq;
using Response;

namespace Network
{
	public class MissionResultParam : DefaultParam
	{
		public MissionResultParam(MissionStage stage, Friend friend, long rewardId, int clearTime, int clearWave, int result, bool follow)
			: this(stage, friend.userId, friend.leaderCard.cardId, rewardId, clearTime, clearWave, result, follow ? 1 : 0)
		{
		}

		public MissionResultParam(MissionStage stage, long friendId, long friendCardId, long rewardId, int clearTime, int clearWave, int result, int follow)
		{
			this.clearTime = clearTime;
			var list = new System.Collections.Generic.List<IParamElement>
			{
				new StringParam<long>("friendId", friendId),
				new StringParam<long>("friendCardId", friendCardId),
				new StringParam<long>("missionRewardId", rewardId),
				new StringParam<long>("clearTime", clearTime),
				new StringParam<int>("clearWave", clearWave),
				new StringParam<int>("result", result),
				new StringParam<int>("follow", follow)
			};
			param = stage.ToList().Concat(list).ToList();
		}

		public long clearTime { get; private set; }
	}
}
