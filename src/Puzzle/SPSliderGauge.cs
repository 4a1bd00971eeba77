/*
 * Special-point gauge made of five stacked segments of 100 points each. Every update picks the
 * sprite pair for the value's segment and swaps the slider's widgets when the segment changes.
 * Moving up plays an activation effect. The fill is then set within the segment.
 */
namespace Puzzle
{
  using UnityEngine;
  using System.Linq;

  public class SPSliderGauge : SliderGauge
  {
    [SerializeField] GameObject ActivateEffectPrefab = null;
    [SerializeField] GameObject foreObject = null;
    [SerializeField] GameObject backObject = null;

    float prevValue;
    UISprite[] foregrounds;
    UISprite[] backgrounds;
    ParticleSystem effect;
    
    /// <summary>
    /// Creates the activation effect under the gauge on first call and reuses it afterwards.
    /// </summary>
    void Play()
    {
      if (effect == null)
      {
        var obj = NGUITools.AddChild(gameObject, ActivateEffectPrefab);
        effect = obj.GetComponent<ParticleSystem>();
      }

      effect.Play();
    }
    
    public override void Awake()
    {
      base.Awake();
      prevValue = 0;
      foregrounds = foreObject.GetComponentsInChildren<UISprite>();
      backgrounds = backObject.GetComponentsInChildren<UISprite>();
    }
    
    public override void UpdateValue(float v)
    {
      var prev = GetSpriteIndex( prevValue );
      var cur = GetSpriteIndex( v );
      if( prev != cur )
      {
        // Rising into a new segment leaves the old foreground full and gray, then plays the
        // effect. Falling leaves it empty and white.
        if (prevValue < v)
        {
          uislider.value = 1;
          uislider.foregroundWidget.color = Color.gray;
          Play();
        }
        else
        {
          uislider.value = 0;
          uislider.foregroundWidget.color = Color.white;
        }
        var fore = foregrounds[ cur ];
        var back = backgrounds[ cur ];
        fore.enabled = true;
        back.enabled = true;
        uislider.foregroundWidget = fore;
        uislider.backgroundWidget = back;

        // Only the old background is hidden, and the old foreground stays enabled under the new
        // one.
        backgrounds[ prev ].enabled = false;
      }
      
      // Fill within the current segment: 250 gives 250 % 100.1 = 49.8, so 0.498, and 100 gives a
      // full 1.0 in segment 0.
      uislider.value = (v % 100.1f) / 100f;
      prevValue = v;
    }

    int GetSpriteIndex( float v )
    {
      // Values below 101 map to 0, 101 up to below 201 map to 1, and so on, and 400 or more maps
      // to 4. For example 250 gives 2, so each sprite array needs five entries.
      return (v >= 400) ? 4 : (int)(Mathf.Max(v - 1, 0) / 100f);
    }
  }
}
