using UnityEngine;

/// <summary>
/// Dragging furniture, doors and windows in the 2D plan, and the 2D arrow (move/rotate handle)
/// shown around the chosen item (DrawRoomScript.Arrow2D).
/// </summary>
public class DragFurnitureOrDoorWin : MonoBehaviour
{
    public static DragFurnitureOrDoorWin current;

    /// <summary>The item being dragged, or null.</summary>
    [HideInInspector]
    public GameObject curDragObj;

    /// <summary>Where the dragged item was when the drag began (plan-local).</summary>
    [HideInInspector]
    public Vector3 dragBeginLocalPosition;

    /// <summary>The group the arrow belongs to, when a grouped item is chosen.</summary>
    [HideInInspector]
    public HouseGroupProduct curArrowGroup;

    void Awake()
    {
        current = this;
    }

    /// <summary>Shows the 2D arrow on obj (placed and turned like it) or hides it.</summary>
    public void openOrCloseArrow2D(bool isOpen, GameObject obj = null, HouseGroupProduct group = null)
    {
        curArrowGroup = isOpen ? group : null;
        GameObject arrow = DrawRoomScript.drawRoomScript != null ? DrawRoomScript.drawRoomScript.Arrow2D : null;
        if (arrow == null)
        {
            return;
        }
        if (!isOpen || obj == null)
        {
            arrow.SetActive(false);
            return;
        }
        arrow.SetActive(true);
        Vector3 p = obj.transform.localPosition;
        arrow.transform.localPosition = new Vector3(p.x, p.y, arrow.transform.localPosition.z);
        arrow.transform.localRotation = obj.transform.localRotation;
    }

    /// <summary>A drag of obj begins.</summary>
    public void OnBeingDrag(GameObject obj)
    {
        curDragObj = obj;
        if (obj != null)
        {
            dragBeginLocalPosition = obj.transform.localPosition;
        }
    }

    /// <summary>
    /// The drag moved (isArrow: moved through the arrow). DrawLineTo2D moves the item itself; the
    /// arrow follows it here.
    /// </summary>
    public void OnUpDateDrag(bool isArrow)
    {
        if (curDragObj != null && DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.Arrow2D != null
            && DrawRoomScript.drawRoomScript.Arrow2D.activeSelf)
        {
            Vector3 p = curDragObj.transform.localPosition;
            Transform arrow = DrawRoomScript.drawRoomScript.Arrow2D.transform;
            arrow.localPosition = new Vector3(p.x, p.y, arrow.localPosition.z);
            arrow.localRotation = curDragObj.transform.localRotation;
        }
    }

    /// <summary>The drag ended: the item's record takes its new place (CHouse2D.MoveProductEnd).</summary>
    public void OnEndDrag(bool isRotation)
    {
        if (curDragObj != null && CHouse2D.cHouse2D != null)
        {
            CHouse2D.cHouse2D.MoveProductEnd(curDragObj, true);
        }
        curDragObj = null;
    }
}
