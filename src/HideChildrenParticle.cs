/*
 * Limits Hide and Restore to the Foreground components on this object and its active children.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class HideChildrenParticle : HideForegroundParticle
{
    protected override IEnumerable<Foreground> GetParticles()
    {
        return GetComponentsInChildren<Foreground>();
    }
}
