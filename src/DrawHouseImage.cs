using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 2D floor plan as drawn (version-2 plans): point and wall objects, the rectangle-room tool,
/// the hint point shown while drawing, and the suggested closing paths. Room outlines are read
/// from the plan data (ShareMethods.currentProgramData).
/// </summary>
public class DrawHouseImage : MonoBehaviour
{
    public static DrawHouseImage current;

    /// <summary>Hint point shown at the end of the wall being drawn.</summary>
    public GameObject DrawRoomAlertPoint;

    /// <summary>Corners of the outline drawn so far, for the hint mesh; undo drops the last one.</summary>
    [HideInInspector]
    public List<Vector3> AlertMeshVertices = new List<Vector3>();

    /// <summary>Suggested ways to close the outline being drawn (RefreshSuggestionClosingPath).</summary>
    [HideInInspector]
    public List<ClosePathDto> ClosePaths = new List<ClosePathDto>();

    /// <summary>Start corner of the rectangle room being drawn, while CreateRectRoom is active.</summary>
    [HideInInspector]
    public Vector2 rectRoomBeginPoint;

    [HideInInspector]
    public bool isDrawRectRoom;

    /// <summary>GUID of the wall whose size field was chosen when it was created.</summary>
    [HideInInspector]
    public string selectCreateWallGUID;

    void Awake()
    {
        current = this;
    }

    static RoomPointDto FindPoint(string guid)
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.PointList == null)
        {
            return null;
        }
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p != null && p.DeleteStatus != 1 && p.gUID == guid)
            {
                return p;
            }
        }
        return null;
    }

    static RoomWallDto FindWall(string guid)
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.WallList == null)
        {
            return null;
        }
        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1 && w.gUID == guid)
            {
                return w;
            }
        }
        return null;
    }

    /// <summary>
    /// Outline of a room's floor in plan units, from its corner list (PointGUIDList) or, when that
    /// is empty, by walking its walls end to end.
    /// </summary>
    public List<Vector2> getRoomFloorPointV2s(RoomDto room, bool isInner = false, bool isScale = false, bool isClose = false)
    {
        List<Vector2> result = new List<Vector2>();
        if (room == null)
        {
            return result;
        }
        if (room.PointGUIDList != null && room.PointGUIDList.Count > 0)
        {
            foreach (string guid in room.PointGUIDList)
            {
                RoomPointDto p = FindPoint(guid);
                if (p != null)
                {
                    result.Add(new Vector2((float)p.x, (float)p.y));
                }
            }
            return result;
        }
        List<RoomWallDto> walls = new List<RoomWallDto>();
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto w = FindWall(guid);
            if (w != null)
            {
                walls.Add(w);
            }
        }
        if (walls.Count == 0)
        {
            return result;
        }
        string start = walls[0].BeginPointGUID;
        string next = walls[0].EndPointGUID;
        List<string> order = new List<string> { start };
        walls.RemoveAt(0);
        while (next != start && walls.Count > 0)
        {
            order.Add(next);
            RoomWallDto found = null;
            foreach (RoomWallDto w in walls)
            {
                if (w.BeginPointGUID == next || w.EndPointGUID == next)
                {
                    found = w;
                    break;
                }
            }
            if (found == null)
            {
                break;
            }
            walls.Remove(found);
            next = found.BeginPointGUID == next ? found.EndPointGUID : found.BeginPointGUID;
        }
        foreach (string guid in order)
        {
            RoomPointDto p = FindPoint(guid);
            if (p != null)
            {
                result.Add(new Vector2((float)p.x, (float)p.y));
            }
        }
        return result;
    }

    /// <summary>Begins the rectangle-room tool at a corner (plan-local position).</summary>
    public void CreateRectRoom(Vector2 beginPoint)
    {
        rectRoomBeginPoint = beginPoint;
        isDrawRectRoom = true;
        AlertMeshVertices.Clear();
        AlertMeshVertices.Add(new Vector3(beginPoint.x, beginPoint.y, 0f));
    }

    /// <summary>Ends the rectangle-room tool.</summary>
    public void EndRectRoom()
    {
        isDrawRectRoom = false;
        AlertMeshVertices.Clear();
        if (DrawRoomAlertPoint != null)
        {
            DrawRoomAlertPoint.SetActive(false);
        }
    }

    /// <summary>Removes the drawing hints: the hint point and the suggested closing paths.</summary>
    public void DestoryTip()
    {
        if (DrawRoomAlertPoint != null)
        {
            DrawRoomAlertPoint.SetActive(false);
        }
        ClosePaths.Clear();
    }

    /// <summary>Remembers the wall whose size field is chosen for editing after it was drawn.</summary>
    public void setWallSizeSelectCreateWall(string wallGUID)
    {
        selectCreateWallGUID = wallGUID;
    }

    /// <summary>Adds a corner of the outline being drawn to the hint.</summary>
    public void ClickedCreatePoint(Vector2 point, bool isMobileAnchor)
    {
        AlertMeshVertices.Add(new Vector3(point.x, point.y, 0f));
        if (DrawRoomAlertPoint != null)
        {
            DrawRoomAlertPoint.SetActive(true);
            DrawRoomAlertPoint.transform.localPosition = new Vector3(point.x, point.y, DrawRoomAlertPoint.transform.localPosition.z);
        }
    }

    // The members below build and restyle the plan's point and wall objects and find rooms in the
    // walls. Their work is done by code that is not in the sources: each gives the least its
    // callers need and logs the request.

    /// <summary>
    /// Rebuilds the 2D objects of the given walls under GlobalObject.lines: one object per wall,
    /// named by the wall's GUID (ShareMethods.GetWallGObj finds it so), tagged "Wall", lying
    /// from its begin point to its end point with a collider as long as the wall and as thick as
    /// it, so that a tap on the plan hits it; deleted walls lose their object. Finding the rooms
    /// that the walls close (the returned new rooms) is work the sources do not show: no new rooms
    /// are returned.
    /// </summary>
    public List<RoomDto> ReloadAllWall(bool isReloadRoom, bool isReloadPoint, List<RoomWallDto> walls, bool isOnlyWall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseImage.ReloadAllWall " + (walls != null ? walls.Count : 0), false);
        GameObject root = GlobalObject.lines;
        if (root == null || walls == null)
        {
            return new List<RoomDto>();
        }
        foreach (RoomWallDto wall in walls)
        {
            if (wall == null || string.IsNullOrEmpty(wall.gUID))
            {
                continue;
            }
            Transform existing = root.transform.Find(wall.gUID);
            RoomPointDto begin = FindPoint(wall.BeginPointGUID);
            RoomPointDto end = FindPoint(wall.EndPointGUID);
            if (wall.DeleteStatus == 1 || begin == null || end == null)
            {
                if (existing != null)
                {
                    Object.Destroy(existing.gameObject);
                }
                continue;
            }
            GameObject wallObj = existing != null ? existing.gameObject : new GameObject(wall.gUID);
            if (existing == null)
            {
                wallObj.transform.SetParent(root.transform, false);
                wallObj.tag = "Wall";
            }
            Vector2 a = new Vector2((float)begin.x, (float)begin.y);
            Vector2 b = new Vector2((float)end.x, (float)end.y);
            Vector2 d = b - a;
            wallObj.transform.localPosition = new Vector3((a.x + b.x) / 2f, (a.y + b.y) / 2f, 0f);
            wallObj.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
            BoxCollider box = wallObj.GetComponent<BoxCollider>();
            if (box == null)
            {
                box = wallObj.AddComponent<BoxCollider>();
            }
            box.size = new Vector3(d.magnitude, Mathf.Max(1f, (float)wall.thickness), 1f);
        }
        return new List<RoomDto>();
    }

    public void ReloadAllPointGObj(bool isShow)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseImage.ReloadAllPointGObj", false);
    }

    public void CreatePointGObj(RoomPointDto point, Vector3 position, bool isShow)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseImage.CreatePointGObj " + (point != null ? point.gUID : ""), false);
    }

    public void RefreshSuggestionClosingPath(RoomPointDto lastPoint)
    {
        ClosePaths.Clear();
    }

    public void setPointSelectedStatus(GameObject pointObj, bool isSelected)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseImage.setPointSelectedStatus " + isSelected, false);
    }

    public void changeWallGobjMesh(GameObject wallObj, RoomWallDto wall, Vector2[] outline, Vector2 start, Vector2 end, double thickness, double length, bool isTemp, bool isSelected)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawHouseImage.changeWallGobjMesh", false);
    }

    /// <summary>
    /// The room's floor border (踢脚线/顶线 path) in drawing units: its corner points in order and
    /// closed, on the inner face of its walls when isInner (the centre line moved in by half the
    /// walls' thickness), else on their centre line.
    /// </summary>
    public List<FloorPandingsline> getRoomFloorPandingsline(RoomDto room, bool isInner)
    {
        List<FloorPandingsline> lines = new List<FloorPandingsline>();
        if (room == null)
        {
            return lines;
        }
        List<Vector3> outline = new List<Vector3>();
        foreach (string guid in room.PointGUIDList)
        {
            RoomPointDto point = ShareMethods.GetPointDataByGUID(guid);
            if (point != null && point.DeleteStatus != (int)UnityUsedStatusEnum.Deleted)
            {
                outline.Add(new Vector3((float)point.x, 0, (float)point.y));
            }
        }
        if (outline.Count < 3)
        {
            return lines;
        }
        if (isInner)
        {
            RoomWallDto wall = null;
            foreach (string guid in room.WallGUIDList)
            {
                wall = ShareMethods.GetWallDataByGUID(guid);
                if (wall != null && !wall.IsNullOrDeleted())
                {
                    break;
                }
            }
            if (wall != null && wall.thickness > 0)
            {
                outline = new GaiaDrawingEnginee.CadDrawHelp(null, -(float)wall.thickness / 2f).KuozhanDuoBianXing(outline);
            }
        }
        FloorPandingsline line = new FloorPandingsline();
        line.tiJiaoXianDingXianInner = isInner;
        foreach (Vector3 p in outline)
        {
            line.points.Add(new Vector2(p.x, p.z));
        }
        line.points.Add(line.points[0]);
        lines.Add(line);
        return lines;
    }
}
