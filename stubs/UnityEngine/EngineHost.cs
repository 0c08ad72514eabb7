// Plain stand-in of the Unity engine written for this project: EngineHost, the entry points through which the host does Unity's part.
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string prefsFolder;

        // One frame: Start of new components, fixed steps that fit (0.02 s of scaled time each: FixedUpdate, physics),
        // Update, Invoke, coroutines, LateUpdate, end-of-frame Destroy, then a pending scene load.
        public static void Step(float deltaTime) { Engine.Step(deltaTime); }

        // Destroys every object (DontDestroyOnLoad ones too), clears pending work, time, input, the quit flag and ErrorCount.
        public static void Reset() { Engine.Reset(); }

        // SceneManager.LoadScene(name) at the end of the frame destroys the objects not kept by DontDestroyOnLoad and calls build().
        // While build() runs, Awake/OnEnable are held back; they run when it returns (parent first, components in order),
        // as a whole scene is loaded before its scripts wake. Fields can therefore be set after AddComponent inside build().
        public static void RegisterScene(string name, Action build) { Engine.Scenes[name] = build; }
        public static void LoadFirstScene(string name)
        {
            if (!Engine.Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' is not registered."); return; }
            Engine.DoLoadScene(name);
        }

        public static void RegisterResource(string path, Object asset) { Resources.Registered[Resources.Key(path)] = asset; }

        // While open, new GameObjects are assets (prefabs): in no scene, never woken, not found; Instantiate makes live copies.
        public static IDisposable AssetScope() { Engine.AssetDepth++; return new Scope(); }
        sealed class Scope : IDisposable
        {
            bool closed;
            public void Dispose() { if (!closed) { closed = true; Engine.AssetDepth--; } }
        }

        public static bool QuitRequested { get { return Engine.QuitRequested; } }

        public static string PrefsFolder
        {
            get { return prefsFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "prefs"); }
            set { prefsFolder = value; }
        }

        public static void SetKey(string name, bool down) { Input.SetKey(name, down); }
        public static void PressKey(string name) { Input.PressKey(name); }

        public static event Action<string> Logged;
        internal static void RaiseLogged(string line) { Logged?.Invoke(line); }
        public static int ErrorCount { get { return Engine.ErrorCount; } }
    }
}
