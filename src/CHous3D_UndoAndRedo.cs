using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Undo and redo history of the 3D view, kept like CHouse2D_UndoAndRedo's: each change inserts an
/// entry before it is made, entries after the cursor are dropped when a new one arrives, the list
/// is capped at maxUndoAndRedoNum, and the host's undo/redo buttons follow the cursor.
/// An entry keeps its type and a JSON copy of every plan record passed in (its state before the
/// change). Undo writes those copies back onto the live records in the plan and keeps the
/// current state for redo, then shows the restored records in the 3D view (Rebuild).
/// </summary>
public class CHous3D_UndoAndRedo : MonoBehaviour
{
    public static CHous3D_UndoAndRedo Instance;

    private static bool chouse3D_isRecordHave3D;

    /// <summary>
    /// Setting this to true also tells the host the solution changed; false only clears the flag.
    /// </summary>
    public static bool isRecordHave3D
    {
        get { return chouse3D_isRecordHave3D; }
        set
        {
            chouse3D_isRecordHave3D = value;
            if (chouse3D_isRecordHave3D && CSencesController.Instance != null)
            {
                CSencesController.Instance.fnSolutionIsChangedToHost();
            }
        }
    }

    /// <summary>Most entries kept; the oldest is dropped beyond this.</summary>
    public int maxUndoAndRedoNum = 50;

    /// <summary>Entries before this index are applied; entries at or after it wait for redo.</summary>
    [HideInInspector]
    public int curUndoAndRedoNum = 0;

    /// <summary>One plan record kept by an entry: its type and its JSON.</summary>
    public class RecordCopy
    {
        public System.Type type;
        public object live;
        public string json;
    }

    /// <summary>One step of the 3D history.</summary>
    public class My3DUndoAndRedoData
    {
        public ThreeDUndoOrRedoType type;
        public List<RecordCopy> records = new List<RecordCopy>();
        /// <summary>Other values passed in (strings, lists of text, product-ID maps), as given.</summary>
        public List<object> values = new List<object>();
    }

    readonly List<My3DUndoAndRedoData> _my3DUndoAndRedoList = new List<My3DUndoAndRedoData>();

    void Awake()
    {
        Instance = this;
    }

    static readonly System.Type[] planRecordTypes = { typeof(RoomProductDto), typeof(RoomWallDto), typeof(RoomDto), typeof(BoDaXianDto),
        typeof(RoomWallDoorDto), typeof(RoomWallWindowDto), typeof(RoomWallHoleDto), typeof(YaoXianDto),
        typeof(HouseGroupProduct), typeof(HouseUsedCustomImage) };

    static bool IsPlanRecord(object value)
    {
        return System.Array.Exists(planRecordTypes, t => t.IsInstanceOfType(value));
    }

    /// <summary>
    /// A wall's or a room's copy leaves out the plan records it holds (its doors, windows,
    /// openings, waist lines, border lines): they are records of their own, kept by the steps that
    /// change them, and a wall or room written back keeps them as the plan's objects.
    /// </summary>
    class OwnValues : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            System.Type[] item = property.PropertyType.GetGenericArguments();
            property.Ignored |= (member.DeclaringType == typeof(RoomWallDto) || member.DeclaringType == typeof(RoomDto))
                && item.Length == 1 && System.Array.IndexOf(planRecordTypes, item[0]) >= 0;
            return property;
        }
    }

    static readonly JsonSerializerSettings recordSettings = new JsonSerializerSettings
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ContractResolver = new OwnValues()
    };

    static void AddValue(My3DUndoAndRedoData data, object value)
    {
        if (value == null)
        {
            return;
        }
        if (IsPlanRecord(value))
        {
            data.records.Add(Copy(value));
            return;
        }
        System.Collections.IEnumerable list = value as System.Collections.IEnumerable;
        if (!(value is string) && list != null)
        {
            bool anyRecord = false;
            foreach (object item in list)
            {
                if (item != null && IsPlanRecord(item))
                {
                    data.records.Add(Copy(item));
                    anyRecord = true;
                }
            }
            if (anyRecord)
            {
                return;
            }
        }
        data.values.Add(value);
    }

    static RecordCopy Copy(object record)
    {
        return new RecordCopy
        {
            type = record.GetType(),
            live = record,
            json = JsonConvert.SerializeObject(record, recordSettings)
        };
    }

    /// <summary>
    /// Records a 3D change before it is made. The arguments after the type are the records and
    /// values the change touches, in the order each caller passes them (nulls are skipped).
    /// </summary>
    public void InsertOperation(ThreeDUndoOrRedoType type, object arg1 = null, object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHous3D_UndoAndRedo.InsertOperation type = " + type.ToString(), false);
        My3DUndoAndRedoData data = new My3DUndoAndRedoData();
        data.type = type;
        AddValue(data, arg1);
        AddValue(data, arg2);
        AddValue(data, arg3);
        AddValue(data, arg4);
        AddValue(data, arg5);
        Insert(data);
    }

    /// <summary>Records a batch replacement of products, doors, windows or holes (GUID → old / new product ID).</summary>
    public void InsertPCReplaceUndoAndRedo(ThreeDUndoOrRedoType type, Dictionary<string, string> oldProductDic, Dictionary<string, string> newProductDic)
    {
        My3DUndoAndRedoData data = new My3DUndoAndRedoData();
        data.type = type;
        data.values.Add(oldProductDic != null ? new Dictionary<string, string>(oldProductDic) : null);
        data.values.Add(newProductDic != null ? new Dictionary<string, string>(newProductDic) : null);
        Insert(data);
    }

    void Insert(My3DUndoAndRedoData data)
    {
        isRecordHave3D = true;
        // Entries waiting for redo are dropped when a new change arrives.
        if (curUndoAndRedoNum < _my3DUndoAndRedoList.Count)
        {
            _my3DUndoAndRedoList.RemoveRange(curUndoAndRedoNum, _my3DUndoAndRedoList.Count - curUndoAndRedoNum);
        }
        _my3DUndoAndRedoList.Add(data);
        if (_my3DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            _my3DUndoAndRedoList.RemoveAt(0);
        }
        curUndoAndRedoNum = _my3DUndoAndRedoList.Count;
        setUndoRedoStatus();
    }

    /// <summary>Tells the host whether undo and redo are possible now.</summary>
    public void setUndoRedoStatus()
    {
        UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
        data.canUndo = curUndoAndRedoNum > 0;
        data.canRedo = curUndoAndRedoNum < _my3DUndoAndRedoList.Count;
        if (CSencesController.Instance != null)
        {
            CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonConvert.SerializeObject(data));
        }
    }

    /// <summary>Undoes the entry before the cursor or redoes the one at it, then refreshes the buttons.</summary>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (curUndoAndRedoNum > 0 && curUndoAndRedoNum - 1 < _my3DUndoAndRedoList.Count)
            {
                Swap(_my3DUndoAndRedoList[curUndoAndRedoNum - 1]);
                Rebuild(_my3DUndoAndRedoList[curUndoAndRedoNum - 1], true);
                curUndoAndRedoNum--;
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            if (curUndoAndRedoNum < _my3DUndoAndRedoList.Count)
            {
                Swap(_my3DUndoAndRedoList[curUndoAndRedoNum]);
                Rebuild(_my3DUndoAndRedoList[curUndoAndRedoNum], false);
                curUndoAndRedoNum++;
            }
        }
        isRecordHave3D = true;
        setUndoRedoStatus();
    }

    /// <summary>
    /// Writes each kept copy back onto its live record and keeps the record's present state in
    /// its place, so the same entry serves undo and redo in turn.
    /// </summary>
    static void Swap(My3DUndoAndRedoData data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHous3D_UndoAndRedo apply type = " + data.type.ToString(), false);
        foreach (RecordCopy copy in data.records)
        {
            if (copy.live == null)
            {
                continue;
            }
            string present = JsonConvert.SerializeObject(copy.live, recordSettings);
            JsonConvert.PopulateObject(copy.json, copy.live, recordSettings);
            copy.json = present;
        }
    }

    /// <summary>
    /// Shows the records an entry wrote back in the 3D view, as the code of each change builds
    /// them: a product (an added one removed by undo), a room's floor and ceiling finishes, a
    /// wall's openings, finishes and lines, a border line, a waist line, a door, window or
    /// opening in its wall; a batch replacement replaced back (undo) or again (redo).
    /// </summary>
    static void Rebuild(My3DUndoAndRedoData data, bool isUndo)
    {
        if (data.type == ThreeDUndoOrRedoType.AddSuDa)
        {
            // an AI sample room: the plan as before the sample (undo) or with it (redo), brought back as
            // AIRoomManager's cancel does (the room's loading boxes and products cleared, the plan read
            // back, the room made again)
            string roomGUID = ((RoomDto)data.records[0].live).gUID;
            string present = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
            foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product != null && product.RoomDtoGuid == roomGUID)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Destroy(product.gUID);
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(product.gUID);
                }
            }
            FastLoadShowRoom.current.ClearChooseRoomAllProduct(ShareMethods.GetRoomDtoDataByGUID(roomGUID));
            ShareMethods.currentProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>((string)data.values[0]);
            data.values[0] = present;
            AIRoomManager.current.RestoreRoomClearFrontProduct(ShareMethods.GetRoomDtoDataByGUID(roomGUID));
            return;
        }
        foreach (RecordCopy copy in data.records)
        {
            RoomWallDoorDto door = copy.live as RoomWallDoorDto;
            RoomWallWindowDto window = copy.live as RoomWallWindowDto;
            RoomWallHoleDto hole = copy.live as RoomWallHoleDto;
            if (copy.live is RoomProductDto)
            {
                RebuildProduct((RoomProductDto)copy.live, isUndo && data.type == ThreeDUndoOrRedoType.AddFurniture);
            }
            else if (copy.live is RoomDto)
            {
                RebuildRoom((RoomDto)copy.live);
            }
            else if (copy.live is RoomWallDto)
            {
                RebuildWall((RoomWallDto)copy.live);
            }
            else if (copy.live is BoDaXianDto)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian((BoDaXianDto)copy.live, false);
            }
            else if (copy.live is YaoXianDto)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian((YaoXianDto)copy.live);
            }
            else if (copy.live is HouseGroupProduct)
            {
                RebuildGroup((HouseGroupProduct)copy.live);
            }
            else if (copy.live is HouseUsedCustomImage)
            {
                // a user's picture made again as the 3D build makes it, or gone when deleted
                HouseUsedCustomImage image = (HouseUsedCustomImage)copy.live;
                if (image.State == 1)
                {
                    Destroy(ShareMethods.GetSubGameObjectOnAllChildrenBySubName(CHouse3D.cHouse3D.gameObject, image.gUID));
                }
                else
                {
                    Instance.StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(image, true, false));
                }
            }
            else if (door != null)
            {
                RebuildOpening(door.gUID, 1, door.doorProductID, door.DeleteStatus, door.realSize, door.wallGUID, door.backWallGUID);
            }
            else if (window != null)
            {
                RebuildOpening(window.gUID, 2, window.doorProductID, window.DeleteStatus, window.realSize, window.wallGUID, window.backWallGUID);
            }
            else if (hole != null)
            {
                RebuildOpening(hole.gUID, 3, hole.doorProductID, hole.DeleteStatus, hole.realSize, hole.wallGUID, hole.backWallGUID);
            }
        }
        if (data.type >= ThreeDUndoOrRedoType.PCReplace_Product && data.type <= ThreeDUndoOrRedoType.PCReplace_Hole)
        {
            // as CHouse2D_UndoAndRedo's batch steps: each GUID takes its product of before (undo) or after (redo)
            foreach (KeyValuePair<string, string> item in (Dictionary<string, string>)data.values[isUndo ? 0 : 1])
            {
                Products product = CSencesController.Instance.fnGetProducts(item.Value);
                if (data.type == ThreeDUndoOrRedoType.PCReplace_Product)
                {
                    DragEndCreateLoadingBox.replaceProductData(product, item.Key);
                }
                else
                {
                    DragEndCreateLoadingBox.replaceDoorWinHoleData(product, item.Key, false, data.type - ThreeDUndoOrRedoType.PCReplace_Product);
                }
            }
        }
    }

    /// <summary>
    /// A product removed as a person's delete in 3D removes it (ChangeProduct.DeleteFurniture:
    /// its record deleted, its plan object hidden), when asked or deleted; else its 3D object made
    /// again from its record as the 3D build makes it (DrawRoomScript.CreateProduct3D, with a
    /// column's lines), its product in use again, its plan object shown at its place and angle.
    /// </summary>
    static void RebuildProduct(RoomProductDto product, bool remove)
    {
        GameObject obj3D = ShareMethods.GetProduct3DGObj(product.gUID);
        if (remove || product.DeleteStatus == 1)
        {
            if (obj3D != null)
            {
                ChangeProduct.Instance.DeleteFurniture(obj3D, false, true);
            }
            return;
        }
        Transform parent = null;
        if (obj3D != null)
        {
            parent = obj3D.transform.parent;
            obj3D.transform.parent = null;
            DestroyImmediate(obj3D);   // gone now: CreateProduct3D makes none while one of its name is found
        }
        DrawRoomScript.drawRoomScript.CreateProduct3D(product);
        GameObject made = ShareMethods.GetProduct3DGObj(product.gUID);
        if (parent != null && made != null)
        {
            made.transform.parent = parent;   // under the node it stood under (a group's), as a copy takes its original's
        }
        ShareMethods.shareMethods.addProToUsed(product.productID);
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(product, made);
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(product);
        GameObject obj2D = ShareMethods.GetProductGObj(product.gUID);
        if (obj2D != null)
        {
            string[] at = product.coordinate.Split('_');
            obj2D.SetActive(true);
            obj2D.transform.localPosition = new Vector3(float.Parse(at[0]), float.Parse(at[1]), obj2D.transform.localPosition.z);
            obj2D.transform.localEulerAngles = new Vector3(0f, 0f, (float)product.angle);
        }
    }

    /// <summary>
    /// A group's 2D and 3D nodes put at its record's place (coordinate "x_y" in plan units,
    /// marginFloor as height), as CHouse2D_UndoAndRedo puts an aligned group back; the plan's group
    /// nodes first made or dropped as the groups are live or deleted (GroupController.setGroupLevel2D).
    /// </summary>
    static void RebuildGroup(HouseGroupProduct group)
    {
        GroupController.Instance.setGroupLevel2D();
        string[] at = group.coordinate.Split('_');
        GameObject node2D = GroupController.Instance.getGroupNodeObjIn2D(group.GUID);
        GameObject node3D = GroupController.Instance.getGroupNodeObjIn3D(group.GUID);
        if (node2D != null)
        {
            node2D.transform.localPosition = new Vector3(float.Parse(at[0]), float.Parse(at[1]), ShareMethods.default2DZNum);
        }
        if (node3D != null)
        {
            node3D.transform.localPosition = new Vector3(float.Parse(at[0]) / ShareMethods.exceptNum, (float)group.marginFloor / ShareMethods.exceptNum, float.Parse(at[1]) / ShareMethods.exceptNum);
        }
    }

    /// <summary>
    /// A room's 3D floor and ceiling with their finishes; the floor's tile placed by its offset,
    /// size and angle and the floor coloured, as the floor's finish does it
    /// (ReplaceProductScript.createReplaceFloorTexture).
    /// </summary>
    static void RebuildRoom(RoomDto room)
    {
        GameObject ceil3D;
        GameObject floor3D;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil3D, out floor3D);
        if (Finish(floor3D, GlobalObject.defFloorColorMat, room.FloorTex, room.floorTextureID) && room.FloorTex != null)
        {
            ShareMethods.SetNewFloorUVMeshChange(floor3D, "0_" + room.FloorTex.TexOffset);
            ShareMethods.SetNewFloorUVMeshChange(floor3D, "1_" + room.FloorTex.TexSize);
            ShareMethods.SetNewFloorUVMeshChange(floor3D, "2_" + room.FloorTex.TexAngle);
        }
        ChangeFloorMaterial.changeFloorMaterial(floor3D, room);
        Finish(ceil3D, GlobalObject.defWallColorMat, room.CeilingTex, room.ceilingTextureID);
    }

    /// <summary>
    /// A floor or ceiling in the material the 3D build gives it, with the texture of its finish
    /// (tex's product, else textureID) when it has one (true).
    /// </summary>
    static bool Finish(GameObject surface, Material material, MyTextureDto tex, string textureID)
    {
        if (surface == null)
        {
            return false;
        }
        surface.GetComponent<Renderer>().material = material;
        string id = tex != null && !string.IsNullOrEmpty(tex.ProductID) ? tex.ProductID : textureID;
        if (string.IsNullOrEmpty(id) || id == "0")
        {
            return false;
        }
        DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(CSencesController.Instance.fnGetProducts(id), surface);
        return true;
    }

    /// <summary>
    /// A wall cut round its openings, its faces in the default material with their wallpapers
    /// (DrawRoomScript.SetAllWallTexture), and its skirting and crown lines, as the 3D build makes them.
    /// </summary>
    static void RebuildWall(RoomWallDto wall)
    {
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
        GameObject wall3D = ShareMethods.GetWall3DGObj(wall);
        foreach (string face in new[] { "WallMesh_A", "WallMesh_B" })
        {
            CHouse3D.cHouse3D.setWallDefMat(ShareMethods.GetSubGameObjectBySubName(wall3D, face));
        }
        Instance.StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(new List<RoomWallDto> { wall }));
        CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wall, wall3D);
    }

    /// <summary>
    /// A door (type 1), window (2) or opening (3) in its wall as its record says, as its panel's
    /// change makes it (CHouse3D.Modification3DHouseWinDoor): a deleted one loses its 3D object
    /// and plan box; else it is made again in place as the 3D build makes it
    /// (DrawRoomScript.CreateDoorWinHole3D) and its plan box takes its width (its box made
    /// again when the delete took it); then its wall and
    /// back wall are cut round their openings again.
    /// </summary>
    static void RebuildOpening(string guid, int type, string productID, int deleteStatus, string realSize, string wallGUID, string backWallGUID)
    {
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        GameObject obj3D = ShareMethods.GetWinAndDoor3DGObj(guid, null);
        // the plan's box only: a door's 3D loading box bears its GUID too
        GameObject box2D = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(DrawRoomScript.drawRoomScript.houseParent, guid);
        if (deleteStatus == 1)
        {
            Destroy(obj3D);
            Destroy(box2D);
        }
        else
        {
            DrawRoomScript.drawRoomScript.CreateDoorWinHole3D(wall, guid, type, productID);
            if (box2D != null)
            {
                box2D.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize.Split('_')[0]) / ShareMethods.furnitureScale, box2D.transform.localScale.y, box2D.transform.localScale.z);
            }
            else
            {
                // one deleted in 3D lost its plan box: made again as the plan makes it
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(ShareMethods.GetDoorDataByGUID(guid), ShareMethods.GetWindowDataByGUID(guid), ShareMethods.GetHoleDataByGUID(guid), CSencesController.Instance.fnGetProducts(productID));
            }
        }
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
        CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(ShareMethods.GetWallDataByGUID(backWallGUID));
    }
}
