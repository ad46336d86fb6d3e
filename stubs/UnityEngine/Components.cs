// Stand-in for the Unity engine's rendering, sound and animation components (Renderer, SpriteRenderer, TextMesh, AudioSource, Animator, SortingGroup) and the script attributes: plain, for running the game's code without the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    /// <summary>The component types a script needs on its object.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>Nothing is drawn: a renderer keeps what the game sets.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    /// <summary>No sound is made: a source keeps its clip and whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }

        /// <summary>
        /// As the engine does: a "One shot audio" object whose source plays the clip, destroyed when the clip is over
        /// (a placeholder clip has no length, so at the end of the frame).
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go);
        }
    }

    /// <summary>
    /// Keeps the triggers it is given. The program's start can give a trigger an animation event
    /// (SetTriggerEvent): setting that trigger then runs the event after the clip's length of scaled
    /// time, unless the trigger is set again first (the clip restarts) or the object is deactivated.
    /// </summary>
    public class Animator : MonoBehaviour
    {
        class TriggerEvent { public float clipLength; public Action onEvent; public int run; }

        readonly Dictionary<string, TriggerEvent> events = new Dictionary<string, TriggerEvent>();

        /// <summary>The last trigger set while the animator was playing.</summary>
        public string lastTrigger;

        public void SetTriggerEvent(string trigger, float clipLength, Action onEvent)
        {
            events[trigger] = new TriggerEvent { clipLength = clipLength, onEvent = onEvent };
        }

        public void SetTrigger(string name)
        {
            // An inactive or disabled animator does not play; its parameters reset when it wakes.
            if (!enabled || !gameObject.activeInHierarchy) return;
            lastTrigger = name;
            TriggerEvent e;
            if (events.TryGetValue(name, out e))
            {
                e.run++;
                StartCoroutine(RunEvent(e, e.run));
            }
        }

        IEnumerator RunEvent(TriggerEvent e, int run)
        {
            yield return new WaitForSeconds(e.clipLength);
            if (e.run == run) e.onEvent();
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game is one scene built by the start; nothing loads scenes.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public readonly string oldName;
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
