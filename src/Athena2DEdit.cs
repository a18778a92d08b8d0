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

    public void MarkCurrentWall(GameObject wallObj)
    {
        curAthenaWall = wallObj != null ? AthenaWall.GetAthenaWallByGUID(wallObj.name) : null;
    }

    public void setDragStartAndEndPoint(Vector2 start, Vector2 end)
    {
        dragStart = start;
        dragEnd = end;
    }

    /// <summary>
    /// The dragged wall's ends as they are now (the wall moves parallel, its ends along their
    /// neighbouring walls; the drag position x, y is where the pointer is).
    /// </summary>
    public void Intersect(float x, float y, out Vector2 begin, out Vector2 end)
    {
        begin = dragStart;
        end = dragEnd;
        if (curAthenaWall != null && curAthenaWall.StartingPointData != null && curAthenaWall.EndingPointData != null)
        {
            begin = curAthenaWall.StartingPointData.toVector2();
            end = curAthenaWall.EndingPointData.toVector2();
        }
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
    /// Gives wall the length size (plan units): fixedPoint stays, the other end moves along the
    /// wall's direction.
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
        Vector2 to = from + dir.normalized * size;
        moving.SetPointByXY(to.x, to.y);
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
