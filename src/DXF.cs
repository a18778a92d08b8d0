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

/// <summary>One drawing entity of a DXF file: a line or polyline (Points) or a block insert.</summary>
public class DXFEntity
{
    /// <summary>LINE, LWPOLYLINE, POLYLINE or INSERT.</summary>
    public string Type;

    public string Layer = "0";

    /// <summary>Points of a line or polyline, in drawing units.</summary>
    public List<Vector2> Points = new List<Vector2>();

    public bool Closed;

    /// <summary>Block name and insertion point of an INSERT.</summary>
    public string BlockName;

    public Vector2 InsertPoint;
}

/// <summary>
/// The entities of an ASCII DXF drawing (ENTITIES section): lines, light-weight and old-style
/// polylines and block inserts, each with its layer.
/// </summary>
public class DXFStructure
{
    readonly DiskFile file;

    public List<DXFEntity> Entities { get; private set; } = new List<DXFEntity>();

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

    /// <summary>Reads the entities (group code / value pairs) of the ENTITIES section.</summary>
    public void Load()
    {
        Entities = new List<DXFEntity>();
        string[] lines = file != null ? file.Lines : null;
        if (lines == null)
        {
            return;
        }
        bool inEntities = false;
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
                    }
                    cur = null;
                    continue;
                }
                if (!inEntities)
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
                if (value == "LINE" || value == "LWPOLYLINE" || value == "POLYLINE" || value == "INSERT")
                {
                    Entities.Add(cur);
                    polyline = value == "POLYLINE" ? cur : null;
                    polylineVertex = false;
                }
                else
                {
                    cur = null;
                }
                continue;
            }
            if (code == 2 && !inEntities && lines[i + 1].Trim() == "ENTITIES")
            {
                inEntities = true;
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
                        if (cur.Type == "INSERT")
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
/// Shows a loaded CAD drawing under the plan (DrawRoomScript.CADParentGObj): one child object per
/// layer (named after the layer, as DXFToCyleLix reads them: "…wall", "…window", "…text"), in it
/// one child per line segment with a two-point LineRenderer, and one "insert_…" child per block
/// insert at its insertion point. MinX…MaxY are the drawing's bounds in drawing units.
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

    /// <summary>Segments of the drawing (start, end) by layer, as built by Set.</summary>
    public Dictionary<string, List<KeyValuePair<Vector2, Vector2>>> LayerSegments { get; private set; } = new Dictionary<string, List<KeyValuePair<Vector2, Vector2>>>();

    /// <summary>
    /// Builds the drawing's objects: a line renderer per segment, its ends also kept in LayerSegments.
    /// </summary>
    public void Set(DXFStructure dxf)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        LayerSegments = new Dictionary<string, List<KeyValuePair<Vector2, Vector2>>>();
        Dictionary<string, GameObject> layers = new Dictionary<string, GameObject>();
        bool any = false;
        float minX = 0, maxX = 0, minY = 0, maxY = 0;
        Action<Vector2> grow = p =>
        {
            if (!any)
            {
                minX = maxX = p.x;
                minY = maxY = p.y;
                any = true;
            }
            minX = Mathf.Min(minX, p.x);
            maxX = Mathf.Max(maxX, p.x);
            minY = Mathf.Min(minY, p.y);
            maxY = Mathf.Max(maxY, p.y);
        };
        if (dxf != null)
        {
            foreach (DXFEntity e in dxf.Entities)
            {
                GameObject layer;
                if (!layers.TryGetValue(e.Layer, out layer))
                {
                    layer = new GameObject(e.Layer);
                    layer.transform.SetParent(transform, false);
                    layers.Add(e.Layer, layer);
                    LayerSegments[e.Layer] = new List<KeyValuePair<Vector2, Vector2>>();
                }
                if (e.Type == "INSERT")
                {
                    GameObject insert = new GameObject("insert_" + e.BlockName);
                    insert.transform.SetParent(layer.transform, false);
                    insert.transform.localPosition = new Vector3(e.InsertPoint.x, e.InsertPoint.y, 0f);
                    grow(e.InsertPoint);
                    continue;
                }
                int count = e.Points.Count;
                int segments = e.Closed ? count : count - 1;
                for (int s = 0; s < segments; s++)
                {
                    Vector2 a = e.Points[s];
                    Vector2 b = e.Points[(s + 1) % count];
                    grow(a);
                    grow(b);
                    LayerSegments[e.Layer].Add(new KeyValuePair<Vector2, Vector2>(a, b));
                    GameObject line = new GameObject("line");
                    line.transform.SetParent(layer.transform, false);
                    LineRenderer lr = line.AddComponent<LineRenderer>();
                    lr.positionCount = 2;
                    lr.SetPosition(0, a);
                    lr.SetPosition(1, b);
                }
            }
        }
        MinX = minX;
        MaxX = maxX;
        MinY = minY;
        MaxY = maxY;
    }

    /// <summary>Keeps the plan zoom the drawing is shown at.</summary>
    public void changeSize(float scale)
    {
        sizeScale = scale;
    }
}
