using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The 2D floor plan as drawn: point and wall objects, the rooms that the walls close with their
/// floors, the rectangle-room tool, the hint point shown while drawing, and the suggested closing
/// paths. Room outlines are read from the plan data (ShareMethods.currentProgramData).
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
        if (DrawRoomScript.drawRoomScript != null)
        {
            DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
        }
    }

    /// <summary>
    /// The rectangle being dragged reaches the corner point (plan-local): its four corners
    /// (DrawRoomScript.drawRoomFourPointList) and the hint follow.
    /// </summary>
    public void MoveRectRoom(Vector2 point)
    {
        if (!isDrawRectRoom || DrawRoomScript.drawRoomScript == null)
        {
            return;
        }
        Vector2 b = rectRoomBeginPoint;
        Vector2[] corners = { b, new Vector2(point.x, b.y), point, new Vector2(b.x, point.y) };
        List<RoomPointDto> list = DrawRoomScript.drawRoomScript.drawRoomFourPointList;
        list.Clear();
        AlertMeshVertices.Clear();
        foreach (Vector2 c in corners)
        {
            list.Add(new RoomPointDto { gUID = System.Guid.NewGuid().ToString(), x = c.x, y = c.y });
            AlertMeshVertices.Add(new Vector3(c.x, c.y, 0f));
        }
    }

    /// <summary>
    /// Ends the rectangle being drawn: a rectangle with both sides longer than the overlap distance
    /// becomes four points, four walls and its room (one DrawRectRoom undo step).
    /// </summary>
    public void EndRectRoom()
    {
        isDrawRectRoom = false;
        AlertMeshVertices.Clear();
        if (DrawRoomAlertPoint != null)
        {
            DrawRoomAlertPoint.SetActive(false);
        }
        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        if (draw == null)
        {
            return;
        }
        List<RoomPointDto> corners = new List<RoomPointDto>(draw.drawRoomFourPointList);
        draw.drawRoomFourPointList.Clear();
        if (corners.Count != 4 || ShareMethods.currentProgramData == null || DrawHouseV2SenseController.Instance == null)
        {
            return;
        }
        float tolerance = PlatformDefaultValue.overlapDifference;
        if (Mathf.Abs((float)(corners[2].x - corners[0].x)) <= tolerance || Mathf.Abs((float)(corners[2].y - corners[0].y)) <= tolerance)
        {
            return;
        }
        string athenaBegin = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        List<AthenaWall> added = new List<AthenaWall>();
        AthenaPoint first = GetOrAddAthenaPoint(corners[0].MyV2());
        AthenaPoint prev = first;
        for (int i = 1; i <= 4; i++)
        {
            AthenaPoint next = i == 4 ? first : GetOrAddAthenaPoint(corners[i].MyV2());
            AthenaWall w = AddAthenaWall(prev, next);
            if (w != null)
            {
                added.Add(w);
            }
            prev = next;
        }
        if (added.Count > 0)
        {
            DORBERIX.DrawRect.WallToWall(added);
        }
        FinishDrawEdit(UndoOrRedoType.DrawRectRoom, athenaBegin, null);
    }

    /// <summary>Removes the drawing hints: the hint point and the suggested closing paths.</summary>
    public void DestoryTip()
    {
        if (DrawRoomAlertPoint != null)
        {
            DrawRoomAlertPoint.SetActive(false);
        }
        if (CustomDrawCreateObj.instance != null)
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(ClosePaths);
        }
        ClosePaths.Clear();
    }

    /// <summary>Remembers the wall whose size field is chosen for editing after it was drawn.</summary>
    public void setWallSizeSelectCreateWall(string wallGUID)
    {
        selectCreateWallGUID = wallGUID;
    }

    /// <summary>
    /// A tap while drawing walls (plan-local position): the point there (an existing point within
    /// the overlap distance, else a new one, splitting a wall it lies on), the wall to it from the
    /// last point, their 2D objects and one undo step. When the walls close a room, the room and
    /// its floor are made (BiHeRoom step) and the next tap begins a new outline.
    /// </summary>
    public void ClickedCreatePoint(Vector2 point, bool isMobileAnchor)
    {
        AlertMeshVertices.Add(new Vector3(point.x, point.y, 0f));
        if (DrawRoomAlertPoint != null)
        {
            DrawRoomAlertPoint.SetActive(true);
            DrawRoomAlertPoint.transform.localPosition = new Vector3(point.x, point.y, DrawRoomAlertPoint.transform.localPosition.z);
        }
        DrawHouseV2SenseController sense = DrawHouseV2SenseController.Instance;
        if (ShareMethods.currentProgramData == null || sense == null)
        {
            return;
        }
        string athenaBegin = sense.AthenaJsonStr;
        AthenaPoint last = DORBERIX.DrawRoom.lastPoint;
        if (last != null && (last.IsDeleted || AthenaPoint.getAthenaPointByGUID(last.GUID) == null))
        {
            last = null;
        }
        int pointCount = sense.athenaHouseLayoutSolution.Points.Count;
        AthenaPoint p = GetOrAddAthenaPoint(point);
        bool isNewPoint = sense.athenaHouseLayoutSolution.Points.Count > pointCount;
        if (last == p)
        {
            return;
        }
        List<AthenaWall> changed = new List<AthenaWall>();
        if (last != null)
        {
            AthenaWall w = AddAthenaWall(last, p);
            if (w != null)
            {
                changed.Add(w);
            }
        }
        if (isNewPoint)
        {
            DORBERIX.DrawRect.SplitWallsAtPoint(p);
        }
        if (changed.Count > 0)
        {
            DORBERIX.DrawRect.WallToWall(changed);
        }
        DORBERIX.DrawRoom.RecordLastPoint(p);
        if (!isNewPoint && changed.Count == 0)
        {
            // an outline begun at a point already drawn: nothing changes in the plan
            DrawRoomScript.drawRoomScript._lastPoint = ShareMethods.GetPointDataByGUID(p.GUID);
            SelectOrigenPoint(DrawRoomScript.drawRoomScript._lastPoint);
            RefreshSuggestionClosingPath(DrawRoomScript.drawRoomScript._lastPoint);
            return;
        }
        FinishDrawEdit(UndoOrRedoType.DrawRoomPoint, athenaBegin, last != null ? last.GUID : null);
    }

    /// <summary>
    /// Ends a drawing edit made on the drawing walls and points: writes them into the plan data,
    /// rebuilds the 2D objects, finds the rooms that the walls now close and records the undo step
    /// (BiHeRoom when a room closed, else type) holding the walls as they were (athenaBegin). A
    /// closed room ends the outline; a non-member with more than two rooms is refused
    /// (RoomFullTipPanel) and the step taken back. Returns the new rooms.
    /// </summary>
    public List<RoomDto> FinishDrawEdit(UndoOrRedoType type, string athenaBegin, string lastPointGUID)
    {
        DrawHouseV2SenseController sense = DrawHouseV2SenseController.Instance;
        sense.CreateRoomDtoByAthenaRoom(true);
        sense.DeleteObj();
        List<RoomDto> newRooms = ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(newRooms.Count > 0 && type == UndoOrRedoType.DrawRoomPoint ? UndoOrRedoType.BiHeRoom : type,
                null, null, athenaBegin, lastPointGUID);
        }
        AthenaPoint last = DORBERIX.DrawRoom.lastPoint;
        if (newRooms.Count > 0 || last == null || last.IsDeleted)
        {
            draw._lastPoint = null;
            DORBERIX.DrawRoom.ClearLastPoint();
            AlertMeshVertices.Clear();
            if (DrawRoomAlertPoint != null)
            {
                DrawRoomAlertPoint.SetActive(false);
            }
        }
        else
        {
            draw._lastPoint = ShareMethods.GetPointDataByGUID(last.GUID);
        }
        SelectOrigenPoint(draw._lastPoint);
        RefreshSuggestionClosingPath(draw._lastPoint);
        draw.ReloadWallMarkingLine();

        if (!ZFTools.IsVip && newRooms.Count > 0)
        {
            int rooms = 0;
            foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
            {
                if (r != null && r.DeleteStatus != 1)
                {
                    rooms++;
                }
            }
            if (rooms > 2)
            {
                UIBaseManger.GetWindow<RoomFullTipPanel>().Open("");
                StartCoroutine(WaitforUndo());
            }
        }
        return newRooms;
    }

    /// <summary>Takes back the refused step once the tip panel is up; the step cannot be redone.</summary>
    private System.Collections.IEnumerator WaitforUndo()
    {
        yield return new WaitForSeconds(0.3f);
        CUserInterface.userInterface.fnUndoOrRedoOperation_Undo();
        CHouse2D_UndoAndRedo undo = CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo;
        if (undo.curUndoAndRedoNum < undo._my2DUndoAndRedoList.Count)
        {
            undo._my2DUndoAndRedoList.RemoveAt(undo.curUndoAndRedoNum);
        }
        undo.setUndoRedoStatus();
    }

    /// <summary>The drawing point within the overlap distance of position (plan units), or a new one there.</summary>
    public AthenaPoint GetOrAddAthenaPoint(Vector2 position)
    {
        AthenaHouseLayoutSolution solution = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution;
        AthenaPoint nearest = null;
        float best = PlatformDefaultValue.overlapDifference;
        foreach (AthenaPoint a in solution.Points)
        {
            if (a == null || a.IsDeleted)
            {
                continue;
            }
            float d = Vector2.Distance(a.toVector2(), position);
            if (d <= best)
            {
                best = d;
                nearest = a;
            }
        }
        if (nearest != null)
        {
            return nearest;
        }
        AthenaPoint p = new AthenaPoint { GUID = System.Guid.NewGuid().ToString(), X = position.x, Y = position.y };
        solution.Points.Add(p);
        return p;
    }

    /// <summary>A new drawing wall from a to b, or null when a wall already joins them.</summary>
    public AthenaWall AddAthenaWall(AthenaPoint a, AthenaPoint b)
    {
        if (a == null || b == null || a == b)
        {
            return null;
        }
        foreach (AthenaWall w in a.getRelationWalls())
        {
            if (w.StartingPoint == b.GUID || w.EndingPoint == b.GUID)
            {
                return null;
            }
        }
        AthenaWall wall = AthenaWall.CreateWall(a, b, null, null);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(wall);
        return wall;
    }

    /// <summary>The point that the next wall starts from shows as chosen (DrawRoomScript.gaOrigenPoint).</summary>
    void SelectOrigenPoint(RoomPointDto point)
    {
        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        if (draw.gaOrigenPoint != null)
        {
            setPointSelectedStatus(draw.gaOrigenPoint, false);
        }
        draw.gaOrigenPoint = point != null ? ShareMethods.GetPointGObj(point) : null;
        if (draw.gaOrigenPoint != null)
        {
            draw.gaOrigenPoint.SetActive(true);
            setPointSelectedStatus(draw.gaOrigenPoint, true);
        }
    }

    /// <summary>
    /// Rebuilds the 2D objects of the given walls under GlobalObject.lines: one object per wall,
    /// named by the wall's GUID (ShareMethods.GetWallGObj finds it so), tagged "Wall", in the plan's
    /// frame with its outline mesh and a collider around the outline, so that a tap on the plan
    /// hits it; deleted walls lose their object.
    /// With isReloadPoint the walls' end points get their objects; with isReloadRoom the closed
    /// wall loops of the plan become rooms (kept, or new ones: returned) with their 2D floors.
    /// </summary>
    public List<RoomDto> ReloadAllWall(bool isReloadRoom, bool isReloadPoint, List<RoomWallDto> walls, bool isOnlyWall)
    {
        List<RoomDto> newRooms = new List<RoomDto>();
        GameObject root = GlobalObject.lines;
        if (root == null || walls == null)
        {
            return newRooms;
        }
        foreach (RoomWallDto wall in new List<RoomWallDto>(walls))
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
                    existing.SetParent(null, false);
                    Object.Destroy(existing.gameObject);
                }
                continue;
            }
            GameObject wallObj = existing != null ? existing.gameObject : CreateWallGObj(wall, root);
            Vector2 a = new Vector2((float)begin.x, (float)begin.y);
            Vector2 b = new Vector2((float)end.x, (float)end.y);
            Vector2 d = b - a;
            // the wall object keeps the plan's frame (its doors are placed in it in plan units), its length label lies along it
            Transform label = wallObj.transform.Find("Sprite_B");
            label.localPosition = new Vector3((a.x + b.x) / 2f, (a.y + b.y) / 2f, 0f);
            label.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
            Vector2[] outline = DrawRoomScript.drawRoomScript.shareMathD.getp(a, b, (float)wall.thickness * 2f);
            changeWallGobjMesh(wallObj, wall, outline, a, b, wall.thickness, d.magnitude, false, DrawRoomScript.drawRoomScript.currentChooseWall == wallObj);
            if (isReloadPoint)
            {
                CreatePointGObj(begin, new Vector3(a.x, a.y, 0f), DrawRoomScript.drawRoomScript.isDrawRoom);
                CreatePointGObj(end, new Vector3(b.x, b.y, 0f), DrawRoomScript.drawRoomScript.isDrawRoom);
            }
        }
        if (isReloadRoom && !isOnlyWall)
        {
            newRooms = ReloadRooms();
        }
        return newRooms;
    }

    /// <summary>A wall's 2D object: its mesh, the two border lines ("Border1", "Border2"), its length label and its collider.</summary>
    GameObject CreateWallGObj(RoomWallDto wall, GameObject root)
    {
        GameObject wallObj = new GameObject(wall.gUID);
        wallObj.transform.SetParent(root.transform, false);
        wallObj.tag = "Wall";
        wallObj.layer = root.layer;
        wallObj.AddComponent<MeshFilter>();
        wallObj.AddComponent<MeshRenderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
        foreach (string border in new[] { "Border1", "Border2" })
        {
            GameObject line = new GameObject(border);
            line.transform.SetParent(wallObj.transform, false);
            line.AddComponent<UISprite>().color = Color.black;
        }
        // the length label, which stands for the wall when tapped: Sprite_B (tagged Wall, with its
        // collider) holding its UILabel (with its collider, on while the wall is chosen) and the
        // label's icon (WallSizeController colours it)
        GameObject spriteB = new GameObject("Sprite_B");
        spriteB.transform.SetParent(wallObj.transform, false);
        spriteB.tag = "Wall";
        spriteB.AddComponent<UISprite>();
        spriteB.AddComponent<BoxCollider>();
        GameObject label = new GameObject("Label");
        label.transform.SetParent(spriteB.transform, false);
        label.AddComponent<UILabel>();
        label.AddComponent<BoxCollider>().enabled = false;
        new GameObject("Icon", typeof(UITexture)).transform.SetParent(label.transform, false);
        wallObj.AddComponent<BoxCollider>();
        return wallObj;
    }

    /// <summary>
    /// Finds the closed wall loops of the plan (the faces of the wall graph) and keeps the rooms on
    /// them: a live room whose outline is a loop's (the same points, or the same area through the
    /// same corners: it then takes the loop's points and walls) stays; a loop with no room gets one (a deleted room
    /// of the same points comes back, else a new room); a room divided by new walls is deleted.
    /// Every live room gets its 2D floor. Returns the rooms added.
    /// </summary>
    List<RoomDto> ReloadRooms()
    {
        HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
        List<RoomDto> added = new List<RoomDto>();
        List<List<string>> loops = FindWallLoops();
        List<RoomDto> unmatched = new List<RoomDto>();
        foreach (RoomDto r in data.RoomList)
        {
            if (r != null && r.DeleteStatus != 1)
            {
                unmatched.Add(r);
            }
        }
        List<List<string>> free = new List<List<string>>();
        foreach (List<string> loop in loops)
        {
            RoomDto match = null;
            foreach (RoomDto r in unmatched)
            {
                if (RoomFitsLoop(r, loop))
                {
                    match = r;
                    break;
                }
            }
            if (match != null)
            {
                unmatched.Remove(match);
                if (match.PointGUIDList == null || match.PointGUIDList.Count != loop.Count || match.PointGUIDList.Except(loop).Any())
                {
                    SetRoomLoop(match, loop);
                }
                else
                {
                    // the same corners, maybe moved (a wall or a point dragged): the area follows them
                    match.floorMaterialArea = System.Math.Abs(SignedArea(LoopV2s(loop))) / 10000d;
                    match.ceilingMaterialArea = match.floorMaterialArea;
                }
            }
            else
            {
                free.Add(loop);
            }
        }
        foreach (List<string> loop in free)
        {
            Vector2 inner = InnerPoint(LoopV2s(loop));
            foreach (RoomDto r in unmatched)
            {
                List<Vector2> outline = getRoomFloorPointV2s(r);
                if (r.DeleteStatus != 1 && outline.Count >= 3 && !DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(outline, inner))
                {
                    r.DeleteStatus = 1;
                }
            }
            RoomDto room = null;
            foreach (RoomDto r in data.RoomList)
            {
                if (r != null && r.DeleteStatus == 1 && r.PointGUIDList != null && r.PointGUIDList.Count == loop.Count && !r.PointGUIDList.Except(loop).Any())
                {
                    room = r;
                    break;
                }
            }
            if (room == null)
            {
                room = new RoomDto();
                room.gUID = System.Guid.NewGuid().ToString();
                room.name = "";
                room.romeTypeCode = "0";
                room.RoomHeight = (int)System.Math.Round(data.houseHeight * 1000);
                data.RoomList.Add(room);
            }
            room.DeleteStatus = 0;
            SetRoomLoop(room, loop);
            added.Add(room);
        }
        DrawHouseV2SenseController.Instance.DeleteObj();
        foreach (RoomDto r in data.RoomList)
        {
            if (r != null && r.DeleteStatus != 1)
            {
                CreateFloorGObj(r);
            }
        }
        return added;
    }

    /// <summary>Gives the room the loop's points and walls (and the walls their rooms), and its area.</summary>
    void SetRoomLoop(RoomDto room, List<string> loop)
    {
        room.PointGUIDList = new List<string>(loop);
        room.WallGUIDList = new List<string>();
        for (int i = 0; i < loop.Count; i++)
        {
            RoomWallDto w = WallBetween(loop[i], loop[(i + 1) % loop.Count]);
            if (w != null)
            {
                room.WallGUIDList.Add(w.gUID);
            }
        }
        double area = System.Math.Abs(SignedArea(LoopV2s(loop))) / 10000d;
        room.floorMaterialArea = area;
        room.ceilingMaterialArea = area;
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto w = ShareMethods.GetWallDataByGUID(guid);
            if (w != null)
            {
                w.createRelationRoom();
            }
        }
    }

    bool RoomFitsLoop(RoomDto room, List<string> loop)
    {
        List<string> roomPoints = room.PointGUIDList != null && room.PointGUIDList.Count > 0 ? room.PointGUIDList : null;
        if (roomPoints == null)
        {
            List<Vector2> outline = getRoomFloorPointV2s(room);
            return outline.Count >= 3 && Mathf.Abs(Mathf.Abs(SignedArea(outline)) - Mathf.Abs(SignedArea(LoopV2s(loop)))) <= 0.01f * Mathf.Abs(SignedArea(outline));
        }
        if (roomPoints.Count == loop.Count && !roomPoints.Except(loop).Any())
        {
            return true;
        }
        if (roomPoints.Except(loop).Any())
        {
            return false;
        }
        float roomArea = Mathf.Abs(SignedArea(getRoomFloorPointV2s(room)));
        return roomArea > 0f && Mathf.Abs(roomArea - Mathf.Abs(SignedArea(LoopV2s(loop)))) <= 0.01f * roomArea;
    }

    /// <summary>
    /// The bounded faces of the plan's wall graph (walls hanging free left out), each as its corner
    /// GUIDs in counter-clockwise order.
    /// </summary>
    List<List<string>> FindWallLoops()
    {
        Dictionary<string, List<string>> next = new Dictionary<string, List<string>>();
        Dictionary<string, Vector2> pos = new Dictionary<string, Vector2>();
        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            if (w == null || w.DeleteStatus == 1 || w.BeginPointGUID == w.EndPointGUID)
            {
                continue;
            }
            RoomPointDto a = FindPoint(w.BeginPointGUID);
            RoomPointDto b = FindPoint(w.EndPointGUID);
            if (a == null || b == null)
            {
                continue;
            }
            pos[a.gUID] = a.MyV2();
            pos[b.gUID] = b.MyV2();
            if (!next.ContainsKey(a.gUID)) next[a.gUID] = new List<string>();
            if (!next.ContainsKey(b.gUID)) next[b.gUID] = new List<string>();
            if (!next[a.gUID].Contains(b.gUID)) next[a.gUID].Add(b.gUID);
            if (!next[b.gUID].Contains(a.gUID)) next[b.gUID].Add(a.gUID);
        }
        // walls hanging free close nothing
        bool pruned = true;
        while (pruned)
        {
            pruned = false;
            foreach (string guid in next.Keys.ToList())
            {
                if (next[guid].Count < 2)
                {
                    foreach (string other in next[guid])
                    {
                        next[other].Remove(guid);
                    }
                    next.Remove(guid);
                    pruned = true;
                }
            }
        }
        // neighbours in counter-clockwise order around each point
        foreach (string guid in next.Keys.ToList())
        {
            Vector2 c = pos[guid];
            next[guid] = next[guid].OrderBy(n => Mathf.Atan2(pos[n].y - c.y, pos[n].x - c.x)).ToList();
        }
        List<List<string>> loops = new List<List<string>>();
        HashSet<string> used = new HashSet<string>();
        foreach (string u in next.Keys)
        {
            foreach (string v in next[u])
            {
                if (used.Contains(u + ">" + v))
                {
                    continue;
                }
                List<string> face = new List<string>();
                string from = u;
                string to = v;
                int guard = 0;
                while (!used.Contains(from + ">" + to) && guard++ < 10000)
                {
                    used.Add(from + ">" + to);
                    face.Add(from);
                    // the next edge turns as far right as it can: the neighbour just before `from` around `to`
                    List<string> around = next[to];
                    int i = around.IndexOf(from);
                    string after = around[(i - 1 + around.Count) % around.Count];
                    from = to;
                    to = after;
                }
                if (face.Count >= 3 && SignedArea(LoopV2s(face)) > 1f)
                {
                    loops.Add(face);
                }
            }
        }
        return loops;
    }

    List<Vector2> LoopV2s(List<string> loop)
    {
        List<Vector2> result = new List<Vector2>();
        foreach (string guid in loop)
        {
            RoomPointDto p = FindPoint(guid);
            if (p != null)
            {
                result.Add(p.MyV2());
            }
        }
        return result;
    }

    static float SignedArea(List<Vector2> points)
    {
        float area = 0f;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 a = points[i];
            Vector2 b = points[(i + 1) % points.Count];
            area += a.x * b.y - b.x * a.y;
        }
        return area / 2f;
    }

    /// <summary>A point inside the polygon: the centre of its triangle of greatest area.</summary>
    Vector2 InnerPoint(List<Vector2> outline)
    {
        int[] tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(outline.ToArray());
        Vector2 best = outline.Count > 0 ? outline[0] : Vector2.zero;
        float bestArea = -1f;
        for (int i = 0; i + 2 < tris.Length; i += 3)
        {
            List<Vector2> t = new List<Vector2> { outline[tris[i]], outline[tris[i + 1]], outline[tris[i + 2]] };
            float area = Mathf.Abs(SignedArea(t));
            if (area > bestArea)
            {
                bestArea = area;
                best = (t[0] + t[1] + t[2]) / 3f;
            }
        }
        return best;
    }

    static RoomWallDto WallBetween(string a, string b)
    {
        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1 && ((w.BeginPointGUID == a && w.EndPointGUID == b) || (w.BeginPointGUID == b && w.EndPointGUID == a)))
            {
                return w;
            }
        }
        return null;
    }

    /// <summary>
    /// The room's 2D floor under GlobalObject.flools, named by the room's GUID (GetFloorGObj finds
    /// it so), tagged "Floor", its mesh and collider the room's outline, lying behind the walls.
    /// </summary>
    public GameObject CreateFloorGObj(RoomDto room)
    {
        GameObject root = GlobalObject.flools;
        List<Vector2> outline = getRoomFloorPointV2s(room);
        if (root == null || outline.Count < 3)
        {
            return null;
        }
        Transform existing = root.transform.Find(room.gUID);
        GameObject floor = existing != null ? existing.gameObject : null;
        if (floor == null)
        {
            floor = new GameObject(room.gUID);
            floor.transform.SetParent(root.transform, false);
            floor.tag = "Floor";
            floor.layer = root.layer;
            floor.AddComponent<MeshFilter>();
            floor.AddComponent<MeshRenderer>();
            floor.AddComponent<MeshCollider>();
            // the room's name and area labels, which the zoom keeps at their size on the screen; the
            // name shows alone, or with "显示面积" (ShowAreaRulers) the name over the area, the area alone not
            foreach (string label in new[] { "AreaLabel", "NameLabel", "NameAndAreaLabel" })
            {
                GameObject labelObj = new GameObject(label, typeof(UILabel));
                labelObj.transform.SetParent(floor.transform, false);
                labelObj.SetActive(label == (DrawRoomScript.drawRoomScript.IsAreaShow ? "NameAndAreaLabel" : "NameLabel"));
            }
            ChangeFloorMaterial.changeFloorMaterial(floor, room);
        }
        floor.transform.localPosition = new Vector3(0f, 0f, 1f);
        // the labels, inside the room, hold its name and its area (m²) as its corners now stand
        string area = room.floorMaterialArea.ToString("F2") + "m²";
        foreach (string label in new[] { "AreaLabel", "NameLabel", "NameAndAreaLabel" })
        {
            floor.transform.Find(label).localPosition = InnerPoint(outline);
        }
        floor.transform.Find("AreaLabel").GetComponent<UILabel>().text = area;
        floor.transform.Find("NameLabel").GetComponent<UILabel>().text = room.name;
        floor.transform.Find("NameAndAreaLabel").GetComponent<UILabel>().text = room.name + " \r\n" + area;
        ShareMethods.RefreshFloor(floor, outline);
        floor.GetComponent<MeshCollider>().sharedMesh = floor.GetComponent<MeshFilter>().sharedMesh;
        return floor;
    }

    /// <summary>Builds the objects of every live point (shown or hidden) and removes those of deleted points.</summary>
    public void ReloadAllPointGObj(bool isShow)
    {
        if (ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p != null && p.DeleteStatus != 1)
            {
                CreatePointGObj(p, new Vector3((float)p.x, (float)p.y, 0f), isShow);
            }
        }
        if (DrawHouseV2SenseController.Instance != null)
        {
            DrawHouseV2SenseController.Instance.DeleteObj();
        }
    }

    /// <summary>
    /// The point's 2D object under GlobalObject.points, named by its GUID (GetPointGObj finds it
    /// so), tagged "Point", at the position in front of the walls with a collider of the point
    /// box size; shown or hidden.
    /// </summary>
    public void CreatePointGObj(RoomPointDto point, Vector3 position, bool isShow)
    {
        GameObject root = GlobalObject.points;
        if (point == null || root == null || string.IsNullOrEmpty(point.gUID))
        {
            return;
        }
        Transform existing = root.transform.Find(point.gUID);
        GameObject pointObj = existing != null ? existing.gameObject : null;
        if (pointObj == null)
        {
            pointObj = new GameObject(point.gUID);
            pointObj.transform.SetParent(root.transform, false);
            pointObj.tag = "Point";
            pointObj.layer = root.layer;
            pointObj.AddComponent<UISprite>().color = Color.white;
            pointObj.AddComponent<BoxCollider>();
            setPointSelectedStatus(pointObj, false);
        }
        pointObj.transform.localPosition = new Vector3(position.x, position.y, -15f);
        pointObj.SetActive(isShow);
    }

    /// <summary>
    /// The closing paths suggested from the last point of the outline being drawn: when the last
    /// point ends an open run of at least two walls, the straight wall back to the run's other end
    /// and the two right-angled ways round to it; each gets its close button (tag ClosingBtn, named
    /// by its closeBtnGUID) under CustomDrawCreateObj.ClosingButton2DParent.
    /// </summary>
    public void RefreshSuggestionClosingPath(RoomPointDto lastPoint)
    {
        CustomDrawCreateObj create = CustomDrawCreateObj.instance;
        if (create != null)
        {
            create.clearSuggestionClosingPoints(ClosePaths);
        }
        ClosePaths.Clear();
        if (lastPoint == null || lastPoint.DeleteStatus == 1 || create == null || create.ClosingButton2DParent == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        List<string> run = new List<string> { lastPoint.gUID };
        List<string> walls = lastPoint.GetAllRelationWallGUIDs();
        if (walls.Count != 1)
        {
            return;
        }
        string prev = lastPoint.gUID;
        List<string> ends = lastPoint.GetAllRelationPointGUIDs();
        string cur = ends.Count == 1 ? ends[0] : null;
        while (cur != null && !run.Contains(cur))
        {
            run.Add(cur);
            RoomPointDto p = ShareMethods.GetPointDataByGUID(cur);
            List<string> near = p != null ? p.GetAllRelationPointGUIDs() : new List<string>();
            if (near.Count != 2)
            {
                break;
            }
            string after = near[0] == prev ? near[1] : near[0];
            prev = cur;
            cur = after;
        }
        if (run.Count < 3)
        {
            return;
        }
        RoomPointDto start = ShareMethods.GetPointDataByGUID(run[run.Count - 1]);
        if (start == null || start.GetAllRelationPointGUIDs().Count != 1)
        {
            return;
        }
        Vector2 a = lastPoint.MyV2();
        Vector2 b = start.MyV2();
        float tolerance = PlatformDefaultValue.overlapDifference;
        AddClosePath(create, lastPoint, start, new List<Vector2>());
        if (Mathf.Abs(a.x - b.x) > tolerance && Mathf.Abs(a.y - b.y) > tolerance)
        {
            foreach (Vector2 corner in new[] { new Vector2(a.x, b.y), new Vector2(b.x, a.y) })
            {
                // a corner on a point already drawn would run the path back along drawn walls
                bool onPoint = false;
                foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
                {
                    if (p != null && p.DeleteStatus != 1 && Vector2.Distance(p.MyV2(), corner) <= tolerance)
                    {
                        onPoint = true;
                        break;
                    }
                }
                if (!onPoint)
                {
                    AddClosePath(create, lastPoint, start, new List<Vector2> { corner });
                }
            }
        }
    }

    /// <summary>A suggested path from one point through corners to another, its close button halfway along it.</summary>
    void AddClosePath(CustomDrawCreateObj create, RoomPointDto from, RoomPointDto to, List<Vector2> corners)
    {
        List<Vector2> line = new List<Vector2> { from.MyV2() };
        line.AddRange(corners);
        line.Add(to.MyV2());
        float half = 0f;
        for (int i = 1; i < line.Count; i++)
        {
            half += Vector2.Distance(line[i - 1], line[i]) / 2f;
        }
        Vector2 buttonAt = line[0];
        for (int i = 1; i < line.Count; i++)
        {
            float step = Vector2.Distance(line[i - 1], line[i]);
            if (half <= step)
            {
                buttonAt = Vector2.Lerp(line[i - 1], line[i], step > 0f ? half / step : 0f);
                break;
            }
            half -= step;
        }
        ClosePathDto path = new ClosePathDto();
        path.closeBtnGUID = System.Guid.NewGuid().ToString();
        path.beginPointGUID = from.gUID;
        path.endPointGUID = to.gUID;
        path.pathPoints = corners;
        ClosePaths.Add(path);
        GameObject btn = new GameObject(path.closeBtnGUID);
        btn.transform.SetParent(create.ClosingButton2DParent.transform, false);
        btn.tag = "ClosingBtn";
        btn.layer = create.ClosingButton2DParent.layer;
        btn.AddComponent<UISprite>();
        btn.AddComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, 1f);
        Vector3 world = GlobalObject.points != null ? GlobalObject.points.transform.TransformPoint(new Vector3(buttonAt.x, buttonAt.y, -20f)) : new Vector3(buttonAt.x, buttonAt.y, -20f);
        btn.transform.position = world;
    }

    /// <summary>A point shows as chosen (the start of the next wall) or not: its size and colour.</summary>
    public void setPointSelectedStatus(GameObject pointObj, bool isSelected)
    {
        if (pointObj == null)
        {
            return;
        }
        int size = isSelected ? PlatformDefaultValue.pointSelectedBoxSize : PlatformDefaultValue.pointBoxSize;
        BoxCollider box = pointObj.GetComponent<BoxCollider>();
        if (box != null)
        {
            box.size = new Vector3(size, size, 1f);
        }
        UISprite sprite = pointObj.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.width = isSelected ? PlatformDefaultValue.pointSelectedSize : PlatformDefaultValue.pointBoxSize;
            sprite.height = sprite.width;
            sprite.color = isSelected ? DrawRoomScript.drawRoomScript.defaulttWallColor_Orange : Color.white;
        }
    }

    /// <summary>
    /// Gives a wall object (or the temporary wall shown while one is dragged) the mesh of its
    /// outline (plan units, in the order MathD.getp gives), with a collider around the outline;
    /// a chosen wall shows orange.
    /// </summary>
    public void changeWallGobjMesh(GameObject wallObj, RoomWallDto wall, Vector2[] outline, Vector2 start, Vector2 end, double thickness, double length, bool isTemp, bool isSelected)
    {
        if (wallObj == null || outline == null || outline.Length < 4)
        {
            return;
        }
        Transform parent = wallObj.transform.parent;
        Vector3[] verts = new Vector3[outline.Length];
        for (int i = 0; i < outline.Length; i++)
        {
            Vector3 world = parent != null ? parent.TransformPoint(new Vector3(outline[i].x, outline[i].y, 0f)) : new Vector3(outline[i].x, outline[i].y, 0f);
            verts[i] = wallObj.transform.InverseTransformPoint(world);
        }
        MeshFilter mf = wallObj.GetComponent<MeshFilter>();
        if (mf == null)
        {
            mf = wallObj.AddComponent<MeshFilter>();
        }
        Mesh mesh = new Mesh();
        mesh.vertices = verts;
        mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        mesh.RecalculateBounds();
        mf.mesh = mesh;
        BoxCollider box = wallObj.GetComponent<BoxCollider>();
        if (box != null)
        {
            Bounds around = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts)
            {
                around.Encapsulate(v);
            }
            box.center = around.center;
            box.size = new Vector3(Mathf.Max(1f, around.size.x), Mathf.Max(1f, around.size.y), 1f);
        }
        Renderer renderer = wallObj.GetComponent<Renderer>();
        if (renderer != null && !isTemp)
        {
            renderer.material.color = isSelected ? DrawRoomScript.drawRoomScript.defaulttWallColor_Orange : DrawRoomScript.drawRoomScript.defaultWallColor;
        }
        Transform border1 = wallObj.transform.Find("Border1");
        Transform border2 = wallObj.transform.Find("Border2");
        if (border1 != null && border2 != null)
        {
            border1.localPosition = (verts[0] + verts[1]) / 2f;
            border2.localPosition = (verts[2] + verts[3]) / 2f;
        }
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
