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

    void Awake()
    {
        Instance = this;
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
    /// group, under the plan anchor) and drops nodes whose group is gone.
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
            if (GlobalObject.houseAnchor != null)
            {
                node.transform.parent = GlobalObject.houseAnchor.transform;
            }
            node.transform.localScale = Vector3.one;
            nodes.Add(node);
        }
    }

    /// <summary>
    /// Footprint bounds of products (by GUID; the group's products when the list is null), from
    /// each product's coordinate, realSize and angle in plan units.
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
                        length = math.StringToFloat(size[0]);
                        width = math.StringToFloat(size[1]);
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

    /// <summary>Turns the "add to group" selection mode on ("0", from TopOpratePanel) or off ("1", CombinePanel's cancel).</summary>
    public void openOrCloseAddGroup(string value)
    {
        isOpenAddGroup = value == "0";
        ShareMethods.shareMethods.isAddProductGroup = isOpenAddGroup;
    }

    /// <summary>
    /// CombinePanel's "complete" (fnAddGroupOK): the products picked in the add-to-group mode
    /// (ShareMethods.currentGroupObjs, all in one room) become a new top-level group (Level 1);
    /// a picked product that is already grouped brings its whole top-level group, which is nested
    /// under the new one (ParentGUID, its levels one deeper). Fewer than two members make no
    /// group. The selection is then cleared and the add-to-group mode ends.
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
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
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
        ShareMethods.shareMethods.currentGroupObjs.Clear();
        ShareMethods.shareMethods.currentGroupObjs3D.Clear();
        ShareMethods.shareMethods.currentGroupInRoomGUID = "";
        openOrCloseAddGroup("1");
    }

    /// <summary>
    /// Splits the top-level group of a product (productObj, else the chosen product in 2D or 3D):
    /// the group is marked deleted, and the groups nested in it become top-level groups (Level 1).
    /// Its products stay in the plan where they are. (isInsertUndoAndRedo, chairArrayMsg: the
    /// callers' undo flag and chair-array message; undo keeps the plan-changed flag only.)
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

    // The members below edit groups (delete, copy, mirror, turn, favourite). Their work is done by
    // code that is not in the sources; each records the request in the log and leaves the design
    // unchanged.

    public void delGroup(HouseGroupProduct group, HouseGroupProduct topGroup, bool is3D, bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.delGroup " + (topGroup != null ? topGroup.GUID : ""), false);
    }

    public IEnumerator copyGroup(HouseGroupProduct group, HouseGroupProduct topGroup, bool is3D, string lastCopyGUID, Vector2 lastCopyV2)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.copyGroup " + (topGroup != null ? topGroup.GUID : ""), false);
        yield break;
    }

    public void mirrorGroup(string mirrorType, HouseGroupProduct topGroup, HouseGroupProduct group, bool is3D, bool isRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.mirrorGroup " + mirrorType, false);
    }

    public void rotateGroup(float angle, HouseGroupProduct group, HouseGroupProduct topGroup, bool is3D, bool isRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.rotateGroup " + angle, false);
    }

    public void returnHostFavoritesGroupData(string productName)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.returnHostFavoritesGroupData " + productName, false);
    }

    public void favoritesGroupSuccess(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GroupController.favoritesGroupSuccess " + json, false);
    }
}
