/*
 * Resets the 2D plan's wall highlighting, and chooses what the 3D house shows for one chosen room
 * or for the whole house. It also forwards change events as JSON and handles a finger or mouse
 * press on the plan. UnselectedRoom walks every room's walls and puts their borders, fill colour,
 * length label and end points back to their resting look. Set3DGObjRendered first turns every live
 * 3D wall fully on, then moves walls, floors, ceilings, BoDaXian groups and furniture onto the
 * default layer or the not-render layer, through the helpers below and Model3DLayer. OnFingerDown
 * runs a chain of early returns before it stores touch points, draws a rectangle room or starts a
 * 2D drag.
 */
using GaiaDrawingEnginee;
using System;
using PnPEditor;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using Ookii.Dialogs;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using Newtonsoft.Json;
using static RoomDrawMenu;
using static ShareMethods;
using Unity.Localization;
using UnityEngine.SceneManagement;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Clears the selected look of all room walls and sets currentRoomChooseNumber to 0. Walls
    /// whose DeleteStatus is 1 are skipped, as are walls with no data or no 2D object. How a wall
    /// is recoloured depends on facsimileState and on ProviderVersion, because version 2 walls are
    /// drawn as NGUI UITexture widgets and other walls through a Renderer material.
    /// </summary>
    public void UnselectedRoom()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom start ", false);
        currentRoomChooseNumber = 0;
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            // Null rooms and rooms with a null or empty wall list add nothing, so an empty
            // RoomList only writes the two log lines.
            if (room != null && room.WallGUIDList != null && room.WallGUIDList.Count > 0)
            {
                foreach (string wallGUID in room.WallGUIDList)
                {
                    RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (_wall != null && _wall.DeleteStatus != 1)
                    {                      
                        GameObject _wallObj = ShareMethods.GetWallGObj(_wall);
                        if (_wallObj != null)
                        {
                            // Both border children are optional. Each is looked up by name and
                            // turned black only when it exists and carries a UISprite.
                            if (_wallObj.transform.Find("Border1") != null)
                            {
                                GameObject _Border1 = _wallObj.transform.Find("Border1").gameObject;
                                if (_Border1 != null && _Border1.GetComponent<UISprite>() != null)
                                {
                                    _Border1.GetComponent<UISprite>().color = Color.black;
                                }
                            }
                            if (_wallObj.transform.Find("Border2") != null)
                            {
                                GameObject _Border2 = _wallObj.transform.Find("Border2").gameObject;
                                if (_Border2 != null && _Border2.GetComponent<UISprite>() != null)
                                {
                                    _Border2.GetComponent<UISprite>().color = Color.black;
                                }
                            }
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 1 " + _wall.gUID, false);
                            // In facsimile mode the wall only gets its fill colour back. Its
                            // widget height, the orange open-room tint and the length label are
                            // left unchanged.
                            if (facsimileState)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 2", false);
                                    if (_wallObj.GetComponent<UITexture>() != null)
                                    {
                                        _wallObj.GetComponent<UITexture>().color = defaultWallColor;
                                    }
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 3", false);
                                    if (_wallObj.GetComponent<Renderer>() != null && _wallObj.GetComponent<Renderer>().material != null)
                                    {
                                        _wallObj.GetComponent<Renderer>().material.color = defaultWallColor;
                                    }
                                }
                            }
                            else
                            {
                                // Outside facsimile mode, version 2 walls get the full 2D reset:
                                // fill colour, an orange tint for some walls, widget height and
                                // the length label.
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 4 ", false);
                                    if (_wallObj.GetComponent<UITexture>() != null)
                                    {
                                        _wallObj.GetComponent<UITexture>().color = defaultWallColor;
                                    }
                                    // The default colour is written first, so this orange tint can
                                    // replace it. The tint applies only when ProviderType is 2 and
                                    // the wall's GaiaWall exists, has isSetted false and belongs
                                    // to a room that is not closed. An unset wall of a closed room
                                    // stays in the default colour.
                                    GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
                                    if (ShareMethods.currentProgramData.ProviderType == 2 && gaiaWall != null && !gaiaWall.isSetted && gaiaWall.Room != null && !gaiaWall.Room.IsClosed)
                                    {
                                        if (_wallObj.GetComponent<UITexture>() != null)
                                        {                                           
                                            _wallObj.GetComponent<UITexture>().color = drawRoomScript.defaulttWallColor_Orange;
                                        }
                                    }
                                    // The drawn wall thickness goes back to 8 units. This undoes a
                                    // wider height set while the wall was highlighted.
                                    if (_wallObj.GetComponent<UITexture>() != null && _wallObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
                                    {
                                        _wallObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
                                    }
                                    // The length label sits under the "Sprite_B" child. Its scale
                                    // is set to numScale on all three axes and its local y to 10,
                                    // while its local x is kept.
                                    if (_wallObj.transform.Find("Sprite_B") != null)
                                    {
                                        UILabel _LenLabel = _wallObj.transform.Find("Sprite_B").gameObject.GetComponentInChildren<UILabel>();
                                        if (_LenLabel != null)
                                        {
                                            _LenLabel.transform.localScale = new Vector3(numScale, numScale, numScale);
                                            _LenLabel.transform.localPosition = new Vector3(_LenLabel.transform.localPosition.x, 10, 0);
                                        }
                                    }

                                }
                                else
                                {

                                    // Unity's bool conversion makes the first test true when
                                    // currentChooseWall is null or destroyed. Otherwise the wall
                                    // whose object name matches the chosen wall keeps its colour,
                                    // so only the other walls go back to defaultWallColor.
                                    if (!currentChooseWall|| !currentChooseWall.name.Equals(_wallObj.name))
                                    {
                                        if(_wallObj.GetComponent<Renderer>() != null && _wallObj.GetComponent<Renderer>().material != null)
                                        {
                                            _wallObj.GetComponent<Renderer>().material.color = defaultWallColor;
                                        }                                        
                                    }
                                }
                            }
                            // The end point markers turn white only when both 2D points are found.
                            // If one is missing, neither marker is touched.
                            GameObject wallpoint1 = AccurateDrawShareMathods.current.get2DWallPoint(_wall.BeginPointGUID);
                            GameObject wallpoint2 = AccurateDrawShareMathods.current.get2DWallPoint(_wall.EndPointGUID);
                            if (wallpoint1 != null && wallpoint2 != null)
                            {
                                if (wallpoint1.GetComponent<UISprite>() != null)
                                {
                                    wallpoint1.GetComponent<UISprite>().color = Color.white;
                                }
                                if (wallpoint2.GetComponent<UISprite>() != null)
                                {
                                    wallpoint2.GetComponent<UISprite>().color = Color.white;
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom end ", false);
    }


    /// <summary>
    /// Sets what the 3D view shows for currentRoom, and shows everything when currentRoom is null.
    /// Each object goes either to Model3DLayer's default layer or to its not-render layer, and wall
    /// colliders follow. Walls are handled first, then floors, BoDaXian groups, ceilings and
    /// furniture. RefulshWall(false) runs once everything is set.
    /// </summary>
    void Set3DGObjRendered(RoomDto currentRoom)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered start ", false);
        // The name of each wall parent is used as its wall GUID. Parents with no wall data, or
        // with DeleteStatus 1, are left in whatever state they had.
        foreach (GameObject child in CHouse3D.all3DWallParent)
        {
            if (child != null)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(child.name);
                if(wallDto!=null && wallDto.DeleteStatus != 1)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层1 = " + child.name, false);
                    // This first pass switches on every renderer, child and grandchild of the wall
                    // and activates its line objects. The layer passes below can then assume the
                    // objects are active, so an object left inactive from an earlier room view is
                    // shown again.
                    for (int ii = 0; ii < child.transform.childCount; ii++)
                    {
                        Transform childX = child.transform.GetChild(ii);
                        if (childX.GetComponent<Renderer>() != null)
                        {
                            childX.GetComponent<Renderer>().enabled = true;
                        }
                        childX.gameObject.SetActive(true);
                        for (int j = 0; j < childX.childCount; j++)
                        {
                            childX.GetChild(j).gameObject.SetActive(true);
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层2 = ", false);
                    setDingXianAndTiJiaoXianRender(true, child, false);
                    setYaoXianRender(child, false);
                    if (currentRoom != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层3 = ", false);
                        // Walls of the current room stay visible and clickable: colliders on,
                        // default layer, and their lines and YaoXian objects rendered.
                        if (currentRoom.WallGUIDList.Contains(child.name))
                        {
                            for (int i = 0; i < child.transform.childCount; i++)
                            {
                                GameObject childX = child.transform.GetChild(i).gameObject;
                                if (childX.GetComponent<MeshCollider>() != null)
                                {
                                    childX.GetComponent<MeshCollider>().enabled = true;
                                }
                                Model3DLayer.setModel3DDefaultLayer(childX, false, true);
                            }
                            setDingXianAndTiJiaoXianRender(false, child, false);
                            setYaoXianRender(child, false);
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层4 = ", false);
                            // isSingleWall is true here when no other room in RoomList lists this
                            // wall. Since the current room does not list it either, the wall
                            // belongs to no room at all. Walls that belong to another room go to
                            // the last branch and are hidden.
                            if (isSingleWall(currentRoom.gUID, child.name))
                            {
                                RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID(child.name);
                                if (curWallDto != null)
                                {
                                    RoomPointDto beginDto = ShareMethods.GetPointDataByGUID(curWallDto.BeginPointGUID);
                                    RoomPointDto endDto = ShareMethods.GetPointDataByGUID(curWallDto.EndPointGUID);
                                    if (beginDto != null && endDto != null)
                                    {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 5= ", false);
                                        // Each end point is tested against the outline built from
                                        // the current room's wall list. For example, a loose wall
                                        // inside the room has both ends inside and is hidden. A
                                        // loose wall with one end outside stays visible.
                                        bool isBeginPointInPath = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, new Vector2((float)(beginDto.x), (float)(beginDto.y)));
                                        bool isEndPointInPath = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, new Vector2((float)(endDto.x), (float)(endDto.y)));
                                        // A loose wall that reaches outside the room is still
                                        // drawn on the default layer, but its colliders are off so
                                        // it cannot be picked while this room is shown.
                                        if (!isBeginPointInPath || !isEndPointInPath)
                                        {
                                            for (int i = 0; i < child.transform.childCount; i++)
                                            {
                                                GameObject childX = child.transform.GetChild(i).gameObject;
                                                if (childX.GetComponent<MeshCollider>() != null)
                                                {
                                                    childX.GetComponent<MeshCollider>().enabled = false;
                                                }
                                                Model3DLayer.setModel3DDefaultLayer(childX, false, true);
                                            }
                                            setDingXianAndTiJiaoXianRender(false, child, false);
                                            setYaoXianRender(child, false);
                                        }
                                        else
                                        {
                                            // Both end points are inside the room, so the loose
                                            // wall, its lines and its YaoXian objects go to the
                                            // not-render layer with colliders off.
                                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 6= ", false);
                                            for (int i = 0; i < child.transform.childCount; i++)
                                            {
                                                GameObject childX = child.transform.GetChild(i).gameObject;
                                                if (childX.GetComponent<MeshCollider>() != null)
                                                {
                                                    childX.GetComponent<MeshCollider>().enabled = false;
                                                }
                                                Model3DLayer.setModel3DLayerToNotRender(childX, true);
                                            }
                                            setDingXianAndTiJiaoXianRender(false, child, true);
                                            setYaoXianRender(child, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The wall belongs to another room, so it is hidden, its colliders
                                // are off and its lines and YaoXian objects are not rendered.
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 7= ", false);
                                for (int i = 0; i < child.transform.childCount; i++)
                                {
                                    GameObject childX = child.transform.GetChild(i).gameObject;
                                    if (childX.GetComponent<MeshCollider>() != null)
                                    {
                                        childX.GetComponent<MeshCollider>().enabled = false;
                                    }
                                    Model3DLayer.setModel3DLayerToNotRender(childX, true);
                                }
                                setDingXianAndTiJiaoXianRender(false, child, true);
                                setYaoXianRender(child, true);
                            }
                        }
                    }
                    else
                    {
                        // With no current room every live wall is shown and clickable on the
                        // default layer.
                        for (int i = 0; i < child.transform.childCount; i++)
                        {
                            GameObject childX = child.transform.GetChild(i).gameObject;
                            if (childX.GetComponent<MeshCollider>() != null)
                            {
                                childX.GetComponent<MeshCollider>().enabled = true;
                            }
                            Model3DLayer.setModel3DDefaultLayer(childX, false, true);
                        }
                        setDingXianAndTiJiaoXianRender(false, child, false);
                        setYaoXianRender(child, false);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 8 = ", false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置地板层 = ", false);
        // Floors are matched to the room by substring: a floor parent whose name contains the room
        // GUID is shown, and all others are hidden. With no room, all floors are shown.
        foreach (GameObject child in CHouse3D.all3DFloorParent)
        {
            if (child != null)
            {
                if (currentRoom != null)
                {
                    if (child.name.Contains(currentRoom.gUID))
                    {
                        Model3DLayer.setModel3DDefaultLayer(child, false, false);
                    }
                    else
                    {
                        Model3DLayer.setModel3DLayerToNotRender(child, false);
                    }
                }
                else
                {
                    Model3DLayer.setModel3DDefaultLayer(child, false, false);
                }
            }
        }
        // Only rooms with DeleteStatus other than 1 are visited. BoDaXian group objects of the
        // current room, or of every room when none is chosen, go to the default layer, and those
        // of other rooms are hidden. Null objects in a group are skipped.
        foreach (RoomDto roomX in ShareMethods.currentProgramData.RoomList)
        {
            if (roomX.DeleteStatus != 1)
            {
                if (currentRoom != null)
                {
                    if (roomX.gUID != currentRoom.gUID)
                    {
                        foreach (BoDaXianDto boDaXianDt in roomX.BoDaXianList)
                        {

                            foreach (GameObject boDaXian in DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXianDt, false))
                            {
                                if (boDaXian == null)
                                {
                                    continue;
                                }
                                Model3DLayer.setModel3DLayerToNotRender(boDaXian, false);
                            }
                        }
                    }
                    else
                    {
                        foreach (BoDaXianDto boDaXianDt in roomX.BoDaXianList)
                        {
                            foreach (GameObject boDaXian in DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXianDt, false))
                            {
                                if (boDaXian == null)
                                {
                                    continue;
                                }
                                Model3DLayer.setModel3DDefaultLayer(boDaXian, false, false);
                            }
                        }
                    }
                }
                else
                {
                    foreach (BoDaXianDto boDaXianDt in roomX.BoDaXianList)
                    {
                        foreach (GameObject boDaXian in DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXianDt, false))
                        {
                            if (boDaXian == null)
                            {
                                continue;
                            }
                            Model3DLayer.setModel3DDefaultLayer(boDaXian, false, false);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置房顶层 = ", false);
        // Ceilings follow the same name-substring rule as floors.
        foreach (GameObject child in CHouse3D.all3DCeilingParent)
        {
            if (child != null)
            {
                if (currentRoom != null)
                {
                    if (child.name.Contains(currentRoom.gUID))
                    {
                        Model3DLayer.setModel3DDefaultLayer(child, false, false);
                    }
                    else
                    {
                        Model3DLayer.setModel3DLayerToNotRender(child, false);
                    }
                }
                else
                {
                    Model3DLayer.setModel3DDefaultLayer(child, false, false);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置家具层 = ", false);
        // Furniture entries that are null, deleted or have no 3D object are skipped. myType picks
        // the record that decides the room: 0 is a product, 1 a door, 2 a window and 3 a hole. For
        // types other than 0 to 3 with a room chosen, the layer is left unchanged.
        foreach (FurnitureInfo3D xx in CHouse3D.FurnitureInfoList)
        {
            if (xx != null && !xx.CheckMyProDeleteStatus() && xx.furniture!=null)
            {
                if (currentRoom != null)
                {
                    if (xx.myType == 0)
                    {
                        RoomProductDto proDto = xx.GetMyProductDto();
                        if (proDto != null && proDto.DeleteStatus == 0)
                        {
                            // A product belongs to the room when its RoomDtoGuid string contains
                            // the room GUID. This is a substring test, not an equality test.
                            if (proDto.RoomDtoGuid != null && proDto.RoomDtoGuid.Contains(currentRoom.gUID))
                            {
                                Model3DLayer.setModel3DDefaultLayer(xx.furniture, proDto.isMiniVersion, true);
                            }
                            else
                            {
                                Model3DLayer.setModel3DLayerToNotRender(xx.furniture, true);
                            }
                        }
                    }
                    else if (xx.myType == 1)
                    {
                        // A door, window or hole belongs to the room when its wallGUID is in the
                        // room's wall list. The room record is looked up again by GUID, and if
                        // that lookup fails the item is hidden. Items whose record is missing or
                        // whose DeleteStatus is not 0 keep their current layer.
                        RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallDoorDto doorDto = xx.GetMyDoorDto(false);
                        if (doorDto != null && doorDto.DeleteStatus == 0)
                        {
                            if (doorDto != null && doorDto.wallGUID != null && curRoomDto != null && curRoomDto.WallGUIDList.Contains(doorDto.wallGUID))
                            {
                                Model3DLayer.setModel3DDefaultLayer(xx.furniture, doorDto.isMiniVersion, true);
                            }
                            else
                            {
                                Model3DLayer.setModel3DLayerToNotRender(xx.furniture, true);
                            }
                        }
                    }
                    else if (xx.myType == 2)
                    {
                        RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallWindowDto winDto = xx.GetMyWinDto(false);
                        if (winDto != null && winDto.DeleteStatus == 0)
                        {
                            if (winDto.wallGUID != null && curRoomDto != null && curRoomDto.WallGUIDList.Contains(winDto.wallGUID))
                            {
                                Model3DLayer.setModel3DDefaultLayer(xx.furniture, winDto.isMiniVersion, true);
                            }
                            else
                            {
                                Model3DLayer.setModel3DLayerToNotRender(xx.furniture, true);
                            }
                        }
                    }
                    else if (xx.myType == 3)
                    {
                        RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallHoleDto holeDto = xx.GetMyHoleDto(false);
                        if (holeDto != null && holeDto.DeleteStatus == 0)
                        {
                            if (holeDto.wallGUID != null && curRoomDto != null && curRoomDto.WallGUIDList.Contains(holeDto.wallGUID))
                            {
                                Model3DLayer.setModel3DDefaultLayer(xx.furniture, holeDto.isMiniVersion, true);
                            }
                            else
                            {
                                Model3DLayer.setModel3DLayerToNotRender(xx.furniture, true);
                            }
                        }
                    }
                }
                else
                {
                    // With no room chosen every item goes to the default layer. isMiniVersion
                    // comes from the item's own record and stays false when that record cannot be
                    // found.
                    bool isMiniVersion = false;
                    if (xx.myType == 0)
                    {
                        RoomProductDto proDto = xx.GetMyProductDto();
                        if (proDto != null)
                        {
                            isMiniVersion = proDto.isMiniVersion;
                        }
                    }
                    else if (xx.myType == 1)
                    {
                        RoomWallDoorDto doorDto = xx.GetMyDoorDto(false);
                        if (doorDto != null)
                        {
                            isMiniVersion = doorDto.isMiniVersion;
                        }
                    }
                    else if (xx.myType == 2)
                    {
                        RoomWallWindowDto winDto = xx.GetMyWinDto(false);
                        if (winDto != null)
                        {
                            isMiniVersion = winDto.isMiniVersion;
                        }
                    }
                    else if (xx.myType == 3)
                    {
                        RoomWallHoleDto bossDto = xx.GetMyHoleDto(false);
                        if (bossDto != null)
                        {
                            isMiniVersion = bossDto.isMiniVersion;
                        }
                    }
                    Model3DLayer.setModel3DDefaultLayer(xx.furniture, isMiniVersion, true);
                }
            }
        }
        // Called once, after every layer and collider change above.
        CHouse3D.cHouse3D.RefulshWall(false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered end = ", false);
    }

    /// <summary>
    /// Returns false as soon as any room other than cRoomGUID lists wallGUID, and true otherwise.
    /// The method reads RoomList entries without looking at their DeleteStatus. With an empty
    /// RoomList it returns true.
    /// </summary>
    bool isSingleWall(string cRoomGUID, string wallGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isSingleWall ", false);
        for (int dd = 0; dd < ShareMethods.currentProgramData.RoomList.Count; ++dd)
        {
            if (ShareMethods.currentProgramData.RoomList[dd].gUID != cRoomGUID && ShareMethods.currentProgramData.RoomList[dd].WallGUIDList.Contains(wallGUID))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Applies one rendering choice to the twelve line objects of a wall: six fetched with the key
    /// "a" and six with the key "B". When isActive is true the objects are only activated and their
    /// layers are not changed. When it is false, isDontRender chooses the not-render layer or the
    /// default layer.
    /// </summary>
    void setDingXianAndTiJiaoXianRender(bool isActive, GameObject cWallObj, bool isDontRender)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin", false);
        GameObject _CTiJiaoXian = null;
        GameObject _CDingXian_Left = null;
        GameObject _CDingXian_Right = null;
        GameObject _CDingXian_Top = null;
        GameObject _CCeNeiTiJiaoXian = null;
        GameObject _CCeNeiXian = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "a", out _CTiJiaoXian, out _CDingXian_Left, out _CDingXian_Right, out _CDingXian_Top, out _CCeNeiTiJiaoXian, out _CCeNeiXian);

        GameObject _ATiJiaoXian = null;
        GameObject _ADingXian_Left = null;
        GameObject _ADingXian_Right = null;
        GameObject _ADingXian_Top = null;
        GameObject _ACeNeiTiJiaoXian = null;
        GameObject _ACeNeiXian = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "B", out _ATiJiaoXian, out _ADingXian_Left, out _ADingXian_Right, out _ADingXian_Top, out _ACeNeiTiJiaoXian, out _ACeNeiXian);
        // Activation needs a null check for each object, because any of the twelve lookups may
        // return nothing.
        if (isActive)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin isActive", false);
            if (_CTiJiaoXian != null)
            {
                _CTiJiaoXian.SetActive(true);
            }
            if (_CDingXian_Left != null)
            {
                _CDingXian_Left.SetActive(true);
            }
            if (_CDingXian_Right != null)
            {
                _CDingXian_Right.SetActive(true);
            }
            if (_CDingXian_Top != null)
            {
                _CDingXian_Top.SetActive(true);
            }
            if (_CCeNeiTiJiaoXian != null)
            {
                _CCeNeiTiJiaoXian.SetActive(true);
            }
            if (_CCeNeiXian != null)
            {
                _CCeNeiXian.SetActive(true);
            }
            if (_ATiJiaoXian != null)
            {
                _ATiJiaoXian.SetActive(true);
            }
            if (_ADingXian_Left != null)
            {
                _ADingXian_Left.SetActive(true);
            }
            if (_ADingXian_Right != null)
            {
                _ADingXian_Right.SetActive(true);
            }
            if (_ADingXian_Top != null)
            {
                _ADingXian_Top.SetActive(true);
            }
            if (_ACeNeiTiJiaoXian != null)
            {
                _ACeNeiTiJiaoXian.SetActive(true);
            }
            if (_ACeNeiXian != null)
            {
                _ACeNeiXian.SetActive(true);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin !!isActive", false);
            if (isDontRender)
            {
                Model3DLayer.setModel3DLayerToNotRender(_CTiJiaoXian, false);
                Model3DLayer.setModel3DLayerToNotRender(_CDingXian_Left, false);
                Model3DLayer.setModel3DLayerToNotRender(_CDingXian_Right, false);
                Model3DLayer.setModel3DLayerToNotRender(_CDingXian_Top, false);
                Model3DLayer.setModel3DLayerToNotRender(_CCeNeiTiJiaoXian, false);
                Model3DLayer.setModel3DLayerToNotRender(_CCeNeiXian, false);
                Model3DLayer.setModel3DLayerToNotRender(_ATiJiaoXian, false);
                Model3DLayer.setModel3DLayerToNotRender(_ADingXian_Left, false);
                Model3DLayer.setModel3DLayerToNotRender(_ADingXian_Right, false);
                Model3DLayer.setModel3DLayerToNotRender(_ADingXian_Top, false);
                Model3DLayer.setModel3DLayerToNotRender(_ACeNeiTiJiaoXian, false);
                Model3DLayer.setModel3DLayerToNotRender(_ACeNeiXian, false);
            }
            else
{
                Model3DLayer.setModel3DDefaultLayer(_CTiJiaoXian, false, false);
                Model3DLayer.setModel3DDefaultLayer(_CDingXian_Left, false, false);
                Model3DLayer.setModel3DDefaultLayer(_CDingXian_Right, false, false);
                Model3DLayer.setModel3DDefaultLayer(_CDingXian_Top, false, false);
                Model3DLayer.setModel3DDefaultLayer(_CCeNeiTiJiaoXian, false, false);
                Model3DLayer.setModel3DDefaultLayer(_CCeNeiXian, false, false);
                Model3DLayer.setModel3DDefaultLayer(_ATiJiaoXian, false, false);
                Model3DLayer.setModel3DDefaultLayer(_ADingXian_Left, false, false);
                Model3DLayer.setModel3DDefaultLayer(_ADingXian_Right, false, false);
                Model3DLayer.setModel3DDefaultLayer(_ADingXian_Top, false, false);
                Model3DLayer.setModel3DDefaultLayer(_ACeNeiTiJiaoXian, false, false);
                Model3DLayer.setModel3DDefaultLayer(_ACeNeiXian, false, false);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender end", false);
    }

    /// <summary>
    /// Applies the layer choice to the wall's YaoXian entries. For each entry whose DeleteStatus is
    /// not 1, two objects are looked up: one by the entry's GUID and one by its WallTex GUID.
    /// Inactive objects are left alone, so they keep whatever layer they had.
    /// </summary>
    void setYaoXianRender(GameObject wallObj, bool isDontRender)
    {
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallObj.name);
        if (wallDto != null && wallDto.YaoXianList!=null&&wallDto.YaoXianList.Count>0)
        {
            for (int i = 0; i < wallDto.YaoXianList.Count; i++)
            {
                if (wallDto.YaoXianList[i].DeleteStatus != 1)
                {
                    GameObject _product = ShareMethods.GetProduct3DGObj(wallDto.YaoXianList[i].GUID);
                    GameObject _product1 = ShareMethods.GetProduct3DGObj(wallDto.YaoXianList[i].WallTex.GUID);
                    if (_product != null && _product.activeSelf)
                    {
                        if (isDontRender)
                        {
                            Model3DLayer.setModel3DLayerToNotRender(_product, false);
                        }
                        else
                        {
                            Model3DLayer.setModel3DDefaultLayer(_product, false, false);
                        }
                    }
                    if (_product1 != null && _product1.activeSelf)
                    {
                        if (isDontRender)
                        {
                            Model3DLayer.setModel3DLayerToNotRender(_product1, false);
                        }
                        else
                        {
                            Model3DLayer.setModel3DDefaultLayer(_product1, false, false);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Serialises the change with Json.NET and hands the string to CSencesController's 2D window
    /// event, then logs the JSON that was sent.
    /// </summary>
    public void _SendJsonToIOS(ChangeType changetype)
    {
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(changetype);
        CSencesController.Instance.fnUserChickWindowEvent2D(json);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_SendJsonToIOS  =" + json, false);
    }


    private void OnFingerDown(FingerDownEvent gesture)
    {
        // The plan's drag (OnDrag) belongs to where its finger went down.
        if (gesture.Finger.Index == 0)
        {
            isDragOnUI = PanelManger.IsClickOnUGUI;
        }
        // While the single-model view is open, the press only records isDragOnUI. isFingerDown is
        // not set in that case.
        if(myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView)
        {
            return;
        }
        isFingerDown = true;
        // isFingerDown is set and then cleared again when the mouse wheel is scrolling, so a wheel
        // gesture never counts as a press.
        if (isMouseScrollWhell)
        {
            isFingerDown = false;
            return;
        }

        // Presses on UGUI stop here, before the wall-placement flag or any stored touch state is
        // changed.
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }

        // Cleared on every press that reaches the plan, so wall positioning from an earlier
        // gesture does not carry over.
        AccurateDrawCreateGObj.current.isSetWallPos = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown start", false);

        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 1", false);
        // userFingerDownV2 is cleared before the pause and scanning check. A press while paused or
        // scanning therefore leaves it false, and fingerDownV2 keeps its earlier value.
        userFingerDownV2 = false;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 2", false);
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
        {
            return;
        }
        fingerDownV2 = new Vector2(gesture.Position.x, gesture.Position.y);

        // In group-adding mode, two fingers mark a selection rectangle. Finger 0 stores the first
        // corner and clears the second. Finger 1 completes the rectangle only when a first corner
        // is waiting; both corners are then turned into world points with camera2D and the
        // products inside are collected.
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 3", false);
            if (gesture.Finger.Index == 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 4", false);
                this.fingerTwoFirstPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y); 
                this.fingerTwoSecondPoint = Vector2.zero;
                isSetFirstPoint = true;
            }
            else if (isSetFirstPoint && gesture.Finger.Index == 1)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 5", false);
                this.fingerTwoSecondPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
                isSetFirstPoint = false;
                getAddGroupRectProducts(ShareMethods.DiliScreenToWorldPoint(fingerTwoFirstPoint, GlobalObject.camera2D), ShareMethods.DiliScreenToWorldPoint(fingerTwoSecondPoint, GlobalObject.camera2D));
            }
        }
        else
        {
            // A rectangle room starts only when no drag is in progress and no corner has been
            // placed yet. On touch devices, any press with more than one touch is ignored, because
            // that is treated as a multi-finger gesture. Windows and WebGL builds skip the touch
            // count.
            if (isDrawRectRoom && !isBeginDrag && drawRoomFourPointList.Count == 0 && !PanelManger.IsClickOnUGUI)
            {
                bool _canCreateRect = true;
                if (ShareMethods.curDeviceType != MyDeviceType.Windows&& ShareMethods.curDeviceType != MyDeviceType.WebGL)
                {
                    if (Input.touchCount > 1)
                    {
                        _canCreateRect = false;
                    }
                }
                if (_canCreateRect)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 6", false);
                    // The start corner comes from Input.mousePosition rather than the gesture
                    // position. It is turned into a world point with camera2D and then into the
                    // local space of the points object, which CreateRectRoom works in.
                    Vector3 _mousePos = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
                    drawRoomBeginPoint = GlobalObject.points.transform.InverseTransformPoint(_mousePos);
                    DrawHouseImage.current.CreateRectRoom(drawRoomBeginPoint);
                }
            }
            // Unless a drag is already running or a cloud light is being set, the press is
            // recorded in userFingerDownV2. Only finger 0 starts the 2D line drag, so a second
            // finger does not restart it.
            if (!isBeginDrag&& !CHouse3D.cHouse3D.isSetCloudLight)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 7", false);
                userFingerDownV2 = true;
                if (gesture.Finger.Index == 0)
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DFingerDown, true);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown end", false);
    }
}
