using System;
using UnityEngine;

/// <summary>
/// A person at the screen and the keyboard, as the start's commands act (ProgramStart.Person): clicks,
/// presses and drags at screen points, found by looking where an object shows (a UI object, or a
/// world object through the camera that shows it); keys, chords and keys held for frames.
/// </summary>
public static class Person
{
    /// <summary>Where the object shows on the screen; fails the step when no camera shows it.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        Vector2 p;
        string cam;
        if (!ProgramStart.Person.ScreenPoint(go, out p, out cam)) throw new InvalidOperationException(go.name + " is not on the screen");
        return p;
    }

    /// <summary>A left (button 0) or right (1) click where the object shows.</summary>
    public static void Click(GameObject go, int button = 0) { ProgramStart.Person.Click(ScreenPoint(go), button); }

    public static void Click(Vector2 point, int button = 0, int times = 1) { ProgramStart.Person.Click(point, button, times); }

    public static void Drag(Vector2 from, Vector2 to, int steps = 10) { ProgramStart.Person.Drag(from, to, steps); }

    public static void Scroll(Vector2 point, float notches) { ProgramStart.Person.Scroll(point, notches); }

    /// <summary>Keys pressed together (Ctrl+Z: KeyCode.LeftControl, KeyCode.Z).</summary>
    public static void Chord(params KeyCode[] keys) { ProgramStart.Person.Chord(keys); }

    public static void Hold(KeyCode key, int frames) { ProgramStart.Person.Hold(key, frames); }

    /// <summary>Pulls (false) or plugs (true) the network cable.</summary>
    public static void Cable(bool plugged) { ProgramStart.Person.Cable(plugged); }
}
