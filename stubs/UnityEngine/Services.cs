// Stand-in for the engine's static services (Time, Input, Screen, Application, Physics2D, Debug,
// Handheld, the Android bridge, Social). Calls that would reach the device are written as lines.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    /// <summary>
    /// Only these two keys exist here; Unity's KeyCode lists every key, with the same values for
    /// these two.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool button, buttonDown, buttonUp;
        internal static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only the left button, 0, can read true in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(Engine.SceneIndex(levelName), op);
            return op;
        }
        public static void OpenURL(string url) { Engine.Line("OpenURL " + url); }
        /// <summary>
        /// Writes a line and sends OnApplicationQuit, but the program keeps running afterwards,
        /// where a Unity player would close.
        /// </summary>
        public static void Quit()
        {
            Engine.Line("Quit");
            foreach (GameObject go in Engine.SceneObjects())
                Engine.Send(go, "OnApplicationQuit", null, false, false);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Ignores direction: picks the active collider that contains origin and has the lowest z,
        /// where Unity casts a ray along direction and returns the first hit on it.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D best = null;
            foreach (Collider2D c in Engine.ActiveColliders())
                if (Engine.Contains(c, origin) && (best == null || c.transform.position.z < best.transform.position.z))
                    best = c;
            return new RaycastHit2D { collider = best };
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Line(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Line("Error: " + message); }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Engine.Line("PlayFullScreenMovie " + path + " " + controlMode);
            return true;
        }
    }

    /// <summary>The Android bridge: every call is written as a line; results are new handles.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Engine.Line("AndroidJavaObject new " + className + Args(args));
        }
        public void Call(string methodName, params object[] args) { Engine.Line(className + "." + methodName + Args(args)); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(methodName); }
        /// <summary>
        /// Strings come back as the class and member names joined by a dot, and other non-handle
        /// types as their default, not a value from Java.
        /// </summary>
        T Result<T>(string member)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + member);
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(className + "." + member);
            return default(T);
        }
        static string Args(object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object a in args) parts.Add(a is AndroidJavaObject j ? j.className : Convert.ToString(a));
            return "(" + string.Join(", ", parts) + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get { return active ?? (active = new Local()); } set { active = value; } }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        /// <summary>The engine's own platform when no plug-in is active: nobody is signed in.</summary>
        class Local : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.UI
{
    internal static class Namespace { }
}
