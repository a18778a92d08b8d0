using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The 2D measuring tool (ShareMethods.shareMethods.distanceLineController): distance lines
/// (BiaoChi) between a wall and a product, two walls or two products. Each line is an object under
/// the measuring overlay (DrawRoomScript.biaoChi) from one object's edge to the other's, with a
/// label of the gap in millimetres (plan units × ShareMethods.furnitureScale, the unit the measure
/// panel's typed distance comes back in); a new line also goes to the host (fnSendMeasureMentData),
/// which opens the measure panel on it.
/// </summary>
public class DistanceLineController : MonoBehaviour
{
    /// <summary>Measured pairs by line GUID: the names of the two objects measured between.</summary>
    private readonly Dictionary<string, KeyValuePair<string, string>> lines = new Dictionary<string, KeyValuePair<string, string>>();

    /// <summary>The line objects by line GUID.</summary>
    private readonly Dictionary<string, GameObject> lineObjs = new Dictionary<string, GameObject>();

    /// <summary>Scale applied to the line labels so they keep their screen size.</summary>
    public float numScale = 1;

    /// <summary>The last line between a wall and a product (FurnitureMarginLine.SureRaingingValue moves the product by it).</summary>
    public string lastWallLineGUID;
    public string lastWallProductGUID;

    /// <summary>Measuring is turned on: the kept lines are drawn again where their objects are now.</summary>
    public void openCeJuRefresh()
    {
        foreach (string guid in new List<string>(lines.Keys))
        {
            Refresh(guid);
        }
    }

    public void changeNumScale(float scale)
    {
        numScale = scale;
        foreach (GameObject line in lineObjs.Values)
        {
            if (line != null && line.transform.childCount > 0)
            {
                line.transform.GetChild(0).localScale = new Vector3(scale, scale, 1f);
            }
        }
    }

    /// <summary>
    /// Measures between a tapped object and a wall (or the last object tapped): a wall and a
    /// product, or two walls. The line is named measuringName (the product's name) or, between
    /// two walls, by both walls.
    /// </summary>
    public void MeasureClickWall(GameObject tapObj, string measuringName, GameObject otherObj)
    {
        tapObj = WallOf(tapObj);
        otherObj = WallOf(otherObj);
        if (tapObj == null || otherObj == null || tapObj == otherObj)
        {
            return;
        }
        string guid = string.IsNullOrEmpty(measuringName) ? tapObj.name + "_" + otherObj.name : measuringName;
        lines[guid] = new KeyValuePair<string, string>(tapObj.name, otherObj.name);
        if (Refresh(guid))
        {
            Send(guid, ShareMethods.GetProductDataByGUID(otherObj.name) != null ? otherObj.name : tapObj.name);
        }
    }

    /// <summary>Starts a distance line between two products as the second is dragged.</summary>
    public void dragBeginCreateDistanceLine(GameObject fromObj, GameObject toObj, RoomProductDto fromDto, RoomProductDto toDto)
    {
        if (fromDto == null || toDto == null)
        {
            return;
        }
        string guid = fromDto.gUID + "_" + toDto.gUID;
        lines[guid] = new KeyValuePair<string, string>(fromDto.gUID, toDto.gUID);
        if (Refresh(guid))
        {
            Send(guid, toDto.gUID);
        }
    }

    /// <summary>Keeps the lines of a moved object with it.</summary>
    public void refreshMoveObjBiaoChi(GameObject movedObj)
    {
        if (movedObj == null)
        {
            return;
        }
        foreach (KeyValuePair<string, KeyValuePair<string, string>> line in new List<KeyValuePair<string, KeyValuePair<string, string>>>(lines))
        {
            if (line.Value.Key == movedObj.name || line.Value.Value == movedObj.name)
            {
                Refresh(line.Key);
            }
        }
    }

    /// <summary>Deletes the lines listed.</summary>
    public void deleteBiaoChi(List<DistanceLineItemData> lineData)
    {
        if (lineData == null)
        {
            return;
        }
        foreach (DistanceLineItemData item in lineData)
        {
            if (item != null && item.GUID != null)
            {
                Remove(item.GUID);
            }
        }
    }

    /// <summary>Deletes the line with this GUID, or (all) every line that involves it (on the given wall when one is named).</summary>
    public void deleteBiaoChi(string guid, bool all = false, string wallGUID = null)
    {
        if (guid == null)
        {
            return;
        }
        Remove(guid);
        if (all)
        {
            List<string> remove = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<string, string>> line in lines)
            {
                bool hasObj = line.Value.Key == guid || line.Value.Value == guid;
                bool onWall = wallGUID == null || line.Value.Key == wallGUID || line.Value.Value == wallGUID;
                if (hasObj && onWall)
                {
                    remove.Add(line.Key);
                }
            }
            foreach (string key in remove)
            {
                Remove(key);
            }
        }
    }

    /// <summary>
    /// The ends (plan units) of a kept line between its objects as they are now (from a wall's face
    /// to a product's edge when one is a wall; along x, direction 2, or y between two products);
    /// false when an object is gone.
    /// </summary>
    public bool Measure(string guid, out Vector2 from, out Vector2 to, out int direction)
    {
        from = Vector2.zero;
        to = Vector2.zero;
        direction = 1;
        KeyValuePair<string, string> pair;
        if (guid == null || !lines.TryGetValue(guid, out pair))
        {
            return false;
        }
        RoomWallDto wallA = ShareMethods.GetWallDataByGUID(pair.Key);
        RoomWallDto wallB = ShareMethods.GetWallDataByGUID(pair.Value);
        Vector2[] boxA = wallA == null ? Footprint(pair.Key) : null;
        Vector2[] boxB = wallB == null ? Footprint(pair.Value) : null;
        if ((wallA == null && boxA == null) || (wallB == null && boxB == null))
        {
            return false;
        }
        if (wallA != null && wallB != null)
        {
            // between two walls: from a face of the first straight across to the second's near face
            Vector2 mid = (wallA.MyBPV2() + wallA.MyEPV2()) / 2f;
            Vector2 foot = Foot(mid, wallB);
            Vector2 n = (foot - mid).normalized;
            from = mid + n * (float)wallA.thickness;
            to = foot - n * (float)wallB.thickness;
        }
        else if (wallA != null || wallB != null)
        {
            RoomWallDto wall = wallA ?? wallB;
            Vector2[] box = boxA ?? boxB;
            Vector2 centre = (box[0] + box[1] + box[2] + box[3]) / 4f;
            Vector2 foot = Foot(centre, wall);
            Vector2 n = (centre - foot).normalized;
            // the product's corner nearest the wall, along the wall's normal
            float near = float.MaxValue;
            foreach (Vector2 c in box)
            {
                near = Mathf.Min(near, Vector2.Dot(c - foot, n));
            }
            // from the wall's face to the product's edge, whichever was tapped first
            from = foot + n * (float)wall.thickness;
            to = foot + n * near;
        }
        else
        {
            // between two products: along x (direction 2) or y, whichever axis they stand apart on
            Rect a = Bounds(boxA);
            Rect b = Bounds(boxB);
            float gapX = Mathf.Max(b.xMin - a.xMax, a.xMin - b.xMax);
            float gapY = Mathf.Max(b.yMin - a.yMax, a.yMin - b.yMax);
            float y = (Mathf.Max(a.yMin, b.yMin) + Mathf.Min(a.yMax, b.yMax)) / 2f;
            float x = (Mathf.Max(a.xMin, b.xMin) + Mathf.Min(a.xMax, b.xMax)) / 2f;
            if (gapX >= gapY)
            {
                direction = 2;
                from = new Vector2(a.xMax <= b.xMin ? a.xMax : a.xMin, y);
                to = new Vector2(a.xMax <= b.xMin ? b.xMin : b.xMax, y);
            }
            else
            {
                from = new Vector2(x, a.yMax <= b.yMin ? a.yMax : a.yMin);
                to = new Vector2(x, a.yMax <= b.yMin ? b.yMin : b.yMax);
            }
        }
        return true;
    }

    /// <summary>The distance the label of a kept line shows (mm), or -1 when it has none.</summary>
    public double Distance(string guid)
    {
        Vector2 from;
        Vector2 to;
        int direction;
        return Measure(guid, out from, out to, out direction) ? Mathf.Round(Vector2.Distance(from, to) * ShareMethods.furnitureScale) : -1;
    }

    /// <summary>Draws a kept line (made when missing) between its objects with its distance label; false when an object is gone.</summary>
    bool Refresh(string guid)
    {
        Vector2 from;
        Vector2 to;
        int direction;
        if (!Measure(guid, out from, out to, out direction))
        {
            return false;
        }
        GameObject line;
        if (!lineObjs.TryGetValue(guid, out line) || line == null)
        {
            line = new GameObject(guid);
            line.transform.SetParent(DrawRoomScript.drawRoomScript.biaoChi.transform, false);
            line.AddComponent<LineRenderer>().positionCount = 2;
            GameObject label = new GameObject("Label");
            label.transform.SetParent(line.transform, false);
            label.transform.localScale = new Vector3(numScale, numScale, 1f);
            label.AddComponent<UILabel>();
            lineObjs[guid] = line;
        }
        Transform plan = GlobalObject.lines.transform;
        Vector3 a = plan.TransformPoint(new Vector3(from.x, from.y, -8f));
        Vector3 b = plan.TransformPoint(new Vector3(to.x, to.y, -8f));
        LineRenderer lr = line.GetComponent<LineRenderer>();
        lr.SetPosition(0, a);
        lr.SetPosition(1, b);
        Transform labelT = line.transform.GetChild(0);
        labelT.position = (a + b) / 2f;
        labelT.GetComponent<UILabel>().text = Distance(guid).ToString("F0");
        return true;
    }

    /// <summary>Sends a new line to the host (the measure panel): its distance, direction, the two objects and the one chosen.</summary>
    void Send(string guid, string selectGUID)
    {
        Vector2 from;
        Vector2 to;
        int direction;
        Measure(guid, out from, out to, out direction);
        KeyValuePair<string, string> pair = lines[guid];
        DistanceLineData data = new DistanceLineData();
        data.Direction = direction;
        data.Distance = Distance(guid);
        data.SelectGUID = selectGUID;
        foreach (string name in new[] { pair.Key, pair.Value })
        {
            if (ShareMethods.GetWallDataByGUID(name) != null)
            {
                data.wallGUID = name;
                continue;
            }
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(name);
            Products product = dto != null ? CSencesController.Instance.fnGetProducts(dto.productID) : null;
            data.LineData.Add(new DistanceLineItemData { GUID = name, SamllImageUrl = product != null ? product.SmallImageURL : null });
        }
        if (data.wallGUID != null && data.LineData.Count > 0)
        {
            lastWallLineGUID = guid;
            lastWallProductGUID = data.LineData[0].GUID;
        }
        CSencesController.Instance.fnSendMeasureMentData(JsonConvert.SerializeObject(data));
    }

    void Remove(string guid)
    {
        lines.Remove(guid);
        GameObject line;
        if (lineObjs.TryGetValue(guid, out line))
        {
            lineObjs.Remove(guid);
            if (line != null)
            {
                Destroy(line);
            }
        }
    }

    /// <summary>A wall's length label (Sprite_B) stands for its wall.</summary>
    static GameObject WallOf(GameObject obj)
    {
        if (obj != null && obj.name.StartsWith("Sprite_") && obj.transform.parent != null)
        {
            return obj.transform.parent.gameObject;
        }
        return obj;
    }

    /// <summary>The four corners (plan units) of a product's 2D object, or null.</summary>
    static Vector2[] Footprint(string name)
    {
        GameObject obj = ShareMethods.GetProductGObj(name);
        if (obj == null)
        {
            return null;
        }
        Vector3[] world = ShareMethods.get2DGObjBoxColliderFourCorners(obj);
        Vector2[] plan = new Vector2[4];
        for (int i = 0; i < 4; i++)
        {
            Vector3 p = GlobalObject.lines.transform.InverseTransformPoint(world[i]);
            plan[i] = new Vector2(p.x, p.y);
        }
        return plan;
    }

    static Rect Bounds(Vector2[] box)
    {
        float xMin = Mathf.Min(Mathf.Min(box[0].x, box[1].x), Mathf.Min(box[2].x, box[3].x));
        float xMax = Mathf.Max(Mathf.Max(box[0].x, box[1].x), Mathf.Max(box[2].x, box[3].x));
        float yMin = Mathf.Min(Mathf.Min(box[0].y, box[1].y), Mathf.Min(box[2].y, box[3].y));
        float yMax = Mathf.Max(Mathf.Max(box[0].y, box[1].y), Mathf.Max(box[2].y, box[3].y));
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    /// <summary>The foot of the perpendicular from p on the wall's line.</summary>
    static Vector2 Foot(Vector2 p, RoomWallDto wall)
    {
        Vector2 a = wall.MyBPV2();
        Vector2 d = wall.MyEPV2() - a;
        if (d.sqrMagnitude < 0.0001f)
        {
            return a;
        }
        return a + d * (Vector2.Dot(p - a, d) / d.sqrMagnitude);
    }
}
