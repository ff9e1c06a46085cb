// Stand-in for Unity's camera, rendering, animation and audio components: plain holders of what
// the scripts set and read. Nothing is drawn or heard; an AudioSource plays for its clip's length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        /// <summary>
        /// Assumes an orthographic camera with no rotation; Unity also handles perspective cameras
        /// and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 3000;
        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Returns the stored object as it is; Unity's Renderer.material instead makes a copy for
        /// this renderer the first time it is read, and keeps returning that copy.
        /// </summary>
        public Material material { get; set; } = new Material();
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// Not tied to sortingLayerName here, so setting one leaves the other unchanged; in Unity
        /// both name the same sorting layer.
        /// </summary>
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount { get { return positions.Length; } }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component { }

    public class Light : Behaviour { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
        }
        /// <summary>
        /// Optimize and RecalculateNormals do nothing in this stub; Unity reorders the mesh data
        /// and computes its normals.
        /// </summary>
        public void Optimize() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public float speed { get; set; } = 1;
        public string parameters { get { return string.Join(" ", values.OrderBy(v => v.Key).Select(v => v.Key + ":" + v.Value)); } }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = "set"; }
        public void SetInteger(string name, int value) { values[name] = value; }
        public int GetInteger(string name) { return values.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float until = -1;
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get { return Host.realTime < until; } }
        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay) { until = Host.realTime + delay + (clip == null ? 0 : clip.length); }
        public void PlayOneShot(AudioClip shot)
        {
            if (shot != null) until = Math.Max(until, Host.realTime + shot.length);
        }
        public void Stop() { until = -1; }
    }
}
