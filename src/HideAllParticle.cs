/*
 * Makes every active Foreground in the scene the set that Hide and Restore act on.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class HideAllParticle : HideForegroundParticle
{
    protected override IEnumerable<Foreground> GetParticles()
    {
        return FindObjectsOfType<Foreground>();
    }
}
