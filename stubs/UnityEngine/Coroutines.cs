// Stand-in for the Unity engine (UnityEngine): coroutines and their yield instructions.
// Written from the scripts' calls; coroutines are resumed by the frame loop in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Waits on unscaled time; may be reused, as in Unity.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtime + waitTime;
                if (Time.realtime + 1e-6 < until) return true;
                until = -1;
                return false;
            }
        }
        public override void Reset() => until = -1;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>A running routine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();   // routines that yielded this one
        internal bool done;
        object waitFor;        // the last yielded value
        int yieldFrame;        // frame it was yielded in
        double waitUntil;      // for WaitForSeconds (game time)

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; root = routine; stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame => waitFor is WaitForEndOfFrame;

        internal bool Ready
        {
            get
            {
                switch (waitFor)
                {
                    case WaitForEndOfFrame _: return true;    // only asked in the end-of-frame pass
                    case WaitForSeconds _: return Time.frameCount > yieldFrame && Time.gameTime + 1e-6 >= waitUntil;
                    case CustomYieldInstruction c: return Time.frameCount > yieldFrame && !c.keepWaiting;
                    case Coroutine c: return c.done;
                    case AsyncOperation op: return op.isDone;
                    default: return Time.frameCount > yieldFrame;
                }
            }
        }

        internal void Stop() { done = true; stack.Clear(); }

        /// <summary>Runs until the next yield that waits; exceptions are logged and end the routine.</summary>
        internal void Resume()
        {
            while (!done)
            {
                if (owner.destroyed) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;                       // stopped from inside
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;                           // the outer routine goes on at once
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is Coroutine c && c.done) continue;
                if (y is CustomYieldInstruction cy && !cy.keepWaiting) continue;   // run like a nested enumerator: asked at once
                waitFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.gameTime + w.seconds;
                if (y is Coroutine inner) inner.waiters.Add(this);
                return;
            }
        }

        /// <summary>Ends normally: a routine waiting on this one goes on in the same frame, as in Unity.</summary>
        void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters.ToArray()) if (!w.done && ReferenceEquals(w.waitFor, this)) w.Resume();
            waiters.Clear();
        }
    }
}
