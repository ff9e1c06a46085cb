/*
 * Declares a serializable colour correction mode enum whose values are Simple and Advanced.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace UnitySampleAssets.ImageEffects
{
    // Deprecated stuff:

    [Serializable]
    public enum ColorCorrectionMode
    {
        Simple,
        Advanced
    }
}
