/*
 * Shows a 3D handle gizmo over one selected product, product group or light, and turns pointer
 * drags on its handles into moves or turns of that object. The gizmo has three move arrows (up,
 * right, front) and a rotate handle. openOrCloseDragArrow picks the target and stores it in shared
 * fields, and setArrowStatus chooses which handles show and how the gizmo is turned. A drag runs
 * dragArrowBegin once, dragArrowUpdate every frame, then dragArrowEnd. Begin records the start
 * state and blocks camera orbit, update moves the object and the gizmo together, and end restores
 * orbit and saves the result through reflushData.
 */
using UnityEngine;
using UnityEngine.UI;

public class My3DDragArrow : MonoBehaviour
{
    /// <summary>
    /// True only while a target is attached; openOrCloseDragArrow clears it again when the clicked
    /// object is null or neither a product nor a light is passed.
    /// </summary>
    [HideInInspector] public bool isOpen;
    [HideInInspector] public bool isOverArrow;
    /// <summary>
    /// At most one of curRoomPro and curLightDto is set at a time; selecting one kind nulls the
    /// other.
    /// </summary>
    private RoomProductDto curRoomPro;
    private LightDto curLightDto;
    private HouseGroupProduct curGroupProduct;
    private GameObject curGobj;
    /// <summary>
    /// curXNT and roomMaxYNum are filled only by setDragYDefValue, and only on Windows and Android.
    /// </summary>
    private GameObject curXNT;
    private float roomMaxYNum;
    /// <summary>
    /// Chooses between the product path and the light path in handle offsets, rotation, scaling and
    /// saving.
    /// </summary>
    [HideInInspector] public bool isRoomPro = true;
    [HideInInspector] public bool beginDragArrow;
    /// <summary>
    /// World point under the pointer on the previous frame, taken at the gizmo's screen depth;
    /// dragArrowUpdate overwrites it each frame, so every move step is a per-frame delta.
    /// </summary>
    private Vector3 dragBeginV3 = Vector3.zero;
    private GameObject curDragArrowGObj;
    /// <summary>
    /// The product's local position at drag start; the millimetre readout measures from it.
    /// </summary>
    private Vector3 oldLocalPosition = Vector3.zero;
    public GameObject ArrowParent;
    public GameObject upObj;
    public GameObject rightObj;
    public GameObject frontObj;
    public GameObject rotateObj;
    //墙面板的偏移值，同--之前只有上和下的值，现在按Y轴偏移，包括上和下
    private Vector3 wallL1, wallL2, wallV1, wallV2, wallV3;
    /// <summary>
    /// Gap between the wall product's origin and the spot where the pointer ray first hit the wall
    /// plane. It is added back on every frame so the product does not jump to put its origin under
    /// the pointer.
    /// </summary>
    Vector3 mouseOffset;

    //开关3D阵头
    public void openOrCloseDragArrow(bool open, GameObject clickGObj, RoomProductDto roomPro, LightDto lightDto = null, HouseGroupProduct groupProduct = null)
    {
        // isOpen is set first and may be cleared again below, so the close block at the end also
        // runs when an open request has no usable target.
        isOpen = open;
        if (open)
        {
            //初始化自己的position
            if (isOpen)
            {
                initarrowNumText();
                curGobj = clickGObj;
                if (curGobj != null)
                {
                    // Copies the object's local position, so the gizmo sits at the object's origin
                    // as measured in its own parent.
                    transform.localPosition = curGobj.transform.localPosition;
                    if (roomPro != null)
                    {
                        curLightDto = null;
                        isRoomPro = true;
                        curRoomPro = roomPro;
                        // A group is kept only when one is passed; passing null clears any group
                        // left from an earlier selection.
                        if (groupProduct != null)
                        {
                            curGroupProduct = groupProduct;
                        }
                        else
                        {
                            curGroupProduct = null;
                        }
                        // Handle layout depends on isRoomPro and the stored DTOs, so it runs only
                        // after they are assigned.
                        setArrowStatus();
                    }
                    else if (lightDto != null)
                    {
                        curRoomPro = null;
                        curGroupProduct = null;
                        isRoomPro = false;
                        curLightDto = lightDto;
                        setArrowStatus();
                    }
                    else
                    {
                        // No product and no light means there is nothing to drag, so the request
                        // is treated as a close.
                        isOpen = false;
                    }
                }
                else
                {
                    isOpen = false;
                }
            }
        }
        if (!isOpen)
        {
            curRoomPro = null;
            curLightDto = null;
            curGobj = null;
            curGroupProduct = null;
            // The gizmo is moved far away instead of deactivated, so its GameObject stays active
            // and FixedUpdate keeps running.
            transform.localPosition = new Vector3(-10000, -10000, -10000);
        }
    }
    public GameObject arrowNumText;
    /// <summary>
    /// Looks the readout label up by name only once and caches it. On devices other than Windows
    /// and WebGL it also enlarges the box to 240 by 60, centres the pivot and sets font size 30,
    /// which suits touch screens.
    /// </summary>
    public void initarrowNumText()
    {
        if (arrowNumText == null)
        {
            arrowNumText = GameObject.Find("3DDragArrowNumber");
            if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                arrowNumText.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 60);
                arrowNumText.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                arrowNumText.GetComponentInChildren<Text>().fontSize = 30;
            }
        }
    }
    /// <summary>
    /// Keeps the gizmo on the target after the target has moved elsewhere; it does nothing while
    /// closed.
    /// </summary>
    public void setMyLocalPos()
    {
        if (curGobj != null && isOpen)
        {
            transform.localPosition = curGobj.transform.localPosition;
        }
    }
    //设置箭头状态
    private void setArrowStatus()
    {
        // Rebuilds the handle layout from scratch. Every handle is first shown at its default
        // place, and handles are then hidden by target kind, so handles hidden by an earlier
        // target or by a rotate drag come back.
        setMyScale();
        // Handles sit this far from the centre along local x (front), y (up) and z (right): 0.25
        // for products and 0.1 for lights.
        float tempPos = 0.25f;
        if (!isRoomPro)
        {
            tempPos = 0.1f;
        }

        if (frontObj != null)
        {
            frontObj.transform.localPosition = new Vector3(tempPos, 0, 0);
            frontObj.SetActive(true);
            // Off Windows and WebGL the handle colliders get a fixed larger box, so they are
            // easier to hit with a finger.
            if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                frontObj.GetComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.07f);
            }
            frontObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        if (upObj != null)
        {
            upObj.transform.localPosition = new Vector3(0, tempPos, 0);
            upObj.SetActive(true);
            if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                upObj.GetComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.07f);
            }
        }
        if (rightObj != null)
        {
            rightObj.transform.localPosition = new Vector3(0, 0, tempPos);
            rightObj.SetActive(true);
            if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                rightObj.GetComponent<BoxCollider>().size = new Vector3(0.04f, 0.04f, 0.07f);
            }
        }
        if (rotateObj != null)
        {
            rotateObj.SetActive(true);
        }
        // Resets the gizmo's turn before the target-specific branches, so a rotation left from a
        // previous target never carries over.
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        if (isRoomPro && curRoomPro != null)
        {
            //隐藏掉不需要的旋转箭头
            if (curGroupProduct != null)
            {
                // Groups stop here: the gizmo stays unturned and all four handles stay visible.
                return;
            }
            // A wall product turns the gizmo to match the object. Its right handle and that
            // handle's centre piece are hidden, and front is rolled 90 degrees about z. A
            // modelling wall also loses up. The rotate handle is hidden for every wall product.
            if (curRoomPro.checkOnTheWall())
            {
                //在墙上的产品隐藏垂直的移动箭头
                transform.localRotation = curGobj.transform.localRotation;
                // The right handle is hidden and front is rolled only when right carries a
                // My3DDragArrowSub component.
                if (rightObj != null && rightObj.GetComponent<My3DDragArrowSub>() != null)
                {
                    GameObject centerObj = rightObj.GetComponent<My3DDragArrowSub>().centerObj;
                    if (centerObj != null)
                    {
                        centerObj.SetActive(false);
                    }
                    if (rightObj != null)
                    {
                        rightObj.SetActive(false);
                    }
                    if (frontObj != null)
                    {
                        frontObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 90));
                    }
                }
                if (curRoomPro.checkIsModelingWall() && upObj != null && upObj.GetComponent<My3DDragArrowSub>() != null)
                {
                    GameObject centerObj = upObj.GetComponent<My3DDragArrowSub>().centerObj;
                    if (centerObj != null)
                    {
                        centerObj.SetActive(false);
                    }
                    upObj.SetActive(false);
                }
                if (rotateObj != null && rotateObj.GetComponent<My3DDragArrowSub>() != null)
                {
                    //使用墙上的产品隐藏旋转箭头
                    rotateObj.SetActive(false);
                }
            }
            else
            {
                //天花吊顶的产品隐藏垂直箭头
                if (curRoomPro.checkHangCeilling())
                {
                    // Ceiling-hung products lose the up handle and keep an unturned gizmo.
                    if (upObj != null && upObj.GetComponent<My3DDragArrowSub>() != null)
                    {
                        GameObject centerObj = upObj.GetComponent<My3DDragArrowSub>().centerObj;
                        if (centerObj != null)
                        {
                            centerObj.SetActive(false);
                        }
                        upObj.SetActive(false);
                    }
                    transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else
                {
                    // Floor products turn the gizmo by 180 minus the product's angle; an angle of
                    // 30 gives a yaw of 150.
                    transform.localRotation = Quaternion.Euler(new Vector3(0, -(float)curRoomPro.angle + 180, 0));
                }

            }
        }
        else if (curLightDto != null)
        {
            // Lights never get the rotate handle; their move handles stay as set above.
            if (rotateObj != null && rotateObj.GetComponent<My3DDragArrowSub>() != null)
            {
                //灯光统一没有旋转
                rotateObj.SetActive(false);
            }
        }


    }

    /**
     * 重置箭头的值
     * */
    public void setArrowPosition()
    {
        // Same job as setMyLocalPos, plus a Unity destroyed-object check on this component and its
        // GameObject.
        if (isOpen && curGobj != null && this != null && this.gameObject != null)
        {
            transform.localPosition = curGobj.transform.localPosition;
        }
    }

    public void dragArrowBegin(GameObject dragArrowGObj)
    {
        // A drag starts only while open and with a live target; otherwise no start state is
        // recorded and beginDragArrow stays false.
        if (dragArrowGObj != null && isOpen && transform != null && curGobj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 11 ");
            // The pointer is turned into a world point at the gizmo's own screen depth, the same
            // depth dragArrowUpdate uses, so frame-to-frame differences are measured on one plane.
            Vector3 screenPos_0 = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 vector3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos_0.z);
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 11 aa");
            dragBeginV3 = ShareMethods.DiliScreenToWorldPoint(vector3D, Camera.main);
            beginDragArrow = true;
            curDragArrowGObj = dragArrowGObj;
            // Camera orbit is turned off so the drag does not also spin the view; dragArrowEnd
            // turns it back on.
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
            GlobalObject.camera3D.GetComponent<TBOrbit>().isrotate = false;
            // CHouse3D_Drag.lastPosition receives the object's world position before any move.
            CHouse3D_Drag.lastPosition = curGobj.transform.position;
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 11 bb");
            oldLocalPosition = curGobj.transform.localPosition;
            if (isRoomPro && curRoomPro != null && curGroupProduct == null)
            {
                // The undo record is taken before the product moves or turns (a turn writes its
                // record's angle while it is dragged), as a nudge in 3D takes its (FurnitureFineTuning).
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, curRoomPro);
            }
            // Wall products get a plane through the object's position, spanned by its local right
            // and up axes (points 10 units out). The ray from the camera through the pointer at
            // depth 100 is intersected with this plane. Front-handle drags later reuse wallV1 to
            // wallV3 from here.
            if (isRoomPro && curRoomPro != null && curRoomPro.checkOnTheWall())
            {
                ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 22 ");
                wallV1 = curGobj.transform.position;
                wallV2 = curGobj.transform.position + curGobj.transform.TransformDirection(Vector3.right * 10);
                wallV3 = curGobj.transform.position + curGobj.transform.TransformDirection(Vector3.up * 10);
                wallL1 = GlobalObject.camera3D.transform.position;
                wallL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100), GlobalObject.camera3D);
                var wallInsectPoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(wallL1, wallL2, wallV1, wallV2, wallV3);
                mouseOffset = curGobj.transform.position - wallInsectPoint;
                //在X轴或者Z轴上旋转的割据目标和物体自身的差距
                setDragYDefValue();
            }
            else if (isRoomPro && curRoomPro != null && curGroupProduct == null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin 33 ");
                GameObject gobj = ShareMethods.GetProduct3DGObj(curRoomPro.gUID);
                // For a single free-standing product, the relative positions of products on it are
                // recorded. The third argument is true only when the rotate handle is dragged.
                if (curDragArrowGObj.name.ToLower() == "rotate")
                {
                    CHouse2D_API.RecordOnProductsRelativePos(gobj, true, true);
                }
                else
                {
                    CHouse2D_API.RecordOnProductsRelativePos(gobj, true, false);
                }
                //在X轴或者Z轴上旋转的割据目标和物体自身的差距
                setDragYDefValue();
            }
            // Rotate drags hide the move arrows for the duration. The start direction is taken
            // from the gizmo centre to the spot where the pointer ray meets a horizontal plane
            // through that centre. If the ray misses that plane, originalDirect keeps its previous
            // value.
            if (curDragArrowGObj == rotateObj)
            {
                upObj.SetActive(false);
                rightObj.SetActive(false);
                frontObj.SetActive(false);
                Vector3 productCenterVector = transform.position;
                Ray rayForBegin = ShareMethods.DiliScreenPointToRay(Input.mousePosition, Camera.main);
                Plane topPlaneForBegin = new Plane(Vector3.up, productCenterVector);
                float enterForBegin;
                if (topPlaneForBegin.Raycast(rayForBegin, out enterForBegin))
                {
                    Vector3 hitPoint = rayForBegin.GetPoint(enterForBegin);
                    originalDirect = (hitPoint - productCenterVector).normalized;
                }
                if (curGroupProduct == null)
                {
                    // For these two category IDs, and for groups, the start angle is read from the
                    // root object. Other single products read it from their first child.
                    if(curRoomPro.categoryID == 7333 || curRoomPro.categoryID == 22300)
                    {
                        orginAngle = curGobj.transform.localEulerAngles;
                    }
                    else
                    {
                        orginAngle = curGobj.transform.GetChild(0).localEulerAngles;
                    }
                }
                else
                {
                    orginAngle = curGobj.transform.localEulerAngles;
                }
                if (rotateObj.GetComponent<DragRotationArrowAnmiEvent>() != null)
                {
                    rotateObj.GetComponent<DragRotationArrowAnmiEvent>().OnBeginDrag();
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("dragArrowBegin end");
        }
    }
    private void setDragYDefValue()
    {
        // Room height and the furniture_xnt child are looked up only on Windows and Android; on
        // other devices the two fields keep older values.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            //使用遍历方式找到物体中是否有吸顶变色的收集器
            curXNT = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(curGobj, "furniture_xnt");
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            roomMaxYNum = ShareMethods.returnRoomHeight(roomDto);
        }
    }
    Vector3 orginAngle = Vector3.zero;
    Vector3 originalDirect = Vector3.zero;
    public void dragArrowUpdate()
    {
        // Runs only during a drag; after dragArrowEnd clears curDragArrowGObj, calls return at
        // once.
        if (transform == null || curGobj == null || curDragArrowGObj == null)
        {
            return;
        }
        Vector3 screenPos_0 = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 vector3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos_0.z);
        Vector3 dragEndV3 = ShareMethods.DiliScreenToWorldPoint(vector3D, Camera.main);
        // Value shown in the readout: millimetres for move handles, degrees for rotate. It stays 0
        // if no branch sets it.
        int roundNumValue = 0;
        //调整Y轴的数值
        if (curDragArrowGObj.name.ToLower() == "up")
        {
            // Up drags move the gizmo and the object by the world y change. For example, a pointer
            // point going from 1.20 to 1.25 lifts both by 0.05. The readout is the local y change
            // since drag start times exceptNum times 10, truncated to an int.
            float calValue_Y = dragEndV3.y - dragBeginV3.y;
            transform.position = new Vector3(transform.position.x, transform.position.y + calValue_Y, transform.position.z);
            curGobj.transform.position = new Vector3(curGobj.transform.position.x, curGobj.transform.position.y + calValue_Y, curGobj.transform.position.z);
            roundNumValue = (int)((curGobj.transform.localPosition.y - oldLocalPosition.y) * ShareMethods.exceptNum * 10F);
            checkDragUpArrowProPosition(true);
        }
        //调整Z轴的数值
        else if (curDragArrowGObj.name.ToLower() == "right")
        {
            // Free-standing single products move along the line through their centre and the
            // dragged handle. The start and end pointer points are moved into furniturePanel space
            // and passed with that line to GetVerticalIntersectionPoints, and the difference of
            // the two results is the step. The product's own local x,z stand for its centre. The
            // readout is a 3D distance from the start, so it never shows a sign.
            if (curRoomPro != null && !curRoomPro.checkOnTheWall() && !curRoomPro.checkHangCeilling() && curGroupProduct == null)
            {
                Vector3 dragBeginV3ByFurniture = GlobalObject.furniturePanel.transform.InverseTransformPoint(dragBeginV3);
                Vector3 dragEndV3ByFurniture = GlobalObject.furniturePanel.transform.InverseTransformPoint(dragEndV3);
                Vector3 curDragArrowGObjPositionByFurniture = GlobalObject.furniturePanel.transform.InverseTransformPoint(curDragArrowGObj.transform.position);
                Vector2 curGobjByFurniturePosition = new Vector2(curGobj.transform.localPosition.x, curGobj.transform.localPosition.z);
                Vector2 curDragFurniturePosition = new Vector2(curDragArrowGObjPositionByFurniture.x, curDragArrowGObjPositionByFurniture.z);
                Vector2 beginDisV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(dragBeginV3ByFurniture.x, dragBeginV3ByFurniture.z), curGobjByFurniturePosition, curDragFurniturePosition);
                Vector2 endDisV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(dragEndV3ByFurniture.x, dragEndV3ByFurniture.z), curGobjByFurniturePosition, curDragFurniturePosition);
                Vector2 calWalueV2Pro = endDisV2 - beginDisV2;
                transform.localPosition = new Vector3(transform.localPosition.x + calWalueV2Pro.x, transform.localPosition.y, transform.localPosition.z + calWalueV2Pro.y);
                curGobj.transform.localPosition = new Vector3(curGobj.transform.localPosition.x + calWalueV2Pro.x, curGobj.transform.localPosition.y, curGobj.transform.localPosition.z + calWalueV2Pro.y);
                roundNumValue = (int)((Vector3.Distance(oldLocalPosition, curGobj.transform.localPosition)) * ShareMethods.exceptNum * 10F);
            }
            else
            {
                // Other targets (ceiling-hung, groups, lights) move by the raw world z change, and
                // the readout is the signed local z change.
                float calValue_X = 0;
                calValue_X = dragEndV3.z - dragBeginV3.z;
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + calValue_X);
                curGobj.transform.position = new Vector3(curGobj.transform.position.x, curGobj.transform.position.y, curGobj.transform.position.z + calValue_X);
                roundNumValue = (int)((curGobj.transform.localPosition.z - oldLocalPosition.z) * ShareMethods.exceptNum * 10F);
            }
        }
        //调整X轴的数值
        else if (curDragArrowGObj.name.ToLower() == "front")
        {
            if (curRoomPro != null && !curRoomPro.checkOnTheWall() && !curRoomPro.checkHangCeilling() && curGroupProduct == null)
            {
                Vector3 dragBeginV3ByFurniture = GlobalObject.furniturePanel.transform.InverseTransformPoint(dragBeginV3);
                Vector3 dragEndV3ByFurniture = GlobalObject.furniturePanel.transform.InverseTransformPoint(dragEndV3);
                Vector3 curDragArrowGObjPositionByFurniture = GlobalObject.furniturePanel.transform.InverseTransformPoint(curDragArrowGObj.transform.position);
                Vector2 curGobjByFurniturePosition = new Vector2(curGobj.transform.localPosition.x, curGobj.transform.localPosition.z);
                Vector2 curDragFurniturePosition = new Vector2(curDragArrowGObjPositionByFurniture.x, curDragArrowGObjPositionByFurniture.z);
                Vector2 beginDisV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(dragBeginV3ByFurniture.x, dragBeginV3ByFurniture.z), curGobjByFurniturePosition, curDragFurniturePosition);
                Vector2 endDisV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(new Vector2(dragEndV3ByFurniture.x, dragEndV3ByFurniture.z), curGobjByFurniturePosition, curDragFurniturePosition);
                Vector2 calWalueV2Pro = endDisV2 - beginDisV2;
                transform.localPosition = new Vector3(transform.localPosition.x + calWalueV2Pro.x, transform.localPosition.y, transform.localPosition.z + calWalueV2Pro.y);
                curGobj.transform.localPosition = new Vector3(curGobj.transform.localPosition.x + calWalueV2Pro.x, curGobj.transform.localPosition.y, curGobj.transform.localPosition.z + calWalueV2Pro.y);
                roundNumValue = (int)((Vector3.Distance(oldLocalPosition, curGobj.transform.localPosition)) * ShareMethods.exceptNum * 10F);
            }
            else if (isRoomPro && curRoomPro.checkOnTheWall())
            {
                wallL1 = GlobalObject.camera3D.transform.position;
                wallL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100), GlobalObject.camera3D);
                var wallpoint = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(wallL1, wallL2, wallV1, wallV2, wallV3) + mouseOffset;
                transform.position = new Vector3(wallpoint.x, transform.position.y, wallpoint.z);
                curGobj.transform.position = new Vector3(wallpoint.x, curGobj.transform.position.y, wallpoint.z);
                roundNumValue = (int)((Vector3.Distance(oldLocalPosition, curGobj.transform.localPosition)) * ShareMethods.exceptNum * 10F);
            }
            else
            {
                // Remaining targets (ceiling-hung, groups, lights) move by the raw world x change,
                // with a signed readout.
                float calValue_X = 0;
                calValue_X = dragEndV3.x - dragBeginV3.x;
                transform.position = new Vector3(transform.position.x + calValue_X, transform.position.y, transform.position.z);
                curGobj.transform.position = new Vector3(curGobj.transform.position.x + calValue_X, curGobj.transform.position.y, curGobj.transform.position.z);
                roundNumValue = (int)((curGobj.transform.localPosition.x - oldLocalPosition.x) * ShareMethods.exceptNum * 10F);
            }
        }
        //旋转产品
        else if (curDragArrowGObj.name.ToLower() == "rotate")
        {
            // The rotation circle is placed on the gizmo and sized like the first child of the
            // shared gizmo parent.
            if (ShareMethods.shareMethods.my3DDragArrowRotationCircle != null)
            {
                ShareMethods.shareMethods.my3DDragArrowRotationCircle.transform.position = transform.position;
                ShareMethods.shareMethods.my3DDragArrowRotationCircle.transform.localScale = ShareMethods.shareMethods.my3DDragArrowParentGobj.transform.GetChild(0).localScale;
                ShareMethods.shareMethods.my3DDragArrowRotationCircle.SetActive(true);
            }
            Vector3 objPosition = transform.position;
            Ray rayForDrag = ShareMethods.DiliScreenPointToRay(Input.mousePosition, Camera.main);
            Plane topPlaneForDrag = new Plane(Vector3.up, objPosition);
            float enterForDrag;
            Vector3 dragDirect = Vector3.zero;
            if (topPlaneForDrag.Raycast(rayForDrag, out enterForDrag))
            {
                Vector3 hitPoint = rayForDrag.GetPoint(enterForDrag);
                dragDirect = (hitPoint - objPosition).normalized;
            }
            // Vector3.Angle is unsigned, 0 to 180. The sign of cross.y tells which side of the
            // start direction the pointer is on. The result is an absolute angle built from the
            // start angle, not a per-frame step.
            Vector3 cross = Vector3.Cross(originalDirect, dragDirect);
            float angleForChange = -Vector3.Angle(originalDirect, dragDirect);
            // A NaN angle leaves the object as it is, and the readout shows 0 for this frame.
            if (float.IsNaN(angleForChange))
            {
                //不是法线
            }
            else
            {
                //防止父物体旋转后影响问题--原来向量前面都是减去 = 180f - orginAngle.y;如果放在这里就是加,反之亦然
                float tempOrginAngle = 180f - orginAngle.y;
                // Groups use 360 instead of 180 as the base, because their start angle is read
                // from a differently oriented root.
                if (curGroupProduct != null)
                {
                    tempOrginAngle = 360f - orginAngle.y;
                }
                // Example with a start y of 0 on a single product (base 180) and a pointer swept
                // 30 degrees: if cross.y is positive, 180 + (-30) = 150; otherwise 180 - (-30) =
                // 210, which the wrap below turns into -150.
                if (cross.y > 0)
                {
                    angleForChange = tempOrginAngle + angleForChange;
                }
                else
                {
                    angleForChange = tempOrginAngle - angleForChange;
                }
                // Keeps the angle within -180 to 180.
                if (angleForChange > 180f)
                    angleForChange = angleForChange - 360f;

                if (angleForChange < -180f)
                    angleForChange = angleForChange + 360f;
                //模拟吸附到了45度的情况
                float oldRotateValue = Mathf.Round(angleForChange / 45f) * 45f;
                // Snaps to the nearest multiple of 45 when within 5 degrees. For example, 47
                // becomes 45 because round(47/45) = 1 and |45 - 47| = 2. A value of 52 stays 52
                // because it is 7 away.
                if (Mathf.Abs(oldRotateValue - angleForChange) <= 5f)
                {
                    angleForChange = oldRotateValue;
                }
                // These two category IDs are turned through the furred-ceiling handler; the others
                // go through fnRotateProduct.
                if (curRoomPro.categoryID == 7333 || curRoomPro.categoryID == 22300)
                {
                    ChangeProduct.Instance.ModificationFurredCeilingAngleHandle(angleForChange, curGobj); // 此方法里有旋转造型U3D和平面图代码，因拖拽旋转需要每变化就进行平面图处理，故把此代码放至每帧变化里
                }
                else
                {
                    ChangeProduct.Instance.fnRotateProduct(curGobj, angleForChange, true, false);
                }
                // Turns the shared gizmo parent to follow the object: groups and ceiling-hung
                // products use base minus angle, others use 180 minus angle. With a base of 180
                // both give the same yaw.
                if (curGroupProduct != null || (curRoomPro != null && curRoomPro.checkHangCeilling()))
                {
                    //组合柜子因方向和放置天花的产品方向处理和普通产品相反
                    ShareMethods.shareMethods.my3DDragArrowParentGobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, tempOrginAngle - angleForChange, 0f));
                }
                else if (isRoomPro || curLightDto == null)
                {
                    ShareMethods.shareMethods.my3DDragArrowParentGobj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f - angleForChange, 0f));
                }
                // The readout shows the new absolute angle truncated to an int, not the amount
                // turned.
                roundNumValue = (int)angleForChange;
            }
        }
        //调整显示坐标的数值
        if (arrowNumText != null)
        {
            if (curDragArrowGObj.name.ToLower() == "rotate")
            {
                // On desktop and WebGL the label follows the pointer; other devices place it in
                // SetText.
                SetText(roundNumValue + "°", vector3D);
            }
            else
            {
                SetText(roundNumValue + " mm", vector3D);
            }
        }
        // Moves the reference point forward, so the next frame applies only new pointer motion;
        // without this each frame would re-add the whole drag so far.
        dragBeginV3 = dragEndV3;
    }
    /// <summary>
    /// Writes the label and places it. On desktop and WebGL it goes to the given pointer point.
    /// Other devices project the target through camera3D in 3D view, or project the 2D drag arrow
    /// through camera2D in 2D view. If no 2D arrow exists, the label stays where it was.
    /// </summary>
    public void SetText(string str, Vector3 pos)
    {
        if (arrowNumText != null)
        {
            arrowNumText.GetComponentInChildren<Text>().text = str;
            if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
            {
                if (ShareMethods.is3D)
                {
                    arrowNumText.transform.position = GlobalObject.camera3D.WorldToScreenPoint(curGobj.transform.position);
                }
                else
                {
                    if (DrawRoomScript.drawRoomScript.drag2DArrowGObj != null)
                    {
                        arrowNumText.transform.position = GlobalObject.camera2D.WorldToScreenPoint(DrawRoomScript.drawRoomScript.drag2DArrowGObj.transform.position);
                    }
                }
            }
            else
            {
                arrowNumText.transform.position = pos;
            }
        }
    }
    /**
     * 检查产品拖拽状态
     * */
    void checkDragUpArrowProPosition(bool isDragUpdate)
    {

    }
    /**
         * 设置产品的坐标
         * */
    public void setUpArrowProductPositionToU3D(string json)
    {
        // Expects "flag_uid". A uid containing '_' splits into more than two parts and is ignored.
        if (!string.IsNullOrEmpty(json))
        {
            string[] propertyData = json.Split('_');
            if (propertyData.Length == 2)
            {
                string back = propertyData[0];
                string uid = propertyData[1];
                GameObject tempGobj = ShareMethods.GetProduct3DGObj(uid);
                if (tempGobj != null)
                {
                    GameObject xntGObj = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(tempGobj, "Furniture_XNT");
                    if (xntGObj != null)
                    {
                        bool isLocalPosition = false;
                        bool isOnTheWall = false;
                        // Product height is the world-space y extent of the Furniture_XNT child's
                        // box collider.
                        float productHeight = Mathf.Abs(xntGObj.GetComponent<BoxCollider>().bounds.max.y - xntGObj.GetComponent<BoxCollider>().bounds.min.y);
                        if (ShareMethods.GetProductDataByGUID(uid) != null && ShareMethods.GetProductDataByGUID(uid).checkOnTheWall())
                        {
                            isOnTheWall = true;
                        }
                        // Flag "0" puts the product at local y 0. Flag "1" puts its top at the
                        // ceiling: a room height of 2.8 and a product height of 0.6 give y 2.2.
                        // Any other flag neither moves nor saves.
                        if (back == "0")
                        {
                            isLocalPosition = true;
                            if (isOnTheWall)
                            {
                                tempGobj.transform.localPosition = new Vector3(tempGobj.transform.localPosition.x, 0, tempGobj.transform.localPosition.z);
                            }
                            else
                            {
                                tempGobj.transform.localPosition = new Vector3(tempGobj.transform.localPosition.x, 0, tempGobj.transform.localPosition.z);
                            }
                        }
                        else if (back == "1")
                        {
                            isLocalPosition = true;
                            float roomMaxY = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));
                            if (isOnTheWall)
                            {
                                tempGobj.transform.localPosition = new Vector3(tempGobj.transform.localPosition.x, roomMaxY - productHeight, tempGobj.transform.localPosition.z);
                            }
                            else
                            {
                                tempGobj.transform.localPosition = new Vector3(tempGobj.transform.localPosition.x, roomMaxY - productHeight, tempGobj.transform.localPosition.z);
                            }
                        }
                        if (isLocalPosition)
                        {
                            // Saves the new height through the same move-end path a drag uses,
                            // with an empty handle name.
                            if (xntGObj.GetComponent<FurnitureInfo3D>() != null && tempGobj != null && CHouse3D_Drag.current != null)
                            {
                                FurnitureInfo3D furnitureInfo3D = xntGObj.GetComponent<FurnitureInfo3D>();
                                CHouse3D_Drag.current.moveEndReflushData(furnitureInfo3D, tempGobj.transform, xntGObj, true, false, "");
                            }
                        }
                    }
                }
            }
        }
        //产品移出房间吊顶和视觉3D的透明
        CheckCabinetCollider.set3DGobjDefTex(curGobj);
    }

    public void dragArrowEnd()
    {
        // For rotate drags the animation component is told the drag ended; it got OnBeginDrag in
        // dragArrowBegin.
        if (curDragArrowGObj != null && curDragArrowGObj.name.ToLower() == "up")
        {
            checkDragUpArrowProPosition(false);
        }
        //旋转箭头回调
        else if (curDragArrowGObj == rotateObj && rotateObj.GetComponent<DragRotationArrowAnmiEvent>() != null)
        {
            rotateObj.GetComponent<DragRotationArrowAnmiEvent>().OnEndDrag();
        }
        // The handle name is captured before curDragArrowGObj is cleared, so reflushData still
        // learns which handle was dragged.
        string tagName = "";
        if (curDragArrowGObj != null)
        {
            tagName = curDragArrowGObj.name.ToLower();
        }
        curDragArrowGObj = null;
        //向数据库赋值
        beginDragArrow = false;
        // Restores the camera orbit that dragArrowBegin disabled.
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        reflushData(tagName);
        if (arrowNumText != null)
        {
            //规避文本残留
            arrowNumText.transform.position = new Vector3(-1000000, 0, 0);
        }
        if (ShareMethods.shareMethods.my3DDragArrowRotationCircle != null)
        {
            ShareMethods.shareMethods.my3DDragArrowRotationCircle.SetActive(false);
        }
        // Runs last so the move arrows hidden during a rotate come back and the gizmo is re-turned
        // to the object's new angle.
        setArrowStatus();
    }
    /// <summary>
    /// Saves the finished drag. Groups pass no FurnitureInfo3D and use the root as both transform
    /// and object. Single products need a FurnitureInfo3D on their Furniture_XNT child, or nothing
    /// is saved. Lights go through moveEndReflushLightData.
    /// </summary>
    private void reflushData(string arrow)
    {
        if (isRoomPro)
        {
            if (curGroupProduct != null)
            {
                if (curGobj != null && CHouse3D_Drag.current != null)
                {
                    CHouse3D_Drag.current.moveEndReflushData(null, curGobj.transform, curGobj, true, false, arrow);
                }
            }
            else if (curRoomPro != null)
            {
                GameObject xntGameObj = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(curGobj, "Furniture_XNT");
                if (xntGameObj != null && xntGameObj.GetComponent<FurnitureInfo3D>() != null && curGobj != null && CHouse3D_Drag.current != null)
                {
                    FurnitureInfo3D furnitureInfo3D = xntGameObj.GetComponent<FurnitureInfo3D>();
                    // The reset argument is passed as false.
                    bool isNeedReset = false;
                    CHouse3D_Drag.current.moveEndReflushData(furnitureInfo3D, curGobj.transform, xntGameObj, true, isNeedReset, arrow);
                }
            }
        }
        else if (curLightDto != null)
        {
            if (curGobj != null && CHouse3D_Drag.current != null)
            {
                CHouse3D_Drag.current.moveEndReflushLightData(curLightDto, curGobj.transform);
            }
        }
    }
    private void FixedUpdate()
    {
        // Works only in 3D view while open. Each tick the gizmo is rescaled, and it is closed once
        // the matching selection is gone.
        if (ShareMethods.is3D && isOpen)
        {
            setMyScale();
            if (DrawWallSizeInfo.current.currentObj == null && curRoomPro != null)
            {
                //这里检测了房间的是否存在，就是删除房间后箭头消失
                openOrCloseDragArrow(false, null, null, null, null);
            }
            else if (CHouse3D.cHouse3D.curTapOneSelectLight == null && curLightDto != null)
            {
                openOrCloseDragArrow(false, null, null, null, null);
            }
        }
    }

    /// <summary>
    /// Scales the handles with camera distance so they keep about the same size on screen. The
    /// product or light choice is read from the shared ShareMethods.shareMethods.my3DDragArrow
    /// instance, not from this one. Products use distance/3 and lights 2.5 × distance/6; a distance
    /// of 9 gives 3 and 3.75.
    /// </summary>
    void setMyScale()
    {
        float initScale = 1.0f;
        float distance = Vector3.Distance(GlobalObject.camera3D.transform.position, ArrowParent.transform.position);
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.my3DDragArrow != null && ShareMethods.shareMethods.my3DDragArrow.isRoomPro)
        {
            initScale = 2f * distance;
        }
        else
        {
            initScale = 2.5f * distance;
        }
        if (ArrowParent != null)
        {
            initScale /= 6;
            ArrowParent.transform.localScale = new Vector3(initScale, initScale,initScale);
        }
    }
}
