// Stand-in for DOTween (DG.Tweening): tweens run on the engine stand-in's frame loop. Each frame
// (EngineHost.FrameUpdate) a live tween advances by Time.deltaTime, or Time.unscaledDeltaTime once
// SetUpdate(true) made it independent of the time scale, and sets its target's value on a straight
// line from the value it had when the tween started to the end value; at its duration it runs
// OnComplete once and is done. A tween whose target object was destroyed stops.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal Object target;
        internal float duration, elapsed;
        internal bool isIndependentUpdate, started, killed;
        internal TweenCallback onComplete;

        internal static void Add(Tween t)
        {
            if (!hooked) { EngineHost.FrameUpdate += UpdateAll; EngineHost.Resetting += running.Clear; hooked = true; }
            running.Add(t);
        }

        static void UpdateAll()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.killed) continue;
                if (t.target == null) { t.killed = true; continue; }   // Unity null: the target was destroyed
                t.elapsed += t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                try { t.Step(t.elapsed >= t.duration); }
                catch (System.Exception e) { t.killed = true; Debug.LogException(e); }
            }
            running.RemoveAll(t => t.killed);
        }

        /// <summary>Moves the target to the current point, or to the end and completes.</summary>
        void Step(bool end)
        {
            if (!started) { started = true; Start(); }
            Apply(end || duration <= 0f ? 1f : elapsed / duration, end);
            if (end) Complete();
        }

        void Complete()
        {
            killed = true;
            onComplete?.Invoke();
        }

        /// <summary>Kills the running tweens on a target (where they are, OnComplete not run); the count killed.</summary>
        internal static int KillOn(Object target)
        {
            int n = 0;
            foreach (Tween t in running.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }

        private protected abstract void Start();
        private protected abstract void Apply(float t, bool end);
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tweener on one value reached through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly System.Func<T> getter;
        readonly System.Action<T> setter;
        readonly T endValue;
        readonly System.Func<T, T, float, T> lerp;
        T startValue;

        internal ValueTweener(Object target, System.Func<T> getter, System.Action<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter;
            this.endValue = endValue; this.duration = duration; this.lerp = lerp;
            Add(this);
        }

        private protected override void Start() => startValue = getter();
        private protected override void Apply(float t, bool end) => setter(end ? endValue : lerp(startValue, endValue, t));
    }

    /// <summary>DOShakePosition: random offsets around the start position that shrink to nothing
    /// (fadeOut) and end back at the start.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform transform;
        readonly float strength;
        readonly bool snapping, fadeOut;
        readonly System.Random random = new System.Random(1);   // fixed seed: runs repeat
        Vector3 origin;

        internal ShakeTweener(Transform target, float duration, float strength, bool snapping, bool fadeOut)
        {
            this.target = transform = target; this.duration = duration;
            this.strength = strength; this.snapping = snapping; this.fadeOut = fadeOut;
            Add(this);
        }

        private protected override void Start() => origin = transform.position;

        private protected override void Apply(float t, bool end)
        {
            if (end) { transform.position = origin; return; }
            float s = strength * (fadeOut ? 1f - t : 1f), angle = (float)(random.NextDouble() * 2 * System.Math.PI);
            Vector3 p = new Vector3(origin.x + s * Mathf.Cos(angle), origin.y + s * Mathf.Sin(angle), origin.z);
            transform.position = snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z) : p;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

// Imported by the scripts, nothing used from it: one empty type so that it exists.
namespace DG.Tweening.Core { class Imported { } }
