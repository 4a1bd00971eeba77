/*
 * Mission-clear pane that looks up the stage's chapter, mission and clear reward in the master
 * data and shows their names and the reward.
 */
namespace Puzzle.Result
{
  using UnityEngine;
  
  public class MissionClearPane : DefaultPane
  {
    [SerializeField] RewardRenderer rewardDisplay = null;
    [SerializeField] UILabel chapterName;
    [SerializeField] UILabel missionName;

    public void SetStage(Network.MissionStage stage)
    {
      var chapter = Master.Chapter.Find(stage.chapterId);
      var mission = Master.Mission.Find(stage.missionId);
      // Window.SetMissionClear adds this pane only when this lookup is non-null, so SetReward
      // receives a reward.
      var reward = Master.MissionClearReward.Find(stage.missionId);
      chapterName.text = chapter.chapterName;
      missionName.text = mission.missionName;
      rewardDisplay.SetReward(reward);
    }
  }
}
