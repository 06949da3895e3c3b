// Stand-in only (no such class in Unity): the host side of the engine stand-in. The example and the tests use it
// to reset the world, register prefabs and resources, set the next frame's input and run frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Errors and exceptions logged by the scripts since the last reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Empties the world and the stand-in's state; PlayerPrefs start from an empty folder when one is given.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            World.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            LayerMask.ResetNames();
            Resources.registered.Clear();
            UnityEngine.SceneManagement.SceneManager.Reset();
            Physics.Reset();
            WWW.redirects.Clear();
            Social.Reset();
            Errors.Clear();
            if (persistentDataPath != null)
            {
                if (Directory.Exists(persistentDataPath)) Directory.Delete(persistentDataPath, true);
                Application.persistentDataPath = persistentDataPath;
            }
            PlayerPrefs.Reload();
        }

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Frame(float dt = 1f / 30f) { World.Frame(dt); }

        /// <summary>Runs frames of dt seconds for the given unscaled time.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += dt) World.Frame(dt);
        }

        /// <summary>Runs frames until the condition holds; false when it did not within maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < maxSeconds; t += dt)
            {
                if (condition()) return true;
                World.Frame(dt);
            }
            return condition();
        }

        /// <summary>A GameObject that lives outside the scene, to register as a prefab: nothing on it runs.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name, true) { isAsset = true };
            return go;
        }

        /// <summary>What Resources.Load answers for this path.</summary>
        public static void Register(string path, Object asset) { Resources.registered[path] = asset; }

        /// <summary>Sends the game's requests for a host name to an address on this machine, e.g. "http://127.0.0.1:5000".</summary>
        public static void Redirect(string hostName, string baseUrl) { WWW.redirects[hostName] = baseUrl; }

        public static void DefineLayer(string name, int index) { LayerMask.names[name] = index; }

        /// <summary>Presses or releases a key; a press is "down" during the next frame.</summary>
        public static void Key(KeyCode key, bool pressed = true) { Input.SetKey(key, pressed); }

        /// <summary>Moves the mouse and presses or releases a button (-1: no change) for the next frame.</summary>
        public static void Mouse(Vector3 position, int button = -1, bool pressed = false) { Input.SetMouse(position, button, pressed); }

        public static void Touches(params Touch[] touches) { Input.SetTouches(touches); }

        /// <summary>Forgets PlayerPrefs held in memory, as a restart of the game does; saved ones come back.</summary>
        public static void Restart() { PlayerPrefs.Reload(); }
    }
}
