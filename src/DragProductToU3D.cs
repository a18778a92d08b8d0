using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A product being dragged from the menu onto the plan: the object and point under the pointer
/// (curHitObj, curHitPoint, set by DragProductItem), the objects the drag passed over
/// (lastoverList, tinted while hovered), and the drops that the host reports in plan coordinates.
/// </summary>
public class DragProductToU3D : MonoBehaviour
{
    public static DragProductToU3D dragProductToU3D;

    /// <summary>The object under the pointer (floor, wall, product) or null.</summary>
    [HideInInspector]
    public GameObject curHitObj;

    /// <summary>The point hit on curHitObj, in world coordinates.</summary>
    [HideInInspector]
    public Vector3 curHitPoint;

    /// <summary>Objects the drag has tinted while passing over them.</summary>
    [HideInInspector]
    public List<GameObject> lastoverList = new List<GameObject>();

    /// <summary>Kind of product being dragged (set by beginDrag).</summary>
    [HideInInspector]
    public ProduceSortList curDragSort;

    [HideInInspector]
    public bool isDragging;

    /// <summary>Last plan position reported by moveDrag or a quick-copy drag.</summary>
    [HideInInspector]
    public Vector2 curDragPoint;

    void Awake()
    {
        dragProductToU3D = this;
    }

    public void changeCurHitGObj(GameObject hitObj)
    {
        curHitObj = hitObj;
    }

    public void changeCurHitPoint(Vector3 hitPoint)
    {
        curHitPoint = hitPoint;
    }

    /// <summary>Ends a drag: the hover tints are taken off and the remembered hits cleared.</summary>
    public void dragEndClearLastover(bool is3D)
    {
        foreach (GameObject obj in lastoverList)
        {
            if (obj != null)
            {
                CHouse3D_Drag.setObjectColorWithChild(obj, CHouse3D_Drag.outColor);
            }
        }
        lastoverList.Clear();
        isDragging = false;
    }

    /// <summary>Starts dragging a product of the given kind.</summary>
    public void beginDrag(ProduceSortList sort)
    {
        curDragSort = sort;
        isDragging = true;
        lastoverList.Clear();
    }

    /// <summary>
    /// The drag moved to a screen point: the object and point under it become curHitObj and
    /// curHitPoint, as the drop's creators read them. In 3D the drop lands on what the 3D camera
    /// sees there: the nearest floor, wall, ceiling or product of the 3D house (the 2D plan's
    /// objects, under its houseParent, are not in that view), tinted while hovered (lastoverList).
    /// In 2D it is the nearest plan element under the point through the 2D camera (a wall's label
    /// or pick box stands for its wall; a door, window or opening takes the wall under it), else
    /// the plan itself when the point lies in a room.
    /// </summary>
    public void moveDrag(Vector2 point, bool is3D)
    {
        curDragPoint = point;
        GameObject hitObj = null;
        Vector3 hitPoint = Vector3.zero;
        if (is3D)
        {
            if (GlobalObject.camera3D == null)
            {
                return;
            }
            RaycastHit[] rays = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(point, GlobalObject.camera3D), 10000f);
            System.Array.Sort(rays, (a, b) => a.distance.CompareTo(b.distance));
            Transform plan = DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.houseParent != null ? DrawRoomScript.drawRoomScript.houseParent.transform : null;
            foreach (RaycastHit item in rays)
            {
                Transform t = item.transform;
                while (t != null && t != plan)
                {
                    t = t.parent;
                }
                if (t != null || !(item.transform.CompareTag("Floor") || item.transform.CompareTag("Wall") || item.transform.CompareTag("Celling") || item.transform.CompareTag("Furniture")))
                {
                    continue;
                }
                hitObj = item.transform.gameObject;
                hitPoint = item.point;
                break;
            }
            if (hitObj == null || !lastoverList.Contains(hitObj))
            {
                foreach (GameObject obj in lastoverList)
                {
                    if (obj != null)
                    {
                        CHouse3D_Drag.setObjectColorWithChild(obj, CHouse3D_Drag.outColor);
                    }
                }
                lastoverList.Clear();
                if (hitObj != null)
                {
                    CHouse3D_Drag.setObjectColorWithChild(hitObj, CHouse3D_Drag.overColor);
                    lastoverList.Add(hitObj);
                }
            }
        }
        else if (GlobalObject.camera2D != null && DrawRoomScript.drawRoomScript.houseParent != null)
        {
            bool onWall = curDragSort == ProduceSortList.defaultMenID || curDragSort == ProduceSortList.defaultChuangID
                || curDragSort == ProduceSortList.defaultLuoDiChuangID || curDragSort == ProduceSortList.defultYangTai || curDragSort == ProduceSortList.defaultWallHole;
            foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(point, GlobalObject.camera2D), Mathf.Infinity).OrderBy(h => h.distance))
            {
                GameObject obj = hit.collider.gameObject;
                if ((obj.name.Contains("Sprite_") || obj.name.Contains("BOX")) && obj.transform.parent != null)
                {
                    obj = obj.transform.parent.gameObject;
                }
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(obj.name);
                if (onWall ? wall != null : (wall != null || ShareMethods.GetRoomDtoDataByGUID(obj.name) != null || ShareMethods.GetProductDataByGUID(obj.name.Split('_')[0]) != null
                    || ShareMethods.GetDoorDataByGUID(obj.name) != null || ShareMethods.GetWindowDataByGUID(obj.name) != null || ShareMethods.GetHoleDataByGUID(obj.name) != null))
                {
                    hitObj = obj;
                    hitPoint = hit.point;
                    break;
                }
            }
            if (hitObj == null)
            {
                // The screen point taken at the plan's depth in front of the 2D camera.
                Transform cam = GlobalObject.camera2D.transform;
                Transform plan = DrawRoomScript.drawRoomScript.houseParent.transform;
                hitPoint = ShareMethods.DiliScreenToWorldPoint(new Vector3(point.x, point.y, Vector3.Dot(plan.position - cam.position, cam.rotation * Vector3.forward)), GlobalObject.camera2D);
                Vector3 local = plan.InverseTransformPoint(hitPoint);
                if (!onWall && ShareMethods.GetLoactionInRoomInside(new Vector2(local.x, local.y)) != null)
                {
                    hitObj = plan.gameObject;
                }
            }
        }
        changeCurHitGObj(hitObj);
        changeCurHitPoint(hitPoint);
    }

    public void QuickCopyShowroomDragUpDate(Vector2 point)
    {
        curDragPoint = point;
    }

    /// <summary>The quick-copied show room was dropped: the quick-copy mode ends.</summary>
    public void QuickCopyShowroomDragEnd(Vector2 point)
    {
        curDragPoint = point;
        if (FastLoadShowRoom.current != null)
        {
            FastLoadShowRoom.current.QuickCopyShowroomChangeComplete();
        }
    }

    // The drops below create the dropped product, group or mark in the plan. The product and mark
    // drops' work is done by code that is not in the sources; each ends the drag and logs it.

    public void endDrag(Products product, Vector2 point, bool is3D)
    {
        curDragPoint = point;
        isDragging = false;
        ShareMethods.shareMethods.AddLogStrMessage("DragProductToU3D.endDrag " + (product != null ? product.ID : ""), false);
    }

    /// <summary>
    /// A favourite group (by its GUID) let go at a screen point: its loading box is made where it
    /// landed (CreateDragZuHe: the surface under the pointer, in 2D else the plan point under the
    /// screen point when it lies in a room); the group's details, fetched by the dragged item,
    /// then replace the box with the group (GruopDownloaded → CreateFavoritesGroup).
    /// </summary>
    public void endDragZuHe(string groupGUID, Vector2 point, bool is3D)
    {
        curDragPoint = point;
        ShareMethods.shareMethods.AddLogStrMessage("DragProductToU3D.endDragZuHe " + groupGUID, false);
        GameObject hitObj = curHitObj;
        Vector3 hitPoint = curHitPoint;
        dragEndClearLastover(is3D);
        if (!is3D && hitObj == null && GlobalObject.camera2D != null && DrawRoomScript.drawRoomScript.houseParent != null)
        {
            Transform cam = GlobalObject.camera2D.transform;
            Transform plan = DrawRoomScript.drawRoomScript.houseParent.transform;
            hitPoint = ShareMethods.DiliScreenToWorldPoint(new Vector3(point.x, point.y, Vector3.Dot(plan.position - cam.position, cam.rotation * Vector3.forward)), GlobalObject.camera2D);
            Vector3 local = plan.InverseTransformPoint(hitPoint);
            if (ShareMethods.GetLoactionInRoomInside(new Vector2(local.x, local.y)) != null)
            {
                hitObj = plan.gameObject;
            }
        }
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragZuHe(groupGUID, is3D, hitObj, hitPoint);
    }

    public void endDragMark(AddMarkData markData, Vector2 point, bool is3D)
    {
        curDragPoint = point;
        isDragging = false;
        ShareMethods.shareMethods.AddLogStrMessage("DragProductToU3D.endDragMark", false);
    }
}
