/*
 * Declares antialiasing and depth-of-field setting enums. AAMode numbers its seven modes from 0 to
 * 6, while the resolution and blurriness enums use explicit values that skip numbers.
 */
using System;
using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
    // Deprecated stuff that we don't want to get rid of just to upgrade existing projects:

    public enum AAMode
    {
        FXAA2 = 0,
        FXAA3Console = 1,
        FXAA1PresetA = 2,
        FXAA1PresetB = 3,
        NFAA = 4,
        SSAA = 5,
        DLAA = 6,
    }

    [Serializable]
    public enum Dof34QualitySetting
    {
        OnlyBackground = 1,
        BackgroundAndForeground = 2,
    };

    [Serializable]
    public enum DofResolution
    {
        High = 2,
        Medium = 3,
        Low = 4,
    };

    [Serializable]
    public enum DofBlurriness
    {
        Low = 1,
        High = 2,
        VeryHigh = 4,
    };

    /// <summary>
    /// BackgroundAndForeground equals Background | Foreground, so flag tests for either bit match
    /// it.
    /// </summary>
    [Flags]
    public enum BokehDestination
    {
        Background = 0x1,
        Foreground = 0x2,
        BackgroundAndForeground = 0x3,
    }
}
