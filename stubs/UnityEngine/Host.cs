// The host side of the engine stand-in: what the example and the tests use to play the engine's
// part (build scenes, run frames, press keys, click, tap). Nothing in src/ calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Lines the engine wrote (OpenURL, Quit, Debug.Log, device and bridge calls).</summary>
        public static IReadOnlyList<string> Lines { get { return Engine.lines; } }
        /// <summary>Whether those lines also go to the console.</summary>
        public static bool Echo { get { return Engine.echo; } set { Engine.echo = value; } }

        /// <summary>Forgets every object, scene, input and setting, for a fresh start.</summary>
        public static void Clear() { Engine.Reset(); }
        public static void Seed(int seed) { Random.rng = new System.Random(seed); }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static string PersistentDataPath { get { return Application.persistentDataPath; } set { Application.persistentDataPath = value; } }

        /// <summary>Registers a scene in build order: its name and the code that builds it.</summary>
        public static void RegisterScene(string name, Action builder) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, builder)); }
        /// <summary>Loads a registered scene at once, as the player does at its start.</summary>
        public static void LoadScene(string name) { Engine.LoadNow(Engine.SceneIndex(name)); }
        /// <summary>Keeps the object out of the scene: it is never started or found, only cloned.</summary>
        public static T MakePrefab<T>(T go) where T : Object
        {
            GameObject g = go as GameObject ?? (go as Component).gameObject;
            g.isPrefab = true;
            return go;
        }

        /// <summary>Every active scene object of that name.</summary>
        public static GameObject[] FindAll(string name)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects()) if (go.name == name && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        /// <summary>Runs one frame of the given real seconds.</summary>
        public static void Frame(float seconds) { Engine.Frame(seconds); }
        public static void Frames(int count, float seconds) { for (int i = 0; i < count; i++) Engine.Frame(seconds); }
        /// <summary>Runs 30-a-second frames until the given real seconds have passed.</summary>
        public static void Run(float seconds) { Frames((int)Math.Round(seconds * 30f), 1f / 30f); }

        public static void Press(KeyCode key) { Input.keysDown.Add(key); }
        public static void MouseMove(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
        public static void MouseDown(Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.button = true;
            Input.buttonDown = true;
        }
        public static void MouseUp()
        {
            Input.button = false;
            Input.buttonUp = true;
        }
        /// <summary>A click: button down for one frame, up the next.</summary>
        public static void Click(Vector3 screenPosition)
        {
            MouseDown(screenPosition);
            Frame(1f / 30f);
            MouseUp();
            Frame(1f / 30f);
        }
        /// <summary>A click on the screen point where the main camera sees the object.</summary>
        public static void Click(GameObject target) { Click(Camera.main.WorldToScreenPoint(target.transform.position)); }
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }
        public static Touch MakeTouch(Vector2 position, TouchPhase phase) { return new Touch { position = position, phase = phase }; }
    }
}
