/*
 * Builds the line-moulding and sun parts of a cloud-render request by filling in a
 * CloudRenderResult that the caller passes in. The by-room-product method reads four child meshes
 * of a scene object and turns their world-space vertices into one TiJiaoXian/DingXian DTO. The
 * per-room method takes texture and height from the room's walls and pairs them with the floor
 * outline lines from DrawHouseImage. The Old variant builds one point ring by walking the Walls
 * already placed on cloudRender. The sun method copies program-level sun settings in HomeMode, or
 * room-level ones in StylingMode, and derives HDR brightness from the selected light package. All
 * of them read shared state: ShareMethods.currentProgramData, ShareMethods.exceptNum,
 * homeModeWallStatus, isSelectCusLight and curSelectRenderLightPackage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DestMath;
using System.Linq;
using DilitechUnityShare.Reticule.Mount;
using DilitechUnityShare.Reticule.TrackingParameter;
using DilitechUnityShare.Tool;
using DilitechUnityShare.MountMethod;
using LitJson;
using PolyToolkit;
using UIController = DilitechUnityShare.UI.UIController;
using HouseDataCenter;
using ExtensionMethods;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using EventController;
using UnityEngine.SceneManagement;
using Dilitech.Sence.Space;
using Aspose.Cells;
using DilitechUnityShare.Achievement;

public partial class CHouse3D : MonoBehaviour
{
    #region 渲染云界面
    /// <summary>
    /// Appends at most one DTO to cloudRender.zhuZiTiJiaoXianAndDingXians for the given product
    /// object. The TiJiaoXian points come from vertex 0 and the DingXian points from vertex 1 of
    /// each of the four child meshes. Each side is filled only when the matching ID on roomPro
    /// parses to a positive integer.
    /// </summary>
    private void SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct(CloudRenderResult cloudRender , RoomProductDto roomPro , GameObject subObj)
    {
        // The loop below looks up four named children, so fewer than four returns at once. In that
        // case cloudRender is left untouched, and even its list is not created.
        if (subObj.transform.childCount < 4)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct start");
        // The list is created lazily, so earlier calls for other products keep their entries and
        // new ones are appended after them.
        if(cloudRender.zhuZiTiJiaoXianAndDingXians == null)
        {
            cloudRender.zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();
        }
        // This is set by either parsed ID. It decides whether the DTO is added at all, so a
        // product with neither line set adds nothing.
        bool isContinue = false;
        CloudRenderTiJiaoXianAndDingXianDto cloudRenderTiJiaoXianAndDingXianDtoone = new CloudRenderTiJiaoXianAndDingXianDto();
        int zhuZiTiJiaoXianIDInt = 0;
        List<Vector3> tiJiaoPointList = new List<Vector3>();
        List<Vector3> dingXianPointList = new List<Vector3>();
        // The children are looked up as Furniture01 through Furniture04 by appending i + 1 to the
        // prefix.
        for (int i = 0; i < 4; i++)
        {
            GameObject subGameObject = ShareMethods.GetSubGameObjectBySubName(subObj, "Furniture0" + (i + 1).ToString());
            // Each child is detached while its vertices are read and is parented back under subObj
            // at the end of the iteration.
            subGameObject.transform.parent = null;
            Mesh mesh = subGameObject.GetComponent<MeshFilter>().mesh;//定义并绑定要生成的映射面要使用的网格
            // TransformPoint turns the local mesh vertex into world space, so the points already
            // carry the child's position, rotation and scale.
            Vector3 pos1 = subGameObject.transform.TransformPoint(mesh.vertices[0]);
            Vector3 pos2 = subGameObject.transform.TransformPoint(mesh.vertices[1]);
            // The third child is inserted at index 1 instead of appended, which reorders the
            // outline. Trace with children A, B, C, D: [A], then [A,B], then [A,C,B], then
            // [A,C,B,D]. Both lists get the same reordering.
            if (i == 2)
            {
                tiJiaoPointList.Insert(1, pos1);
                dingXianPointList.Insert(1, pos2);
            }
            else
            {
                tiJiaoPointList.Add(pos1);
                dingXianPointList.Add(pos2);
            }
            subGameObject.transform.parent = subObj.transform;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 1");

        // A missing, non-numeric, zero or negative ID fails this test, and that leaves the
        // TiJiaoXian fields of the DTO unset.
        if (int.TryParse(roomPro.zhuZiTiJiaoXianID, out zhuZiTiJiaoXianIDInt) && zhuZiTiJiaoXianIDInt > 0)
        {
            isContinue = true;
            cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(roomPro.zhuZiTiJiaoXianID);
            // The product height is divided by exceptNum, the same divisor used for the point and
            // sun coordinates in this file.
            cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianHeight = roomPro.zhuZiTiJiaoXianHeight / ShareMethods.exceptNum;

            // The points are copied from the world-space list without any scaling, in the A, C, B,
            // D order built above.
            cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianPoints = new List<CloudRenderPointDto>();
            foreach (Vector3 v3 in tiJiaoPointList)
            {
                Debug.Log("_v3 = " + v3.ToString());
                CloudRenderPointDto point =  new CloudRenderPointDto();
                point.X = v3.x;
                point.Y = v3.y;
                point.Z = v3.z;
                cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianPoints.Add(point);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 2");

        int zhuZiDingXianIDInt = 0;
        // This is the same positive-integer test as for TiJiaoXian. The two sides are independent,
        // so a DTO may carry only one of them.
        if (int.TryParse(roomPro.zhuZiDingXianID, out zhuZiDingXianIDInt) && zhuZiDingXianIDInt > 0)
        {
            isContinue = true;
            cloudRenderTiJiaoXianAndDingXianDtoone.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(roomPro.zhuZiDingXianID);
            cloudRenderTiJiaoXianAndDingXianDtoone.DingXianHeight = roomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
            cloudRenderTiJiaoXianAndDingXianDtoone.DingXianPoints = new List<CloudRenderPointDto>();
            foreach (Vector3 v3 in dingXianPointList)
            {
                CloudRenderPointDto point = new CloudRenderPointDto();
                point.X = v3.x;
                // Each DingXian point is lowered by half the scaled height, so the moulding is
                // centred on vertex 1. For example, a vertex at y 2.8 with height/exceptNum of 0.1
                // gives Y 2.75.
                point.Y = v3.y - roomPro.zhuZiDingXianHeight / ShareMethods.exceptNum / 2f;
                point.Z = v3.z;
                cloudRenderTiJiaoXianAndDingXianDtoone.DingXianPoints.Add(point);
            }
        }
        // The DTO is added only if at least one side was filled, so empty DTOs never reach the
        // list.
        if(isContinue)
        {
            cloudRender.zhuZiTiJiaoXianAndDingXians.Add(cloudRenderTiJiaoXianAndDingXianDtoone);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct end");
    }
    /// <summary>
    /// Takes the TiJiaoXian and DingXian texture and height from the walls that face this room,
    /// then adds one DTO per floor outline line to cloudRender.tiJiaoXianAndDingXianList. A null
    /// room or a room with no lines set adds nothing.
    /// </summary>
    private void SetCloudRenderResultTiJiaoXianAndDingXian(CloudRenderResult cloudRender, RoomDto _room)
    {
        if (_room == null)
        {
            return;
        }
        bool isSetTiJiaoXian = false;
        bool isSetDingXian = false;

        // Every wall in the program is scanned. A wall counts for this room through its A side
        // when WallmeshARoomGuid matches. It counts through its B side only when the A side does
        // not match.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto.WallmeshARoomGuid == _room.gUID)
            {
                // An ID of null, empty or "0" means no line on that side. Later matching walls
                // overwrite the texture and height, so the last wall found for each line wins
                // until both are set.
                if (!string.IsNullOrEmpty(wallDto.WallMeshATiJiaoXianID) && wallDto.WallMeshATiJiaoXianID != "0")
                {
                    isSetTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshATiJiaoXianID);
                    // The height is copied as stored on the wall. Only the points below are
                    // divided by exceptNum.
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                }
                if (!string.IsNullOrEmpty(wallDto.WallMeshADingXianID) && wallDto.WallMeshADingXianID != "0")
                {
                    isSetDingXian = true;
                    cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshADingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshADingXianHeight;
                }
            }
            else if (wallDto.WallmeshBRoomGuid == _room.gUID)
            {
                if (!string.IsNullOrEmpty(wallDto.WallMeshBTiJiaoXianID) && wallDto.WallMeshBTiJiaoXianID != "0")
                {
                    isSetTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBTiJiaoXianID);
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                }
                if (!string.IsNullOrEmpty(wallDto.WallMeshBDingXianID) && wallDto.WallMeshBDingXianID != "0")
                {
                    isSetDingXian = true;
                    cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBDingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshBDingXianHeight;
                }
            }
            // The scan stops as soon as both lines have been seen, so walls after that point
            // cannot change the chosen values.
            if((isSetTiJiaoXian && isSetDingXian))
            {
                break;
            }
        }

        if (isSetTiJiaoXian || isSetDingXian)
        {
            // The outline lines come from the 2D drawing for this room. An empty result adds
            // nothing, even though the texture fields on cloudRender were already written above.
            List<FloorPandingsline> floorPandingslineList = DrawHouseImage.current.getRoomFloorPandingsline(_room , true);
            if (floorPandingslineList.Count > 0)
            {
                if (cloudRender.tiJiaoXianAndDingXianList == null)
                {
                    cloudRender.tiJiaoXianAndDingXianList = new List<CloudRenderTiJiaoXianAndDingXianDto>();
                }

                foreach (FloorPandingsline line in floorPandingslineList)
                {
                    CloudRenderTiJiaoXianAndDingXianDto cloudRenderTiJiaoXianAndDingXianDtoone = new CloudRenderTiJiaoXianAndDingXianDto();
                    List<CloudRenderPointDto> pointDtoList = new List<CloudRenderPointDto>();
                    // The 2D drawing coordinates map onto the horizontal plane: p.x becomes X and
                    // p.y becomes Z, both divided by exceptNum, and Y is 0. For example, with
                    // exceptNum 100 the point (250, 400) becomes X 2.5, Z 4.
                    foreach(Vector2 p in line.points)
                    {
                        CloudRenderPointDto cloudRenderPointDto = new CloudRenderPointDto();
                        cloudRenderPointDto.X = p.x / ShareMethods.exceptNum;
                        cloudRenderPointDto.Y = 0;
                        cloudRenderPointDto.Z = p.y / ShareMethods.exceptNum;
                        pointDtoList.Add(cloudRenderPointDto);
                    }
                    // The inner flag is carried over from the line as is, once per DTO.
                    cloudRenderTiJiaoXianAndDingXianDtoone.tiJiaoXianDingXianInner = line.tiJiaoXianDingXianInner;
                    if (isSetDingXian)
                    {
                        // In HomeMode the DingXian is only emitted while homeModeWallStatus is
                        // zero or below. In every other mode it is always emitted.
                        if (DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode || homeModeWallStatus <= 0)
                        {
                            cloudRenderTiJiaoXianAndDingXianDtoone.DingXianPoints = pointDtoList;
                            cloudRenderTiJiaoXianAndDingXianDtoone.DingXianTextureID = cloudRender.DingXianTextureID;
                            cloudRenderTiJiaoXianAndDingXianDtoone.DingXianHeight = cloudRender.DingXianHeight;
                        }
                    }
                    if (isSetTiJiaoXian)
                    {
                        // TiJiaoXianPoints and DingXianPoints refer to the same pointDtoList
                        // instance, so changing one later also changes the other.
                        cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianPoints = pointDtoList;
                        cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianTextureID = cloudRender.TiJiaoXianTextureID;
                        cloudRenderTiJiaoXianAndDingXianDtoone.TiJiaoXianHeight = cloudRender.TiJiaoXianHeight;
                    }

                    if ((isSetDingXian || isSetTiJiaoXian))
                    {
                        cloudRender.tiJiaoXianAndDingXianList.Add(cloudRenderTiJiaoXianAndDingXianDtoone);
                    }
                }

            }
        }
    }


    /// <summary>
    /// Builds a single closed point ring for the room from the Walls already on cloudRender and
    /// assigns it as DingXianPoints and/or TiJiaoXianPoints on cloudRender itself. Walls is
    /// expected to be filled before this call, and texture and height are chosen from the room's
    /// own wall list first.
    /// </summary>
    private void SetCloudRenderResultTiJiaoXianAndDingXianOld(CloudRenderResult cloudRender , RoomDto _room)
    {
        if (_room == null)
        {
            return;
        }
        bool isSetTiJiaoXian = false;
        bool isSetDingXian = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian start");

        // Only walls that are listed on the room and can be resolved by GUID are considered. An
        // unresolved GUID is skipped.
        foreach (string wallGUID in _room.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wallDto != null)
            {
                // LorR picks the wall side to read: 1 for mesh A, 2 for mesh B and 0 to skip. When
                // both meshes report this room, side A is used.
                int LorR = 0;
                if (_room != null)
                {
                    RoomDto obj1 = null;
                    RoomDto obj2 = null;
                    ShareMethods.Get2DWallMeshInRoom(wallDto, out obj1 , out obj2);
                    if (obj1 != null && obj1.gUID == _room.gUID && obj2!= null && obj2.gUID == _room.gUID)
                    {
                        LorR = 1;
                    }
                    else if (obj1 != null && obj1.gUID == _room.gUID)
                    {
                        LorR = 1;
                    }
                    else if (obj2 != null && obj2.gUID == _room.gUID)
                    {
                        LorR = 2;
                    }
                    // This uses the same rule as the per-room method: an ID of null, empty or "0"
                    // is ignored, and a later wall overwrites an earlier one until both lines are
                    // set.
                    if (LorR == 1)
                    {
                        if (!string.IsNullOrEmpty(wallDto.WallMeshATiJiaoXianID) && wallDto.WallMeshATiJiaoXianID != "0")
                        {
                            isSetTiJiaoXian = true;
                            cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshATiJiaoXianID);
                            cloudRender.TiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                        }
                        if (!string.IsNullOrEmpty(wallDto.WallMeshADingXianID) && wallDto.WallMeshADingXianID != "0")
                        {
                            isSetDingXian = true;
                            cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshADingXianID);
                            cloudRender.DingXianHeight = wallDto.WallMeshADingXianHeight;
                        }
                    }
                    else if (LorR == 2)
                    {
                        if (!string.IsNullOrEmpty(wallDto.WallMeshBTiJiaoXianID) && wallDto.WallMeshBTiJiaoXianID != "0")
                        {
                            isSetTiJiaoXian = true;
                            cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBTiJiaoXianID);
                            cloudRender.TiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                        }
                        if (!string.IsNullOrEmpty(wallDto.WallMeshBDingXianID) && wallDto.WallMeshBDingXianID != "0")
                        {
                            isSetDingXian = true;
                            cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBDingXianID);
                            cloudRender.DingXianHeight = wallDto.WallMeshBDingXianHeight;
                        }
                    }
                }
                if ((isSetTiJiaoXian && isSetDingXian))
                {
                    break;
                }
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian 2");

        // Only the start points of straight walls in this room are collected. They are used solely
        // to judge the winding of the room outline.
        List<Vector2> vector2List = new List<Vector2>();
        foreach (CloudRenderWallDto cloudWall in cloudRender.Walls) {
            if(cloudWall.isArcWall == false)
            {
                if (_room.WallGUIDList.Contains(cloudWall.wallGUID))
                {
                    Vector2 v2 = new Vector2((float)cloudWall.BeginX , (float)cloudWall.BeginY);
                    vector2List.Add(v2);
                }
            }
        }
        // The winding decides the walk direction. Clockwise rooms are traversed forward through
        // Walls and the others backward, so the ring is built in one consistent orientation.
        bool IsClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(vector2List);

        List<CloudRenderPointDto> ddcloudPointList = new List<CloudRenderPointDto>();
        if (IsClockwise)
        {
            // Walls from other rooms are passed over by the outer test, but they can still be
            // reached below as neighbours when bridging a gap.
            for (int i = 0; i < cloudRender.Walls.Count; i++)
            {
                CloudRenderWallDto cloudWall = cloudRender.Walls[i];
                if (_room.WallGUIDList.Contains(cloudWall.wallGUID))
                {
                    if (cloudWall.isArcWall)
                    {
                        // An arc contributes every stored arc point except the last. The next
                        // segment's own start supplies that endpoint, so it is not doubled.
                        for (int j = 0; j < cloudWall.arcPointList.Count - 1; j++)
                        {
                            CloudRenderPointDto cloudPoint = cloudWall.arcPointList[j];
                            CloudRenderPointDto cloudOne = new CloudRenderPointDto();
                            cloudOne.X = cloudPoint.X ;
                            cloudOne.Y = 0;
                            cloudOne.Z = cloudPoint.Z ;
                            ddcloudPointList.Add(cloudOne);
                        }
                    }
                    else
                    {
                        CloudRenderPointDto cloudPoint = new CloudRenderPointDto();
                        cloudPoint.X = cloudWall.BeginX ;
                        cloudPoint.Y = 0;
                        cloudPoint.Z = cloudWall.BeginY ;
                        // Straight pieces shorter than 1/20 are left out. For example, a piece of
                        // length 0.04 adds no point, while one of 0.05 does.
                        if (cloudWall.WallLength >= ((float)1) / 20)
                        {
                            ddcloudPointList.Add(cloudPoint);
                        }
                    }
                    // The next wall wraps around: for the last entry in Walls it is Walls[0].
                    CloudRenderWallDto cloudWallNext = null;
                    if (cloudWall == cloudRender.Walls[cloudRender.Walls.Count - 1])
                    {
                        cloudWallNext = cloudRender.Walls[0];
                    }
                    else
                    {
                        cloudWallNext = cloudRender.Walls[i + 1];
                    }
                    // When the next entry has the same GUID, the wall is stored in several pieces,
                    // so this piece's end point is added and the walk continues along the same
                    // wall.
                    if (cloudWallNext != null && cloudWallNext.wallGUID == cloudWall.wallGUID)
                    {
                        CloudRenderPointDto cloudPointTwo = new CloudRenderPointDto();
                        cloudPointTwo.X = cloudWall.EndX ;
                        cloudPointTwo.Y = 0;
                        cloudPointTwo.Z = cloudWall.EndY ;
                        if (cloudWall.WallLength >= ((float)1) / 20)
                        {
                            ddcloudPointList.Add(cloudPointTwo);
                        }
                    }
                    else
                    {
                        // Otherwise the ring needs a bridge. The code searches for a wall outside
                        // this room whose start equals this wall's end exactly and adds its start
                        // and end points.
                        for (int k = 0; k < cloudRender.Walls.Count; k++)
                        {
                            CloudRenderWallDto cloudWallSearch = cloudRender.Walls[k];
                            if(!string.IsNullOrEmpty(cloudWallSearch.wallGUID))
                            {
                                if (!_room.WallGUIDList.Contains(cloudWallSearch.wallGUID))
                                {
                                    if (cloudWall.EndX == cloudWallSearch.BeginX && cloudWall.EndY == cloudWallSearch.BeginY)
                                    {
                                        CloudRenderPointDto cloudPointTwo = new CloudRenderPointDto();
                                        cloudPointTwo.X = cloudWallSearch.BeginX ;
                                        cloudPointTwo.Y = 0;
                                        cloudPointTwo.Z = cloudWallSearch.BeginY ;

                                        CloudRenderPointDto cloudPointThree = new CloudRenderPointDto();
                                        cloudPointThree.X = cloudWallSearch.EndX ;
                                        cloudPointThree.Y = 0;
                                        cloudPointThree.Z = cloudWallSearch.EndY ;
                                        if (cloudWallSearch.WallLength >= ((float)1) / 20)
                                        {
                                            ddcloudPointList.Add(cloudPointTwo);
                                            ddcloudPointList.Add(cloudPointThree);
                                        }

                                        // The found wall's neighbours in Walls are taken with
                                        // wrap-around at both ends of the list, in the same way as
                                        // cloudWallNext.
                                        CloudRenderWallDto cloudWallTwo = null;
                                        CloudRenderWallDto cloudWallThree = null;
                                        if (cloudWallSearch == cloudRender.Walls[0])
                                        {
                                            cloudWallTwo = cloudRender.Walls[cloudRender.Walls.Count - 1];
                                        }
                                        else
                                        {
                                            cloudWallTwo = cloudRender.Walls[k - 1];
                                        }
                                        if (cloudWallSearch == cloudRender.Walls[cloudRender.Walls.Count - 1])
                                        {
                                            cloudWallThree = cloudRender.Walls[0];
                                        }
                                        else
                                        {
                                            cloudWallThree = cloudRender.Walls[k + 1];
                                        }
                                        // If a neighbour shares the found wall's GUID, its start
                                        // point is added as well, which carries the bridge one
                                        // more piece. Only the first matching wall is used,
                                        // because every branch breaks out of the search.
                                        if (cloudWallSearch.wallGUID == cloudWallTwo.wallGUID)
                                        {
                                            CloudRenderPointDto cloudPointFour = new CloudRenderPointDto();
                                            cloudPointFour.X = cloudWallTwo.BeginX ;
                                            cloudPointFour.Y = 0;
                                            cloudPointFour.Z = cloudWallTwo.BeginY ;
                                            if (cloudWallSearch.WallLength >= ((float)1) / 20) {
                                                ddcloudPointList.Add(cloudPointFour);
                                            }

                                            break;
                                        }
                                        else if (cloudWallSearch.wallGUID == cloudWallThree.wallGUID)
                                        {
                                            CloudRenderPointDto cloudPointFour = new CloudRenderPointDto();
                                            cloudPointFour.X = cloudWallThree.BeginX ;
                                            cloudPointFour.Y = 0;
                                            cloudPointFour.Z = cloudWallThree.BeginY ;
                                            if (cloudWallSearch.WallLength >= ((float)1) / 20)
                                            {
                                                ddcloudPointList.Add(cloudPointFour);
                                            }
                                            break;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // When the room owns the last entry of Walls, the first ring point is repeated
                    // as a new object to close the loop. A room that does not own that entry gets
                    // no closing point here.
                    if (cloudWall == cloudRender.Walls[cloudRender.Walls.Count - 1])
                    {
                        CloudRenderPointDto cloudPointOne = ddcloudPointList[0];
                        CloudRenderPointDto cloudPointFive = new CloudRenderPointDto();
                        cloudPointFive.X = cloudPointOne.X ;
                        cloudPointFive.Y = 0;
                        cloudPointFive.Z = cloudPointOne.Z ;
                        ddcloudPointList.Add(cloudPointFive);
                    }
                }
            }
        }
        else
        {
            // The counter-clockwise walk mirrors the branch above with the indices reversed: the
            // previous entry plays the role of next and wraps from Walls[0] to the last entry.
            for (int i = cloudRender.Walls.Count - 1; i >= 0; i--)
            {
                CloudRenderWallDto cloudWall = cloudRender.Walls[i];
                if (_room.WallGUIDList.Contains(cloudWall.wallGUID))
                {
                    if (cloudWall.isArcWall)
                    {
                        // In reverse the arc points are read from the last one down to index 1, so
                        // index 0 is the one left out.
                        for (int j = cloudWall.arcPointList.Count - 1; j >= 1; j--)
                        {
                            CloudRenderPointDto cloudPoint = cloudWall.arcPointList[j];
                            CloudRenderPointDto cloudOne = new CloudRenderPointDto();
                            cloudOne.X = cloudPoint.X ;
                            cloudOne.Y = 0;
                            cloudOne.Z = cloudPoint.Z ;
                            ddcloudPointList.Add(cloudOne);
                        }
                    }
                    else
                    {
                        CloudRenderPointDto cloudPoint = new CloudRenderPointDto();
                        cloudPoint.X = cloudWall.BeginX ;
                        cloudPoint.Y = 0;
                        cloudPoint.Z = cloudWall.BeginY ;
                        if (cloudWall.WallLength >= ((float)1) / 20)
                        {
                            ddcloudPointList.Add(cloudPoint);
                        }
                    }

                    // For Walls[0] the wrapped previous entry is the last wall in the list.
                    // Otherwise it is Walls[i - 1].
                    CloudRenderWallDto cloudWallNext = null;
                    if (cloudWall == cloudRender.Walls[0])
                    {
                        cloudWallNext = cloudRender.Walls[cloudRender.Walls.Count - 1];
                    }
                    else
                    {
                        cloudWallNext = cloudRender.Walls[i - 1];
                    }
                    if (cloudWallNext != null && cloudWallNext.wallGUID == cloudWall.wallGUID)
                    {
                        CloudRenderPointDto cloudPointTwo = new CloudRenderPointDto();
                        cloudPointTwo.X = cloudWall.EndX ;
                        cloudPointTwo.Y = 0;
                        cloudPointTwo.Z = cloudWall.EndY ;
                        if (cloudWall.WallLength >= ((float)1) / 20)
                        {
                            ddcloudPointList.Add(cloudPointTwo);
                        }
                    }
                    else
                    {
                        // This bridge search also scans in reverse, but the neighbour lookup below
                        // still uses k - 1 and k + 1 with wrap-around in both directions.
                        for (int k = cloudRender.Walls.Count - 1; k >= 0; k--)
                        {
                            CloudRenderWallDto cloudWallSearch = cloudRender.Walls[k];
                            if(!string.IsNullOrEmpty(cloudWallSearch.wallGUID))
                            {
                                if (!_room.WallGUIDList.Contains(cloudWallSearch.wallGUID))
                                {
                                    if (cloudWall.EndX == cloudWallSearch.BeginX && cloudWall.EndY == cloudWallSearch.BeginY)
                                    {
                                        CloudRenderPointDto cloudPointTwo = new CloudRenderPointDto();
                                        cloudPointTwo.X = cloudWallSearch.BeginX ;
                                        cloudPointTwo.Y = 0;
                                        cloudPointTwo.Z = cloudWallSearch.BeginY ;

                                        CloudRenderPointDto cloudPointThree = new CloudRenderPointDto();
                                        cloudPointThree.X = cloudWallSearch.EndX ;
                                        cloudPointThree.Y = 0;
                                        cloudPointThree.Z = cloudWallSearch.EndY ;

                                        if (cloudWallSearch.WallLength >= ((float)1) / 20)
                                        {
                                            ddcloudPointList.Add(cloudPointTwo);
                                            ddcloudPointList.Add(cloudPointThree);
                                        }

                                        CloudRenderWallDto cloudWallTwo = null;
                                        CloudRenderWallDto cloudWallThree = null;
                                        if (cloudWallSearch == cloudRender.Walls[0])
                                        {
                                            cloudWallTwo = cloudRender.Walls[cloudRender.Walls.Count - 1];
                                        }
                                        else
                                        {
                                            cloudWallTwo = cloudRender.Walls[k - 1];
                                        }
                                        if (cloudWallSearch == cloudRender.Walls[cloudRender.Walls.Count - 1])
                                        {
                                            cloudWallThree = cloudRender.Walls[0];
                                        }
                                        else
                                        {
                                            cloudWallThree = cloudRender.Walls[k + 1];
                                        }

                                        if (cloudWallSearch.wallGUID == cloudWallTwo.wallGUID)
                                        {
                                            CloudRenderPointDto cloudPointFour = new CloudRenderPointDto();
                                            cloudPointFour.X = cloudWallTwo.BeginX ;
                                            cloudPointFour.Y = 0;
                                            cloudPointFour.Z = cloudWallTwo.BeginY ;
                                            if (cloudWallSearch.WallLength >= ((float)1) / 20)
                                            {
                                                ddcloudPointList.Add(cloudPointFour);
                                            }
                                            break;
                                        }
                                        else if (cloudWallSearch.wallGUID == cloudWallThree.wallGUID)
                                        {
                                            CloudRenderPointDto cloudPointFour = new CloudRenderPointDto();
                                            cloudPointFour.X = cloudWallThree.BeginX;
                                            cloudPointFour.Y = 0;
                                            cloudPointFour.Z = cloudWallThree.BeginY;
                                            if (cloudWallSearch.WallLength >= ((float)1) / 20)
                                            {
                                                ddcloudPointList.Add(cloudPointFour);
                                            }
                                            break;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // Because the walk is reversed, the loop closes on Walls[0], the last entry
                    // visited.
                    if (cloudWall == cloudRender.Walls[0])
                    {
                        CloudRenderPointDto cloudPointOne = ddcloudPointList[0];
                        CloudRenderPointDto cloudPointFive = new CloudRenderPointDto();
                        cloudPointFive.X = cloudPointOne.X;
                        cloudPointFive.Y = 0;
                        cloudPointFive.Z = cloudPointOne.Z;
                        ddcloudPointList.Add(cloudPointFive);
                    }
                }
            }
        }

        // Any nonzero homeModeWallStatus clears DingXian here in every mode, which is stricter
        // than the HomeMode-only check in the per-room method.
        if (CHouse3D.homeModeWallStatus != 0)
        {
            //隐藏顶线
            isSetDingXian = false;
        }

        // Both properties receive the same list instance, so the TiJiaoXian and DingXian rings are
        // identical and shared.
        if (isSetDingXian)
        {
            cloudRender.DingXianPoints = ddcloudPointList;
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian 3");
        if (isSetTiJiaoXian)
        {
            cloudRender.TiJiaoXianPoints = ddcloudPointList;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian end");
    }

    /// <summary>
    /// Fills cloudRender.Sun and rpsFileName from a sun setting. The source is chosen by mode: the
    /// program-level sunDto when there is no room in HomeMode, or the room's sunDto in StylingMode.
    /// Any other pairing of room and mode leaves cloudRender unchanged.
    /// </summary>
    void SetCloudRenderResultSun(CloudRenderResult cloudRender , RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun start");
        // Both conditions must hold. A non-null room in HomeMode, for example, matches neither
        // branch.
        if(_room == null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // A missing or closed sun returns before anything is written, so IsOpen keeps whatever
            // value cloudRender.Sun already had.
            if(ShareMethods.currentProgramData.sunDto == null || ShareMethods.currentProgramData.sunDto.isOpen == false)
            {
                return;
            }
        
            cloudRender.rpsFileName = ShareMethods.currentProgramData.sunDto.rpsFileName;
            cloudRender.Sun.IsHome = ShareMethods.currentProgramData.sunDto.IsHome;
            cloudRender.Sun.IsOpen = true;
            // A status of 1 means AM, and every other status value gives IsAM false.
            if(ShareMethods.currentProgramData.sunDto.status == 1)
            {
                cloudRender.Sun.IsAM = true;
            }
            else
            {
                cloudRender.Sun.IsAM = false;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun 2");


            double sunX = 0;
            double sunY = 0;
            // The coordinate string holds two values joined by an underscore. For example,
            // "300_450" with exceptNum 100 gives X 3 and Z 4.5. A string with fewer than two parts
            // leaves both at 0.
            if(ShareMethods.currentProgramData.sunDto.coordinate != null && ShareMethods.currentProgramData.sunDto.coordinate.Split('_').Length >= 2)
            {
                sunX = double.Parse(ShareMethods.currentProgramData.sunDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
                sunY = double.Parse(ShareMethods.currentProgramData.sunDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
            }
            cloudRender.Sun.Position = new CloudRenderPointDto();
            cloudRender.Sun.Position.X = sunX;
            // The height above the floor is divided by exceptNum and then by furnitureScale. For
            // example, marginFloor 500 with exceptNum 100 and furnitureScale 2 gives Y 2.5.
            cloudRender.Sun.Position.Y = ShareMethods.currentProgramData.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            cloudRender.Sun.Position.Z = sunY;

            cloudRender.Sun.waiJing = ShareMethods.currentProgramData.sunDto.waiJing;
            cloudRender.Sun.isHDR = ShareMethods.currentProgramData.isHDR;
            cloudRender.Sun.HDRID = ShareMethods.currentProgramData.HDRID;

            RennderPackagegSettingDto rennderPackagegSettingDto = null;
            // When a custom light mode is active, the first mode whose GUID matches is used. If
            // none matches, the setting stays null and HDRBrightness is left as it was.
            if (isSelectCusLight && !string.IsNullOrEmpty(ShareMethods.currentProgramData.curSelectCustomerLightModeGUID))
            {
                foreach (CustomerLightModeDto dto in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    if (dto.GUID == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        rennderPackagegSettingDto = dto.rennderPackagegSettingDto;
                        break;
                    }
                }
            }
            else
            {
                // Without a custom mode, the built-in package selected in
                // curSelectRenderLightPackage supplies the setting.
                rennderPackagegSettingDto = ShareMethods.currentProgramData.GetRennderPackagegSettingDto(curSelectRenderLightPackage);
            }
            if (rennderPackagegSettingDto != null)
            {
                OutSideValues outSideValues = ShareMethods.currentProgramData.GetOutSideValues(rennderPackagegSettingDto);
                if (outSideValues != null)
                {
                    // The outside value is scaled per package. QiWu2 and Balance divide it by 10,
                    // so 20 becomes 2. Real adds 2, so 5 becomes 7. Every other package uses the
                    // value unchanged.
                    if (curSelectRenderLightPackage == RenderLightPackage.QiWu2 || curSelectRenderLightPackage == RenderLightPackage.Balance)
                    {
                        cloudRender.Sun.HDRBrightness = outSideValues.OutSideValue / 10;
                    }
                    else if (curSelectRenderLightPackage == RenderLightPackage.Real)
                    {
                        cloudRender.Sun.HDRBrightness = outSideValues.OutSideValue + 2;
                    }
                    else
                    {
                        cloudRender.Sun.HDRBrightness = outSideValues.OutSideValue;
                    }
                }
            }



            // These sun fields are copied straight from sunDto whether or not a light package was
            // found above.
            cloudRender.Sun.SunBrightness = ShareMethods.currentProgramData.sunDto.SunBrightness;
            cloudRender.Sun.isTargetDirectionalSun = ShareMethods.currentProgramData.sunDto.isTargetDirectionalSun;
            cloudRender.Sun.r = ShareMethods.currentProgramData.sunDto.r;
            cloudRender.Sun.g = ShareMethods.currentProgramData.sunDto.g;
            cloudRender.Sun.b = ShareMethods.currentProgramData.sunDto.b;
            cloudRender.Sun.kNum = ShareMethods.currentProgramData.sunDto.kNum;
            cloudRender.Sun.SunType = ShareMethods.currentProgramData.sunDto.SunType;
        }
        else if(_room != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.StylingMode)
        {
            // This branch mirrors the HomeMode one field for field, but every value is read from
            // the room, its sunDto and its own customer light mode list.
            if (_room.sunDto == null || _room.sunDto.isOpen == false)
            {
                return;
            }

            cloudRender.rpsFileName = _room.sunDto.rpsFileName;
            cloudRender.Sun.IsHome = _room.sunDto.IsHome;
            cloudRender.Sun.IsOpen = true;
            if (_room.sunDto.status == 1)
            {
                cloudRender.Sun.IsAM = true;
            }
            else
            {
                cloudRender.Sun.IsAM = false;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun 2");


            double sunX = 0;
            double sunY= 0;
            // The coordinate is parsed in the same underscore format as the program-level sun, and
            // both parts are divided by exceptNum.
            if(_room.sunDto.coordinate != null && _room.sunDto.coordinate.Split('_').Length >= 2)
            {
                sunX = double.Parse(_room.sunDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
                sunY = double.Parse(_room.sunDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
            }
            cloudRender.Sun.Position = new CloudRenderPointDto();
            cloudRender.Sun.Position.X = sunX;
            // The same height formula is used as for the program-level sun: marginFloor divided by
            // exceptNum and then by furnitureScale.
            cloudRender.Sun.Position.Y = _room.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            cloudRender.Sun.Position.Z = sunY;

            cloudRender.Sun.waiJing = _room.sunDto.waiJing;
            cloudRender.Sun.isHDR = _room.isHDR;
            cloudRender.Sun.HDRID = _room.HDRID;

            // The light package is resolved on the room instead of the program, using the room's
            // curSelectCustomerLightModeGUID and GetRennderPackagegSettingDto.
            RennderPackagegSettingDto rennderPackagegSettingDto = null;
            if (isSelectCusLight && !string.IsNullOrEmpty(_room.curSelectCustomerLightModeGUID))
            {
                foreach (CustomerLightModeDto dto in _room.customerLightModeList)
                {
                    if (dto.GUID == _room.curSelectCustomerLightModeGUID)
                    {
                        rennderPackagegSettingDto = dto.rennderPackagegSettingDto;
                        break;
                    }
                }
            }
            else
            {
                rennderPackagegSettingDto = _room.GetRennderPackagegSettingDto(curSelectRenderLightPackage);
            }
            if (rennderPackagegSettingDto != null)
            {
                OutSideValues outSideValues = _room.GetOutSideValues(rennderPackagegSettingDto);
                if (outSideValues != null)
                {
                    // This is the same per-package brightness mapping as in the HomeMode branch,
                    // so both must be changed together to stay consistent.
                    if (curSelectRenderLightPackage == RenderLightPackage.QiWu2 || curSelectRenderLightPackage == RenderLightPackage.Balance)
                    {
                        cloudRender.Sun.HDRBrightness = outSideValues.OutSideValue / 10;
                    }
                    else if(curSelectRenderLightPackage == RenderLightPackage.Real)
                    {
                        cloudRender.Sun.HDRBrightness = outSideValues.OutSideValue + 2;
                    }
                    else
                    {
                        cloudRender.Sun.HDRBrightness = outSideValues.OutSideValue;
                    }
                }
            }

            // As in the HomeMode branch, these fields are copied whether or not a light package
            // was resolved.
            cloudRender.Sun.SunBrightness = _room.sunDto.SunBrightness;
            cloudRender.Sun.isTargetDirectionalSun = _room.sunDto.isTargetDirectionalSun;
            Debug.Log("isTargetDirectionalSun"+cloudRender.Sun.isTargetDirectionalSun);
            cloudRender.Sun.r = _room.sunDto.r;
            cloudRender.Sun.g = _room.sunDto.g;
            cloudRender.Sun.b = _room.sunDto.b;
            cloudRender.Sun.kNum = _room.sunDto.kNum;
            cloudRender.Sun.SunType = _room.sunDto.SunType;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun end");
    }





    #endregion
}
