using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    /// <summary>
    /// Clean-up of a plan's drawing points (DrawHouseV2SenseController
    /// .athenaHouseLayoutSolution) and the last point of the outline being drawn.
    /// </summary>
    public static class DrawRoom
    {
        /// <summary>The last point of the outline being drawn, or null.</summary>
        public static AthenaPoint lastPoint { get; private set; }

        public static void RecordLastPoint(AthenaPoint point)
        {
            lastPoint = point;
        }

        public static void ClearLastPoint()
        {
            lastPoint = null;
        }

        /// <summary>
        /// Merges points closer than tolerance (plan units): the walls of the later point move to
        /// the earlier one, which it replaces; walls left with both ends on one point are deleted.
        /// </summary>
        public static void PointToPoint(float tolerance)
        {
            AthenaHouseLayoutSolution solution = DrawHouseV2SenseController.Instance != null ? DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution : null;
            if (solution == null)
            {
                return;
            }
            List<AthenaPoint> points = solution.Points;
            for (int i = 0; i < points.Count; i++)
            {
                AthenaPoint keep = points[i];
                if (keep == null || keep.IsDeleted)
                {
                    continue;
                }
                for (int j = i + 1; j < points.Count; j++)
                {
                    AthenaPoint drop = points[j];
                    if (drop == null || drop.IsDeleted || Vector2.Distance(keep.toVector2(), drop.toVector2()) >= tolerance)
                    {
                        continue;
                    }
                    foreach (AthenaWall w in solution.Walls)
                    {
                        if (w == null || w.IsDeleted)
                        {
                            continue;
                        }
                        if (w.StartingPoint == drop.GUID)
                        {
                            w.StartingPoint = keep.GUID;
                        }
                        if (w.EndingPoint == drop.GUID)
                        {
                            w.EndingPoint = keep.GUID;
                        }
                        if (w.StartingPoint == w.EndingPoint)
                        {
                            w.IsDeleted = true;
                        }
                    }
                    drop.IsDeleted = true;
                    if (lastPoint == drop)
                    {
                        lastPoint = keep;
                    }
                }
            }
        }
    }

    /// <summary>Clean-up steps of a drawn (or CAD-read) version-2 plan.</summary>
    public static class DrawRect
    {
        /// <summary>Deletes points that no live wall starts or ends at.</summary>
        public static void ClearOnePoint()
        {
            AthenaHouseLayoutSolution solution = DrawHouseV2SenseController.Instance != null ? DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution : null;
            if (solution == null)
            {
                return;
            }
            HashSet<string> used = new HashSet<string>();
            foreach (AthenaWall w in solution.Walls)
            {
                if (w != null && !w.IsDeleted)
                {
                    used.Add(w.StartingPoint);
                    used.Add(w.EndingPoint);
                }
            }
            foreach (AthenaPoint p in solution.Points)
            {
                if (p != null && !p.IsDeleted && !used.Contains(p.GUID))
                {
                    p.IsDeleted = true;
                }
            }
        }

        /// <summary>Joins and splits every live wall where it meets another (see WallToWall(walls)).</summary>
        public static void WallToWall()
        {
            List<AthenaWall> all = AthenaWall.AllWalls;
            if (all != null)
            {
                WallToWall(new List<AthenaWall>(all));
            }
        }

        /// <summary>
        /// Joins the given walls (after one was drawn or dragged) to the walls they meet: an end
        /// lying on another wall splits that wall there (T joint), an end of another wall lying on
        /// one of them splits it, and two walls crossing both split at a new point where they cross;
        /// of walls that then join the same two points one stays.
        /// </summary>
        public static void WallToWall(List<AthenaWall> walls)
        {
            List<AthenaWall> all = AthenaWall.AllWalls;
            if (walls == null || all == null)
            {
                return;
            }
            float tolerance = 1f;
            Queue<AthenaWall> queue = new Queue<AthenaWall>(walls);
            int guard = 0;
            while (queue.Count > 0 && guard++ < 10000)
            {
                AthenaWall w = queue.Dequeue();
                if (w == null || w.IsDeleted || w.StartingPointData == null || w.EndingPointData == null)
                {
                    continue;
                }
                foreach (AthenaWall o in new List<AthenaWall>(all))
                {
                    if (o == w || o == null || o.IsDeleted || o.StartingPointData == null || o.EndingPointData == null)
                    {
                        continue;
                    }
                    // an end of w on o, or an end of o on w
                    AthenaWall split = null;
                    foreach (AthenaPoint e in new[] { w.StartingPointData, w.EndingPointData })
                    {
                        if (SplitAt(o, e, tolerance, out split))
                        {
                            break;
                        }
                    }
                    if (split == null)
                    {
                        foreach (AthenaPoint e in new[] { o.StartingPointData, o.EndingPointData })
                        {
                            if (SplitAt(w, e, tolerance, out split))
                            {
                                break;
                            }
                        }
                    }
                    if (split != null)
                    {
                        queue.Enqueue(w);
                        queue.Enqueue(split);
                        break;
                    }
                    // crossing in the middle of both
                    Vector2 cross;
                    if (SharesEnd(w, o) || !Cross(w, o, out cross))
                    {
                        continue;
                    }
                    AthenaPoint p = new AthenaPoint { GUID = System.Guid.NewGuid().ToString(), X = cross.x, Y = cross.y };
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(p);
                    AthenaWall s1;
                    AthenaWall s2;
                    SplitAt(o, p, tolerance, out s1);
                    SplitAt(w, p, tolerance, out s2);
                    queue.Enqueue(w);
                    if (s2 != null)
                    {
                        queue.Enqueue(s2);
                    }
                    break;
                }
            }
            // walls split along one another may now join the same two points: one of them stays
            HashSet<string> ends = new HashSet<string>();
            foreach (AthenaWall w in all)
            {
                if (w == null || w.IsDeleted)
                {
                    continue;
                }
                string key = string.CompareOrdinal(w.StartingPoint, w.EndingPoint) < 0 ? w.StartingPoint + ">" + w.EndingPoint : w.EndingPoint + ">" + w.StartingPoint;
                if (!ends.Add(key))
                {
                    w.IsDeleted = true;
                }
            }
        }

        /// <summary>Splits every live wall that the point lies on (away from its ends) at the point.</summary>
        public static void SplitWallsAtPoint(AthenaPoint point)
        {
            List<AthenaWall> all = AthenaWall.AllWalls;
            if (point == null || all == null)
            {
                return;
            }
            foreach (AthenaWall w in new List<AthenaWall>(all))
            {
                AthenaWall split;
                SplitAt(w, point, PlatformDefaultValue.overlapDifference, out split);
            }
        }

        /// <summary>
        /// When the point lies on the wall (within tolerance, away from its ends), the wall ends at
        /// the point and a new wall (split) runs from it to the old end.
        /// </summary>
        static bool SplitAt(AthenaWall wall, AthenaPoint point, float tolerance, out AthenaWall split)
        {
            split = null;
            if (wall == null || wall.IsDeleted || point == null || wall.StartingPoint == point.GUID || wall.EndingPoint == point.GUID)
            {
                return false;
            }
            AthenaPoint s = wall.StartingPointData;
            AthenaPoint e = wall.EndingPointData;
            if (s == null || e == null)
            {
                return false;
            }
            Vector2 a = s.toVector2();
            Vector2 b = e.toVector2();
            Vector2 p = point.toVector2();
            Vector2 d = b - a;
            float len2 = d.sqrMagnitude;
            if (len2 < 0.0001f)
            {
                return false;
            }
            float t = Vector2.Dot(p - a, d) / len2;
            float along = t * Mathf.Sqrt(len2);
            if (along <= tolerance || along >= Mathf.Sqrt(len2) - tolerance || Vector2.Distance(a + d * t, p) > tolerance)
            {
                return false;
            }
            split = AthenaWall.CreateWall(point, e, null, null);
            wall.EndingPoint = point.GUID;
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(split);
            return true;
        }

        static bool SharesEnd(AthenaWall a, AthenaWall b)
        {
            return a.StartingPoint == b.StartingPoint || a.StartingPoint == b.EndingPoint || a.EndingPoint == b.StartingPoint || a.EndingPoint == b.EndingPoint;
        }

        /// <summary>Where the two walls cross, strictly inside both.</summary>
        static bool Cross(AthenaWall w, AthenaWall o, out Vector2 cross)
        {
            cross = Vector2.zero;
            Vector2 p = w.StartingPointData.toVector2();
            Vector2 r = w.EndingPointData.toVector2() - p;
            Vector2 q = o.StartingPointData.toVector2();
            Vector2 s = o.EndingPointData.toVector2() - q;
            float denom = r.x * s.y - r.y * s.x;
            if (Mathf.Abs(denom) < 0.0001f)
            {
                return false;
            }
            Vector2 qp = q - p;
            float t = (qp.x * s.y - qp.y * s.x) / denom;
            float u = (qp.x * r.y - qp.y * r.x) / denom;
            if (t <= 0.001f || t >= 0.999f || u <= 0.001f || u >= 0.999f)
            {
                return false;
            }
            cross = p + r * t;
            return true;
        }
    }
}
