/*
 * Lets the user drag a room thumbnail out of the UI. During the drag, a 100x100 icon copy follows
 * the pointer and each position is reported to CUserInterface. On a drop that is not over other
 * UI, loading is shown, product details for the room's product IDs are fetched and stored in
 * PCDatabase, and fnAIRoomDragEnd receives the guid. Dictionaries keyed by pointerId hold each
 * pointer's icon and the plane it is placed on. In 3D mode, camera orbit rotation is switched off
 * for the duration of the drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragAIRoomImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Identifies the room for fnGetAIRoomData and fnAIRoomDragEnd.
    /// </summary>
    public string guid;

    Dictionary<int, GameObject> m_DraggingIcons = new Dictionary<int, GameObject>();
    Dictionary<int, RectTransform> m_DraggingPlanes = new Dictionary<int, RectTransform>();
    /// <summary>
    /// When true, the icon lies on whichever RectTransform is under the pointer; otherwise it lies
    /// on the canvas plane.
    /// </summary>
    public bool dragOnSurfaces = true;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }
        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
            return;

        // We have clicked something that can be dragged.
        // What we want to do is create an icon for this.
        m_DraggingIcons[eventData.pointerId] = new GameObject("icon");

        m_DraggingIcons[eventData.pointerId].transform.SetParent(canvas.transform, false);
        m_DraggingIcons[eventData.pointerId].transform.SetAsLastSibling();
        var image = m_DraggingIcons[eventData.pointerId].AddComponent<Image>();
        // Requires a child named "Image" with an Image component; its sprite becomes the icon.
        image.sprite = transform.Find("Image").GetComponent<Image>().sprite;
        var group = m_DraggingIcons[eventData.pointerId].AddComponent<CanvasGroup>();
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        group.blocksRaycasts = true;
        if (dragOnSurfaces)
            m_DraggingPlanes[eventData.pointerId] = transform as RectTransform;
        else
            m_DraggingPlanes[eventData.pointerId] = canvas.transform as RectTransform;

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Relies on OnBeginDrag having stored an entry for this pointer.
        if (m_DraggingIcons[eventData.pointerId] != null)
            SetDraggedPosition(eventData);
        // The position is sent as "x_y", for example "512_300".
        var mousePoint = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
        CUserInterface.userInterface.fnAIRoomDragUpDate(mousePoint);
    }

 

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_DraggingIcons[eventData.pointerId] != null)
            Destroy(m_DraggingIcons[eventData.pointerId]);
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
        // When the pointer is over UI and the raycast hits more than one object, the drop counts
        // as landing on the interface and is ignored.
        if (eventData.pointerEnter != null)
        {
            List<RaycastResult> raycasts = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raycasts);
            if (raycasts.Count > 1)
                return;
        }
        CUserInterface.fnSetLoading("1");
        m_DraggingIcons[eventData.pointerId] = null;
        if (!string.IsNullOrEmpty(guid))
        {
            // ProductIDs is comma-separated and empty entries are dropped, so "a,,b," becomes [a,
            // b].
            string[] ss = CSencesController.Instance.fnGetAIRoomData(guid).ProductIDs.Split(',');
            List<string> ssList = new List<string>();
            ssList.AddRange(ss);
            ssList.RemoveAll(n => string.IsNullOrEmpty(n));
            if (ssList.Count > 0)
            {
                PCController.pcController.GetProductDetailController(ssList, this.ProductCallBack);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前智能房间不可用", 0);
                CUserInterface.fnSetLoading("0");
            }
        }
    }

    /// <summary>
    /// Loading is cleared here only on failure. On success loading continues; when the products
    /// fail to insert into the database, loading is cleared and fnAIRoomDragEnd is not called.
    /// </summary>
    void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
            {
                CUserInterface.userInterface.fnAIRoomDragEnd(guid);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前智能房间不可用", 0);
                CUserInterface.fnSetLoading("0");
            }
        }
        else
        {
            // When the request fails, the server's error message is shown instead of the generic
            // toast.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            CUserInterface.fnSetLoading("0");
        }

    }

    /// <summary>
    /// Moves the dragged icon to the pointer position on the current drag plane.
    /// </summary>

    void SetDraggedPosition(PointerEventData eventData)
    {
        // While dragging on surfaces, the plane follows the RectTransform currently under the
        // pointer.
        if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
            m_DraggingPlanes[eventData.pointerId] = eventData.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcons[eventData.pointerId].GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // If the pointer ray misses the plane, the icon stays at its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlanes[eventData.pointerId], eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlanes[eventData.pointerId].rotation;
        }
    }

    // Find the first component of type T on the specified gameObject or its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // Checks the object itself first, then walks up the parents; returns null if none has a T.
        if (go == null) return null;

        var comp = go.GetComponent<T>();

        if (comp != null) return comp;


        for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent)
            comp = t.gameObject.GetComponent<T>();

      
        return comp;

    }

   
}
