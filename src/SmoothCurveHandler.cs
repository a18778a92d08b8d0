/*
 * Turns a list of control points into a dense polyline by Catmull-Rom interpolation in the
 * Barry–Goldman form, with knots spaced by the distance between points. Each overload walks
 * consecutive pairs of points, picks the neighbouring points for that segment, inventing mirrored
 * ones at the two ends, and has CatmulRom or CatmulRomByNum write the samples into one output
 * array at that segment's offset. CalculateCurve uses a fixed 50 samples per segment and appends
 * the final control point; CalculateCurveByFrames sizes each segment by a frame count from
 * seconds. Only x and y are interpolated.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
/// <summary>
/// 实现曲线的脚本
/// </summary>
public class SmoothCurveHandler : MonoBehaviour
{
    static int countBetween2Point = 50;//每两个控制点之间取50个点  为了得到一个绘制曲线的点集
    /// <summary>
    /// Static scratch slots shared by every call, so calls must not run at the same time, for
    /// example from several threads.
    /// </summary>
    private static Vector3 firstPos;
    private static Vector3 curPos;
    private static Vector3 nextPos;
    private static Vector3 lastPos;

    /// <summary>
    /// 根据关键帧的规律计算点集
    /// </summary>
    /// <param name="posList">控制点集</param>
    /// <returns></returns>
    public static Vector3[] CalculateCurve(List<RenderVideoCamera2dAncDrag> posList)
    {
        // One sample block per segment plus the final point, e.g. 3 control points give 50 × 2 + 1
        // = 101 entries; a single point gives one entry, and an empty list gives a negative
        // length, which throws.
        Vector3[] points = new Vector3[countBetween2Point * (posList.Count - 1) + 1];

        for (int i = 0; i < posList.Count - 1; i++)
        {
            if (i == 0)
            {
                // Reflects the second point through the first, e.g. (0,0) and (10,0) give (-10,0),
                // so the first segment has a neighbour before it.
                firstPos = posList[i].rect.localPosition * 2f - posList[i + 1].rect.localPosition; //辅助点
            }
            else
            {
                firstPos = posList[i - 1].rect.localPosition;//辅助点
            }
            curPos = (posList[i].rect.localPosition);
            nextPos = (posList[i + 1].rect.localPosition);
            if (i == posList.Count - 2)
            {
                lastPos = posList[i + 1].rect.localPosition * 2 - posList[i].rect.localPosition; //辅助点
            }
            else
            {
                lastPos = posList[i + 2].rect.localPosition;//辅助点
            }
            CatmulRom((Vector2)firstPos, (Vector2)curPos, (Vector2)nextPos, (Vector2)lastPos, ref points, countBetween2Point * i);
        }

        // The segment loops stop just short of each segment's end, so the last control point is
        // written here, with its z kept, while every interpolated point has z = 0 from the Vector2
        // cast.
        points[points.Length - 1] = posList[posList.Count - 1].rect.localPosition;

        return points;
    }

    public static Vector3[] CalculateCurve(List<Vector3> posList)
    {
        Vector3[] points = new Vector3[countBetween2Point * (posList.Count - 1) + 1];

        for (int i = 0; i < posList.Count - 1; i++)
        {
            if (i == 0)
            {
                firstPos = (posList[i] * 2f - posList[i + 1]); //辅助点
            }
            else
            {
                firstPos = (posList[i - 1]);//辅助点
            }
            curPos = (posList[i]);
            nextPos = (posList[i + 1]);
            if (i == posList.Count - 2)
            {
                lastPos = (posList[i + 1] * 2 - posList[i]); //辅助点
            }
            else
            {
                lastPos = (posList[i + 2]);//辅助点
            }
            CatmulRom((Vector2)firstPos, (Vector2)curPos, (Vector2)nextPos, (Vector2)lastPos, ref points, countBetween2Point * i);
        }
        points[points.Length - 1] = posList[posList.Count - 1];
        return points;
    }

    public static Vector3[] CalculateCurveByFrames(List<RenderVideoCamera2dAncDrag> posList, List<Vector3> v3List)
    {
        int totalFramesCount = 0;
        for (int i = 0; i < posList.Count - 1; i++)
        {
            var point = posList[i];
            // Each segment gets seconds × 24 samples, e.g. 2 and 3 seconds give 48 + 72 = 120
            // points; the last entry's seconds is not counted and no end point is appended.
            totalFramesCount += point.seconds * 24;
        }
        Vector3[] points = new Vector3[totalFramesCount];

        int startIndex = 0;
        for (int i = 0; i < v3List.Count - 1; i++)
        {
            if (i == 0)
            {
                firstPos = (v3List[i] * 2f - v3List[i + 1]); //辅助点
            }
            else
            {
                firstPos = (v3List[i - 1]);//辅助点
            }
            curPos = (v3List[i]);
            nextPos = (v3List[i + 1]);
            // posList and v3List must be the same length and aligned: the loop and neighbours use
            // v3List while this end test and the frame counts use posList with the same i.
            if (i == posList.Count - 2)
            {
                lastPos = (v3List[i + 1] * 2 - v3List[i]); //辅助点
            }
            else
            {
                lastPos = (v3List[i + 2]);//辅助点
            }
            CatmulRomByNum((Vector2)firstPos, (Vector2)curPos, (Vector2)nextPos, (Vector2)lastPos, ref points, startIndex, posList[i].seconds * 24);
            startIndex += posList[i].seconds * 24;
        }

        return points;
    }

    private static void CatmulRomByNum(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, ref Vector3[] points, int startIndex, int countBetween2PointNum)
    {
        float t0 = 0f;
        float t1 = GetT(t0, (p0), (p1));
        float t2 = GetT(t1, (p1), (p2));
        float t3 = GetT(t2, (p2), (p3));
        float offset;
        // The parameter runs from t1 in equal steps and never reaches t2, so sample 0 equals p1
        // exactly and p2 is left to the next segment.
        for (int i = 0; i < countBetween2PointNum; i++)
        {
            offset = t1 + ((t2 - t1) / countBetween2PointNum) * i;//t1的起始y点 + （t2到t1的距离/每两个控制点之间选取多少个点）* i  //t1 y值  y轴偏移值
            // Three linear blends, then two, then one give the curve point; if neighbouring points
            // coincide, a knot gap is zero and these divisions produce NaN or infinite
            // coordinates.
            Vector2 A1 = (t1 - offset) / (t1 - t0) * (p0) + (offset - t0) / (t1 - t0) * (p1);
            Vector2 A2 = (t2 - offset) / (t2 - t1) * (p1) + (offset - t1) / (t2 - t1) * (p2);
            Vector2 A3 = (t3 - offset) / (t3 - t2) * (p2) + (offset - t2) / (t3 - t2) * (p3);
            Vector2 B1 = (t2 - offset) / (t2 - t0) * A1 + (offset - t0) / (t2 - t0) * A2;
            Vector2 B2 = (t3 - offset) / (t3 - t1) * A2 + (offset - t1) / (t3 - t1) * A3;
            Vector2 C = (t2 - offset) / (t2 - t1) * B1 + (offset - t1) / (t2 - t1) * B2;
            points[startIndex + i] = C;
        }

    }

    private static void CatmulRom(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, ref Vector3[] points, int startIndex)
    {
        float t0 = 0f;
        float t1 = GetT(t0, (p0), (p1));
        float t2 = GetT(t1, (p1), (p2));
        float t3 = GetT(t2, (p2), (p3));
        float offset;
        for (int i = 0; i < countBetween2Point; i++)
        {
            offset = t1 + ((t2 - t1) / countBetween2Point) * i;//t1的起始y点 + （t2到t1的距离/每两个控制点之间选取多少个点）* i  //t1 y值  y轴偏移值
            Vector2 A1 = (t1 - offset) / (t1 - t0) * (p0) + (offset - t0) / (t1 - t0) * (p1);
            Vector2 A2 = (t2 - offset) / (t2 - t1) * (p1) + (offset - t1) / (t2 - t1) * (p2);
            Vector2 A3 = (t3 - offset) / (t3 - t2) * (p2) + (offset - t2) / (t3 - t2) * (p3);
            Vector2 B1 = (t2 - offset) / (t2 - t0) * A1 + (offset - t0) / (t2 - t0) * A2;
            Vector2 B2 = (t3 - offset) / (t3 - t1) * A2 + (offset - t1) / (t3 - t1) * A3;
            Vector2 C = (t2 - offset) / (t2 - t1) * B1 + (offset - t1) / (t2 - t1) * B2;
            points[startIndex + i] = C;
        }
    }
    private static float GetT(float t, Vector2 p0, Vector2 p1)
    {
        // Adds the straight-line distance between the points to t, e.g. (0,0) to (3,4) adds 5.
        return t + Mathf.Pow((Mathf.Pow((p1.x - p0.x), 2) + Mathf.Pow((p1.y - p0.y), 2)), 0.5f);
    }
}
