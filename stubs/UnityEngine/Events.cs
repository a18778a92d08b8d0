// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent(s) with runtime listeners and
// the persistent calls that a scene's or prefab's Inspector sets (a method without arguments, or with
// one string argument, on an object; the host sets them through StandIn.PersistentCalls, as there are
// no scene files), which are kept, with their arguments, pointed at the copies, when the object is cloned.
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
        internal readonly List<object[]> m_Arguments = new List<object[]>();    // the persistent calls' arguments, by index (null: none)

        internal UnityEventBase() { }

        public void RemoveAllListeners() { m_Listeners.Clear(); }

        internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }

        /// <summary>Calls each listener in the order added (an exception goes to the caller, as in the engine).</summary>
        internal void Raise(Action<Delegate> call)
        {
            // the persistent calls first, then the runtime listeners (as the engine's call list)
            var calls = m_Persistent.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                var p = calls[i];
                if (p.Key == null) continue;
                try { p.Value.Invoke(p.Key, i < m_Arguments.Count ? m_Arguments[i] : null); }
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

    /// <summary>Host API: the calls an Inspector binds to an event (target's method without arguments or with a string one, public or not).</summary>
    public static class PersistentCalls
    {
        /// <summary>Binds target.method() (or target.method(argument)) to the event; false when the target has no such method.</summary>
        public static bool Add(UnityEventBase ev, Object target, string method, string argument = null)
        {
            var m = target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, argument == null ? System.Type.EmptyTypes : new[] { typeof(string) }, null);
            if (m == null) return false;
            while (ev.m_Arguments.Count < ev.m_Persistent.Count) ev.m_Arguments.Add(null);
            ev.m_Arguments.Add(argument == null ? null : new object[] { argument });
            ev.m_Persistent.Add(new System.Collections.Generic.KeyValuePair<Object, System.Reflection.MethodInfo>(target, m));
            return true;
        }
    }
}
