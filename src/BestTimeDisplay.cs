using UnityEngine;

/// <summary>
/// Shows a time and tints every child sprite green when it ties or beats bestTime, otherwise white.
/// A time of 0 is never green; for example, 5000 against a best of 5200 is green.
/// </summary>
public class BestTimeDisplay : TimeDisplay {
    public void SetTime(long msec, long bestTime){
        SetTime ((int)msec);
        Color color = ( msec <= bestTime && msec != 0 )? Color.green : Color.white;
        UISprite[] sprites = GetComponentsInChildren<UISprite> ();
        foreach (var sprite in sprites) {
            sprite.color = color;
        }
    }
}
