// Stand-in for DOTween (Demigiant, namespace DG.Tweening): tweens that move a value from where it is
// to an end value over a duration, with an ease, run on the engine stand-in's frame loop (they advance
// by Time.deltaTime each frame, end exactly on their end value, then call OnComplete). Only what the
// program calls: DOTween.Init, Tween/Tweener, SetEase, OnComplete, OnUpdate, ElapsedPercentage.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>How much DOTween logs.</summary>
    public enum LogBehaviour { Default, ErrorsOnly }

    /// <summary>DOTween's global settings and the list of running tweens.</summary>
    public static class DOTween
    {
        /// <summary>Whether a tween whose target was destroyed is dropped quietly (true) or reported.</summary>
        internal static bool useSafeMode = true;
        internal static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        internal static bool defaultRecyclable;
        /// <summary>The ease a tween has until SetEase changes it (DOTween's default is OutQuad).</summary>
        internal static Ease defaultEaseType = Ease.Unset;

        static bool s_initialized;
        static bool s_hooked;
        static readonly List<Tween> s_running = new List<Tween>();
        static readonly List<Tween> s_added = new List<Tween>();
        static bool s_updating;

        /// <summary>Sets the global options (null keeps the current one) and starts DOTween.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            s_initialized = true;
            Hook();
        }

        static void Hook()
        {
            if (s_hooked) return;
            s_hooked = true;
            StandIn.Engine.FrameStarted += Update;
            StandIn.Engine.Resetting += KillAllOnReset;
        }

        // The engine stand-in is being torn down (between tests): running tweens are dropped.
        static void KillAllOnReset()
        {
            foreach (var t in s_running) t.m_Active = false;
            foreach (var t in s_added) t.m_Active = false;
            s_running.Clear();
            s_added.Clear();
        }

        internal static void Add(Tween t)
        {
            if (!s_initialized) Init();
            if (s_updating) s_added.Add(t); else s_running.Add(t);
        }

        /// <summary>Advances every running tween by this frame's Time.deltaTime.</summary>
        static void Update()
        {
            float dt = UnityEngine.Time.deltaTime;
            s_updating = true;
            try
            {
                for (int i = 0; i < s_running.Count; i++)
                {
                    var t = s_running[i];
                    if (!t.m_Active) continue;
                    t.Advance(dt);
                }
            }
            finally
            {
                s_updating = false;
                s_running.RemoveAll(t => !t.m_Active);
                s_running.AddRange(s_added);
                s_added.Clear();
            }
        }

        internal static void Report(string message, Exception e)
        {
            UnityEngine.Debug.LogError("DOTween: " + message + (e == null ? "" : ": " + e));
        }

        internal static void Warn(string message)
        {
            if (logBehaviour != LogBehaviour.ErrorsOnly) UnityEngine.Debug.LogWarning("DOTween: " + message);
        }
    }

    /// <summary>A running animation of one value.</summary>
    public abstract class Tween
    {
        internal bool m_Active = true;
        internal bool m_Started;
        internal bool m_Completed;
        internal float m_Duration;
        internal float m_Elapsed;
        internal Ease m_Ease;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnUpdate;
        internal object m_Target;

        internal Tween(object target, float duration)
        {
            m_Target = target;
            m_Duration = duration < 0 ? 0 : duration;
            m_Ease = DOTween.defaultEaseType;
            DOTween.Add(this);
        }

        /// <summary>Reads the start value (done when the tween starts, on its first frame).</summary>
        internal abstract void Begin();

        /// <summary>Sets the animated value for an eased fraction between start (0) and end (1).</summary>
        internal abstract void Apply(float eased, bool atEnd);

        bool TargetGone()
        {
            var uo = m_Target as UnityEngine.Object;
            return !ReferenceEquals(uo, null) && uo == null;
        }

        internal void Advance(float dt)
        {
            if (TargetGone())
            {
                // The target was destroyed: the tween is dropped (safe mode), or reported.
                m_Active = false;
                if (!DOTween.useSafeMode) DOTween.Report("target of a tween was destroyed", null);
                else DOTween.Warn("a tween's target was destroyed: the tween was killed");
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Begin();
            }
            m_Elapsed += dt;
            bool done = m_Elapsed >= m_Duration;
            if (done) m_Elapsed = m_Duration;
            float fraction = m_Duration <= 0 ? 1f : m_Elapsed / m_Duration;
            Apply(done ? 1f : EaseCurve.Evaluate(m_Ease, fraction), done);
            Invoke(m_OnUpdate, "OnUpdate");
            if (done)
            {
                m_Completed = true;
                m_Active = false;
                Invoke(m_OnComplete, "OnComplete");
            }
        }

        static void Invoke(TweenCallback cb, string what)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { DOTween.Report("an error inside a tween's " + what + " callback", e); }
        }
    }

    /// <summary>A tween that animates a value of a target (what the DO... shortcuts return).</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration) { }
    }

    /// <summary>A tweener over a value read and written through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> m_Get;
        readonly Action<T> m_Set;
        readonly Func<T, T, float, T> m_Lerp;
        readonly T m_End;
        T m_Start;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            m_Get = getter;
            m_Set = setter;
            m_End = end;
            m_Lerp = lerp;
        }

        internal override void Begin() { m_Start = m_Get(); }

        internal override void Apply(float eased, bool atEnd)
        {
            m_Set(atEnd ? m_End : m_Lerp(m_Start, m_End, eased));
        }
    }

    /// <summary>Settings chained onto a tween.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the ease of the tween.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.m_Ease = ease;
            return t;
        }

        /// <summary>Sets the callback called once the tween has reached its end value.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnComplete = action;
            return t;
        }

        /// <summary>Sets the callback called each frame after the tween has set its value.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.m_OnUpdate = action;
            return t;
        }
    }

    /// <summary>Queries on a tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>The elapsed part of the tween, 0 to 1 (it has no loops, so includeLoops changes nothing).</summary>
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (t.m_Duration <= 0) return t.m_Started ? 1f : 0f;
            return t.m_Elapsed / t.m_Duration;
        }
    }
}
