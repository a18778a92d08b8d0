// Stand-in for FingerGestures (global namespace): fingers (the mouse's buttons, as its mouse input
// gives them: the left button is finger 0, the right button finger 1), the
// gesture recognizers that the program's objects carry (TapRecognizer, DragRecognizer,
// LongPressRecognizer, PinchRecognizer; the mouse wheel stands for a pinch, as FingerGestures' mouse
// input does) and the finger down/up detectors, each sending its event to its GameObject with
// SendMessage(EventMessageName, gesture) as the plug-in does. Input is the engine stand-in's Input.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
    /// <summary>One finger (here: a mouse button).</summary>
    public class Finger
    {
        internal Finger(int index) { Index = index; }

        public int Index { get; private set; }
        internal bool IsDown { get; set; }
        public Vector2 Position { get; internal set; }
        internal Vector2 StartPosition { get; set; }
        internal Vector2 PreviousPosition { get; set; }
        internal float StartTime { get; set; }
        internal bool WentDown;
        internal bool WentUp;
        internal int Frame = -1;
    }

    static readonly Finger[] s_Fingers = { new Finger(0), new Finger(1) };

    // The engine stand-in's Reset (between tests) lifts every finger.
    static FingerGestures()
    {
        StandIn.Engine.Resetting += () => { s_Fingers[0] = new Finger(0); s_Fingers[1] = new Finger(1); };
    }

    /// <summary>The fingers that are down now.</summary>
    public static FingerList Touches
    {
        get
        {
            UpdateFingers();
            var list = new List<Finger>();
            foreach (var f in s_Fingers) if (f.IsDown) list.Add(f);
            return new FingerList(list);
        }
    }

    /// <summary>The left button's finger, which the recognizers follow.</summary>
    internal static Finger Mouse { get { UpdateFingers(); return s_Fingers[0]; } }

    /// <summary>Every finger (the finger detectors report each).</summary>
    internal static Finger[] All { get { UpdateFingers(); return s_Fingers; } }

    /// <summary>Reads the input once a frame.</summary>
    internal static void UpdateFingers()
    {
        int frame = Time.frameCount;
        foreach (var f in s_Fingers)
        {
            if (f.Frame == frame) continue;
            f.Frame = frame;
            f.PreviousPosition = f.Position;
            f.Position = Input.mousePosition;
            bool down = Input.GetMouseButton(f.Index);
            f.WentDown = down && !f.IsDown;
            f.WentUp = !down && f.IsDown;
            if (f.WentDown)
            {
                f.StartPosition = f.Position;
                f.PreviousPosition = f.Position;
                f.StartTime = Time.time;
            }
            f.IsDown = down;
        }
    }
}

/// <summary>A list of fingers.</summary>
public class FingerList : IEnumerable<FingerGestures.Finger>
{
    readonly List<FingerGestures.Finger> m_List;

    internal FingerList() { m_List = new List<FingerGestures.Finger>(); }

    internal FingerList(List<FingerGestures.Finger> list) { m_List = list; }

    public int Count { get { return m_List.Count; } }

    public IEnumerator<FingerGestures.Finger> GetEnumerator() { return m_List.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_List.GetEnumerator(); }
}

/// <summary>What a recognizer reports: where, with which fingers, and what it was over.</summary>
public abstract class Gesture
{
    public Vector2 Position { get; internal set; }
    internal Vector2 StartPosition { get; set; }
    public FingerList Fingers { get; internal set; }
    internal GestureRecognizer Recognizer { get; set; }
}

public class TapGesture : Gesture
{
    /// <summary>Taps counted (2 for a double tap).</summary>
    internal int Taps { get; set; }
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class DragGesture : Gesture
{
    /// <summary>Where the drag is: Started, Updated (moved) or Ended (the finger lifted).</summary>
    public ContinuousGesturePhase Phase { get; internal set; }
    /// <summary>Movement since the last event of this drag, in pixels.</summary>
    public Vector2 DeltaMove { get; internal set; }
}

public class LongPressGesture : Gesture { }

public class PinchGesture : Gesture
{
    internal ContinuousGesturePhase Phase { get; set; }
    /// <summary>Change of the gap between the two fingers since the last event (here: the wheel's turn).</summary>
    public float Delta { get; internal set; }
}

public abstract class FingerEvent
{
    public FingerGestures.Finger Finger { get; internal set; }
    public Vector2 Position { get; internal set; }
}

public class FingerDownEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent
{
    internal float TimeHeldDown { get; set; }
}

/// <summary>Base of the recognizers and detectors: sends its events to its GameObject (or EventMessageTarget).</summary>
public abstract class GestureRecognizer : MonoBehaviour
{
    /// <summary>The message sent (empty: the recognizer's default, e.g. "OnTap"), set in the scene's inspector.</summary>
    public string EventMessageName;
    internal GameObject EventMessageTarget;

    internal abstract string DefaultEventMessageName { get; }

    internal void Raise(object gesture)
    {
        var target = EventMessageTarget != null ? EventMessageTarget : gameObject;
        string name = string.IsNullOrEmpty(EventMessageName) ? DefaultEventMessageName : EventMessageName;
        target.SendMessage(name, gesture, SendMessageOptions.DontRequireReceiver);
    }

    internal static FingerList One(FingerGestures.Finger f) { return new FingerList(new List<FingerGestures.Finger> { f }); }
}

/// <summary>Recognizes taps: press and release without moving, RequiredTaps times within MaxDelayBetweenTaps.</summary>
public class TapRecognizer : GestureRecognizer
{
    /// <summary>Taps that make the gesture (2: a double tap, sending "OnDoubleTap").</summary>
    public int RequiredTaps = 1;
    /// <summary>Longest pause between two taps of a multi-tap, in seconds.</summary>
    public float MaxDelayBetweenTaps = 0.25f;
    /// <summary>Longest press that still is a tap, in seconds.</summary>
    internal float MaxDuration = 0.5f;
    /// <summary>How far a finger may move and still tap, in pixels.</summary>
    internal float MoveTolerance = 5f;

    int m_Taps;
    float m_LastTapTime;

    internal override string DefaultEventMessageName { get { return RequiredTaps == 2 ? "OnDoubleTap" : "OnTap"; } }

    void Update()
    {
        var f = FingerGestures.Mouse;
        if (m_Taps > 0 && Time.time - m_LastTapTime > MaxDelayBetweenTaps && !f.IsDown) m_Taps = 0;
        if (!f.WentUp) return;
        bool still = (f.Position - f.StartPosition).magnitude <= MoveTolerance;
        bool quick = Time.time - f.StartTime <= MaxDuration;
        if (!still || !quick) { m_Taps = 0; return; }
        m_Taps++;
        m_LastTapTime = Time.time;
        if (m_Taps < Mathf.Max(1, RequiredTaps)) return;
        Raise(new TapGesture { Position = f.Position, StartPosition = f.StartPosition, Fingers = One(f), Recognizer = this, Taps = m_Taps });
        m_Taps = 0;
    }
}

/// <summary>Recognizes drags: a finger moving farther than MoveTolerance while down (Started, Updated, Ended).</summary>
public class DragRecognizer : GestureRecognizer
{
    internal float MoveTolerance = 5f;

    bool m_Dragging;
    Vector2 m_Last;

    internal override string DefaultEventMessageName { get { return "OnDrag"; } }

    void Update()
    {
        var f = FingerGestures.Mouse;
        if (!m_Dragging)
        {
            if (f.IsDown && !f.WentDown && (f.Position - f.StartPosition).magnitude > MoveTolerance)
            {
                m_Dragging = true;
                m_Last = f.StartPosition;
                Send(f, ContinuousGesturePhase.Started);
            }
            return;
        }
        if (f.IsDown)
        {
            if (f.Position != m_Last) Send(f, ContinuousGesturePhase.Updated);
        }
        else
        {
            m_Dragging = false;
            Send(f, ContinuousGesturePhase.Ended);
        }
    }

    void OnDisable() { m_Dragging = false; }

    void Send(FingerGestures.Finger f, ContinuousGesturePhase phase)
    {
        var g = new DragGesture { Position = f.Position, StartPosition = f.StartPosition, Fingers = One(f), Recognizer = this, Phase = phase, DeltaMove = f.Position - m_Last };
        m_Last = f.Position;
        Raise(g);
    }
}

/// <summary>Recognizes a finger held down without moving for Duration seconds.</summary>
public class LongPressRecognizer : GestureRecognizer
{
    internal float Duration = 1f;
    internal float MoveTolerance = 5f;

    bool m_Sent;

    internal override string DefaultEventMessageName { get { return "OnLongPress"; } }

    void Update()
    {
        var f = FingerGestures.Mouse;
        if (!f.IsDown || f.WentDown) { m_Sent = false; return; }
        if (m_Sent) return;
        if ((f.Position - f.StartPosition).magnitude > MoveTolerance) { m_Sent = true; return; }
        if (Time.time - f.StartTime >= Duration)
        {
            m_Sent = true;
            Raise(new LongPressGesture { Position = f.Position, StartPosition = f.StartPosition, Fingers = One(f), Recognizer = this });
        }
    }
}

/// <summary>Recognizes pinches; with a mouse the wheel stands for the fingers' gap changing.</summary>
public class PinchRecognizer : GestureRecognizer
{
    /// <summary>Pixels of gap per unit of the "Mouse ScrollWheel" axis.</summary>
    internal float WheelScale = 100f;

    internal override string DefaultEventMessageName { get { return "OnPinch"; } }

    void Update()
    {
        float wheel = Input.GetAxis("Mouse ScrollWheel");
        if (wheel == 0f) return;
        var f = FingerGestures.Mouse;
        Raise(new PinchGesture { Position = f.Position, StartPosition = f.Position, Fingers = new FingerList(), Recognizer = this, Phase = ContinuousGesturePhase.Updated, Delta = wheel * WheelScale });
    }
}

/// <summary>Sends a FingerDownEvent when a finger goes down.</summary>
public class FingerDownDetector : GestureRecognizer
{
    internal override string DefaultEventMessageName { get { return "OnFingerDown"; } }

    void Update()
    {
        foreach (var f in FingerGestures.All)
            if (f.WentDown) Raise(new FingerDownEvent { Finger = f, Position = f.Position });
    }
}

/// <summary>Sends a FingerUpEvent when a finger goes up.</summary>
public class FingerUpDetector : GestureRecognizer
{
    internal override string DefaultEventMessageName { get { return "OnFingerUp"; } }

    void Update()
    {
        foreach (var f in FingerGestures.All)
            if (f.WentUp) Raise(new FingerUpEvent { Finger = f, Position = f.Position, TimeHeldDown = Time.time - f.StartTime });
    }
}
