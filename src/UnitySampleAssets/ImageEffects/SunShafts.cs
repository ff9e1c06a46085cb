/*
 * Declares two sun shaft blend modes and three resolution levels, each numbered from 0.
 */
namespace UnitySampleAssets.ImageEffects
{
    // Deprecated stuff:

    public enum ShaftsScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }

    public enum SunShaftsResolution
    {
        Low = 0,
        Normal = 1,
        High = 2,
    }
}
