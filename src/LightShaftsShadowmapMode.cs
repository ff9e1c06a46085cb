/*
 * Declares a shadow map mode enum whose two values are Dynamic and Static.
 */
using UnityEngine;
using UnityEngine.Rendering;

// Deprecated stuff:

public enum LightShaftsShadowmapMode
{
    Dynamic,
    Static,
}
