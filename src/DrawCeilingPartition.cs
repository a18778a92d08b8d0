using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The ceiling-partition drawing tool of the 3D view: whether it is on (isDrawCeilingState, which
/// CHouse3D checks before handling taps) and which ceiling piece is chosen. The host's panel
/// starts, fine-tunes and ends drawing through CSencesController: a zone is a rectangle pressed
/// and released on a room's ceiling (a CeilingPartitionDto of the room, its corners in 3D x/z),
/// shown as a piece under the ceiling with its four edges.
/// </summary>
public class DrawCeilingPartition : MonoBehaviour
{
    public static DrawCeilingPartition current;

    /// <summary>True while the ceiling-drawing tool is on.</summary>
    [HideInInspector]
    public bool isDrawCeilingState;

    /// <summary>The ceiling piece last tapped (a mesh object) or null.</summary>
    [HideInInspector]
    public GameObject currentChooseCeilingObj;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Turns the ceiling-drawing tool on or off: opening starts a new drawing session; turning it
    /// off drops the chosen piece and keeps the zones drawn.
    /// </summary>
    public void setCeilingOpenDrawState(bool isOpen)
    {
        if (isOpen && !isDrawCeilingState)
        {
            sessionPartitions.Clear();
        }
        isDrawCeilingState = isOpen;
        if (!isOpen)
        {
            currentChooseCeilingObj = null;
            BeingDrawCeilingPartition("false");
        }
    }

    /// <summary>True while a zone is being drawn (the panel's draw toggle on).</summary>
    [HideInInspector]
    public bool isDrawing;

    /// <summary>The zones drawn since the drawing view opened (dropped when it is left without keeping them).</summary>
    readonly List<CeilingPartitionDto> sessionPartitions = new List<CeilingPartitionDto>();

    /// <summary>The objects of each zone: its piece (tag CeilingPartitionFloor) and its four edges (tag CeilingPartition).</summary>
    readonly Dictionary<CeilingPartitionDto, List<GameObject>> partitionObjects = new Dictionary<CeilingPartitionDto, List<GameObject>>();

    /// <summary>The room and corner (ceiling point) where the press of the zone being drawn began.</summary>
    RoomDto drawRoom;
    Vector3 drawStart;
    bool isPressed;

    /// <summary>Step of a fine-tuning nudge, in 3D units (10 mm).</summary>
    const float fineTuningStep = 0.1f;

    /// <summary>
    /// "true": the next press and release on a room's ceiling draw a rectangular zone between the two
    /// points (the orbit stops turning meanwhile); "false": drawing stops.
    /// </summary>
    public void BeingDrawCeilingPartition(string value)
    {
        isDrawing = value == "true";
        isPressed = false;
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = !isDrawing;
        }
    }

    void Update()
    {
        if (!isDrawCeilingState || !isDrawing || GlobalObject.camera3D == null)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) && !PanelManger.IsClickOnUGUI)
        {
            GameObject ceil;
            Vector3 point;
            isPressed = CeilingUnderPointer(out ceil, out point);
            if (isPressed)
            {
                drawRoom = ShareMethods.GetRoomDtoDataByGUID(ceil.name.Substring(0, ceil.name.Length - "_3DCeil".Length));
                drawStart = point;
                isPressed = drawRoom != null;
            }
        }
        else if (isPressed && Input.GetMouseButtonUp(0))
        {
            isPressed = false;
            Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
            Plane plane = new Plane(Vector3.up, drawStart);
            float d;
            if (!plane.Raycast(ray, out d))
            {
                return;
            }
            Vector3 end = ray.GetPoint(d);
            if (Mathf.Abs(end.x - drawStart.x) < fineTuningStep || Mathf.Abs(end.z - drawStart.z) < fineTuningStep)
            {
                return;
            }
            CeilingPartitionDto partition = new CeilingPartitionDto();
            partition.productGUID = "";
            foreach (Vector2 c in new[] { new Vector2(drawStart.x, drawStart.z), new Vector2(end.x, drawStart.z), new Vector2(end.x, end.z), new Vector2(drawStart.x, end.z) })
            {
                partition.CeilingPartitionPointList.Add(new CeilingPartitionPointDto { x = c.x, y = c.y });
            }
            drawRoom.CeilingPartitionList.Add(partition);
            sessionPartitions.Add(partition);
            BuildPartition(partition, drawStart.y);
            BeingDrawCeilingPartition("false");
            CSencesController.Instance.fnDrawCeilingPartitionEnd();
        }
    }

    /// <summary>The room ceiling ("&lt;room&gt;_3DCeil", tag Celling) under the pointer and the point hit on it.</summary>
    static bool CeilingUnderPointer(out GameObject ceil, out Vector3 point)
    {
        ceil = null;
        point = Vector3.zero;
        Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
        foreach (RaycastHit hit in Physics.RaycastAll(ray, 10000))
        {
            if (hit.collider != null && hit.collider.CompareTag("Celling") && hit.collider.name.EndsWith("_3DCeil"))
            {
                ceil = hit.collider.gameObject;
                Plane plane = new Plane(Vector3.up, new Vector3(0, ceil.GetComponent<Collider>().bounds.min.y, 0));
                float d;
                point = plane.Raycast(ray, out d) ? ray.GetPoint(d) : hit.point;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// (Re)builds a zone's objects just under the ceiling at height y, under the partition parent:
    /// its piece (tag CeilingPartitionFloor) over its corners and its four edges (tag
    /// CeilingPartition, each a thin strip from one corner to the next), all facing down into the
    /// room, where they are picked from, whichever way the corners run.
    /// </summary>
    void BuildPartition(CeilingPartitionDto partition, float y)
    {
        List<GameObject> objects;
        if (partitionObjects.TryGetValue(partition, out objects))
        {
            foreach (GameObject old in objects)
            {
                if (old != null)
                {
                    old.transform.parent = null;
                    Destroy(old);
                }
            }
        }
        objects = new List<GameObject>();
        partitionObjects[partition] = objects;
        List<Vector2> corners = partition.CeilingPartitionPointList.Select(p => new Vector2((float)p.x, (float)p.y)).ToList();
        float under = y - 0.01f;
        objects.Add(NewPiece("CeilingPartitionFloor", "CeilingPartitionFloor", corners.Select(c => new Vector3(c.x, under, c.y)).ToArray(),
            DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(corners) ? new[] { 0, 2, 1, 0, 3, 2 } : new[] { 0, 1, 2, 0, 2, 3 }));
        for (int i = 0; i < corners.Count; i++)
        {
            Vector2 a = corners[i];
            Vector2 b = corners[(i + 1) % corners.Count];
            Vector2 dir = (b - a).normalized;
            Vector2 n = new Vector2(-dir.y, dir.x) * 0.02f;
            Vector3[] strip = { new Vector3(a.x, under - 0.001f, a.y), new Vector3(b.x, under - 0.001f, b.y), new Vector3(b.x + n.x, under - 0.001f, b.y + n.y), new Vector3(a.x + n.x, under - 0.001f, a.y + n.y) };
            objects.Add(NewPiece("CeilingPartition_" + i, "CeilingPartition", strip, new[] { 0, 1, 2, 0, 2, 3 }));
        }
    }

    GameObject NewPiece(string name, string tag, Vector3[] vertices, int[] triangles)
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        if (GlobalObject.CeilingPartitionParent != null)
        {
            obj.transform.SetParent(GlobalObject.CeilingPartitionParent.transform, false);
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = vertices.Select(v => new Vector2(v.x, v.z)).ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        obj.AddComponent<MeshFilter>().mesh = mesh;
        obj.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        obj.AddComponent<MeshCollider>().sharedMesh = mesh;
        return obj;
    }

    /// <summary>The zone an object (its piece or an edge) belongs to, and which of its edges (-1: the piece).</summary>
    CeilingPartitionDto PartitionOf(GameObject obj, out int edge)
    {
        edge = -1;
        foreach (KeyValuePair<CeilingPartitionDto, List<GameObject>> pair in partitionObjects)
        {
            int i = pair.Value.IndexOf(obj);
            if (i >= 0)
            {
                edge = i - 1;
                return pair.Key;
            }
        }
        return null;
    }

    /// <summary>
    /// Nudges the chosen zone ("floor": all its corners) or edge (its two corners, across the edge
    /// only) one step "up"/"down" (−/+ z on screen: along z) or "left"/"right" (along x), and rebuilds it.
    /// </summary>
    public void FineTuningCeiling(string value)
    {
        int edge = -1;
        CeilingPartitionDto partition = currentChooseCeilingObj != null ? PartitionOf(currentChooseCeilingObj, out edge) : null;
        if (partition == null)
        {
            return;
        }
        Vector2 move = value == "up" ? new Vector2(0, fineTuningStep) : value == "down" ? new Vector2(0, -fineTuningStep)
            : value == "left" ? new Vector2(-fineTuningStep, 0) : value == "right" ? new Vector2(fineTuningStep, 0) : Vector2.zero;
        List<CeilingPartitionPointDto> points = partition.CeilingPartitionPointList;
        List<CeilingPartitionPointDto> moved = edge < 0 ? points : new List<CeilingPartitionPointDto> { points[edge], points[(edge + 1) % points.Count] };
        if (edge >= 0)
        {
            // An edge moves only across itself.
            Vector2 dir = new Vector2((float)(moved[1].x - moved[0].x), (float)(moved[1].y - moved[0].y)).normalized;
            move -= dir * Vector2.Dot(move, dir);
        }
        foreach (CeilingPartitionPointDto p in moved)
        {
            p.x += move.x;
            p.y += move.y;
        }
        float y = partitionObjects[partition][0].GetComponent<MeshFilter>().mesh.vertices[0].y + 0.01f;
        BuildPartition(partition, y);
        currentChooseCeilingObj = partitionObjects[partition][edge + 1];
    }

    /// <summary>Deletes the chosen zone: out of its room's zones, its objects removed.</summary>
    public void DeleteCeilingPartition(GameObject ceilingObj)
    {
        int edge = -1;
        CeilingPartitionDto partition = ceilingObj != null ? PartitionOf(ceilingObj, out edge) : null;
        if (partition == null)
        {
            return;
        }
        RemovePartition(partition);
        currentChooseCeilingObj = null;
    }

    void RemovePartition(CeilingPartitionDto partition)
    {
        if (ShareMethods.currentProgramData != null)
        {
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null && room.CeilingPartitionList != null)
                {
                    room.CeilingPartitionList.Remove(partition);
                }
            }
        }
        List<GameObject> objects;
        if (partitionObjects.TryGetValue(partition, out objects))
        {
            foreach (GameObject obj in objects)
            {
                if (obj != null)
                {
                    obj.transform.parent = null;
                    Destroy(obj);
                }
            }
            partitionObjects.Remove(partition);
        }
        sessionPartitions.Remove(partition);
    }

    /// <summary>Leaving the drawing view without keeping: the zones drawn in it are deleted.</summary>
    public void ExitCeilingPartitionDelete()
    {
        foreach (CeilingPartitionDto partition in sessionPartitions.ToList())
        {
            RemovePartition(partition);
        }
        BeingDrawCeilingPartition("false");
    }

    /// <summary>Tells the host whether leaving would drop zones drawn in this view ("1") or not ("0").</summary>
    public void ExitCeilingDrawFeedbackInformation()
    {
        CSencesController.Instance.fnExitCeilingDrawFeedbackInformation(sessionPartitions.Count > 0 ? "1" : "0");
    }
}
