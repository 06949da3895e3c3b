// Part of the engine stand-in: the one static world of scene objects, their activation and destruction,
// and the frame loop (Start, FixedUpdate and physics, Update, coroutines, animators, LateUpdate, destroys).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class World
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly HashSet<GameObject> known = new HashSet<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, float at)> delayed = new List<(Object, float)>();
        static float fixedAccumulator;
        public static bool InFrame;

        /// <summary>Destroys every object as when the game quits: all scripts get OnDisable, then OnDestroy, while
        /// every object still stands.</summary>
        public static void Reset()
        {
            // No script gets OnApplicationQuit before these OnDisable and OnDestroy calls, unlike
            // Unity when the game quits.
            List<MonoBehaviour> scripts = Objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToList();
            foreach (MonoBehaviour m in scripts.Where(m => m.isActiveAndEnabled).ToList()) Messages.Run(m, "OnDisable");
            foreach (MonoBehaviour m in scripts) Messages.Run(m, "OnDestroy");
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            Objects.Clear();
            known.Clear();
            destroyQueue.Clear();
            delayed.Clear();
            fixedAccumulator = 0f;
            InFrame = false;
            Coroutines.Reset();
        }

        public static void Register(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            if (known.Add(go)) Objects.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Awake (once) and OnEnable for the scripts of a subtree that has become active.</summary>
        public static void Activate(GameObject root)
        {
            if (root.isAsset) return;
            foreach (GameObject go in Subtree(root).ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    Enable(c);
            }
        }

        static void Enable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                c.EngineAwake();
                if (c is MonoBehaviour a) Messages.Run(a, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (c is Behaviour b && b.enabled)
            {
                c.EngineEnable();
                if (c is MonoBehaviour m) Messages.Run(m, "OnEnable");
            }
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject go)
        {
            if (!go.activeSelf) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in ActiveSubtree(child.gameObject)) yield return g;
        }

        /// <summary>OnDisable for the scripts of a subtree about to become inactive (or just moved under an
        /// inactive parent); their coroutines stop.</summary>
        public static void Deactivate(GameObject root)
        {
            foreach (GameObject go in ActiveSubtree(root).ToList())
            {
                foreach (Component c in go.components.ToList())
                {
                    if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed)
                    {
                        if (c is MonoBehaviour m) Messages.Run(m, "OnDisable");
                        c.EngineDisable();
                    }
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
        }

        public static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset || !known.Contains(c.gameObject)) return;
            Enable(c);
        }

        public static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.destroyed || !b.gameObject.activeInHierarchy || !known.Contains(b.gameObject)) return;
            if (b.enabled) Enable(b);
            else if (b.awoken)
            {
                if (b is MonoBehaviour m) Messages.Run(m, "OnDisable");
                b.EngineDisable();
            }
        }

        public static void HierarchyChanged(GameObject go, bool wasActive)
        {
            Transform p = go.transform.parent;
            if (p != null && p.gameObject.isAsset) { MarkAsset(go); return; }
            if (!known.Contains(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        static void MarkAsset(GameObject go)
        {
            foreach (GameObject g in Subtree(go)) g.isAsset = true;
        }

        // ---- Destruction ------------------------------------------------------------------

        public static void DestroyAtEndOfFrame(Object obj)
        {
            if (InFrame) { if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj); }
            else DestroyNow(obj);
        }

        public static void DestroyLater(Object obj, float at) { delayed.Add((obj, at)); }

        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in Subtree(go).ToList())
                {
                    foreach (Component c in g.components.ToList())
                    {
                        if (c.awoken && c is MonoBehaviour m) Messages.Run(m, "OnDestroy");
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                }
                foreach (GameObject g in Subtree(go).ToList())
                {
                    g.destroyed = true;
                    known.Remove(g);
                    Objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored here without a word. Unity also refuses it,
                // but it logs an error.
                if (c is Transform) return;
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy)
                {
                    if (c is MonoBehaviour m) Messages.Run(m, "OnDisable");
                    c.EngineDisable();
                }
                if (c.awoken && c is MonoBehaviour md) Messages.Run(md, "OnDestroy");
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- Scene loading ----------------------------------------------------------------

        public static void UnloadScene()
        {
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                DestroyNow(go);
        }

        // ---- Frame loop -------------------------------------------------------------------

        static IEnumerable<MonoBehaviour> LiveScripts()
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour m && m.enabled && m.awoken && !m.destroyed) yield return m;
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour m in LiveScripts())
            {
                if (m.started || !m.isActiveAndEnabled) continue;
                m.started = true;
                Messages.Run(m, "Start");
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour m in LiveScripts())
                if (m.started && m.isActiveAndEnabled && Messages.Has(m, message)) Messages.Run(m, message);
        }

        public static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return t;
            }
        }

        public static void Frame(float dt)
        {
            InFrame = true;
            try
            {
                Time.Advance(dt);
                RunStarts();
                fixedAccumulator += Time.frameDelta;
                // The number of fixed steps run for one frame has no cap, so a large dt runs all
                // of them. Unity stops catching up once Time.maximumDeltaTime is used up.
                while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Time.fixedTimeNow += Time.fixedDeltaTime;
                    Call("FixedUpdate");
                    Physics.Step();
                    Time.inFixedStep = false;
                }
                RunStarts();
                Input.DispatchMouseEvents();
                Call("Update");
                Coroutines.Tick();
                UnityEngine.AI.NavMeshAgent.StepAll();
                Animator.StepAll();
                Call("LateUpdate");
            }
            finally
            {
                Time.inFixedStep = false;
                InFrame = false;
            }
            foreach (var d in delayed.Where(d => d.at <= Time.time).ToList())
            {
                delayed.Remove(d);
                destroyQueue.Add(d.obj);
            }
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            UnityEngine.SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }
    }
}
