/*
 * Declares a tilt shift tweak mode enum in which Basic is 0 and Complex is 1.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace UnitySampleAssets.ImageEffects
{
    // Deprecated stuff that we don't want to get rid of just to upgrade existing projects:

    public enum TweakMode34
    {
        Basic = 0,
        Complex = 1,
    }
}
