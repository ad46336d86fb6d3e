// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour, Transform, coroutines): plain, for running the game's code without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        [NonSerialized] internal readonly int id = ++lastId;
        static int lastId;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone.Copy(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone.Copy(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return Clone.Copy(original, null);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] bool active = true;
        /// <summary>
        /// Any text is stored here, whereas Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            components.Add(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            EngineLoop.Register(this);
            foreach (Type type in types)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            components.Add(transform);
            transform.gameObject = this;
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Any string is compared as plain text, and an unknown one just gives false. Unity logs an
        /// error when asked about a tag that is not defined.
        /// </summary>
        public bool CompareTag(string other)
        {
            return tag == other;
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                EngineLoop.ActivationChanged(this, !was);
            }
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, typeof(T), includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, Type type, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, type, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Activity is not checked on the way up, so a component on an inactive object or under
            // an inactive parent is still returned. By default, Unity's GetComponentInParent
            // returns components only from active objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return EngineLoop.MakeRect(this);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            EngineLoop.Added(c);
            return c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string other)
        {
            return owner.tag == other;
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour)
                {
                    EngineLoop.EnabledChanged((MonoBehaviour)this, value);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
    }

    /// <summary>
    /// Positions, rotations about z and scales compose through the parents.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
            {
                return;
            }
            Vector3 worldPosition = position, worldScale = lossyScale, worldAngles = eulerAngles;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (was != gameObject.activeInHierarchy)
            {
                EngineLoop.ActivationChanged(gameObject, !was);
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>
        /// A transform without a parent is left where it is, whereas in Unity this also reorders
        /// root objects within their scene.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Add(this);
            }
        }

        public Transform Find(string childName)
        {
            // Only direct children whose name equals childName are matched, and the first in
            // sibling order wins. Unity's Find also accepts a path of names joined by slashes and
            // descends through it.
            foreach (Transform child in children)
            {
                if (child.gameObject.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                float z = parentTransform == null ? 0f : parentTransform.eulerAngles.z;
                return new Vector3(localEulerAngles.x, localEulerAngles.y, z + localEulerAngles.z);
            }
            set
            {
                float z = parentTransform == null ? 0f : parentTransform.eulerAngles.z;
                localEulerAngles = new Vector3(value.x, value.y, value.z - z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 scaled = new Vector3(point.x * s.x, point.y * s.y, point.z * s.z);
            return position + Rotate(scaled, eulerAngles.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 local = Rotate(point - position, -eulerAngles.z);
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            if (degrees == 0f)
            {
                return v;
            }
            double r = degrees * Math.PI / 180.0;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        public void Translate(Vector3 translation)
        {
            position = position + Rotate(translation, eulerAngles.z);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta;

        /// <summary>
        /// Writes size straight into sizeDelta. In Unity that holds only when the anchors on that
        /// axis coincide; stretched anchors make sizeDelta differ from the size.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = size;
            }
            else
            {
                sizeDelta.y = size;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool endOfFrame;
    }

    /// <summary>
    /// Runs each coroutine to its first yield at once, then resumes it after the frame's Updates when its wait is over.
    /// </summary>
    internal static class Coroutines
    {
        internal static List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineLoop.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            c.waitFor = null;
            c.endOfFrame = false;
            // Every yield value without its own case below, null and WaitForFixedUpdate included,
            // resumes in the next frame. Unity instead resumes WaitForFixedUpdate after the next
            // FixedUpdate.
            c.resumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds)
            {
                c.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
            }
            else
            {
                c.resumeTime = 0f;
            }
            if (current is WaitForEndOfFrame)
            {
                c.endOfFrame = true;
                c.resumeFrame = Time.frameCount;
            }
            else if (current is IEnumerator && !(current is CustomYieldInstruction))
            {
                c.waitFor = Start(c.owner, (IEnumerator)current);
            }
            else if (current is Coroutine || current is CustomYieldInstruction)
            {
                c.waitFor = current;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.endOfFrame != endOfFrame || Time.frameCount < c.resumeFrame || Time.time < c.resumeTime)
            {
                return false;
            }
            if (c.waitFor is Coroutine)
            {
                return ((Coroutine)c.waitFor).done;
            }
            if (c.waitFor is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)c.waitFor).keepWaiting;
            }
            return true;
        }

        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (Ready(c, endOfFrame))
                {
                    Advance(c);
                }
            }
            running.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        /// <summary>
        /// All of these are plain writable fields. In Unity, deltaTime, time, unscaledTime and
        /// frameCount are read-only, and only a few such as timeScale and fixedDeltaTime can be
        /// set.
        /// </summary>
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        public static float unscaledTime;
        public static int frameCount;

        public static float realtimeSinceStartup
        {
            // This is unscaledTime, so it holds still within a frame and moves only when the frame
            // clock advances. In Unity it reads the wall clock and changes even during one frame,
            // and WaitForSecondsRealtime inherits this difference.
            get { return unscaledTime; }
        }
    }

    /// <summary>
    /// Values follow this list's order, so Space is 1 and A is 4, whereas Unity gives Space 32 and
    /// A 97. Code that casts between ints and keys sees different numbers.
    /// </summary>
    public enum KeyCode
    {
        None,
        Space,
        Escape,
        Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>
    /// The start sets the finger and the keys; each takes effect at the next frame.
    /// </summary>
    public static class Input
    {
        static bool pendingHeld, held, wasHeld;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 is modelled, so buttons 1 and 2 always read false here in all three button
        /// queries. Unity reports them for the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !wasHeld;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && wasHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static void SetMouseButton(bool down)
        {
            pendingHeld = down;
        }

        public static void PressKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            wasHeld = held;
            held = pendingHeld;
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void Reset()
        {
            pendingHeld = held = wasHeld = false;
            keys.Clear();
            pendingKeys.Clear();
        }
    }

    public class Camera : Behaviour
    {

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.Objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Instantiate: copies a hierarchy with its components and serialized fields, pointing references inside the original at
    /// the copies, then wakes what is active.
    /// </summary>
    internal static class Clone
    {
        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.localPosition = source.transform.position;
            copy.transform.localEulerAngles = source.transform.eulerAngles;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
                copy.transform.localPosition = source.transform.localPosition;
            }
            EngineLoop.AddTree(copy);
            return (Object)map[original];
        }

        static void CopyItems(IList from, IList to, Dictionary<object, object> map)
        {
            foreach (object item in from)
            {
                object copy = CopyValue(item, map);
                if (copy != null || item == null)
                {
                    to.Add(copy);
                }
            }
        }

        static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            Transform t = (Transform)Activator.CreateInstance(source.transform.GetType());
            GameObject copy = new GameObject(source.name, t);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
            {
                typeof(GameObject).GetField("active", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, false);
            }
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                if (c is Behaviour)
                {
                    ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.parentTransform = t;
                t.children.Add(childCopy.transform);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        list.Add(f);
                    }
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                // Every instance field down to Object is copied unless it is readonly or marked
                // NonSerialized, including private fields without SerializeField. Unity's
                // Instantiate copies only serialized fields, so such private fields start from
                // their initial values in its copies.
                if (!f.IsNotSerialized && !f.IsInitOnly)
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Delegate call = value as Delegate;
            if (call != null)
            {
                // Listeners on engine objects are kept (pointed at the copies); others were added at run time and stay behind.
                object target;
                if (!(call.Target is Object))
                {
                    return null;
                }
                return map.TryGetValue(call.Target, out target) ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                if (array.Rank == 1)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                }
                return array;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                CopyItems((IList)value, list, map);
                return list;
            }
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                map[value] = copy;
                foreach (FieldInfo f in Fields(type))
                {
                    if (f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (f.IsInitOnly && f.GetValue(copy) is IList)
                    {
                        CopyItems((IList)f.GetValue(value), (IList)f.GetValue(copy), map);
                    }
                    else if (!f.IsInitOnly)
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
