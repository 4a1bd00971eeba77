/*
 * Builds the end-of-mission result screen. SetResult saves the result, reads the stage, the clear
 * time and the mission outcome, and fills the time, star, experience, coin and card displays. It
 * then creates a result Window and queues the level-up, first-clear, new-rank and follow panes
 * that apply. When the window runs out of panes, the stage-select button appears, with a pointer
 * in the tutorial. OnShow opens the window, so SetResult has to run before it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network;
using Master;
using UnityEngine;

namespace Puzzle
{
  public class ResultPanel : OverlayPanel
  {
    [SerializeField] GameObject resultWindowPrefab = null;
    [SerializeField] GameObject labelPrefab = null;
    [SerializeField] GameObject pointerPrefab = null;
    [SerializeField] GameObject labelPlaceholder = null;
    [SerializeField] Result.TimeScoreDisplay timeScore = null;
    [SerializeField] Result.StarDisplay stars = null;
    [SerializeField] Result.NumberLabel expLabel = null;
    [SerializeField] Result.ExpGauge expGauge = null;
    [SerializeField] Result.NumberLabel coinLabel = null;
    [SerializeField] Result.NumberLabel card = null;
    [SerializeField] Result.CardDisplay cardDisplay = null;
    [SerializeField] UIButton stageSelectButton = null;
    [SerializeField] UITable table = null;
    [SerializeField] UILabel missionLabel = null;
    
    int time;
    IList<MissionClearRank> rewardRanks;
    
    void OnEnable()
    {
      // Restores normal speed, which ShitoBase lowers to 0.6 when it explodes on a clearing stage.
      Time.timeScale = 1;
    }

    public override void Show()
    {
      var label = NGUITools.AddChild(labelPlaceholder, labelPrefab);
      NGUITools.BringForward(label);
      base.Show();
    }
    
    /// <summary>
    /// Left empty, so Hide calls have no effect on this panel.
    /// </summary>
    public override void Hide()
    {
    }

    public void OnAlpha()
    {
      table.Reposition();
    }
    
    Result.Window window;
    public void SetResult()
    {
      SaveResult();

      var stage = BattleSerializeData.Instance.stage;
      missionLabel.text = Master.Mission.Find( stage.missionId ).missionName;
      
      time = (int)GameTimer.Instance.GetTime();
      // The previous record for this mission, used to compare rank, best time and whether it was
      // cleared before.
      var old = Response.Mission.all[ stage.missionId ];
      var ranks = Master.MissionClearRank.GetClearRank(stage.missionId, time);
      // Keeps only ranks above the best rank earned before. An old rank of 1 with ranks 1 to 3
      // reached leaves ranks 2 and 3 as new rewards.
      rewardRanks = ranks.Where( r => r.clearRank > old.rank ).ToList();

      GameTimer.Instance.Pause();
      timeScore.SetTime( time, old.IsNewBestTime(time) );

      var mission = BattleSerializeData.Instance.mission;

      var exp = mission.GetExp();
      // Highest rank the time reached, or 0 when it reached none.
      var rank = (ranks.Count == 0) ? 0 : (int)ranks.Select( r => r.clearRank ).Max();
      stars.SetClearRank( rank );
      expLabel.SetNumber( exp );
      expGauge.SetValue( exp );

      coinLabel.SetNumber( mission.GetMoney());
      
      card.SetNumber( mission.dropCards.Count );
      cardDisplay.SetCards(mission.dropCards);

      var resultObj = NGUITools.AddChild( gameObject, resultWindowPrefab );
      window = resultObj.GetComponent<Puzzle.Result.Window>();

      var userLevel = Master.UserLevel.Find(PlayerStatus.level);
      // Level after adding this mission's experience. When it differs from the current level, the
      // level-up pane is queued first.
      var nextLevel = Master.UserLevel.GetLevelFromAccumulateExp( PlayerStatus.exp + mission.GetExp());
      if( userLevel.level != nextLevel.level )
      {
        window.SetUpLevelUp(userLevel, nextLevel);
      }

      // The mission-clear pane is offered only on the first clear of this mission.
      if (!old.clearFlg)
      {
        window.SetMissionClear( stage );
      }
      
      if (rewardRanks.Count > 0) {
        window.SetUpClearRank(rewardRanks, time);
      }

      var friend = BattleSerializeData.Instance.friend;
      if (PlayerStatus.CanFollowFriend() && friend.CanFollow())
      {
        window.SetUpFriend(friend);
      }
      
      // Registered after all panes are added. With none queued, the button appears right away.
      window.SetUpCallback( ShowButton );
    }

    void ShowButton()
    {
      var button = stageSelectButton.gameObject;
      button.SetActive( true );
      
      if(PlayerStatus.IsInTutorial())
      {
        var obj = NGUITools.AddChild(gameObject, pointerPrefab);
        var pointer = obj.GetComponent<Pointer>();
        // Turns the pointer half a turn around the forward axis before moving it onto the button.
        pointer.transform.Rotate( Vector3.forward * -180f );
        pointer.SetBlink(true);
        pointer.Move( button );
        pointer.Show();
      }
    }

    public void OnShow()
    {
      window.Show();
    }
    
    public override void MoveToStageScene() {
      // The button is disabled first, so further presses do nothing while the result is saved and
      // the scene changes.
      stageSelectButton.isEnabled = false;
      SaveResult();
      base.MoveToStageScene();
    }
  }
}
