// Stand-in of the Unity engine (not Unity itself): time, input, screen, camera, application, log, saved prefs, resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Host.FrameTime;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Advance()
        {
            deltaTime = Host.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += Host.FrameTime;
        }

        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = Host.FrameTime; deltaTime = 0; time = 0; unscaledTime = 0;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, pendingDown, pendingUp, down, up;

        /// <summary>
        /// Only button 0 is ever reported here, so other buttons always read false, while Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }

        internal static void BeginFrame()
        {
            down = pendingDown; up = pendingUp;
            pendingDown = pendingUp = false;
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            held = pendingDown = pendingUp = down = up = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, while Unity gives the real size of the window or display.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5.4f;
        public float nearClipPlane = 0.3f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Live())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // The camera is always treated as orthographic and unrotated, while Unity uses the
            // camera's real projection. At size 5.4 and height 1080, 100 pixels make one unit, so
            // screen x 2060 maps to the camera's x + 1.
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) * PixelsPerUnit + Screen.width / 2f, (w.y - c.y) * PixelsPerUnit + Screen.height / 2f, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
        }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// This only logs a line, while Unity closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Host.Log.Add(s);
            Console.WriteLine(s);
        }
    }

    /// <summary>Kept in memory for the life of the process, as the device keeps them between starts.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save() { }
    }

    public static class Resources
    {
        /// <summary>What the host put at that path with Host.AddResource, else null: the stand-in ships no assets.</summary>
        public static T Load<T>(string path) where T : Object { return Host.Resource(path) as T; }
    }
}
