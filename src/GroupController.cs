using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Furniture groups of the design (ShareMethods.currentProgramData.groupProductList): a group
/// lists its products' GUIDs in Products and may sit in a parent group (ParentGUID). Finds the
/// group of a product, the products of a group, and the parent node objects that hold a group's
/// products in the 2D plan and the 3D scene (kept in ShareMethods.allGroupParentNodesIn2D/In3D,
/// each named after its group's GUID).
/// </summary>
public class GroupController : MonoBehaviour
{
    public static GroupController Instance;

    /// <summary>Whether the "add to group" selection mode is on (openOrCloseAddGroup).</summary>
    [HideInInspector]
    public bool isOpenAddGroup;

    /// <summary>Whether the rotate handle's drag under way has recorded its turn for undo, and the group it turns.</summary>
    bool handleTurnRecorded;
    HouseGroupProduct handleTurnGroup;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (DrawRoomScript.drawRoomScript == null || !DrawRoomScript.drawRoomScript.isDrag2DArrow)
        {
            if (handleTurnGroup != null)
            {
                FitToMembers(handleTurnGroup);
            }
            handleTurnRecorded = false;
            handleTurnGroup = null;
        }
    }

    static List<HouseGroupProduct> Groups
    {
        get
        {
            if (ShareMethods.currentProgramData == null)
            {
                return null;
            }
            return ShareMethods.currentProgramData.groupProductList;
        }
    }

    static bool IsLive(HouseGroupProduct group)
    {
        return group != null && group.DeleteStatus != 1;
    }

    /// <summary>
    /// The group that lists productGUID (group) and the outermost group above it, reached through
    /// ParentGUID (topGroup); both are the same group when it has no parent, and both are null
    /// when the product is in no group.
    /// </summary>
    public void GetProductInGroupAndLevel1Group(string productGUID, out HouseGroupProduct group, out HouseGroupProduct topGroup)
    {
        group = null;
        topGroup = null;
        List<HouseGroupProduct> groups = Groups;
        if (string.IsNullOrEmpty(productGUID) || groups == null)
        {
            return;
        }
        foreach (HouseGroupProduct item in groups)
        {
            if (IsLive(item) && item.Products != null && item.Products.Contains(productGUID))
            {
                group = item;
                break;
            }
        }
        if (group == null)
        {
            return;
        }
        topGroup = group;
        // The depth guard stops a malformed chain of parents that loops back on itself.
        for (int depth = 0; depth < 32 && !string.IsNullOrEmpty(topGroup.ParentGUID); depth++)
        {
            HouseGroupProduct parent = GetHouseGroupProductByGUID(topGroup.ParentGUID, false);
            if (parent == null || parent == topGroup)
            {
                break;
            }
            topGroup = parent;
        }
    }

    /// <summary>
    /// The live group with this GUID; null when there is none (logged unless isLog is false, as
    /// callers do when the GUID may name a product rather than a group).
    /// </summary>
    public HouseGroupProduct GetHouseGroupProductByGUID(string guid, bool isLog = true)
    {
        List<HouseGroupProduct> groups = Groups;
        if (!string.IsNullOrEmpty(guid) && groups != null)
        {
            foreach (HouseGroupProduct item in groups)
            {
                if (IsLive(item) && item.GUID == guid)
                {
                    return item;
                }
            }
        }
        if (isLog)
        {
            Debug.Log("GroupController.GetHouseGroupProductByGUID: no group " + guid);
        }
        return null;
    }

    /// <summary>GUIDs of every product in the group and in the groups nested in it.</summary>
    public List<string> GetGroupAllSubProduct(HouseGroupProduct group)
    {
        List<string> result = new List<string>();
        CollectSubProducts(group, result, 0);
        return result;
    }

    void CollectSubProducts(HouseGroupProduct group, List<string> result, int depth)
    {
        if (!IsLive(group) || depth > 32)
        {
            return;
        }
        if (group.Products != null)
        {
            foreach (string guid in group.Products)
            {
                if (!string.IsNullOrEmpty(guid) && !result.Contains(guid))
                {
                    result.Add(guid);
                }
            }
        }
        List<HouseGroupProduct> groups = Groups;
        if (groups == null)
        {
            return;
        }
        foreach (HouseGroupProduct item in groups)
        {
            if (IsLive(item) && item != group && item.ParentGUID == group.GUID)
            {
                CollectSubProducts(item, result, depth + 1);
            }
        }
    }

    static GameObject FindNode(List<GameObject> nodes, string guid)
    {
        if (nodes == null || string.IsNullOrEmpty(guid))
        {
            return null;
        }
        for (int i = nodes.Count - 1; i >= 0; i--)
        {
            GameObject node = nodes[i];
            if (node == null)
            {
                // A destroyed node is dropped from the list.
                nodes.RemoveAt(i);
                continue;
            }
            if (node.name == guid)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>The 2D parent node of the group with this GUID, or null.</summary>
    public GameObject getGroupNodeObjIn2D(string guid)
    {
        return ShareMethods.shareMethods == null ? null : FindNode(ShareMethods.shareMethods.allGroupParentNodesIn2D, guid);
    }

    /// <summary>The 3D parent node of the group with this GUID, or null.</summary>
    public GameObject getGroupNodeObjIn3D(string guid)
    {
        return ShareMethods.shareMethods == null ? null : FindNode(ShareMethods.shareMethods.allGroupParentNodesIn3D, guid);
    }

    /// <summary>
    /// Makes the 3D parent node of a group under the furniture root, at the group's coordinate
    /// ("x_z" in plan units) and marginFloor height, scaled by exceptNum as products are.
    /// </summary>
    public void addGroupParentNodeIn3D(HouseGroupProduct group)
    {
        if (group == null || ShareMethods.shareMethods == null || getGroupNodeObjIn3D(group.GUID) != null)
        {
            return;
        }
        GameObject node = new GameObject(group.GUID);
        if (GlobalObject.furniturePanel != null)
        {
            node.transform.parent = GlobalObject.furniturePanel.transform;
        }
        node.transform.localPosition = GroupLocalPosition3D(group);
        node.transform.localScale = Vector3.one;
        ShareMethods.shareMethods.allGroupParentNodesIn3D.Add(node);
    }

    static Vector3 GroupLocalPosition3D(HouseGroupProduct group)
    {
        float x = 0f;
        float z = 0f;
        if (!string.IsNullOrEmpty(group.coordinate))
        {
            string[] coords = group.coordinate.Split('_');
            if (coords.Length >= 2)
            {
                float.TryParse(coords[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                float.TryParse(coords[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out z);
            }
        }
        return new Vector3(x / ShareMethods.exceptNum, (float)group.marginFloor / ShareMethods.exceptNum, z / ShareMethods.exceptNum);
    }

    /// <summary>
    /// After a plan is read: makes sure every live group has its 2D parent node (named after the
    /// group, in the plan beside its products, at the group's coordinate) and drops nodes whose group is gone.
    /// </summary>
    public void setGroupLevel2D()
    {
        if (ShareMethods.shareMethods == null)
        {
            return;
        }
        List<GameObject> nodes = ShareMethods.shareMethods.allGroupParentNodesIn2D;
        List<HouseGroupProduct> groups = Groups;
        for (int i = nodes.Count - 1; i >= 0; i--)
        {
            if (nodes[i] == null || GetHouseGroupProductByGUID(nodes[i].name, false) == null)
            {
                if (nodes[i] != null)
                {
                    Destroy(nodes[i]);
                }
                nodes.RemoveAt(i);
            }
        }
        if (groups == null)
        {
            return;
        }
        foreach (HouseGroupProduct group in groups)
        {
            if (!IsLive(group) || getGroupNodeObjIn2D(group.GUID) != null)
            {
                continue;
            }
            GameObject node = new GameObject(group.GUID);
            if (DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.houseParent != null)
            {
                node.transform.SetParent(DrawRoomScript.drawRoomScript.houseParent.transform, false);
            }
            node.transform.localScale = Vector3.one;
            nodes.Add(node);
        }
        // each node stands at its group's coordinate, turned by its angle (the handle stands on it and turns about it)
        foreach (GameObject node in nodes)
        {
            HouseGroupProduct group = GetHouseGroupProductByGUID(node.name, false);
            if (group != null && !string.IsNullOrEmpty(group.coordinate))
            {
                Vector2 c = Coordinate(group.coordinate);
                node.transform.localPosition = new Vector3(c.x, c.y, node.transform.localPosition.z);
                node.transform.localRotation = Quaternion.Euler(0, 0, (float)group.angel);
            }
        }
    }

    /// <summary>
    /// Footprint bounds of products (by GUID; the group's products when the list is null), from
    /// each product's coordinate and angle and its realSize (mm, furnitureScale to a plan unit).
    /// </summary>
    public void getMinAndMaxPointInGroup(HouseGroupProduct group, List<string> productGUIDs, out Vector2 maxPoint, out Vector2 minPoint, out Vector2 center)
    {
        if (productGUIDs == null)
        {
            productGUIDs = GetGroupAllSubProduct(group);
        }
        bool any = false;
        float minX = 0, minY = 0, maxX = 0, maxY = 0;
        MathD math = DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.shareMathD != null ? DrawRoomScript.drawRoomScript.shareMathD : new MathD();
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.RoomProductDtoList != null)
        {
            foreach (RoomProductDto dto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (dto == null || dto.DeleteStatus == 1 || !productGUIDs.Contains(dto.gUID) || string.IsNullOrEmpty(dto.coordinate))
                {
                    continue;
                }
                string[] coords = dto.coordinate.Split('_');
                if (coords.Length < 2)
                {
                    continue;
                }
                Vector2 c = new Vector2(math.StringToFloat(coords[0]), math.StringToFloat(coords[1]));
                float length = 0f, width = 0f;
                if (!string.IsNullOrEmpty(dto.realSize))
                {
                    string[] size = dto.realSize.Split('_');
                    if (size.Length >= 2)
                    {
                        length = math.StringToFloat(size[0]) / ShareMethods.furnitureScale;
                        width = math.StringToFloat(size[1]) / ShareMethods.furnitureScale;
                    }
                }
                foreach (Vector2 p in math.RotateAngleSolveFourVertex(length, width, c, (float)dto.angle * Mathf.Deg2Rad))
                {
                    if (!any)
                    {
                        minX = maxX = p.x;
                        minY = maxY = p.y;
                        any = true;
                    }
                    minX = Mathf.Min(minX, p.x);
                    minY = Mathf.Min(minY, p.y);
                    maxX = Mathf.Max(maxX, p.x);
                    maxY = Mathf.Max(maxY, p.y);
                }
            }
        }
        minPoint = new Vector2(minX, minY);
        maxPoint = new Vector2(maxX, maxY);
        center = new Vector2((minX + maxX) / 2f, (minY + maxY) / 2f);
    }

    /// <summary>Turns the "add to group" selection mode on ("0", from TopOpratePanel) or off ("1", CombinePanel's cancel); off, nothing stays picked.</summary>
    public void openOrCloseAddGroup(string value)
    {
        isOpenAddGroup = value == "0";
        ShareMethods.shareMethods.isAddProductGroup = isOpenAddGroup;
        if (!isOpenAddGroup)
        {
            ShareMethods.shareMethods.currentGroupObjs.Clear();
            ShareMethods.shareMethods.currentGroupObjs3D.Clear();
            ShareMethods.shareMethods.currentGroupInRoomGUID = "";
        }
    }

    /// <summary>
    /// CombinePanel's "complete" (fnAddGroupOK): the products picked in the add-to-group mode
    /// (ShareMethods.currentGroupObjs, all in one room) become a new top-level group (Level 1);
    /// a picked product that is already grouped brings its whole top-level group, which is nested
    /// under the new one (ParentGUID, its levels one deeper). Fewer than two members make no
    /// group. Recorded for undo (AddGroup: the group only, its products stay when it is taken
    /// back). The selection is then cleared and the add-to-group mode ends.
    /// </summary>
    public void confirmCreateGroup(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.confirmCreateGroup " + json, false);
        List<HouseGroupProduct> groups = Groups;
        if (groups == null)
        {
            return;
        }
        List<string> products = new List<string>();
        List<HouseGroupProduct> subGroups = new List<HouseGroupProduct>();
        foreach (GameObject obj in ShareMethods.shareMethods.currentGroupObjs)
        {
            RoomProductDto product = obj != null ? ShareMethods.GetProductDataByGUID(obj.name) : null;
            if (product == null || product.DeleteStatus == 1)
            {
                continue;
            }
            HouseGroupProduct group;
            HouseGroupProduct topGroup;
            GetProductInGroupAndLevel1Group(product.gUID, out group, out topGroup);
            if (topGroup != null)
            {
                if (!subGroups.Contains(topGroup))
                {
                    subGroups.Add(topGroup);
                }
            }
            else if (!products.Contains(product.gUID))
            {
                products.Add(product.gUID);
            }
        }
        if (products.Count + subGroups.Count < 2)
        {
            EndAddGroup();
            return;
        }
        HouseGroupProduct newGroup = new HouseGroupProduct();
        newGroup.GUID = Guid.NewGuid().ToString();
        newGroup.Level = 1;
        newGroup.Products = products.ToArray();
        newGroup.RoomDtoGUID = ShareMethods.shareMethods.currentGroupInRoomGUID;
        newGroup.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        newGroup.FlipStatus = "00";
        foreach (HouseGroupProduct sub in subGroups)
        {
            sub.ParentGUID = newGroup.GUID;
            SetLevel(sub, 2, 0);
        }
        groups.Add(newGroup);
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 center;
        getMinAndMaxPointInGroup(newGroup, GetGroupAllSubProduct(newGroup), out maxPoint, out minPoint, out center);
        newGroup.coordinate = center.x + "_" + center.y;
        newGroup.realSize = (maxPoint.x - minPoint.x) + "_" + (maxPoint.y - minPoint.y);
        if (ShareMethods.is3D)
        {
            // in 3D the step goes to the 3D history, as a group deleted in 3D (delGroup): the group as it was before, not there
            newGroup.DeleteStatus = 1;
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, newGroup);
            newGroup.DeleteStatus = 0;
            addGroupParentNodeIn3D(newGroup);   // its 3D node, as its members' 3D build makes it
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddGroup, new List<HouseGroupProduct> { newGroup }, null);
        }
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        EndAddGroup();
        setGroupLevel2D();
        CUserInterface.fnAddGroupComplete(newGroup.GUID);
    }

    /// <summary>A group's level and, one deeper each, the levels of the groups nested in it.</summary>
    void SetLevel(HouseGroupProduct group, int level, int depth)
    {
        group.Level = level;
        List<HouseGroupProduct> groups = Groups;
        if (groups == null || depth > 32)
        {
            return;
        }
        foreach (HouseGroupProduct item in groups)
        {
            if (IsLive(item) && item != group && item.ParentGUID == group.GUID)
            {
                SetLevel(item, level + 1, depth + 1);
            }
        }
    }

    /// <summary>Clears the add-to-group selection and ends the mode.</summary>
    void EndAddGroup()
    {
        openOrCloseAddGroup("1");
    }

    /// <summary>
    /// Splits the top-level group of a product (productObj, else the chosen product in 2D or 3D):
    /// the group is marked deleted, and the groups nested in it become top-level groups (Level 1).
    /// Its products stay in the plan where they are, but for a chair array taken back by undo
    /// (chairArrayMsg): its copies are then marked deleted. (isInsertUndoAndRedo: the callers'
    /// undo flag; undo keeps the plan-changed flag only.)
    /// </summary>
    public void splitGroup(bool isInsertUndoAndRedo = true, ChairArrayMessage chairArrayMsg = null, GameObject productObj = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.splitGroup", false);
        if (productObj == null)
        {
            productObj = ShareMethods.is3D ? CHouse3D.cHouse3D.currentChooseProduct : DrawRoomScript.drawRoomScript.currentChooseProduct;
        }
        if (productObj == null)
        {
            return;
        }
        HouseGroupProduct group;
        HouseGroupProduct topGroup;
        GetProductInGroupAndLevel1Group(productObj.name.Split('_')[0], out group, out topGroup);
        if (topGroup == null)
        {
            return;
        }
        if (chairArrayMsg != null)
        {
            // a chair array taken back: its copies leave the plan, the chair it was made of stays
            foreach (RoomProductDto dto in MemberDtos(topGroup))
            {
                if (chairArrayMsg.IsGroup || dto.gUID != chairArrayMsg.ChairArrayNodeGUID)
                {
                    dto.DeleteStatus = 1;
                    GameObject obj2D = ShareMethods.GetProductGObj(dto.gUID);
                    if (obj2D != null) obj2D.SetActive(false);
                    GameObject obj3D = ShareMethods.GetProduct3DGObj(dto.gUID);
                    if (obj3D != null) obj3D.SetActive(false);
                }
            }
        }
        List<HouseGroupProduct> groups = Groups;
        foreach (HouseGroupProduct item in groups)
        {
            if (IsLive(item) && item != topGroup && item.ParentGUID == topGroup.GUID)
            {
                item.ParentGUID = null;
                SetLevel(item, 1, 0);
            }
        }
        topGroup.DeleteStatus = 1;
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        setGroupLevel2D();
    }

    /// <summary>The outermost group above this one (itself when it has no parent).</summary>
    HouseGroupProduct TopOf(HouseGroupProduct group)
    {
        HouseGroupProduct top = group;
        for (int depth = 0; top != null && depth < 32 && !string.IsNullOrEmpty(top.ParentGUID); depth++)
        {
            HouseGroupProduct parent = GetHouseGroupProductByGUID(top.ParentGUID, false);
            if (parent == null || parent == top)
            {
                break;
            }
            top = parent;
        }
        return top;
    }

    /// <summary>The group and the live groups nested in it.</summary>
    public List<HouseGroupProduct> GroupAndSubGroups(HouseGroupProduct group)
    {
        List<HouseGroupProduct> result = new List<HouseGroupProduct>();
        if (!IsLive(group))
        {
            return result;
        }
        result.Add(group);
        List<HouseGroupProduct> groups = Groups;
        for (int i = 0; i < result.Count && i < 64; i++)
        {
            foreach (HouseGroupProduct item in groups)
            {
                if (IsLive(item) && !result.Contains(item) && item.ParentGUID == result[i].GUID)
                {
                    result.Add(item);
                }
            }
        }
        return result;
    }

    /// <summary>The live records of every product in the group and its nested groups.</summary>
    List<RoomProductDto> MemberDtos(HouseGroupProduct group)
    {
        List<RoomProductDto> result = new List<RoomProductDto>();
        foreach (string guid in GetGroupAllSubProduct(group))
        {
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
            if (dto != null && dto.DeleteStatus != 1)
            {
                result.Add(dto);
            }
        }
        return result;
    }

    static Vector2 Coordinate(string coordinate)
    {
        float x = 0f, y = 0f;
        if (!string.IsNullOrEmpty(coordinate))
        {
            string[] c = coordinate.Split('_');
            if (c.Length >= 2)
            {
                float.TryParse(c[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
                float.TryParse(c[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
            }
        }
        return new Vector2(x, y);
    }

    /// <summary>
    /// Puts a member's 2D and 3D objects where its record says, as the single-product steps do:
    /// the plan object at x_y turned by angle about z, the 3D object at x/exceptNum, marginFloor,
    /// y/exceptNum with its model (child 0) turned to 180 - angle.
    /// </summary>
    static void PlaceMember(RoomProductDto dto)
    {
        Vector2 c = Coordinate(dto.coordinate);
        GameObject obj2D = ShareMethods.GetProductGObj(dto.gUID);
        if (obj2D != null)
        {
            obj2D.transform.localPosition = new Vector3(c.x, c.y, obj2D.transform.localPosition.z);
            obj2D.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)dto.angle));
            if (FurnitureSize2D.Instance != null)
            {
                FurnitureSize2D.Instance.SetFurnitureLabel(obj2D.transform);
            }
        }
        GameObject obj3D = ShareMethods.GetProduct3DGObj(dto.gUID);
        if (obj3D != null)
        {
            obj3D.transform.localPosition = new Vector3(c.x / ShareMethods.exceptNum, obj3D.transform.localPosition.y, c.y / ShareMethods.exceptNum);
            if (dto.categoryID == 7333 || dto.categoryID == 22300 || obj3D.transform.childCount == 0)
            {
                obj3D.transform.localEulerAngles = new Vector3(0, -(float)dto.angle + 180, 0);
            }
            else
            {
                obj3D.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)dto.angle + 180, 0);
            }
        }
    }

    /// <summary>A group's coordinate and footprint from its products, as confirmCreateGroup sets them.</summary>
    void RefreshGroupBounds(HouseGroupProduct group)
    {
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 center;
        getMinAndMaxPointInGroup(group, GetGroupAllSubProduct(group), out maxPoint, out minPoint, out center);
        group.coordinate = center.x + "_" + center.y;
        group.realSize = (maxPoint.x - minPoint.x) + "_" + (maxPoint.y - minPoint.y);
    }

    static double NormalAngle(double angle)
    {
        angle = angle % 360;
        if (angle > 180) angle -= 360;
        if (angle <= -180) angle += 360;
        return angle;
    }

    /// <summary>
    /// A copy of a product (a new GUID, its links to other products cleared) put at a plan point
    /// and angle in the room there, as a dropped product is placed: its record joins the plan and
    /// the room, and its loading box is made and its download started.
    /// </summary>
    public RoomProductDto AddProductCopy(RoomProductDto source, Vector2 pos, double angle)
    {
        RoomProductDto copy = source.Clone();
        copy.gUID = Guid.NewGuid().ToString();
        copy.BeddingGUID = "";
        copy.clearOnProductGUIDList();
        copy.UpProductGUID = "";
        copy.GroupGUID = null;
        copy.DeleteStatus = 0;
        copy.coordinate = pos.x + "_" + pos.y;
        copy.angle = NormalAngle(angle);
        string roomGUID = ShareMethods.GetLoactionInRoomInside(pos);
        if (roomGUID != null)
        {
            copy.RoomDtoGuid = roomGUID;
        }
        ShareMethods.currentProgramData.RoomProductDtoList.Add(copy);
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(copy.RoomDtoGuid);
        if (room != null && !room.RoomProductDtoGUIDList.Contains(copy.gUID))
        {
            room.RoomProductDtoGUIDList.Add(copy.gUID);
        }
        ShareMethods.shareMethods.addProToUsed(copy.productID);
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(copy, CSencesController.Instance.fnGetProducts(copy.productID), false);
        return copy;
    }

    /// <summary>Takes a product made for a preview out of the plan again: its record, its room's entry, its objects and loading boxes.</summary>
    public void RemoveProduct(RoomProductDto dto)
    {
        if (dto == null)
        {
            return;
        }
        ShareMethods.currentProgramData.RoomProductDtoList.Remove(dto);
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(dto.RoomDtoGuid);
        if (room != null)
        {
            room.RoomProductDtoGUIDList.Remove(dto.gUID);
        }
        ShareMethods.shareMethods.removeProToUsed(dto.productID);
        DownloadAndCreateAssect assect = DownloadAndCreateAssect.downloadAndCreateAssect;
        assect._2DLoadingBoxDic.Destroy(dto.gUID);
        assect._3DLoadingBoxDic.Destroy(dto.gUID);
        assect.waitingLoadDic.Remove(dto.gUID);
        assect.loadingBoxs.Remove(dto.gUID);
        GameObject obj2D = ShareMethods.GetProductGObj(dto.gUID);
        if (obj2D != null)
        {
            obj2D.name = obj2D.name + "_removed";
            Destroy(obj2D);
        }
        GameObject obj3D = ShareMethods.GetProduct3DGObj(dto.gUID);
        if (obj3D != null)
        {
            obj3D.name = obj3D.name + "_removed";
            Destroy(obj3D);
        }
    }

    /// <summary>
    /// Deletes a group as one: every product of the top-level group and of the groups nested in it
    /// is taken out of the plan as the single-product delete does (record marked deleted, its 2D
    /// and 3D objects hidden, no longer counted as used), and the groups are marked deleted. The
    /// step is recorded for undo (DeleteGroup, with the groups and products as they were; in 3D in
    /// the 3D history, ChangeGroup).
    /// </summary>
    public void delGroup(HouseGroupProduct group, HouseGroupProduct topGroup, bool is3D, bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.delGroup " + (topGroup != null ? topGroup.GUID : ""), false);
        HouseGroupProduct top = TopOf(topGroup ?? group);
        if (!IsLive(top))
        {
            return;
        }
        List<HouseGroupProduct> groups = GroupAndSubGroups(top);
        List<RoomProductDto> members = MemberDtos(top);
        if (isInsertUndoAndRedo && is3D)
        {
            // in 3D the step goes to the 3D history, as a product deleted in 3D (ChangeProduct.DeleteFurniture)
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeGroup, groups, members);
        }
        else if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteGroup, groups, members);
        }
        foreach (RoomProductDto dto in members)
        {
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(dto.gUID);
            ShareMethods.shareMethods.removeProToUsed(dto.productID);
            dto.DeleteStatus = 1;
            GameObject obj2D = ShareMethods.GetProductGObj(dto.gUID);
            if (obj2D != null)
            {
                if (FurnitureSize2D.Instance != null)
                {
                    FurnitureSize2D.Instance.DestroyLabel(obj2D.name);
                }
                obj2D.SetActive(false);
            }
            GameObject obj3D = ShareMethods.GetProduct3DGObj(dto.gUID);
            if (obj3D != null)
            {
                obj3D.SetActive(false);
            }
        }
        foreach (HouseGroupProduct item in groups)
        {
            item.DeleteStatus = 1;
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        setGroupLevel2D();
        if (is3D)
        {
            CHouse3D.cHouse3D.currentChooseProduct = null;
        }
        else
        {
            DrawRoomScript.drawRoomScript.currentChooseProduct = null;
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// Copies a group as one: each product of the top-level group (and of its nested groups) is
    /// copied as the single-product copy makes it (a new GUID, the links to other products
    /// cleared, its loading box and download started), one group width to the right of the group,
    /// or of the last copy when the same group is copied again; the groups are copied with new
    /// GUIDs around the copies. The copy is recorded for undo (CopyGroup).
    /// </summary>
    public IEnumerator copyGroup(HouseGroupProduct group, HouseGroupProduct topGroup, bool is3D, string lastCopyGUID, Vector2 lastCopyV2)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.copyGroup " + (topGroup != null ? topGroup.GUID : ""), false);
        HouseGroupProduct top = TopOf(topGroup ?? group);
        if (!IsLive(top))
        {
            yield break;
        }
        List<HouseGroupProduct> groups = GroupAndSubGroups(top);
        List<RoomProductDto> members = MemberDtos(top);
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 center;
        getMinAndMaxPointInGroup(top, null, out maxPoint, out minPoint, out center);
        float width = maxPoint.x - minPoint.x;
        Vector2 from = lastCopyGUID != null && lastCopyGUID == top.GUID ? lastCopyV2 : center;
        Vector2 newCenter = new Vector2(from.x + width, from.y);
        Vector2 offset = newCenter - center;
        ChangeProduct.Instance.setLastCopyGUIDAndV2(top.GUID, newCenter);

        Dictionary<string, string> newGUIDs = new Dictionary<string, string>();
        List<RoomProductDto> copies = new List<RoomProductDto>();
        foreach (RoomProductDto dto in members)
        {
            RoomProductDto copy = dto.Clone();
            copy.gUID = Guid.NewGuid().ToString();
            copy.BeddingGUID = "";
            copy.clearOnProductGUIDList();
            copy.UpProductGUID = "";
            Vector2 c = Coordinate(dto.coordinate) + offset;
            copy.coordinate = c.x + "_" + c.y;
            newGUIDs[dto.gUID] = copy.gUID;
            copies.Add(copy);
        }
        List<HouseGroupProduct> newGroups = new List<HouseGroupProduct>();
        foreach (HouseGroupProduct item in groups)
        {
            newGUIDs[item.GUID] = Guid.NewGuid().ToString();
        }
        foreach (HouseGroupProduct item in groups)
        {
            HouseGroupProduct copy = item.Clone();
            copy.GUID = newGUIDs[item.GUID];
            copy.ParentGUID = item == top || string.IsNullOrEmpty(item.ParentGUID) || !newGUIDs.ContainsKey(item.ParentGUID) ? null : newGUIDs[item.ParentGUID];
            copy.Products = item.Products == null ? new string[0] : item.Products.Where(p => newGUIDs.ContainsKey(p)).Select(p => newGUIDs[p]).ToArray();
            copy.FavoriteGroupGUID = null;
            copy.ChairArraymsg = null;
            Vector2 c = Coordinate(item.coordinate) + offset;
            copy.coordinate = c.x + "_" + c.y;
            newGroups.Add(copy);
        }
        foreach (RoomProductDto copy in copies)
        {
            string roomGUID = ShareMethods.GetLoactionInRoomInside(Coordinate(copy.coordinate));
            if (roomGUID != null)
            {
                copy.RoomDtoGuid = roomGUID;
            }
            ShareMethods.currentProgramData.RoomProductDtoList.Add(copy);
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(copy.RoomDtoGuid);
            if (room != null && !room.RoomProductDtoGUIDList.Contains(copy.gUID))
            {
                room.RoomProductDtoGUIDList.Add(copy.gUID);
            }
            ShareMethods.shareMethods.addProToUsed(copy.productID);
            // copied in 3D: its 3D box is named as its 3D object ("<GUID>_3D"), as a product dropped in 3D
            if (is3D && !ShareMethods.shareMethods.CheckRoomProductIsPinHua(copy))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(copy, CSencesController.Instance.fnGetProducts(copy.productID));
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(copy, CSencesController.Instance.fnGetProducts(copy.productID), false);
        }
        Groups.AddRange(newGroups);
        setGroupLevel2D();
        if (is3D)
        {
            foreach (HouseGroupProduct item in newGroups)
            {
                addGroupParentNodeIn3D(item);
            }
        }
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CopyGroup, newGroups, copies);
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        yield return null;
    }

    /// <summary>
    /// Mirrors a group as one (mirrorType: the group's new flip, "00"/"01"/"10"/"11" as a product's
    /// FlipStatus; its first figure flips across the plan's y axis, its second across the x axis).
    /// Each product is flipped as the single-product mirror flips it (MirrorOverturn on its 2D and
    /// 3D objects, its FlipStatus) and put at its mirror place about the group's centre with its
    /// angle mirrored. Recorded for undo (MirrorGroup) when asked.
    /// </summary>
    public void mirrorGroup(string mirrorType, HouseGroupProduct topGroup, HouseGroupProduct group, bool is3D, bool isRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.mirrorGroup " + mirrorType, false);
        HouseGroupProduct top = TopOf(topGroup ?? group);
        if (!IsLive(top) || string.IsNullOrEmpty(mirrorType) || mirrorType.Length < 2)
        {
            return;
        }
        string old = string.IsNullOrEmpty(top.FlipStatus) || top.FlipStatus.Length < 2 ? "00" : top.FlipStatus;
        bool flipX = old[0] != mirrorType[0];
        bool flipY = old[1] != mirrorType[1];
        if (!flipX && !flipY)
        {
            return;
        }
        List<HouseGroupProduct> groups = GroupAndSubGroups(top);
        List<RoomProductDto> members = MemberDtos(top);
        if (isRecord)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorGroup, groups, members);
        }
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 center;
        getMinAndMaxPointInGroup(top, null, out maxPoint, out minPoint, out center);
        foreach (RoomProductDto dto in members)
        {
            string flip = string.IsNullOrEmpty(dto.FlipStatus) || dto.FlipStatus.Length < 2 ? "00" : dto.FlipStatus;
            char fx = flipX ? (flip[0] == '1' ? '0' : '1') : flip[0];
            char fy = flipY ? (flip[1] == '1' ? '0' : '1') : flip[1];
            dto.FlipStatus = new string(new[] { fx, fy });
            Vector2 c = Coordinate(dto.coordinate);
            if (flipX)
            {
                c.x = 2 * center.x - c.x;
                dto.angle = NormalAngle(-dto.angle);
            }
            if (flipY)
            {
                c.y = 2 * center.y - c.y;
                dto.angle = NormalAngle(-dto.angle);
            }
            dto.coordinate = c.x + "_" + c.y;
            ChangeProduct.Instance.MirrorOverturn(dto.FlipStatus, ShareMethods.GetProductGObj(dto.gUID), false, false);
            ChangeProduct.Instance.MirrorOverturn(dto.FlipStatus, ShareMethods.GetProduct3DGObj(dto.gUID), true, false);
            PlaceMember(dto);
        }
        foreach (HouseGroupProduct item in groups)
        {
            item.FlipStatus = mirrorType;
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
    }

    /// <summary>
    /// Turns a group as one to the angle given (the group's angle, as a product's): every product
    /// of the top-level group turns by the change about the group's centre, as the single-product
    /// turn sets its objects. Recorded for undo (RotationGroup) when asked, and in the plan once a
    /// turn: a rotate handle's drag records the group as it was at its first step.
    /// </summary>
    public void rotateGroup(float angle, HouseGroupProduct group, HouseGroupProduct topGroup, bool is3D, bool isRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.rotateGroup " + angle, false);
        HouseGroupProduct top = TopOf(topGroup ?? group);
        if (!IsLive(top))
        {
            return;
        }
        float delta = (float)NormalAngle(angle - top.angel);
        if (Mathf.Abs(delta) < 0.01f)
        {
            return;
        }
        List<HouseGroupProduct> groups = GroupAndSubGroups(top);
        List<RoomProductDto> members = MemberDtos(top);
        bool handleDrag = !is3D && DrawRoomScript.drawRoomScript.isDrag2DArrow;
        if (isRecord || (!is3D && !handleDrag) || (handleDrag && !handleTurnRecorded))
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationGroup, groups, members);
        }
        handleTurnRecorded = handleDrag;
        Vector2 center = Coordinate(top.coordinate);
        float rad = delta * Mathf.Deg2Rad;
        float cos = Mathf.Cos(rad);
        float sin = Mathf.Sin(rad);
        foreach (RoomProductDto dto in members)
        {
            Vector2 d = Coordinate(dto.coordinate) - center;
            Vector2 c = center + new Vector2(d.x * cos - d.y * sin, d.x * sin + d.y * cos);
            dto.coordinate = c.x + "_" + c.y;
            dto.angle = NormalAngle(dto.angle + delta);
            PlaceMember(dto);
        }
        foreach (HouseGroupProduct item in groups)
        {
            item.angel = NormalAngle(item.angel + delta);
        }
        // the handle's drag turns about the same point to its end; then, as any other turn, the
        // groups take their new footprints (the nudge moves a group from the middle of its footprint)
        if (handleDrag)
        {
            handleTurnGroup = top;
        }
        else
        {
            FitToMembers(top);
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
    }

    /// <summary>A group and its nested groups take their products' footprints, their nodes with them.</summary>
    void FitToMembers(HouseGroupProduct top)
    {
        foreach (HouseGroupProduct item in GroupAndSubGroups(top))
        {
            RefreshGroupBounds(item);
            GameObject node2D = getGroupNodeObjIn2D(item.GUID);
            if (node2D != null)
            {
                Vector2 c = Coordinate(item.coordinate);
                node2D.transform.localPosition = new Vector3(c.x, c.y, node2D.transform.localPosition.z);
                node2D.transform.localRotation = Quaternion.Euler(0, 0, (float)item.angel);
            }
            GameObject node3D = getGroupNodeObjIn3D(item.GUID);
            if (node3D != null)
            {
                node3D.transform.localPosition = GroupLocalPosition3D(item);
            }
        }
    }

    /// <summary>
    /// The favourite-group button of the group panel: the top-level group of the chosen product,
    /// the groups nested in it and all their products go to the host (fnCurrentGroupDataToiOS,
    /// kept as UnityToPC.GroupsData) for ZFTools.FavrioutGroups to send.
    /// </summary>
    public void returnHostFavoritesGroupData(string productName)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.returnHostFavoritesGroupData " + productName, false);
        HouseGroupProduct group;
        HouseGroupProduct topGroup;
        GetProductInGroupAndLevel1Group(productName.Split('_')[0], out group, out topGroup);
        if (topGroup == null)
        {
            return;
        }
        FavoritesGroup data = new FavoritesGroup();
        data.groupList = GroupAndSubGroups(topGroup);
        data.groupProList = MemberDtos(topGroup);
        foreach (HouseGroupProduct item in data.groupList)
        {
            foreach (RoomProductDto dto in data.groupProList)
            {
                if (item.Products != null && item.Products.Contains(dto.gUID))
                {
                    dto.GroupGUID = item.GUID;
                }
            }
        }
        CUserInterface.fnCurrentGroupDataToiOS(Newtonsoft.Json.JsonConvert.SerializeObject(data));
    }

    /// <summary>
    /// The service's answer to a group favourite: the group (json: the favourited top-level group
    /// with its FavoriteGroupGUID) keeps the favourite's GUID; an empty json (the favourite was
    /// cancelled) clears it from the chosen product's group.
    /// </summary>
    public void favoritesGroupSuccess(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.favoritesGroupSuccess " + json, false);
        if (!string.IsNullOrEmpty(json))
        {
            HouseGroupProduct answer = Newtonsoft.Json.JsonConvert.DeserializeObject<HouseGroupProduct>(json);
            HouseGroupProduct live = answer != null ? GetHouseGroupProductByGUID(answer.GUID) : null;
            if (live != null)
            {
                live.FavoriteGroupGUID = answer.FavoriteGroupGUID;
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
            }
            return;
        }
        GameObject chosen = ShareMethods.is3D ? CHouse3D.cHouse3D.currentChooseProduct : DrawRoomScript.drawRoomScript.currentChooseProduct;
        if (chosen == null)
        {
            return;
        }
        HouseGroupProduct group;
        HouseGroupProduct topGroup;
        GetProductInGroupAndLevel1Group(chosen.name.Split('_')[0], out group, out topGroup);
        if (topGroup != null)
        {
            topGroup.FavoriteGroupGUID = null;
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
        }
    }
}
