/*
 * Shows the leader's and the friend's skill charge as sprite fills. This object and an external
 * effect object are active only while either fill is above zero.
 */
using UnityEngine;

namespace Puzzle
{
  public class SkillActiveDisplay : MonoBehaviour
  {
    [SerializeField] UISprite leader = null;
    [SerializeField] UISprite friend = null;

    /// <summary>
    /// Must be assigned before the first SetRate, which reads it.
    /// </summary>
    [HideInInspector]
    public GameObject effect;
    
    public void SetRate(bool isFriend, float rate)
    {
      var item = isFriend ? friend : leader;
      item.fillAmount = rate;
      UpdateActive();
    }
  
    void UpdateActive()
    {
      var active = leader.fillAmount > 0 || friend.fillAmount > 0;
      // The active state changes only when it differs from the wanted state.
      if( gameObject.activeSelf != active )
      {
        gameObject.SetActive(active);
      }
      if( effect.activeSelf != active )
      {
        effect.SetActive(active);
      }
    }
  }
}
