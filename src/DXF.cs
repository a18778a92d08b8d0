using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>A DXF drawing file read into memory (from its path, or from bytes when given).</summary>
public class DiskFile : IDisposable
{
    /// <summary>The file's lines (null after Dispose).</summary>
    public string[] Lines { get; private set; }

    public DiskFile(string path, byte[] bytes)
    {
        string text;
        if (bytes != null)
        {
            text = Encoding.UTF8.GetString(bytes);
        }
        else
        {
            text = File.ReadAllText(path);
        }
        Lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
    }

    public void Dispose()
    {
        Lines = null;
    }
}

/// <summary>One drawing entity of a DXF file: a line, polyline or arc (Points) or a block insert.</summary>
public class DXFEntity
{
    /// <summary>LINE, LWPOLYLINE, POLYLINE, ARC or INSERT.</summary>
    public string Type;

    public string Layer = "0";

    /// <summary>Points of a line or polyline, in drawing units.</summary>
    public List<Vector2> Points = new List<Vector2>();

    public bool Closed;

    /// <summary>Block name, insertion point and rotation (degrees) of an INSERT.</summary>
    public string BlockName;

    public Vector2 InsertPoint;

    public float Rotation;

    /// <summary>Centre (InsertPoint), radius and start/end angles (degrees) of an ARC.</summary>
    public float Radius, StartAngle, EndAngle;
}

/// <summary>
/// The entities of an ASCII DXF drawing (ENTITIES section): lines, light-weight and old-style
/// polylines, arcs and block inserts, each with its layer; and the blocks' own entities (BLOCKS
/// section) by block name.
/// </summary>
public class DXFStructure
{
    readonly DiskFile file;

    public List<DXFEntity> Entities { get; private set; } = new List<DXFEntity>();

    public Dictionary<string, List<DXFEntity>> Blocks { get; private set; } = new Dictionary<string, List<DXFEntity>>();

    public DXFStructure(DiskFile file)
    {
        this.file = file;
    }

    static double Num(string s)
    {
        double v;
        double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        return v;
    }

    /// <summary>Reads the entities (group code / value pairs) of the ENTITIES and BLOCKS sections.</summary>
    public void Load()
    {
        Entities = new List<DXFEntity>();
        Blocks = new Dictionary<string, List<DXFEntity>>();
        string[] lines = file != null ? file.Lines : null;
        if (lines == null)
        {
            return;
        }
        bool inEntities = false;
        bool inBlocks = false;
        List<DXFEntity> target = Entities;
        string blockName = null;
        DXFEntity cur = null;
        DXFEntity polyline = null;
        double pendingX = 0;
        bool havePendingX = false;
        bool polylineVertex = false;
        for (int i = 0; i + 1 < lines.Length; i += 2)
        {
            int code;
            if (!int.TryParse(lines[i].Trim(), out code))
            {
                continue;
            }
            string value = lines[i + 1].Trim();
            if (code == 0)
            {
                if (value == "SECTION" || value == "ENDSEC" || value == "EOF")
                {
                    if (value != "SECTION")
                    {
                        inEntities = false;
                        inBlocks = false;
                    }
                    cur = null;
                    continue;
                }
                if (inBlocks && (value == "BLOCK" || value == "ENDBLK"))
                {
                    // a block's entities follow its header (whose group 2 names it) up to ENDBLK
                    target = new List<DXFEntity>();
                    blockName = value == "BLOCK" ? "" : null;
                    cur = null;
                    continue;
                }
                if (!inEntities && !(inBlocks && blockName != null))
                {
                    continue;
                }
                havePendingX = false;
                if (value == "VERTEX" && polyline != null)
                {
                    cur = polyline;
                    polylineVertex = true;
                    continue;
                }
                if (value == "SEQEND")
                {
                    polyline = null;
                    cur = null;
                    continue;
                }
                cur = new DXFEntity { Type = value };
                if (value == "LINE" || value == "LWPOLYLINE" || value == "POLYLINE" || value == "INSERT" || value == "ARC")
                {
                    target.Add(cur);
                    polyline = value == "POLYLINE" ? cur : null;
                    polylineVertex = false;
                }
                else
                {
                    cur = null;
                }
                continue;
            }
            if (code == 2 && !inEntities && !inBlocks && (value == "ENTITIES" || value == "BLOCKS"))
            {
                inEntities = value == "ENTITIES";
                inBlocks = value == "BLOCKS";
                target = Entities;
                continue;
            }
            if (code == 2 && blockName == "" && cur == null)
            {
                blockName = value;
                Blocks[value] = target;
                continue;
            }
            if (cur == null)
            {
                continue;
            }
            switch (code)
            {
                case 8:
                    // A VERTEX repeats its polyline's layer; only the entity's own layer is kept.
                    if (!(cur.Type == "POLYLINE" && polylineVertex))
                    {
                        cur.Layer = value;
                    }
                    break;
                case 2:
                    if (cur.Type == "INSERT")
                    {
                        cur.BlockName = value;
                    }
                    break;
                case 70:
                    if ((cur.Type == "LWPOLYLINE" || cur.Type == "POLYLINE") && ((int)Num(value) & 1) == 1)
                    {
                        cur.Closed = true;
                    }
                    break;
                case 40:
                    cur.Radius = (float)Num(value);
                    break;
                case 50:
                    if (cur.Type == "INSERT")
                    {
                        cur.Rotation = (float)Num(value);
                    }
                    else
                    {
                        cur.StartAngle = (float)Num(value);
                    }
                    break;
                case 51:
                    cur.EndAngle = (float)Num(value);
                    break;
                case 10:
                case 11:
                    pendingX = Num(value);
                    havePendingX = true;
                    break;
                case 20:
                case 21:
                    if (havePendingX)
                    {
                        Vector2 p = new Vector2((float)pendingX, (float)Num(value));
                        if (cur.Type == "INSERT" || cur.Type == "ARC")
                        {
                            cur.InsertPoint = p;
                        }
                        else if (!(cur.Type == "POLYLINE" && !polylineVertex))
                        {
                            // A POLYLINE's own point (before its first VERTEX) is a dummy and is skipped.
                            cur.Points.Add(p);
                        }
                        havePendingX = false;
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// Shows a loaded CAD drawing under the plan (DrawRoomScript.CADParentGObj) as DXFToCyleLix reads
/// it: one child object per drawing entity, named after its layer ("…wall", "…window", "…text"):
/// a line segment's holds a "line" child with a two-point LineRenderer (a polyline gives one such
/// object per segment), an arc's a "goArc" child with a LineRenderer along it; a block insert's holds an "insert_&lt;block&gt;" object at its insertion point and rotation, with the
/// block's lines (two-point LineRenderers) and arcs ("goArc…", a LineRenderer along the arc) in
/// block units. MinX…MaxY are the drawing's bounds in drawing units.
/// </summary>
public class GoView : MonoBehaviour
{
    public float MinX { get; private set; }
    public float MaxX { get; private set; }
    public float MinY { get; private set; }
    public float MaxY { get; private set; }

    /// <summary>Plan zoom the drawing is shown at (DrawRoomScript.setCurHouseAnParentScale).</summary>
    [HideInInspector]
    public float sizeScale = 1f;

    bool any;

    /// <summary>Builds the drawing's objects.</summary>
    public void Set(DXFStructure dxf)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        any = false;
        MinX = MaxX = MinY = MaxY = 0;
        if (dxf == null)
        {
            return;
        }
        foreach (DXFEntity e in dxf.Entities)
        {
            if (e.Type == "INSERT")
            {
                GameObject holder = Child(transform, e.Layer);
                GameObject insert = Child(holder.transform, "insert_" + e.BlockName);
                insert.transform.localPosition = new Vector3(e.InsertPoint.x, e.InsertPoint.y, 0f);
                insert.transform.localRotation = Quaternion.Euler(0f, 0f, e.Rotation);
                Grow(e.InsertPoint);
                List<DXFEntity> block;
                if (e.BlockName != null && dxf.Blocks.TryGetValue(e.BlockName, out block))
                {
                    foreach (DXFEntity part in block)
                    {
                        if (part.Type == "ARC")
                        {
                            Line(Child(insert.transform, "goArc"), ArcPoints(part));
                        }
                        else
                        {
                            foreach (Vector2[] segment in Segments(part))
                            {
                                Line(Child(insert.transform, "line"), segment);
                            }
                        }
                    }
                }
                continue;
            }
            IEnumerable<Vector2[]> lines = e.Type == "ARC" ? new[] { ArcPoints(e) } : Segments(e);
            foreach (Vector2[] segment in lines)
            {
                Line(Child(Child(transform, e.Layer).transform, e.Type == "ARC" ? "goArc" : "line"), segment);
                foreach (Vector2 p in segment)
                {
                    Grow(p);
                }
            }
        }
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static void Line(GameObject go, Vector2[] points)
    {
        LineRenderer lr = go.AddComponent<LineRenderer>();
        lr.positionCount = points.Length;
        for (int i = 0; i < points.Length; i++)
        {
            lr.SetPosition(i, new Vector3(points[i].x, points[i].y, 0f));
        }
    }

    static IEnumerable<Vector2[]> Segments(DXFEntity e)
    {
        int count = e.Points.Count;
        int segments = e.Closed ? count : count - 1;
        for (int s = 0; s < segments; s++)
        {
            yield return new[] { e.Points[s], e.Points[(s + 1) % count] };
        }
    }

    /// <summary>An arc as points every 10 degrees (counter-clockwise from its start angle).</summary>
    static Vector2[] ArcPoints(DXFEntity arc)
    {
        float sweep = arc.EndAngle - arc.StartAngle;
        if (sweep <= 0)
        {
            sweep += 360f;
        }
        int steps = Mathf.Max(1, Mathf.CeilToInt(sweep / 10f));
        Vector2[] points = new Vector2[steps + 1];
        for (int i = 0; i <= steps; i++)
        {
            float a = (arc.StartAngle + sweep * i / steps) * Mathf.Deg2Rad;
            points[i] = arc.InsertPoint + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * arc.Radius;
        }
        return points;
    }

    void Grow(Vector2 p)
    {
        if (!any)
        {
            MinX = MaxX = p.x;
            MinY = MaxY = p.y;
            any = true;
        }
        MinX = Mathf.Min(MinX, p.x);
        MaxX = Mathf.Max(MaxX, p.x);
        MinY = Mathf.Min(MinY, p.y);
        MaxY = Mathf.Max(MaxY, p.y);
    }

    /// <summary>Keeps the plan zoom the drawing is shown at.</summary>
    public void changeSize(float scale)
    {
        sizeScale = scale;
    }
}
