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

    /// <summary>
    /// A spot of the plan object (its collider) where nothing else lies over it and no UI covers it,
    /// as a person picks an empty part of a room's floor to click.
    /// </summary>
    public static Vector2 OpenSpotOn(GameObject planObject)
    {
        var b = planObject.GetComponent<Collider>().bounds;
        var cam = GlobalObject.camera2D;
        for (int i = 1; i < 8; i++)
            for (int j = 1; j < 8; j++)
            {
                Vector2 s = cam.WorldToScreenPoint(new Vector3(Mathf.Lerp(b.min.x, b.max.x, i / 8f), Mathf.Lerp(b.min.y, b.max.y, j / 8f), b.center.z));
                if (StandIn.UIMouse.ObjectAt(s) != null) continue;
                var hits = Physics.RaycastAll(cam.ScreenPointToRay(s), 100000f);
                System.Array.Sort(hits, (x, y) => x.distance.CompareTo(y.distance));
                if (hits.Length > 0 && hits[0].collider.gameObject == planObject) return s;
            }
        throw new InvalidOperationException("no open spot on " + planObject.name);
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
