// Host API of the UI stand-in (namespace StandIn, not part of Unity): the input module's part for a
// mouse at screen points. What the pointer is over is what a graphic raycaster finds there: the
// topmost active raycast target whose rectangle (and its masks') holds the point (root canvases, and canvases in them that
// override the sorting, by sorting order; later siblings drawn over earlier ones, CanvasGroups that block
// no raycasts let it through, graphics faded out to nothing are passed over); it becomes
// UIPointer.Over, which EventSystem.RaycastAll / IsPointerOverGameObject read. A press, the moves
// while held and the release send the pointer events that Unity's StandaloneInputModule sends to it
// (down, potential drag, begin drag past the drag threshold, drag, up, click on the same object,
// drop, end drag). The mouse's own state (position, buttons) goes to StandIn.InputState.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class UIMouse
    {
        /// <summary>Pixels the pointer moves before a press becomes a drag (EventSystem's default).</summary>
        const float DragThreshold = 10f;

        static PointerEventData s_Press;
        static GameObject s_PressTarget;
        static bool s_Named;

        static UIMouse() { Engine.Resetting += () => { s_Press = null; s_PressTarget = null; s_Named = false; }; }

        /// <summary>The UI object at the screen point (the topmost raycast target), or null.</summary>
        public static GameObject ObjectAt(Vector2 point)
        {
            GameObject best = null;
            int bestOrder = int.MinValue;
            foreach (var canvas in SortedCanvases())
            {
                int order = canvas.sortingOrder;
                if (best != null && order < bestOrder) continue;
                bool blocks = true;
                for (var p = canvas.transform.parent; p != null; p = p.parent)
                    foreach (var g in p.GetComponents<CanvasGroup>()) if (g.enabled && !g.blocksRaycasts) blocks = false;
                var hit = TopmostIn(canvas.transform, point, blocks, true);
                if (hit != null) { best = hit; bestOrder = order; }
            }
            return best;
        }

        /// <summary>The root canvases and the canvases in them that override the sorting, by sorting order.</summary>
        static List<Canvas> SortedCanvases()
        {
            var list = new List<Canvas>();
            foreach (var go in Engine.RootObjects())
            {
                var g = go.GetComponent<Canvas>();
                if (g == null || !go.activeInHierarchy || !g.enabled) continue;
                list.Add(g);
                foreach (var nested in go.GetComponentsInChildren<Canvas>()) if (nested != g && nested.overrideSorting && nested.enabled) list.Add(nested);
            }
            // a later canvas of the same order is drawn over an earlier one (a stable sort)
            list = new List<Canvas>(System.Linq.Enumerable.OrderBy(list, c => c.sortingOrder));
            return list;
        }

        /// <summary>The last (drawn on top) raycast target under t holding the point (a canvas in it sorted on its own left out).</summary>
        static GameObject TopmostIn(Transform t, Vector2 point, bool blocks, bool canvas = false)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            var own = t.GetComponent<Canvas>();
            if (!canvas && own != null && own.overrideSorting) return null;
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts) blocks = false;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                var hit = TopmostIn(t.GetChild(i), point, blocks);
                if (hit != null) return hit;
            }
            if (!blocks) return null;
            var graphic = t.GetComponent<Graphic>();
            // a graphic faded out to nothing is passed over: the views hold some faded parts (a toast's
            // picture and text) beside the box the prefab hides them in
            if (graphic == null || !graphic.enabled || !graphic.raycastTarget || graphic.color.a <= 0f) return null;
            // a mask clips the graphics in it: a point outside the mask's rectangle is on none of them
            for (var p = t; p != null; p = p.parent)
                if (p.GetComponent<Mask>() != null && p.GetComponent<Mask>().enabled && !Contains((RectTransform)p, point)) return null;
            return Contains(graphic.rectTransform, point) ? t.gameObject : null;
        }

        /// <summary>Whether the rectangle, as the screen shows it, holds the point.</summary>
        static bool Contains(RectTransform rt, Vector2 point)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            var raycaster = rt.GetComponentInParent<BaseRaycaster>();
            var cam = raycaster != null ? raycaster.eventCamera : null;
            Vector2 a = RectTransformUtility.WorldToScreenPoint(cam, corners[0]);
            Vector2 b = RectTransformUtility.WorldToScreenPoint(cam, corners[2]);
            return point.x >= Mathf.Min(a.x, b.x) && point.x <= Mathf.Max(a.x, b.x)
                && point.y >= Mathf.Min(a.y, b.y) && point.y <= Mathf.Max(a.y, b.y);
        }

        /// <summary>The mouse moves to the point: what it is over changes (enter/exit), a held press drags.</summary>
        public static void Move(Vector2 point)
        {
            InputState.MoveMouse(new Vector3(point.x, point.y, 0f));
            var over = s_Named && s_Press != null ? s_PressTarget : ObjectAt(point);
            if (over != UIPointer.Over)
            {
                if (UIPointer.Over != null && UIPointer.Over.activeInHierarchy) UIPointer.Exit(UIPointer.Over);
                UIPointer.Over = over;
                if (over != null) UIPointer.Enter(over);
            }
            InputState.MousePosition = new Vector3(point.x, point.y, 0f);
            var data = s_Press;
            if (data == null || data.pointerDrag == null) return;
            data.delta = point - data.position;
            data.position = point;
            if (!data.dragging && (point - data.pressPosition).magnitude >= DragThreshold)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
                data.eligibleForClick = false;
            }
            if (data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        /// <summary>
        /// A mouse button goes down at the point (0 left, 1 right, 2 middle). on: the UI object the
        /// person sees there and presses (where the views' layout stacks other objects over it); it
        /// stays the one under the pointer until the release.
        /// </summary>
        public static void Press(Vector2 point, int button, GameObject on = null)
        {
            s_Named = false;
            Move(point);
            if (on != null && on != UIPointer.Over)
            {
                if (UIPointer.Over != null && UIPointer.Over.activeInHierarchy) UIPointer.Exit(UIPointer.Over);
                UIPointer.Over = on;
                UIPointer.Enter(on);
                InputState.MousePosition = new Vector3(point.x, point.y, 0f);
            }
            InputState.PressMouse(button);
            var target = UIPointer.Over;
            var es = EventSystem.current;
            if (target == null)
            {
                // a press outside the UI deselects, as the input module does
                if (button == 0 && es.currentSelectedGameObject != null) es.SetSelectedGameObject(null);
                return;
            }
            if (button > 1) return;
            var data = new PointerEventData(es)
            {
                position = point,
                pressPosition = point,
                button = (PointerEventData.InputButton)button,
                pointerId = -1 - button,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime,
            };
            data.pointerCurrentRaycast = new RaycastResult
            {
                gameObject = target, module = target.GetComponentInParent<BaseRaycaster>(), screenPosition = point,
                worldPosition = target.transform.position, worldNormal = Vector3.forward,
            };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            data.pointerEnter = target;
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = pressed;
            data.rawPointerPress = target;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            s_Press = data;
            s_PressTarget = target;
            s_Named = on != null;
        }

        /// <summary>The mouse button comes up where the mouse is.</summary>
        public static void Release(int button)
        {
            InputState.ReleaseMouse(button);
            var data = s_Press;
            if (data == null || (int)data.button != button) return;
            s_Press = null;
            var over = UIPointer.Over;
            if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            else if (over != null && data.dragging)
                ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
            if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.eligibleForClick = false;
            data.dragging = false;
            data.pointerPress = null;
            s_PressTarget = null;
            s_Named = false;
        }

        /// <summary>The wheel turns by notches (up &gt; 0) at the point: the UI under it scrolls, and Input's wheel axis turns.</summary>
        public static void Scroll(Vector2 point, float notches)
        {
            Move(point);
            InputState.Scroll(notches);
            var over = UIPointer.Over;
            if (over == null) return;
            var data = new PointerEventData(EventSystem.current) { position = point, scrollDelta = new Vector2(0f, notches) };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = over, module = over.GetComponentInParent<BaseRaycaster>(), screenPosition = point };
            ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.scrollHandler);
        }
    }
}
