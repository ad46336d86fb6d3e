// Stand-in for the Unity engine's player loop: plain frames of 1/60 s that call the scripts' messages as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Awake when first active, OnEnable/OnDisable on each change, Start before the first Update, FixedUpdate at fixed steps
    /// of scaled time, Update, coroutines, tweens (Updating), LateUpdate, end-of-frame coroutines, then pending destroys.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Runs the game's scripts without the engine. Static lists hold every registered object
        /// and script. Changes to activation or enabled state call Awake, OnEnable and OnDisable at
        /// once. Each Step moves time on by the same 1/60 s and runs the message order above, then
        /// performs the pending destroys. In Unity, deltaTime follows real frame time; here every
        /// frame has the same length, so game time depends only on how many Steps run.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<UnityEngine.Object, float>> pendingDestroys = new List<KeyValuePair<UnityEngine.Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float fixedAccumulator;

        public static event Action Updating;
        public static bool QuitRequested;
        public static int ExceptionCount;

        public static GameObject[] Objects
        {
            get { return objects.ToArray(); }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        internal static void AddTree(GameObject root)
        {
            Walk(root, go =>
            {
                objects.Add(go);
                behaviours.AddRange(go.components.OfType<MonoBehaviour>());
            });
            if (root.activeInHierarchy)
            {
                Activate(root);
            }
        }

        static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, action);
            }
        }

        internal static Component MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform)
            {
                return old;
            }
            RectTransform rt = new RectTransform();
            rt.owner = go;
            rt.localPosition = old.localPosition;
            rt.localEulerAngles = old.localEulerAngles;
            rt.localScale = old.localScale;
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            rt.children = old.children;
            foreach (Transform child in rt.children)
            {
                child.parentTransform = rt;
            }
            go.components[0] = rt;
            return rt;
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Coroutines.StopAll(mb);
                if (mb.awoken && mb.enabled && !mb.destroyed)
                {
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (!mb.awoken)
            {
                return;
            }
            // This stub sends OnEnable or OnDisable for an awoken script even when its object is
            // inactive. Unity sends them only while the object is active in the hierarchy.
            Call(mb, value ? "OnEnable" : "OnDisable");
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null)
                {
                    break;
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls the most derived method of that name, as the engine's messages do; an exception is logged and the frame goes on.
        /// </summary>
        public static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = Find(mb.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine((IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            ExceptionCount++;
            Console.Error.WriteLine("Exception: " + e);
        }

        static void Broadcast(string message, bool onlyStarted = true, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && (mb.started || !onlyStarted) && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, message, args);
                }
            }
        }

        /// <summary>
        /// Sends a message to every awake script on an active object (OnApplicationPause, OnApplicationFocus, ...).
        /// </summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, message, args);
                }
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            float delta = FrameTime * Time.timeScale;
            Time.deltaTime = delta;
            Time.time += delta;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }

            fixedAccumulator += delta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;

            Broadcast("Update");
            Coroutines.Tick(false);
            if (Updating != null)
            {
                Updating();
            }
            Broadcast("LateUpdate");
            Coroutines.Tick(true);
            ProcessDestroys();
        }

        /// <summary>
        /// Runs frames for that much game time (unscaled, so a paused game still moves on), or until the app quits.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// The app goes to the background (true) or comes back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            if (paused)
            {
                SendToAll("OnApplicationFocus", false);
                SendToAll("OnApplicationPause", true);
            }
            else
            {
                SendToAll("OnApplicationPause", false);
                SendToAll("OnApplicationFocus", true);
            }
        }

        public static void Quit()
        {
            if (!QuitRequested)
            {
                SendToAll("OnApplicationQuit");
                QuitRequested = true;
            }
        }

        internal static void ScheduleDestroy(UnityEngine.Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<UnityEngine.Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (KeyValuePair<UnityEngine.Object, float> pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                Walk(go, o =>
                {
                    foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>())
                    {
                        if (mb.awoken)
                        {
                            Call(mb, "OnDestroy");
                        }
                    }
                });
                if (go.transform.parentTransform != null)
                {
                    go.transform.parentTransform.children.Remove(go.transform);
                }
                Walk(go, o =>
                {
                    foreach (Component c in o.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour)
                        {
                            behaviours.Remove((MonoBehaviour)c);
                        }
                    }
                    o.destroyed = true;
                    objects.Remove(o);
                });
                return;
            }
            Component component = obj as Component;
            if (component != null && !(component is Transform))
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    behaviours.Remove(mb);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Destroys every object and returns time, input and physics to a first frame, for a new scene.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentTransform == null && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            Coroutines.running.Clear();
            Physics2D.Reset();
            Input.Reset();
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = 0f;
            Time.frameCount = 0;
            fixedAccumulator = 0f;
            QuitRequested = false;
            ExceptionCount = 0;
        }
    }
}
