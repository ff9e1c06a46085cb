/*
 * Declares serializable enums for HDR bloom mode (Auto, On or Off) and screen blend mode (Screen
 * or Add).
 */
using System;
using UnityEngine;
using UnitySampleAssets.ImageEffects;

namespace UnitySampleAssets.ImageEffects
{
    // Deprecated stuff:

    [Serializable]
    public enum HDRBloomMode
    {
        Auto,
        On,
        Off,
    }

    [Serializable]
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }
}
