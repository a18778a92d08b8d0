// Stand-in for UniRx (Reactive Extensions for Unity): what the program uses of it, a component's
// LateUpdateAsObservable (a stream that fires once a frame on the engine stand-in's LateUpdate, through
// a hidden trigger component on the same GameObject) and Subscribe with an OnNext action.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>The "no value" value that a frame stream sends.</summary>
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        internal static readonly Unit Default = new Unit();
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
    }

    public static class ObservableExtensions
    {
        /// <summary>Subscribes onNext; errors are logged (UniRx rethrows them on the main thread).</summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        sealed class ActionObserver<T> : IObserver<T>
        {
            readonly Action<T> m_OnNext;
            bool m_Stopped;
            public ActionObserver(Action<T> onNext) { m_OnNext = onNext; }
            public void OnNext(T value) { if (!m_Stopped) m_OnNext(value); }
            public void OnError(Exception error) { m_Stopped = true; Debug.LogException(error); }
            public void OnCompleted() { m_Stopped = true; }
        }
    }

    /// <summary>A list of observers, each removed when its subscription is disposed.</summary>
    internal sealed class ObserverList<T> : IObservable<T>
    {
        readonly List<IObserver<T>> m_Observers = new List<IObserver<T>>();
        bool m_Completed;

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (m_Completed) { observer.OnCompleted(); return new Subscription(null, null); }
            m_Observers.Add(observer);
            return new Subscription(this, observer);
        }

        public void OnNext(T value)
        {
            foreach (var o in m_Observers.ToArray())
            {
                try { o.OnNext(value); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public void OnCompleted()
        {
            m_Completed = true;
            foreach (var o in m_Observers.ToArray()) o.OnCompleted();
            m_Observers.Clear();
        }

        sealed class Subscription : IDisposable
        {
            ObserverList<T> m_List;
            IObserver<T> m_Observer;
            public Subscription(ObserverList<T> list, IObserver<T> observer) { m_List = list; m_Observer = observer; }
            public void Dispose()
            {
                if (m_List != null) m_List.m_Observers.Remove(m_Observer);
                m_List = null;
                m_Observer = null;
            }
        }
    }
}

namespace UniRx.Triggers
{
    /// <summary>Hidden component that sends a Unit on each LateUpdate of its GameObject and completes when it is destroyed.</summary>
    internal class ObservableLateUpdateTrigger : MonoBehaviour
    {
        readonly ObserverList<Unit> m_LateUpdate = new ObserverList<Unit>();

        void LateUpdate()
        {
            m_LateUpdate.OnNext(Unit.Default);
        }

        void OnDestroy()
        {
            m_LateUpdate.OnCompleted();
        }

        internal IObservable<Unit> LateUpdateAsObservable() { return m_LateUpdate; }
    }

    public static class ObservableTriggerExtensions
    {
        /// <summary>A stream that fires once a frame, on the LateUpdate of the component's GameObject.</summary>
        public static IObservable<Unit> LateUpdateAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return new ObserverList<Unit>();
            var trigger = component.GetComponent<ObservableLateUpdateTrigger>();
            if (trigger == null) trigger = component.gameObject.AddComponent<ObservableLateUpdateTrigger>();
            return trigger.LateUpdateAsObservable();
        }
    }
}
