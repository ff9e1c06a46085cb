using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
    // Deprecated stuff that we don't want to get rid of just to upgrade existing projects:

    #pragma warning disable 0618
    public enum LensflareStyle34
    {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2,
    }
    #pragma warning restore 0618
}
