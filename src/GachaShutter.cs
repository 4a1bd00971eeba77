/*
 * Plays the shutter animation for a gacha result. InitShutter hides it, and SetShutter chooses the
 * under-shutter texture and the colour. Play then shows it and steps through that colour's frame
 * set, one frame every 0.05 s.
 */
using UnityEngine;
using System.Collections;

public class GachaShutter : MonoBehaviour
{
    [SerializeField]
    private UITexture gate1 = null;

    [SerializeField]
    private UITexture gate2 = null;

    [SerializeField]
    private UITexture underShutter = null;

    [SerializeField]
    private Texture[] underShutters = null;

    [SerializeField]
    private Texture[] blackShutter = null;

    [SerializeField]
    private Texture[] goldShutter = null;

    [SerializeField]
    private Texture[] redShutter = null;

    private ShutterColor color;

    public void InitShutter()
    {
        GetComponent<UIWidget>().alpha = 0;
    }

    public void SetShutter(ShutterColor shutterColor)
    {
        // The enum value is used as an index, so underShutters must follow the order of
        // ShutterColor and hold an entry for each value.
        underShutter.mainTexture = underShutters[(int)shutterColor];
        color = shutterColor;
    }

    public void Play()
    {
        GetComponent<UIWidget>().alpha = 1;
        switch (color) {
        case ShutterColor.Black:
            ShutterAnimation(blackShutter);
            break;
        case ShutterColor.Gold:
            ShutterAnimation(goldShutter);
            break;
        case ShutterColor.Red:
            ShutterAnimation(redShutter);
            break;
        }
    }

    private void ShutterAnimation(Texture[] frames)
    {
        StartCoroutine(ChangeTexture(frames, 0.05f));
    }

    private IEnumerator ChangeTexture(Texture[] frames, float span)
    {
        var i = 0;
        foreach (var frame in frames) {
            // Frames alternate between the two gates: even indices go to gate1 and odd ones to
            // gate2.
            if (i % 2 == 0) {
                gate1.mainTexture = frame;
                NGUITools.AdjustDepth(gate1.gameObject, 2);
            } else {
                gate2.mainTexture = frame;
                NGUITools.AdjustDepth(gate1.gameObject, -2);
            }

            i++;
            yield return new WaitForSeconds(span);
        }
    }
}
