using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    /// <summary>
    /// Clean-up of a version-2 plan's drawing points (DrawHouseV2SenseController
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

        /// <summary>
        /// Joins wall ends that stop short of a neighbouring wall to it. That rule is not in the
        /// sources; the request is logged.
        /// </summary>
        public static void WallToWall()
        {
            ShareMethods.shareMethods.AddLogStrMessage("DORBERIX.DrawRect.WallToWall", false);
        }

        /// <summary>The same for the given walls only (after one was dragged).</summary>
        public static void WallToWall(List<AthenaWall> walls)
        {
            ShareMethods.shareMethods.AddLogStrMessage("DORBERIX.DrawRect.WallToWall " + (walls != null ? walls.Count : 0), false);
        }
    }
}
