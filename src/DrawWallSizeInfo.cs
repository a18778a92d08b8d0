using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What is chosen in the 3D view for its size read-out: the product root (currentXNT), the object
/// hit (currentObj), a loading box, and the bounds (furnitureBounds) whose distances to the walls
/// are shown. Panels switch the wall sizes off while they are open (showWallSize).
/// </summary>
public class DrawWallSizeInfo : MonoBehaviour
{
    public static DrawWallSizeInfo current;

    /// <summary>Whether wall sizes are drawn; panels turn this off while open.</summary>
    public static bool showWallSize = true;

    /// <summary>Whether the chosen object's bounds (furnitureBounds) are measured against the walls.</summary>
    public static bool showObjectBounds;

    /// <summary>Bounds (min/max corners) of the chosen furniture.</summary>
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();

    /// <summary>The chosen product's root object.</summary>
    [HideInInspector]
    public GameObject currentXNT;

    /// <summary>The object tapped (a product part, wall, ceiling piece, skirting line or light).</summary>
    [HideInInspector]
    public GameObject currentObj;

    /// <summary>The loading box tapped while its product downloads.</summary>
    [HideInInspector]
    public GameObject LoadingBOX;

    /// <summary>True while a skirting line is being drawn.</summary>
    [HideInInspector]
    public bool isBoDaXianDrawLine;

    /// <summary>Kind of the current choice as callers pass it (1: chosen by a tap).</summary>
    [HideInInspector]
    public int chooseType;

    /// <summary>Length (in tenths of millimetres as callers compute it) and start point of the fine-tune line.</summary>
    [HideInInspector]
    public int weiTiaoNum;

    [HideInInspector]
    public Vector3 weiTiaoPoint;

    /// <summary>Objects highlighted as one group.</summary>
    readonly List<GameObject> highlighted = new List<GameObject>();

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// A product was chosen by a tap; its root becomes currentXNT. Without xnt the product under
    /// the screen position is taken.
    /// </summary>
    public void onTapChooseBegin(int type, Vector2 screenPos, GameObject xnt = null)
    {
        chooseType = type;
        if (xnt == null)
        {
            GameObject hit;
            Vector3 hitPoint;
            OnTap3DSelectGameObject.Get3DHitGameObject(screenPos, out hit, out hitPoint);
            xnt = CHouse3D_Drag.getXNT(hit);
        }
        currentXNT = xnt;
        if (xnt != null)
        {
            currentObj = xnt;
            BoxCollider box = xnt.GetComponent<BoxCollider>();
            furnitureBounds.Clear();
            if (box != null)
            {
                furnitureBounds.Add(new LineJoint(box.bounds.min, box.bounds.max));
                showObjectBounds = true;
            }
        }
    }

    /// <summary>Ends the current choice: no bounds are measured and the group highlight goes off.</summary>
    public void OnTapChooseEnd()
    {
        chooseType = 0;
        currentObj = null;
        showObjectBounds = false;
        furnitureBounds.Clear();
        HighlightGroupSwitch(false, null);
    }

    public void setCurrentXNTNull()
    {
        currentXNT = null;
    }

    /// <summary>A ceiling piece was tapped.</summary>
    public void OnTapChooseCeilingPartition(int type, GameObject ceilingObj)
    {
        chooseType = type;
        currentObj = ceilingObj;
        currentXNT = ceilingObj;
        showObjectBounds = false;
    }

    /// <summary>A skirting line was tapped.</summary>
    public void OnTapChooseBoDaXian(int type, GameObject boDaXianObj)
    {
        chooseType = type;
        currentObj = boDaXianObj;
        currentXNT = boDaXianObj;
        showObjectBounds = false;
    }

    /// <summary>A light was tapped: no furniture is chosen any more.</summary>
    public void OnTapChooseLight()
    {
        currentXNT = null;
        currentObj = null;
        showObjectBounds = false;
        furnitureBounds.Clear();
    }

    /// <summary>
    /// Switches the group highlight: on adds obj to the highlighted group (tinted with
    /// CHouse3D_Drag.overColor); off restores every highlighted object.
    /// </summary>
    public void HighlightGroupSwitch(bool isOn, GameObject obj)
    {
        if (isOn)
        {
            if (obj != null && !highlighted.Contains(obj))
            {
                highlighted.Add(obj);
                CHouse3D_Drag.setObjectColorWithChild(obj, CHouse3D_Drag.overColor);
            }
            return;
        }
        foreach (GameObject item in highlighted)
        {
            if (item != null)
            {
                CHouse3D_Drag.setObjectColorWithChild(item, CHouse3D_Drag.outColor);
            }
        }
        highlighted.Clear();
    }

    /// <summary>Keeps the fine-tune length and the point where its label is drawn.</summary>
    public void setWeiTiaoNumAndPoint(int num, Vector3 point)
    {
        weiTiaoNum = num;
        weiTiaoPoint = point;
    }
}
