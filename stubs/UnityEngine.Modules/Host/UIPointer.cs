// Host API of the UI stand-in (namespace StandIn, not part of Unity): what the start or a test does in
// place of a mouse and keyboard on the UI. Each call sends the events Unity's input module would send
// through ExecuteEvents to the object (and up its parents to the first handler), on the calling
// thread (the frame loop's thread); EventSystem.RaycastAll / IsPointerOverGameObject read Over/OverUI.
// The pointer's screen position is also set as the mouse position (StandIn.InputState.MousePosition).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class UIPointer
    {
        /// <summary>The UI object under the pointer (null: none). RaycastAll returns it, topmost.</summary>
        public static GameObject Over { get; set; }

        /// <summary>Says the pointer is over UI even without an Over object.</summary>
        public static bool OverUI { get; set; }

        private static PointerEventData NewData(Vector2 position, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            // the mouse is where the pointer event happens (Input.mousePosition reads it)
            InputState.MousePosition = new Vector3(position.x, position.y, 0f);
            var es = EventSystem.current;
            var data = new PointerEventData(es)
            {
                position = position,
                pressPosition = position,
                button = button,
                pointerId = button == PointerEventData.InputButton.Left ? -1 : (button == PointerEventData.InputButton.Right ? -2 : -3),
            };
            return data;
        }

        private static RaycastResult RaycastOn(GameObject go, Vector2 position)
        {
            return new RaycastResult
            {
                gameObject = go,
                module = go.GetComponentInParent<BaseRaycaster>(),
                screenPosition = position,
                worldPosition = go.transform.position,
                worldNormal = Vector3.forward,
            };
        }

        /// <summary>Centre of the object's rect in screen pixels (its world position for overlay canvases).</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            var rt = go.transform as RectTransform;
            if (rt == null) return go.transform.position;
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Vector3 centre = (corners[0] + corners[2]) * 0.5f;
            var raycaster = go.GetComponentInParent<BaseRaycaster>();
            var cam = raycaster != null ? raycaster.eventCamera : null;
            return RectTransformUtility.WorldToScreenPoint(cam, centre);
        }

        // As Unity's input module on pointer down: a press outside the selected object's select handler deselects it.
        private static void DeselectIfSelectionChanged(GameObject pressed, BaseEventData data)
        {
            var es = EventSystem.current;
            var selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(pressed);
            if (selectHandler != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
        }

        /// <summary>A left click on the object: enter, down, up and click, as a mouse click on it would send. True when a click handler took it.</summary>
        public static bool Click(GameObject target)
        {
            return Click(target, PointerEventData.InputButton.Left);
        }

        public static bool Click(GameObject target, PointerEventData.InputButton button)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var pos = ScreenPointOf(target);
            var data = NewData(pos, button);
            data.pointerCurrentRaycast = RaycastOn(target, pos);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            Enter(target, data);
            data.eligibleForClick = true;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            DeselectIfSelectionChanged(target, data);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (pressed == null) pressed = clickHandler;
            data.pointerPress = pressed;
            data.rawPointerPress = target;
            if (pressed != null) ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            bool clicked = false;
            if (pressed != null && pressed == clickHandler)
                clicked = ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerClickHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            return clicked;
        }

        /// <summary>Clicks the Button (or Toggle, InputField, Dropdown ...) component's object.</summary>
        public static bool Click(Component control) { return control != null && Click(control.gameObject); }

        /// <summary>Pointer enters the object: OnPointerEnter on it and its parents.</summary>
        public static void Enter(GameObject target) { Enter(target, null); }

        private static void Enter(GameObject target, PointerEventData data)
        {
            if (target == null) return;
            if (data == null)
            {
                var pos = ScreenPointOf(target);
                data = NewData(pos);
                data.pointerCurrentRaycast = RaycastOn(target, pos);
            }
            data.pointerEnter = target;
            for (var t = target.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }

        /// <summary>Pointer leaves the object: OnPointerExit on it and its parents.</summary>
        public static void Exit(GameObject target)
        {
            if (target == null) return;
            var data = NewData(ScreenPointOf(target));
            data.pointerEnter = target;
            for (var t = target.transform; t != null; t = t.parent)
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
        }

        /// <summary>
        /// A drag on the object from one screen point to another in the given number of moves:
        /// pointer down, initialize-potential-drag, begin drag, drags, pointer up, end drag, drop on Over.
        /// </summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to, int steps = 5)
        {
            if (target == null || !target.activeInHierarchy) return;
            if (steps < 1) steps = 1;
            var data = NewData(from);
            data.pointerCurrentRaycast = RaycastOn(target, from);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            DeselectIfSelectionChanged(target, data);
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            data.rawPointerPress = target;
            var dragHandler = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            data.pointerDrag = dragHandler;
            if (dragHandler != null) ExecuteEvents.Execute(dragHandler, data, ExecuteEvents.initializePotentialDrag);
            Vector2 last = from;
            bool begun = false;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
                data.position = p;
                data.delta = p - last;
                InputState.MousePosition = new Vector3(p.x, p.y, 0f);
                last = p;
                if (!begun && dragHandler != null)
                {
                    ExecuteEvents.Execute(dragHandler, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                    begun = true;
                }
                if (dragHandler != null) ExecuteEvents.Execute(dragHandler, data, ExecuteEvents.dragHandler);
            }
            if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (Over != null && Over.activeInHierarchy) ExecuteEvents.ExecuteHierarchy(Over, data, ExecuteEvents.dropHandler);
            if (begun) ExecuteEvents.Execute(dragHandler, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
            data.pointerPress = null;
        }

        /// <summary>A mouse wheel scroll over the object (delta.y > 0: wheel up); goes to the first scroll handler up its parents.</summary>
        public static bool Scroll(GameObject target, Vector2 delta)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var pos = ScreenPointOf(target);
            var data = NewData(pos);
            data.pointerCurrentRaycast = RaycastOn(target, pos);
            data.scrollDelta = delta;
            return ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.scrollHandler) != null;
        }

        /// <summary>Makes the object the selected one (OnDeselect on the old, OnSelect on it); null clears it.</summary>
        public static void Select(GameObject target)
        {
            EventSystem.current.SetSelectedGameObject(target);
        }

        /// <summary>
        /// Types into the field as a keyboard would (focusing it first): each character filtered by its
        /// content type and limit, raising onValueChanged; '\b' is backspace, '\n' ends the edit
        /// (onEndEdit) on a single-line field, '\u001b' (Escape) cancels it.
        /// </summary>
        public static void Type(InputField field, string text)
        {
            if (field == null) return;
            if (!field.isFocused) Click(field.gameObject);
            field.ProcessTyping(text);
        }

        /// <summary>Ends the field's edit as Enter would (onEndEdit with its text).</summary>
        public static void Submit(InputField field)
        {
            if (field == null) return;
            field.ProcessTyping("\n");
        }

        /// <summary>Opens the dropdown (a click) and chooses the option at index.</summary>
        public static void Choose(Dropdown dropdown, int index)
        {
            if (dropdown == null) return;
            if (!dropdown.IsExpanded) Click(dropdown.gameObject);
            dropdown.ChooseItem(index);
        }
    }
}
