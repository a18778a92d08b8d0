using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plane geometry shared by the floor-plan code (DrawRoomScript.shareMathD, SingleProductDownload):
/// points, segments, angles and polygons in plan units. Angles are in degrees unless a parameter
/// says radians.
/// The key of the downloaded resources is not kept here: the compass says so. key_3D holds only a
/// placeholder, and AESEncryption decodes nothing.
/// </summary>
public class MathD
{
    /// <summary>Placeholder for the resource key; no key is written into this code base.</summary>
    public string key_3D = "YOUR_AES_KEY";

    /// <summary>
    /// Smallest angle in degrees two walls may make at a shared point; DragPoingOrWall also uses
    /// twice this value as the snap distance onto a crossed wall.
    /// </summary>
    public float twolineAngle;

    const float Epsilon = 0.0001f;

    /// <summary>Sets the thresholds; called once after construction.</summary>
    public void startMathD()
    {
        twolineAngle = 5f;
    }

    /// <summary>Reads a number written with either a dot or a comma; text that is not a number gives 0.</summary>
    public float StringToFloat(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0f;
        }
        float result;
        string s = str.Trim();
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        if (float.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return 0f;
    }

    public Vector2 GetCenterPoint(Vector2 p1, Vector2 p2)
    {
        return new Vector2((p1.x + p2.x) / 2f, (p1.y + p2.y) / 2f);
    }

    public Vector3 getCenterPointOnLine(Vector3 p1, Vector3 p2)
    {
        return new Vector3((p1.x + p2.x) / 2f, (p1.y + p2.y) / 2f, (p1.z + p2.z) / 2f);
    }

    public float DistanceLine(Vector2 p1, Vector2 p2)
    {
        return (float)GetLineDistanceByDoubleNum(p1.x, p1.y, p2.x, p2.y);
    }

    public double GetLineDistanceByDoubleNum(double x1, double y1, double x2, double y2)
    {
        double dx = x2 - x1;
        double dy = y2 - y1;
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>Direction of the line from start to end, in degrees from the +x axis, in [0, 360).</summary>
    public float anglefromLine(Vector2 start, Vector2 end)
    {
        double angle = Math.Atan2(end.y - start.y, end.x - start.x) * 180.0 / Math.PI;
        if (angle < 0)
        {
            angle += 360.0;
        }
        if (angle >= 360.0)
        {
            angle -= 360.0;
        }
        return (float)angle;
    }

    /// <summary>
    /// Signed angle in degrees, in (-180, 180], that turns the ray center→first onto the ray
    /// center→second (counterclockwise positive, as GetPointByAngle turns).
    /// </summary>
    public float Angle(Vector2 center, Vector2 first, Vector2 second)
    {
        double a1 = Math.Atan2(first.y - center.y, first.x - center.x);
        double a2 = Math.Atan2(second.y - center.y, second.x - center.x);
        double angle = (a2 - a1) * 180.0 / Math.PI;
        while (angle > 180.0)
        {
            angle -= 360.0;
        }
        while (angle <= -180.0)
        {
            angle += 360.0;
        }
        return (float)angle;
    }

    /// <summary>Unsigned angle in degrees, in [0, 180], between middle→p1 and middle→p2.</summary>
    public float GetThreePointAngel(Vector2 middle, Vector2 p1, Vector2 p2)
    {
        return Mathf.Abs(Angle(middle, p1, p2));
    }

    /// <summary>Turns point about center by angle degrees (counterclockwise positive).</summary>
    public Vector2 GetPointByAngle(Vector2 center, Vector2 point, float angle)
    {
        double rad = angle * Math.PI / 180.0;
        double cos = Math.Cos(rad);
        double sin = Math.Sin(rad);
        double dx = point.x - center.x;
        double dy = point.y - center.y;
        return new Vector2((float)(center.x + dx * cos - dy * sin), (float)(center.y + dx * sin + dy * cos));
    }

    /// <summary>The point at distance from begin along the segment begin→end.</summary>
    public Vector2 GetPointByMarginSegmentBeginPointTo2D(Vector2 begin, Vector2 end, float distance)
    {
        double length = GetLineDistanceByDoubleNum(begin.x, begin.y, end.x, end.y);
        if (length < Epsilon)
        {
            return begin;
        }
        double t = distance / length;
        return new Vector2((float)(begin.x + (end.x - begin.x) * t), (float)(begin.y + (end.y - begin.y) * t));
    }

    /// <summary>
    /// Foot of the perpendicular from point onto the line start→end; isInSegment tells whether
    /// the foot lies between start and end.
    /// </summary>
    public Vector2 GetVerticalIntersectionPoint(Vector2 start, Vector2 end, Vector2 point, out bool isInSegment)
    {
        double dx = end.x - start.x;
        double dy = end.y - start.y;
        double lengthSqr = dx * dx + dy * dy;
        if (lengthSqr < Epsilon * Epsilon)
        {
            isInSegment = false;
            return start;
        }
        double t = ((point.x - start.x) * dx + (point.y - start.y) * dy) / lengthSqr;
        isInSegment = t >= 0 && t <= 1;
        return new Vector2((float)(start.x + dx * t), (float)(start.y + dy * t));
    }

    /// <summary>Foot of the perpendicular from point onto the line start→end.</summary>
    public Vector2 GetVerticalIntersectionPoints(Vector2 point, Vector2 start, Vector2 end)
    {
        bool isInSegment;
        return GetVerticalIntersectionPoint(start, end, point, out isInSegment);
    }

    /// <summary>Shortest distance from point to the segment start→end.</summary>
    public float GetMinDistance(Vector2 start, Vector2 end, Vector2 point)
    {
        bool isInSegment;
        Vector2 foot = GetVerticalIntersectionPoint(start, end, point, out isInSegment);
        if (isInSegment)
        {
            return DistanceLine(foot, point);
        }
        return Mathf.Min(DistanceLine(start, point), DistanceLine(end, point));
    }

    /// <summary>Whether point lies on the segment start→end (within a small tolerance).</summary>
    public bool CheckPointInSegment(Vector2 start, Vector2 end, Vector2 point)
    {
        return GetMinDistance(start, end, point) <= 0.01f;
    }

    /// <summary>Whether point lies on the line through start and end, on the segment or beyond it.</summary>
    public bool isPointOnSegmentOrLine(Vector2 start, Vector2 end, Vector2 point)
    {
        bool isInSegment;
        Vector2 foot = GetVerticalIntersectionPoint(start, end, point, out isInSegment);
        return DistanceLine(foot, point) <= 0.01f;
    }

    /// <summary>Whether the three points lie on one line.</summary>
    public bool ThreePointInLine(Vector2 p1, Vector2 p2, Vector2 p3)
    {
        double cross = (p2.x - p1.x) * (double)(p3.y - p1.y) - (p2.y - p1.y) * (double)(p3.x - p1.x);
        double scale = Math.Max(GetLineDistanceByDoubleNum(p1.x, p1.y, p2.x, p2.y), Math.Max(
            GetLineDistanceByDoubleNum(p1.x, p1.y, p3.x, p3.y), GetLineDistanceByDoubleNum(p2.x, p2.y, p3.x, p3.y)));
        if (scale < Epsilon)
        {
            return true;
        }
        // cross / scale is the distance of the third point from the line of the other two.
        return Math.Abs(cross) / scale <= 0.01;
    }

    static double Cross(Vector2 o, Vector2 a, Vector2 b)
    {
        return (a.x - o.x) * (double)(b.y - o.y) - (a.y - o.y) * (double)(b.x - o.x);
    }

    /// <summary>
    /// Where the lines a1→a2 and b1→b2 meet. Returns 0 when they are parallel (point stays zero),
    /// 1 when the two segments cross (IntersectionLinesType.LineIntersection), and -1 when only
    /// their lines meet, outside a segment.
    /// </summary>
    public int GetIntersections(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 intersection)
    {
        intersection = Vector2.zero;
        double d = (a2.x - a1.x) * (double)(b2.y - b1.y) - (a2.y - a1.y) * (double)(b2.x - b1.x);
        if (Math.Abs(d) < 1e-9)
        {
            return 0;
        }
        double t = ((b1.x - a1.x) * (double)(b2.y - b1.y) - (b1.y - a1.y) * (double)(b2.x - b1.x)) / d;
        double u = ((b1.x - a1.x) * (double)(a2.y - a1.y) - (b1.y - a1.y) * (double)(a2.x - a1.x)) / d;
        intersection = new Vector2((float)(a1.x + t * (a2.x - a1.x)), (float)(a1.y + t * (a2.y - a1.y)));
        if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
        {
            return 1;
        }
        return -1;
    }

    /// <summary>Crossing point of the segments a1→a2 and b1→b2; false when they do not cross.</summary>
    public bool GetCrossPoint(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 crossPoint)
    {
        return GetIntersections(a1, a2, b1, b2, out crossPoint) == 1;
    }

    /// <summary>Whether the segments a1→a2 and b1→b2 cross or touch.</summary>
    public bool CheckLineIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
    {
        double d1 = Cross(b1, b2, a1);
        double d2 = Cross(b1, b2, a2);
        double d3 = Cross(a1, a2, b1);
        double d4 = Cross(a1, a2, b2);
        if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
        {
            return true;
        }
        if (Math.Abs(d1) < 1e-9 && CheckPointInSegment(b1, b2, a1)) return true;
        if (Math.Abs(d2) < 1e-9 && CheckPointInSegment(b1, b2, a2)) return true;
        if (Math.Abs(d3) < 1e-9 && CheckPointInSegment(a1, a2, b1)) return true;
        if (Math.Abs(d4) < 1e-9 && CheckPointInSegment(a1, a2, b2)) return true;
        return false;
    }

    /// <summary>Meeting point of the lines through a1→a2 and b1→b2 (a2, where the first ends, when they are parallel).</summary>
    public Vector2 GetSegmentIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
    {
        Vector2 intersection;
        if (GetIntersections(a1, a2, b1, b2, out intersection) == 0)
        {
            return a2;
        }
        return intersection;
    }

    /// <summary>
    /// Outline of the segment start→end drawn with the given thickness, corners in order around
    /// it: [0] start and [1] end moved to the right of the direction by half the thickness,
    /// [2] end and [3] start moved to the left.
    /// </summary>
    public Vector2[] getp(Vector2 start, Vector2 end, float thickness)
    {
        Vector2 n = RightNormal(start, end) * (thickness / 2f);
        return new Vector2[]
        {
            start + n,
            end + n,
            end - n,
            start - n
        };
    }

    /// <summary>
    /// The two ends moved off the line start→end by distance on both sides:
    /// [0] start right, [1] start left, [2] end right, [3] end left.
    /// </summary>
    public Vector2[] GetLineExtendPoint(Vector2 start, Vector2 end, float distance)
    {
        Vector2 n = RightNormal(start, end) * distance;
        return new Vector2[]
        {
            start + n,
            start - n,
            end + n,
            end - n
        };
    }

    static Vector2 RightNormal(Vector2 start, Vector2 end)
    {
        double dx = end.x - start.x;
        double dy = end.y - start.y;
        double length = Math.Sqrt(dx * dx + dy * dy);
        if (length < Epsilon)
        {
            return Vector2.zero;
        }
        return new Vector2((float)(dy / length), (float)(-dx / length));
    }

    /// <summary>
    /// Corners of a length × width rectangle centred on center and turned clockwise by radian;
    /// the corners run counterclockwise from the (-length/2, -width/2) corner before turning.
    /// </summary>
    public List<Vector2> RotateAngleSolveFourVertex(float length, float width, Vector2 center, float radian)
    {
        float hl = length / 2f;
        float hw = width / 2f;
        double cos = Math.Cos(radian);
        double sin = Math.Sin(radian);
        List<Vector2> result = new List<Vector2>(4);
        float[,] corners = { { -hl, -hw }, { hl, -hw }, { hl, hw }, { -hl, hw } };
        for (int i = 0; i < 4; i++)
        {
            double x = corners[i, 0];
            double y = corners[i, 1];
            result.Add(new Vector2((float)(center.x + x * cos + y * sin), (float)(center.y - x * sin + y * cos)));
        }
        return result;
    }

    /// <summary>
    /// Corners of the axis-aligned rectangle with the given half extents around center, clockwise
    /// (x right, y up): a flat piece laid on them in 3D (plan y as z) faces up.
    /// </summary>
    public List<Vector2> getPointsByLengthAndWidth(Vector2 center, float halfLength, float halfWidth)
    {
        return new List<Vector2>
        {
            new Vector2(center.x - halfLength, center.y - halfWidth),
            new Vector2(center.x - halfLength, center.y + halfWidth),
            new Vector2(center.x + halfLength, center.y + halfWidth),
            new Vector2(center.x + halfLength, center.y - halfWidth)
        };
    }

    /// <summary>
    /// Snaps point to an end of the segment start→end when it is within adsorbDistance of it
    /// (isAnchorPoint true); otherwise gives the foot of the perpendicular from point to the line.
    /// </summary>
    public void GetPointIsAdsorbsSegment(Vector2 start, Vector2 end, Vector2 point, float adsorbDistance,
        out Vector2 resultPoint, out bool isAnchorPoint)
    {
        float toStart = DistanceLine(start, point);
        float toEnd = DistanceLine(end, point);
        if (toStart <= adsorbDistance && toStart <= toEnd)
        {
            resultPoint = start;
            isAnchorPoint = true;
            return;
        }
        if (toEnd <= adsorbDistance)
        {
            resultPoint = end;
            isAnchorPoint = true;
            return;
        }
        bool isInSegment;
        resultPoint = GetVerticalIntersectionPoint(start, end, point, out isInSegment);
        isAnchorPoint = false;
    }

    /// <summary>Whether the polygon's points run clockwise (negative signed area, y up).</summary>
    public bool JudgeClockwise(List<Vector2> points)
    {
        if (points == null || points.Count < 3)
        {
            return false;
        }
        return SignedArea(points) < 0;
    }

    static double SignedArea(IList<Vector2> points)
    {
        double area = 0;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 a = points[i];
            Vector2 b = points[(i + 1) % points.Count];
            area += a.x * (double)b.y - b.x * (double)a.y;
        }
        return area / 2.0;
    }

    /// <summary>Whether point lies outside the polygon (points on the outline count as inside).</summary>
    public bool TriangleInPolygonOuterOther(List<Vector2> polygon, Vector2 point)
    {
        if (polygon == null || polygon.Count < 3)
        {
            return true;
        }
        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector2 pi = polygon[i];
            Vector2 pj = polygon[j];
            if (CheckPointInSegment(pj, pi, point))
            {
                return false;
            }
            if ((pi.y > point.y) != (pj.y > point.y) &&
                point.x < (pj.x - pi.x) * (point.y - pi.y) / (pj.y - pi.y) + pi.x)
            {
                inside = !inside;
            }
        }
        return !inside;
    }

    /// <summary>
    /// Ear-clipping triangulation of a simple polygon; returns index triples into points, each
    /// triangle wound the same way as the polygon.
    /// </summary>
    public int[] TriangulatePolygon(Vector2[] points)
    {
        List<int> triangles = new List<int>();
        if (points == null || points.Length < 3)
        {
            return triangles.ToArray();
        }
        List<int> remaining = new List<int>();
        for (int i = 0; i < points.Length; i++)
        {
            remaining.Add(i);
        }
        bool counterClockwise = SignedArea(points) > 0;
        int guard = points.Length * points.Length;
        while (remaining.Count > 3 && guard-- > 0)
        {
            bool clipped = false;
            for (int i = 0; i < remaining.Count; i++)
            {
                int prev = remaining[(i + remaining.Count - 1) % remaining.Count];
                int cur = remaining[i];
                int next = remaining[(i + 1) % remaining.Count];
                double cross = Cross(points[prev], points[cur], points[next]);
                if (counterClockwise ? cross <= 0 : cross >= 0)
                {
                    continue;
                }
                bool containsOther = false;
                foreach (int k in remaining)
                {
                    if (k == prev || k == cur || k == next)
                    {
                        continue;
                    }
                    if (PointInTriangle(points[k], points[prev], points[cur], points[next]))
                    {
                        containsOther = true;
                        break;
                    }
                }
                if (containsOther)
                {
                    continue;
                }
                triangles.Add(prev);
                triangles.Add(cur);
                triangles.Add(next);
                remaining.RemoveAt(i);
                clipped = true;
                break;
            }
            if (!clipped)
            {
                // Degenerate outline (collinear or touching points): the next corner is cut off
                // as it is, so every point is still covered.
                triangles.Add(remaining[remaining.Count - 1]);
                triangles.Add(remaining[0]);
                triangles.Add(remaining[1]);
                remaining.RemoveAt(0);
            }
        }
        if (remaining.Count == 3)
        {
            triangles.Add(remaining[0]);
            triangles.Add(remaining[1]);
            triangles.Add(remaining[2]);
        }
        return triangles.ToArray();
    }

    static bool PointInTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
    {
        double d1 = Cross(a, b, p);
        double d2 = Cross(b, c, p);
        double d3 = Cross(c, a, p);
        bool hasNeg = d1 < 0 || d2 < 0 || d3 < 0;
        bool hasPos = d1 > 0 || d2 > 0 || d3 > 0;
        return !(hasNeg && hasPos);
    }

    /// <summary>
    /// Where the line through l1 and l2 meets the plane through v1, v2 and v3; l2 when the line
    /// runs parallel to the plane.
    /// </summary>
    public Vector3 getLinePlanePoint(Vector3 l1, Vector3 l2, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        Vector3 normal = Vector3.Cross(v2 - v1, v3 - v1);
        Vector3 direction = l2 - l1;
        float denominator = Vector3.Dot(normal, direction);
        if (Mathf.Abs(denominator) < 1e-6f)
        {
            return l2;
        }
        float t = Vector3.Dot(normal, v1 - l1) / denominator;
        return l1 + direction * t;
    }
}
