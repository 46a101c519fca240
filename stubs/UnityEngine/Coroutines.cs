// Stand-in for the Unity engine (UnityEngine): coroutines and what they can wait for (null = next frame,
// WaitForSeconds in scaled time, WaitForEndOfFrame, another Coroutine, a nested IEnumerator, WWW, AsyncOperation).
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
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        double until;
        int frame;
        bool yieldedAtEnd;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        internal bool Ready()
        {
            if (done) return false;
            if (waitFor is WaitForEndOfFrame) return Engine.atEndOfFrame && !(yieldedAtEnd && frame == Time.frameCount);
            if (Engine.atEndOfFrame || Time.frameCount <= frame) return false;
            if (waitFor is WaitForSeconds) return Time.timeValue >= until - 1e-6;
            if (waitFor is Coroutine c) return c.done;
            if (waitFor is CustomYieldInstruction y) return !y.keepWaiting;
            if (waitFor is AsyncOperation op) return op.isDone;
            return true;
        }

        // Runs the routine up to its next yield (or its end).
        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitFor = y;
                frame = Time.frameCount;
                yieldedAtEnd = Engine.atEndOfFrame;
                if (y is WaitForSeconds w) until = Time.timeValue + w.seconds;
                return;
            }
        }
    }
}
