// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent(s) with runtime listeners and
// the persistent calls that a scene's or prefab's Inspector sets (a method without arguments on an
// object; the host sets them through StandIn.PersistentCalls, as there are no scene files), which are
// kept, pointed at the copies, when the object is cloned.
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
        internal readonly List<KeyValuePair<Object, System.Reflection.MethodInfo>> m_Persistent = new List<KeyValuePair<Object, System.Reflection.MethodInfo>>();

        internal UnityEventBase() { }

        public void RemoveAllListeners() { m_Listeners.Clear(); }

        internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }

        /// <summary>Calls each listener in the order added (an exception goes to the caller, as in the engine).</summary>
        internal void Raise(Action<Delegate> call)
        {
            // the persistent calls first, then the runtime listeners (as the engine's call list)
            foreach (var p in m_Persistent.ToArray())
            {
                if (p.Key == null) continue;
                try { p.Value.Invoke(p.Key, null); }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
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

namespace StandIn
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>Host API: the calls an Inspector binds to an event (target's method without arguments, public or not).</summary>
    public static class PersistentCalls
    {
        /// <summary>Binds target.method() to the event; false when the target has no such method.</summary>
        public static bool Add(UnityEventBase ev, Object target, string method)
        {
            var m = target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (m == null) return false;
            ev.m_Persistent.Add(new System.Collections.Generic.KeyValuePair<Object, System.Reflection.MethodInfo>(target, m));
            return true;
        }
    }
}
