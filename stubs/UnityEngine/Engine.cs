// Stand-in for Unity's static services: Time, Application, Screen, Input (set by the start, with
// Unity's default axes and buttons), Debug and LayerMask (layer names are project settings, set
// by the start).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        public static float deltaTime
        {
            get { return Host.inFixedStep ? fixedDeltaTime : frameDelta; }
            internal set { frameDelta = value; }
        }
        /// <summary>
        /// Fixed at 0.02 with no setter in this stub; in Unity, fixedDeltaTime defaults to 0.02 but
        /// scripts can change it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Application
    {
        public static event Action<string, string, LogType> logMessageReceived;
        /// <summary>
        /// Settable here and built from the user profile folder; Unity's persistentDataPath is
        /// read-only and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
        public static int loadedLevel { get { return Host.LoadedLevel; } }
        public static string loadedLevelName { get { return Host.SceneName(Host.LoadedLevel); } }
        public static int levelCount { get { return Host.SceneCount; } }
        public static void LoadLevel(int index) { Host.RequestLoad(index); }
        public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name)); }
        public static void Quit() { Host.QuitRequested = true; }
        internal static void Log(string text, string trace, LogType type)
        {
            logMessageReceived?.Invoke(text, trace, type);
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.Log(message + "", "", LogType.Log);
        }
        public static void LogException(Exception e)
        {
            Console.Error.WriteLine(e);
            Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// The fullscreen argument is ignored in this stub.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask() { SetNames(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }); }
        public static void SetNames(string[] layers) { Array.Copy(layers, names, Math.Min(32, layers.Length)); }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static int GetMask(params string[] layers)
        {
            int mask = 0;
            foreach (string n in layers)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6,
        Alpha7, Alpha8, Alpha9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static float scroll;
        public static Vector3 mousePosition { get; set; }

        // The start's side: keys and buttons held or released, a scroll-wheel turn for one frame.
        public static void Hold(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
        }
        public static void Scroll(float amount) { scroll = amount; }
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            scroll = 0;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        static KeyCode[] Button(string name)
        {
            switch (name)
            {
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Jump": return new[] { KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                default: throw new ArgumentException("Input Button " + name + " is not setup.");
            }
        }
        public static bool GetButton(string name) { return Array.Exists(Button(name), GetKey); }
        public static bool GetButtonDown(string name) { return Array.Exists(Button(name), GetKeyDown); }

        public static float GetAxisRaw(string name)
        {
            switch (name)
            {
                case "Horizontal":
                    return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Mouse ScrollWheel": return scroll;
                default: throw new ArgumentException("Input Axis " + name + " is not setup.");
            }
        }
        /// <summary>
        /// Returns the raw value in this stub; Unity's GetAxis smooths keyboard input by the axis's
        /// sensitivity and gravity, so it ramps between -1 and 1 over several frames.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }
    }
}
