using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dragging of products in the 3D view: finding a product's root object (the one carrying
/// FurnitureInfo3D) from any part of its model, the hover/overlap tint, and the data refresh when
/// a move ends.
/// </summary>
public class CHouse3D_Drag : MonoBehaviour
{
    public static CHouse3D_Drag current;

    /// <summary>Tint of an object under or overlapped by the dragged product.</summary>
    public static Color overColor = new Color(1f, 0.5f, 0.5f, 1f);

    /// <summary>Normal tint, restored when the overlap ends.</summary>
    public static Color outColor = Color.white;

    /// <summary>World position of the dragged object when the drag began.</summary>
    public static Vector3 lastPosition;

    static GameObject _tmpTransform;

    /// <summary>Shared scratch object whose transform callers rotate to turn local directions into world ones.</summary>
    public static GameObject tmpTransform
    {
        get
        {
            if (_tmpTransform == null)
            {
                _tmpTransform = new GameObject("CHouse3D_Drag_tmpTransform");
            }
            return _tmpTransform;
        }
    }

    /// <summary>True while a product is being dragged.</summary>
    [HideInInspector]
    public bool isDrag;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// The product object that obj belongs to: obj or the nearest parent carrying FurnitureInfo3D,
    /// else the first child carrying it; null when there is none.
    /// </summary>
    public static GameObject getXNT(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        Transform t = obj.transform;
        while (t != null)
        {
            if (t.GetComponent<FurnitureInfo3D>() != null)
            {
                return t.gameObject;
            }
            t = t.parent;
        }
        FurnitureInfo3D child = obj.GetComponentInChildren<FurnitureInfo3D>();
        return child != null ? child.gameObject : null;
    }

    /// <summary>The floor plane of a product model: its first part whose name contains "floor".</summary>
    public static GameObject getFloor(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
        {
            if (t != obj.transform && t.name.ToLowerInvariant().Contains("floor"))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>Tints obj and all its parts (the material colour of every renderer).</summary>
    public static void setObjectColorWithChild(GameObject obj, Color color)
    {
        if (obj == null)
        {
            return;
        }
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
        {
            if (r.material != null)
            {
                r.material.color = color;
            }
        }
    }

    /// <summary>
    /// A product (or a group node) finished moving in 3D: its record takes the new position,
    /// "x_z" and marginFloor scaled back by exceptNum from the object's local position.
    /// </summary>
    public void moveEndReflushData(FurnitureInfo3D furnitureInfo, Transform moved, GameObject obj, bool isRecord, bool isNeedReset, string arrow)
    {
        isDrag = false;
        if (moved == null || furnitureInfo == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_Drag.moveEndReflushData " + arrow, false);
            return;
        }
        RoomProductDto dto = furnitureInfo.GetMyProductDto();
        // Positions are only written back for products directly under the furniture root; a
        // product inside a group node has group-relative coordinates.
        if (dto == null || GlobalObject.furniturePanel == null || moved.parent != GlobalObject.furniturePanel.transform)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_Drag.moveEndReflushData " + arrow, false);
            return;
        }
        Vector3 p = moved.localPosition;
        dto.coordinate = (p.x * ShareMethods.exceptNum).ToString() + "_" + (p.z * ShareMethods.exceptNum).ToString();
        dto.marginFloor = p.y * ShareMethods.exceptNum;
    }

    /// <summary>A light finished moving in 3D: its record takes the new position, "x_z" and its height (marginFloor, as CreateLightByLightDto reads it).</summary>
    public void moveEndReflushLightData(LightDto light, Transform moved)
    {
        isDrag = false;
        if (light == null || moved == null)
        {
            return;
        }
        Vector3 p = moved.localPosition;
        light.coordinate = (p.x * ShareMethods.exceptNum).ToString() + "_" + (p.z * ShareMethods.exceptNum).ToString();
        light.marginFloor = p.y * ShareMethods.exceptNum * ShareMethods.furnitureScale;
    }

    /// <summary>
    /// Settles a product after it was placed (isLoad: as the plan is read) or moved in 3D, on the
    /// surface its kind hangs from: a ceiling product (pendant, ceiling light, suspended ceiling)
    /// on the floor or through the ceiling is hung under the ceiling of its room (the room's height
    /// less its own height, real size length_width_height in mm), one already inside its room keeps
    /// its height (a clearance typed in its panel, read back from a saved design); a wall product
    /// (its record names a wall) is kept on its wall (ShareMethods.check3DQiangShiPoint); others
    /// stay where they are. Its record takes the place ("x_z" and marginFloor, plan units). A
    /// group node is left where its members put it.
    /// </summary>
    public void onEndMoveOnMesh(RoomProductDto dto, FurnitureInfo3D furnitureInfo, GameObject obj, HouseGroupProduct group, bool isLoad)
    {
        isDrag = false;
        ShareMethods.shareMethods.AddLogStrMessage("CHouse3D_Drag.onEndMoveOnMesh " + (dto != null ? dto.gUID : (group != null ? group.GUID : "")), false);
        if (dto == null || obj == null)
        {
            return;
        }
        ProduceSortList sort = furnitureInfo != null ? furnitureInfo.myProSort : ProduceSortList.defaultCommon;
        Vector3 p = obj.transform.localPosition;
        if (sort == ProduceSortList.defaultDiaoDengID || sort == ProduceSortList.defaultXiDingDengID || sort == ProduceSortList.defaultDiaoDing)
        {
            string[] size = string.IsNullOrEmpty(dto.realSize) ? new string[0] : dto.realSize.Split('_');
            float height = size.Length > 2 ? DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum : 0f;
            float roomHeight = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(dto.RoomDtoGuid));
            if (p.y <= 0f || p.y + height > roomHeight)
            {
                obj.transform.localPosition = new Vector3(p.x, Mathf.Max(0f, roomHeight - height), p.z);
            }
        }
        else if (!string.IsNullOrEmpty(dto.wallGUID) && ShareMethods.GetWallDataByGUID(dto.wallGUID) != null)
        {
            ShareMethods.shareMethods.check3DQiangShiPoint(obj, dto);
        }
        if (GlobalObject.furniturePanel != null && obj.transform.parent == GlobalObject.furniturePanel.transform)
        {
            p = obj.transform.localPosition;
            dto.coordinate = (p.x * ShareMethods.exceptNum).ToString() + "_" + (p.z * ShareMethods.exceptNum).ToString();
            dto.marginFloor = System.Math.Round(p.y * ShareMethods.exceptNum, 2);   // to a tenth of a mm: 120 and 220, not the float's 120.0000076 and 219.99998
        }
    }
}
