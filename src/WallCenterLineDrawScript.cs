/*
 * Handles the 2D floor-plan gestures and taps in a Unity scene: dragging walls, points, furniture
 * and the arrow handle that moves or rotates the selected product, tapping walls, points,
 * wall-length labels, lock icons, doors, windows and room floors, and placing points while a room
 * is being drawn. Most shared state lives on DrawRoomScript.drawRoomScript (isBeginDrag,
 * isDragWall, isDragFurniture, isDrag2DArrow, ontapGObj, currentChooseWall). Drag begin and the
 * first drag update set those flags, later updates choose their branch from them, and drag end
 * clears them. Selecting a wall or point fills relationAthenaWalls, and coroutines restyle those
 * walls' labels one frame later. The lock toggles change lock states on the related walls and
 * points, and clearRealtionAthenaWalls resets them and restores the labels;
 * saveRelationAthenaWalls must run before refreshRelationAthenaWalls(bool) for lock states to
 * carry over.
 */
using DestMath;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORBERIX;
using Newtonsoft.Json;

/// <summary>
/// 墙体中线绘制操作
/// </summary>
public class WallCenterLineDrawScript : MonoBehaviour
{

	/// <summary>
	/// Singleton set in Awake; callers elsewhere and this class itself
	/// (clearSelectWallRelationWallStatus) reach the instance through it, so the most recent Awake
	/// wins if the component exists more than once.
	/// </summary>
	public static WallCenterLineDrawScript current; // singleton

    /// <summary>
    /// Created in Awake and used for two things only: getCanBeModifiyWalls, which lists the walls a
    /// size change may move, and setWallSize, which applies a typed length.
    /// </summary>
    Athena2DWallEdit athena2DWallEdit;
    /// <summary>
    /// Holds the alert animation objects that createWallSelectAlertGObjs attaches under selected
    /// wall labels; clearWallSelectAlertGObjs destroys and empties them. The list is created here
    /// and never reassigned, so the null checks on it always pass.
    /// </summary>
    private List<GameObject> wallSelectAlertGObjs = new List<GameObject>();
    /// <summary>
    /// Walls tied to the current selection. The refresh coroutines replace it with a point's
    /// relation walls or with the modifiable walls of the selected wall. The lock toggles,
    /// changeWallSize and changeWallLockStatus read it, and clearRealtionAthenaWalls resets its
    /// lock states and empties it. It stays null until the first refresh.
    /// </summary>
    private List<AthenaWall> relationAthenaWalls; // 相关联的墙体数组／包括合并的点墙  单事件修改墙体厚度
    /// <summary>
    /// The wall-length label last tapped. changeWallSize takes the wall GUID from its grandparent's
    /// name, or from its parent's name in interior-wall marking mode. onTapChangeWallLabel
    /// recolours the previous label before replacing it, and clearRealtionAthenaWalls sets it back
    /// to null.
    /// </summary>
    GameObject clickRelationAthenaWalls; // 点击的墙
    /// <summary>
    /// Hint shown when a selection refresh finds the ZFTools alert flag at 1, then hidden again on
    /// every OnTapWallOrPoint.
    /// </summary>
    public GameObject ChangeWallTip;

    /// <summary>
    /// Snapshot of cloned walls and their end points filled by saveRelationAthenaWalls.
    /// refreshRelationAthenaWalls(bool) copies their lock states back by GUID and then discards the
    /// snapshot.
    /// </summary>
    private List<AthenaWall> oldRelationAthenaWalls;
    private List<AthenaPoint> oldRelationAthenaPoints;

    /// <summary>
    /// Drag anchor in houseAnchor local space, set at drag begin. Free arrow moves add the
    /// pointer's offset from it to the stored arrow origin; for the UP and Right handles it is
    /// advanced every update so each frame projects only the newest step.
    /// </summary>
    public Vector2 BeginDragPos;

    /// <summary>
    /// Stops the measuring-mode toast from repeating on every drag update: cleared after the first
    /// toast, set back to true in wallCenterOnDragEnd.
    /// </summary>
    private bool isMesureDragWall = true; //true 可以操作墙体移动

	/// <summary>
	/// Runs before Start and before any gesture can arrive, so current and the edit helper exist
	/// when the first handler runs.
	/// </summary>
	void Awake ()
    {
        // Assigning here rather than in Start lets other scripts' Start methods already find the
        // singleton.
        current = this;
        athena2DWallEdit = new Athena2DWallEdit();
    }

	void Start () 
	{
	}

	void Update () 
	{
	}

    /// <summary>
    /// 清理所关联房间墙体的状态信息
    /// </summary>
    /// <param name="selectWall">选中的墙体</param>
    /// <param name="lineType">标签颜色类型</param>
    public void clearSelectWallRelationWallStatus(GameObject selectWall, int lineType) 
    {
        // Recolours the length label of every wall that getCanBeModifiyWalls returns for the given
        // wall, using lineType as the colour type for SetUITextureColor. A null selectWall does
        // nothing; the wall GameObject's name must be its wall GUID.
        if(selectWall != null)
        {
            // The helper is read through the singleton, which is this same instance when only one
            // exists.
            List<AthenaWall> w1Walls = WallCenterLineDrawScript.current.athena2DWallEdit.getCanBeModifiyWalls(AthenaWall.GetAthenaWallByGUID(selectWall.name));
            if (w1Walls.Count > 0) {
                foreach (AthenaWall w in w1Walls) {
                    // The wall GameObject is resolved from its data record; walls with no
                    // GameObject, no Sprite_B child or no UISprite are skipped without error.
                    GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w.GUID));
                    if (wallGObj != null)
                    {
                        GameObject spriteBGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");
                        if (spriteBGObj != null) {
                            UISprite sprite = spriteBGObj.GetComponent<UISprite>();
                            if (sprite != null)
                            {
                                // The label is found as the first UILabel below the Sprite_B
                                // sprite, the same lookup the selection refreshes use.
                                UILabel label = sprite.GetComponentInChildren<UILabel>();
                                WallSizeController.Instance.SetUITextureColor(label, lineType);
                            }
                        }
                    }
                }
            }
        }
    }
    // wall 手势部分
    #region wall Gesture
    public void wallCenterOnDragBegin(DragGesture gesture) 
    {
        // Flags the drag cursor state and records the arrow handle's local position as the origin
        // that arrow moves add their offset to.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);
        DrawRoomScript.drawRoomScript.drag2DArrowOldV3 = DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition;
        // Stored in houseAnchor local space. The arrow drag subtracts later points from it, so
        // both ends must be in the same space. It is where the finger went down, as the handle is
        // picked there: the pointer has moved by the drag threshold since.
        BeginDragPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.DiliScreenToWorldPoint(DrawRoomScript.drawRoomScript.userFingerDownV2 ? DrawRoomScript.drawRoomScript.fingerDownV2 : gesture.Position, GlobalObject.camera2D));
        if (!ShareMethods.shareMethods.isAddProductGroup && !DrawRoomScript.drawRoomScript.isBeginDrag && !CHouse3D.cHouse3D.isSetCloudLight) //非组合添加，非绘制状态、查看全屋模式，
        {
            // The press point is the original finger-down point when one was recorded, otherwise
            // the gesture position, so the distance test below measures the press, not the point
            // where the drag threshold was crossed.
            Vector2 dragIOSPoint;
            if (DrawRoomScript.drawRoomScript.userFingerDownV2)
            {
                dragIOSPoint = DrawRoomScript.drawRoomScript.fingerDownV2;
            }
            else 
            {
                dragIOSPoint = gesture.Position;
            }
            // Only a press farther than tapPointDistanceNum from the last tap goes on; for example
            // with a threshold of 10, a press 6 units from the last tap leaves the measurement
            // state untouched.
            if (Vector2.Distance(DrawLineTo2D.current.lastTapPos, dragIOSPoint) > ShareMethods.tapPointDistanceNum)
            {
                // showWallSize is read before OnDragMoveEnd because that call may change it;
                // comparing the two values afterwards tells whether the sizes were just hidden.
                bool isShowWallTextSizeBtn = DrawLineTo2D.current.showWallSize;
                DrawLineTo2D.current.OnDragMoveEnd();
                // With the arrow handle hidden a new measurement drag starts at the press point;
                // with it shown, the sizes are only forced visible so the handle drag can proceed.
                if (!DrawRoomScript.drawRoomScript.Arrow2D.activeSelf)
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, dragIOSPoint, My2DFingerGestureType.My2DDrag);
                    // On iPad and Android, if the wall sizes were showing before and are hidden
                    // now, the scene controller is told with the code "2".
                    if ((ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android) && isShowWallTextSizeBtn == true && DrawLineTo2D.current.showWallSize == false)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                    }
                }
                else
                {
                    DrawLineTo2D.current.showWallSize = true;
                }
            }
        }
    }

    public void wallCenterOnDragUpdate(DragGesture gesture) 
    {
        // Three paths: a scene drag already begun (set by the last path on an earlier update), a
        // drag on the arrow handle of a selected product, or the first update of a new drag, which
        // decides between those two.
        if (DrawRoomScript.drawRoomScript.isBeginDrag)
        {
            // The scene drag and the measurement lines follow every update; true asks
            // OnDragMoveUpDate not to add ruler lines.
            DrawRoomScript.drawRoomScript.MyDragMove(1, gesture.Position, gesture.DeltaMove);
            DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove, true); // 2017/12/10 + true  让增加墙体或者门窗时不要增加标尺线
            // Wall, point and furniture editing are skipped in cloud-light mode, while adding a
            // product group and while an anchor dot is dragged.
            if (!CHouse3D.cHouse3D.isSetCloudLight && !ShareMethods.shareMethods.isAddProductGroup && !DrawRoomScript.drawRoomScript.IsDragDot)//2017/2/21 is not drag anchor
            {
                // A wall or point moves only if drag begin chose a wall, no furniture is dragged,
                // and fast loading, facsimile scanning, the wall-and-point lock and rectangle-room
                // drawing are all off.
                if (DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint && !DrawRoomScript.drawRoomScript.isDrawRectRoom) //2018/1/5 批量添加墙体商品状态不需要调整墙体
                {
                    DragPoingOrWall.current.OnDragUpDate(gesture.Position);
                }
                // The furniture path needs isDragWall false and isDragFurniture true, both set on
                // the first update of the drag.
                if (!DrawRoomScript.drawRoomScript.isDragWall && DrawRoomScript.drawRoomScript.isDragFurniture)
                {
                    DragFurnitureOrDoorWin.current.OnUpDateDrag(false);
                }
            }
        }
        else if (DrawRoomScript.drawRoomScript.isDrag2DArrow && DrawRoomScript.drawRoomScript.drag2DArrowGObj != null && DrawLineTo2D.current.currentDrawLine2DProductObj != null) //if true, move the gorup node
        {
            HouseGroupProduct selectProductInLevel1Group = null;
            HouseGroupProduct parentIdLevel1Group = null;
            // A non-null level-1 group means the product belongs to a group, and the whole group
            // node is moved or rotated instead of the single product.
            GroupController.Instance.GetProductInGroupAndLevel1Group(DrawLineTo2D.current.currentDrawLine2DProductObj.name, out selectProductInLevel1Group, out parentIdLevel1Group);
            if (parentIdLevel1Group != null)
            {
                GameObject curGroupNode = GroupController.Instance.getGroupNodeObjIn2D(parentIdLevel1Group.GUID);
                // The first update on this path only starts the drag: it sets isBeginDragBox,
                // starts the furniture drag, re-stores the arrow origin, makes the product the
                // tapped object and returns without moving anything.
                if (!DrawRoomScript.drawRoomScript.isBeginDragBox)
                {
                    DrawRoomScript.drawRoomScript.isBeginDragBox = true;
                    DragFurnitureOrDoorWin.current.OnBeingDrag(DrawLineTo2D.current.currentDrawLine2DProductObj);
                    DrawRoomScript.drawRoomScript.drag2DArrowOldV3 = DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition;
                    DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                    return;
                }
                // The pointer is converted to houseAnchor local space, the space of BeginDragPos.
                // For example an anchor of (100,50), a pointer at (130,40) and an arrow origin of
                // (200,200,0) give a free position of (230,190,0).
                Vector3 dragIOSGPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.DiliScreenToWorldPoint(gesture.Position, GlobalObject.camera2D));
                Vector3 offset = dragIOSGPoint - new Vector3(BeginDragPos.x, BeginDragPos.y, 0);
                Vector3 newArrowPosition = DrawRoomScript.drawRoomScript.drag2DArrowOldV3 + offset;

                // 旋转部分
                if (DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Rotation")
                {
                    // The angle is taken around the group node's screen position using
                    // Input.mousePosition rather than the gesture position. The dot product of two
                    // unit vectors is the cosine of the angle between them, Acos gives radians
                    // from 0 to pi, and 57.29578 converts to degrees from 0 to 180.
                    Vector3 centerpos = Input.mousePosition - GlobalObject.camera2D.WorldToScreenPoint(curGroupNode.transform.position);
                    Vector3 crossPos = centerpos.normalized;
                    float curSin = Vector3.Dot(DrawLineTo2D.current.originalDirect, crossPos);
                    Vector3 Normal = Vector3.Cross(DrawLineTo2D.current.originalDirect, crossPos);
                    float NewAngle = Mathf.Acos(curSin);
                    NewAngle *= 57.29578f;
                    // Acos returns NaN when rounding pushes the dot product just outside the range
                    // -1 to 1; such a frame changes nothing.
                    if (!float.IsNaN(NewAngle))
                    {
                        float orginAngleZ = DrawLineTo2D.current.orginAngle.z;
                        // Acos gives no direction, so the sign of the cross product's z picks
                        // whether the angle is added to or taken from the original z angle.
                        if (Normal.z > 0)
                        { NewAngle = orginAngleZ + NewAngle; }
                        else
                        { NewAngle = orginAngleZ - NewAngle; }
                        // Results above 180 are shifted into the negative range: 170 plus 30 gives
                        // 200, stored as -160.
                        if (NewAngle > 180)
                        { NewAngle = NewAngle - 360; }
                        #region 设置角度辅助线，类似CAD软件，小范围自动调整设置角度，接近45度角的范围进行自动调整
                        // Snaps to the nearest multiple of 45 when within 5 degrees: 43 rounds to
                        // 45 (off by 2) and snaps, while 38 also rounds to 45 but is off by 7 and
                        // stays 38.
                        float newAngleForDirectLine = Mathf.Round(NewAngle / 45) * 45;
                        if (Mathf.Abs(newAngleForDirectLine - NewAngle) <= 5)
                        {
                            NewAngle = newAngleForDirectLine;
                        }
                        #endregion
                        // The node is put back to its original angle before the rotation call, so
                        // each frame starts from the same base and is given the full angle.
                        curGroupNode.transform.localEulerAngles = DrawLineTo2D.current.orginAngle;
                        ChangeProduct.Instance.fnRotateProduct(DrawLineTo2D.current.currentDrawLine2DProductObj, NewAngle);
                        if (ShareMethods.shareMethods.my3DDragArrow != null)
                        {
                            // The label shows the angle cast to int, which drops the fraction
                            // toward zero: -37.8 shows as -37°.
                            ShareMethods.shareMethods.my3DDragArrow.SetText((int)NewAngle + "°", gesture.Position);
                        }
                        // The arrow icon is turned by the change from the original angle so it
                        // stays lined up with the rotated group.
                        DrawRoomScript.drawRoomScript.Arrow2D.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, NewAngle - orginAngleZ)); //设置图标的角度与家具的角度一致
                    }
                }
                else // move
                {
                    // 只处理Arrow图标在上下左右4个方位时or旋转图标, 组合单物体本应该是在buttom正方向开始拖动
                    if (DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "UP" || DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Right")
                    {
                        Vector3 lastIOSGPoint = (Vector3)BeginDragPos; //1
                        Vector3 firstIOSGPoint = dragIOSGPoint; //2
                        Vector3 arrowGPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.drag2DArrowGObj.transform.position); //3
                        Vector2 centerPos = Vector2.zero;
                        // Without a group node the projection line starts at the local origin.
                        if (curGroupNode != null)
                        {
                            centerPos = new Vector2(curGroupNode.transform.localPosition.x, curGroupNode.transform.localPosition.y);
                        }
                        Vector2 arrowPos = new Vector2(arrowGPoint.x, arrowGPoint.y);
                        Vector2 par1_last = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(lastIOSGPoint.x, lastIOSGPoint.y), centerPos, arrowPos);
                        Vector2 par1_first = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(firstIOSGPoint.x, firstIOSGPoint.y), centerPos, arrowPos);
                        Vector2 newPar1 = par1_first - par1_last;
                        newArrowPosition = new Vector3(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x + newPar1.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y + newPar1.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                        // Advancing the anchor makes the next update's projection difference cover
                        // only that frame's movement.
                        BeginDragPos = dragIOSGPoint;
                    }
                    // The arrow keeps its own z, and the group node then takes the arrow's x and y
                    // with its own z.
                    DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition = new Vector3(newArrowPosition.x, newArrowPosition.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                    if (curGroupNode != null)
                    {
                        curGroupNode.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y, curGroupNode.transform.localPosition.z); //移动的时候，窗口箭头位置会改变，但是墙壁不会改变，所以需要吧墙壁的位置关联到窗口箭头的位置(或者让墙壁也跟随移动)
                    }
                }

                // false lets the measurement lines be rebuilt for the moved product; true tells
                // the furniture drag that the offset changed.
                DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove, false);
                DragFurnitureOrDoorWin.current.OnUpDateDrag(true);
            }
            else  //单物品
            {
                // The first update for a single product starts the drag on the product
                // DrawLineTo2D holds, or else on the tapped object, and returns in every case, so
                // nothing moves on this update.
                if (!DrawRoomScript.drawRoomScript.isBeginDragBox)
                {
                    DrawRoomScript.drawRoomScript.isBeginDragBox = true;
                    DrawRoomScript.drawRoomScript.drag2DArrowOldV3 = DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition;
                    GameObject curSelectProductObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                    if (curSelectProductObj != null)
                    {
                        DragFurnitureOrDoorWin.current.OnBeingDrag(curSelectProductObj);
                        DrawRoomScript.drawRoomScript.ontapGObj = curSelectProductObj;
                        return;
                    }
                    else if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        DragFurnitureOrDoorWin.current.OnBeingDrag(DrawRoomScript.drawRoomScript.ontapGObj);
                        return;
                    }
                    return;
                }
                Vector3 dragIOSGPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.DiliScreenToWorldPoint(gesture.Position, GlobalObject.camera2D));
                Vector3 offset = dragIOSGPoint - new Vector3(BeginDragPos.x, BeginDragPos.y, 0);
                Vector3 newArrowPosition = DrawRoomScript.drawRoomScript.drag2DArrowOldV3 + offset;
                // 旋转部分
                bool isNeedChangeOffset = true;
                if (DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Rotation")
                {
                    // While rotating, the two move handles are hidden and RotationCircle is laid
                    // over Arrow2D with its position and scale; wallCenterOnDragEnd brings the
                    // handles back and hides the circle.
                    DrawRoomScript.drawRoomScript.Arrow2D_RightArrow.gameObject.SetActive(false);
                    DrawRoomScript.drawRoomScript.Arrow2D_UpArrow.gameObject.SetActive(false);
                    DrawRoomScript.drawRoomScript.RotationCircle.transform.position = DrawRoomScript.drawRoomScript.Arrow2D.transform.position;
                    DrawRoomScript.drawRoomScript.RotationCircle.transform.localScale = DrawRoomScript.drawRoomScript.Arrow2D.transform.localScale;
                    DrawRoomScript.drawRoomScript.RotationCircle.gameObject.SetActive(true);
                    // Same angle method as for groups, but around the screen position of
                    // currentChooseProduct.
                    Vector3 centerpos = Input.mousePosition - GlobalObject.camera2D.WorldToScreenPoint(DrawRoomScript.drawRoomScript.currentChooseProduct.transform.position);
                    Vector3 crossPos = centerpos.normalized;
                    float curSin = Vector3.Dot(DrawLineTo2D.current.originalDirect, crossPos);
                    Vector3 Normal = Vector3.Cross(DrawLineTo2D.current.originalDirect, crossPos);
                    float NewAngle = Mathf.Acos(curSin);
                    NewAngle *= 57.29578f;
                    isNeedChangeOffset = false;
                    if (!float.IsNaN(NewAngle))
                    {
                        // The product itself is reset to its original angle before the new
                        // absolute angle is applied.
                        DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localEulerAngles = DrawLineTo2D.current.orginAngle;
                        float orginAngleZ = DrawLineTo2D.current.orginAngle.z;
                        if (Normal.z > 0)
                        { NewAngle = orginAngleZ + NewAngle; }
                        else
                        { NewAngle = orginAngleZ - NewAngle; }
                        // Values above 180 are wrapped as in the group case, for example 200
                        // becomes -160.
                        if (NewAngle > 180)
                        { NewAngle = NewAngle - 360; }
                        #region 设置角度辅助线，类似CAD软件，小范围自动调整设置角度，接近45度角的范围进行自动调整
                        // Same 45-degree snap with a 5-degree window as in the group case.
                        float newAngleForDirectLine = Mathf.Round(NewAngle / 45) * 45;
                        if (Mathf.Abs(newAngleForDirectLine - NewAngle) <= 5)
                        {
                            NewAngle = newAngleForDirectLine;
                        }
                        #endregion
                        ChangeProduct.Instance.fnRotateProduct(DrawLineTo2D.current.currentDrawLine2DProductObj, NewAngle);
                        // ok change the number
                        if (ShareMethods.shareMethods.my3DDragArrow != null)
                        {
                            ShareMethods.shareMethods.my3DDragArrow.SetText((int)NewAngle + "°", gesture.Position);
                        }
                    }
                }
                else
                {
                    // 只处理Arrow图标在上下左右4个方位时or旋转图标， 组合物体先不进行旋转 , 组合单物体本应该是在buttom正方向开始拖动
                    if (DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "UP" || DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Right")
                    {
                        // Same axis projection as for groups; the centre is the tapped object, or
                        // else the held product, or the origin when neither exists.
                        Vector3 lastIOSGPoint = (Vector3)BeginDragPos; //1
                        Vector3 firstIOSGPoint = dragIOSGPoint; //2
                        Vector3 arrowGPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.drag2DArrowGObj.transform.position); //3

                        Vector2 centerPos = Vector2.zero;
                        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                        {
                            centerPos = new Vector2(DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.x, DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.y);
                        }
                        else if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                        {
                            centerPos = new Vector2(DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition.x, DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition.y);
                        }

                        Vector2 arrowPos = new Vector2(arrowGPoint.x, arrowGPoint.y);
                        Vector2 par1_last = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(lastIOSGPoint.x, lastIOSGPoint.y), centerPos, arrowPos);
                        Vector2 par1_first = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(firstIOSGPoint.x, firstIOSGPoint.y), centerPos, arrowPos);
                        Vector2 newPar1 = par1_first - par1_last;
                        newArrowPosition = new Vector3(DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.x + newPar1.x, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.y + newPar1.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                        BeginDragPos = dragIOSGPoint;
                    }
                    else
                    {
                        // Any other handle moves freely by the offset from the anchor and reports
                        // no offset change.
                        isNeedChangeOffset = false;
                    }

                    // The arrow moves first, then the tapped object, or else the held product,
                    // takes the same x and y with its own z.
                    DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition = new Vector3(newArrowPosition.x, newArrowPosition.y, DrawRoomScript.drawRoomScript.Arrow2D.transform.localPosition.z);
                    if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition = new Vector3(newArrowPosition.x, newArrowPosition.y, DrawRoomScript.drawRoomScript.ontapGObj.transform.localPosition.z);
                    }
                    else if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                    {
                        DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition = new Vector3(newArrowPosition.x, newArrowPosition.y, DrawLineTo2D.current.currentDrawLine2DProductObj.transform.localPosition.z);
                    }
                }

                // Measurement lines follow the product, then the furniture drag is told whether
                // the offset changed.
                DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove, false);
                DragFurnitureOrDoorWin.current.OnUpDateDrag(isNeedChangeOffset);
            }
        }
        else
        {
            // The handle and the items are picked where the finger went down: the pointer has moved by
            // the drag threshold since, maybe off a small door or onto the handle beside the item.
            Vector2 downV2 = DrawRoomScript.drawRoomScript.userFingerDownV2 ? DrawRoomScript.drawRoomScript.fingerDownV2 : gesture.Position;
            // Finds the arrow handle under the press point within 1000 units. A 2DArrow hit ends
            // the search at once; a 2DArrowCenterBox hit is recorded but the search goes on, so a
            // 2DArrow hit anywhere in the array takes over.
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(downV2, GlobalObject.camera2D), 1000f);
            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];
                
                if (hit.collider.CompareTag("2DArrow"))
                {
                    DrawRoomScript.drawRoomScript.isDrag2DArrow = true;
                    DrawRoomScript.drawRoomScript.drag2DArrowGObj = hit.collider.gameObject;
                    break;
                }
                else if (hit.collider.CompareTag("2DArrowCenterBox"))
                {
                    DrawRoomScript.drawRoomScript.isDrag2DArrow = true;
                    DrawRoomScript.drawRoomScript.drag2DArrowGObj = hit.collider.gameObject;
                }
            }
            // A handle was hit: the furniture drag starts on the tapped object and later updates
            // take the arrow path.
            if (DrawRoomScript.drawRoomScript.isDrag2DArrow && DrawRoomScript.drawRoomScript.drag2DArrowGObj != null)
            {
                DragFurnitureOrDoorWin.current.OnBeingDrag(DrawRoomScript.drawRoomScript.ontapGObj);
                return;
            }

            // No handle: a scene drag begins, and later updates take the first path.
            DrawRoomScript.drawRoomScript.isBeginDrag = true;
            DrawRoomScript.drawRoomScript.MyDragBegin(1, gesture.Position);
            // The chosen point or wall drags when the finger went down on it: the pointer has moved
            // by the drag threshold since, maybe off a wall a few pixels thick.
            RaycastHit downHit = UICamera.lastHit;
            // UICamera.lastHit stands unless a ray from the finger-down point hits the tapped
            // object itself; that ray uses UICamera.mainCamera and has no length limit.
            if (DrawRoomScript.drawRoomScript.userFingerDownV2)
            {
                foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(DrawRoomScript.drawRoomScript.fingerDownV2, UICamera.mainCamera)))
                {
                    if (hit.collider.gameObject == DrawRoomScript.drawRoomScript.ontapGObj)
                    {
                        downHit = hit;
                        break;
                    }
                }
            }
            if (!CHouse3D.cHouse3D.isSetCloudLight && !ShareMethods.shareMethods.isAddProductGroup)
            {
                // A wall or point only starts to move when the pressed object is the one already
                // tapped, so the first tap selects and a later drag moves. Pressing a different
                // object clears isDragWall and, if something was selected, isBeginDrag, which
                // stops later updates.
                if (!DrawRoomScript.drawRoomScript.isDrawRectRoom && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint && downHit.collider != null)
                {
                    // Points are skipped while an anchor dot is being dragged.
                    if (downHit.collider.CompareTag("Point") && !DrawRoomScript.drawRoomScript.IsDragDot)
                    {
                        if (downHit.collider.gameObject == DrawRoomScript.drawRoomScript.ontapGObj)//2017/1/18 修改bug 场景: 1.单击 点 2.双击 点 3.移动 点
                        {
                            DragPoingOrWall.current.OnDragBeing(downHit.collider.gameObject, gesture.Position,false);
                            DrawRoomScript.drawRoomScript.isDragWall = true;
                        }
                        else
                        {
                            DrawRoomScript.drawRoomScript.isDragWall = false;
                            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                            {
                                DrawRoomScript.drawRoomScript.isBeginDrag = false;
                            }
                        }
                    }
                    else if (downHit.collider.CompareTag("Wall") && !DrawRoomScript.drawRoomScript.isDrawRoom && !DrawRoomScript.drawRoomScript.IsDragDot)
                    {
                        GameObject tempClickWallGObj = null;
                        // Colliders whose names contain Sprite_ or BOX are children of the wall,
                        // so their parent is the wall GameObject that ontapGObj holds.
                        if (downHit.collider.name.Contains("Sprite_") || downHit.collider.name.Contains("BOX"))
                        {
                            tempClickWallGObj = downHit.collider.transform.parent.gameObject;
                        }
                        else
                        {
                            tempClickWallGObj = downHit.collider.gameObject;
                        }
                        // In measuring mode the selected wall never moves; the toast appears once
                        // per drag because isMesureDragWall stays false until drag end.
                        if (ShareMethods.shareMethods.isMeasuringDistance && tempClickWallGObj == DrawRoomScript.drawRoomScript.ontapGObj) //开启测距模式时
						{
                            DrawRoomScript.drawRoomScript.isDragWall = false;
                            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                            {
                                DrawRoomScript.drawRoomScript.isBeginDrag = false;
                            }
                            if (isMesureDragWall)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请关闭测距后,再移动墙壁", 0);
                                isMesureDragWall = false;
                            }
                        }
                        else if (tempClickWallGObj == DrawRoomScript.drawRoomScript.ontapGObj) //2017/1/18 修改bug 场景: 1.单击 墙 2.双击 墙 3.移动 墙
						{
                            DragPoingOrWall.current.OnDragBeing(tempClickWallGObj, gesture.Position,false);
                            DrawRoomScript.drawRoomScript.isDragWall = true;
                        }
                        else
                        {
                            DrawRoomScript.drawRoomScript.isDragWall = false;
                            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                            {
                                DrawRoomScript.drawRoomScript.isBeginDrag = false;
                            }
                        }
                    }
                }

                // When no wall or point drag began, the topmost product under the press point
                // decides whether a furniture drag starts.
                if (!DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.IsDragDot)
                {
                    GameObject overlapProduct = null;
                    overlapProduct = ShareMethods.OverlapProductSuperstratum(downV2);
                
                    // A drag needs both a product under the finger and a previous selection;
                    // otherwise the else branch below drops the selection.
                    if (overlapProduct != null && DrawRoomScript.drawRoomScript.ontapGObj != null)//2017/5/18 获取所有的点击点,确定能否拖动窗口,解决ntapGObj 没有添加tag导致无法拖动windw的bug
                    {
                        // Furniture, Door, Window and Hole tags always qualify; the default door,
                        // window and opening tags only qualify when ProviderType and
                        // basicsProviderType are both 1.
                        if (overlapProduct.CompareTag("Furniture") || overlapProduct.CompareTag("Door") || overlapProduct.CompareTag("Window") || overlapProduct.CompareTag("Hole") || ((overlapProduct.CompareTag("2DDefaultDoorTag") || overlapProduct.CompareTag("2DDefaultWinTag") || overlapProduct.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)) 
                        {
                            HouseGroupProduct selectProductInLevel1Group = null;
                            HouseGroupProduct parentIdLevel1Group = null;
                            GroupController.Instance.GetProductInGroupAndLevel1Group(DrawRoomScript.drawRoomScript.ontapGObj.name, out selectProductInLevel1Group, out parentIdLevel1Group );
                            // When the selection is in a group, the pressed product must be in the
                            // same level-1 group, compared by GUID; otherwise the selection is
                            // cleared.
                            if (parentIdLevel1Group != null)
                            {
                                HouseGroupProduct selectProductInLevel1Group1 = null;
                                HouseGroupProduct parentIdLevel1Group1 = null;
                                GroupController.Instance.GetProductInGroupAndLevel1Group(overlapProduct.name, out selectProductInLevel1Group1, out parentIdLevel1Group1);
                                if (parentIdLevel1Group1 != null && parentIdLevel1Group.GUID == parentIdLevel1Group1.GUID)
                                {
                                    DragFurnitureOrDoorWin.current.OnBeingDrag(overlapProduct);
                                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                                }
                                else
                                {
                                    DrawRoomScript.drawRoomScript.ontapGObj = null;
                                    DrawLineTo2D.current.clearCurDrawLine2DProduct();
                                }
                            }
                            else if (overlapProduct == DrawRoomScript.drawRoomScript.ontapGObj)
                            {
                                DragFurnitureOrDoorWin.current.OnBeingDrag(overlapProduct);
                                DrawRoomScript.drawRoomScript.isDragFurniture = true;
                            }
                            else
                            {
                                bool canDrag = false;
                                if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Door") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Window") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Hole") || ((DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("2DDefaultDoorTag") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("2DDefaultWinTag") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1))
                                {
                                    foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(downV2, GlobalObject.camera2D), 1000f))
                                    {
                                        if (hit.collider != null && hit.collider.gameObject != null && hit.transform.gameObject == DrawRoomScript.drawRoomScript.ontapGObj)
                                        {
                                            canDrag = true;
                                            break;
                                        }
                                    }
                                }
                                if (canDrag)
                                {
                                    DragFurnitureOrDoorWin.current.OnBeingDrag(overlapProduct);
                                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                                }
                                else
                                {
                                    // Neither case: the drag is cancelled and the selection and
                                    // its measurement product are cleared.
                                    DrawRoomScript.drawRoomScript.isDragFurniture = false;
                                    DrawRoomScript.drawRoomScript.isBeginDrag = false;
                                    overlapProduct = null;
                                    DrawRoomScript.drawRoomScript.ontapGObj = null;
                                    DrawLineTo2D.current.clearCurDrawLine2DProduct();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Walls and points keep their selection here, any other selected object is
                        // dropped, and the measurement product is always cleared.
                        if (DrawRoomScript.drawRoomScript.ontapGObj != null && !DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Wall") && !DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Point"))
                        {
                            DrawRoomScript.drawRoomScript.ontapGObj = null;
                        }
                        DrawLineTo2D.current.clearCurDrawLine2DProduct();
                    }
                }
            }
        }
    }


 public void wallCenterOnDragEnd(DragGesture gesture) 
    {
        // Clears the shared drag state in order: cursor state, choose markers and guide lines
        // moved to fixed far positions, drag flags, MyDragEnd, then the toast guard for the next
        // drag.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        DrawRoomScript.drawRoomScript.DragHorLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        DrawRoomScript.drawRoomScript.DragVerLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        DrawRoomScript.drawRoomScript.isBeginDrag = false;
        DrawRoomScript.drawRoomScript.isBeginDragBox = false;
        DrawRoomScript.drawRoomScript.MyDragEnd(1, gesture.Position);
        isMesureDragWall = true;
        if (!CHouse3D.cHouse3D.isSetCloudLight)
        {
            if (!ShareMethods.shareMethods.isAddProductGroup)//3dcad 以及 windows 环境 下批量添加物品或者add组合物品不能拖动墙体
            {
                // A wall or point drag is only finished through DragPoingOrWall when not drawing a
                // rectangle room and the provider version is Anchor, but isDragWall is cleared
                // whenever this guard passes.
                if (DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint)   //2018/1/5 批量添加墙体商品状态不需要调整墙体
                {
                    if (!DrawRoomScript.drawRoomScript.isDrawRectRoom && ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersionType.Anchor) //2018/1/5 不是自由绘制状态下修改墙体
                    {
                        DragPoingOrWall.current.OnDragEnd(gesture.Position, false);
                    }
                    DrawRoomScript.drawRoomScript.isDragWall = false;
                }

                // A furniture drag ends with a size refresh: door sizes when the last hit is a
                // door, window or hole, otherwise wall sizes at the release point with length
                // editing allowed.
                if (DrawRoomScript.drawRoomScript.isDragFurniture)
                {
                    DragFurnitureOrDoorWin.current.OnEndDrag(false);
                    if (UICamera.lastHit.collider != null)
                    {
                        if (UICamera.lastHit.collider.CompareTag("Door") || UICamera.lastHit.collider.CompareTag("Window") || UICamera.lastHit.collider.CompareTag("Hole"))
                        {
                            DrawLineTo2D.current.refreshDoorWallSize();
                        }
                        else
                        {
                            DrawLineTo2D.current.refreshWallSize(gesture.Position, true);//isIniLenghtLabel是否可设置墙壁长度
                        }
                    }
                    else
                    {
                        DrawLineTo2D.current.refreshWallSize(gesture.Position, true);//isIniLenghtLabel是否可设置墙壁长度
                    }
                    DrawRoomScript.drawRoomScript.isDragFurniture = false;
                }
                // Ending a handle drag restores the move handles and hides the rotation circle.
                if (DrawRoomScript.drawRoomScript.isDrag2DArrow && DrawRoomScript.drawRoomScript.drag2DArrowGObj != null)
                {
                    DrawRoomScript.drawRoomScript.Arrow2D_RightArrow.gameObject.SetActive(true);
                    DrawRoomScript.drawRoomScript.Arrow2D_UpArrow.gameObject.SetActive(true);
                    DrawRoomScript.drawRoomScript.RotationCircle.gameObject.SetActive(false);
                    // End the anim
                    if(DrawRoomScript.drawRoomScript.drag2DArrowGObj.GetComponent<DragRotationArrowAnmiEvent>() != null)
                    {
                        DrawRoomScript.drawRoomScript.drag2DArrowGObj.GetComponent<DragRotationArrowAnmiEvent>().OnEndDrag();
                    }
                    // Whether it was a rotation is read before drag2DArrowGObj is cleared, because
                    // OnEndDrag needs it afterwards.
                    bool isRotation = DrawRoomScript.drawRoomScript.drag2DArrowGObj.name == "Rotation" ? true : false;
                    DrawRoomScript.drawRoomScript.isDrag2DArrow = false;
                    DrawRoomScript.drawRoomScript.drag2DArrowGObj = null;
                    DragFurnitureOrDoorWin.current.OnEndDrag(isRotation);
                    
                    // Measurements are rebuilt at the arrow's screen position. A tapped object
                    // makes sure DrawLineTo2D holds it; else a held product becomes the tapped
                    // object; with neither, the arrow is closed.
                    if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                    {
                        Vector3 newBtnPosition = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.Arrow2D.transform.position);
                        if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
                        {
                            DrawLineTo2D.current.setCurDrawLine2DObj(DrawRoomScript.drawRoomScript.ontapGObj, (Vector2)newBtnPosition, true);
                        }
                        DrawLineTo2D.current.refreshWallSize((Vector2)newBtnPosition, true);
                    }
                    else if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                    {
                        DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                        Vector3 newBtnPosition = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.Arrow2D.transform.position);
                        DrawLineTo2D.current.refreshWallSize((Vector2)newBtnPosition, true);
                    }
                    else
                    {
                        DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false, null, null);
                    }

                    // On devices other than iPad, Windows, MacOS and WebGL, and when the top panel
                    // is missing or not in DrawWall mode, doubleTapFurniture is called again for
                    // the tapped object.
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.WebGL)
                    {
                        if (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null ||
                            MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() != OpenType.DrawWall)
                        {
                            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                            {
                                DrawRoomScript.drawRoomScript.doubleTapFurniture(DrawRoomScript.drawRoomScript.ontapGObj, true);
                            }
                        }
                    }
                }
            }
            // The angle text is moved far to the side, outside cloud-light mode, whether or not a
            // handle was dragged.
            if (ShareMethods.shareMethods.my3DDragArrow.arrowNumText != null)
            {
                ShareMethods.shareMethods.my3DDragArrow.arrowNumText.transform.position = new Vector3(-1000000, 0, 0);
            }
        }

        // The magnifier is hidden after any drag unless bilichiObj is showing.
        if (DrawRoomScript.drawRoomScript.magnifierObj.activeSelf && !GlobalObject.bilichiObj.activeSelf)
        {
            DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
        }
    }

 #endregion wall Gesture

    /// <summary>
    /// Waits until the end of the frame, then finds the point to continue drawing from: a point
    /// used by exactly one live wall, that is an open end. Among those it keeps the one with the
    /// largest x, and ties keep the first found.
    /// </summary>
    public IEnumerator autoStartDraw() 
    {
        yield return new WaitForEndOfFrame();
        // Counts how many live walls use each point GUID as begin or end. For walls A-B and B-C
        // the counts are A 1, B 2, C 1.
        Dictionary<string, int> relationPouintLinNume = new Dictionary<string, int>();//key 点  value 点相关联的墙体

        foreach (RoomWallDto _w in ShareMethods.currentProgramData.WallList)
        {
            // Only DeleteStatus 1 counts as deleted; null entries are skipped.
            if (_w != null && _w.DeleteStatus != 1)
            {
                if (relationPouintLinNume.ContainsKey(_w.BeginPointGUID))
                {
                    relationPouintLinNume[_w.BeginPointGUID] = relationPouintLinNume[_w.BeginPointGUID] + 1;
                }
                else
                {
                    relationPouintLinNume.Add(_w.BeginPointGUID, 1);
                }
                if (relationPouintLinNume.ContainsKey(_w.EndPointGUID))
                {
                    relationPouintLinNume[_w.EndPointGUID] = relationPouintLinNume[_w.EndPointGUID] + 1;
                }
                else
                {
                    relationPouintLinNume.Add(_w.EndPointGUID, 1);
                }
            }
        }

        Dictionary<string, RoomPointDto> relationPouintData = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto _p in ShareMethods.currentProgramData.PointList)
        {
            if (_p != null && _p.DeleteStatus != 1)
            {
                // Duplicate point GUIDs keep the first record.
                if (!relationPouintData.ContainsKey(_p.gUID))
                {
                    relationPouintData.Add(_p.gUID, _p);
                }
            }
        }

        RoomPointDto startPointDto = null;
        foreach (string pointGUID in relationPouintLinNume.Keys)
        {
            // Open ends without a live point record are ignored. Example: open ends A at x 0 and C
            // at x 500 give C.
            if (relationPouintLinNume[pointGUID] == 1 && relationPouintData.ContainsKey(pointGUID))
            {
                RoomPointDto _p1 = relationPouintData[pointGUID];
                if (startPointDto == null)
                {
                    startPointDto = _p1;
                }
                else if (startPointDto.x < _p1.x)
                {
                    startPointDto = _p1;
                }
            }
        }
        if (startPointDto != null)
        {
            // With a start point found, the mobile tip is adjusted, house drawing starts, the tip
            // image is removed, the alert is placed at the point, and drawing continues from it.
            MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(false);
            CSencesController.Instance.fnStartDrawHouse(false);
            DrawHouseImage.current.DestoryTip();
            displayMobilePointAlert(startPointDto);
            DrawHouseImage.current.ClickedCreatePoint(startPointDto.MyV2(), true);
        }
        else
        {
            // With no open end, the drag-dot popup is shown at most three times, counted through
            // ZFTools.
            if (ZFTools.getMobileAnchorFirstSetStatus() < 3)
            {
                // Turning it off and then on makes it enabled afresh even when it was already
                // active.
                MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(false);
                MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(true);
                ZFTools.setMobileAnchorFirstSetStatus(ZFTools.getMobileAnchorFirstSetStatus() + 1);
            }
        }
    }

    public void displayMobilePointAlert(RoomPointDto startPoint) 
    {
        // Shows the slider tip over a point, first panning the plan when the point is off screen.
        GameObject pointMGObj = ShareMethods.GetPointGObj(startPoint);
        if (pointMGObj != null)
        {
            Vector3 pointMPoint = GlobalObject.camera2D.WorldToScreenPoint(pointMGObj.transform.position);
            // Each axis that falls outside the screen is replaced by the screen centre. On a 1000
            // by 800 screen a point at (1200, 300) targets (500, 300); the integer division drops
            // halves, so a 1001-wide screen gives 500.
            if (!(pointMPoint.x >= 0 && pointMPoint.x <= Screen.width && pointMPoint.y >= 0 && pointMPoint.y <= Screen.height))
            {
                float pointMX = pointMPoint.x;
                float pointMY = pointMPoint.y;
                if (!(pointMPoint.x >= 0 && pointMPoint.x <= Screen.width)) {
                    pointMX = Screen.width / 2;
                }
                if (!(pointMPoint.y >= 0 && pointMPoint.y <= Screen.height)) {
                    pointMY = Screen.height / 2;
                }
                Vector2 pointScreenMPoint = new Vector2(pointMX, pointMY);
                // The target screen position is turned into a world point, and houseAnchor is
                // shifted by the gap between the point and that target, so the point lands on it.
                // The shifted position is written as camera2D local coordinates into houseAnchor's
                // local position.
                Vector3 pointHouseAnchorMPoint = GlobalObject.camera2D.ScreenToWorldPoint(new Vector3(pointScreenMPoint.x,pointScreenMPoint.y, 0));
                Vector3 houseAnchorMPoint = GlobalObject.camera2D.gameObject.transform.InverseTransformPoint(GlobalObject.houseAnchor.transform.position - (pointMGObj.transform.position - pointHouseAnchorMPoint));
                GlobalObject.houseAnchor.transform.localPosition = houseAnchorMPoint;
                // The screen position is read again after the move so the tip follows the point's
                // new place.
                pointMPoint = GlobalObject.camera2D.WorldToScreenPoint(pointMGObj.transform.position);
            }
            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.SetActive(true);
            // The tip sits 103 pixels above the point in screen space.
            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.position = new Vector3(pointMPoint.x, pointMPoint.y + 103, 0);

            foreach (UnityEngine.UI.ContentSizeFitter trans in MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.GetComponentsInChildren<UnityEngine.UI.ContentSizeFitter>())
            {
                // Forcing a layout rebuild on each ContentSizeFitter gives the tip its final size
                // in this frame instead of the next layout pass.
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate((trans.transform).GetComponent<RectTransform>());
            }
        }
    }

    public void OnTapDrawRoomPoint(Vector2 gesturePos, bool isMobileAnchor, bool isDragEnd,bool isLocalPosition = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 11");
        // Both choose markers are moved far away at each tap while drawing.
        if (GlobalObject.pointChooseState != null)
        {
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        if (GlobalObject.wallChooseState != null)
        {
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        // A right click on Windows or WebGL cancels: it drops the last placed point if there is
        // one, otherwise it refocuses the camera on all points and ends drawing, except on iOS.
        if (DrawRoomScript.drawRoomScript.isMouseRightBtnClick && (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL))
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 33");
            if (DrawRoomScript.drawRoomScript._lastPoint != null)
            {
                DrawRoomScript.drawRoomScript._lastPoint = null;
                DORBERIX.DrawRoom.ClearLastPoint();
                return;
            }
            else if (DrawRoomScript.drawRoomScript._lastPoint == null)
            {//可能因时机问题，导致_lastPoint已经为null
                ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom _lastPoint == null");
                DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
                if (!ShareMethods.CheckPlatformIsiOS())//是桌面端才可以关闭界面
                {
                    DrawRoomScript.drawRoomScript.EndDrawRoom();
                }
            }
        }
        else 
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 22");
            Vector2 anchorPoint = gesturePos;
            // Screen positions are converted to houseAnchor local space unless the caller already
            // passes a local position.
            if (!isLocalPosition) 
            {
                Vector3 pointMPoint = ShareMethods.DiliScreenToWorldPoint(gesturePos, GlobalObject.camera2D);
                anchorPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(pointMPoint);
            }
            // On iPad and Android every tap places a point. On desktop a point is placed when the
            // last hit is neither the closing button nor a wall label, or when called at drag end.
            // A closing-button hit closes the room, and a desktop tap with no hit does nothing.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android || (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.CompareTag("ClosingBtn") && !UICamera.lastHit.collider.CompareTag("ChangeWallLabel"))) //正式 绘制房间
            {
                DrawHouseImage.current.ClickedCreatePoint(anchorPoint, isMobileAnchor);
            }
            else if (isDragEnd) //绘制房间
            {
                DrawHouseImage.current.ClickedCreatePoint(anchorPoint, isMobileAnchor);
            }
            else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("ClosingBtn")) //闭合房间
            {
                OnTapIsClosing();
            }
        }
    }

    public void OnTapIsClosing()
    {
        // Only acts when the last UI hit is a ClosingBtn.
        if (UICamera.lastHit.transform == null)
        {
            return;
        }
        if (UICamera.lastHit.collider.CompareTag("ClosingBtn"))
        {
			// Without VIP status, at two or more rooms the room-limit panel opens and no room is
			// closed.
			if (!ZFTools.IsVip && ShareMethods.currentProgramData.RoomList.Count >= 2)
			{
				UIBaseManger.GetWindow<RoomFullTipPanel>().Open("");
				return;
			}

			ShareMethods.callUMEventByData("OnTapCloseRoom", null);

			// The tapped button's name matches closeBtnGUID of one closing path. Only the first
			// match is created, after which the current wall is cleared, the tip removed and, on
			// mobile draw-wall mode, the anchor button reset.
			GameObject ss = UICamera.lastHit.transform.gameObject;
            if (DrawHouseImage.current.ClosePaths != null && ss != null)
            {
                foreach (ClosePathDto _p in DrawHouseImage.current.ClosePaths)
                {
                    if (_p != null && ss.name == _p.closeBtnGUID)
                    {
                        CustomDrawCreateObj.instance.CreateClosingElectPath(_p);
                        DrawRoomScript.drawRoomScript.currentChooseWall = null;
                        DrawHouseImage.current.DestoryTip();
                        if ((ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android) && MobileUIManager.GetWindow<MobileTopBtnPanel>() != null &&
                                MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall &&
                                MobileUIManager.GetWindow<MobileTipPanel>() != null)
                        {
                            MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                        }
                        break;
                    }
                }
                // Suggestion closing points are cleared for all paths whether or not one matched.
                if (DrawHouseImage.current.ClosePaths != null) 
                {
                    CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
                }
            }
        }
    }

    public void OnTapCancel() 
    {
        // Ignored unless a room is being drawn.
        if (!DrawRoomScript.drawRoomScript.isDrawRoom) 
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapDrawRoomPoint 33");
        // Both branches refocus the camera and end drawing; the first also drops the last placed
        // point. Unlike the right-click path, this one always ends drawing, on every platform.
        if (DrawRoomScript.drawRoomScript._lastPoint != null)
        {
            DrawRoomScript.drawRoomScript._lastPoint = null;
            DORBERIX.DrawRoom.ClearLastPoint();
            DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
        else if (DrawRoomScript.drawRoomScript._lastPoint == null)
        {//可能因时机问题，导致_lastPoint已经为null
            ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom _lastPoint == null");
            DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
    }

    public void OnTapRoomFloor(string name)
    {
        // Any room selection is cleared first.
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        // Tapping a different room, or tapping when none is selected, selects it. Tapping the
        // selected room again deselects it and refocuses the camera, unless the hit was the little
        // map texture.
        if (ShareMethods.currentClickRoomGUID == "" || ShareMethods.currentClickRoomGUID != name)
        {
            RoomDto tmpFloor = ShareMethods.GetRoomDtoDataByGUID(name);

            DrawRoomScript.drawRoomScript.TapSelectRoom(tmpFloor);
        }
        else
        {
            if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
            {
                DrawRoomScript.drawRoomScript.UnselectedRoom();
                ShareMethods.currentClickRoomGUID = "";
                DrawRoomScript.drawRoomScript.currentChooseFloor = null;
                DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            }

        }
        // Tapped objects are cleared after every floor tap.
        DrawLineTo2D.current.clearAllTapGObj(); //清空所有childNode
    }
    /// <summary>
    /// 设置墙体尺寸，交给athena2DWallEdit里的函数处理
    /// </summary>
    /// <param name="size"></param>
    /// <param name="oldSize"></param>
    public void changeWallSize(int size, int oldSize) //ok
    {
        // Chooses what setWallSize moves from what is selected. With a tapped label, the label's
        // grandparent name is the wall GUID; in interior-wall marking mode the parent's name up to
        // the first underscore is used instead, so "abc_1" gives "abc".
        if (DrawRoomScript.drawRoomScript.ontapGObj != null && clickRelationAthenaWalls != null && clickRelationAthenaWalls.transform.parent != null)
        {
            string otherAthenaWallGUID = clickRelationAthenaWalls.transform.parent.parent.name;
            if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)//此处的点可能是辅助线的点 不是墙体的点
            {
                otherAthenaWallGUID = clickRelationAthenaWalls.transform.parent.name.Split('_')[0];
            }
            // A selected point is moved against the label's wall.
            if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Point") || DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("DragingPoint"))
            {
                athena2DWallEdit.setWallSize(size, AthenaPoint.getAthenaPointByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name), AthenaWall.GetAthenaWallByGUID(otherAthenaWallGUID), oldSize);
            }
            else if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Wall"))
            {
                // On mobile the first related wall found that is Unlock, or Normal with an
                // unlocked end point, is used. With one related wall the unlocked point is passed;
                // with several, that wall is passed twice.
                if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    AthenaWall unlockAthenaWall = null;
                    AthenaPoint unlockAthenaPoint = null;
                    foreach (AthenaWall w in relationAthenaWalls)
                    {
                        if (w.changeWallLock == ChangeWallLockType.Unlock)
                        {
                            unlockAthenaWall = w;
                            break;
                        }
                        if (w.changeWallLock == ChangeWallLockType.Normal)
                        {
                            if (w.StartingPointData != null && w.StartingPointData.changePointLock == ChangeWallLockType.Unlock)
                            {
                                unlockAthenaPoint = w.StartingPointData;
                                unlockAthenaWall = w;
                                break;
                            }
                            else if (w.EndingPointData != null && w.EndingPointData.changePointLock == ChangeWallLockType.Unlock)
                            {
                                unlockAthenaPoint = w.EndingPointData;
                                unlockAthenaWall = w;
                                break;
                            }
                        }
                    }
                    if (unlockAthenaPoint != null)
                    {
                        if (relationAthenaWalls.Count == 1) // 并列
                        {
                            athena2DWallEdit.setWallSize(size, unlockAthenaPoint, unlockAthenaWall, oldSize);
                        }
                        else // 非并显示列
                        {
                            athena2DWallEdit.setWallSize(size, unlockAthenaWall, unlockAthenaWall, oldSize);
                        }
                    }
                    else
                    {
                        // When nothing unlocked is found, the found wall (null if none) and the
                        // tapped wall are passed.
                        athena2DWallEdit.setWallSize(size, unlockAthenaWall, AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name), oldSize);
                    }
                }
                else
                {
                    // On desktop the tapped wall and the label's wall are passed.
                    string guid = DrawRoomScript.drawRoomScript.ontapGObj.name;
                    athena2DWallEdit.setWallSize(size, AthenaWall.GetAthenaWallByGUID(guid), AthenaWall.GetAthenaWallByGUID(otherAthenaWallGUID), oldSize);
                }
            }
        }
        else if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            // Without a label, a mobile draw in progress passes the last placed point with the
            // tapped wall; otherwise the tapped wall is passed twice.
            AthenaWall curWall = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null)
                {
                    athena2DWallEdit.setWallSize(size, DORBERIX.DrawRoom.lastPoint, curWall, oldSize);
                }
                else
                {
                    athena2DWallEdit.setWallSize(size, curWall, curWall, oldSize);
                }
            }
            else
            {
                athena2DWallEdit.setWallSize(size, curWall, curWall, oldSize);//闭合墙体线变换--
            }
        }
    }

    /// <summary>
    /// 外部调用设置墙体尺寸
    /// </summary>
    /// <param name="value"></param>
    public void ExternalSettingWallSize(string value)
    {
        // Forwards the typed value to WallSizeController unchanged.
        WallSizeController.Instance.ExternalWallSize(value);
    }
    

    /// <summary>
    /// 点击墙体标签时, 触发墙体联动算法
    /// </summary>
    /// <param name="clickGObj"></param>
    public void onTapChangeWallLabel(GameObject clickGObj, bool openInputNumberPanel = true)
    {
        // While drawing on mobile, tapping a label of an existing wall marks the alert as seen,
        // clears alerts and hands the wall GUID to DrawHouseImage, then stops here.
        if (DrawRoomScript.drawRoomScript.isDrawRoom && clickGObj != null)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (clickGObj.transform.parent != null && clickGObj.transform.parent.parent != null)
                {
                    AthenaWall curWall = AthenaWall.GetAthenaWallByGUID(clickGObj.transform.parent.parent.gameObject.name);
                    if (curWall != null)
                    {
                        if (wallSelectAlertGObjs != null)
                        {
                            ShareMethods.currentProgramData.displayedWallSelectAlert = 1;
                            clearWallSelectAlertGObjs();
                        }
                        DrawHouseImage.current.setWallSizeSelectCreateWall(curWall.GUID);
                        return;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint aaa");
        // The previous label's texture goes back to colour type 1 before the new label is
        // remembered.
        if (clickRelationAthenaWalls != null) 
        {
            UISprite sprite = clickRelationAthenaWalls.GetComponent<UISprite>();
            if (sprite != null)
            {
                UILabel label = sprite.GetComponentInChildren<UILabel>();
                WallSizeController.Instance.SetUITextureColor(label, 1);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint aaa aaa");
        clickRelationAthenaWalls = clickGObj;
        // Only labels carrying a UILabel go on to the size editor.
        if (clickRelationAthenaWalls != null && clickRelationAthenaWalls.GetComponent<UILabel>() != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 11");
            int pointDeafultValue = 0;

            // With a point selected, the default value is the sum of this wall's label and a wall
            // continuing it in a straight line through that point. For 300 and 200 the default is
            // 500. Unparsable labels count as 0.
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.CompareTag ("Point")) {
                if (clickRelationAthenaWalls.transform.parent != null && clickRelationAthenaWalls.transform.parent.parent != null)
                {
                    GameObject curWallGObj = clickRelationAthenaWalls.transform.parent.parent.gameObject;

                    AthenaWall curWall = AthenaWall.GetAthenaWallByGUID(clickRelationAthenaWalls.transform.parent.parent.gameObject.name);
                    if (DrawRoomScript.drawRoomScript.ontapGObj != null && curWall != null && curWall.StartingPointData != null && curWall.EndingPointData != null)
                    {
                        GameObject curSpriteBGObj = ShareMethods.GetSubGameObjectBySubName(curWallGObj, "Sprite_B");
                        int curVal = 0;
                        if (curSpriteBGObj != null && curSpriteBGObj.GetComponentInChildren<UILabel>() != null)
                        {
                            int.TryParse(curSpriteBGObj.GetComponentInChildren<UILabel>().text, out curVal);
                        }
                        // If the point is the wall's start, other walls at that start are checked
                        // for being collinear with this wall's end, so only a straight
                        // continuation counts; the first match is used.
                        if (DrawRoomScript.drawRoomScript.ontapGObj.name == curWall.StartingPoint)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 22");
                            List<AthenaWall> lastWalls = curWall.StartingPointData.getRelationWalls();
                            if (lastWalls.Count >= 2)
                            {
                                foreach (AthenaWall w in lastWalls)
                                {
                                    if (w != null && w.GUID != curWall.GUID)
                                    {
                                        AthenaPoint ap = w.StartingPointData;
                                        AthenaPoint ap1 = w.EndingPointData;
                                        if (ap != null && ap1 != null && DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(curWall.EndingPointData.toVector2(), ap.toVector2(), ap1.toVector2()))
                                        {
                                            GameObject otherWGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w.GUID));
                                            GameObject otherSpriteBGObj = ShareMethods.GetSubGameObjectBySubName(otherWGObj, "Sprite_B");
                                            int otherCalueLength = 0;

                                            if (otherSpriteBGObj != null && otherSpriteBGObj.GetComponentInChildren<UILabel>())
                                            {
                                                int.TryParse(otherSpriteBGObj.GetComponentInChildren<UILabel>().text, out otherCalueLength);
                                            }
                                            pointDeafultValue = curVal + otherCalueLength;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (DrawRoomScript.drawRoomScript.ontapGObj.name == curWall.EndingPoint)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 33");
                            List<AthenaWall> lastWalls = curWall.EndingPointData.getRelationWalls();
                            if (lastWalls.Count >= 2)
                            {
                                foreach (AthenaWall w in lastWalls)
                                {
                                    if (w != null && w.GUID != curWall.GUID)
                                    {
                                        AthenaPoint ap = w.StartingPointData;
                                        AthenaPoint ap1 = w.EndingPointData;
                                        if (ap != null && ap1 != null && DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(curWall.StartingPointData.toVector2(), ap.toVector2(), ap1.toVector2()))
                                        {
                                            GameObject otherWGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w.GUID));
                                            GameObject otherSpriteBGObj = ShareMethods.GetSubGameObjectBySubName(otherWGObj, "Sprite_B");
                                            int otherCalueLength = 0;

                                            if (otherSpriteBGObj != null && otherSpriteBGObj.GetComponentInChildren<UILabel>())
                                            {
                                                int.TryParse(otherSpriteBGObj.GetComponentInChildren<UILabel>().text, out otherCalueLength);
                                            }
                                            pointDeafultValue = curVal + otherCalueLength;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if(ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                // While drawing on mobile, the walls at the last point become the related walls. A
                // single one is set to Normal and the end at the last point unlocked, so a typed
                // length moves that end.
                if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null) {
                    relationAthenaWalls = DORBERIX.DrawRoom.lastPoint.getRelationWalls();
                    if (relationAthenaWalls.Count == 1)
                    {
                        relationAthenaWalls[0].changeWallLock = ChangeWallLockType.Normal;
                        if (relationAthenaWalls[0].StartingPointData != null && relationAthenaWalls[0].EndingPointData != null)
                        {
                            if (relationAthenaWalls[0].StartingPoint == DORBERIX.DrawRoom.lastPoint.GUID) {
                                relationAthenaWalls[0].StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                            }
                            else
                            {
                                relationAthenaWalls[0].EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00 44");
            UILabel curLabel = clickRelationAthenaWalls.GetComponent<UILabel>();
            // The size editor opens on this label with the computed default, and the selection
            // alert is marked as seen.
            WallSizeController.Instance.InitLabelCompent(curLabel, false, pointDeafultValue, openInputNumberPanel);
            if (wallSelectAlertGObjs != null)
            {
                ShareMethods.currentProgramData.displayedWallSelectAlert = 1;
                clearWallSelectAlertGObjs();
            }

        }
    }

    /// <summary>
    /// 单点击出发墙体 点 中线的处理
    /// </summary>
    /// <param name="gesture"></param>
    public void OnTapWallOrPoint(TapGesture gesture)
    {
        // The tip is hidden on every tap.
        ChangeWallTip.SetActive(false);
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 00");
        // Label taps are handled first and end here.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject != null && UICamera.lastHit.collider.CompareTag("ChangeWallLabel")) {
            onTapChangeWallLabel(UICamera.lastHit.collider.gameObject);
            return;
        }
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android )
        {
            GameObject wallLockGObj = null;
            // On mobile, a lock icon under the tap (tag 2DWallLock) toggles lock states among the
            // related walls, refreshes their visuals and ends here.
            foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(gesture.Position, GlobalObject.camera2D), 1000f))
            {
                if (hit.collider != null && hit.collider.gameObject != null)
                {
                    if (hit.collider.CompareTag("2DWallLock"))
                    {
                        wallLockGObj = hit.collider.gameObject;
                        break;
                    }
                }
            }
            if (wallLockGObj != null && relationAthenaWalls != null)
            {
                String clickGUID = null;
                // Point lock icons are children of the point, so the parent's name is the point
                // GUID.
                if (wallLockGObj.name.Contains("PointLock"))
                {
                    if (wallLockGObj.transform.parent != null)
                    {
                        String clickPointGUID = wallLockGObj.transform.parent.name;
                        // With a single related wall its two end points flip together: the tapped
                        // end becomes Unlock when it was Lock and the other end Lock; otherwise
                        // the tapped end becomes Lock and the other Unlock.
                        if (relationAthenaWalls.Count == 1)
                        {
                            AthenaWall curWall = relationAthenaWalls[0];
                            if (curWall.StartingPointData != null && curWall.StartingPointData.GUID == clickPointGUID && curWall.EndingPointData != null)
                            {
                                if (curWall.StartingPointData.changePointLock == ChangeWallLockType.Lock)
                                {
                                    curWall.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                    curWall.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                                }
                                else
                                {
                                    curWall.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                    curWall.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                }
                            }
                            else if (curWall.EndingPointData != null && curWall.EndingPointData.GUID == clickPointGUID && curWall.StartingPointData != null)
                            {
                                if (curWall.EndingPointData.changePointLock == ChangeWallLockType.Lock)
                                {
                                    curWall.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                    curWall.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                }
                                else
                                {
                                    curWall.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                    curWall.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                                }
                            }
                        }
                        else
                        {
                            // With several walls, the first wall with both end points that touches
                            // the tapped point is set Normal. Its tapped end toggles between
                            // Unlock and Lock and its far end becomes Normal.
                            for(int i = 0; i < relationAthenaWalls.Count; i ++)
                            {
                                AthenaWall curWall = relationAthenaWalls[i];
                                if (curWall.StartingPointData != null && curWall.EndingPointData != null)
                                {
                                    if (curWall.StartingPoint == clickPointGUID || curWall.EndingPoint == clickPointGUID)
                                    {
                                        curWall.changeWallLock = ChangeWallLockType.Normal;
                                        Boolean flag = false;
                                        if (curWall.StartingPoint == clickPointGUID)
                                        {
                                            if (curWall.StartingPointData.changePointLock == ChangeWallLockType.Unlock)
                                            {
                                                curWall.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                                curWall.EndingPointData.changePointLock = ChangeWallLockType.Normal;
                                            }
                                            else
                                            {
                                                curWall.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                                curWall.EndingPointData.changePointLock = ChangeWallLockType.Normal;
                                                flag = true;
                                            }
                                        }
                                        else if (curWall.EndingPoint == clickPointGUID)
                                        {
                                            if (curWall.EndingPointData.changePointLock == ChangeWallLockType.Unlock)
                                            {
                                                curWall.StartingPointData.changePointLock = ChangeWallLockType.Normal;
                                                curWall.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                                            }
                                            else
                                            {
                                                curWall.StartingPointData.changePointLock = ChangeWallLockType.Normal;
                                                curWall.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                                flag = true;
                                            }
                                        }
                                        // Newly unlocking the point locks every other related
                                        // wall. Locking it passes Unlock to the next wall in the
                                        // list, wrapping to the first: with three walls, index 2
                                        // passes to index 0.
                                        if (flag == true)
                                        {
                                            foreach (AthenaWall w in relationAthenaWalls)
                                            {
                                                if (w.GUID != curWall.GUID)
                                                {
                                                    w.changeWallLock = ChangeWallLockType.Lock;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            AthenaWall unlockAthenaWall = null;
                                            if (i == relationAthenaWalls.Count - 1)
                                            {
                                                unlockAthenaWall = relationAthenaWalls[0];
                                            }
                                            else
                                            {
                                                unlockAthenaWall = relationAthenaWalls[i + 1];
                                            }
                                            unlockAthenaWall.changeWallLock = ChangeWallLockType.Unlock;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Wall lock icons are children of the wall, so the parent's name is the wall
                    // GUID.
                    if (wallLockGObj.transform.parent != null)
                    {
                        clickGUID = wallLockGObj.transform.parent.gameObject.name;
                        for (int i = 0; i < relationAthenaWalls.Count; i++)
                        {
                            AthenaWall w = relationAthenaWalls[i];
                            if(w.GUID == clickGUID)
                            {
                                // Locking an unlocked wall passes the unlock to the next wall,
                                // wrapping to the first. A next wall not in Normal state is
                                // unlocked directly. A Normal one is unlocked when both its ends
                                // are shared with other walls; otherwise its free end, used by
                                // that wall alone, is unlocked.
                                if (w.changeWallLock == ChangeWallLockType.Unlock)
                                {
                                    w.changeWallLock = ChangeWallLockType.Lock;
                                    AthenaWall unlockAthenaWall = null;
                                    if (i == relationAthenaWalls.Count - 1)
                                    {
                                        unlockAthenaWall = relationAthenaWalls[0];
                                    }
                                    else
                                    {
                                        unlockAthenaWall = relationAthenaWalls[i + 1];
                                    }
                                    if (unlockAthenaWall.changeWallLock != ChangeWallLockType.Normal)
                                    {
                                        unlockAthenaWall.changeWallLock = ChangeWallLockType.Unlock;
                                    }
                                    else
                                    {
                                        if (unlockAthenaWall.StartingPointData != null && unlockAthenaWall.StartingPointData.getRelationWalls().Count > 1 && unlockAthenaWall.EndingPointData != null && unlockAthenaWall.EndingPointData.getRelationWalls().Count > 1) {
                                            unlockAthenaWall.changeWallLock = ChangeWallLockType.Unlock;
                                        }
                                        else if (unlockAthenaWall.StartingPointData != null && unlockAthenaWall.StartingPointData.getRelationWalls().Count == 1) {
                                            unlockAthenaWall.changeWallLock = ChangeWallLockType.Normal;
                                            unlockAthenaWall.StartingPointData.changePointLock = ChangeWallLockType.Unlock;
                                        }
                                        else if (unlockAthenaWall.EndingPointData != null && unlockAthenaWall.EndingPointData.getRelationWalls().Count == 1)
                                        {
                                            unlockAthenaWall.changeWallLock = ChangeWallLockType.Normal;
                                            unlockAthenaWall.EndingPointData.changePointLock = ChangeWallLockType.Unlock;
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    // Tapping a locked or Normal wall unlocks it and locks the
                                    // others: non-Normal walls directly, and Normal ones as a
                                    // whole if both ends are shared, else at their free end.
                                    w.changeWallLock = ChangeWallLockType.Unlock;
                                    foreach(AthenaWall otherAthenaWall in relationAthenaWalls)
                                    {
                                        if (otherAthenaWall.GUID != clickGUID)
                                        {
                                            if (otherAthenaWall.changeWallLock != ChangeWallLockType.Normal)
                                            {
                                                otherAthenaWall.changeWallLock = ChangeWallLockType.Lock;
                                            }
                                            else
                                            {
                                                if (otherAthenaWall.StartingPointData != null && otherAthenaWall.StartingPointData.getRelationWalls().Count > 1 && otherAthenaWall.EndingPointData != null && otherAthenaWall.EndingPointData.getRelationWalls().Count > 1)
                                                {
                                                    otherAthenaWall.changeWallLock = ChangeWallLockType.Lock;
                                                }
                                                else if (otherAthenaWall.StartingPointData != null && otherAthenaWall.StartingPointData.getRelationWalls().Count == 1) {
                                                    otherAthenaWall.changeWallLock = ChangeWallLockType.Normal;
                                                    otherAthenaWall.StartingPointData.changePointLock = ChangeWallLockType.Lock;
                                                }
                                                else if(otherAthenaWall.EndingPointData != null && otherAthenaWall.EndingPointData.getRelationWalls().Count == 1)
                                                {
                                                    otherAthenaWall.changeWallLock = ChangeWallLockType.Normal;
                                                    otherAthenaWall.EndingPointData.changePointLock = ChangeWallLockType.Lock;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Visuals follow the new lock states before returning.
                changeWallLockStatus();
                return;
            }
        }
        // A wall tap on mobile clears the old relations, selects the wall from the last hit and
        // opens the wall-edit menu. Its position is the tap as screen fractions from the top-left:
        // a pointer at (300, 600) on 1200 by 800 gives X 0.25 and Y 0.25.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject != null && UICamera.lastHit.collider.CompareTag("Wall"))
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint bbb");
                clearRealtionAthenaWalls();
                setWallChooseStatus(null, false);

                ShowMenuControllerDto showTopView = new ShowMenuControllerDto()
                {
                    MenuType = ActionTopViewType.WallEditType,
                    MenuMsg = "",
                    MenuLocation = new ShowMenuControllerPointDto()
                };
                Vector3 pointerMPosition = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
                showTopView.MenuLocation.X = pointerMPosition.x / Screen.width;
                showTopView.MenuLocation.Y = (Screen.height - pointerMPosition.y) / Screen.height;
                string showTopViewJson = JsonConvert.SerializeObject(showTopView);
                CSencesController.Instance.fnShowMenuController(showTopViewJson);
            }
            else
            {
                // On desktop the same clearing and selection are followed by OnTapWall with no
                // size-change GUIDs.
                clearRealtionAthenaWalls();
                setWallChooseStatus(null, false);
                OnTapWall(null, null, null);
            }
        }
        else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject != null && UICamera.lastHit.collider.CompareTag("Point"))
        {
            // A point tap clears old relations before selecting the point; taps on anything else
            // only clear.
            clearRealtionAthenaWalls();
            OnTapPoint(UICamera.lastHit.collider.gameObject, null);
        }
        else
        {
            clearRealtionAthenaWalls();
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint end");
    }

    /// <summary>
    /// 点击点 由点击点触发的
    /// </summary>
    /// <param name="tapGObj">点击点</param>
    public void OnTapPoint(GameObject tapGObj, AthenaWall athenaWall)
    {
        // Selects a point: marks it as tapped and chosen, moves the choose marker onto it,
        // enlarges its collider and starts the related-wall refresh.
        if (tapGObj == null) 
        {
            return;
        }
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33");
            DrawRoomScript.drawRoomScript.ontapGObj = tapGObj; //2017/1/18 bug fix tag是  Point 才能执行
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point");
            DrawRoomScript.drawRoomScript.currentChoosePoint = tapGObj;
            if (GlobalObject.pointChooseState != null && GlobalObject.pointChooseState.transform != null && DrawRoomScript.drawRoomScript.currentChoosePoint != null && DrawRoomScript.drawRoomScript.currentChoosePoint.transform != null)
			{
                GlobalObject.pointChooseState.transform.localPosition = DrawRoomScript.drawRoomScript.currentChoosePoint.transform.localPosition; // set the src and other
            }
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point aa");
            // A DragingPoint-tagged point gets a zero-size marker; other points get the selected
            // size at depth 110.
            if (tapGObj.CompareTag("DragingPoint")) 
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point bb");
                if (GlobalObject.pointChooseState != null && GlobalObject.pointChooseState.transform.GetComponent<UIWidget>() != null)
                {
                    GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().width = 0;
                    GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().height = 0;
                }
            }
            else 
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider.tag == Point cc");
                if (GlobalObject.pointChooseState != null && GlobalObject.pointChooseState.transform.GetComponent<UIWidget>() != null)
                {
                    GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().width = PlatformDefaultValue.pointSelectedSize;
                    GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().height = PlatformDefaultValue.pointSelectedSize;
                    GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().depth = 110;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage ("OnTap UICamera.lastHit.collider.tag == Point 11"); 
            // Without a BoxCollider on the point nothing further runs, so no refresh or menu
            // follows.
            BoxCollider cpp = DrawRoomScript.drawRoomScript.currentChoosePoint.GetComponent<BoxCollider>();
            if (cpp != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 aa");
                // Enlarging the collider makes the selected point easier to hit for the drag that
                // may follow.
                cpp.size = new Vector3(PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, -15);
                DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;
                if (DrawRoomScript.drawRoomScript.ontapGObj != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 bb");
                    // The refresh starts now but waits one frame, so it runs after this method
                    // returns.
                    StartCoroutine(refreshRelationAthenaWallsByPoint(tapGObj.name, athenaWall));
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        // The split-point menu reads the point from UICamera.lastHit, not from
                        // tapGObj, and only opens when canDeleteCenterPoint allows it.
                        AthenaPoint _p = AthenaPoint.getAthenaPointByGUID(UICamera.lastHit.collider.gameObject.name);
                        if (_p != null)
                        {
                            if (_p.canDeleteCenterPoint())
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 cc");
                                ShowMenuControllerDto showTopView = new ShowMenuControllerDto()
                                {
                                    MenuType = ActionTopViewType.ClickSplitPointType,
                                    MenuMsg = "",
                                    MenuLocation = new ShowMenuControllerPointDto()
                                };
                                Vector3 pointerMPosition = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
                                showTopView.MenuLocation.X = pointerMPosition.x / Screen.width;
                                showTopView.MenuLocation.Y = (Screen.height - pointerMPosition.y) / Screen.height;
                                string showTopViewJson = JsonConvert.SerializeObject(showTopView);
                                CSencesController.Instance.fnShowMenuController(showTopViewJson);
                                ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 33 dd");
                            }
                        }
                    }
                }
            }
        }
    }

    public IEnumerator refreshRelationAthenaWallsByPoint(string pointGUID, AthenaWall athenaWall) 
    {
		// Restyles the labels of all walls meeting a point. Old alerts go first; the one-time hint
		// shows only for the zh-hans language, but the flag is reset either way.
		clearWallSelectAlertGObjs();
        if (ZFTools.getShowWallSelectAlertStringStatus() == 1)
        {
            if (CSencesController.curLanguageStr.ToLower() == "zh-hans")
            {
                ChangeWallTip.SetActive(true);
            }
            ZFTools.setShowWallSelectAlertStringStatus(0);
        }

        // Waiting until the end of the frame lets the tap handling finish before the related walls
        // are rebuilt.
        yield return new WaitForEndOfFrame();
        if (relationAthenaWalls != null)
        {
            relationAthenaWalls.Clear();
        }
        // An unknown or empty point GUID leaves the list empty, and nothing is restyled.
        if (!string.IsNullOrEmpty(pointGUID))
        {
            if (AthenaPoint.getAthenaPointByGUID(pointGUID) != null)
            {
                AthenaPoint curPoint = AthenaPoint.getAthenaPointByGUID(pointGUID);
                relationAthenaWalls = curPoint.getRelationWalls();
            }
        }
        if (relationAthenaWalls != null && relationAthenaWalls.Count > 0)
        {
            String clickWallGUID = null;//点击的墙体Guid
            // The passed wall is highlighted only when it is among the point's walls.
            if (athenaWall != null)
            {
                foreach(AthenaWall w in relationAthenaWalls)
                {
                    if (w != null)
                    {
                        if (w.GUID == athenaWall.GUID)
                        {
                            clickWallGUID = w.GUID;
                            break;
                        }
                    }
                }
            }
            foreach (AthenaWall w in relationAthenaWalls)
            {
                if (w != null)
                {
                    GameObject wGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w.GUID));
                    if (wGObj != null)
                    {
                        // In interior-wall marking mode, WallWithinController restyles the label
                        // instead.
                        if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)//特殊处理，墙内辅助线
                        {
                            WallWithinController.current.changeLenghtLabelStatus(w.GUID, true, clickWallGUID);
                        }
                        else
                        {
                        GameObject spriteBgGObj = ShareMethods.GetSubGameObjectBySubName(wGObj, "Sprite_B");
                        if (spriteBgGObj != null)
                        {
                            BoxCollider box = spriteBgGObj.GetComponent<BoxCollider>();
                            Vector3 box_size = box.size;
                            // The label collider gets the configured height and takes the old y
                            // size as its depth.
                            box.size = new Vector3(box_size.x, PlatformDefaultValue.wallLabelHeight, box_size.y); // 点击后 框框排序要大  宽度不能变 

                            // On Windows and WebGL, a further shareMethods condition replaces that
                            // height with its own value.
                            if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                            {
                                if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                                {
                                    box.size = new Vector3(box_size.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, box_size.y);
                                }
                            }

                            UISprite sprite = spriteBgGObj.GetComponent<UISprite>();

                            if (sprite != null)
                            {
                                UILabel label = sprite.GetComponentInChildren<UILabel>();
                                label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                                // The ChangeWallLabel tag routes the next tap on this label to
                                // onTapChangeWallLabel, and z -30 puts it in front of the wall
                                // colliders.
                                label.transform.tag = "ChangeWallLabel";
                                label.transform.localPosition = new Vector3(0, 0, -30); //点击后 距离调大点 [电脑端不需要] 选中的墙体mobile点击迅速回到选中的，而非重选的
                                label.depth = 19;
                                label.GetComponentInChildren<UITexture>().depth = 18;
                                label.GetComponent<BoxCollider>().enabled = true; //2017/1/17 改完标签enbale 失效 固用完桥 进行恢复 这里是触摸屏墙的关键，去除m后的文本不允许编辑，这是必然的，涉及到换算逻辑，确定赞之后 可以确定不允许编辑
                                String newStringText = label.text;
                                // The text is cut at the first 'm', so "350mm" becomes "350" and
                                // plain "350" is unchanged; the background width is then
                                // characters times wallLabelwidth, three widths for "350".
                                newStringText = newStringText.Split('m')[0];

                                label.text = newStringText;
                                WallSizeController.Instance.SetUITextureColor(label, 1);
                                GameObject label_bgInfo = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
                                if (label_bgInfo != null)
                                {
                                    label_bgInfo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); //点击墙体线 时 墙体线 标签放大
                                    label_bgInfo.GetComponent<UIWidget>().width = newStringText.Length * PlatformDefaultValue.wallLabelwidth;
                                    label_bgInfo.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                                }

                                //点击墙壁线本身，绿色显示 ，创建墙壁后 再变回灰色
                                if (clickWallGUID != null)
                                {
                                    // Only the highlighted wall's label turns the brand green with
                                    // a full-white texture.
                                    if (w.GUID == clickWallGUID)
                                    {
                                        UITexture targetTexture = label.gameObject.transform.GetComponentInChildren<UITexture>();
                                        if (targetTexture != null)
                                        {
                                            label.color = ShareMethods.shareMethods.BrandGreen;
                                            targetTexture.color = new Color(1, 1, 1, 1); //设置网格材质[刷子显示]
                                        }
                                    }
                                }

                                // While the alert has not been seen, each restyled label gets an
                                // alert animation.
                                if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
                                {
                                     createWallSelectAlertGObjs(label_bgInfo);
                                }
                            }
                        }
                        }
                    }
                }
            }
        }
	}


	public IEnumerator refreshRelationAthenaWalls(string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID )
    {
		// Same restyling as the point version, but the walls come from getCanBeModifiyWalls for
		// the tapped wall after the end-of-frame wait.
		clearWallSelectAlertGObjs();
        if (ZFTools.getShowWallSelectAlertStringStatus() == 1)
        {
            if (CSencesController.curLanguageStr.ToLower() == "zh-hans")
            {
                ChangeWallTip.SetActive(true);
            }
            ZFTools.setShowWallSelectAlertStringStatus(0);
        }

        yield return new WaitForEndOfFrame();
        if (relationAthenaWalls != null) {
            relationAthenaWalls.Clear();
        }
        AthenaWall tmp1 = null;
        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
            tmp1 = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
            relationAthenaWalls = athena2DWallEdit.getCanBeModifiyWalls(tmp1);
        }
        if (relationAthenaWalls != null && relationAthenaWalls.Count > 0)
        {
            String clickWallGUID = null; //点击的墙体
            // A highlighted wall is picked only when all three GUIDs are given. An exact GUID
            // match is tried first; if none, the first wall sharing an end point with the given
            // start or end is used.
            if (changeSizeWallGUID != null && changeSizeWallSPGUID != null && changeSizeWallEPGUID != null) 
            {
                // 第一次找最接近的
                foreach (AthenaWall w in relationAthenaWalls)
                {
                    if (w.GUID == changeSizeWallGUID)
                    {
                        clickWallGUID = w.GUID;
                        break;
                    }
                }
                // 第二次去找起点和终点重合的

                if (clickWallGUID == null)
                {
                    foreach (AthenaWall w in relationAthenaWalls)
                    {
                        if (w.StartingPoint == changeSizeWallSPGUID || w.StartingPoint == changeSizeWallEPGUID)
                        {
                            clickWallGUID = w.GUID;
                            break;
                        }
                        else if (w.EndingPoint == changeSizeWallSPGUID || w.EndingPoint == changeSizeWallEPGUID)
                        {
                            clickWallGUID = w.GUID;
                            break;
                        }
                    }
                }
            }
            foreach (AthenaWall w1 in relationAthenaWalls)
            {
                GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w1.GUID));
                if (wallGObj != null)
                {
                    // Each wall's label is styled as in the point refresh: larger collider, front
                    // position, cut text and, for the picked wall, green.
                    if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
                    {
                        WallWithinController.current.changeLenghtLabelStatus(w1.GUID, true, clickWallGUID);
                    }
                    else
                    {
                    GameObject spriteBGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");
                    if (spriteBGObj != null)
                    {
                        BoxCollider box = spriteBGObj.GetComponent<BoxCollider>();
                        Vector3 box_size = box.size;
                        box.size = new Vector3(box_size.x, PlatformDefaultValue.wallLabelHeight, box_size.y);//2016/11/25 点击后 框框排序要大  宽度不能变
                        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                        {
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                            {
                                box.size = new Vector3(box_size.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, box_size.y);
                            }
                        }

                        UISprite sprite = spriteBGObj.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            UILabel label = sprite.GetComponentInChildren<UILabel>();
                            label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                            label.transform.tag = "ChangeWallLabel";
                            label.transform.localPosition = new Vector3(0, 0, -30); //点击后 距离调大点 [电脑端不需要] 选中的墙体mobile点击迅速回到选中的，而非重选的
                            label.depth = 19;
                            label.GetComponentInChildren<UITexture>().depth = 18;                           
                            label.GetComponent<BoxCollider>().enabled = true; //2017/1/17 改完标签enbale 失效 固用完桥 进行恢复 这里是触摸屏墙的关键，去除m后的文本不允许编辑，这是必然的，涉及到换算逻辑，确定赞之后 可以确定不允许编辑
                            String newStringText = label.text;
                            newStringText = newStringText.Split('m')[0];
                            label.text = newStringText;
                            WallSizeController.Instance.SetUITextureColor(label, 1);//设置刷子绿色
                            GameObject label_bgInfo = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
                            if (label_bgInfo != null)
                            {
                                label_bgInfo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); //点击墙体线 时 墙体线 标签放大
                                label_bgInfo.GetComponent<UIWidget>().width = newStringText.Length * PlatformDefaultValue.wallLabelwidth;
                                label_bgInfo.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                            }

                            //点击墙壁线本身，绿色显示 ，创建墙壁后 再变回灰色
                            if (clickWallGUID != null)
                            {
                                if (w1.GUID == clickWallGUID)
                                {
                                    UITexture targetTexture = label.gameObject.transform.GetComponentInChildren<UITexture>();
                                    if (targetTexture != null)
                                    {
                                        label.color = ShareMethods.shareMethods.BrandGreen;
                                        targetTexture.color = new Color(1, 1, 1, 1); //设置网格材质[刷子显示]
                                    }
                                }
                            }

                            if(ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
                            {
                                createWallSelectAlertGObjs(label_bgInfo);
                            }
                        }
                    }
                    }
                }
            }
        }
	}

	public void saveRelationAthenaWalls() 
    {
        // Fresh snapshot lists are made on every call, replacing any earlier one. Walls and their
        // end points are stored as clones so later lock edits on the live objects don't reach
        // them.
        oldRelationAthenaWalls = new List<AthenaWall>();
        oldRelationAthenaPoints = new List<AthenaPoint>();
        if (relationAthenaWalls != null)
        {
            foreach (AthenaWall w1 in relationAthenaWalls)
            {
                oldRelationAthenaWalls.Add(w1.Clone());
                if (w1.StartingPointData != null)
                {
                    if (!oldRelationAthenaPoints.Contains(w1.StartingPointData))
                    {
                        oldRelationAthenaPoints.Add(w1.StartingPointData.Clone());
                    }
                }
                if (w1.EndingPointData != null)
                {
                    if (!oldRelationAthenaPoints.Contains(w1.EndingPointData))
                    {
                        oldRelationAthenaPoints.Add(w1.EndingPointData.Clone());
                    }
                }
            }
        }
    }

    public void showMobileWallThicknessInput(GameObject wallGObj) //点击 设置墙厚度 触发弹出移动端的键盘
    {
        // Needs a selected wall and its data record; otherwise nothing opens.
        if (DrawRoomScript.drawRoomScript.currentChooseWall == null)
        {
            return;
        }
        RoomWallDto currentWallData = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
        if (currentWallData == null) 
        {
            return;
        }
        // The stored value is shown doubled and times ten: a stored 12 shows as "240".
        // mobileWallSetThickness reverses this.
        string beginThickness = (currentWallData.thickness * 2 * 10).ToString();
        // The confirm callback passes the typed text and the old thickness; the cancel callback
        // does nothing.
        InputNumberPanel.Instance.Open((n) => 
        {
            mobileWallSetThickness(n, currentWallData.thickness);
        }, beginThickness, (n) => 
        {
        }, 1000, 10);
    }

    public void mobileWallSetThickness(string wallThickness, double beginThickness) 
    {
        if (DrawRoomScript.drawRoomScript.currentChooseWall == null)
        {
            return;
        }
        float wallWidthDec;
        // The typed value is halved and divided by ten: "240" gives 12. Unparsable text falls back
        // to 5, which would show as 100.
        if (Single.TryParse(wallThickness, out wallWidthDec)) {
            wallWidthDec = (float)wallWidthDec / 2 / 10;//common/2
        }
        else {
            wallWidthDec = 5f;
        }
        DrawRoomScript.drawRoomScript.SetWallThickness(DrawRoomScript.drawRoomScript.currentChooseWall.name, wallWidthDec, true, beginThickness);
    }

    /// <summary>
    /// 选中墙体时，刷新相关墙体的长度标签，联动算法和标签状态修改时
    /// </summary>
    public IEnumerator refreshRelationAthenaWalls(bool openInputNumberPanel = true)
    {
        // Only runs while a wall is selected; the hint shows on first use, without the language
        // check of the other refreshes.
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            clearWallSelectAlertGObjs();
            if (ZFTools.getShowWallSelectAlertStringStatus() == 1)
            {
                ChangeWallTip.SetActive(true);
                ZFTools.setShowWallSelectAlertStringStatus(0);
            }

            // 老代码去mb 去除最后一个, 2017/1/19 突然发现刷新的时候有影响, 让 去掉的 取消, 操作有出现乱数字情况 click open then imput key move 布局 then click the save but 会丢失原始的东西
            yield return new WaitForEndOfFrame();
            if (relationAthenaWalls != null)
            {
                relationAthenaWalls.Clear();
            }

            Debug.Log("222 refreshRelationAthenaWalls ");
            // The selection is checked again because it may have been cleared during the wait.
            if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {

                AthenaWall tmp1 = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
                // Only the selected wall's label is restyled here, the same way as in the other
                // refreshes.
                GameObject wallGObj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "Sprite_B");
                if (wallGObj != null)
                {
                    BoxCollider box = wallGObj.GetComponent<BoxCollider>();
                    Vector3 box_size = box.size;
                    box.size = new Vector3(box_size.x, PlatformDefaultValue.wallLabelHeight, box_size.y); // 点击后 框框排序要大  宽度不能变
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                    {
                        if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                        {
                            box.size = new Vector3(box_size.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, box_size.y);
                        }
                    }

                    UISprite label_chooseState = wallGObj.GetComponent<UISprite>();

                    if (label_chooseState != null)
                    {

                        UILabel label = label_chooseState.GetComponentInChildren<UILabel>();
                        label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                        label.transform.tag = "ChangeWallLabel";
                        label.transform.localPosition = new Vector3(0, 0, -30); //点击后 距离调大点 [电脑端不需要] 选中的墙体mobile点击迅速回到选中的，而非重选的
                        label.depth = 19;
                        label.GetComponentInChildren<UITexture>().depth = 18;
                        label.GetComponent<BoxCollider>().enabled = true; //2017/1/17 改完标签enbale 失效 固用完桥 进行恢复 这里是触摸屏墙的关键 去除m后的文本不允许编辑，这是必然的，涉及到换算逻辑，确定赞之后 可以确定不允许编辑
                        String newStringText = label.text;
                        newStringText = newStringText.Split('m')[0];

                        label.text = newStringText;
                        WallSizeController.Instance.SetUITextureColor(label, 1);

                        GameObject label_bgInfo = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
                        if (label_bgInfo != null)
                        {
                            label_bgInfo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); // 点击墙体线 时 墙体线 标签放大
                            label_bgInfo.GetComponent<UIWidget>().width = newStringText.Length * PlatformDefaultValue.wallLabelwidth;
                            label_bgInfo.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                        }
                        if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0)
                        {
                            createWallSelectAlertGObjs(label_bgInfo);
                        }

                        // The restyled label then becomes the active label; openInputNumberPanel
                        // false restyles it without opening the number panel.
                        onTapChangeWallLabel(label.gameObject, openInputNumberPanel);
                    }
                }

                // The related walls are copied into a new list from getCanBeModifiyWalls.
                relationAthenaWalls = new List<AthenaWall>(athena2DWallEdit.getCanBeModifiyWalls(tmp1));
                if (oldRelationAthenaWalls != null) {
                    // Lock states are copied back from the snapshot only when the counts match and
                    // every snapshot GUID is present, matching walls and end points by GUID. The
                    // snapshot is dropped whenever the counts match, and kept when they differ.
                    if (oldRelationAthenaWalls.Count == relationAthenaWalls.Count)
                    {
                        int num = 0;
                        foreach (AthenaWall w in oldRelationAthenaWalls)
                        {
                            foreach (AthenaWall w1 in relationAthenaWalls)
                            {
                                if (w1.GUID == w.GUID)
                                {
                                    num++;
                                    break;
                                }
                            }
                        }
                        if (num == oldRelationAthenaWalls.Count)
                        {
                            foreach (AthenaWall w in relationAthenaWalls)
                            {
                                foreach (AthenaWall oldW in oldRelationAthenaWalls)
                                {
                                    if (w.GUID == oldW.GUID)
                                    {
                                        w.changeWallLock = oldW.changeWallLock;
                                        foreach (AthenaPoint _p in oldRelationAthenaPoints)
                                        {
                                            if (_p != null && _p.GUID == w.StartingPointData.GUID)
                                            {
                                                w.StartingPointData.changePointLock = _p.changePointLock;
                                            }
                                            else if (_p != null && _p.GUID == w.EndingPointData.GUID)
                                            {
                                                w.EndingPointData.changePointLock = _p.changePointLock;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        oldRelationAthenaWalls.Clear();
                        oldRelationAthenaWalls = null;
                        oldRelationAthenaPoints.Clear();
                        oldRelationAthenaPoints = null;
                    }
                }
                // Applies the lock visuals for the resulting states.
                changeWallLockStatus();
            }
            
        }
        // Returning 0 ends the coroutine on the next frame.
        yield return 0;
    }

    // 2017/6/29 添加墙体锁定相关代码
    #region ChangeWallLock
    private void changeWallLockStatus(){ //更新墙体标签状态
        // Only iPad and Android show lock visuals. Each related wall's end points are styled
        // first, then the wall by its lock state.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            AthenaWall curAthenaWall = null;
            if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                curAthenaWall = AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
            }
            foreach (AthenaWall w in relationAthenaWalls) //更新
            {
                if (w.StartingPointData != null)
                {
                    setPointLockStatus(w.StartingPointData);
                }
                if (w.EndingPointData != null)
                {
                    setPointLockStatus(w.EndingPointData);
                }
                GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w.GUID));
                if (wallGObj != null)
                {
                    GameObject LockLineGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "LockLine");
                    GameObject LockGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Lock");
                    GameObject spriteBGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");
                    string tagName = "2DWallLock";
                    switch (w.changeWallLock)
                    {
                        case ChangeWallLockType.Lock:
							setWallLockStatus(wallGObj, LockGObj, LockLineGObj, spriteBGObj, w, curAthenaWall, out tagName);
                            break;
                        case ChangeWallLockType.Unlock:
							setWallUnlockStatus(wallGObj, LockGObj, LockLineGObj, spriteBGObj, w, curAthenaWall, out tagName);
                            break;
                        default:
							setWallDefaultStatus(wallGObj, LockGObj, LockLineGObj, spriteBGObj, w, curAthenaWall, out tagName);
                            break;
                    }
                    // The BOX child takes the tag chosen by the state, so taps on locked or
                    // unlocked walls arrive as 2DWallLock hits and Normal walls as Wall hits.
                    GameObject BOXGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "BOX");
                    if (BOXGObj != null && BOXGObj.GetComponent<BoxCollider>() != null)
                    {
                        BOXGObj.tag = tagName;
                    }
                }
            }
        }
    }

    // 2017/6/29 添加点锁定相关代码
    private void setPointLockStatus(AthenaPoint _p) 
    {
        // Styles a point's lock icon. Lock and Unlock disable the point's own collider and enable
        // the 100 by 100 icon collider, so taps reach the icon; Normal does the reverse and hides
        // the icon.
        GameObject pointGObj = ShareMethods.GetPointGObj(_p);
        if (pointGObj != null)
        {
            GameObject pointSGObj = ShareMethods.GetSubGameObjectBySubName(pointGObj, "PointLock");
            if (pointSGObj != null)
            {
                pointSGObj.GetComponent<BoxCollider>().size = new Vector2(100f, 100f);
                pointSGObj.tag = "2DWallLock";
                switch (_p.changePointLock)
                {
                    case ChangeWallLockType.Lock:
                        pointGObj.GetComponent<BoxCollider>().enabled = false;
                        pointSGObj.GetComponent<BoxCollider>().enabled = true;
                        pointSGObj.SetActive(true);
                        pointSGObj.GetComponent<UISprite>().spriteName = "lock";
                        pointSGObj.GetComponent<UISprite>().depth = 101;
                        break;
                    case ChangeWallLockType.Unlock:
                        pointGObj.GetComponent<BoxCollider>().enabled = false;
                        pointSGObj.GetComponent<BoxCollider>().enabled = true;
                        pointSGObj.SetActive(true);
                        pointSGObj.GetComponent<UISprite>().spriteName = "unlock";
                        pointSGObj.GetComponent<UISprite>().depth = 101;
                        break;
                    default:
                        pointGObj.GetComponent<BoxCollider>().enabled = true;
                        pointSGObj.GetComponent<BoxCollider>().enabled = false;
                        pointSGObj.SetActive(false);
                        pointSGObj.GetComponent<UISprite>().spriteName = "lock";
                        break;
                }
            }
        }
    }

	/// <summary>
	/// An unlocked wall hides its mesh and shows the unlock icon at the wall centre with z 8, plus
	/// a line matching the label width, 4 high and turned like Sprite_B.
	/// </summary>
	private void setWallUnlockStatus(GameObject wallGObj, GameObject lockGObj, GameObject lockLineGObj, GameObject spriteBGObj, AthenaWall _w, AthenaWall _curW, out string tagName){
        tagName = "2DWallLock";
        wallGObj.transform.GetComponent<MeshRenderer>().enabled = false;
        if (lockGObj != null)
        {
            lockGObj.SetActive(true);
            lockGObj.GetComponent<UISprite>().spriteName = "unlock";
            lockGObj.transform.localPosition = new Vector3(_w.centerPoint.x, _w.centerPoint.y, 8f);
            lockGObj.GetComponent<BoxCollider>().size = new Vector2(100f, 100f);
            lockGObj.GetComponent<BoxCollider>().enabled = true;
        }
        if (lockLineGObj != null)  
        {
            lockLineGObj.SetActive(true);
            lockLineGObj.GetComponent<UISprite>().spriteName = "虚线";
            lockLineGObj.GetComponentInChildren<UIWidget>().width = spriteBGObj.GetComponentInChildren<UIWidget>().width;
            lockLineGObj.GetComponentInChildren<UIWidget>().height = 4;
            lockLineGObj.transform.localRotation = spriteBGObj.transform.localRotation;
            lockLineGObj.transform.localPosition = _w.centerPoint;
        }
    }

    /// <summary>
    /// A locked wall keeps its mesh in a fixed tint and shows the lock icon at its centre; the line
    /// is hidden but still sized and placed.
    /// </summary>
    private void setWallLockStatus(GameObject wallGObj, GameObject lockGObj, GameObject lockLineGObj, GameObject spriteBGObj, AthenaWall _w, AthenaWall _curW, out string tagName){
        tagName = "2DWallLock";
        wallGObj.transform.GetComponent<MeshRenderer>().enabled = true;
        wallGObj.transform.GetComponent<Renderer>().material.color = new Color(0.98039216f, 0.39215687f, 0f);
        if (lockGObj != null)
        {
            lockGObj.SetActive(true);
            lockGObj.GetComponent<UISprite>().spriteName = "lock";
            lockGObj.transform.localPosition = _w.centerPoint;
            lockGObj.GetComponent<BoxCollider>().size = new Vector2(100f, 100f);
            lockGObj.GetComponent<BoxCollider>().enabled = true;
        }
        if (lockLineGObj != null)
        {
            lockLineGObj.SetActive(false);
            lockLineGObj.GetComponent<UISprite>().spriteName = "newClosehouse";
            lockLineGObj.GetComponentInChildren<UIWidget>().width = spriteBGObj.GetComponentInChildren<UIWidget>().width;
            lockLineGObj.transform.localRotation = spriteBGObj.transform.localRotation;
            lockLineGObj.transform.localPosition = _w.centerPoint;
        }
    }

    /// <summary>
    /// A Normal wall gets the Wall tag, its default colour, and both icons hidden.
    /// </summary>
    private void setWallDefaultStatus(GameObject wallGObj, GameObject lockGObj, GameObject lockLineGObj, GameObject spriteBGObj, AthenaWall _w, AthenaWall _curW, out string tagName){
        tagName = "Wall";

        wallGObj.transform.GetComponent<MeshRenderer>().enabled = true;
        wallGObj.transform.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
        if (lockLineGObj != null)
        {
            lockLineGObj.SetActive(false);
        }
        if (lockGObj != null)
        {
            lockGObj.SetActive(false);
        }
    }

    public void createWallSelectAlertGObjs(GameObject pointGObj) 
    {
        // The alert is created under GlobalObject.lines, then moved under the given label
        // background at the same world position.
        GameObject tempObj = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallSelectAlertAnimationPrefab);
        tempObj.transform.parent = pointGObj.transform;
        tempObj.transform.position = pointGObj.transform.position;
        tempObj.transform.localScale = new Vector3 (1, 1, 1);
        // Scale is 1 over the parent's scale below 1, otherwise 1.5, and at most 2: 0.8 gives
        // 1.25, 0.4 gives 2 after the cap, 1.2 gives 1.5. The negative y flips it vertically.
        float anchorScaleX = DrawRoomScript.drawRoomScript.houseAnParent.localScale.x < 1 ? 1 / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x : 1.5f;
        anchorScaleX = anchorScaleX > 2 ? 2 : anchorScaleX;
        tempObj.transform.localScale = new Vector3(anchorScaleX, -anchorScaleX, anchorScaleX);
        // Size is four label widths square; alpha is wallSelectAlertAlphaNum out of 255.
        tempObj.GetComponent<UIWidget>().width = PlatformDefaultValue.wallLabelwidth * 4;
        tempObj.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelwidth * 4;
        tempObj.GetComponent<UISprite>().color = new Color(1, 1, 1, PlatformDefaultValue.wallSelectAlertAlphaNum / 255f);
        wallSelectAlertGObjs.Add(tempObj);
    }
    /// <summary>
    /// 清理
    /// </summary>
    private void clearWallSelectAlertGObjs() 
    {
        if (wallSelectAlertGObjs != null && wallSelectAlertGObjs.Count > 0) 
        {
            foreach (GameObject gObj in wallSelectAlertGObjs) 
            {
                // Unity destroys objects at the end of the frame, while the list is emptied at
                // once.
                Destroy(gObj);
            }
            wallSelectAlertGObjs.Clear();
        }
	}

    // 2017/6/29 添加墙体锁定相关代码
    #endregion ChangeWallLock

    /// <summary>
    /// 清理
    /// </summary>
    public void clearRealtionAthenaWalls()
    {
        ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls start");
        // Resets the selection: alerts removed, remembered label cleared, and outside room drawing
        // the selected wall's label put back to normal.
        clearWallSelectAlertGObjs();
		clickRelationAthenaWalls = null;
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null && !DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 111");
            GameObject curWallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name));
            if (curWallGObj != null)
            {
                GameObject curSpriteBGObj = ShareMethods.GetSubGameObjectBySubName(curWallGObj, "Sprite_B");
                if (curSpriteBGObj != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 222");
                    curSpriteBGObj.transform.tag = "Wall";
                    Vector3 spriteBGInfo = curSpriteBGObj.transform.localPosition;
                    // z -7 for the label sprite and z 0 for the label undo the front positions set
                    // on selection.
                    curSpriteBGObj.transform.localPosition = new Vector3(spriteBGInfo.x, spriteBGInfo.y, -7f);//使被点击的墙上标签以后可被点中
                    ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 222 aa");
                    BoxCollider box = curSpriteBGObj.GetComponent<BoxCollider>();
                    if (box != null)
                    {
                        Vector3 box_size = box.size;
                        box.size = new Vector3(box_size.x, PlatformDefaultValue.wallLabelHeight, box_size.y); //点击后 框框排序要大  宽度不能变
                        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                        {
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                            {
                                box.size = new Vector3(box_size.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, box_size.y);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 333");
                    UISprite curSprite = curSpriteBGObj.GetComponent<UISprite>();
                    if (curSprite != null)
                    {
                        UILabel label = curSprite.GetComponentInChildren<UILabel>();
                        if (label != null)
                        {
                            label.fontSize = PlatformDefaultValue.wallLabelFontSize;
                            label.transform.tag = "Wall";
                            label.depth = 9;
                            if (label.GetComponentInChildren<UITexture>() != null)
                            {
                                label.GetComponentInChildren<UITexture>().depth = 9;
                            }
                            label.transform.localPosition = new Vector3(0, 0, 0); //不选中墙体时 墙标签设置原来的状态
                            label.color = PlatformDefaultValue.wallLabelFontColor; //不选中墙体时 标签设置灰色
                            if (label.GetComponent<BoxCollider>() != null)
                            {
                                label.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                        WallSizeController.Instance.UnSelect = false;
                        WallSizeController.Instance.SetUITextureColor(label, 0);//去除标签icon文理显示
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 444");
        // Every related wall and its end points go back to Normal and their labels back to the
        // unselected style.
        if (relationAthenaWalls != null && relationAthenaWalls.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 555");
            foreach (AthenaWall w1 in relationAthenaWalls)
            {
                if (w1 != null) {
                    w1.changeWallLock = ChangeWallLockType.Normal;
                    if (w1.StartingPointData != null)
                    {
                        w1.StartingPointData.changePointLock = ChangeWallLockType.Normal;
                    }
                    if (w1.EndingPointData != null)
                    {
                        w1.EndingPointData.changePointLock = ChangeWallLockType.Normal;
                    }
                    GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(w1.GUID));
                    if (wallGObj != null)
                    {
                        if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
                        {
                            WallWithinController.current.changeLenghtLabelStatus(w1.GUID, false, null);
                        }
                        else
                        {
                            GameObject BOXGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "BOX");
                            if (BOXGObj != null && BOXGObj.GetComponent<BoxCollider>() != null)
                            {
                                BOXGObj.tag = "Wall";
                            }
                            GameObject spriteBGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");
                            if (spriteBGObj != null)
                            {
                                spriteBGObj.transform.tag = "Wall";
                                Vector3 spriteBGInfo = spriteBGObj.transform.localPosition;
                                spriteBGObj.transform.localPosition = new Vector3(spriteBGInfo.x, spriteBGInfo.y, -7f);
                                BoxCollider box = spriteBGObj.GetComponent<BoxCollider>();
                                Vector3 box_size = box.size;
                                box.size = new Vector3(box_size.x, PlatformDefaultValue.wallLabelHeight, box_size.y); // 不点击墙体时，墙标签box 宽度保留，高度调小

                                if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                                    {
                                        box.size = new Vector3(box_size.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, box_size.y);
                                    }
                                }

                                UISprite sprite = spriteBGObj.GetComponent<UISprite>();
                                if (sprite != null)
                                {
                                    UILabel label = sprite.GetComponentInChildren<UILabel>();
                                    label.fontSize = PlatformDefaultValue.wallLabelFontSize;
                                    label.transform.tag = "Wall";
                                    label.depth = 9;
                                    label.GetComponentInChildren<UITexture>().depth = 9;
                                    label.transform.localPosition = new Vector3(0, 0, 0); //不选中墙体时 墙标签设置原来的状态
                                    label.color = PlatformDefaultValue.wallLabelFontColor; //不选中墙体时 标签设置灰色
                                    label.GetComponent<BoxCollider>().enabled = false;
                                    WallSizeController.Instance.UnSelect = false;
                                    WallSizeController.Instance.SetUITextureColor(label, 0);//去除标签icon文理显示
                                }
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 666");
            // Lock visuals are applied before the list is emptied so Normal styling, Wall tags and
            // hidden icons reach these walls; clearing first would skip them.
            changeWallLockStatus();
            relationAthenaWalls.Clear();
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls 777");
        // The wall marking lines are reloaded on every call, even with nothing related.
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        ShareMethods.shareMethods.AddLogStrMessage("clearRealtionAthenaWalls end");
	}		
    /// 2D,3D中单击墙体 (中线) 响应事件, 选中墙体 
	public void OnTapWall(string changeSizeWallGUID = null, string changeSizeWallSPGUID = null, string changeSizeWallEPGUID = null, Boolean showUI = true )
    {
        // Selects a wall: the held product is cleared, then the label refresh starts for the
        // tapped wall. Mobile uses the version without the number panel and desktop passes the
        // size-change GUIDs; both run a frame later.
        DrawLineTo2D.current.clearCurDrawLine2DProduct(); //点击墙体 先去除被选中的 门窗家电
        if (DrawRoomScript.drawRoomScript.ontapGObj != null) {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                StartCoroutine(refreshRelationAthenaWalls(false)); // false 手机点击墙体后的显示
            }
            else 
            {
				StartCoroutine(refreshRelationAthenaWalls(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID));
			}
            
        }
        ChangeType tmpActorChangeType = new ChangeType();
        ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 22");
        RoomWallDto wTmp = null;
        if (DrawRoomScript.drawRoomScript.ontapGObj != null)
        {
			wTmp = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
        }
        // Without wall data for the tapped object no wall message is built.
        if (wTmp != null)
        {
			tmpActorChangeType.methodType = "ClickWall";
			tmpActorChangeType.paramsAry.Thickness = wTmp.thickness * 10;
			RoomPointDto tSP = null;
			RoomPointDto tEP = null;
			ShareMethods.GetWallBeginAndEndPoint(wTmp, out tSP, out tEP);
			if (tSP != null && tEP != null)
			{
				// The length comes from getWallDisplayLengt, replaced by the label's number when
				// it parses as an integer: "350" is used, "350mm" is not.
				tmpActorChangeType.paramsAry.length = ShareMethods.getWallDisplayLengt(DrawRoomScript.drawRoomScript.ontapGObj.name);
                GameObject wallGObj = ShareMethods.GetWallGObj(wTmp);
                if (wallGObj != null)
                {
                    GameObject spriteBGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");
                    if (spriteBGObj != null)
                    {
                        UISprite sprite = spriteBGObj.GetComponent<UISprite>();
                        if (sprite != null)
                        {
                            UILabel label = sprite.GetComponentInChildren<UILabel>();
                            if (label != null)
                            {
                                string vs = label.text;
                                int val = 0;
                                if (Int32.TryParse(vs, out val))
                                {
                                    tmpActorChangeType.paramsAry.length = val;
                                }
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("OnTapWallOrPoint 22 aa");
            // For the Sense provider a wall with a UITexture gets height 8.
            if ((ProviderVersionType)ShareMethods.currentProgramData.ProviderVersion == ProviderVersionType.Sense && DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<UITexture>() != null && DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null) // 3DCAD Sense 中 墙体点击选中时需要颜色变黑色 就需要将box的高度设置小一些， 同时选择方向应该适应计算箭头偏移量
            {
                DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
            }

            // changeType is "0" for walls within 45 degrees of horizontal and "1" otherwise: 30 or
            // 170 give "0", 90 gives "1", and exactly 45 gives "1".
            int cAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, DrawRoomScript.drawRoomScript.ontapGObj.name));
            if (cAngle < 45 || (cAngle < 225 && cAngle > 135) || cAngle > 315) 
            {
                tmpActorChangeType.paramsAry.changeType = "0";
            }
            else {
                tmpActorChangeType.paramsAry.changeType = "1";
            }
            // The message goes to the host only on desktop, outside measuring mode, and when
            // showUI is true.
            if (!ShareMethods.shareMethods.isMeasuringDistance && ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Android) // 测距情况下 不弹出墙体界面
            {
                if (showUI) {
					DrawRoomScript.drawRoomScript._SendJsonToIOS(tmpActorChangeType);
				}
                
            }
        }
    }

  	/// <summary>
  	/// 点击 中线 组件执行对应的操作
  	/// </summary>
  	/// <param name="gestureV2"></param>
    public void OnTapDoorWinOrFurniture(Vector2 gestureV2)
    {
        // Dispatches a tap by the last hit's tag. In measuring mode a wall tap starts a
        // measurement.
        if ((UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Wall") && ShareMethods.shareMethods.isMeasuringDistance == true)) // 添加测距相关代码
        {
            DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
        }
        else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Furniture"))
        {
            // Furniture not found as a room floor mark selects the topmost product under the tap;
            // an open number panel not editing a wall is closed.
            if (AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(UICamera.lastHit.collider.gameObject.name) == null)
            {
                GameObject overlapProduct = ShareMethods.OverlapProductSuperstratum(gestureV2);
                onTapSelectFurGObj(overlapProduct, gestureV2);
            }
            if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf && !InputNumberPanel.Instance.IsChangeWall)
            {
                InputNumberPanel.Instance.Close(false);
            }
            
        }
        else if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("Door") || UICamera.lastHit.collider.CompareTag("Window") || UICamera.lastHit.collider.CompareTag ("Hole")))
        {
            // Doors, windows and holes are ignored when ProviderType is 1 and basicsProviderType
            // is 2. Otherwise the hit becomes the selection only while measurement starts, then
            // DrawLineTo2D's held product replaces it.
            if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
            {
                return;
            }
            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag  Door");
            DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
            DrawLineTo2D.current.refreshDoorWallSize();
            DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
            DrawRoomScript.drawRoomScript.currentChooseProduct = DrawRoomScript.drawRoomScript.ontapGObj;
        }
        else if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") || UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") || UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
        {
            // Default door, window and opening tags are selected when both provider types are 1,
            // keeping the hit object as the selection.
            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
            DrawRoomScript.drawRoomScript.currentChooseProduct = DrawRoomScript.drawRoomScript.ontapGObj;
            ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag  Door");
            DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
            DrawLineTo2D.current.refreshDoorWallSize();
        }
        else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform.parent.name.Equals("MargineLine"))
        {
            // Under MargineLine, an object whose single child is Cube is a loading box: it is
            // remembered and the delete message sent. Others start a measurement.
            if (UICamera.lastHit.collider.transform.childCount == 1 && UICamera.lastHit.collider.transform.GetChild(0).name.Equals("Cube"))
            {
                DrawLineTo2D.current.LoadingBox2D = UICamera.lastHit.collider.gameObject;
                DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = UICamera.lastHit.collider.name;
                CSencesController.Instance.fnDeleteLoadingBoxMessage();
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag Furniture");
                DrawLineTo2D.current.OnDragMoveBegin(1, gestureV2, My2DFingerGestureType.My2DOneTap);
                DrawLineTo2D.current.refreshWallSize(gestureV2);
            }

        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("OnTap clearAllTapGObj");
            // Taps on anything else clear all tapped objects.
            DrawLineTo2D.current.clearAllTapGObj(); //2017/1/18 删除无用代码, 造成 单击点 墙 家具 后 拖动无法使用的原因
        }
    }

    public void onTapSelectFurGObj(GameObject gObj, Vector2 position) 
    {
        // The product is made the tapped object so OnDragMoveBegin sees it, then replaced by
        // whatever DrawLineTo2D now holds.
        DrawRoomScript.drawRoomScript.ontapGObj = gObj;
        ShareMethods.shareMethods.AddLogStrMessage("OnTap UICamera.lastHit.collider tag Furniture");
        DrawLineTo2D.current.OnDragMoveBegin(1, position, My2DFingerGestureType.My2DOneTap);
        DrawLineTo2D.current.refreshWallSize(position);
        DrawRoomScript.drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
        DrawRoomScript.drawRoomScript.currentChooseProduct = DrawRoomScript.drawRoomScript.ontapGObj;
    }

    /// <summary>
    /// 这个方法处理禁用手势
    /// </summary>
    public bool isProhibitGesture()
    {
        // Every branch is empty, so this always returns false.
        if (ShareMethods.currentProgramData != null) 
        {
            switch (ShareMethods.currentProgramData.ProviderVersion)
            {
                case (int)ProviderVersionType.Anchor://2017/2/15 全局屏蔽漏的方法放到这个方法里
                    break;
                case (int)ProviderVersionType.Sense:
                    break;
                default:
                    break;
            }
        }
        return false;
    }
    /// <summary>
    /// 设置墙体信息
    /// </summary>
    /// <param name="wallGObj"></param>
    public void setWallChooseStatus(GameObject wallGObj, bool isDrawRoomSelectWall, bool userLastHit = true)
    {
        // A given wall object is selected directly. With null, the last hit is used when
        // userLastHit is true, and a Sprite_ or BOX child is replaced by its parent wall; with
        // userLastHit false the previous selection stays.
        if (wallGObj != null)
        {
            DrawRoomScript.drawRoomScript.currentChooseWall = wallGObj;
            DrawRoomScript.drawRoomScript.ontapGObj = wallGObj;
        }
        else
        {
            if (UICamera.lastHit.collider != null && userLastHit)
            {
                if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX")) // 2017/1/13 selected wall's text p
                {
                    if (UICamera.lastHit.collider.gameObject.transform.parent != null) 
                    {
                        DrawRoomScript.drawRoomScript.currentChooseWall = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                        DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                    }
                }
                else
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall = UICamera.lastHit.collider.gameObject;
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                }
            }
        }
        // For the Anchor provider ChooseWallSetState runs first. The selection is coloured only
        // when it has a Renderer and isDrawRoomSelectWall is false.
        if ((ProviderVersionType)ShareMethods.currentProgramData.ProviderVersion == ProviderVersionType.Anchor)     // Anchor
        {
            DrawRoomScript.drawRoomScript.ChooseWallSetState(DrawRoomScript.drawRoomScript.currentChooseWall);
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<Renderer>() != null) //2D 墙体中心线 消失
            {
                if (!isDrawRoomSelectWall)
				{
                    ShareMethods.Change2DWallAndWallBorderGObjColor(DrawRoomScript.drawRoomScript.ontapGObj, ShareMethods.shareMethods.WallSelectedColor, ShareMethods.shareMethods.WallSelectedpandingColor); //modify 2016/11/19
                }
            }
        }
        else
        {
            // For other providers both a UITexture and a Renderer trigger colouring, so an object
            // with both is coloured twice.
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<UITexture>() != null) 
            {
                if (!isDrawRoomSelectWall)
				{
                    ShareMethods.Change2DWallAndWallBorderGObjColor(DrawRoomScript.drawRoomScript.ontapGObj, ShareMethods.shareMethods.WallSelectedColor, ShareMethods.shareMethods.WallSelectedpandingColor);
                }
            }
            if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.transform.GetComponent<Renderer>() != null)
            {
                if (!isDrawRoomSelectWall)
                {
                    ShareMethods.Change2DWallAndWallBorderGObjColor(DrawRoomScript.drawRoomScript.ontapGObj, ShareMethods.shareMethods.WallSelectedColor, ShareMethods.shareMethods.WallSelectedpandingColor);
                }
            }
        }
    }

	/// <summary>
	/// Selects the wall under the last hit, then asks the host to delete it.
	/// </summary>
	public void longPressDeleteWall() 
    {
		setWallChooseStatus(null, false);
        CSencesController.Instance.fnLongpressDeleteWall3DtoIOS ();
	}

    /// <summary>
    /// Selects or toggles the room through OnTapRoomFloor, then asks the host to delete it.
    /// </summary>
    public void longPressDeleteRoom(string name) 
    {
        OnTapRoomFloor(name);
        CSencesController.Instance.fnLongpressDeleteRoom3DtoIOS();
	}

    /// <summary>
    /// Runs the selection a frame later so newly built walls and their GameObjects exist first.
    /// </summary>
    public void selectClickWall(string clickWallGUID, string clickWallSPGUID, string clickWallEPGUID, string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID) 
    {
        StartCoroutine(selectClickWallWaitForEndOfFrame(clickWallGUID, clickWallSPGUID, clickWallEPGUID, changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID));
    }

    /// <summary>
    /// Hands the point and wall to DrawRoomScript's selectSplitePoint coroutine.
    /// </summary>
    public void selectClickWall(AthenaPoint point, AthenaWall athenaWall) {
        StartCoroutine(DrawRoomScript.drawRoomScript.selectSplitePoint(point, athenaWall));
    }

    /// <summary>
    /// Selects by wall GUID when the wall still exists, without opening the host UI.
    /// </summary>
    IEnumerator selectClickWallWaitForEndOfFrame(string clickWallGUID, string clickWallSPGUID, string clickWallEPGUID, string changeSizeWallGUID, string changeSizeWallSPGUID, string changeSizeWallEPGUID) 
    {
        yield return new WaitForEndOfFrame();
        RoomWallDto clickWallDto = ShareMethods.GetWallDataByGUID(clickWallGUID);
        if (clickWallDto != null)
        {
            GameObject wallGObj = ShareMethods.GetWallGObj(clickWallDto);
            setWallChooseStatus(wallGObj, false);
            OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
        }
        else 
        {
            // If the wall is gone, for example replaced by pieces after a split, a live start
            // point is searched. Its wall whose far end lies on the old segment from start to end
            // is selected: old wall A-B split at C leaves A-C, and C lies on A-B.
            RoomPointDto clickWallSP = ShareMethods.GetPointDataByGUID(clickWallSPGUID);
            RoomPointDto clickWallEP = ShareMethods.GetPointDataByGUID(clickWallEPGUID);
            if (clickWallSP != null && clickWallSP.DeleteStatus == 0)
            {
                List<RoomWallDto> pointRelationWalls = ShareMethods.GetPointAllRelationWalls(clickWallSP);
                if (clickWallEP != null)
                {
                    foreach (RoomWallDto wDto in pointRelationWalls)
                    {
                        if (wDto.BeginPointGUID == clickWallSP.gUID)
                        {
                            RoomPointDto p1 = ShareMethods.GetPointDataByGUID(wDto.EndPointGUID);
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(clickWallSP.MyV2(), clickWallEP.MyV2(), p1.MyV2()))
                            {
                                GameObject wGObj = ShareMethods.GetWallGObj(wDto);
                                setWallChooseStatus(wGObj, false);
                                OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                                break;
                            }
                        }
                        else if (wDto.EndPointGUID == clickWallSP.gUID)
                        {
                            RoomPointDto p1 = ShareMethods.GetPointDataByGUID(wDto.BeginPointGUID);
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(clickWallSP.MyV2(), clickWallEP.MyV2(), p1.MyV2()))
                            {
                                GameObject wGObj = ShareMethods.GetWallGObj(wDto);
                                setWallChooseStatus(wGObj, false);
                                OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                                break;
                            }
                        }
                    }
                }
                else if (pointRelationWalls.Count > 0)
                {
                    GameObject wGObj = ShareMethods.GetWallGObj(pointRelationWalls[0]);
                    setWallChooseStatus(wGObj, false);
                    OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                }
            }
            else if (clickWallEP != null && clickWallEP.DeleteStatus == 0)
            {
                List<RoomWallDto> pointRelationWalls = ShareMethods.GetPointAllRelationWalls(clickWallEP);
                if(pointRelationWalls.Count > 0) {
                    GameObject wGObj = ShareMethods.GetWallGObj(pointRelationWalls[0]);
                    setWallChooseStatus(wGObj, false);
                    OnTapWall(changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID, false);
                }
			}
		}
	}

}
