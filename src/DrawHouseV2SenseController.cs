using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The walls and points of a version-2 plan as the drawing tools edit them
/// (athenaHouseLayoutSolution), kept beside the plan data (RoomDto lists). Its JSON text
/// (AthenaJsonStr) is what the 2D undo history stores and restores.
/// </summary>
public class DrawHouseV2SenseController : MonoBehaviour
{
    public static DrawHouseV2SenseController Instance;

    [HideInInspector]
    public AthenaHouseLayoutSolution athenaHouseLayoutSolution = new AthenaHouseLayoutSolution();

    static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore
    };

    void Awake()
    {
        Instance = this;
    }

    /// <summary>The current walls and points as JSON (the form the undo history keeps).</summary>
    public string AthenaJsonStr
    {
        get
        {
            return JsonConvert.SerializeObject(athenaHouseLayoutSolution, jsonSettings);
        }
    }

    /// <summary>Replaces the walls and points with those in json (from AthenaJsonStr); empty text clears them.</summary>
    public void SetAthenaHouseLayoutSolutionByJson(string json)
    {
        AthenaHouseLayoutSolution solution = null;
        if (!string.IsNullOrEmpty(json))
        {
            solution = JsonConvert.DeserializeObject<AthenaHouseLayoutSolution>(json, jsonSettings);
        }
        athenaHouseLayoutSolution = solution ?? new AthenaHouseLayoutSolution();
    }

    /// <summary>
    /// Takes the plan data's live points and walls (ShareMethods.currentProgramData) as the drawing
    /// walls and points, replacing those held before.
    /// </summary>
    public void CreateAthenaRoomByRoomDto()
    {
        AthenaHouseLayoutSolution solution = new AthenaHouseLayoutSolution();
        HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
        if (data != null)
        {
            foreach (RoomPointDto p in data.PointList)
            {
                if (p != null && p.DeleteStatus != 1)
                {
                    solution.Points.Add(new AthenaPoint { GUID = p.gUID, X = p.x, Y = p.y });
                }
            }
            foreach (RoomWallDto w in data.WallList)
            {
                if (w != null && w.DeleteStatus != 1)
                {
                    solution.Walls.Add(new AthenaWall { GUID = w.gUID, StartingPoint = w.BeginPointGUID, EndingPoint = w.EndPointGUID });
                }
            }
        }
        athenaHouseLayoutSolution = solution;
    }

    /// <summary>
    /// Writes the drawing walls and points back into the plan data: each point and wall keeps its
    /// record (found by GUID, deleted or not) with the new position and ends, and is deleted when
    /// the drawing deleted it or holds it no more; new ones are added (walls with the default
    /// thickness, or that of the wall they were split from). With isRefresh, rooms whose outline
    /// lost a wall or point are deleted (ReloadAllWall finds the rooms that the walls now close).
    /// </summary>
    public void CreateRoomDtoByAthenaRoom(bool isRefresh)
    {
        HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
        if (data == null || athenaHouseLayoutSolution == null)
        {
            return;
        }
        Dictionary<string, AthenaPoint> points = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint p in athenaHouseLayoutSolution.Points)
        {
            if (p != null && !string.IsNullOrEmpty(p.GUID))
            {
                points[p.GUID] = p;
            }
        }
        Dictionary<string, AthenaWall> walls = new Dictionary<string, AthenaWall>();
        foreach (AthenaWall w in athenaHouseLayoutSolution.Walls)
        {
            if (w != null && !string.IsNullOrEmpty(w.GUID))
            {
                walls[w.GUID] = w;
            }
        }

        HashSet<string> known = new HashSet<string>();
        foreach (RoomPointDto p in data.PointList)
        {
            if (p == null)
            {
                continue;
            }
            known.Add(p.gUID);
            AthenaPoint a;
            if (points.TryGetValue(p.gUID, out a))
            {
                p.x = a.X;
                p.y = a.Y;
                p.DeleteStatus = a.IsDeleted ? 1 : 0;
            }
            else
            {
                p.DeleteStatus = 1;
            }
        }
        foreach (AthenaPoint a in athenaHouseLayoutSolution.Points)
        {
            if (a != null && !a.IsDeleted && !known.Contains(a.GUID))
            {
                data.PointList.Add(new RoomPointDto { gUID = a.GUID, x = a.X, y = a.Y, DeleteStatus = 0 });
                known.Add(a.GUID);
            }
        }

        known.Clear();
        Dictionary<string, RoomWallDto> wallsByEnd = new Dictionary<string, RoomWallDto>();
        foreach (RoomWallDto w in data.WallList)
        {
            if (w == null)
            {
                continue;
            }
            known.Add(w.gUID);
            AthenaWall a;
            if (walls.TryGetValue(w.gUID, out a))
            {
                w.BeginPointGUID = a.StartingPoint;
                w.EndPointGUID = a.EndingPoint;
                w.DeleteStatus = a.IsDeleted ? 1 : 0;
            }
            else
            {
                w.DeleteStatus = 1;
            }
            if (w.DeleteStatus != 1 && !string.IsNullOrEmpty(w.EndPointGUID))
            {
                wallsByEnd[w.EndPointGUID] = w;
            }
        }
        foreach (AthenaWall a in athenaHouseLayoutSolution.Walls)
        {
            if (a == null || a.IsDeleted || known.Contains(a.GUID))
            {
                continue;
            }
            RoomWallDto wall = RoomWallDto.CreateWallByStartAndEndPointGUID(a.StartingPoint, a.EndingPoint);
            wall.gUID = a.GUID;
            // a wall split off another (AthenaWall.SplitWall) starts where that one now ends
            RoomWallDto from;
            wall.thickness = wallsByEnd.TryGetValue(a.StartingPoint, out from) && from.gUID != a.GUID && points.ContainsKey(a.StartingPoint)
                && from.thickness > 0 && IsSplitOf(from, a) ? from.thickness : ShareMethods.lineWidth;
            data.WallList.Add(wall);
            known.Add(a.GUID);
        }

        if (!isRefresh)
        {
            return;
        }
        foreach (RoomDto room in data.RoomList)
        {
            if (room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            bool broken = false;
            foreach (string guid in room.WallGUIDList)
            {
                if (ShareMethods.GetWallDataByGUID(guid) == null)
                {
                    broken = true;
                    break;
                }
            }
            foreach (string guid in room.PointGUIDList)
            {
                RoomPointDto p = ShareMethods.GetPointDataByGUID(guid);
                if (p == null || p.DeleteStatus == 1)
                {
                    broken = true;
                    break;
                }
            }
            if (broken)
            {
                room.DeleteStatus = 1;
            }
        }
    }

    /// <summary>Whether the new wall runs on in the line of the wall that ends where it starts.</summary>
    static bool IsSplitOf(RoomWallDto from, AthenaWall wall)
    {
        AthenaPoint a = AthenaPoint.getAthenaPointByGUID(from.BeginPointGUID);
        AthenaPoint m = AthenaPoint.getAthenaPointByGUID(wall.StartingPoint);
        AthenaPoint b = AthenaPoint.getAthenaPointByGUID(wall.EndingPoint);
        if (a == null || m == null || b == null)
        {
            return false;
        }
        Vector2 d1 = m.toVector2() - a.toVector2();
        Vector2 d2 = b.toVector2() - m.toVector2();
        return d1.magnitude > 0.0001f && d2.magnitude > 0.0001f && Vector2.Dot(d1.normalized, d2.normalized) > 0.9999f;
    }

    /// <summary>
    /// Removes the plan's 2D objects whose data is gone (deleted walls, points and rooms, or
    /// objects of records the plan no longer holds); ReloadAllWall then builds the rest again.
    /// </summary>
    public void DeleteObj()
    {
        HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
        if (data == null)
        {
            return;
        }
        HashSet<string> live = new HashSet<string>();
        foreach (RoomWallDto w in data.WallList)
        {
            if (w != null && w.DeleteStatus != 1)
            {
                live.Add(w.gUID);
            }
        }
        DestroyChildrenNotIn(GlobalObject.lines, live, "Wall");
        live.Clear();
        foreach (RoomPointDto p in data.PointList)
        {
            if (p != null && p.DeleteStatus != 1)
            {
                live.Add(p.gUID);
            }
        }
        DestroyChildrenNotIn(GlobalObject.points, live, "Point");
        live.Clear();
        foreach (RoomDto r in data.RoomList)
        {
            if (r != null && r.DeleteStatus != 1)
            {
                live.Add(r.gUID);
            }
        }
        DestroyChildrenNotIn(GlobalObject.flools, live, "Floor");
    }

    static void DestroyChildrenNotIn(GameObject root, HashSet<string> live, string tag)
    {
        if (root == null)
        {
            return;
        }
        for (int i = root.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = root.transform.GetChild(i).gameObject;
            if (child.CompareTag(tag) && !live.Contains(child.name))
            {
                child.transform.SetParent(null, false);
                Destroy(child);
            }
        }
    }
}

/// <summary>The walls and points of a version-2 plan (DrawHouseV2SenseController.athenaHouseLayoutSolution).</summary>
public class AthenaHouseLayoutSolution
{
    public List<AthenaWall> Walls = new List<AthenaWall>();

    public List<AthenaPoint> Points = new List<AthenaPoint>();
}
