// Stand-in for Unity's Addressables resource manager handle (com.unity.addressables /
// ResourceManager): AsyncOperationHandle<T>, the result of an asynchronous load. Completed handlers
// added after the operation is done are called on the next frame, as the resource manager defers them.
using System;
using System.Collections.Generic;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal enum AsyncOperationStatus { None, Succeeded }

    /// <summary>The operation behind handles: done once, then calls its completion handlers.</summary>
    internal sealed class HandleOperation<T>
    {
        internal bool IsDone;
        internal T Result;
        internal AsyncOperationStatus Status;
        internal readonly List<Action<AsyncOperationHandle<T>>> Completed = new List<Action<AsyncOperationHandle<T>>>();

        internal void Finish(T result, AsyncOperationStatus status)
        {
            if (IsDone) return;
            Result = result;
            Status = status;
            IsDone = true;
            var handlers = Completed.ToArray();
            Completed.Clear();
            var handle = new AsyncOperationHandle<T>(this);
            foreach (var h in handlers)
            {
                try { h(handle); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        private readonly HandleOperation<TObject> m_Op;

        internal AsyncOperationHandle(HandleOperation<TObject> op) { m_Op = op; }

        public TObject Result { get { return m_Op == null ? default(TObject) : m_Op.Result; } }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (m_Op == null || value == null) return;
                if (m_Op.IsDone)
                {
                    var op = m_Op;
                    var handler = value;
                    StandIn.Engine.Post(() => handler(new AsyncOperationHandle<TObject>(op)));
                }
                else m_Op.Completed.Add(value);
            }
            remove
            {
                if (m_Op != null) m_Op.Completed.Remove(value);
            }
        }
    }
}
