// Replacement for DOTween (written for this project): the tween, its eases and the frame driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only four of DOTween's eases exist here.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBounce, OutBounce }

    public class Tweener
    {
        static readonly List<Tweener> active = new List<Tweener>();
        static bool hooked;

        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin, finish;
        readonly Action<float> apply;
        float delay, waited, elapsed;
        bool started;
        internal bool killed;
        Ease ease = Ease.OutQuad;

        Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply, Action finish)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            this.finish = finish;
        }

        // Moves get() to end over duration; lerp(start, end, easedT).
        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            var t = new Tweener(target, duration, () => start = get(), e => set(lerp(start, end, e)), () => set(end));
            if (!hooked)
            {
                hooked = true;
                // Tweens advance once a frame through Engine.onFrame, which runs after LateUpdate,
                // whereas DOTween's default update runs in Update.
                Engine.onFrame += Update;
            }
            active.Add(t);
            return t;
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }

        internal static int Kill(UnityEngine.Object target)
        {
            int n = 0;
            foreach (var t in active)
                if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }

        static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed) continue;
                if (t.target == null) { t.killed = true; continue; }
                t.Advance(Time.deltaTime);
            }
            active.RemoveAll(t => t.killed);
        }

        void Advance(float dt)
        {
            if (!started)
            {
                waited += dt;
                if (waited < delay) return;
                started = true;
                begin();
                dt = waited - delay;
            }
            elapsed += dt;
            if (elapsed >= duration - 1e-5f)
            {
                finish();
                killed = true;
            }
            else apply(Evaluate(ease, elapsed / duration));
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static float OutBounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1 / d) return k * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }
}
