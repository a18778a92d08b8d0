using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 2D plan's product handling on the "HouseAnchor" object: which room a product stands in,
/// the 3D loading placeholder made for a 2D box, and the host's group and align commands.
/// Plan coordinates are in plan units; the 3D scene uses them divided by ShareMethods.exceptNum.
/// </summary>
public class CHouse2D : MonoBehaviour
{
    public static CHouse2D cHouse2D;

    /// <summary>Prefab of the 2D loading box shown while a product downloads.</summary>
    public GameObject ga2DBox;

    void Awake()
    {
        cHouse2D = this;
    }

    static RoomProductDto FindProduct(string guid)
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomProductDtoList == null)
        {
            return null;
        }
        foreach (RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (dto != null && dto.DeleteStatus != 1 && dto.gUID == guid)
            {
                return dto;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves a product's record into a room: it leaves the product list of any other room, joins
    /// the new room's list, and its RoomDtoGuid names the room.
    /// </summary>
    public void SetProductInRoomByGUID(string productGUID, string roomGUID)
    {
        RoomProductDto dto = FindProduct(productGUID);
        if (dto == null || ShareMethods.currentProgramData.RoomList == null)
        {
            return;
        }
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room == null)
            {
                continue;
            }
            if (room.gUID == roomGUID)
            {
                if (!room.RoomProductDtoGUIDList.Contains(productGUID))
                {
                    room.RoomProductDtoGUIDList.Add(productGUID);
                }
            }
            else
            {
                room.RoomProductDtoGUIDList.Remove(productGUID);
            }
        }
        dto.RoomDtoGuid = roomGUID;
    }

    /// <summary>Puts the product of a 2D object (named after its GUID) in the room under it.</summary>
    public void SetProductInRoom(GameObject obj2D)
    {
        if (obj2D == null)
        {
            return;
        }
        Vector3 p = obj2D.transform.localPosition;
        string roomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(p.x, p.y));
        if (!string.IsNullOrEmpty(roomGUID))
        {
            SetProductInRoomByGUID(obj2D.name, roomGUID);
        }
    }

    /// <summary>
    /// A 2D product finished moving: its record takes the new position ("x_y" in plan units) and
    /// the room under it, and its 3D object follows. isRecord: a changed place is recorded for undo
    /// (MoveFurniture, with the product as it was).
    /// </summary>
    public void MoveProductEnd(GameObject obj2D, bool isRecord)
    {
        if (obj2D == null)
        {
            return;
        }
        RoomProductDto dto = FindProduct(obj2D.name);
        if (dto != null)
        {
            Vector3 p = obj2D.transform.localPosition;
            string coordinate = p.x.ToString() + "_" + p.y.ToString();
            if (isRecord && coordinate != dto.coordinate)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, dto);
            }
            dto.coordinate = coordinate;
            GameObject obj3D = ShareMethods.GetProduct3DGObj(dto.gUID);
            if (obj3D != null)
            {
                obj3D.transform.localPosition = new Vector3(p.x / ShareMethods.exceptNum, obj3D.transform.localPosition.y, p.y / ShareMethods.exceptNum);
            }
        }
        SetProductInRoom(obj2D);
    }

    /// <summary>
    /// A top-level group moved as one by a plan offset: its products' and groups' records and 2D
    /// and 3D objects, and its size labels.
    /// </summary>
    public void MoveGroupAsOne(HouseGroupProduct topGroup, Vector2 move)
    {
        foreach (string guid in GroupController.Instance.GetGroupAllSubProduct(topGroup))
        {
            MoveProductBy(FindProduct(guid), move);
        }
        foreach (HouseGroupProduct group in GroupController.Instance.GroupAndSubGroups(topGroup))
        {
            MoveGroupBy(group, move);
        }
        FurnitureSize2D.Instance.GroupSetLabels(topGroup);
    }

    /// <summary>
    /// Makes the 3D placeholder shown while a product downloads: an object named name under the
    /// 3D furniture root, at the 2D position (plan units) and height marginFloor, scaled by exceptNum.
    /// The last argument (null at its one caller) is not used. A door's, window's or opening's box
    /// (named by its record) is, in the 3D house, the object itself with its wall cut round it, as
    /// the 3D build makes them (DownloadAndCreateAssect.CreateDoorWinHoleIn3D).
    /// </summary>
    public void fnStartLoadBoxIn3D(Products product, Vector2 pos2D, GameObject box2D, out GameObject box3D, string name,
        float marginFloor, int modelLength, int modelWidth, int modelHeight, object extra = null)
    {
        box3D = DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinHoleIn3D(name);
        if (box3D != null)
        {
            return;
        }
        box3D = new GameObject(name);
        Transform root = GlobalObject.furniturePanel != null ? GlobalObject.furniturePanel.transform : null;
        if (root != null)
        {
            box3D.transform.parent = root;
        }
        box3D.transform.localPosition = new Vector3(pos2D.x / ShareMethods.exceptNum, marginFloor / ShareMethods.exceptNum, pos2D.y / ShareMethods.exceptNum);
        if (modelLength > 0 && modelWidth > 0 && modelHeight > 0)
        {
            box3D.transform.localScale = new Vector3(modelLength / ShareMethods.exceptNum / ShareMethods.furnitureScale,
                modelHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, modelWidth / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }
    }


    // Lays the chairs round a table out again at a new angle: asked only by the host's own
    // command (fnChangeAroundRadianToU3d), which the desktop program does not send; it logs the request.
    public void changeAroundyiziRotationwith(double mainX, double mainY, double mainLength, double mainWidth, int angle,
        RoomProductDto firstProduct, float aroundSpace, float mainSpace, int aroundType, List<RoomProductDto> products)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse2D.changeAroundyiziRotationwith " + angle, false);
    }

    /// <summary>
    /// The host's split-group button (fnDissolvingGroup): asks first, as the group panel's split
    /// button does (fnSplitGroupAlert); the yes comes back as ConfirmSplitGroupToU3d.
    /// </summary>
    public void SplitGroupClick()
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse2D.SplitGroupClick", false);
        CSencesController.Instance.fnSplitGroupAlert();
    }

    /// <summary>
    /// Lines up the furniture picked in the align mode (ShareMethods.currentGroupObjs) by the
    /// alignment chosen (AlignController.curAlignType): a picked product in a group brings its
    /// top-level group, which moves as one; each moves by its footprint (GroupController's bounds
    /// from the products' places, angles and sizes) so that its edge or centre meets the line of
    /// them all. Fewer than two pieces are left as they are. The step is recorded for undo
    /// (SetAlign, with the products and groups as they were).
    /// </summary>
    public void SetFurnitureAlignLocation()
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHouse2D.SetFurnitureAlignLocation", false);
        SetAlignType alignType = AlignController.Instance.curAlignType;
        if (alignType == null || string.IsNullOrEmpty(alignType.alignType))
        {
            return;
        }
        List<List<string>> pieces = new List<List<string>>();
        List<HouseGroupProduct> pieceGroups = new List<HouseGroupProduct>();
        List<HouseGroupProduct> groups = new List<HouseGroupProduct>();
        foreach (GameObject obj in ShareMethods.shareMethods.currentGroupObjs)
        {
            RoomProductDto dto = obj == null ? null : FindProduct(obj.name);
            if (dto == null || pieces.Exists(p => p.Contains(dto.gUID)))
            {
                continue;
            }
            HouseGroupProduct group;
            HouseGroupProduct topGroup;
            GroupController.Instance.GetProductInGroupAndLevel1Group(dto.gUID, out group, out topGroup);
            pieces.Add(topGroup != null ? GroupController.Instance.GetGroupAllSubProduct(topGroup) : new List<string> { dto.gUID });
            pieceGroups.Add(topGroup);
            if (topGroup != null)
            {
                groups.AddRange(GroupController.Instance.GroupAndSubGroups(topGroup));
            }
        }
        if (pieces.Count < 2)
        {
            return;
        }
        Vector2[] mins = new Vector2[pieces.Count];
        Vector2[] maxs = new Vector2[pieces.Count];
        Vector2[] centres = new Vector2[pieces.Count];
        for (int i = 0; i < pieces.Count; i++)
        {
            GroupController.Instance.getMinAndMaxPointInGroup(null, pieces[i], out maxs[i], out mins[i], out centres[i]);
        }
        float minX = mins[0].x, minY = mins[0].y, maxX = maxs[0].x, maxY = maxs[0].y;
        for (int i = 1; i < pieces.Count; i++)
        {
            minX = Mathf.Min(minX, mins[i].x);
            minY = Mathf.Min(minY, mins[i].y);
            maxX = Mathf.Max(maxX, maxs[i].x);
            maxY = Mathf.Max(maxY, maxs[i].y);
        }
        List<RoomProductDto> products = new List<RoomProductDto>();
        foreach (List<string> piece in pieces)
        {
            foreach (string guid in piece)
            {
                RoomProductDto dto = FindProduct(guid);
                if (dto != null)
                {
                    products.Add(dto);
                }
            }
        }
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SetAlign, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, products, null, null, null, null, null, null, groups);
        for (int i = 0; i < pieces.Count; i++)
        {
            Vector2 move = Vector2.zero;
            switch (alignType.alignType)
            {
                case "left": move.x = minX - mins[i].x; break;
                case "right": move.x = maxX - maxs[i].x; break;
                case "top": move.y = maxY - maxs[i].y; break;
                case "bottom": move.y = minY - mins[i].y; break;
                case "horizontal": move.y = (minY + maxY) / 2f - centres[i].y; break;
                case "vertical": move.x = (minX + maxX) / 2f - centres[i].x; break;
            }
            foreach (string guid in pieces[i])
            {
                MoveProductBy(FindProduct(guid), move);
            }
            if (pieceGroups[i] != null)
            {
                foreach (HouseGroupProduct group in GroupController.Instance.GroupAndSubGroups(pieceGroups[i]))
                {
                    MoveGroupBy(group, move);
                }
                FurnitureSize2D.Instance.GroupSetLabels(pieceGroups[i]);
            }
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
    }

    /// <summary>A product's record and its 2D and 3D objects moved by a plan offset.</summary>
    void MoveProductBy(RoomProductDto dto, Vector2 move)
    {
        if (dto == null || string.IsNullOrEmpty(dto.coordinate))
        {
            return;
        }
        string[] c = dto.coordinate.Split('_');
        Vector2 p = new Vector2(float.Parse(c[0]), float.Parse(c[1])) + move;
        dto.coordinate = p.x.ToString() + "_" + p.y.ToString();
        GameObject obj2D = ShareMethods.GetProductGObj(dto.gUID);
        if (obj2D != null)
        {
            obj2D.transform.localPosition = new Vector3(p.x, p.y, obj2D.transform.localPosition.z);
            FurnitureSize2D.Instance.SetFurnitureLabel(obj2D.transform);
        }
        GameObject obj3D = ShareMethods.GetProduct3DGObj(dto.gUID);
        if (obj3D != null)
        {
            obj3D.transform.localPosition = new Vector3(p.x / ShareMethods.exceptNum, obj3D.transform.localPosition.y, p.y / ShareMethods.exceptNum);
        }
    }

    /// <summary>A group's coordinate and its 2D and 3D nodes moved by a plan offset.</summary>
    void MoveGroupBy(HouseGroupProduct group, Vector2 move)
    {
        if (string.IsNullOrEmpty(group.coordinate))
        {
            return;
        }
        string[] c = group.coordinate.Split('_');
        Vector2 p = new Vector2(float.Parse(c[0]), float.Parse(c[1])) + move;
        group.coordinate = p.x.ToString() + "_" + p.y.ToString();
        GameObject node2D = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
        if (node2D != null)
        {
            node2D.transform.localPosition = new Vector3(p.x, p.y, node2D.transform.localPosition.z);
        }
        GameObject node3D = GroupController.Instance.getGroupNodeObjIn3D(group.GUID);
        if (node3D != null)
        {
            node3D.transform.localPosition = new Vector3(p.x / ShareMethods.exceptNum, node3D.transform.localPosition.y, p.y / ShareMethods.exceptNum);
        }
    }
}
