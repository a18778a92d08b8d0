using System.Collections;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

/// <summary>
/// Builds the objects of an accurate-draw plan (provider version 2) from the Gaia drawing engine's
/// result: rooms, wall marks, floor marks, beams and door/window attachments in 2D and 3D, and the
/// margin lines shown while one of them is chosen. It also holds what is chosen (curTapObj and the
/// cur… engine records) and the engine itself (drawingEnginee).
/// The drawing engine is a library that is not in the sources. drawingEnginee is typed dynamic,
/// the way the callers reach it (Result.Rooms, Result.DataContext.Get…(), AddBeam, AddWallMark,
/// ClearRedoUndoStacks); it starts as an empty model (GaiaDrawingModel: a plan without accurate
/// drawing), which weakupDrawingEnginee cannot fill.
/// </summary>
public class AccurateDrawCreateGObj : MonoBehaviour
{
    public static AccurateDrawCreateGObj current;

    /// <summary>The Gaia drawing engine of the open plan, or null (see the class comment).</summary>
    [HideInInspector]
    public dynamic drawingEnginee;

    /// <summary>Parent of the plan's 2D accurate-draw objects.</summary>
    public GameObject accurateDraw2DParent;

    /// <summary>Prefab of a wall mark in 2D.</summary>
    public GameObject WallMark_2DPrefab;

    /// <summary>Margin line drawn to the left of the chosen mark in 3D.</summary>
    public GameObject Marking3DLineLeft;

    /// <summary>Margin line drawn above the chosen mark in 3D.</summary>
    public GameObject Marking3DLineUp;

    /// <summary>Length a margin line's x scale of 1 stands for: lengths are localScale.x times this.</summary>
    public float default3DMarkLineSize = 1f;

    /// <summary>The object last tapped (a mark, beam or attachment).</summary>
    [HideInInspector]
    public GameObject curTapObj;

    [HideInInspector]
    public DoubleFaceAttachment curDoubleFaceAttachment;

    [HideInInspector]
    public WallMark curWallMark;

    [HideInInspector]
    public RoomFloorMark curfloorMark;

    [HideInInspector]
    public Beam curBeam;

    [HideInInspector]
    public GaiaWall curGaiaWall;

    [HideInInspector]
    public GaiaRoom curGaiaRoom;

    /// <summary>The margin line tapped for editing and the length typed for it.</summary>
    [HideInInspector]
    public TapMarkLineData curTapMarkingLineData;

    /// <summary>True while a wall is being moved to the screen centre (SetWallPosScreencenter).</summary>
    [HideInInspector]
    public bool isSetWallPos;

    /// <summary>True while the entrance door is being created.</summary>
    [HideInInspector]
    public bool isCreateEnterDoor;

    /// <summary>Colour of a margin line that is being edited.</summary>
    public Color markLineEditColor = Color.green;

    void Awake()
    {
        current = this;
        drawingEnginee = new GaiaDrawingModel();
    }

    /// <summary>Shows a 3D margin line as the one being edited (green).</summary>
    public void my3DlineGreen(GameObject line)
    {
        if (line == null)
        {
            return;
        }
        foreach (Renderer r in line.GetComponentsInChildren<Renderer>(true))
        {
            if (r.material != null)
            {
                r.material.color = markLineEditColor;
            }
        }
    }

    /// <summary>
    /// Would start the drawing engine on the saved engine data. The engine library is not in the
    /// sources, so drawingEnginee stays null and the request is logged.
    /// </summary>
    public void weakupDrawingEnginee(string gaiaHouseSolutionData)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawCreateGObj.weakupDrawingEnginee: no drawing engine", false);
    }

    // The members below build, move and delete the accurate-draw objects through the drawing
    // engine. Their work is done by code that is not in the sources; each logs the request and
    // leaves the plan unchanged.

    void Log(string what)
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawCreateGObj." + what, false);
    }

    public void RenderAllRoom()
    {
        Log("RenderAllRoom");
    }

    public void ClearAllAndRenderRoom(bool isRefresh = false)
    {
        Log("ClearAllAndRenderRoom " + isRefresh);
    }

    public IEnumerator accurateDrawRoomUndoAction(bool isOnlyEngine)
    {
        Log("accurateDrawRoomUndoAction");
        if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null)
        {
            // The 2D history waits on this flag; the step is over.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
        }
        yield break;
    }

    public IEnumerator accurateDrawRoomRedoAction(bool isOnlyEngine)
    {
        Log("accurateDrawRoomRedoAction");
        if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
        }
        yield break;
    }

    public void create2DDoubleFaceAttachments(DoubleFaceAttachment attachment, GaiaWall wall)
    {
        Log("create2DDoubleFaceAttachments");
    }

    public void create3DWallMark(WallMark wallMark)
    {
        Log("create3DWallMark");
    }

    public void createWallMark3DGobjByRoom(GaiaRoom room)
    {
        Log("createWallMark3DGobjByRoom");
    }

    public void displayCur3DWallMarkRelatedWall(GameObject wallMark3D)
    {
        Log("displayCur3DWallMarkRelatedWall");
    }

    public IEnumerator updateWallMarkSizeAndMarginFloo(int length, int width, int height, int margin, bool isSure)
    {
        Log("updateWallMarkSizeAndMarginFloo");
        yield break;
    }

    public void updateRoomFloorMark(int length, int width, int height)
    {
        Log("updateRoomFloorMark");
    }

    public void modified2DFloorMarkPosition(TapMarkLineData data)
    {
        Log("modified2DFloorMarkPosition");
    }

    public void modified2DDoubleFaceAttachmentPosition(TapMarkLineData data)
    {
        Log("modified2DDoubleFaceAttachmentPosition");
    }

    public void modified3DFloorMarkPosition(TapMarkLineData data)
    {
        Log("modified3DFloorMarkPosition");
    }

    public void modified3DWallMarkPosition(TapMarkLineData data)
    {
        Log("modified3DWallMarkPosition");
    }

    public void modified3DBeamPosition(TapMarkLineData data)
    {
        Log("modified3DBeamPosition");
    }

    public void JudgeWhetherTheTwoWallsAreRightAngles(GaiaWall wall, Vector2 point, out GaiaWall nextWall, out bool isVertical)
    {
        Log("JudgeWhetherTheTwoWallsAreRightAngles");
        nextWall = null;
        isVertical = false;
    }

    public void deleteDoubleFaceAttachment()
    {
        Log("deleteDoubleFaceAttachment");
    }

    public void deleteDoubleFaceAttachmentBeginPoint()
    {
        Log("deleteDoubleFaceAttachmentBeginPoint");
    }

    public void deleteRoomFloorMark()
    {
        Log("deleteRoomFloorMark");
    }

    public void deleteRoomWallMark3D()
    {
        Log("deleteRoomWallMark3D");
    }

    public void deleteBeam3D()
    {
        Log("deleteBeam3D");
    }

    public void SetDoorMarkingLineDisplay()
    {
        Log("SetDoorMarkingLineDisplay");
    }

    public void my2DfloorMarkWallDisplay()
    {
        Log("my2DfloorMarkWallDisplay");
    }

    public void my3DfloorMarkWallDisplay()
    {
        Log("my3DfloorMarkWallDisplay");
    }

    public void ModifyRoomProperties(string json)
    {
        Log("ModifyRoomProperties " + json);
    }

    public void SetWallPosScreencenter(string json)
    {
        Log("SetWallPosScreencenter " + json);
    }
}
