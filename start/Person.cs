// What a person does at the screen and the keyboard, for the start's commands and for the tests: the
// mouse pressed, moved and released at screen points (StandIn.UIMouse: the UI under the point gets
// its pointer events; InputState: Input, FingerGestures and NGUI's UICamera read the mouse), clicks
// and wheel turns at points, keys pressed, released, chorded and held for frames, the network cable,
// and where an object shows on the screen (a UI object, or a world object through the camera that
// shows it), so that a person finds things by looking. Frames run between the steps of a gesture, as
// the mouse and keys take time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using StandIn;
using UnityEngine;

namespace ProgramStart
{
    public static class Person
    {
        /// <summary>Runs n frames (letting the service's answers arrive).</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.HasQuit; i++)
            {
                Engine.Step(1);
                if (WebHosts.InFlight > 0) WebHosts.WaitForResponses(2000);
            }
        }

        public static void Move(Vector2 point) { UIMouse.Move(point); }

        /// <summary>Button 0 left, 1 right, 2 middle goes down at the point (on: the UI object seen there, pressed).</summary>
        public static void Press(Vector2 point, int button = 0, GameObject on = null) { UIMouse.Press(point, button, on); }

        public static void Release(int button = 0) { UIMouse.Release(button); }

        /// <summary>A click at the point: press, a frame, release, a frame (times: 2 for a double click).</summary>
        public static void Click(Vector2 point, int button = 0, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Press(point, button);
                Frames(1);
                Release(button);
                Frames(1);
            }
        }

        /// <summary>Presses at from, moves to to in steps (a frame each), releases there.</summary>
        public static void Drag(Vector2 from, Vector2 to, int steps = 10, int button = 0)
        {
            Press(from, button);
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                Move(Vector2.Lerp(from, to, i / (float)steps));
                Frames(1);
            }
            Release(button);
            Frames(1);
        }

        /// <summary>The wheel turns by notches (up &gt; 0) at the point, for a frame.</summary>
        public static void Scroll(Vector2 point, float notches)
        {
            UIMouse.Scroll(point, notches);
            Frames(1);
        }

        public static void KeyDown(KeyCode key) { InputState.PressKey(key); }

        public static void KeyUp(KeyCode key) { InputState.ReleaseKey(key); }

        /// <summary>Keys pressed together (Ctrl+Z: Control then Z), held for frames, released in reverse.</summary>
        public static void Chord(int frames, params KeyCode[] keys)
        {
            foreach (var k in keys) { InputState.PressKey(k); Frames(1); }
            Frames(Math.Max(0, frames - 1));
            for (int i = keys.Length - 1; i >= 0; i--) InputState.ReleaseKey(keys[i]);
            Frames(1);
        }

        public static void Chord(params KeyCode[] keys) { Chord(1, keys); }

        /// <summary>A key held for n frames.</summary>
        public static void Hold(KeyCode key, int frames) { Chord(frames, key); }

        /// <summary>
        /// A key by its name: Unity's KeyCode names ("Z", "Delete", "UpArrow"), digits (Alpha0..9),
        /// and Ctrl, Enter, Del, Up, Down, Left, Right (the engine stand-in knows the keys the program reads).
        /// </summary>
        public static bool ParseKey(string name, out KeyCode key)
        {
            switch (name.ToLowerInvariant())
            {
                case "ctrl": case "control": key = KeyCode.LeftControl; return true;
                case "enter": key = KeyCode.Return; return true;
                case "del": key = KeyCode.Delete; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
            return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }

        // ------------------------------------------------------------------ the network cable

        [DllImport("libwin32standin.so", EntryPoint = "StandInSetCable")]
        static extern void SetNativeCable(int plugged);

        /// <summary>
        /// Pulls (false) or plugs (true) the machine's network cable: the engine's reachability and
        /// the Windows stand-in's connected state (InternetGetConnectedState) both follow it.
        /// </summary>
        public static void Cable(bool plugged)
        {
            NetworkState.Reachability = plugged ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            SetNativeCable(plugged ? 1 : 0);
        }

        // ------------------------------------------------------------------ looking at the screen

        /// <summary>
        /// Where the object shows on the screen: a UI object at the centre of its rectangle; a world
        /// object (its collider's centre, else its position) through each enabled camera drawing to
        /// the screen in whose view it is (cameraName tells which). False when no camera shows it.
        /// </summary>
        public static bool ScreenPoint(GameObject go, out Vector2 point, out string cameraName)
        {
            point = Vector2.zero;
            cameraName = null;
            if (go.transform is RectTransform && go.GetComponentInParent<Canvas>() != null)
            {
                point = UIPointer.ScreenPointOf(go);
                cameraName = "UI";
                return true;
            }
            Vector3 world = go.transform.position;
            var collider = go.GetComponent<Collider>();
            if (collider != null) world = collider.bounds.center;
            foreach (var cam in ScreenCameras())
            {
                Vector3 s = cam.WorldToScreenPoint(world);
                if (s.z < cam.nearClipPlane || s.x < 0f || s.y < 0f || s.x > Screen.width || s.y > Screen.height) continue;
                point = s;
                cameraName = cam.name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The enabled cameras of active objects that draw to the screen (no target texture); the design
        /// scene's view shown now (the 2D plan or the 3D house) first.
        /// </summary>
        public static List<Camera> ScreenCameras()
        {
            var list = new List<Camera>();
            foreach (var root in Engine.RootObjects())
                foreach (var cam in root.GetComponentsInChildren<Camera>())
                    if (cam.enabled && cam.targetTexture == null) list.Add(cam);
            var shown = ShareMethods.is3D ? GlobalObject.camera3D : GlobalObject.camera2D;
            if (shown != null && list.Remove(shown)) list.Insert(0, shown);
            return list;
        }

        /// <summary>Parses "x y" screen numbers at words[start], words[start+1].</summary>
        public static bool ParsePoint(string[] words, int start, out Vector2 point)
        {
            point = Vector2.zero;
            float x, y;
            if (words.Length < start + 2
                || !float.TryParse(words[start], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(words[start + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return false;
            point = new Vector2(x, y);
            return true;
        }
    }
}
