// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent(s) with runtime listeners
// (no persistent, editor-set listeners: there are no scenes).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();

        internal UnityEventBase() { }

        public void RemoveAllListeners() { m_Listeners.Clear(); }

        internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }

        /// <summary>Calls each listener in the order added (an exception goes to the caller, as in the engine).</summary>
        internal void Raise(Action<Delegate> call)
        {
            foreach (var d in m_Listeners.ToArray()) call(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { Raise(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { Raise(d => ((UnityAction<T0>)d)(arg0)); }
    }
}
