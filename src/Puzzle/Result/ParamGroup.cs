/*
 * Shows a current and next value side by side, and hides the whole group when the two are equal.
 */
using UnityEngine;

namespace Puzzle.Result
{
  public class ParamGroup : MonoBehaviour
  {
    [SerializeField] UILabel currentLabel = null;
    [SerializeField] UILabel nextLabel = null;

    public void SetParam(long current, long next)
    {
      // Equal values, such as 50 and 50 stamina, mean nothing changed at this level-up. The row is
      // then hidden and its labels are left untouched.
      if(current == next)
      {
        gameObject.SetActive(false);
        return;
      }
      
      currentLabel.text = current.ToString();
      nextLabel.text = next.ToString();
    }
  }
}
