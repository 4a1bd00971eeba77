/*
 * Sets one wave marker's sprites: a number or boss sprite, and an on or off frame. Deselecting
 * also plays its scale tween forward.
 */
using UnityEngine;

namespace Puzzle
{
  public class WaveHex : MonoBehaviour
  {
    #region Fields (3) 

    [SerializeField]
    private UISprite number;

    [SerializeField]
    private UISprite frame;

    [SerializeField]
    private TweenScale scale;

    #endregion Fields 

    #region Methods (4) 

    // Public Methods (4) 

    public void SetNumber(int waveNumber)
    {
      // Wave 3 uses "battle_NO3". MakePixelPerfect resizes the sprite to its source size.
      number.spriteName = string.Format("battle_NO{0}", waveNumber);
      number.MakePixelPerfect ();
    }

    public void SetBoss()
    {
      number.spriteName = "battle_wave_boss";
      number.MakePixelPerfect ();
    }

    public void Select(bool selected)
    {
      frame.spriteName = "battle_wavebg_" + (selected? "on" : "off");

      if (!selected)
      {
        scale.PlayForward ();
      }
    }

    public void Inactive()
    {
      // Hides the whole marker, both the number and the frame.
      gameObject.SetActive (false);
    }
    #endregion Methods 
  }
}
