using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A point of a version-2 plan as the drawing tools edit it (DrawHouseV2SenseController
/// .athenaHouseLayoutSolution.Points): plan position, the walls starting and ending at it, and its
/// lock state while a wall size is typed.
/// </summary>
public class AthenaPoint
{
    public string GUID;

    public double X;

    public double Y;

    public bool IsDeleted;

    /// <summary>Whether this end stays put when a wall size is typed.</summary>
    public ChangeWallLockType changePointLock = ChangeWallLockType.Normal;

    /// <summary>Live walls that start here (filled by setStartPointWall).</summary>
    [JsonIgnore]
    public List<AthenaWall> startPointWall = new List<AthenaWall>();

    /// <summary>Live walls that end here (filled by setEndPointWall).</summary>
    [JsonIgnore]
    public List<AthenaWall> endPointWall = new List<AthenaWall>();

    static List<AthenaPoint> AllPoints
    {
        get
        {
            DrawHouseV2SenseController c = DrawHouseV2SenseController.Instance;
            return c != null && c.athenaHouseLayoutSolution != null ? c.athenaHouseLayoutSolution.Points : null;
        }
    }

    /// <summary>The live point with this GUID, or null.</summary>
    public static AthenaPoint getAthenaPointByGUID(string guid)
    {
        List<AthenaPoint> points = AllPoints;
        if (points == null || string.IsNullOrEmpty(guid))
        {
            return null;
        }
        foreach (AthenaPoint p in points)
        {
            if (p != null && !p.IsDeleted && p.GUID == guid)
            {
                return p;
            }
        }
        return null;
    }

    public Vector2 toVector2()
    {
        return new Vector2((float)X, (float)Y);
    }

    public void SetPointByXY(float x, float y)
    {
        X = x;
        Y = y;
    }

    /// <summary>Keeps the live walls of walls that start at this point.</summary>
    public void setStartPointWall(List<AthenaWall> walls)
    {
        startPointWall = new List<AthenaWall>();
        if (walls == null)
        {
            return;
        }
        foreach (AthenaWall w in walls)
        {
            if (w != null && !w.IsDeleted && w.StartingPoint == GUID)
            {
                startPointWall.Add(w);
            }
        }
    }

    /// <summary>Keeps the live walls of walls that end at this point.</summary>
    public void setEndPointWall(List<AthenaWall> walls)
    {
        endPointWall = new List<AthenaWall>();
        if (walls == null)
        {
            return;
        }
        foreach (AthenaWall w in walls)
        {
            if (w != null && !w.IsDeleted && w.EndingPoint == GUID)
            {
                endPointWall.Add(w);
            }
        }
    }

    /// <summary>Every live wall of the plan that starts or ends here.</summary>
    public List<AthenaWall> getRelationWalls()
    {
        List<AthenaWall> result = new List<AthenaWall>();
        foreach (AthenaWall w in AthenaWall.AllWalls ?? new List<AthenaWall>())
        {
            if (w != null && !w.IsDeleted && (w.StartingPoint == GUID || w.EndingPoint == GUID))
            {
                result.Add(w);
            }
        }
        return result;
    }

    /// <summary>
    /// Whether this point only joins two walls running on in one line, so it can be removed and
    /// the two walls merged.
    /// </summary>
    public bool canDeleteCenterPoint()
    {
        List<AthenaWall> walls = getRelationWalls();
        if (walls.Count != 2)
        {
            return false;
        }
        AthenaPoint a = walls[0].OtherEnd(GUID);
        AthenaPoint b = walls[1].OtherEnd(GUID);
        if (a == null || b == null)
        {
            return false;
        }
        Vector2 pa = a.toVector2() - toVector2();
        Vector2 pb = b.toVector2() - toVector2();
        if (pa.magnitude < 0.0001f || pb.magnitude < 0.0001f)
        {
            return false;
        }
        // Opposite directions: the angle a-this-b is (nearly) 180 degrees.
        return Vector2.Dot(pa.normalized, pb.normalized) < -0.9999f;
    }

    /// <summary>
    /// Removes this point and merges its two walls into the first one, which then runs to the
    /// second wall's far end; the second wall is deleted. wallGUIDs gets both walls.
    /// </summary>
    public bool deleteCenterPoint(out List<string> wallGUIDs)
    {
        wallGUIDs = new List<string>();
        if (!canDeleteCenterPoint())
        {
            return false;
        }
        List<AthenaWall> walls = getRelationWalls();
        AthenaWall keep = walls[0];
        AthenaWall drop = walls[1];
        AthenaPoint far = drop.OtherEnd(GUID);
        if (keep.StartingPoint == GUID)
        {
            keep.StartingPoint = far.GUID;
        }
        else
        {
            keep.EndingPoint = far.GUID;
        }
        drop.IsDeleted = true;
        IsDeleted = true;
        wallGUIDs.Add(keep.GUID);
        wallGUIDs.Add(drop.GUID);
        return true;
    }

    public AthenaPoint Clone()
    {
        AthenaPoint p = (AthenaPoint)MemberwiseClone();
        p.startPointWall = new List<AthenaWall>(startPointWall);
        p.endPointWall = new List<AthenaWall>(endPointWall);
        return p;
    }
}

/// <summary>
/// A wall of a version-2 plan as the drawing tools edit it: its end points (GUIDs, and the
/// points themselves through StartingPointData / EndingPointData) and its lock state.
/// </summary>
public class AthenaWall
{
    public string GUID;

    public string StartingPoint;

    public string EndingPoint;

    public bool IsDeleted;

    /// <summary>Lock state of the wall while a wall size is typed.</summary>
    public ChangeWallLockType changeWallLock = ChangeWallLockType.Normal;

    internal static List<AthenaWall> AllWalls
    {
        get
        {
            DrawHouseV2SenseController c = DrawHouseV2SenseController.Instance;
            return c != null && c.athenaHouseLayoutSolution != null ? c.athenaHouseLayoutSolution.Walls : null;
        }
    }

    [JsonIgnore]
    public AthenaPoint StartingPointData
    {
        get { return AthenaPoint.getAthenaPointByGUID(StartingPoint); }
    }

    [JsonIgnore]
    public AthenaPoint EndingPointData
    {
        get { return AthenaPoint.getAthenaPointByGUID(EndingPoint); }
    }

    /// <summary>Middle of the wall in plan units.</summary>
    [JsonIgnore]
    public Vector2 centerPoint
    {
        get
        {
            AthenaPoint s = StartingPointData;
            AthenaPoint e = EndingPointData;
            if (s == null || e == null)
            {
                return Vector2.zero;
            }
            return (s.toVector2() + e.toVector2()) / 2f;
        }
    }

    internal AthenaPoint OtherEnd(string pointGUID)
    {
        return StartingPoint == pointGUID ? EndingPointData : StartingPointData;
    }

    /// <summary>The live wall with this GUID, or null.</summary>
    public static AthenaWall GetAthenaWallByGUID(string guid)
    {
        List<AthenaWall> walls = AllWalls;
        if (walls == null || string.IsNullOrEmpty(guid))
        {
            return null;
        }
        foreach (AthenaWall w in walls)
        {
            if (w != null && !w.IsDeleted && w.GUID == guid)
            {
                return w;
            }
        }
        return null;
    }

    /// <summary>
    /// A new wall from start to end (not yet added to the plan; callers add it). The last two
    /// arguments (null at every caller) are not used.
    /// </summary>
    public static AthenaWall CreateWall(AthenaPoint start, AthenaPoint end, object extra1, object extra2)
    {
        return new AthenaWall
        {
            GUID = Guid.NewGuid().ToString(),
            StartingPoint = start != null ? start.GUID : null,
            EndingPoint = end != null ? end.GUID : null
        };
    }

    /// <summary>
    /// Splits the wall at its middle: a new point is added there, this wall ends at it and a new
    /// wall runs from it to the old end. wallGUIDs gets both walls.
    /// </summary>
    public bool SplitWall(out List<string> wallGUIDs, out AthenaPoint newCenterPoint)
    {
        wallGUIDs = new List<string>();
        newCenterPoint = null;
        DrawHouseV2SenseController c = DrawHouseV2SenseController.Instance;
        if (c == null || c.athenaHouseLayoutSolution == null || StartingPointData == null || EndingPointData == null)
        {
            return false;
        }
        Vector2 mid = centerPoint;
        newCenterPoint = new AthenaPoint { GUID = Guid.NewGuid().ToString(), X = mid.x, Y = mid.y };
        c.athenaHouseLayoutSolution.Points.Add(newCenterPoint);
        AthenaWall second = CreateWall(newCenterPoint, EndingPointData, null, null);
        EndingPoint = newCenterPoint.GUID;
        c.athenaHouseLayoutSolution.Walls.Add(second);
        wallGUIDs.Add(GUID);
        wallGUIDs.Add(second.GUID);
        return true;
    }

    public AthenaWall Clone()
    {
        return (AthenaWall)MemberwiseClone();
    }
}
