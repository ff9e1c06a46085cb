// Stand-in for Unity's UI controls, audio mixer and the namespaces the scripts name: plain holders.
// UI events are wired by the scene; the start's `click` command stands in for them.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Material material { get; set; } = new Material();
    }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }

    public class Slider : Behaviour
    {
        float min, max = 1, current;
        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
    }
}

namespace UnityEngine.Audio
{
    using System.Collections.Generic;

    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public bool SetFloat(string name, float value)
        {
            floats[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) { return floats.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Rendering
{
    // Present only so that the scripts' `using UnityEngine.Rendering;` lines resolve.
    public enum ShadowCastingMode { Off, On }
}

namespace UnitySampleAssets.ImageEffects
{
    // Stand-in for the sample assets' image effect: holds the chromatic aberration that
    // ShakeScript sets; nothing is drawn.
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float chromaticAberration = 0.2f;
    }
}
