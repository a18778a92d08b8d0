// Stand-in for Unity's yield instructions and async operations: what a coroutine may wait for on the
// stand-in's frame loop (see StandIn.Coroutines for how each one is resumed).
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal YieldInstruction() { }
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;          // what the coroutine waits for
        internal float m_WaitUntil;         // for WaitForSeconds(Realtime)
        internal bool m_Done;
        internal int m_LastFrame;

        internal Coroutine() { }

        internal void Stop()
        {
            m_Done = true;
            if (m_Owner != null) m_Owner.m_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    /// <summary>Waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    /// <summary>An operation that finishes on a later frame (scene loads; web requests derive from it).</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        float m_Progress;

        internal bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_Progress; } protected set { m_Progress = value; } }

        /// <summary>Marks the operation done (progress 1).</summary>
        protected void Finish()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            m_Progress = 1f;
        }

        internal void FinishInternal() { Finish(); }
    }
}
