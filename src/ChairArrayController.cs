using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Batch placement of chairs (the chair array): the host asks for the allowed ranges of the chosen
/// product (GetChairArray), previews counts and spacing (SetChairArray), and confirms or cancels.
/// The 2D undo history also rebuilds an array from its stored ChairArrayMessage.
/// </summary>
public class ChairArrayController : MonoBehaviour
{
    public static ChairArrayController Instance;

    /// <summary>The array settings being edited (the last message given).</summary>
    [HideInInspector]
    public ChairArrayMessage curChairArrayMsg;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>The product the array is made of (its node) and its copies shown now.</summary>
    RoomProductDto nodeProduct;
    readonly List<RoomProductDto> previewCopies = new List<RoomProductDto>();
    /// <summary>The array group being edited (null for a new array) and its settings when the edit began.</summary>
    HouseGroupProduct editGroup;
    ChairArrayMessage editBeginMsg;

    const int MaxNum = 20;
    const int MaxSpace = 2000;
    const int MaxRadian = 180;
    const int MaxDiam = 10000;

    static Vector2 SizeOf(RoomProductDto dto)
    {
        float length = 0f, width = 0f;
        if (dto != null && !string.IsNullOrEmpty(dto.realSize))
        {
            string[] size = dto.realSize.Split('_');
            float.TryParse(size[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out length);
            if (size.Length > 1)
            {
                float.TryParse(size[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out width);
            }
        }
        return new Vector2(Mathf.Max(1f, length), Mathf.Max(1f, width));
    }

    static Vector2 PointOf(RoomProductDto dto)
    {
        string[] c = dto.coordinate.Split('_');
        return new Vector2(float.Parse(c[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(c[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>The diameter of a circle of num chairs of this length with this spacing between them.</summary>
    static int CircleDiam(float length, int num, int space)
    {
        return Mathf.RoundToInt(num * (length + space) / Mathf.PI);
    }

    /// <summary>
    /// The ranges of the array for the panel (ChairArrayRangeMessage): counts 1..20 in a row, 3..20
    /// round a circle; spacing 0..2000 mm; a row's bend 0..180 degrees; a circle's diameter from the
    /// one that holds three chairs edge to edge to 10 m. The settings shown are the array's own
    /// when it is edited, else one chair in a straight row to the right.
    /// </summary>
    ChairArrayRangeMessage Ranges(ChairArrayMessage msg)
    {
        Vector2 size = SizeOf(nodeProduct);
        return new ChairArrayRangeMessage
        {
            SetCircle = false,
            ArcNumMin = 1, ArcNumMax = MaxNum,
            ArcSpaceMin = 0, ArcSpaceMax = MaxSpace,
            ArcRadianMin = 0, ArcRadianMax = MaxRadian,
            CircleNumMin = 3, CircleNumMax = MaxNum,
            CircleSpaceMin = 0, CircleSpaceMax = MaxSpace,
            CircleDiamMin = CircleDiam(size.x, 3, 0), CircleDiamMax = MaxDiam,
            msg = msg,
        };
    }

    /// <summary>
    /// The chair array panel opened (json: "" for the chosen product, or the click data of an array
    /// group to edit it): the array's product and ranges are found and sent back to the panel
    /// (fnGetChairArrayRangeBackFun). Called by the undo history with chairArrayMsg (and the array
    /// group for a change of its settings), the array is rebuilt with those settings at once and
    /// its group handed to callback.
    /// </summary>
    public void GetChairArray(string json, ChairArrayMessage chairArrayMsg = null, HouseGroupProduct group = null, Action<List<HouseGroupProduct>> callback = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.GetChairArray " + json, false);
        if (chairArrayMsg != null)
        {
            curChairArrayMsg = chairArrayMsg;
            HouseGroupProduct live = group != null ? GroupController.Instance.GetHouseGroupProductByGUID(group.GUID, false) : null;
            BeginArray(ShareMethods.GetProductDataByGUID(chairArrayMsg.ChairArrayNodeGUID), live);
            if (nodeProduct == null)
            {
                if (callback != null) callback(new List<HouseGroupProduct>());
                return;
            }
            BuildPreview(chairArrayMsg);
            HouseGroupProduct kept = KeepArray(chairArrayMsg);
            if (callback != null)
            {
                callback(kept != null ? new List<HouseGroupProduct> { kept } : new List<HouseGroupProduct>());
            }
            return;
        }
        RoomProductDto node = null;
        HouseGroupProduct arrayGroup = null;
        if (!string.IsNullOrEmpty(json))
        {
            DoubleClickProduct click = JsonConvert.DeserializeObject<DoubleClickProduct>(json);
            if (click != null && click.RoomProduct != null)
            {
                HouseGroupProduct inner;
                GroupController.Instance.GetProductInGroupAndLevel1Group(click.RoomProduct.gUID, out inner, out arrayGroup);
                if (arrayGroup != null && arrayGroup.ChairArraymsg != null)
                {
                    node = ShareMethods.GetProductDataByGUID(arrayGroup.ChairArraymsg.ChairArrayNodeGUID);
                }
            }
        }
        if (node == null)
        {
            GameObject chosen = ShareMethods.is3D ? CHouse3D.cHouse3D.currentChooseProduct : DrawRoomScript.drawRoomScript.currentChooseProduct;
            node = chosen != null ? ShareMethods.GetProductDataByGUID(chosen.name.Split('_')[0]) : null;
            arrayGroup = null;
        }
        BeginArray(node, arrayGroup != null && arrayGroup.ChairArraymsg != null ? arrayGroup : null);
        if (nodeProduct == null)
        {
            return;
        }
        curChairArrayMsg = editGroup != null ? editGroup.ChairArraymsg.Clone() : null;
        CSencesController.Instance.fnGetChairArrayRangeBackFun(JsonConvert.SerializeObject(Ranges(curChairArrayMsg)));
    }

    /// <summary>Starts an array of the node product; an edited array's copies become the preview.</summary>
    void BeginArray(RoomProductDto node, HouseGroupProduct arrayGroup)
    {
        previewCopies.Clear();
        nodeProduct = node;
        editGroup = arrayGroup;
        editBeginMsg = arrayGroup != null ? arrayGroup.ChairArraymsg.Clone() : null;
        if (arrayGroup == null || node == null)
        {
            return;
        }
        foreach (string guid in GroupController.Instance.GetGroupAllSubProduct(arrayGroup))
        {
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(guid);
            if (dto != null && dto.DeleteStatus != 1 && dto.gUID != node.gUID)
            {
                previewCopies.Add(dto);
            }
        }
    }

    /// <summary>
    /// The places of the array's chairs after the node (plan point, angle). A row (IsArc) goes
    /// from the node to the side of Direction, one chair length (width up or down) and the spacing
    /// apart, bent through ArcRadian degrees in all towards the node's front; a circle holds
    /// CirNum chairs, the node one of them, on the diameter given (OpenCirDiam) or on the one
    /// that the spacing makes, each turned to face the centre as the node does.
    /// </summary>
    List<KeyValuePair<Vector2, double>> Places(ChairArrayMessage msg)
    {
        List<KeyValuePair<Vector2, double>> places = new List<KeyValuePair<Vector2, double>>();
        // sizes and spacing in mm, a plan unit is furnitureScale mm
        float unit = ShareMethods.furnitureScale;
        Vector2 size = SizeOf(nodeProduct) / unit;
        Vector2 p0 = PointOf(nodeProduct);
        double angle0 = nodeProduct.angle;
        if (msg.IsArc)
        {
            int num = Mathf.Clamp(msg.ArcNum, 1, MaxNum);
            Vector2 dir;
            float step;
            switch (msg.Direction)
            {
                case "up": dir = Vector2.up; step = size.y; break;
                case "down": dir = Vector2.down; step = size.y; break;
                case "left": dir = Vector2.left; step = size.x; break;
                default: dir = Vector2.right; step = size.x; break;
            }
            step += Mathf.Max(0, msg.ArcSpace) / unit;
            Vector2 perp = new Vector2(-dir.y, dir.x);
            float total = Mathf.Clamp(msg.ArcRadian, 0, MaxRadian) * Mathf.Deg2Rad;
            for (int i = 1; i < num; i++)
            {
                if (total < 0.001f || num < 2)
                {
                    places.Add(new KeyValuePair<Vector2, double>(p0 + dir * step * i, angle0));
                    continue;
                }
                float radius = step * (num - 1) / total;
                float phi = total * i / (num - 1);
                Vector2 centre = p0 + perp * radius;
                Vector2 p = centre - perp * radius * Mathf.Cos(phi) + dir * radius * Mathf.Sin(phi);
                places.Add(new KeyValuePair<Vector2, double>(p, angle0 + phi * Mathf.Rad2Deg));
            }
        }
        else
        {
            int num = Mathf.Clamp(msg.CirNum, 3, MaxNum);
            float diam = (msg.OpenCirDiam && msg.CirDiam > 0 ? msg.CirDiam : CircleDiam(size.x * unit, num, Mathf.Max(0, msg.CirSpace))) / unit;
            float radius = diam / 2f;
            float a0 = (float)angle0 * Mathf.Deg2Rad;
            // the node faces the centre: its front (local -y, turned by its angle) points at it
            Vector2 front = new Vector2(Mathf.Sin(a0), -Mathf.Cos(a0));
            Vector2 centre = p0 + front * radius;
            Vector2 r = p0 - centre;
            for (int i = 1; i < num; i++)
            {
                float phi = 2f * Mathf.PI * i / num;
                Vector2 p = centre + new Vector2(r.x * Mathf.Cos(phi) - r.y * Mathf.Sin(phi), r.x * Mathf.Sin(phi) + r.y * Mathf.Cos(phi));
                places.Add(new KeyValuePair<Vector2, double>(p, angle0 + phi * Mathf.Rad2Deg));
            }
        }
        return places;
    }

    /// <summary>The preview's copies replaced by copies of the node at the settings' places.</summary>
    void BuildPreview(ChairArrayMessage msg)
    {
        foreach (RoomProductDto copy in previewCopies)
        {
            GroupController.Instance.RemoveProduct(copy);
        }
        previewCopies.Clear();
        foreach (KeyValuePair<Vector2, double> place in Places(msg))
        {
            previewCopies.Add(GroupController.Instance.AddProductCopy(nodeProduct, place.Key, place.Value));
        }
    }

    /// <summary>
    /// The panel's settings changed: the preview is rebuilt. A circle's settings also go back to
    /// the panel (SetCircle) with the diameter or spacing that follows from them and the counts and
    /// spacing its diameter allows.
    /// </summary>
    public void SetChairArray(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.SetChairArray " + json, false);
        ChairArrayMessage msg = JsonConvert.DeserializeObject<ChairArrayMessage>(json);
        if (msg == null || nodeProduct == null)
        {
            return;
        }
        curChairArrayMsg = msg;
        BuildPreview(msg);
        if (!msg.IsArc)
        {
            float length = SizeOf(nodeProduct).x;
            int num = Mathf.Clamp(msg.CirNum, 3, MaxNum);
            ChairArrayRangeMessage reply = Ranges(msg);
            reply.SetCircle = true;
            if (msg.OpenCirDiam && msg.CirDiam > 0)
            {
                reply.CircleNumMax = Mathf.Clamp(Mathf.FloorToInt(Mathf.PI * msg.CirDiam / length), 3, MaxNum);
                reply.CircleSpaceMax = Mathf.Max(0, Mathf.FloorToInt(Mathf.PI * msg.CirDiam / 3 - length));
                msg.CirNum = Math.Min(num, reply.CircleNumMax);
                msg.CirSpace = Mathf.FloorToInt(Mathf.PI * msg.CirDiam / msg.CirNum - length);
            }
            else
            {
                msg.CirDiam = CircleDiam(length, num, Mathf.Max(0, msg.CirSpace));
            }
            CSencesController.Instance.fnGetChairArrayRangeBackFun(JsonConvert.SerializeObject(reply));
        }
    }

    /// <summary>
    /// The node and the preview's copies become the array's group (a new one, or the edited group
    /// with its new products), keeping the settings (ChairArraymsg) for editing and undo.
    /// </summary>
    HouseGroupProduct KeepArray(ChairArrayMessage msg)
    {
        msg.ChairArrayNodeGUID = nodeProduct.gUID;
        msg.IsGroup = false;
        List<string> products = new List<string> { nodeProduct.gUID };
        products.AddRange(previewCopies.Select(p => p.gUID));
        HouseGroupProduct group = editGroup;
        if (group == null)
        {
            group = new HouseGroupProduct
            {
                GUID = Guid.NewGuid().ToString(), Level = 1, FlipStatus = "00",
                RoomDtoGUID = nodeProduct.RoomDtoGuid, HouseLayoutGUID = ShareMethods.currentProgramData.gUID,
            };
            ShareMethods.currentProgramData.groupProductList.Add(group);
        }
        group.Products = products.ToArray();
        group.ChairArraymsg = msg.Clone();
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 center;
        GroupController.Instance.getMinAndMaxPointInGroup(group, null, out maxPoint, out minPoint, out center);
        group.coordinate = center.x + "_" + center.y;
        group.realSize = (maxPoint.x - minPoint.x) + "_" + (maxPoint.y - minPoint.y);
        GroupController.Instance.setGroupLevel2D();
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        previewCopies.Clear();
        nodeProduct = null;
        editGroup = null;
        curChairArrayMsg = null;
        return group;
    }

    /// <summary>
    /// The panel's "sure": the array is kept as a group with the settings sent, and the step is
    /// recorded for undo (CreateChairArray for a new array, ChangeChairArry with the settings
    /// before the edit for an edited one).
    /// </summary>
    public IEnumerator SureChairArray(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.SureChairArray " + json, false);
        ChairArrayMessage msg = JsonConvert.DeserializeObject<ChairArrayMessage>(json);
        if (msg == null || nodeProduct == null)
        {
            curChairArrayMsg = null;
            yield break;
        }
        BuildPreview(msg);
        bool edited = editGroup != null;
        ChairArrayMessage before = editBeginMsg;
        List<RoomProductDto> copies = new List<RoomProductDto>(previewCopies);
        HouseGroupProduct group = KeepArray(msg);
        if (edited)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeChairArry, new List<HouseGroupProduct> { group }, null, null, null, before);
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CreateChairArray, new List<HouseGroupProduct> { group }, copies);
        }
        yield break;
    }

    /// <summary>The panel closed without "sure": the preview's copies are taken away (an edited array gets its settings back).</summary>
    public void CancelChairArray()
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.CancelChairArray", false);
        if (nodeProduct != null)
        {
            if (editGroup != null && editBeginMsg != null)
            {
                BuildPreview(editBeginMsg);
                KeepArray(editBeginMsg);
            }
            else
            {
                foreach (RoomProductDto copy in previewCopies)
                {
                    GroupController.Instance.RemoveProduct(copy);
                }
            }
        }
        previewCopies.Clear();
        nodeProduct = null;
        editGroup = null;
        curChairArrayMsg = null;
    }
}
