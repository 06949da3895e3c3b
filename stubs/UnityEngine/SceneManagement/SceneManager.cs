// Stand-in for UnityEngine.SceneManagement: scenes are never files; loading one destroys what is not kept
// with DontDestroyOnLoad, makes it the active scene and raises sceneLoaded, whose handler (the host) builds it.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        static string pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>During a frame the load happens when the frame ends, as in Unity; outside one, at once.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending = sceneName;
            if (!World.InFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            World.UnloadScene();
            active = new Scene { name = sceneName };
            Time.levelLoadTime = Time.time;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            pending = null;
            sceneLoaded = null;
        }
    }
}
