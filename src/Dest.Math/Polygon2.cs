using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// A plane polygon given by its vertices in order (RenderLight, DrawRoomScript, ShareMethods):
    /// vertices are set by index, UpdateEdges refreshes the edges after changes, and it answers
    /// whether a point lies inside and whether it is convex and which way it winds.
    /// </summary>
    public class Polygon2
    {
        Vector2[] vertices;
        Vector2[] edges;

        public Polygon2(int vertexCount)
        {
            vertices = new Vector2[vertexCount];
            edges = new Vector2[vertexCount];
        }

        public Polygon2(Vector2[] points)
        {
            vertices = points != null ? (Vector2[])points.Clone() : new Vector2[0];
            edges = new Vector2[vertices.Length];
            UpdateEdges();
        }

        public int VertexCount
        {
            get { return vertices.Length; }
        }

        public Vector2 this[int index]
        {
            get { return vertices[index]; }
            set { vertices[index] = value; }
        }

        /// <summary>Recomputes each edge (from vertex i to vertex i+1) after vertices changed.</summary>
        public void UpdateEdges()
        {
            if (edges.Length != vertices.Length)
            {
                edges = new Vector2[vertices.Length];
            }
            for (int i = 0; i < vertices.Length; i++)
            {
                edges[i] = vertices[(i + 1) % vertices.Length] - vertices[i];
            }
        }

        /// <summary>Whether point lies inside the polygon (even-odd rule; the polygon need not be convex).</summary>
        public bool ContainsSimple(Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = vertices.Length - 1; i < vertices.Length; j = i++)
            {
                Vector2 a = vertices[i];
                Vector2 b = vertices[j];
                if ((a.y > point.y) != (b.y > point.y) &&
                    point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// Whether the polygon is convex. orientation is Orientations.CCW for a counterclockwise
        /// polygon; the program's Orientations names no other value, so a clockwise or flat one
        /// gets the unnamed value 1, which compares unequal to CCW.
        /// </summary>
        public bool IsConvex(out Orientations orientation)
        {
            orientation = (Orientations)1;
            int n = vertices.Length;
            if (n < 3)
            {
                return false;
            }
            int sign = 0;
            for (int i = 0; i < n; i++)
            {
                Vector2 e1 = edges[i];
                Vector2 e2 = edges[(i + 1) % n];
                float cross = e1.x * e2.y - e1.y * e2.x;
                if (Mathf.Abs(cross) < 1e-6f)
                {
                    continue;
                }
                int s = cross > 0 ? 1 : -1;
                if (sign == 0)
                {
                    sign = s;
                }
                else if (s != sign)
                {
                    return false;
                }
            }
            if (sign == 0)
            {
                return false;
            }
            if (sign > 0)
            {
                orientation = Orientations.CCW;
            }
            return true;
        }
    }

    /// <summary>Intersection tests between plane shapes.</summary>
    public static class Intersection
    {
        /// <summary>
        /// Whether two convex polygons overlap (separating-axis test over the edges of both;
        /// touching counts as overlapping).
        /// </summary>
        public static bool TestConvexPolygon2ConvexPolygon2(Polygon2 a, Polygon2 b)
        {
            return !HasSeparatingAxis(a, b) && !HasSeparatingAxis(b, a);
        }

        static bool HasSeparatingAxis(Polygon2 p, Polygon2 q)
        {
            for (int i = 0; i < p.VertexCount; i++)
            {
                Vector2 edge = p[(i + 1) % p.VertexCount] - p[i];
                Vector2 axis = new Vector2(-edge.y, edge.x);
                float minP, maxP, minQ, maxQ;
                Project(p, axis, out minP, out maxP);
                Project(q, axis, out minQ, out maxQ);
                if (maxP < minQ || maxQ < minP)
                {
                    return true;
                }
            }
            return false;
        }

        static void Project(Polygon2 p, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            for (int i = 0; i < p.VertexCount; i++)
            {
                float d = p[i].x * axis.x + p[i].y * axis.y;
                min = Mathf.Min(min, d);
                max = Mathf.Max(max, d);
            }
        }
    }
}
