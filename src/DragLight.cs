/*
 * Lets the user drag a light type out of a UI list and drop it into the scene. A floating icon
 * follows the pointer, and on release an AddLightDto serialized to JSON goes to
 * CUserInterface.fnAddLight. The icon and the rect it is projected onto are kept per pointerId, so
 * each pointer has its own entries. Like product drags, a light drag sets the drag status of
 * DrawRoomScript and locks 3D orbit rotation until the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LantaviaUnityData;
using Newtonsoft.Json;

public class DragLight : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// When true, the icon is projected onto whichever UI rect the pointer is over and takes its
    /// rotation; when false, it is projected onto the canvas.
    /// </summary>
    public bool dragOnSurfaces = true;


    public LightTypeData lightData;

    private Dictionary<int, GameObject> m_DraggingIcons = new Dictionary<int, GameObject>();
    private Dictionary<int, RectTransform> m_DraggingPlanes = new Dictionary<int, RectTransform>();

    public void OnBeginDrag(PointerEventData eventData)
    {
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        if (ShareMethods.is3D)
        {

            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }


        if (CHouse3D.cHouse3D != null)
        {
            CHouse3D.cHouse3D.clearTapOneSelectLight();
        }
        // A non-left button returns after the camera lock and the selection clear; OnEndDrag still
        // restores both.
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
            return;

        // The icon is parented to the nearest Canvas found by FindInParents and drawn last. It is
        // 90×90, with its sprite copied from the RenderDragLightPrefabNode that this object must
        // carry.
        m_DraggingIcons[eventData.pointerId] = new GameObject("icon");
        m_DraggingIcons[eventData.pointerId].transform.SetParent(canvas.transform, false);
        m_DraggingIcons[eventData.pointerId].transform.SetAsLastSibling();

        var image = m_DraggingIcons[eventData.pointerId].AddComponent<UnityEngine.UI.Image>();
        m_DraggingIcons[eventData.pointerId].AddComponent<CanvasGroup>().blocksRaycasts = true;

        image.sprite = transform.GetComponent<RenderDragLightPrefabNode>().image.sprite;
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);


        if (dragOnSurfaces)
            m_DraggingPlanes[eventData.pointerId] = transform as RectTransform;
        else
            m_DraggingPlanes[eventData.pointerId] = canvas.transform as RectTransform;

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_DraggingIcons.ContainsKey(eventData.pointerId) && m_DraggingIcons[eventData.pointerId] != null)
            SetDraggedPosition(eventData);
    }
    private void SetDraggedPosition(PointerEventData eventData)
    {
        if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
            m_DraggingPlanes[eventData.pointerId] = eventData.pointerEnter.transform as RectTransform;
        var rt = m_DraggingIcons[eventData.pointerId].GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // The icon moves only when the screen point falls on the plane; otherwise it stays where
        // it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlanes[eventData.pointerId], eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlanes[eventData.pointerId].rotation;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {


        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);


        if (m_DraggingIcons.ContainsKey(eventData.pointerId) && m_DraggingIcons[eventData.pointerId] != null)
            GameObject.Destroy(m_DraggingIcons[eventData.pointerId]);
        // The entry is set to null rather than removed, so OnDrag's null check ignores any later
        // moves for this pointer.
        m_DraggingIcons[eventData.pointerId] = null;


        AddLightDto lightDto = new AddLightDto();


        if (lightData != null)
        {

            lightDto.LightType = lightData.LightType.ToString();
            lightDto.brightness = lightData.DefaultLight;

            // The mouse position at release becomes pos, for example "640_360"; without lightData
            // nothing is sent.
            string jsonStringX = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
            lightDto.pos = jsonStringX;

            lightDto.color = lightData.DefaultColor;
            lightDto.intensityType = lightData.intensityType;

            string jsonData = JsonConvert.SerializeObject(lightDto);

            CUserInterface.userInterface.fnAddLight(jsonData);
        }

        if (ShareMethods.is3D)
        {

            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

        }

    }

    /// <summary>
    /// Checks go itself and then each ancestor in turn, returning the first match, or null when go
    /// is null or nothing matches.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}
