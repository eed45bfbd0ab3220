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

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();   // routines that yielded this one
        internal bool done;
        object waitFor;        // the last yielded value
        int yieldFrame;        // frame it was yielded in
        double waitUntil;      // for WaitForSeconds (game time) and WaitForSecondsRealtime (real time)

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; stack.Push(routine);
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
                    case WaitForSecondsRealtime _: return Time.frameCount > yieldFrame && Time.realtime + 1e-6 >= waitUntil;
                    case Coroutine c: return c.done;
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
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is Coroutine c && c.done) continue;
                waitFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.gameTime + w.seconds;
                if (y is WaitForSecondsRealtime r) waitUntil = Time.realtime + r.seconds;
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
