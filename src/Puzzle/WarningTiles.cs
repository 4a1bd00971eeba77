/*
 * Covers the screen with warning tiles built once from a prefab. ShowWarnings plays their scale
 * tweens forward in random order, and HideWarnings plays them in reverse, with the starts spread
 * over frames. state is Stop until ShowWarnings runs, Show while the tiles are shown, and Stop
 * again after HideWarnings. HideWarnings uses the list that ShowWarnings builds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Puzzle
{
  public class WarningTiles : MonoBehaviour
  {
    #region Constants (1) 

    private const int PANEL_HEIGHT = 0;

    #endregion Constants 

    #region Enums (1) 

    public enum State { Stop, Show }

    #endregion Enums 

    #region Fields (2) 

    [SerializeField]
    private GameObject WarningPrefab;
    private List<TweenScale> scales;

    #endregion Fields 

    #region Properties (1) 

    public State state { get; set; }

    #endregion Properties 

    #region Methods (5) 

    // Private Methods (1) 

    private void Awake()
    {
      state = State.Stop;
    }

    private void MakeTiles()
    {
      // The tiles are built on the first show only, and later shows reuse them.
      if (scales != null)
        return;

      scales = new List<TweenScale> ();

      // タイルの幅
      int tile_width = 77;

      // タイルの高さ
      int tile_height;

      // タイルの横の数
      int tileRow;

      // タイルの縦の数
      int tileCol;

      UIRootScale scaler = GameObject.FindObjectOfType<UIRootScale> ();
      int height = scaler.Height;

      UIWidget widget = WarningPrefab.GetComponent<UIWidget> ();
      tile_height = widget.height;

      // Example: a width of 1080 gives 1080/2/77 = 7, so x runs from -7 to 7, which is 15 columns.
      // A height of 1920 with 88-high tiles gives 1920/88+1 = 22 rows.
      tileRow = scaler.Width / 2 / tile_width;
      tileCol = height / tile_height + 1;

      for (int x = -tileRow; x < tileRow + 1; x++)
      {
        // Odd columns are shifted down by 44 and hold one tile fewer, which staggers the grid.
        int oddColumn = Mathf.Abs (x) % 2;
        for (int y = 0; y < tileCol - oddColumn; y++)
        {
          GameObject tile = NGUITools.AddChild (gameObject, WarningPrefab);

          tile.transform.localPosition = new Vector3 (x * tile_width, -y * tile_height - oddColumn * 44.0f);

          TweenScale scale = tile.GetComponent<TweenScale> ();
          // Puts each new tile at the start of its tween before any show.
          scale.ResetToBeginning ();

          scales.Add (scale);
        }
      }
    }

    public IEnumerator ShowWarnings()
    {
      MakeTiles ();

      state = State.Show;

      SingletonMonoBehaviour<AudioManager>.Instance.StopBgm ();
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se015");

      // ランダム
      var rnd = new System.Random ();
      // Each element gets a random key, which shuffles the order of the tweens.
      var sorted = scales.OrderBy (x => rnd.Next ()).ToArray ();

      int count = 0;
      foreach (TweenScale scale in sorted)
      {
        // Yields before tiles 0, 4, 8 and so on, so four tweens start per frame. Hiding starts
        // five per frame.
        if (count % 4 == 0)
        {
          yield return null;
        }

        scale.PlayForward ();
        count++;
      }
    }

    public IEnumerator HideWarnings()
    {
      // ランダム
      var rnd = new System.Random ();
      var sorted = scales.OrderBy (x => rnd.Next ()).ToArray ();

      int count = 0;
      foreach (TweenScale scale in sorted)
      {
        if (count % 5 == 0)
        {
          yield return null;
        }

        scale.PlayReverse ();
        count++;
      }

      // Set once every reverse tween has been started, not when the tweens finish.
      state = State.Stop;
    }
    #endregion Methods 
  }
}
