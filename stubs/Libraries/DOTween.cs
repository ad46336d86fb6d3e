// Stand-in for DOTween (DG.Tweening: DOScale, DOMove, DOFade, OnComplete): plain tweens that advance each frame on the stand-in's scaled time.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Takes its start value on its first step, eases out (quadratic) to the end value over scaled time, then runs
    /// OnComplete. A zero-length tween sets its end value at once and completes on the next step. A tween whose target
    /// was destroyed is dropped without completing.
    /// </summary>
    public class Tween
    {
        static readonly List<Tween> live = new List<Tween>();
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed;
        bool begun, ended;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            ended = duration <= 0f && Advance(0f);
            live.Add(this);
            // Removing first keeps exactly one subscription, even after a fresh scene.
            EngineLoop.Updating -= Step;
            EngineLoop.Updating += Step;
        }

        bool Advance(float delta)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            elapsed += delta;
            float t = duration <= 0f || elapsed >= duration - 1e-5f ? 1f : elapsed / duration;
            apply(1f - (1f - t) * (1f - t));
            return t >= 1f;
        }

        static void Step()
        {
            foreach (Tween t in live.ToArray())
            {
                try
                {
                    if (t.target == null)
                    {
                        live.Remove(t);
                    }
                    else if (t.ended || t.Advance(Time.deltaTime))
                    {
                        live.Remove(t);
                        if (t.onComplete != null)
                        {
                            t.onComplete();
                        }
                    }
                }
                catch (Exception e)
                {
                    live.Remove(t);
                    EngineLoop.LogException(e);
                }
            }
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, p => target.localScale = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position, p => target.position = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, p =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * p;
                target.color = c;
            });
        }
    }
}
