/*
 * Turns on the first rank children of the star container: rank 2 activates children 0 and 1. The
 * other children keep their current state.
 */
using UnityEngine;

namespace Puzzle.Result
{
  public class RankStarRenderer : MonoBehaviour
  {
    [SerializeField] GameObject starts = null;
    
    public void SetRank(int rank)
    {
      for (var i = 0; i < rank; i++)
      {
        var child = starts.transform.GetChild(i);
        child.gameObject.SetActive(true);
      }
    }
  }
}
