using System.Linq;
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

    /// <summary>The dragged item's place less the pointer's plan point where it was pressed.</summary>
    Vector3 grabOffset;

    /// <summary>
    /// The dragged product as it was when the drag began (its turn's undo step), or null.
    /// </summary>
    RoomProductDto beginProductDto;

    /// <summary>
    /// The top-level group of the dragged product (moved as one), and whether its move is recorded.
    /// </summary>
    HouseGroupProduct dragGroup;
    bool isGroupMoveRecorded;

    /// <summary>
    /// The dragged door, window or opening, and its place along its wall during the drag.
    /// </summary>
    RoomWallDoorDto dragDoor;
    RoomWallWindowDto dragWin;
    RoomWallHoleDto dragHole;
    float dragAlong;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Shows the 2D arrow on obj (placed and turned like it), or on the 2D node of the group given
    /// (at its place, turned as the group), or hides it.
    /// </summary>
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
        GameObject node = group != null ? GroupController.Instance.getGroupNodeObjIn2D(group.GUID) : null;
        Vector3 p = (node != null ? node : obj).transform.localPosition;
        arrow.transform.localPosition = new Vector3(p.x, p.y, arrow.transform.localPosition.z);
        arrow.transform.localRotation = node != null ? Quaternion.Euler(0, 0, (float)group.angel) : obj.transform.localRotation;
    }

    /// <summary>
    /// A drag of obj begins: where it and the pointer's press are kept (the item follows the
    /// pointer at that offset), and its record as it was (a product's, or a door's, window's or
    /// opening's) for the undo step.
    /// </summary>
    public void OnBeingDrag(GameObject obj)
    {
        curDragObj = obj;
        if (obj == null)
        {
            return;
        }
        dragBeginLocalPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(obj.transform.position);
        Vector2 pressed = DrawRoomScript.drawRoomScript.userFingerDownV2 ? DrawRoomScript.drawRoomScript.fingerDownV2 : (Vector2)Input.mousePosition;
        grabOffset = dragBeginLocalPosition - PlanPointAt(pressed);
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(obj.name);
        beginProductDto = dto != null ? dto.Clone() : null;
        HouseGroupProduct group;
        GroupController.Instance.GetProductInGroupAndLevel1Group(obj.name, out group, out dragGroup);
        isGroupMoveRecorded = false;
        dragDoor = ShareMethods.GetDoorDataByGUID(obj.name);
        dragWin = ShareMethods.GetWindowDataByGUID(obj.name);
        dragHole = ShareMethods.GetHoleDataByGUID(obj.name);
        dragAlong = (float)(dragDoor != null ? dragDoor.distanceFromStart : dragWin != null ? dragWin.distanceFromStart : dragHole != null ? dragHole.distanceFromStart : 0);
    }

    /// <summary>
    /// The drag moved. Pressed on the item itself (DrawRoomScript.isDragFurniture), the item follows
    /// the pointer: a product (a grouped one with its group as one, recorded for undo at the first
    /// step), a door, window or opening along its wall. A handle's drag has moved or turned the item
    /// already; a grouped item's members follow the group's node that its box or arrows moved. The
    /// arrow follows the item, or its group's node (turned as the group).
    /// </summary>
    public void OnUpDateDrag(bool isArrow)
    {
        GameObject groupNode = curDragObj != null && dragGroup != null ? GroupController.Instance.getGroupNodeObjIn2D(dragGroup.GUID) : null;
        if (curDragObj != null && DrawRoomScript.drawRoomScript.isDragFurniture)
        {
            Vector3 target = PlanPointAt(Input.mousePosition) + grabOffset;
            if (dragDoor != null || dragWin != null || dragHole != null)
            {
                MoveAlongWall(target);
            }
            else if (dragGroup != null)
            {
                MoveGroup((Vector2)(target - curDragObj.transform.localPosition));
            }
            else
            {
                curDragObj.transform.localPosition = new Vector3(target.x, target.y, curDragObj.transform.localPosition.z);
                FurnitureSize2D.Instance.SetFurnitureLabel(curDragObj.transform);
            }
        }
        else if (groupNode != null && DrawRoomScript.drawRoomScript.drag2DArrowGObj.name != "Rotation")
        {
            // the handle's box or arrows moved the group's node (its knob turns the group about it)
            string[] c = dragGroup.coordinate.Split('_');
            Vector2 move = (Vector2)groupNode.transform.localPosition - new Vector2(float.Parse(c[0]), float.Parse(c[1]));
            if (move != Vector2.zero)
            {
                MoveGroup(move);
            }
        }
        if (curDragObj != null && DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.Arrow2D != null
            && DrawRoomScript.drawRoomScript.Arrow2D.activeSelf)
        {
            Vector3 p = groupNode != null ? groupNode.transform.localPosition : curDragObj.transform.localPosition;
            Transform arrow = DrawRoomScript.drawRoomScript.Arrow2D.transform;
            arrow.localPosition = new Vector3(p.x, p.y, arrow.localPosition.z);
            arrow.localRotation = groupNode != null ? Quaternion.Euler(0, 0, (float)dragGroup.angel) : curDragObj.transform.localRotation;
        }
    }

    /// <summary>The dragged group moved as one by a plan offset, its move recorded for undo at its first step.</summary>
    void MoveGroup(Vector2 move)
    {
        if (!isGroupMoveRecorded)
        {
            isGroupMoveRecorded = true;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveGroup, GroupController.Instance.GroupAndSubGroups(dragGroup),
                GroupController.Instance.GetGroupAllSubProduct(dragGroup).Select(ShareMethods.GetProductDataByGUID).Where(d => d != null).ToList());
        }
        CHouse2D.cHouse2D.MoveGroupAsOne(dragGroup, move);
    }

    /// <summary>
    /// The drag ended, with one undo step. A door, window or opening takes its new place along its
    /// wall (MoveDoorOrWin, as it was), its 3D object and wall cut made again there
    /// (CreateDoorWinHoleIn3D). A product's record takes its new place (CHouse2D.MoveProductEnd,
    /// recording MoveFurniture when it moved); a turn by the handle (isRotation), which
    /// ChangeProduct.fnRotateProduct has written to the record, is recorded as RotationFurniture
    /// with the product as it was (a group's turn and move are recorded as they happen).
    /// </summary>
    public void OnEndDrag(bool isRotation)
    {
        if (curDragObj != null && (dragDoor != null || dragWin != null || dragHole != null))
        {
            if (dragAlong != (float)(dragDoor != null ? dragDoor.distanceFromStart : dragWin != null ? dragWin.distanceFromStart : dragHole.distanceFromStart))
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, dragDoor, dragWin, dragHole, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                if (dragDoor != null) dragDoor.distanceFromStart = dragAlong;
                if (dragWin != null) dragWin.distanceFromStart = dragAlong;
                if (dragHole != null) dragHole.distanceFromStart = dragAlong;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinHoleIn3D(curDragObj.name);
            }
        }
        else if (curDragObj != null && dragGroup == null && CHouse2D.cHouse2D != null)
        {
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(curDragObj.name);
            if (isRotation && beginProductDto != null && dto != null && dto.angle != beginProductDto.angle)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationFurniture, null, null, null, beginProductDto);
            }
            CHouse2D.cHouse2D.MoveProductEnd(curDragObj, true);
        }
        curDragObj = null;
    }

    /// <summary>The plan point (houseAnchor's local) under a screen point.</summary>
    static Vector3 PlanPointAt(Vector2 screenPos)
    {
        Vector3 p = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.DiliScreenToWorldPoint(screenPos, GlobalObject.camera2D));
        return new Vector3(p.x, p.y, 0);
    }

    /// <summary>
    /// The dragged door's, window's or opening's 2D box put where the plan point falls along its
    /// wall, kept inside the wall by half its length (as one dropped on a wall is placed).
    /// </summary>
    void MoveAlongWall(Vector3 target)
    {
        string wallGUID = dragDoor != null ? dragDoor.wallGUID : dragWin != null ? dragWin.wallGUID : dragHole.wallGUID;
        string realSize = dragDoor != null ? dragDoor.realSize : dragWin != null ? dragWin.realSize : dragHole.realSize;
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(ShareMethods.GetWallDataByGUID(wallGUID), out begin, out end);
        if (begin == null || end == null || Vector2.Distance(begin.MyV2(), end.MyV2()) <= 0)
        {
            return;
        }
        Vector2 a = begin.MyV2();
        float wallLength = Vector2.Distance(a, end.MyV2());
        Vector2 dir = (end.MyV2() - a) / wallLength;
        float half = Mathf.Min(float.Parse(realSize.Split('_')[0]) / ShareMethods.furnitureScale / 2f, wallLength / 2f);   // realSize is in mm, the wall in plan units
        dragAlong = Mathf.Clamp(Vector2.Dot((Vector2)target - a, dir), half, wallLength - half);
        Vector3 world = GlobalObject.houseAnchor.transform.TransformPoint(a + dir * dragAlong);
        curDragObj.transform.position = new Vector3(world.x, world.y, curDragObj.transform.position.z);
    }
}
