/*
 * Shows one hex per wave in a UITable and highlights the current one. InitWaves numbers the hexes
 * from 1 to count, selects the first, marks the last as the boss and lays out the table. NextWave
 * moves the highlight forward.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Puzzle
{
  public class WaveDisplayPanel : MonoBehaviour
  {
    #region Fields (5) 

    [SerializeField]
    private GameObject NormalHexPrefab;

    [SerializeField]
    private GameObject container;

    private List<WaveHex> hexes;
    private int waveIndex;

    private UITable grid;

    #endregion Fields 

    #region Methods (3) 

    // Private Methods (1) 

    private void Awake()
    {
      hexes = new List<WaveHex> ();
      grid = container.GetComponent<UITable> ();
    }

    // Public Methods (2) 

    public void InitWaves(int count)
    {
      waveIndex = 0;
      foreach (int i in Enumerable.Range(1, count))
      {
        GameObject go = NGUITools.AddChild(container, NormalHexPrefab);
        WaveHex hex = go.GetComponent<WaveHex>();
        hex.SetNumber(i);

        hexes.Add (hex);
      }

      // With a count of 0 the list stays empty and First throws.
      hexes.First ().Select (true);
      hexes.Last().SetBoss();

      grid.Reposition ();
    }

    public void NextWave()
    {
      // The bounds checks let NextWave run past the end. For example, with 3 waves the third call
      // moves the index to 3, deselects hex 2 and selects none.
      if (waveIndex < hexes.Count)
      {
        hexes [waveIndex].Select (false);
      }

      waveIndex++;

      if (waveIndex < hexes.Count)
      {
        hexes[waveIndex].Select(true);
      }
    }
    #endregion Methods 
  }
}
