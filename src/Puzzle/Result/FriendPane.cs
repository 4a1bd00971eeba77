/*
 * Result pane that shows a helper friend's icon, name, level and follow status, and lets the
 * player choose whether to follow before the window moves on.
 */
using System;
using UnityEngine;

namespace Puzzle.Result
{
  public class FriendPane : DefaultPane
  {
    [SerializeField] SimpleCardIcon icon = null;
    [SerializeField] UISprite status = null;
    [SerializeField] UILabel nameLabel = null;
    [SerializeField] UILabel levelLabel = null;

    public void SetFriend(Response.Friend friend)
    {
      icon.SetFriend(friend);
      nameLabel.text = friend.userName;
      levelLabel.text = string.Format("Lv {0}", friend.level );

      // Only Follower and Guest have a status icon. Any other status logs an error and leaves the
      // sprite unchanged.
      switch( friend.status ) {
      case FollowStatus.Follower:
        status.spriteName = "mission_icon_follower";
        break;
      case FollowStatus.Guest:
        status.spriteName = "mission_icon_guest";
        break;
      default:
        Debug.LogError( string.Format( "Friend status type {0} is invalide.", friend.friendStatus));
        break;
      }
    }

    /// <summary>
    /// Replaces the base Show, so no title particle plays. It hides the window's character and
    /// default button because Follow and NoFollow advance the window instead.
    /// </summary>
    public override void Show()
    {
      gameObject.SetActive(true);
      window.SetCharacterVisible(false);
      window.SetButtonVisible(false);
    }
    
    public void Follow()
    {
      // Marks the scene's ResultPanel to follow this friend before moving to the next pane.
      var result = UnityEngine.Object.FindObjectOfType<Puzzle.ResultPanel>();
      result.followFriend = true;
      window.Next();
    }
    
    public void NoFollow()
    {
      window.Next();
    }
  }
}
