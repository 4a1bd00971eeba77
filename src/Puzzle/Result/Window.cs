/*
 * Runs the result popup as a queue of panes. ResultPanel adds the panes it needs through the Set
 * methods and registers a callback, then Show opens the popup with the first pane. Each Next hides
 * and drops the front pane and shows the following one. After the last pane, Next restores the
 * hidden particles, closes the popup and calls the callback. In the tutorial the mission-clear,
 * clear-rank and friend panes are skipped, and a blinking pointer marks the button.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle.Result
{
  using System.Collections;
  using Master;

  public class Window : MonoBehaviour
  {
    public delegate void Callback();

    [SerializeField] GameObject missionClearPrefab = null;
    [SerializeField] GameObject levelUpPrefab = null;
    [SerializeField] GameObject clearRankPrefab = null;
    [SerializeField] GameObject friendPanePrefab = null;
    [SerializeField] GameObject pointerPrefab = null;
    [SerializeField] GameObject paneRoot = null;
    [SerializeField] PopUpWindow popup = null;
    [SerializeField] UISprite character = null;
    [SerializeField] GameObject button = null;
    
    /// <summary>
    /// Invoked once the queue is empty, either when it is registered or after the last pane is
    /// dismissed.
    /// </summary>
    Callback callback;

    Queue<IPane> _panes;

    /// <summary>
    /// Created on first access, so any method can run first without finding a null queue.
    /// </summary>
    Queue<IPane> panes { get { return _panes ?? (_panes = new Queue<IPane>()); } }

    Pointer pointer;
    
    public void SetCharacterVisible(bool visible)
    {
      character.enabled = visible;
    }

    public void SetButtonVisible(bool visible)
    {
      button.SetActive(visible);
      
      // The pointer exists only after ShowPointer has run in the tutorial.
      if(pointer == null)
        return;
      
      if( visible ) pointer.Show();
      else pointer.Hide();
    }
    
    public void SetUpCallback( Callback callback )
    {
      this.callback = callback;

      // With no panes there is nothing to step through, so the callback fires at once. Otherwise
      // Next calls it after the last pane, which means panes must be added before this call.
      if ( panes.Count == 0 )
      {
        callback();
      }
    }

    /// <summary>
    /// Skipped in the tutorial; the pane object is created only after the reward check.
    /// </summary>
    public void SetMissionClear(Network.MissionStage stage)
    {
      if (PlayerStatus.IsInTutorial()) {
        return;
      }

      if (MissionClearReward.Find( stage.missionId ) == null)
        return;
      var obj = NGUITools.AddChild(paneRoot, missionClearPrefab);
      var pane = obj.GetComponent<MissionClearPane>();
      pane.SetStage(stage);
      AddPane( pane );
    }
    
    public void SetUpLevelUp(UserLevel currentLevel, UserLevel nextLevel)
    {
      var obj = NGUITools.AddChild( paneRoot, levelUpPrefab );
      var pane = obj.GetComponent<LevelUpPane>();
      pane.SetLevel( currentLevel, nextLevel);
      AddPane(pane);
    }

    public void SetUpClearRank(IList<MissionClearRank> rewards, int time)
    {
      if (PlayerStatus.IsInTutorial()) {
        return;
      }

      var obj = NGUITools.AddChild( paneRoot, clearRankPrefab );
      var pane = obj.GetComponent<ClearRankPane>();
      pane.SetClearRank(rewards, time);
      AddPane( pane );
    }

    public void SetUpFriend(Response.Friend friend)
    {
      if (PlayerStatus.IsInTutorial()) {
        return;
      }

      var obj = NGUITools.AddChild( paneRoot, friendPanePrefab );
      var pane = obj.GetComponent<FriendPane>();
      pane.SetFriend( friend );
      AddPane( pane );
    }

    void AddPane( IPane pane )
    {
      panes.Enqueue( pane );
      // Gives the pane its window, so its buttons can call Next and change the window's
      // visibility.
      pane.window = this;
    }
    
    public void Show()
    {
      // With an empty queue the popup is never opened and the particles are not hidden.
      if ( panes.Count == 0 )
        return;
      
      GetComponent<HideForegroundParticle>().Hide();

      if (PlayerStatus.IsInTutorial()) {
        // In the tutorial the pointer is created only once the popup reports that it has been
        // shown.
        popup.onShow = ShowPointer;
      }

      popup.Show();
      // Peek leaves the pane at the front of the queue, and Next removes it when it is dismissed.
      panes.Peek().Show();
    }
    
    void ShowPointer()
    {
      var obj = NGUITools.AddChild(gameObject, pointerPrefab);
      pointer = obj.GetComponent<Pointer>();
      pointer.SetBlink(true);
      pointer.Move(button);
      pointer.Show();
    }

    public void Next()
    {
      // Extra calls after the queue empties return early, so this path calls the callback only
      // once.
      if( panes.Count == 0 )
        return;
      
      var current = panes.Dequeue();
      current.Hide ();

      // The last pane has gone. Undo what Show changed and hand control back through the callback.
      if (panes.Count == 0)
      {
        GetComponent<HideForegroundParticle>().Restore();
        popup.Hide();
        if( pointer != null )
          pointer.gameObject.SetActive(false);
        // The callback must have been registered by SetUpCallback before the last pane is
        // dismissed.
        callback.Invoke();
      }
      else
      {
        panes.Peek().Show();
      }
    }
  }
}
