/*
 * Animates a background by writing the next frame into one of two textures each Update,
 * alternating between them and shifting their depths by 2 in opposite directions.
 */
using UnityEngine;

public class PowerUpEffectBGcontroller : MonoBehaviour
{
    [SerializeField]
    private Texture2D[] textures;

    [SerializeField]
    private UITexture tex1;

    [SerializeField]
    private UITexture tex2;

    private int frameCount;

    void Awake()
    {
        frameCount = 0;
    }

    void Update()
    {
        if(frameCount % 2 == 0)
        {
            // Index cycles 0 to 23, so textures needs at least 24 entries; e.g. frame 25 uses
            // index 1.
            tex1.mainTexture = textures[(frameCount % 24)];

            tex1.depth += 2;
            tex2.depth -= 2;
        }
        else
        {
            tex2.mainTexture = textures[(frameCount % 24)];

            tex2.depth += 2;
            tex1.depth -= 2;
        }
        frameCount++;
    }
}
