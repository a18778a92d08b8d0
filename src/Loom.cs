using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work off the main thread (RunAsync) and hands results back to the main thread
/// (QueueOnMainThread), where Unity's API may be used. Queued actions run in Update, on the
/// engine's frame loop, in the order they were queued. The dispatcher object is made on first use
/// and kept across scenes.
/// </summary>
public class Loom : MonoBehaviour
{
    /// <summary>Upper bound on worker threads running at once; further work waits its turn.</summary>
    public static int maxThreads = 8;

    static int numThreads;
    static Loom _current;
    static bool initialized;
    static readonly object initLock = new object();
    static Thread mainThread;

    readonly List<Action> _actions = new List<Action>();
    readonly List<Action> _currentActions = new List<Action>();

    public static Loom Current
    {
        get
        {
            Initialize();
            return _current;
        }
    }

    /// <summary>
    /// Creates the dispatcher object. Must first run on the main thread (QueueOnMainThread from a
    /// worker before that has nowhere to go, so the first call from game code makes it).
    /// </summary>
    static void Initialize()
    {
        if (initialized)
        {
            return;
        }
        lock (initLock)
        {
            if (initialized)
            {
                return;
            }
            if (mainThread != null && Thread.CurrentThread != mainThread)
            {
                return;
            }
            mainThread = Thread.CurrentThread;
            GameObject g = new GameObject("Loom");
            DontDestroyOnLoad(g);
            _current = g.AddComponent<Loom>();
            initialized = true;
        }
    }

    void Awake()
    {
        if (_current == null)
        {
            _current = this;
            initialized = true;
            mainThread = Thread.CurrentThread;
        }
    }

    void OnDestroy()
    {
        if (_current == this)
        {
            _current = null;
            initialized = false;
        }
    }

    /// <summary>Queues action to run on the main thread during the next frame's Update.</summary>
    public static void QueueOnMainThread(Action action)
    {
        if (action == null)
        {
            return;
        }
        Loom loom = Current;
        if (loom == null)
        {
            return;
        }
        lock (loom._actions)
        {
            loom._actions.Add(action);
        }
    }

    /// <summary>
    /// Runs action on a pool thread. Initialises the dispatcher first, so a later
    /// QueueOnMainThread from the worker finds it.
    /// </summary>
    public static void RunAsync(Action action)
    {
        Initialize();
        if (action == null)
        {
            return;
        }
        while (numThreads >= maxThreads)
        {
            Thread.Sleep(1);
        }
        Interlocked.Increment(ref numThreads);
        ThreadPool.QueueUserWorkItem(RunAction, action);
    }

    static void RunAction(object action)
    {
        try
        {
            ((Action)action)();
        }
        catch (Exception ex)
        {
            Debug.LogError("Loom.RunAsync: " + ex);
        }
        finally
        {
            Interlocked.Decrement(ref numThreads);
        }
    }

    void Update()
    {
        lock (_actions)
        {
            _currentActions.Clear();
            _currentActions.AddRange(_actions);
            _actions.Clear();
        }
        foreach (Action a in _currentActions)
        {
            a();
        }
        _currentActions.Clear();
    }
}
