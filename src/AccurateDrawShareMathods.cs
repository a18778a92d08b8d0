/*
 * Handles long-press selection and taps on the 2D floor plan for a shared singleton component, and
 * looks up drawing data by GUID. A long press reads the last UI camera hit. It picks a wall, door,
 * window, mark or floor by collider tag and stores the pick in the AccurateDrawCreateGObj
 * selection slots. It then asks CSencesController to show the delete prompt. A tap is turned into
 * a point on the house anchor and either closes the room or adds a point, in accurate or free
 * drawing mode. The lookups scan the drawing engine's data context each time they are called.
 */
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using HomePlanner;
using Pathfinding;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.ResourceManagement.AsyncOperations;
using Newtonsoft.Json;
using System;
using static HomePlanner.EditOperation;
using UnityEngine.Rendering;
using DTS.HPlanner_Main.RoomDetail.SwitchSocket;
using DTS.HPlanner_Main.Utility;
using DTS.HPlanner_Main.SceneController;
using DTS.HPlanner_Main;
using RoomPlanTools;
using DG.Tweening;
using CT = DTS.HPlanner_Main.Utility.ConstantUtils.DesignType;
using UMP = UnityEngine.MaterialPropertyBlock;
using WindowTools;
using DTS.HPlanner_Main.Constant;
using GaiaDrawingEnginee.EventData;

public partial class AccurateDrawShareMathods : MonoBehaviour {
    [HideInInspector]
    public GameObject BeginPoint;
    [HideInInspector]
    public GameObject LineGreen;
    /// <summary>
    /// Set in Awake, so other components reach this instance through it. If several instances
    /// exist, the last one to wake wins.
    /// </summary>
    public static AccurateDrawShareMathods current;
    AddMarkData curAddMarkData;

    public GameObject EditView;
    public GameObject EditViewDoorGObj;//门
    public GameObject EditViewLwinGObj;
    public GameObject EditViewPingKaiGObj;
    public GameObject EditViewPiaoGObj;
    public GameObject EditViewTuiLaGObj;
    public GameObject EditViewHoleGObj;
    public GameObject EditViewLengthLine;
    public GameObject EditViewLength2Line;
    public GameObject EditViewLengthTxT;
    public GameObject EditViewWidthLine;
    public GameObject EditViewWidth2Line;
    public GameObject EditViewWidthTxT;
    public GameObject EditViewKuanTxT;
    public GameObject EditViewHeightLine;
    public GameObject EditViewHeightTxT;
    public GameObject EditViewMarginLine;
    public GameObject EditViewMarginTxT;
    public GameObject EditViewFloor;
    public GameObject EditDoorWinHoleParent;
    public GaiaRoom doubleClickRoom;

    private GameObject beiZhuOther;

    public bool showEditDoorWinHole3D = false;
    public bool showEditWallMark3D = false;

    private void Awake()
    {
        // Awake runs before any Start in the same scene load, so other scripts can use current
        // from their own Start.
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }


    //长按删除物体事件
    public void OnLongPressAction()
    {
        // Only the wall, door, window, yakou and mark cases set this flag. The Floor case does
        // not, so it skips the prompt raised at the end.
        bool hitDoorOrWinOrMarkOrWall = false;
        // If the last UI camera hit has no collider, the press does nothing and the earlier
        // selection is kept.
        if(UICamera.lastHit.collider != null)
        {
            // These slots are cleared before the switch so a selection from an earlier press can't
            // linger. Only the slot that matches the hit tag is filled again. curTapObj and
            // curGaiaRoom are not cleared here.
            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = null;
            AccurateDrawCreateGObj.current.curfloorMark = null;
            AccurateDrawCreateGObj.current.curWallMark = null;
            AccurateDrawCreateGObj.current.curBeam = null;
            AccurateDrawCreateGObj.current.curGaiaWall = null;
            switch (UICamera.lastHit.collider.tag)
            {
                    case "Wall":
                        hitDoorOrWinOrMarkOrWall = true;
                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        // The collider's name is passed as the wall GUID, so wall objects must be
                        // named by their GUID for the lookup to match.
                        AccurateDrawCreateGObj.current.curGaiaWall = GetGaiaWallByWallGUID(UICamera.lastHit.collider.name);
                        break;
                    case "2DDefaultDoorTag":
                        // A matching tag is not enough. Without a DoubleFaceAttachmentData
                        // component the case leaves the flag false, selects nothing, and no prompt
                        // appears.
                        if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            hitDoorOrWinOrMarkOrWall = true;
                            // Called with null before the tapped object is recorded as the current
                            // pick, here and in the other door, window, yakou and mark cases.
                            current.clearRoomSelectedStatus(null);
                            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                            DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos, true);
                            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                        break;
                    // Follows the same steps as the door case, only for the window tag.
                    case "2DDefaultWinTag":
                        if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            hitDoorOrWinOrMarkOrWall = true;
                            current.clearRoomSelectedStatus(null);
                            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                            DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos, true);
                            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                        break;
                    // Follows the same steps as the door case for the yakou tag.
                    case "2DDefaultYaKouTag":
                        if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            hitDoorOrWinOrMarkOrWall = true;
                            current.clearRoomSelectedStatus(null);
                            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                            DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos, true);
                            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                        break;
                    // Uses the same steps as the door case, but it requires WallMarkData and fills
                    // curWallMark.
                    case "2DWallMark":
                        if (UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>() != null)
                        {
                            hitDoorOrWinOrMarkOrWall = true;
                            current.clearRoomSelectedStatus(null);
                            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                            DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos, true);
                            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                            AccurateDrawCreateGObj.current.curWallMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<WallMarkData>().myWallMark;
                        }
                        break;
                    // Requires FloorMarkData and fills curfloorMark with the mark it holds.
                    case "2DFloorMarkTag":
                        if (UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>() != null)
                        {
                            hitDoorOrWinOrMarkOrWall = true;
                            current.clearRoomSelectedStatus(null);
                            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                            DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos, true);
                            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                            AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                        }
                        break;
                    // The collider sits on a child object. The parent is recorded as the tapped
                    // object, and the attachment is read from the parent, so the parent must carry
                    // DoubleFaceAttachmentData as well as the child that was checked.
                    // setCurDrawLine2DObj still gets the child.
                    case "2DDefaultWinLTag":
                        if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            hitDoorOrWinOrMarkOrWall = true;
                            current.clearRoomSelectedStatus(null);
                            DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                            DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos, true);
                            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                        break;
                    // The room GUID is the part of the floor object's name before the first
                    // underscore. For example, "abc_floor" gives "abc", and a name with no
                    // underscore is used whole. An unknown GUID does nothing.
                    case "Floor":
                        GaiaRoom r = current.GetGaiaRoomByRoomGUID(UICamera.lastHit.collider.gameObject.transform.name.Split('_')[0]);
                        if (r != null)
                        {
                            AccurateDrawCreateGObj.current.curGaiaRoom = r;
                            CSencesController.Instance.fnLongpressDeleteRoom3DtoIOS();
                        }
                        break;
            }
            // The prompt is given the collider object's name, which for walls is the wall GUID
            // used above.
            if (hitDoorOrWinOrMarkOrWall)
            {
                CSencesController.Instance.fnDeleteQiangBiaoAlertView(UICamera.lastHit.collider.gameObject.name);
                // On non-iOS platforms the delete call is made here as well, after the prompt has
                // been raised.
                if (!ShareMethods.CheckPlatformIsiOS())
                {
                    CSencesController.Instance.fnDeleteFloorOrWallMarkToU3D();
                }
            }
        } 
    }

    /// <summary>
    /// Turns a tap into a drawing step. It converts the tap to house-anchor space and checks every
    /// collider along the ray for one tagged "biheBtn". If one is hit, the room is closed.
    /// Otherwise a point is added, and the current drawing mode decides which code handles it.
    /// </summary>
    public void OnTapDrawRoomPoint(TapGesture gesture)
    {
        Vector3 p = UnityEngine.Vector3.zero;

        Vector3 worldP = ShareMethods.DiliScreenToWorldPoint((Vector3)gesture.Position, GlobalObject.camera2D);

        // The point is kept local to the house anchor, so stored points do not depend on how the
        // anchor is moved or scaled.
        p = GlobalObject.houseAnchor.transform.InverseTransformPoint(worldP);

        bool hiteWenCun = false;
        Ray ray = ShareMethods.DiliScreenPointToRay((Vector3)gesture.Position, GlobalObject.camera2D);
        // RaycastAll over 10000 units finds the close button even when other colliders lie in
        // front of it. The loop takes the first tagged hit in array order.
        RaycastHit[] hits = Physics.RaycastAll(ray, 10000);
        GameObject hitGobj = null;
        foreach(var hit in hits)
        {
            if (hit.transform.CompareTag("biheBtn"))
            {
                hitGobj = hit.transform.gameObject;
                hiteWenCun = true;
                break;
            }
        }

        // This flag chooses between the accurate drawing path (addPoint) and the free drawing path
        // (FreeDrawRoom).
        if (DrawRoomScript.drawRoomScript.isAccurateDrawRoom)
        {
            if (!hiteWenCun)
            {
                // The point test uses UICamera.lastHit, not the physics hits above. A tap on a
                // door, window or yakou, or on nothing, adds no point.
                if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") && !UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") && !UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
                    addPoint(p, false);
            }
            else
            {
                // false is passed for accurate mode. The free drawing branch below passes true.
                biHeRoom(hitGobj, false);
            }
        }
        else
        {
            if (!hiteWenCun)
            {
                // Uses the same filter as the accurate branch, but the local point goes to the
                // free drawing tool.
                if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") && !UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") && !UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
                    FreeDrawRoom.current.onTapPoint(p);
            }
            else
            {
                // true marks that the room being closed was drawn in free mode.
                biHeRoom(hitGobj, true);
            }
        }
    }

    private GaiaWall FaceGaiaWall;
    private GaiaWall BrackGaiaWall;
    private GaiaWall faceGaiaLastWall;
    private GaiaWall faceGaiaNexWall;
    private GaiaWall braceGaiaLastWall;
    private GaiaWall braceGaiaNexWall;

    private GameObject FaceGaiaWallGobj;
    private GameObject BrackGaiaWallGobj;
    private GameObject faceGaiaLastWallGobj;
    private GameObject faceGaiaNexWallGobj;
    private GameObject braceGaiaLastWallGobj;
    private GameObject braceGaiaNexWallGobj;
    private bool dragLastWallHaveDoubleFace;
    private bool dragNextWallHaveDoubleFace;
    private float sanJiaoAngel;

    public Comment curDragCommentData;
    private Vector3 dragL1;
    private Vector3 dragL2;
    private Vector3 dragV1;
    private Vector3 dragV2;
    private Vector3 dragV3;
    private Vector3 mouseOffset;
    private bool _3DIsBeginDrag;

    public int addMarkByDataNum;
    public GameObject temLWinGobj;
    public Specification3 tempLWinASp3;
    public Specification3 tempLWinBSp3;
    public int tempLWinMarginFloor;
    public GaiaPoint winLPotin;
    [HideInInspector]
    public bool isForceSetwalllength = false;

    /// <summary>
    /// Scans every floor mark in the engine's data context without stopping early. If several share
    /// the GUID, the last one wins, and null is returned when none match.
    /// </summary>
    public RoomFloorMark GetRoomFloorMarkByGUID(string guid)
    {
        RoomFloorMark roomFloorMark = null;
        foreach(RoomFloorMark mark in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks())
        {
            if (mark.GUID == guid)
            {
                roomFloorMark = mark;
            }
        }
        return roomFloorMark;
    }
    /// <summary>
    /// Uses the same linear scan as the floor mark lookup. It returns the last beam whose GUID
    /// matches, or null.
    /// </summary>
    public Beam GetBeamDataByGUID(string guid)
    {
        Beam beamDt = null;
        foreach (Beam beam in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeams())
        {
            if (beam.GUID == guid)
            {
                beamDt = beam;
            }
        }
        return beamDt;
    }
}
