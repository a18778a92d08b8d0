/*
 * Handles selection and measurement in the 2D plan view through a single MonoBehaviour reached via
 * the static current field. Drag and tap input routes through OnDragMoveBegin to separate handlers
 * for doors, windows and holes, for furniture, walls and margin lines, and for lights. These
 * handlers set currentDrawLine2DProductObj, parentWall and showWallSize. While a drag runs,
 * OnDragMoveUpDate rebuilds the four up/down/left/right distance lines into wallSizeLines through
 * refreshWallSize or refreshDoorWallSize, and OnGUI hands them to FurnitureMarginLine by index.
 * OnPostRender draws the selection, group and attachment outlines with GL quads each frame. Group
 * building, tap-to-tap distance measuring and moving a product to a typed distance read and write
 * the shared state in ShareMethods.shareMethods.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using Newtonsoft.Json;


using System.Linq;

using LantaviaShareMethod;
using System;
using UnityEngine.EventSystems;

public class DrawLineTo2D : MonoBehaviour
{

	/// <summary>
	/// Singleton handle set in Awake. Other classes reach the instance through it, and the methods
	/// below also read current.currentDrawLine2DProductObj. If several instances exist, the one
	/// that woke last is the one stored here.
	/// </summary>
	public static DrawLineTo2D current;
    /// <summary>
    /// Gates two things: OnGUI only drives the margin lines while it is true, and OnDragMoveUpDate
    /// only recomputes distance lines while it is true. Selection and drag-begin handlers set it;
    /// OnDragMoveEnd and clearCurDrawLine2DProduct clear it.
    /// </summary>
    public bool showWallSize = false;
    public static bool showObjectBounds = false;
    /// <summary>
    /// Shared holder for the four distance lines. Both refresh methods copy new values into its up,
    /// down, left and right members with setValue and then add those same member objects to
    /// wallSizeLines. The list therefore always holds this holder's objects in the order up, down,
    /// left, right, which becomes FurnitureMarginLine index 0 to 3.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();
    /// <summary>
    /// Cleared at the start of each refresh. A successful refresh leaves exactly four entries; a
    /// refresh that finds no wall match leaves it empty, and OnGUI then has no line to show.
    /// </summary>
    public List<LineJoint> wallSizeLines = new List<LineJoint>();
    /// <summary>
    /// Point where the ray in refreshWallSize hits the matching floor or wall collider, kept from
    /// the last successful refresh.
    /// </summary>
    private Vector3 wallPoint = Vector3.zero;
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();
    /// <summary>
    /// Label rectangle size in GUI pixels, used by showFurSize to centre each text on its anchor
    /// point by subtracting half of it.
    /// </summary>
    private float labelWidth = 240;
    private float labelHeight = 60;
    public GUISkin skin;
    /// <summary>
    /// Near-black foreground for the size labels, drawn over white copies offset by one pixel.
    /// </summary>
    private Color black = new Color(0.1f, 0.1f, 0.1f, 1);

    /// <summary>
    /// Material for the red GL.LINES in drawWallSize and drawObjectBounds.
    /// </summary>
    public Material matGL;
    /// <summary>
    /// Material for the green selection frames drawn by drawLine, drawLine_2DFruniture and
    /// drawLwinLine.
    /// </summary>
    public Material matGreen;
    /// <summary>
    /// Material for the outlines of wall columns and flues drawn by drawAttachmentsLine.
    /// </summary>
    public Material matHuang;
    public Material matHei;
    [HideInInspector]
    public List<GameObject> allTapGObjs = new List<GameObject>();
    [HideInInspector]
    public Vector2 lastTapPos = Vector2.zero;
    /// <summary>
    /// Central selection state. It is read by OnPostRender for outlines, by the refresh methods for
    /// distance lines and by measuringDistance, and it is cleared by the clear paths and by
    /// SetProductMeasureMent.
    /// </summary>
    public GameObject currentDrawLine2DProductObj = null; //选中的pro,图片,家具等

    /// <summary>
    /// While assigned, OnPostRender draws a frame around its BoxCollider bounds in addition to the
    /// normal selection outline.
    /// </summary>
    public GameObject LoadingBox2D; //加载时候的框框

    /// <summary>
    /// Screen anchors for showFurSize. setProSizePoint fills them with the world midpoints of the
    /// bottom edge (length) and the right edge (width).
    /// </summary>
    private Vector3 proLengthCenter = Vector3.zero;
    private Vector3 proWidthCenter = Vector3.zero;
    private Vector3 proHeightCenter = Vector3.zero;

    /// <summary>
    /// World positions of the four corners computed by setProSizePoint, in the order bottom-left,
    /// bottom-right, top-right, top-left of the object's local frame.
    /// </summary>
    private Vector3 proP1Position = Vector3.zero;
    private Vector3 proP2Position = Vector3.zero;
    private Vector3 proP3Position = Vector3.zero;
    private Vector3 proP4Position = Vector3.zero;
    private Vector3 proP5Position = Vector3.zero;
    private Vector3 proP6Position = Vector3.zero;
    private Vector3 proP7Position = Vector3.zero;
    private Vector3 proP8Position = Vector3.zero;

    /// <summary>
    /// Thickness factor shared by every GL frame. It sets the half-width of drawLine's quads and,
    /// divided by 4 with integer division (20 gives 5), the padding of the furniture frames.
    /// </summary>
    private int lineWidth = 20;

    /// <summary>
    /// Furniture outlined in the previous frame. OnPostRender compares names with the current
    /// selection and calls setGroupObjsColor on the old object when the selection changes.
    /// </summary>
    private GameObject lastDrawLine2DProductObj = null;

    /// <summary>
    /// Surface the selection stands on. setCurDrawLine2DObj sets it to a Floor hit and the door
    /// handler sets it to the opening's wall. refreshWallSize only accepts ray hits whose name
    /// prefix before the first underscore equals this object's prefix.
    /// </summary>
    private GameObject parentWall = null;

    /// <summary>
    /// When true on the listed desktop and tablet device types, OnPostRender shows and positions
    /// the group delete button next to a selected group.
    /// </summary>
    public bool isGroupAndShowDeleteBtn = false;
    private int curTapNum = 0;

    /// <summary>
    /// Previous object tapped in measuring mode, paired with the next tap by measuringDistance.
    /// </summary>
    private GameObject lastGobj = null;
    /// <summary>
    /// Name of the product waiting for a partner in measuring mode. It is set when a product is
    /// tapped and reset to null once a distance line between two products is created.
    /// </summary>
    public string measuringDistanceName;

    void Awake()
    {
        // Assigned in Awake so the instance is available before any other script's Start runs.
        current = this;
    }

    void Start()
    {
    }


    /// <summary>
    /// Data record of the opening being dragged. OnDragMoveBegin_doorWin fills one of the three
    /// according to FurnitureInfo3D.myType (1 door, 2 window, 3 hole), and each drag begin resets
    /// all three to null.
    /// </summary>
    private RoomWallDoorDto curDragDoor = null;
    private RoomWallWindowDto curDragWin = null;
    private RoomWallHoleDto curDragHole = null;

    /// <summary>
    /// Captured when the Rotation handle is grabbed: the normalized screen-space vector from the
    /// pivot object to the pointer, and the pivot's starting local Euler angles.
    /// </summary>
    public Vector3 originalDirect = Vector3.zero;
    public Vector3 orginAngle = Vector3.zero;

    /// <summary>
    /// Mirrors DrawRoomScript.drawRoomScript.ontapGObj and yields null when nothing is tapped.
    /// </summary>
    private GameObject HitColliderGame
    {
        get
        {
            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
            {
                return DrawRoomScript.drawRoomScript.ontapGObj;
            }
            return null;
        }
    }

    /// <summary>
    /// True only when the tapped object has a FurnitureInfo3D whose myType is 0; doors, windows and
    /// holes use 1 to 3. The value is passed to every FurnitureMarginLine call in OnGUI.
    /// </summary>
    private bool isFunriture
    {
        get
        {
            bool funriture = false;
            if (HitColliderGame != null)
            {
                var fu = HitColliderGame.GetComponent<FurnitureInfo3D>();
                if (fu != null && fu.myType == 0)
                {
                    funriture = true;
                }
            }
            return funriture;
        }
    }

    /// <summary>
    /// Runs for each GUI event but draws nothing itself: it only shows, hides and positions
    /// FurnitureMarginLine entries from wallSizeLines, so the distance lines follow whatever the
    /// last refresh computed.
    /// </summary>
    void OnGUI()
    {
        //这两行代码的意思是，当背景板为空或在背景板有关闭边距线后，再击中背景板则调用隐藏边距线
        if (GlobalObject.leftDragPointObj == null || !GlobalObject.leftDragPointObj.activeSelf)
        {
            // Hides the margin lines only when sizes are off; with sizes on, the loop below
            // decides each line's visibility.
            if (!showWallSize)
            { 
                FurnitureMarginLine.Instance.HideLine(showWallSize);
            }
        }

        if (showWallSize)
        {
            // Applied before the label calls that the skin affects.
            GUI.skin = skin;

            bool fun = isFunriture;
            // When the tapped object has no computed lines yet and
            // ShareMethods.GetLoactionInRoomInside returns null for its local x and y, all four
            // margin lines are hidden.
            if (HitColliderGame != null && wallSizeLines.Count == 0 && ShareMethods.GetLoactionInRoomInside(new Vector2(HitColliderGame.transform.localPosition.x, HitColliderGame.transform.localPosition.y)) == null)
            {
                for (int i = 0; i < 4; i++)
                {
                    FurnitureMarginLine.Instance.Hide(i, false, fun);
                   
                }
            }
            for (int i = 0; i < wallSizeLines.Count; i++)
            {
                // A line is shown only when both flags are set. refreshDoorWallSize builds left
                // and right with the flag false, so for an opening only indices 0 and 1 appear.
                bool show = wallSizeLines[i].showLabel && wallSizeLines[i].isShow;
                FurnitureMarginLine.Instance.Hide(i, show, fun);
                


                // Arrow ends are moved only while an object is tapped; without one the line keeps
                // its last arrow position.
                if (wallSizeLines[i].isShow && wallSizeLines[i].showLabel && DrawRoomScript.drawRoomScript.ontapGObj != null)
                {
                    FurnitureMarginLine.Instance.SetArrowAndPoint(i, wallSizeLines[i].begin,wallSizeLines[i].end,fun);
                }
            }
        }
    }

    /// <summary>
    /// Draws the length and width texts rotated to match the selection. Three white copies offset
    /// by one pixel sit under a black copy to outline the text. Each RotateAroundPivot is undone by
    /// the opposite call, because the GUI matrix persists between labels. Screen.height minus y
    /// turns a screen point into GUI coordinates, whose origin is the top left. The width label
    /// gets an extra -90 degrees so it reads along the other side.
    /// </summary>
    private void showFurSize(int length, int width)
    {
        Vector3 lengthPos = GlobalObject.camera2D.WorldToScreenPoint(proLengthCenter);
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(lengthPos.x, Screen.height - lengthPos.y));

        skin.label.normal.textColor = Color.white;

        GUI.Label(new Rect(lengthPos.x + 1 - labelWidth / 2.0f, (Screen.height - lengthPos.y) + 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(lengthPos.x + 1 - labelWidth / 2.0f, (Screen.height - lengthPos.y) - 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(lengthPos.x - 1 - labelWidth / 2.0f, (Screen.height - lengthPos.y) + 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));

        skin.label.normal.textColor = black;

        GUI.Label(new Rect(lengthPos.x - labelWidth / 2.0f, (Screen.height - lengthPos.y) - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));

        GUIUtility.RotateAroundPivot(currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(lengthPos.x, Screen.height - lengthPos.y));

        Vector3 widthPos = GlobalObject.camera2D.WorldToScreenPoint(proWidthCenter);
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z - 90, new Vector2(widthPos.x, Screen.height - widthPos.y));

        skin.label.normal.textColor = Color.white;

        GUI.Label(new Rect(widthPos.x - 1 - labelWidth / 2.0f, (Screen.height - widthPos.y) - 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(widthPos.x + 1 - labelWidth / 2.0f, (Screen.height - widthPos.y) + 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(widthPos.x + 1 - labelWidth / 2.0f, (Screen.height - widthPos.y) - 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(widthPos.x - 1 - labelWidth / 2.0f, (Screen.height - widthPos.y) + 1 - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));

        skin.label.normal.textColor = black;
        GUI.Label(new Rect(widthPos.x - labelWidth / 2.0f, (Screen.height - widthPos.y) - labelHeight / 2.0f, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
    }

    /// <summary>
    /// Computes corner and edge-midpoint world positions for the selected product from its UIWidget
    /// size. A temporary child GameObject is placed at local offsets and its world position is read
    /// back, which applies the parent's rotation and scale. Doors, windows, holes, deleted or
    /// unknown products and objects without UITexture/UIWidget return early and keep the previous
    /// values. width / 2 is integer division, so a width of 101 gives an offset of 50.
    /// </summary>
    public void setProSizePoint()
    {
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
        {

            if (currentDrawLine2DProductObj.tag == "Door" || currentDrawLine2DProductObj.tag == "Window" || currentDrawLine2DProductObj.tag == "Hole")
            {
                return;
            }

            RoomProductDto cDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
            if (cDto == null || cDto.DeleteStatus == 1)
            {
                return;
            }

            if (currentDrawLine2DProductObj.GetComponent<UITexture>() == null || currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>() == null)
            {
                return;
            }
            int width = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().width;
            int height = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().height;
            Vector2 localP1 = Vector2.zero;
            Vector2 localP2 = Vector2.zero;
            Vector2 localP3 = Vector2.zero;
            Vector2 localP4 = Vector2.zero;

            GameObject posG = new GameObject();
            // The position is set before parenting, so the child's local position equals the
            // object's own origin, and the corner offsets are taken around that point.
            posG.transform.position = currentDrawLine2DProductObj.transform.position;
            posG.transform.parent = currentDrawLine2DProductObj.transform;
            localP1 = new Vector2(posG.transform.localPosition.x - width / 2, posG.transform.localPosition.y - height / 2);
            localP2 = new Vector2(posG.transform.localPosition.x + width / 2, posG.transform.localPosition.y - height / 2);
            localP3 = new Vector2(posG.transform.localPosition.x + width / 2, posG.transform.localPosition.y + height / 2);
            localP4 = new Vector2(posG.transform.localPosition.x - width / 2, posG.transform.localPosition.y + height / 2);

            posG.transform.localPosition = localP1;
            proP1Position = posG.transform.position;

            posG.transform.localPosition = localP2;
            proP2Position = posG.transform.position;

            posG.transform.localPosition = localP3;
            proP3Position = posG.transform.position;

            posG.transform.localPosition = localP4;
            proP4Position = posG.transform.position;


            // The length anchor is the midpoint of P1 and P2 (the bottom edge); the width anchor
            // below is the midpoint of P2 and P3 (the right edge).
            Vector2 lengthCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(localP1, localP2);
            posG.transform.localPosition = lengthCenter;
            proLengthCenter = posG.transform.position;

            Vector2 widthCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(localP2, localP3);
            posG.transform.localPosition = widthCenter;
            proWidthCenter = posG.transform.position;

            // Removes the helper created each call; Destroy takes effect at the end of the frame.
            Destroy(posG);
        }
    }

    /// <summary>
    /// Called by Unity after the camera this component sits on has rendered, so the GL quads here
    /// overlay the finished 2D view. Group-add mode outlines every member and skips everything
    /// else. Otherwise the selection is outlined, then the loading box and unset wall
    /// columns/flues. Any exception ends this frame's drawing silently because of the empty catch.
    /// </summary>
    void OnPostRender()
    {
        try
        {
            if (showWallSize && wallSizeLines.Count > 0 && DrawRoomScript.drawRoomScript.ontapGObj != null)
            {
                // Keeps the label anchors in step with the selection while distance lines are
                // shown.
                setProSizePoint();
            }

            // In group-add mode only member boxes are drawn; the selection, loading box and
            // wall-mark outlines all live in the else branch.
            if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.isAddProductGroup)
            {
                if (ShareMethods.shareMethods.currentGroupObjs.Count > 0)
                {
                    for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
                    {
                        if (ShareMethods.shareMethods.currentGroupObjs[i] != null && ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>() != null)
                        {
                            this.drawLine(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.min, ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.max);
                        }
                    }
                }
            }
            else
            {
                if (currentDrawLine2DProductObj != null)
                {
                    if (currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        // On first use the current selection becomes the remembered one; the next
                        // check then finds equal names and does nothing.
                        if (lastDrawLine2DProductObj == null)
                        {
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }

                        // Names are compared rather than references, so a different object that
                        // shares the name is treated as the same selection.
                        if (lastDrawLine2DProductObj != null && lastDrawLine2DProductObj.name != currentDrawLine2DProductObj.name)
                        {
                            setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }

                        if (currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
                        {
                            RoomProductDto cDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>().myProGUID);
                            HouseGroupProduct houseGroupProduct = null;
                            HouseGroupProduct toplHouseGroupProduct = null;
                            if (cDto != null)
                            {
                                // Resolves the product's group chain. Only the top-level result,
                                // toplHouseGroupProduct, decides below whether the whole group is
                                // framed.
                                GroupController.Instance.GetProductInGroupAndLevel1Group(cDto.gUID, out houseGroupProduct, out toplHouseGroupProduct);
                            }


                            if (toplHouseGroupProduct != null)
                            {
                                List<string> groupAllSubproduct = GroupController.Instance.GetGroupAllSubProduct(toplHouseGroupProduct);
                                if (groupAllSubproduct != null && groupAllSubproduct.Count > 0)
                                {
                                    GameObject topGroupGObj = GroupController.Instance.getGroupNodeObjIn2D(toplHouseGroupProduct.GUID);
                                    if (topGroupGObj != null && topGroupGObj.GetComponentsInChildren<BoxCollider>() != null)
                                    {
                                        // Unions the world bounds of every BoxCollider under the
                                        // group node. Example: boxes spanning x 0..10 and -5..8
                                        // give x -5..10. If no box is found, all six values stay 0
                                        // and the frame collapses at the origin.
                                        BoxCollider[] boxs = topGroupGObj.GetComponentsInChildren<BoxCollider>();

                                        float g_x1 = 0;
                                        float g_y1 = 0;
                                        float g_z1 = 0;
                                        float g_x2 = 0;
                                        float g_y2 = 0;
                                        float g_z2 = 0;

                                        bool firstGroup = true;
                                        for (int i = 0; i < boxs.Length; i++)
                                        {
                                            if (boxs[i] == null)
                                            {
                                                continue;
                                            }

                                            BoxCollider curBox = boxs[i];
                                            if (firstGroup)
                                            {
                                                firstGroup = false;

                                                g_x1 = curBox.bounds.min.x;
                                                g_y1 = curBox.bounds.min.y;
                                                g_z1 = curBox.bounds.min.z;
                                                g_x2 = curBox.bounds.max.x;
                                                g_y2 = curBox.bounds.max.y;
                                                g_z2 = curBox.bounds.max.z;

                                            }
                                            else
                                            {

                                                if (g_x1 > curBox.bounds.min.x)
                                                {
                                                    g_x1 = curBox.bounds.min.x;
                                                }
                                                if (g_y1 > curBox.bounds.min.y)
                                                {
                                                    g_y1 = curBox.bounds.min.y;
                                                }
                                                if (g_z1 > curBox.bounds.min.z)
                                                {
                                                    g_z1 = curBox.bounds.min.z;
                                                }

                                                if (g_x2 < curBox.bounds.max.x)
                                                {
                                                    g_x2 = curBox.bounds.max.x;
                                                }
                                                if (g_y2 < curBox.bounds.max.y)
                                                {
                                                    g_y2 = curBox.bounds.max.y;
                                                }
                                                if (g_z2 < curBox.bounds.max.z)
                                                {
                                                    g_z2 = curBox.bounds.max.z;
                                                }
                                            }

                                        }

                                        // Starts as true so the axis-aligned union box is used. It
                                        // becomes false only when the group's realSize has a
                                        // positive length and width before and after the first
                                        // underscore, in which case a frame of that size is drawn
                                        // instead.
                                        bool haveSetGroupValue = true;
            if (!string.IsNullOrEmpty(toplHouseGroupProduct.realSize) && toplHouseGroupProduct.realSize.Split('_').Length >= 2)
                                        { //包含家具群组长宽数据，优化框大小

                                            float group_length = 0;
                                            float group_width = 0;

                                            string lengthStr = toplHouseGroupProduct.realSize.Split('_')[0];
                                            string widthStr = toplHouseGroupProduct.realSize.Split('_')[1];

                                            if (float.TryParse(lengthStr, out group_length) && float.TryParse(widthStr, out group_width) && group_length > 0 && group_width > 0)
                                            {
                                                haveSetGroupValue = false;

                                                // Padding in houseAnParent's local units: (20 / 4) /
                                                // 0.5 gives 10. Dividing by the parent's scale keeps
                                                // the frame's thickness in step with zoom.
                                                float addXNum = (lineWidth / 4) / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x;

                                                // Inner and outer rectangles use the same centre
                                                // (Arrow2D's local position) and the same angle
                                                // argument, a whole turn of 2π; the outer one is
                                                // addXNum larger in each dimension.
                                                List<Vector2> innerFourV2s = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(group_length, group_width, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, 2 * Mathf.PI);
                                                List<Vector2> outFourV2s = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((group_length + addXNum), (group_width + addXNum), DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, 2 * Mathf.PI);

                                                this.drawLine_2DFruniture(innerFourV2s, outFourV2s); //恶心的大小，屏幕x比例都不一样
                                            }

                                        }

                                        if (haveSetGroupValue)
                                        {
                                            this.drawLine(new Vector3(g_x1, g_y1, g_z1), new Vector3(g_x2, g_y2, g_z2));
                                        }

                                        // The button is anchored at the union box's max corner,
                                        // even when the frame drawn came from realSize, then
                                        // nudged 20 units right and up in local space with its
                                        // local z forced to -22.
                                        if (isGroupAndShowDeleteBtn && (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.WebGL))
                                        {
                                            if (!GlobalObject.groupDeleteBtn.activeSelf)
                                            {
                                                GlobalObject.groupDeleteBtn.SetActive(true);
                                            }

                                            GlobalObject.groupDeleteBtn.transform.position = new Vector3(g_x2, g_y2, g_z2);

                                            GlobalObject.groupDeleteBtn.transform.localPosition = new Vector3(GlobalObject.groupDeleteBtn.transform.localPosition.x + 20, GlobalObject.groupDeleteBtn.transform.localPosition.y + 20, -22f);
                                        }
                                        else
                                        {
                                            if (GlobalObject.groupDeleteBtn.activeSelf)
                                            {
                                                GlobalObject.groupDeleteBtn.SetActive(false);
                                            }
                                        }



                                    }
                                }
                                else
                                {

                                    // Reached when the top-level group reports no sub-products:
                                    // only the product itself is framed.
                                    if (GlobalObject.groupDeleteBtn.activeSelf)
                                    {
                                        GlobalObject.groupDeleteBtn.SetActive(false);
                                    }

                                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                    {


                                        float e_x = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size.x;
                                        float e_y = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size.y;

                                        float addNum = (lineWidth / 4) / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x; //恶心的大小，屏幕x比例都不一样

                                        // The angle is (360 − eulerZ) degrees multiplied by π/180
                                        // to give radians. For example, eulerZ 90 gives 270°,
                                        // about 4.712 rad. The centre is Arrow2D's local position.
                                        this.drawLine_2DFruniture(DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(e_x, e_y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, (0.017453292f) * (360 - currentDrawLine2DProductObj.transform.eulerAngles.z)), DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((e_x + addNum), (e_y + addNum), DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition,(0.017453292f) * (360 -currentDrawLine2DProductObj.transform.eulerAngles.z)));
                                    }
                                }
                            }
                            else
                            {

                                if (GlobalObject.groupDeleteBtn.activeSelf)
                                {
                                    GlobalObject.groupDeleteBtn.SetActive(false);
                                }

                                if (DrawRoomScript.drawRoomScript.Arrow2D != null && DrawRoomScript.drawRoomScript.Arrow2D.activeSelf)
                                {
                                    GameObject arrowBox = DrawRoomScript.drawRoomScript.Arrow2D_Box;
                                    if (arrowBox == null)
                                    {
                                        // Arrow2D_Box may be unassigned; the child named "Box" is
                                        // then looked up each frame.
                                        arrowBox = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.Arrow2D, "Box");
                                    }

                                    float box_x = arrowBox.GetComponent<BoxCollider>().size.x;
                                    float box_y = arrowBox.GetComponent<BoxCollider>().size.y;

                                    float addBoxNum = (lineWidth / 4) / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x;

                                    this.drawLine_2DFruniture(DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(box_x, box_y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, (0.017453292f) * (360 - arrowBox.transform.eulerAngles.z)), DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((box_x + addBoxNum), (box_y + addBoxNum), DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition, (0.017453292f) * (360 - arrowBox.transform.eulerAngles.z)));
                                }
                                else if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    float pro_x = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size.x;
                                    float pro_y = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size.y;

                                    float addProNum = (lineWidth / 4) / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x;

                                    this.drawLine_2DFruniture(DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(pro_x, pro_y, currentDrawLine2DProductObj.transform.localPosition, (0.017453292f) * (360 - currentDrawLine2DProductObj.transform.eulerAngles.z)), DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((pro_x + addProNum), (pro_y + addProNum), currentDrawLine2DProductObj.transform.localPosition, (0.017453292f) * (360 - currentDrawLine2DProductObj.transform.eulerAngles.z)));
                                }
                            }

                        }

                    }
                    else
                    {
                        if (GlobalObject.groupDeleteBtn.activeSelf)
                        {
                            GlobalObject.groupDeleteBtn.SetActive(false);
                        }

                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
                        {
                            // An L-shaped bay window is framed by joining the pos1/pos2 children
                            // of its L1, L2 and L3 lines instead of using a bounding box.
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                            {
                              GameObject newBayG = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID);
                                if (newBayG != null)
                                {   
                                    GameObject lineL1 = ShareMethods.GetSubGameObjectBySubName(newBayG, "L1");
                                    GameObject lineL2 = ShareMethods.GetSubGameObjectBySubName(newBayG, "L2");
                                    GameObject lineL3 = ShareMethods.GetSubGameObjectBySubName(newBayG, "L3");

                                    GameObject l1_1 = ShareMethods.GetSubGameObjectBySubName(lineL1, "pos1");
                                    GameObject l1_2 = ShareMethods.GetSubGameObjectBySubName(lineL1, "pos2");
                                    GameObject l2_1 = ShareMethods.GetSubGameObjectBySubName(lineL2, "pos1");
                                    GameObject l2_2 = ShareMethods.GetSubGameObjectBySubName(lineL2, "pos2");
                                    GameObject l3_1 = ShareMethods.GetSubGameObjectBySubName(lineL3, "pos1");
                                    GameObject l3_2 = ShareMethods.GetSubGameObjectBySubName(lineL3, "pos2");

                                    // Passed in the order drawLwinLine joins into a closed loop:
                                    // L1 start, L1 end, L2 start, then L2 end, L3 start and L3
                                    // end.
                                    drawLwinLine(l1_1.transform.position, l1_2.transform.position, l2_1.transform.position, l2_2.transform.position, l3_1.transform.position, l3_2.transform.position);

                                }

                            }
                            else
                            {
                                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    this.drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }



                        }
                        else
                        {
                            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                            {
                                this.drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }

                    }
                }


                // While a product loads, its placeholder box is framed. Any remembered furniture
                // is reset first, and the placeholder becomes the remembered object so that the
                // furniture selected afterwards triggers the colour reset.
                if (LoadingBox2D != null)
                {
                    if (lastDrawLine2DProductObj != null)
                    {
                        setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                        lastDrawLine2DProductObj = null;
                    }

                    Vector3 minU = Vector3.zero;
                    Vector3 maxU = Vector3.zero;

                    minU = LoadingBox2D.GetComponent<BoxCollider>().bounds.min;
                    maxU = LoadingBox2D.GetComponent<BoxCollider>().bounds.max;

                    drawLine(minU, maxU);
                    if (lastDrawLine2DProductObj == null)
                    {
                        lastDrawLine2DProductObj = LoadingBox2D;
                    }
                }

                // With ProviderType 2, every wall column or flue not yet marked isSetted gets a
                // frame from matHuang. The selected mark is skipped because it is framed above.
                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    List<GaiaDrawingEnginee.Attachment.WallMark> wallmarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks();

                    foreach (GaiaDrawingEnginee.Attachment.WallMark curMark in wallmarks)
                    {
                        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == curMark.GUID)
                        {
                            continue;
                        }

                        GameObject markObj = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(curMark.GUID);
                        if (markObj != null)
                        {
                            if (curMark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn || curMark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.Flue)
                            {
                                if (!curMark.isSetted)
                                {
                                    drawAttachmentsLine(markObj.GetComponent<BoxCollider>().bounds.min, markObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }

                    }
                }
            }



        }
        catch (System.Exception)
        {
        }


    }

    /// <summary>
    /// 2D group-building tap: only acts when UICamera's last hit was Furniture. The topmost product
    /// at the finger is toggled in or out of the group.
    /// </summary>
    public void onTapAddProductToGroup(Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin begin");
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Furniture"))
        {
            GameObject fobj = ShareMethods.OverlapProductSuperstratum(fingerPos);
            if (fobj != null)
            {
                RoomProductDto cDto = ShareMethods.GetProductDataByGUID(fobj.name);
                if (cDto != null)
                {
                    this.addTapProductToGroup(fobj, cDto);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D onTapChooseBegin end");
    }

    /// <summary>
    /// 3D group-building tap. It ignores layer 15 and non-Furniture hits, maps the hit mesh to its
    /// product root, and toggles the matching 2D object. The root must have both a parent and a
    /// grandparent even when it is hit directly.
    /// </summary>
    public void onTapAddProductToGroup3D(Vector2 fingerPos)
    {
        GameObject hitGameObj = null;
        Vector3 hitPoint = Vector3.zero;
        OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitGameObj, out hitPoint, false);
        if (hitGameObj != null && hitGameObj.layer != 15 && hitGameObj.CompareTag("Furniture"))
        {
            if (hitGameObj.transform.parent != null && hitGameObj.transform.parent.parent != null)
            {
                // a product placeholder's own box (DrawRoomScript.CreateProduct3D) is hit as its object
                GameObject hit3DUpperGObj = hitGameObj.name.EndsWith("_3D") ? hitGameObj : hitGameObj.transform.parent.parent.gameObject;
                RoomProductDto cDto = ShareMethods.GetProductDataByGUID(hit3DUpperGObj.name);
                // The 2D object shares the 3D root's name, which is the product GUID.
                GameObject hitTapGameObj = ShareMethods.GetProductGObj(hit3DUpperGObj.name);
                if (cDto != null && hitTapGameObj != null)
                {
                    addTapProductToGroup(hitTapGameObj, cDto, hit3DUpperGObj);
                }
            }
        }
    }

    /// <summary>
    /// Toggles a product in the shared group selection. When the object is not yet in the list it
    /// is added. The first product fixes currentGroupInRoomGUID, and products from another room are
    /// refused with a toast. A product already in a group brings in every product of its top-level
    /// group, including the 3D objects, which get highlighted. When the object is in the list, it,
    /// its 3D twin and its top-group siblings are removed; once the list is empty, the room lock
    /// and the 3D list are reset.
    /// </summary>
    private void addTapProductToGroup(GameObject tapObj, RoomProductDto cDto, GameObject _3DGobj = null)
    {
        if (!ShareMethods.shareMethods.currentGroupObjs.Contains(tapObj))
        {
            if (!ShareMethods.is3D)
            {
                // Turning the object off and on again runs its components' OnDisable and OnEnable
                // callbacks in the 2D view.
                tapObj.SetActive(false);
                tapObj.SetActive(true);
            }

            if (cDto != null )
            {
                bool sameRoom = true;
                if (string.IsNullOrEmpty(ShareMethods.shareMethods.currentGroupInRoomGUID))
                {
                    ShareMethods.shareMethods.currentGroupInRoomGUID = cDto.RoomDtoGuid;
                }
                else
                {
                    if (ShareMethods.shareMethods.currentGroupInRoomGUID != cDto.RoomDtoGuid)
                    {
                        sameRoom = false;
                    }

                }

                if (sameRoom)
                {
                    HouseGroupProduct houseGroupProduct;
                    HouseGroupProduct toplHouseGroupProduct;
                    GroupController.Instance.GetProductInGroupAndLevel1Group(tapObj.name, out houseGroupProduct, out toplHouseGroupProduct);
                    // The branch is chosen by the innermost group, but the products enumerated
                    // come from the top-level group, so tapping any member adds the entire outer
                    // group.
                    if (houseGroupProduct != null)
                    {
                        List<string> AllNodeClass = GroupController.Instance.GetGroupAllSubProduct(toplHouseGroupProduct);
                        for (int i = 0; i < AllNodeClass.Count; i++)
                        {
                            GameObject AllNodeClassObj = ShareMethods.GetProductGObj(AllNodeClass[i]);
                            RoomProductDto aCDto = ShareMethods.GetProductDataByGUID(AllNodeClass[i]);
                            if (aCDto != null && AllNodeClassObj != null)
                            {
                                // Contains checks keep the list free of duplicates when members
                                // are added again through another tap.
                                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(AllNodeClassObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(AllNodeClassObj);
                                }

                                GameObject all_3d_gameobj = ShareMethods.GetProduct3DGObj(AllNodeClassObj.name);

                                if (all_3d_gameobj != null)
                                {
                                    if (!ShareMethods.shareMethods.currentGroupObjs3D.Contains(all_3d_gameobj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs3D.Add(all_3d_gameobj);
                                        DrawWallSizeInfo.current.HighlightGroupSwitch(true, all_3d_gameobj);
                                    }

                                }


                            }
                        }
                    }
                    else
                    {
                        if (_3DGobj != null)
                        {
                            if (!ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DGobj))
                            {
                                ShareMethods.shareMethods.currentGroupObjs3D.Add(_3DGobj);
                                DrawWallSizeInfo.current.HighlightGroupSwitch(true, _3DGobj);
                            }
                        }
                        // No Contains check is needed here, because the outer test already found
                        // tapObj absent.
                        ShareMethods.shareMethods.currentGroupObjs.Add(tapObj);
                        RoomProductDto group_rDto = ShareMethods.GetProductDataByGUID(tapObj.name);
                    }
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择同一个房间中的家具或饰品", 0);
                }

            }

        }
        else
        {
            // Removal path: the tapped object leaves both lists even if its 3D twin has to be
            // looked up by name.
            ShareMethods.shareMethods.currentGroupObjs.Remove(tapObj);

            if (_3DGobj == null)
            {
                _3DGobj = ShareMethods.GetProduct3DGObj(tapObj.name);
            }

            if (_3DGobj != null)
            {
                if (ShareMethods.shareMethods.currentGroupObjs3D.Contains(_3DGobj))
                {
                    DrawWallSizeInfo.current.HighlightGroupSwitch(false, _3DGobj);
                    ShareMethods.shareMethods.currentGroupObjs3D.Remove(_3DGobj);
                }
            }


            HouseGroupProduct houseGroupProduct;
            HouseGroupProduct toplHouseGroupProduct;
            GroupController.Instance.GetProductInGroupAndLevel1Group(tapObj.name, out houseGroupProduct, out toplHouseGroupProduct);
            if (toplHouseGroupProduct != null)
            {
                List<string> AllNodeClass = GroupController.Instance.GetGroupAllSubProduct(toplHouseGroupProduct);
                for (int i = 0; i < AllNodeClass.Count; i++)
                {
                    // Siblings are removed from the 2D list only when present, and each one's 3D
                    // twin is un-highlighted before removal.
                    if (AllNodeClass[i] != tapObj.name)
                    {
                        GameObject AllNodeClassObj = ShareMethods.GetProductGObj(AllNodeClass[i]);
                        if (AllNodeClassObj != null && ShareMethods.shareMethods.currentGroupObjs.Contains(AllNodeClassObj))
                        {
                            ShareMethods.shareMethods.currentGroupObjs.Remove(AllNodeClassObj);

                            GameObject all_3d_gameobj = ShareMethods.GetProduct3DGObj(AllNodeClassObj.name);

                            if (all_3d_gameobj != null)
                            {
                                if (ShareMethods.shareMethods.currentGroupObjs3D.Contains(all_3d_gameobj))
                                {
                                    DrawWallSizeInfo.current.HighlightGroupSwitch(false, all_3d_gameobj);
                                    ShareMethods.shareMethods.currentGroupObjs3D.Remove(all_3d_gameobj);
                                }

                            }

                        }
                    }

                }

            }
            else
            {
                RoomProductDto group_rDto = ShareMethods.GetProductDataByGUID(tapObj.name);
            }

            // An empty selection frees the room restriction, so the next tap may start a group in
            // any room.
            if (ShareMethods.shareMethods.currentGroupObjs.Count == 0)
            {
                ShareMethods.shareMethods.currentGroupInRoomGUID = "";
                ShareMethods.shareMethods.currentGroupObjs3D.Clear();
            }
        }
    }

    public void setGroupObjsColor(GameObject cObj, Color cColor)
    {
    }

    private void drawLine_2DArrowBox()
    {
    }

    /// <summary>
    /// Draws a rectangular frame as four quads between an inner and an outer outline. Indices 0 to
    /// 3 are the inner corners and 4 to 7 the outer ones, all converted from houseAnchor local
    /// space to world at local z -8. Each quad joins inner edge i→i+1 with the matching outer edge;
    /// for example the first is inner0, inner1, outer1, outer0. Fewer than four points per list
    /// throws, which OnPostRender's catch absorbs.
    /// </summary>
    private void drawLine_2DFruniture(List<Vector2> innerV2s, List<Vector2> outV2s)
    {
        List<Vector3> tempV3s = new List<Vector3>();

        for (int i = 0; i < innerV2s.Count; i++)
        {
            Vector3 inneru = GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(innerV2s[i].x, innerV2s[i].y, -8f));

            tempV3s.Add(inneru);
        }
        for (int i = 0; i < outV2s.Count; i++)
        {
            Vector3 outu = GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(outV2s[i].x, outV2s[i].y, -8f));

            tempV3s.Add(outu);
        }
        GL.PushMatrix();
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.Vertex(tempV3s[0]);
        GL.Vertex(tempV3s[1]);
        GL.Vertex(tempV3s[5]);
        GL.Vertex(tempV3s[4]);

        GL.Vertex(tempV3s[1]);
        GL.Vertex(tempV3s[2]);
        GL.Vertex(tempV3s[6]);
        GL.Vertex(tempV3s[5]);

        GL.Vertex(tempV3s[2]);
        GL.Vertex(tempV3s[3]);
        GL.Vertex(tempV3s[7]);
        GL.Vertex(tempV3s[6]);

        GL.Vertex(tempV3s[3]);
        GL.Vertex(tempV3s[0]);
        GL.Vertex(tempV3s[4]);
        GL.Vertex(tempV3s[7]);

        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the 12 edges of the box with corners a and b as thick quads. The 24 points form pairs:
    /// the four edges at a.y, the four at b.y, then the four joining them. Every quad is flattened
    /// to a.z.
    /// </summary>
    private void drawLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        List<Vector3> tempV3s = new List<Vector3>();
        tempV3s.Add(new Vector3(a.x, a.y, a.z));
        tempV3s.Add(new Vector3(a.x, a.y, b.z));
        tempV3s.Add(new Vector3(a.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, a.y, a.z));
        tempV3s.Add(new Vector3(b.x, a.y, a.z));
        tempV3s.Add(new Vector3(a.x, a.y, a.z));

        tempV3s.Add(new Vector3(a.x, b.y, a.z));
        tempV3s.Add(new Vector3(a.x, b.y, b.z));
        tempV3s.Add(new Vector3(a.x, b.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, a.z));
        tempV3s.Add(new Vector3(b.x, b.y, a.z));
        tempV3s.Add(new Vector3(a.x, b.y, a.z));

        tempV3s.Add(new Vector3(a.x, a.y, a.z));
        tempV3s.Add(new Vector3(a.x, b.y, a.z));
        tempV3s.Add(new Vector3(a.x, a.y, b.z));
        tempV3s.Add(new Vector3(a.x, b.y, b.z));

        tempV3s.Add(new Vector3(b.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, b.z));

        tempV3s.Add(new Vector3(b.x, a.y, a.z));
        tempV3s.Add(new Vector3(b.x, b.y, a.z));

        int outCount = tempV3s.Count;

        // Half-width in world units. On a 1920-pixel-wide screen it is 1/1920 × 20 × 0.5 ≈ 0.0052,
        // so the quads get thinner as the screen gets wider.
        float diff = 1.0f / Screen.width * lineWidth * 0.5f;
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);
        for (int i = 0; i < outCount / 2; i++)
        {
            // Swapping x and y of the edge direction gives the sideways offset: an edge from (0,0)
            // to (10,0) gives c = (0, diff), so the quad spreads vertically around a horizontal
            // edge.
            Vector3 c = (new Vector3(tempV3s[i * 2].y, tempV3s[i * 2].x, tempV3s[i * 2].z) - new Vector3(tempV3s[i * 2 + 1].y, tempV3s[i * 2 + 1].x, tempV3s[i * 2 + 1].z)).normalized * diff;
            Vector3 a1 = new Vector3(tempV3s[i * 2].x, tempV3s[i * 2].y, a.z);
            Vector3 b1 = new Vector3(tempV3s[i * 2 + 1].x, tempV3s[i * 2 + 1].y, a.z);

            GL.Vertex(a1 - c);
            GL.Vertex(a1 + c);
            GL.Vertex(b1 + c);
            GL.Vertex(b1 - c);


        }
        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// Same quad technique as drawLine for six points. The points are joined as P1-P2, P2-P3,
    /// P3-P6, P6-P5, P5-P4, P4-P1 to close the outline of the L-shaped bay window, all at P1's z.
    /// </summary>
    private void drawLwinLine(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 P4, Vector3 P5, Vector3 P6)
    {
        GL.PushMatrix();
        List<Vector3> tempV3s = new List<Vector3>();
        tempV3s.Add(new Vector3(P1.x, P1.y, P1.z));
        tempV3s.Add(new Vector3(P2.x, P2.y, P2.z));

        tempV3s.Add(new Vector3(P2.x, P2.y, P2.z));
        tempV3s.Add(new Vector3(P3.x, P3.y, P3.z));

        tempV3s.Add(new Vector3(P3.x, P3.y, P3.z));
        tempV3s.Add(new Vector3(P6.x, P6.y, P6.z));

        tempV3s.Add(new Vector3(P6.x, P6.y, P6.z));
        tempV3s.Add(new Vector3(P5.x, P5.y, P5.z));

        tempV3s.Add(new Vector3(P5.x, P5.y, P5.z));
        tempV3s.Add(new Vector3(P4.x, P4.y, P4.z));

        tempV3s.Add(new Vector3(P4.x, P4.y, P4.z));
        tempV3s.Add(new Vector3(P1.x, P1.y, P1.z));

        int outCount = tempV3s.Count;

        float diff = 1.0f / Screen.width * lineWidth * 0.5f;
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);
        for (int i = 0; i < outCount / 2; i++)
        {
            Vector3 c = (new Vector3(tempV3s[i * 2].y, tempV3s[i * 2].x, tempV3s[i * 2].z) - new Vector3(tempV3s[i * 2 + 1].y, tempV3s[i * 2 + 1].x, tempV3s[i * 2 + 1].z)).normalized * diff;
            Vector3 a1 = new Vector3(tempV3s[i * 2].x, tempV3s[i * 2].y, P1.z);
            Vector3 b1 = new Vector3(tempV3s[i * 2 + 1].x, tempV3s[i * 2 + 1].y, P1.z);

            GL.Vertex(a1 - c);
            GL.Vertex(a1 + c);
            GL.Vertex(b1 + c);
            GL.Vertex(b1 - c);

        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Identical geometry to drawLine but with matHuang, used for wall columns and flues.
    /// </summary>
    public void drawAttachmentsLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        List<Vector3> tempV3s = new List<Vector3>();
        tempV3s.Add(new Vector3(a.x, a.y, a.z));
        tempV3s.Add(new Vector3(a.x, a.y, b.z));
        tempV3s.Add(new Vector3(a.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, a.y, a.z));
        tempV3s.Add(new Vector3(b.x, a.y, a.z));
        tempV3s.Add(new Vector3(a.x, a.y, a.z));

        tempV3s.Add(new Vector3(a.x, b.y, a.z));
        tempV3s.Add(new Vector3(a.x, b.y, b.z));
        tempV3s.Add(new Vector3(a.x, b.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, a.z));
        tempV3s.Add(new Vector3(b.x, b.y, a.z));
        tempV3s.Add(new Vector3(a.x, b.y, a.z));

        tempV3s.Add(new Vector3(a.x, a.y, a.z));
        tempV3s.Add(new Vector3(a.x, b.y, a.z));
        tempV3s.Add(new Vector3(a.x, a.y, b.z));
        tempV3s.Add(new Vector3(a.x, b.y, b.z));

        tempV3s.Add(new Vector3(b.x, a.y, b.z));
        tempV3s.Add(new Vector3(b.x, b.y, b.z));

        tempV3s.Add(new Vector3(b.x, a.y, a.z));
        tempV3s.Add(new Vector3(b.x, b.y, a.z));

        int outCount = tempV3s.Count;

        float diff = 1.0f / Screen.width * lineWidth * 0.5f;
        matHuang.SetPass(0);
        GL.Begin(GL.QUADS);
        for (int i = 0; i < outCount / 2; i++)
        {
            Vector3 c = (new Vector3(tempV3s[i * 2].y, tempV3s[i * 2].x, tempV3s[i * 2].z) - new Vector3(tempV3s[i * 2 + 1].y, tempV3s[i * 2 + 1].x, tempV3s[i * 2 + 1].z)).normalized * diff;
            Vector3 a1 = new Vector3(tempV3s[i * 2].x, tempV3s[i * 2].y, a.z);
            Vector3 b1 = new Vector3(tempV3s[i * 2 + 1].x, tempV3s[i * 2 + 1].y, a.z);

            GL.Vertex(a1 - c);
            GL.Vertex(a1 + c);
            GL.Vertex(b1 + c);
            GL.Vertex(b1 - c);

        }
        GL.End();
        GL.PopMatrix();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Re-enables the BoxCollider of each remembered tapped object, empties the list and resets the
    /// tap counter.
    /// </summary>
    public void clearAllTapGObj()
    {
        if (allTapGObjs != null && allTapGObjs.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearAllTapGObj allTapGObjs != null && allTapGObjs.Count > 0");
            foreach (GameObject item in allTapGObjs)
            {
                if (item != null && item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = true;
                }
            }
            allTapGObjs.Clear();
        }
        curTapNum = 0;
    }

    /// <summary>
    /// Makes obj the selection and syncs the helpers that depend on it: the Arrow2D handle,
    /// CHouse3D_Drag.tmpTransform's rotation, the bounds list in DrawWallSizeInfo, showWallSize,
    /// and parentWall from a raycast at the finger. refreshWallSize calls it on every drag update,
    /// so these side effects repeat each time. A null obj changes nothing.
    /// </summary>
    public void setCurDrawLine2DObj(GameObject obj, Vector2 fingerPos, bool changeArrow2D = true)
    {
        if (obj == null)
        {
            return;
        }

        // Built before the selection changes; used only for the Floor search at the end.
        Ray ray = ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera2D);

        currentDrawLine2DProductObj = obj;

        if (currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            if (changeArrow2D)
            {
                HouseGroupProduct houseGroupProduct;
                HouseGroupProduct toplHouseGroupProduct;
                GroupController.Instance.GetProductInGroupAndLevel1Group(currentDrawLine2DProductObj.name, out houseGroupProduct, out toplHouseGroupProduct);
                // Ungrouped furniture gets its own arrow only while something is tapped and the
                // replace view is closed. Grouped furniture, or the case where nothing is tapped,
                // reaches the else branch, which opens the arrow with the group, possibly null,
                // regardless of the replace view.
                if (toplHouseGroupProduct == null && (DrawRoomScript.drawRoomScript.ontapGObj != null))
                {
                    if (!CSencesController.Instance.IsOpenRelplacView)
                    {
                        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(true, currentDrawLine2DProductObj);
                    }
                }
                else
                {
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(true, currentDrawLine2DProductObj, toplHouseGroupProduct);
                }
            }

        }
        else
        {
            DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
        }

        // refreshWallSize later reads this transform to aim its ray along the object's rotation.
        CHouse3D_Drag.tmpTransform.transform.rotation = currentDrawLine2DProductObj.transform.rotation;

        DrawWallSizeInfo.furnitureBounds.Clear();
        if (currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
        {
            // Stored as world-space min and max; OnDragMoveUpDate rebuilds the entry each frame
            // while showObjectBounds is true.
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
        }
        DrawWallSizeInfo.showObjectBounds = true;

        // With the replace view open, distance lines are not switched on here, though a value
        // already true stays true.
        if (!CSencesController.Instance.IsOpenRelplacView)
        {
            showWallSize = true;
        }




        RaycastHit[] cols;
        cols = Physics.RaycastAll(ray);

        
        // parentWall becomes the first Floor collider in the result array, which
        // Physics.RaycastAll does not sort by distance. When no Floor is hit, the previous
        // parentWall remains.
        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i].transform.CompareTag("Floor"))
            {
                parentWall = cols[i].transform.gameObject;                
                break;
            }
        }
        // Re-activating the object runs its OnDisable/OnEnable callbacks after the selection
        // change.
        obj.SetActive(false);
        obj.SetActive(true);
    }

    /// <summary>
    /// Entry point for a drag start. A second finger (index 1) landing on the arrow handle only
    /// switches the sizes on. Otherwise the method applies, in order, the choose-product
    /// bookkeeping, the early exits (pointer over UI, 2D/3D lock, group-add mode) and a dispatch on
    /// the tag of UICamera's last hit. No hit clears the selection.
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, bool setchoosePro = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin");

        if (fingerIndex == 1)
        {
            bool isTwoFingerToRotationArrow = false;//是否2根手指移动，旋转方向箭头
            // Physics ray from the finger in the 2D camera, limited to 1000 units, used only to
            // find arrow parts.
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera2D), 1000);
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fingerIndex == 1 aa");
            try
            {
                for (int i = 0; i < hits.Length; i++)
                {

                    // The first arrow part in the hit array decides. Any 2DArrow hit marks the
                    // gesture as an arrow gesture. Only the part named Rotation also records the
                    // start direction and angle, hides the move arrows and shows the rotation
                    // circle at Arrow2D's position and scale.
                    if (hits[i].collider.CompareTag("2DArrow"))
                    {
                        isTwoFingerToRotationArrow = true;
                        if (hits[i].collider.name == "Rotation")
                        {
                            HouseGroupProduct houseGroupProduct;
                            HouseGroupProduct toplHouseGroupProduct;
                            // With no current selection this throws; the empty catch below absorbs
                            // it, and since the flag is already true the method still returns
                            // after switching sizes on.
                            GroupController.Instance.GetProductInGroupAndLevel1Group(current.currentDrawLine2DProductObj.name, out houseGroupProduct, out toplHouseGroupProduct);
                            if (toplHouseGroupProduct != null)
                            {

                                GameObject topGroupGObj = GroupController.Instance.getGroupNodeObjIn2D(toplHouseGroupProduct.GUID);
                                if (topGroupGObj != null)
                                {
                                    // Screen-space vector from the group node's screen point to
                                    // the pointer, used as the reference for later rotation.
                                    this.originalDirect = (Input.mousePosition - GlobalObject.camera2D.WorldToScreenPoint(topGroupGObj.transform.position)).normalized;
                                    this.orginAngle = topGroupGObj.transform.localEulerAngles;
                                }
                            }
                            else
                            {
                                if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
                                {
                                    this.originalDirect = (Input.mousePosition - GlobalObject.camera2D.WorldToScreenPoint(DrawRoomScript.drawRoomScript.currentChooseProduct.transform.position)).normalized;
                                    this.orginAngle = DrawRoomScript.drawRoomScript.currentChooseProduct.transform.localEulerAngles;
                                }

                            }

                            DrawRoomScript.drawRoomScript.Arrow2D_RightArrow.gameObject.SetActive(false);
                            DrawRoomScript.drawRoomScript.Arrow2D_UpArrow.gameObject.SetActive(false);
                            DrawRoomScript.drawRoomScript.RotationCircle.transform.position = DrawRoomScript.drawRoomScript.Arrow2D.transform.position;
                            DrawRoomScript.drawRoomScript.RotationCircle.transform.localScale = DrawRoomScript.drawRoomScript.Arrow2D.transform.localScale;
                            DrawRoomScript.drawRoomScript.RotationCircle.gameObject.SetActive(true);

                            if (hits[i].collider.GetComponent<DragRotationArrowAnmiEvent>() != null)
                            {
                                hits[i].collider.GetComponent<DragRotationArrowAnmiEvent>().OnBeginDrag();
                            }

                            break;
                        }
                        break;
                    }
                    else if (hits[i].collider.CompareTag("2DArrowCenterBox"))
                    {
                        isTwoFingerToRotationArrow = true;
                        break;
                    }

                }
            }
            catch
            {
            }

            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fingerIndex == 1 bb");
            // Arrow gestures skip the normal dispatch entirely.
            if (isTwoFingerToRotationArrow)
            {
                showWallSize = true;
                return;
            }


        }

        if (setchoosePro)
        {
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D setchoosePro 11");
            // Comparing as UnityEngine.Object uses Unity's equality, so the stored product is kept
            // only when both fields refer to the same live object.
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null && current.currentDrawLine2DProductObj != null && (UnityEngine.Object)DrawRoomScript.drawRoomScript.currentChooseProduct == (UnityEngine.Object)current.currentDrawLine2DProductObj)
            {
                DrawRoomScript.drawRoomScript.dragendChooseProduct = DrawRoomScript.drawRoomScript.currentChooseProduct;
            }
            else
            {
                DrawRoomScript.drawRoomScript.dragendChooseProduct = null;
            }
        }

        // A pointer over an EventSystem UI element blocks the plan-view handling.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D aa");
        curDragDoor = null;
        curDragWin = null;
        curDragHole = null;

        Ray ray = ShareMethods.DiliScreenPointToRay(fingerPos, GlobalObject.camera2D);
        // Dispatch uses UICamera's last hit, not a new raycast; the ray above is forwarded only to
        // the furniture handler.
        RaycastHit hit = UICamera.lastHit;

        if (hit.collider != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D bb");
            if (hit.collider == null || hit.collider.name == "GroupBtn")
            {
                return;
            }

            if (hit.collider.CompareTag("Door") || hit.collider.CompareTag("Window") || hit.collider.CompareTag("Hole"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D door" );
                // In measuring mode an opening that sits under a Wall-tagged parent selects that
                // wall and measures from it instead of starting an opening drag.
                if (ShareMethods.shareMethods.isMeasuringDistance && hit.transform.parent != null && hit.transform.parent.CompareTag("Wall"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D door 11");
                    WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
                    DrawRoomScript.drawRoomScript.ontapGObj = hit.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.currentChooseWall = hit.transform.parent.gameObject;

                    WallCenterLineDrawScript.current.setWallChooseStatus(hit.transform.parent.gameObject, false);
                    WallCenterLineDrawScript.current.OnTapWall();
                    measuringDistance();
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D door 22");
                    OnDragMoveBegin_doorWin(fingerIndex, fingerPos, fingerGestureType, hit);
                }


            }
            else if ((hit.collider.CompareTag("2DDefaultDoorTag") || hit.collider.CompareTag("2DDefaultWinTag") || hit.collider.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D 2DDefaultDoorTag");
                if (ShareMethods.shareMethods.isMeasuringDistance && hit.transform.parent != null && hit.transform.parent.CompareTag("Wall"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D 2DDefaultDoorTag 11");
                    WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
                    DrawRoomScript.drawRoomScript.ontapGObj = hit.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.currentChooseWall = hit.transform.parent.gameObject;

                    WallCenterLineDrawScript.current.setWallChooseStatus(hit.transform.parent.gameObject, false);
                    WallCenterLineDrawScript.current.OnTapWall();
                    measuringDistance();
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D 2DDefaultDoorTag 22");
                    OnDragMoveBegin_doorWin(fingerIndex, fingerPos, fingerGestureType, hit);
                }
            }
            else if (hit.collider.CompareTag("Furniture")|| hit.collider.CompareTag("Wall") || (hit.collider.transform.parent != null && hit.collider.transform.parent.parent != null && hit.collider.transform.parent.parent.name.Equals("MargineLine")))
            {
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D Furniture");
                OnDragMoveBegin_Furniture(fingerIndex, fingerPos, fingerGestureType, hit, ray);
            }
            else if (hit.collider.CompareTag("MyLightTag"))
            {

                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin MyLightTag");
                // Lights are selected directly, with bounds and sizes shown and no Arrow2D.
                currentDrawLine2DProductObj = hit.collider.gameObject;
                DrawWallSizeInfo.furnitureBounds.Clear();
                if (currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                {
                    DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
                }
                DrawWallSizeInfo.showObjectBounds = true;
                showWallSize = true;
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin other");

                // Any other collider clears the selection and arrow. Unlike
                // clearCurDrawLine2DProduct, it leaves showWallSize untouched.
                if (hit.transform.name != "GroupBtn")
                {

                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }

                    if (GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }

                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin hit null");

            clearCurDrawLine2DProduct();
        }

        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin end");
    }

    private void OnDragMoveBegin_doorWin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, RaycastHit hit)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Door");

        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == hit.collider.name && currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
        }
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);

        FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();

        if (fi != null && !fi.CheckMyProDeleteStatus())
        {

            currentDrawLine2DProductObj = hit.collider.gameObject;

            if (fi.myType == 1)
            {
                curDragDoor = ShareMethods.searchDoorFromData(currentDrawLine2DProductObj.name);
            }
            else if (fi.myType == 2)
            {
                curDragWin = ShareMethods.searchWindowFromData(currentDrawLine2DProductObj.name);
            }
            else if (fi.myType == 3)
            {
                curDragHole = ShareMethods.searchHoleFromData(currentDrawLine2DProductObj.name);
            }

            // Clears the previously chosen wall so that only the opening stays selected.
            if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                DrawRoomScript.drawRoomScript.clearCurChooseWall();
            }

            parentWall = fi.parentWall;

            DrawWallSizeInfo.furnitureBounds.Clear();
            // Requires a BoxCollider on the opening; without one this throws out of the drag
            // begin.
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
            DrawWallSizeInfo.showObjectBounds = true;

            showWallSize = true;

            for (int i = 0; i < 2; i++)
            {
                FurnitureMarginLine.Instance.Hide(i, false, false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fi.CheckMyProDeleteStatus ()");
        }
    }

    /// <summary>
    /// Starts dragging furniture or a wall. The topmost product under the finger is preferred over
    /// the raw hit, but product data is read from the hit's FurnitureInfo3D. Live products and
    /// walls continue; anything else clears the selection. A finger-down gesture selects nothing
    /// here.
    /// </summary>
    private void OnDragMoveBegin_Furniture(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType, RaycastHit hit, Ray ray)
    {

        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Furniture");

        if (hit.collider.CompareTag("Furniture"))
        {
            // Only a Furniture hit switches distance lines on; wall and margin-line hits keep the
            // current value.
            showWallSize = true;
        }

        GameObject fobj = ShareMethods.OverlapProductSuperstratum(fingerPos);
        if (fobj == null)
        {
            fobj = hit.collider.gameObject;
        }

        FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();
        RoomProductDto pdto = null;

        if (fi != null)
        {
            pdto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
        }

        if ((pdto != null && pdto.DeleteStatus == 0) || fobj.CompareTag("Wall"))
        {
            if (fingerGestureType != My2DFingerGestureType.My2DFingerDown)
            {
                if (fobj.CompareTag("Furniture") || fobj.CompareTag("Wall"))
                {
                    // Walls are not made the selection; in measuring mode they still become
                    // ontapGObj and are measured.
                    if (fobj.CompareTag("Furniture"))
                    {
                        setCurDrawLine2DObj(fobj, fingerPos);
                    }

                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        DrawRoomScript.drawRoomScript.ontapGObj = fobj;
                        measuringDistance();
                    }

                }
                else if (fobj.CompareTag("Floor"))
                {
                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }

                    if (GlobalObject.groupDeleteBtn != null && GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }

                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);

                    if (allTapGObjs.Count > 0)
                    {
                        clearAllTapGObj();
                    }
                    RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(fobj.name);
                    DrawRoomScript.drawRoomScript.TapSelectRoom(curRoomDto);

                    return;
                }
            }


        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin DeleteStatus 1");
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
            {
                setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
            }

            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }

            lastDrawLine2DProductObj = null;
            currentDrawLine2DProductObj = null;
            DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
        }
    }

    /// <summary>
    /// Full deselection: resets the old furniture, hides the group delete button and the arrow,
    /// forgets both remembered objects and switches distance lines off.
    /// </summary>
    public void clearCurDrawLine2DProduct()
    {
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
        }

        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }

        lastDrawLine2DProductObj = null;
        currentDrawLine2DProductObj = null;
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);

        showWallSize = false;
    }

    /// <summary>
    /// Called on each drag update. Refreshes the stored bounds while bounds are shown, then
    /// rebuilds the distance lines: the wall-end version for openings, the obstacle version for
    /// everything else.
    /// </summary>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta, bool changeArrow2D = true)
    {
        if (DrawWallSizeInfo.showObjectBounds)
        {
            DrawWallSizeInfo.furnitureBounds.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
            {
                DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
            }
        }

        
        if (showWallSize && currentDrawLine2DProductObj != null)
        {
            if (currentDrawLine2DProductObj.CompareTag("Door") || currentDrawLine2DProductObj.CompareTag("Window") || currentDrawLine2DProductObj.CompareTag("Hole"))
            {
                refreshDoorWallSize();
            }
            else
            {
                refreshWallSize(fingerPos, changeArrow2D);
            }
        }
    }
    /// <summary>
    /// 这个是门窗框ui计算方式
    /// </summary>
    public void refreshDoorWallSize()
    {
        // For a door, window or hole on a wall, builds two lines from the opening's edges to the
        // wall's two end points. The opening's length is the first field of its realSize divided
        // by 10; "900_..." gives 90. The parent's name is used as the wall GUID. Any missing wall,
        // endpoint or record returns with wallSizeLines empty. Exceptions are logged under the
        // refreshWallSize text.
        try
        {
            wallSizeLines.Clear();

            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null && currentDrawLine2DProductObj.transform.parent != null)
            {
                FurnitureInfo3D myFurInfo = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();

                RoomWallDto rDto = ShareMethods.GetWallDataByGUID(currentDrawLine2DProductObj.transform.parent.gameObject.name);

                if (rDto == null)
                {
                    return;
                }

                float targetLength = 0;

                if (myFurInfo.myType == 1 && ShareMethods.GetDoorDataByGUID(myFurInfo.myProGUID) != null)
                {
                    targetLength = float.Parse(ShareMethods.GetDoorDataByGUID(myFurInfo.myProGUID).realSize.Split('_')[0]) / 10f;
                }
                else if (myFurInfo.myType == 2 && ShareMethods.GetWindowDataByGUID(myFurInfo.myProGUID) != null)
                {
                    targetLength = float.Parse(ShareMethods.GetWindowDataByGUID(myFurInfo.myProGUID).realSize.Split('_')[0]) / 10f;
                }
                else if (myFurInfo.myType == 3 && ShareMethods.GetHoleDataByGUID(myFurInfo.myProGUID) != null)
                {
                    targetLength = float.Parse(ShareMethods.GetHoleDataByGUID(myFurInfo.myProGUID).realSize.Split('_')[0]) / 10f;
                }
                else
                {
                    return;
                }
                LineJoint up = null;
                LineJoint down = null;
                LineJoint left = null;
                LineJoint right = null;

                Vector3 objPosi = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y, currentDrawLine2DProductObj.transform.localPosition.z);
                // Opening centre in accurateDraw2DParent's local space. It is moved along the wall
                // below and then converted to world through houseAnchor.
                Vector2 objV2= (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(currentDrawLine2DProductObj.transform.position);
                currentDrawLine2DProductObj.transform.localPosition = objPosi;

                RoomPointDto rpDtoSt = null;
                RoomPointDto rpDtoEnd = null;

                ShareMethods.GetWallBeginAndEndPoint(rDto, out rpDtoSt, out rpDtoEnd);

                if (rpDtoSt == null || rpDtoEnd == null || rpDtoSt.DeleteStatus == 1 || rpDtoEnd.DeleteStatus == 1)
                {
                    return;
                }
                Vector2 st = new Vector2((float)rpDtoSt.x, (float)rpDtoSt.y);
                Vector2 end = new Vector2((float)rpDtoEnd.x, (float)rpDtoEnd.y);

                // Steps half the opening length from the centre toward each wall end. Example:
                // centre (100,0), start (0,0), length 90 gives the edge point (55,0). MoveTowards
                // stops at the end point, so an opening closer than half its length to the end
                // gives a zero-length line.
                Vector3 upObjPosi = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(objV2, st, targetLength / 2));
                Vector3 downObjPosi = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(objV2, end, targetLength / 2));

                Vector3 upObjV3 = GlobalObject.houseAnchor.transform.TransformPoint(st);
                Vector3 downObjV3 = GlobalObject.houseAnchor.transform.TransformPoint(end);

                up = new LineJoint(upObjPosi, upObjV3, true);
                down = new LineJoint(downObjPosi, downObjV3, true);

                
                // Openings have no side distances; these entries exist only to keep the four-slot
                // order and stay hidden.
                left = new LineJoint(Vector3.zero, Vector3.zero, false);
                right = new LineJoint(Vector3.zero, Vector3.zero, false);

                showWallSize = true;

                wallLineJoint.up.setValue(up);
                wallLineJoint.down.setValue(down);
                wallLineJoint.left.setValue(left);
                wallLineJoint.right.setValue(right);

                wallSizeLines.Add(wallLineJoint.up);
                wallSizeLines.Add(wallLineJoint.down);
                wallSizeLines.Add(wallLineJoint.left);
                wallSizeLines.Add(wallLineJoint.right);
            }

        }
        catch(System.Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = "+ex.Message);
        }
    }

    public void OnDragMoveEnd()
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform != null && UICamera.lastHit.collider.transform.parent != null && UICamera.lastHit.collider.transform.parent.parent != null && UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine"))
        {
            showWallSize = true;
            return;
        }

        showWallSize = false;
        wallSizeLines.Clear();
        DrawWallSizeInfo.showObjectBounds = false;
        DrawWallSizeInfo.furnitureBounds.Clear();
        ShareMethods.CancelOverlapProductSuperstratum();
    }

    /// <summary>
    /// For furniture, builds four lines from the object's edges up, down, left and right to the
    /// nearest wall or blocking product of its room. It reselects the object (with all
    /// setCurDrawLine2DObj side effects), casts a ray along the object's rotation, and requires a
    /// hit matching parentWall's name prefix. Only Celling or Floor surfaces compute lines; other
    /// surfaces store null values. Exceptions are logged and leave wallSizeLines empty.
    /// </summary>
    public void refreshWallSize(Vector2 fingerPos, bool changeArrow2D = true)
    {
        wallSizeLines.Clear();

        try
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 111");
            setCurDrawLine2DObj(currentDrawLine2DProductObj, fingerPos, changeArrow2D);

            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
            {
                FurnitureInfo3D myFurInfo = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();

                //不规范的3DTransform
                Transform xa = CHouse3D_Drag.tmpTransform.transform;
                // The shared helper carries only the rotation, so TransformDirection below turns
                // the world axes into the object's rotated axes.
                xa.rotation = currentDrawLine2DProductObj.transform.rotation;
                int rayCount = -1;
                // Ray base is the object's centre raised by half its world bounds depth.
                Vector3 newRayV32 = new Vector3(currentDrawLine2DProductObj.transform.position.x, currentDrawLine2DProductObj.transform.position.y, currentDrawLine2DProductObj.transform.position.z + currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.size.z / 2);
                // The ray starts 10 units along the rotated back direction and points the opposite
                // way, so it crosses the surface under the object.
                Ray ray = new Ray(newRayV32 + xa.TransformDirection(Vector3.back * 10), xa.TransformDirection(-Vector3.back * 10));

                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 222");
                GameObject topWallObj = null;
                RaycastHit[] cols = Physics.RaycastAll(ray);
              
                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 333");

                for (int i = 0; i < cols.Length; i++)
                {
                    // Name prefixes before the first underscore are compared, so "abc_1" matches
                    // "abc_floor".
                    if (parentWall != null && parentWall.name.Split('_')[0] == cols[i].collider.name.Split('_')[0])
                    {
                        topWallObj = cols[i].transform.gameObject;

                        wallPoint = cols[i].point;
                        rayCount = i;
                        break;
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 444");
                // Without a matching hit the list stays empty, and OnGUI shows no distance lines
                // for this update.
                if (rayCount > -1)
                {
                    RoomProductDto cDto = null;
                    if (myFurInfo != null && myFurInfo.GetMyProductDto() != null)
                    {
                        cDto = myFurInfo.GetMyProductDto();
                    }
                    HouseGroupProduct houseGroupProduct = null;
                    HouseGroupProduct toplHouseGroupProduct = null;

                    GameObject topGroupGObj = null;
                    // For grouped products the whole top-level group node is measured instead of
                    // the single product.
                    GameObject curChoosedG = currentDrawLine2DProductObj;
                    if (cDto != null)
                    {
                        GroupController.Instance.GetProductInGroupAndLevel1Group(cDto.gUID, out houseGroupProduct, out toplHouseGroupProduct);
                        if (toplHouseGroupProduct != null)
                        {
                           
                            topGroupGObj = GroupController.Instance.getGroupNodeObjIn2D(toplHouseGroupProduct.GUID);
                            curChoosedG = topGroupGObj;
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 555");

                    Transform curT = parentWall.transform;


                    LineJoint up = null;
                    LineJoint down = null;
                    LineJoint left = null;
                    LineJoint right = null;

                    if (curT.CompareTag("Celling") || curT.CompareTag("Floor"))
                    {
                        wallLineJoint.onWall = false;

                        Vector3 _curScaleV3 = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size;
                        // The surface's name is used as the room GUID that limits walls and
                        // obstacles.
                        RoomDto rDto = ShareMethods.GetRoomDtoDataByGUID(topWallObj.name);


                        if (topGroupGObj != null && toplHouseGroupProduct != null)
                        {
                            // The group's realSize must hold at least three underscore-separated
                            // numbers; otherwise Parse throws and the catch ends the refresh.
                            string[] sizeS = toplHouseGroupProduct.realSize.Split('_');
                            _curScaleV3 = new Vector3(float.Parse(sizeS[0]), float.Parse(sizeS[1]), float.Parse(sizeS[2]));
                        }
                        else
                        {

                            // The first guess uses the collider's world bounds mapped into
                            // houseAnchor space.
                            Vector3 pzgzMin = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min;
                            Vector3 pzgzMax = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max;

                            Vector3 minLenV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(pzgzMin);
                            Vector3 maxLenV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(pzgzMax);

                            float lengthV3 = Mathf.Abs(minLenV3.x - maxLenV3.x);
                            float widthV3 = Mathf.Abs(minLenV3.y - maxLenV3.y);

                            _curScaleV3 = new Vector3(lengthV3, widthV3, 1f);

                            // The product data replaces that guess. Its realSize is rotated by its
                            // angle around its coordinate, the four corners are boxed, and the box
                            // is divided by 10. Example: 2000×1000 at 90° boxes to 1000×2000 and
                            // gives 100×200.
                            if (myFurInfo != null && myFurInfo.GetMyProductDto() != null)
                            {
                                RoomProductDto info3DDto = myFurInfo.GetMyProductDto();
                                int xW = 0;
                                int yW = 0;
                                int.TryParse(info3DDto.realSize.Split('_')[0], out xW);
                                int.TryParse(info3DDto.realSize.Split('_')[1], out yW);

                                Vector2 cc = new Vector2(float.Parse(info3DDto.coordinate.Split('_')[0]), float.Parse(info3DDto.coordinate.Split('_')[1]));

                                List<Vector2> v2s = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(xW, yW, cc, (float)info3DDto.angle * (0.017453292f));

                                if (v2s.Count == 4)
                                {
                                    double xmin = v2s[0].x;
                                    double ymin = v2s[0].y;
                                    double xmax = v2s[0].x;
                                    double ymax = v2s[0].y;

                                    foreach (Vector2 v2 in v2s)
                                    {
                                        if (xmin > v2.x)
                                        {
                                            xmin = v2.x;
                                        }
                                        if (ymin > v2.y)
                                        {
                                            ymin = v2.y;
                                        }

                                        if (xmax < v2.x)
                                        {
                                            xmax = v2.x;
                                        }
                                        if (ymax < v2.y)
                                        {
                                            ymax = v2.y;
                                        }


                                    }

                                    lengthV3 = Mathf.Abs((float)((xmax - xmin) / 10));
                                    widthV3 = Mathf.Abs((float)((ymax - ymin) / 10));

                                    _curScaleV3 = new Vector3(lengthV3, widthV3, 1f);
                                }

                            }
                        }

                        // P1 to P4 are far endpoints 10000 units out in each direction, later
                        // clipped to the first wall or obstacle. The ±5 cross offsets keep the
                        // opposite lines of each pair slightly apart.
                        Vector3 proxntP1 = curChoosedG.transform.localPosition + new Vector3(-5, 10000, 0);
                        Vector3 proxntP2 = curChoosedG.transform.localPosition + new Vector3(5, -10000, 0);
                        Vector3 proxntP3 = curChoosedG.transform.localPosition + new Vector3(-10000, -5, 0);
                        Vector3 proxntP4 = curChoosedG.transform.localPosition + new Vector3(10000, 5, 0);

                        // P5 to P8 are the near ends on the object's edges. For example, centre
                        // (0,0) with size 100×200 gives P5 (-5,100) and P7 (-50,-5).
                        Vector3 proxntP5 = curChoosedG.transform.localPosition + new Vector3(-5, _curScaleV3.y / 2, 0);
                        Vector3 proxntP6 = curChoosedG.transform.localPosition + new Vector3(5, -_curScaleV3.y / 2, 0);
                        Vector3 proxntP7 = curChoosedG.transform.localPosition + new Vector3(-_curScaleV3.x / 2, -5, 0);
                        Vector3 proxntP8 = curChoosedG.transform.localPosition + new Vector3(_curScaleV3.x / 2, 5, 0);

                        bool haveS1 = false;
                        bool haveS2 = false;
                        bool haveS3 = false;
                        bool haveS4 = false;

                        Vector3 curPosiDrawV3 = new Vector3(curChoosedG.transform.localPosition.x, curChoosedG.transform.localPosition.y, 0);
                        List<string> haveGroupGUIDs = new List<string>();
                        // Products of the selection's own live group are excluded from the
                        // obstacles below.
                        if (toplHouseGroupProduct != null)
                        {
                            if (toplHouseGroupProduct.DeleteStatus == 0)
                            {
                                haveGroupGUIDs = GroupController.Instance.GetGroupAllSubProduct(toplHouseGroupProduct);
                            }
                        }
                        Dictionary<string, string> allProTypeDic = new Dictionary<string, string>();
                        Dictionary<string, Vector3> all2DProV3 = new Dictionary<string, Vector3>();
                        if (rDto != null)
                        {
                            List<string> topGroupDtoGUIDs = new List<string>();

                            // GUIDs of live groups, used to recognise group nodes among
                            // houseAnchor's children.
                            foreach (HouseGroupProduct curTDto in ShareMethods.currentProgramData.groupProductList)
                            {
                                if (curTDto != null && curTDto.DeleteStatus != 1)
                                {
                                    if (!topGroupDtoGUIDs.Contains(curTDto.GUID))
                                    {
                                        topGroupDtoGUIDs.Add(curTDto.GUID);
                                    }
                                }
                            }


                            // Maps names to furniture objects, both direct children of houseAnchor
                            // and active furniture inside group nodes. A duplicate name makes Add
                            // throw, and this update then ends with the catch's log line and no
                            // lines.
                            Dictionary<string, GameObject> tempDic = new Dictionary<string, GameObject>();
                            for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
                            {
                                GameObject curChildG = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
                                if (curChildG.CompareTag("Furniture"))
                                {
                                    tempDic.Add(curChildG.name, curChildG);
                                }
                                else
                                {
                                    if (topGroupDtoGUIDs.Contains(curChildG.name))
                                    {
                                        Transform[] curGroupTs = curChildG.GetComponentsInChildren<Transform>();
                                        foreach (Transform cTran in curGroupTs)
                                        {
                                            if (cTran.gameObject != null && cTran.gameObject.activeSelf && cTran.gameObject.CompareTag("Furniture"))
                                            {
                                                tempDic.Add(cTran.gameObject.name, cTran.gameObject);
                                            }
                                        }
                                    }

                                }
                            }


                            // Turns each live product of the room that has a collider into an
                            // obstacle, classified relative to the selection's centre. "up_down"
                            // means the centre's x lies inside its x range, "left_right" means its
                            // y lies inside the y range, and both at once means overlap, which is
                            // skipped. Products matching neither are ignored.
                            foreach (RoomProductDto cdDto in ShareMethods.currentProgramData.RoomProductDtoList)
                            {
                                if (cdDto != null && cdDto.DeleteStatus != 1)
                                {
                                    if (rDto.RoomProductDtoGUIDList.Contains(cdDto.gUID))
                                    {
                                        if (haveGroupGUIDs != null && haveGroupGUIDs.Count > 0 && haveGroupGUIDs.Contains(cdDto.gUID))
                                        {
                                            continue;
                                        }

                                        if (tempDic.ContainsKey(cdDto.gUID))
                                        {
                                            GameObject pzgz = tempDic[cdDto.gUID];

                                            if (pzgz == null || pzgz.GetComponent<BoxCollider>() == null)
                                            {
                                                continue;
                                            }


                                            BoxCollider box = pzgz.GetComponent<BoxCollider>();
                                            Vector3 minV3 = box.bounds.min;
                                            minV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(minV3);
                                            Vector3 maxV3 = box.bounds.max;
                                            maxV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(maxV3);

                                            Vector3 posiV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(pzgz.transform.position);

                                            bool tongyiXOrY = false;

                                            string aaStr = "up_down";

                                            if (curPosiDrawV3.x > minV3.x && curPosiDrawV3.x < maxV3.x)
                                            {
                                                if (curPosiDrawV3.y > minV3.y && curPosiDrawV3.y < maxV3.y)
                                                {
                                                    continue;
                                                }

                                                tongyiXOrY = true;
                                                aaStr = "up_down";
                                            }
                                            else if (curPosiDrawV3.y > minV3.y && curPosiDrawV3.y < maxV3.y)
                                            {
                                                if (curPosiDrawV3.x > minV3.x && curPosiDrawV3.x < maxV3.x)
                                                {
                                                    continue;
                                                }

                                                tongyiXOrY = true;
                                                aaStr = "left_right";
                                            }

                                            if (tongyiXOrY)
                                            {

                                                // Guards against a product GUID listed twice in
                                                // RoomProductDtoList.
                                                if (allProTypeDic.ContainsKey(cdDto.gUID))
                                                {
                                                    continue;
                                                }

                                                int xW = 0;
                                                int yW = 0;
                                                int.TryParse(cdDto.realSize.Split('_')[0], out xW);
                                                int.TryParse(cdDto.realSize.Split('_')[1], out yW);
                                                Vector3 curScaleV3 = Vector3.zero;

                                                // The coordinate and realSize fields are read as
                                                // "x_y" pairs; a field without an underscore throws
                                                // here and ends the refresh.
                                                Vector2 cc = new Vector2(float.Parse(cdDto.coordinate.Split('_')[0]), float.Parse(cdDto.coordinate.Split('_')[1]));
                                                List<Vector2> v2s = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(xW, yW, cc, (float)cdDto.angle * (0.017453292f));

                                                if (v2s.Count == 4)
                                                {
                                                    double xmin = v2s[0].x;
                                                    double ymin = v2s[0].y;
                                                    double xmax = v2s[0].x;
                                                    double ymax = v2s[0].y;

                                                    foreach (Vector2 v2 in v2s)
                                                    {
                                                        if (xmin > v2.x)
                                                        {
                                                            xmin = v2.x;
                                                        }
                                                        if (ymin > v2.y)
                                                        {
                                                            ymin = v2.y;
                                                        }

                                                        if (xmax < v2.x)
                                                        {
                                                            xmax = v2.x;
                                                        }
                                                        if (ymax < v2.y)
                                                        {
                                                            ymax = v2.y;
                                                        }


                                                    }

                                                    float lengthV3 = Mathf.Abs((float)((xmax - xmin) / 10));
                                                    float widthV3 = Mathf.Abs((float)((ymax - ymin) / 10));

                                                    // Data-based size divided by 10, like the
                                                    // selection's own size; the bounds stored below stay
                                                    // in houseAnchor units.
                                                    curScaleV3 = new Vector3(lengthV3, widthV3, 0);
                                                }


                                                // Four keys per obstacle share the GUID with
                                                // suffixes, so CalculateIntersectionPoint can read
                                                // them back by direction.
                                                allProTypeDic.Add(cdDto.gUID, aaStr);
                                                all2DProV3.Add(cdDto.gUID + "_minSize", minV3);
                                                all2DProV3.Add(cdDto.gUID + "_maxSize", maxV3);
                                                all2DProV3.Add(cdDto.gUID + "_proXntSize", curScaleV3);
                                                all2DProV3.Add(cdDto.gUID + "_v3", posiV3);
                                            }
                                        }
                                    }
                                }
                            }
                        }


                        // Each direction is clipped separately; the haveS flags report whether a
                        // wall was crossed.
                        proxntP1 = CalculateIntersectionPoint(rDto, curPosiDrawV3, proxntP1, "up", curChoosedG, allProTypeDic, all2DProV3, out haveS1);


                        proxntP2 = CalculateIntersectionPoint(rDto, curPosiDrawV3, proxntP2, "down", curChoosedG, allProTypeDic, all2DProV3, out haveS2);


                        proxntP3 = CalculateIntersectionPoint(rDto, curPosiDrawV3, proxntP3, "left", curChoosedG, allProTypeDic, all2DProV3, out haveS3);


                        proxntP4 = CalculateIntersectionPoint(rDto, curPosiDrawV3, proxntP4, "right", curChoosedG, allProTypeDic, all2DProV3, out haveS4);



                        // Every line runs from the object's edge to its clipped far end.
                        up = new LineJoint(proxntP5, proxntP1, true);
                        down = new LineJoint(proxntP6, proxntP2, true);
                        left = new LineJoint(proxntP7, proxntP3, true);
                        right = new LineJoint(proxntP8, proxntP4, true);

                    }

                    ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize 666");
                    // Values are copied into the shared holder rather than replacing it, so
                    // references to its members stay valid.
                    wallLineJoint.up.setValue(up);
                    wallLineJoint.down.setValue(down);
                    wallLineJoint.left.setValue(left);
                    wallLineJoint.right.setValue(right);

                    wallSizeLines.Add(wallLineJoint.up);
                    wallSizeLines.Add(wallLineJoint.down);
                    wallSizeLines.Add(wallLineJoint.left);
                    wallSizeLines.Add(wallLineJoint.right);
                }
            }
        }
        catch (System.Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + ex.Message);
        }
    }

    /// <summary>
    /// Clips the ray from proStartV3 toward proEndV3 in direction fangxiang to the nearest room
    /// wall, set back by the wall's thickness, and then to the nearest obstacle edge. If no wall is
    /// crossed the end stays at proStartV3. A missing or deleted room or object also returns
    /// proStartV3 at once. The out flag is true only when at least one wall was crossed.
    /// </summary>
    private Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, GameObject drawLineObj, Dictionary<string, string> allProTypeDic, Dictionary<string, Vector3> all2DProV3,out bool haveIntersection)
    {
        haveIntersection = false;
        if (_room == null || _room.DeleteStatus == 1 || drawLineObj == null || currentDrawLine2DProductObj == null)
        {
            return proStartV3;
        }

        // Assumes the selection's name is a product GUID; a null result throws in the obstacle
        // loop below.
        RoomProductDto curCdto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);


        Vector2 curV2 = new Vector2(proStartV3.x, proStartV3.y);

        List<RoomWallDto> _walls = new List<RoomWallDto>();

        List<Vector2> floorV2s = DrawHouseImage.current.getRoomFloorPointV2s(_room, false, false, false);

        foreach (RoomWallDto curWdto in ShareMethods.currentProgramData.WallList)
        {

            if (curWdto != null && curWdto.DeleteStatus != 1)
            {
                // Room walls come from the wall list, from the mesh side room GUIDs, or, for
                // ProviderVersion 1, from a room-less wall whose mesh vertex 0 or 1, divided by
                // exceptNum, lies within 0.01 of a floor point.
                if (_room.WallGUIDList.Contains(curWdto.gUID))
                {
                    _walls.Add(curWdto);
                }
                else if (curWdto.WallmeshARoomGuid == _room.gUID || curWdto.WallmeshBRoomGuid == _room.gUID)
                {
                    _walls.Add(curWdto);
                }
                else if (string.IsNullOrEmpty(curWdto.RoomDtoGuid))
                {
                    GameObject wallG = ShareMethods.GetWallGObj(curWdto);
                    if (ShareMethods.currentProgramData.ProviderVersion == 1 && wallG != null)
                    {
                        MeshFilter curMy = wallG.GetComponent<MeshFilter>();
                        Vector3 startV3 = curMy.mesh.vertices[1];
                        Vector3 endV3 = curMy.mesh.vertices[0];
                        foreach (Vector2 fV2 in floorV2s)
                        {
                            if (Vector2.Distance(new Vector2(startV3.x / ShareMethods.exceptNum, startV3.y / ShareMethods.exceptNum), fV2) < 0.01f || Vector2.Distance(new Vector2(endV3.x / ShareMethods.exceptNum, endV3.y / ShareMethods.exceptNum), fV2) < 0.01f)
                            {
                                _walls.Add(curWdto);
                                break;
                            }
                        }

                    }
                }
            }
        }

        foreach (RoomWallDto rwallDto in _walls)
        {
            if (rwallDto != null && rwallDto.DeleteStatus != 1)
            {
                RoomPointDto rpDtoSt = null;
                RoomPointDto rpDtoEnd = null;

                ShareMethods.GetWallBeginAndEndPoint(rwallDto, out rpDtoSt, out rpDtoEnd);
                if (rpDtoSt != null && rpDtoEnd != null && rpDtoSt.DeleteStatus != 1 && rpDtoEnd.DeleteStatus != 1)
                {
                    Vector2 PointA = new Vector2((float)rpDtoSt.x, (float)rpDtoSt.y);
                    Vector2 PointB = new Vector2((float)rpDtoEnd.x, (float)rpDtoEnd.y);
                    Vector2 jiaodian = Vector2.zero;



                    // rTemp equal to 1 is the only result treated as a crossing.
                    int rTemp = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(PointA, PointB, new Vector2(proStartV3.x, proStartV3.y), new Vector2(proEndV3.x, proEndV3.y), out jiaodian);

                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(PointA, PointB);
                    // Walls within 45° of horizontal serve only up and down; the rest serve only
                    // left and right. An angle of exactly 45 fails the first test and counts as
                    // vertical.
                    if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
                    {
                        if (fangxiang == "left")
                        {
                            continue;
                        }
                        else if (fangxiang == "right")
                        {
                            continue;
                        }
                    }
                    else if (fangxiang == "up" || fangxiang == "down")
                    {
                        continue;
                    }

                    float conH = (float)rwallDto.thickness;

                    if (rTemp == 1)
                    {
                        // Later crossings replace the end only when nearer to the object. Example
                        // for left: walls at x -300 and -100 with thickness 12 give -288 first,
                        // then -88.
                        if (haveIntersection)
                        {
                            if (fangxiang == "left")
                            {
                                if (jiaodian.x > curV2.x)
                                {
                                    curV2 = new Vector3(jiaodian.x + conH, jiaodian.y, ShareMethods.default2DZNum);
                                }
                            }
                            else if (fangxiang == "right")
                            {
                                if (jiaodian.x < curV2.x)
                                {
                                    curV2 = new Vector3(jiaodian.x - conH, jiaodian.y, ShareMethods.default2DZNum);
                                }
                            }
                            else if (fangxiang == "up")
                            {
                                if (jiaodian.y < curV2.y)
                                {
                                    curV2 = new Vector3(jiaodian.x, jiaodian.y - conH, ShareMethods.default2DZNum);
                                }
                            }
                            else if (fangxiang == "down")
                            {
                                if (jiaodian.y > curV2.y)
                                {
                                    curV2 = new Vector3(jiaodian.x, jiaodian.y + conH, ShareMethods.default2DZNum);
                                }
                            }
                        }
                        else
                        {
                            // The first crossing is accepted unconditionally, set back by the wall
                            // thickness toward the object.
                            haveIntersection = true;
                            if (fangxiang == "left")
                            {
                                curV2 = new Vector3(jiaodian.x + conH, jiaodian.y, ShareMethods.default2DZNum);
                            }
                            else if (fangxiang == "right")
                            {
                                curV2 = new Vector3(jiaodian.x - conH, jiaodian.y, ShareMethods.default2DZNum);
                            }
                            else if (fangxiang == "up")
                            {
                                curV2 = new Vector3(jiaodian.x, jiaodian.y - conH, ShareMethods.default2DZNum);
                            }
                            else if (fangxiang == "down")
                            {
                                curV2 = new Vector3(jiaodian.x, jiaodian.y + conH, ShareMethods.default2DZNum);
                            }
                        }

                    }


                }
            }
        }


        foreach (string keyGuid in allProTypeDic.Keys)
        {
            if (curCdto.gUID == keyGuid)
            {
                continue;
            }

            // "up_down" contains both "up" and "down", and "left_right" contains both "left" and
            // "right", so each obstacle is checked in the two directions it can block.
            if (allProTypeDic[keyGuid].Contains(fangxiang))
            {
                Vector3 minV3 = all2DProV3[keyGuid + "_minSize"];
                Vector3 maxV3 = all2DProV3[keyGuid + "_maxSize"];
                Vector3 posiV3 = all2DProV3[keyGuid + "_v3"];
                Vector3 curScaleV3 = all2DProV3[keyGuid + "_proXntSize"];

                float lengthV3 = curScaleV3.x;
                float widthV3 = curScaleV3.y;



                if (fangxiang == "up" || fangxiang == "down")
                {
                    // Only obstacles spanning the start's x are checked. An obstacle above pulls
                    // the up end back to its lower edge. Example: centre y 300, depth 100 gives
                    // 250, so an end at 500 becomes 250.
                    if (proStartV3.x > minV3.x && proStartV3.x < maxV3.x)
                    {
                        if (proStartV3.y > minV3.y && proStartV3.y < maxV3.y)
                        {
                            continue;
                        }
                        if (proStartV3.y > posiV3.y && fangxiang == "down" && curV2.y < (posiV3.y + widthV3 / 2))
                        {
                            curV2 = new Vector2(curV2.x, (posiV3.y + widthV3 / 2));

                        }
                        else if (proStartV3.y < posiV3.y && fangxiang == "up" && curV2.y > (posiV3.y - widthV3 / 2))
                        {
                            curV2 = new Vector2(curV2.x, (posiV3.y - widthV3 / 2));
                        }
                        else
                        {
                            continue;
                        }
                        continue;
                    }
                }

                if (fangxiang == "left" || fangxiang == "right")
                {
                    // Same rule on the other axis: the left end stops at an obstacle's right edge
                    // and the right end at its left edge, when the obstacle's edge is nearer than
                    // the current end.
                    if (proStartV3.y > minV3.y && proStartV3.y < maxV3.y)
                    {
                        //检查长度检查宽度
                        if (proStartV3.x > minV3.x && proStartV3.x < maxV3.x)
                        {
                            continue;

                        }
                        else if (proStartV3.x > posiV3.x && fangxiang == "left" && curV2.x < (posiV3.x + lengthV3 / 2))
                        {
                            curV2 = new Vector2((posiV3.x + lengthV3 / 2), curV2.y);
                        }
                        else if (proStartV3.x < posiV3.x && fangxiang == "right" && curV2.x > (posiV3.x - lengthV3 / 2))
                        {
                            curV2 = new Vector2((posiV3.x - lengthV3 / 2), curV2.y);
                        }
                    }
                }
            }
        }

        // The z value is replaced by the shared 2D depth.
        return new Vector3(curV2.x, curV2.y, ShareMethods.default2DZNum);
    }

    //----------------------------------Draw  Extension Method-----------------------------------------

    private void drawWallSize()
    {
        // Draws each of the four shared lines whose showLabel is set as a thin red GL line.
        GL.PushMatrix();
        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        if (wallLineJoint.up.showLabel)
        {
            GL.Vertex(wallLineJoint.up.begin);
            GL.Vertex(wallLineJoint.up.end);
        }
        if (wallLineJoint.down.showLabel)
        {
            GL.Vertex(wallLineJoint.down.begin);
            GL.Vertex(wallLineJoint.down.end);
        }
        if (wallLineJoint.left.showLabel)
        {
            GL.Vertex(wallLineJoint.left.begin);
            GL.Vertex(wallLineJoint.left.end);
        }
        if (wallLineJoint.right.showLabel)
        {
            GL.Vertex(wallLineJoint.right.begin);
            GL.Vertex(wallLineJoint.right.end);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the 12 edges of an axis-aligned box as red GL line pairs: four at min.y, four at
    /// max.y, and four joining them.
    /// </summary>
    private void drawObjectBounds(Vector3 min, Vector3 max)
    {
        GL.PushMatrix();
        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);

        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, max.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, min.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, min.z);

        GL.Vertex3(min.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(min.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, min.z);

        GL.Vertex3(max.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(max.x, max.y, min.z);

        GL.End();
        GL.PopMatrix();
    }

    public void fnSetCurrenXNT(GameObject gaObj)
    {
        // Sets the selection alone, without the arrow, bounds or parentWall updates that
        // setCurDrawLine2DObj performs.
        currentDrawLine2DProductObj = gaObj;
    }

    /// <summary>
    /// Pairs successive measuring taps. Tapping a wall measures it against the previous object. A
    /// product tapped right after a wall is measured against that wall. Two products tapped in turn
    /// create a distance line. Example: tapping A stores A's name and draws nothing; tapping B then
    /// sets lastGobj to A, and when both have data the name is reset and a line from A to B is
    /// created.
    /// </summary>
    public void measuringDistance()
    {
        var tapObj = DrawRoomScript.drawRoomScript.ontapGObj;
        if (tapObj == null)
        {
            return;
        }
        
        // A Sprite_B child, when present, stands in for the tapped object.
        if (tapObj.transform.Find("Sprite_B"))
        {
            tapObj = tapObj.transform.Find("Sprite_B").gameObject;
        }

        if (tapObj.CompareTag("Wall"))
        {
            ShareMethods.shareMethods.distanceLineController.MeasureClickWall(tapObj, measuringDistanceName, lastGobj);

            lastGobj = tapObj;
        }
        else
        {
            if (lastGobj != null && lastGobj.CompareTag("Wall") && currentDrawLine2DProductObj != null)
            {
                measuringDistanceName = currentDrawLine2DProductObj.name;
                ShareMethods.shareMethods.distanceLineController.MeasureClickWall(lastGobj, measuringDistanceName, tapObj);

                lastGobj = tapObj;

                return;
            }
            
            
            if (!string.IsNullOrEmpty(measuringDistanceName) && currentDrawLine2DProductObj != null)
            {
                // Re-tapping the same product keeps lastGobj unchanged.
                if (measuringDistanceName != currentDrawLine2DProductObj.name)
                {
                    lastGobj = ShareMethods.GetProductGObj(measuringDistanceName);
                }
            }
            else if(string.IsNullOrEmpty(measuringDistanceName))
            {
                lastGobj = null;
            }

            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
            {
                measuringDistanceName = currentDrawLine2DProductObj.name;

                if (currentDrawLine2DProductObj != null && lastGobj != null)
                {
                    RoomProductDto curDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
                    RoomProductDto lastDto = ShareMethods.GetProductDataByGUID(lastGobj.name);

                    if (lastDto != null && curDto != null)
                    {

                        measuringDistanceName = null;

                        ShareMethods.shareMethods.distanceLineController.dragBeginCreateDistanceLine(lastGobj, currentDrawLine2DProductObj, lastDto, curDto);
                    }
                }
            }
        }


    }

    /// <summary>
    /// Moves the selected product or group to a typed distance from another. JSON fields:
    /// Direction, Distance, SelectGUID and a LineData pair. Direction 2 moves along x and any other
    /// value along y. The new centre is the other centre ± (otherSize/2 + distance + selectSize/2),
    /// on the side the selection already occupies. Example: other x 0, sizes 100 and 60, distance
    /// 50 give 130, so a selection at x 200 moves to 130.
    /// </summary>
    public void SetProductMeasureMent(string jsonValue)
    {
        ShareMethods.shareMethods.AddLogStrMessage ("SetProductMeasureMent 11");
        if (string.IsNullOrEmpty(jsonValue))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入错误请重新设置间距");
            return;
        }
        DistanceLineData dld = JsonConvert.DeserializeObject<DistanceLineData>(jsonValue);
        int direction = dld.Direction;
        // Distance is divided by furnitureScale to convert into plan units; the sign check below
        // uses the raw value.
        double distance = dld.Distance / ShareMethods.furnitureScale;

        if (dld.Distance < 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入的间距不能小于0");
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage ("SetProductMeasureMent 22");
        var curSelectP = ShareMethods.GetProductGObj(dld.SelectGUID);
        // Single throws unless exactly one entry has a GUID different from SelectGUID, and nothing
        // here catches it.
        string otherGUID = dld.LineData.Single(t => !t.GUID.Equals(dld.SelectGUID)).GUID;
        var otherP = ShareMethods.GetProductGObj(otherGUID);

        if (curSelectP == null || otherP == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择家具设置间距");
            return;
        }


        ShareMethods.shareMethods.AddLogStrMessage ("SetProductMeasureMent 33");
        RoomProductDto curSelectpDto = ShareMethods.GetProductDataByGUID(curSelectP.name);
        RoomProductDto otherpDto = ShareMethods.GetProductDataByGUID(otherP.name);

        HouseGroupProduct houseGroupProduct = GroupController.Instance.GetHouseGroupProductByGUID(curSelectP.name,false);
        HouseGroupProduct otherHouseGroupProduct = GroupController.Instance.GetHouseGroupProductByGUID(otherP.name,false);

        // Each side must be either a product or a group; otherwise the user gets a toast and
        // nothing moves.
        if ((curSelectpDto == null && houseGroupProduct == null) || (otherpDto == null && otherHouseGroupProduct == null))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择家具设置间距");
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage ("SetProductMeasureMent 44");

        float otherOffsetX = 0;
        float otherOffsetY = 0;
        // The returned sizes are halved below and used as each object's extent along the chosen
        // axis.
        ZFTools.ReCaculateFurnitureSize(otherP, out otherOffsetX, out otherOffsetY);

        float selectOffsetX = 0;
        float selectOffsetY = 0;
        ZFTools.ReCaculateFurnitureSize(curSelectP, out selectOffsetX, out selectOffsetY);

        ShareMethods.shareMethods.AddLogStrMessage ("SetProductMeasureMent 55");

        float tX = 0;
        float tY = 0;
        float selectP1x = curSelectP.transform.localPosition.x;
        float otherP1x = otherP.transform.localPosition.x;
        float selectP1y = curSelectP.transform.localPosition.y;
        float otherP1y = otherP.transform.localPosition.y;
        if (direction == 2)
        {
            tY = curSelectP.transform.localPosition.y;
            float dis = (float)(otherOffsetX / 2f + distance + selectOffsetX / 2f);
            if (selectP1x > otherP1x)
            {
                tX = otherP.transform.localPosition.x + dis;
            }
            else
            {
                tX = otherP.transform.localPosition.x - dis;
            }
        }
        else
        {
            tX = curSelectP.transform.localPosition.x;
            float dis = (float)(otherOffsetY / 2f + distance + selectOffsetY / 2f);
            if (selectP1y > otherP1y)
            {
                tY = otherP.transform.localPosition.y + dis;
            }
            else
            {
                tY = otherP.transform.localPosition.y - dis;
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage ("SetProductMeasureMent 66");
        RoomDto curRoom = new RoomDto();
        if (curSelectpDto != null)
        {
            curRoom = ShareMethods.GetRoomDtoDataByGUID(curSelectpDto.RoomDtoGuid);
        }
        else if (houseGroupProduct != null)
        {
            curRoom = ShareMethods.GetRoomDtoDataByGUID(houseGroupProduct.RoomDtoGUID);
        }

        // A target outside the room's wall polygon is refused, and the original JSON is sent back
        // through fnSendMeasureMentData.
        if (curRoom != null && ShareMethods.TriangleInPolygonOuter(curRoom.WallGUIDList, new Vector2(tX, tY)))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入距离过大，导致产品在房间外，请重新输入");
            CSencesController.Instance.fnSendMeasureMentData(jsonValue);
            return;
        }

        // Moves the object and writes the new centre as an "x_y" coordinate into its product or
        // group record; the labels are then refreshed.
        curSelectP.transform.localPosition = new Vector3(tX, tY, curSelectP.transform.localPosition.z);
        if (curSelectpDto != null)
        {
            curSelectpDto.coordinate = tX.ToString() + "_" + tY.ToString();
            if (curSelectP != null)
            {
                FurnitureSize2D.Instance.SetFurnitureLabel(curSelectP.transform, true);
                
            }
            if (otherGUID != null)
            {
                FurnitureSize2D.Instance.SetFurnitureLabel(otherP.transform, true);
            }
        }
        else if (houseGroupProduct != null)
        {
            houseGroupProduct.coordinate= tX.ToString() + "_" + tY.ToString();
            FurnitureSize2D.Instance.GroupSetLabels(houseGroupProduct,true);
        }


        if (ShareMethods.shareMethods.isMeasuringDistance)
        {
            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(curSelectP);
        }

        // Closes the input UI, then clears the selection and the arrow.
        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        current.currentDrawLine2DProductObj = null;
        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);

        ShareMethods.shareMethods.AddLogStrMessage("SetProductMeasureMent end");
    }

    public void fnSetMargineLineDistance(string jsonValue)
    {
        // Forwards the JSON unchanged to FurnitureMarginLine's furniture-distance setter.
        FurnitureMarginLine.Instance.SetFurnitureDistance(jsonValue);
    }
    public void fnSetWallLineDistance(string jsonValue)
    {
        // Forwards the JSON unchanged to FurnitureMarginLine's opening-to-wall distance setter.
        FurnitureMarginLine.Instance.SetDoorWinDistance(jsonValue);
    }

    public void fnSetFurniturAndWallDistance(string jsonValue){
        // Forwards the JSON unchanged to FurnitureMarginLine.SureRaingingValue.
        FurnitureMarginLine.Instance.SureRaingingValue(jsonValue);
    }

}
