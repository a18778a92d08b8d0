using System.Collections;
using GaiaDrawingEnginee;
using UnityEngine;

/// <summary>
/// Members of AccurateDrawShareMathods (the accurate-draw mode) that other scripts use and that
/// its pieces do not declare: lookups of the accurate-draw 2D objects, room selection, and the
/// editing steps handed to the drawing engine, whose work these sources do not show (least
/// bodies).
/// </summary>
public partial class AccurateDrawShareMathods : MonoBehaviour
{
    private static GameObject FindIn2D(string name)
    {
        if (AccurateDrawCreateGObj.current == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        return ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, name);
    }

    /// <summary>The accurate-draw 2D wall object with this GUID (its name), or null.</summary>
    public GameObject get2DWallGObjByName(string wallGUID)
    {
        return FindIn2D(wallGUID);
    }

    /// <summary>The accurate-draw 2D object of a door, window or opening, or null.</summary>
    public GameObject get2DDoubleFaceAttachmentGObjByGUID(string guid)
    {
        return FindIn2D(guid);
    }

    /// <summary>The accurate-draw 2D point object with this GUID, or null.</summary>
    public GameObject get2DWallPoint(string pointGUID)
    {
        return FindIn2D(pointGUID);
    }

    /// <summary>Destroys the 3D wall of a 2D wall object (a column or flue changed the wall).</summary>
    public void destoryWallGObj(GameObject wall2D)
    {
        if (wall2D == null)
        {
            return;
        }
        GameObject wall3D = ShareMethods.GetWall3DGObjByWallGUID(wall2D.name);
        if (wall3D != null)
        {
            CHouse3D.all3DWallParent.Remove(wall3D);
            Destroy(wall3D);
        }
    }

    /// <summary>Makes the room (by GUID) the selected one.</summary>
    public void setRoomSelectedStatus(string roomGUID)
    {
        ShareMethods.currentClickRoomGUID = roomGUID;
        if (AccurateDrawCreateGObj.current != null)
        {
            AccurateDrawCreateGObj.current.curGaiaRoom = GetGaiaRoomByRoomGUID(roomGUID);
        }
    }

    /// <summary>Clears the room selection (of the given room, or any when null).</summary>
    public void clearRoomSelectedStatus(string roomGUID)
    {
        if (roomGUID == null || ShareMethods.currentClickRoomGUID == roomGUID)
        {
            ShareMethods.currentClickRoomGUID = "";
            if (AccurateDrawCreateGObj.current != null)
            {
                AccurateDrawCreateGObj.current.curGaiaRoom = null;
            }
        }
    }

    public void addPoint(Vector3 point, bool isFreeDraw) { }
    public void biHeRoom(GameObject hitGobj, bool isFreeDraw) { }
    public void accurateDrawOnTapAction() { }
    public void OnTap3D(Vector2 position) { }
    public void OnDoubleTap3D(Vector2 position) { }
    public IEnumerator CheckNextSettingObject(GaiaWall wall) { yield break; }
    public void UpdateArcWall(GaiaWall wall, float length, int quxiang, float shendu) { }
    public void DeleteArcWall(GaiaWall wall) { }
    public void ReturnfnExportCadGetHouseData() { }
    public void showEditKaiHeDirection3DView(bool mirrorX, bool mirrorZ) { }
    public void closeEditDoorWinHole3DView() { }
    public void setCurChangeDoorWinHoleSizeLine(string json) { }
}
