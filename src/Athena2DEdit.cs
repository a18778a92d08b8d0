using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editing of a version-2 plan's points by drag (DragPoingOrWall): which point is being dragged
/// and where it is dragged to.
/// </summary>
public class Athena2DPointEdit
{
    /// <summary>The point being dragged.</summary>
    public AthenaPoint curAthenaPoint;

    /// <summary>Last position the drag reached (plan units).</summary>
    public Vector2 dragPosition;

    public void SetCurAthenaPoint(string pointGUID)
    {
        curAthenaPoint = AthenaPoint.getAthenaPointByGUID(pointGUID);
    }

    public void MarkDragV3(float x, float y)
    {
        dragPosition = new Vector2(x, y);
    }

    /// <summary>
    /// Moves the dragged point to the last drag position (isRender: the point was dropped).
    /// Redrawing its walls is left to the plan refresh that follows.
    /// </summary>
    public void renderPoint(bool isRender)
    {
        if (isRender && curAthenaPoint != null)
        {
            curAthenaPoint.SetPointByXY(dragPosition.x, dragPosition.y);
        }
    }
}

/// <summary>
/// Editing of a version-2 plan's walls by drag: the wall being dragged and the two points it is
/// dragged to.
/// </summary>
public class Athena2DFingerScript
{
    /// <summary>The wall being dragged.</summary>
    public AthenaWall curAthenaWall;

    public Vector2 dragStart;

    public Vector2 dragEnd;

    /// <summary>The dragged wall's ends at the start of the drag, and the direction of a neighbouring wall at each end (zero: none).</summary>
    Vector2 markBegin, markEnd, markBeginSide, markEndSide;

    public void MarkCurrentWall(GameObject wallObj)
    {
        curAthenaWall = wallObj != null ? AthenaWall.GetAthenaWallByGUID(wallObj.name) : null;
        RoomWallDto wall = wallObj != null ? ShareMethods.GetWallDataByGUID(wallObj.name) : null;
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (begin == null || end == null)
        {
            return;
        }
        markBegin = begin.MyV2();
        markEnd = end.MyV2();
        markBeginSide = SideDirection(wall, begin, markEnd - markBegin);
        markEndSide = SideDirection(wall, end, markEnd - markBegin);
        dragStart = markBegin;
        dragEnd = markEnd;
    }

    /// <summary>The direction of a wall other than wall through point that is not parallel to dir (zero when there is none).</summary>
    static Vector2 SideDirection(RoomWallDto wall, RoomPointDto point, Vector2 dir)
    {
        foreach (RoomWallDto other in ShareMethods.GetPointAllRelationWalls(point))
        {
            if (other == wall)
            {
                continue;
            }
            Vector2 d = other.MyEPV2() - other.MyBPV2();
            if (d.magnitude > 0.001f && Mathf.Abs(dir.x * d.y - dir.y * d.x) > 0.001f * dir.magnitude * d.magnitude)
            {
                return d;
            }
        }
        return Vector2.zero;
    }

    public void setDragStartAndEndPoint(Vector2 start, Vector2 end)
    {
        dragStart = start;
        dragEnd = end;
    }

    /// <summary>
    /// The dragged wall's ends as they are now: the wall moves parallel to itself so that its line
    /// passes through the drag position x, y (plan units); each end slides along the neighbouring
    /// wall it meets (straight across when it meets none). They become the drag positions.
    /// </summary>
    public void Intersect(float x, float y, out Vector2 begin, out Vector2 end)
    {
        Vector2 dir = markEnd - markBegin;
        if (dir.magnitude < 0.001f)
        {
            begin = dragStart;
            end = dragEnd;
            return;
        }
        Vector2 normal = new Vector2(-dir.y, dir.x).normalized;
        Vector2 shift = normal * Vector2.Dot(new Vector2(x, y) - markBegin, normal);
        begin = Slide(markBegin, markBeginSide, markBegin + shift, dir);
        end = Slide(markEnd, markEndSide, markEnd + shift, dir);
        dragStart = begin;
        dragEnd = end;
    }

    /// <summary>Where the line through onLine along dir meets the line through corner along side (onLine when side is zero).</summary>
    static Vector2 Slide(Vector2 corner, Vector2 side, Vector2 onLine, Vector2 dir)
    {
        float cross = dir.x * side.y - dir.y * side.x;
        if (side == Vector2.zero || Mathf.Abs(cross) < 0.0001f)
        {
            return onLine;
        }
        Vector2 d = onLine - corner;
        float s = (dir.x * d.y - dir.y * d.x) / cross;
        return corner + side * s;
    }

    /// <summary>Ends the drag: the wall's points take the drag positions.</summary>
    public void EndDragWall(bool checkPointToPoint)
    {
        if (curAthenaWall != null && curAthenaWall.StartingPointData != null && curAthenaWall.EndingPointData != null)
        {
            curAthenaWall.StartingPointData.SetPointByXY(dragStart.x, dragStart.y);
            curAthenaWall.EndingPointData.SetPointByXY(dragEnd.x, dragEnd.y);
        }
        curAthenaWall = null;
    }
}

/// <summary>
/// Typing a wall's size in a version-2 plan: which walls move with it, and the change itself.
/// </summary>
public class Athena2DWallEdit
{
    /// <summary>Walls whose points may move when wall's size changes: the wall and its neighbours.</summary>
    public List<AthenaWall> getCanBeModifiyWalls(AthenaWall wall)
    {
        List<AthenaWall> result = new List<AthenaWall>();
        if (wall == null)
        {
            return result;
        }
        result.Add(wall);
        foreach (AthenaPoint p in new[] { wall.StartingPointData, wall.EndingPointData })
        {
            if (p == null)
            {
                continue;
            }
            foreach (AthenaWall w in p.getRelationWalls())
            {
                if (!result.Contains(w))
                {
                    result.Add(w);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Gives wall the length size (as its label shows it: plan units times the design's Scale):
    /// fixedPoint stays, the other end moves along the wall's direction.
    /// </summary>
    public void setWallSize(int size, AthenaPoint fixedPoint, AthenaWall wall, int oldSize)
    {
        if (wall == null || fixedPoint == null)
        {
            return;
        }
        AthenaPoint moving = wall.StartingPoint == fixedPoint.GUID ? wall.EndingPointData : wall.StartingPointData;
        if (moving == null)
        {
            return;
        }
        Vector2 from = fixedPoint.toVector2();
        Vector2 dir = moving.toVector2() - from;
        if (dir.magnitude < 0.0001f)
        {
            return;
        }
        Vector2 to = from + dir.normalized * (size / (float)ShareMethods.currentProgramData.Scale);
        string athenaBegin = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        moving.SetPointByXY(to.x, to.y);
        // the plan follows, as after a point's drag: the walls met joined, the data and 2D objects rebuilt, the undo step
        DORBERIX.DrawRect.WallToWall(moving.getRelationWalls());
        DrawHouseImage.current.FinishDrawEdit(UndoOrRedoType.MovePoint, athenaBegin, null);
    }

    /// <summary>
    /// Gives wall the length size keeping the end it shares with lockWall (its start when
    /// lockWall is the wall itself).
    /// </summary>
    public void setWallSize(int size, AthenaWall lockWall, AthenaWall wall, int oldSize)
    {
        if (wall == null)
        {
            return;
        }
        AthenaPoint fixedPoint = wall.StartingPointData;
        if (lockWall != null && lockWall != wall)
        {
            if (wall.EndingPoint == lockWall.StartingPoint || wall.EndingPoint == lockWall.EndingPoint)
            {
                fixedPoint = wall.EndingPointData;
            }
        }
        setWallSize(size, fixedPoint, wall, oldSize);
    }
}
