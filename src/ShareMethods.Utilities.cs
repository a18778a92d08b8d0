/*
 * Gathers helpers for the floor-plan editor on the partial ShareMethods class. They cover
 * wall-length labels, lookups into the current program data, a coroutine that tears down a
 * half-loaded 3D room and returns to 2D, texture copying, scaling and brightness sampling, AES
 * string encryption, string parsing and small geometry helpers. Most lookups walk
 * ShareMethods.currentProgramData room by room and return null or an empty value instead of
 * throwing when nothing matches. The teardown coroutine works through static singletons
 * (DrawRoomScript, DownloadManage, DownloadAndCreateAssect, CHouse3D) and uses
 * currentClickRoomGUID as the room being loaded. GetLightlevelByTexture shares the static
 * proLightLevelDic cache across calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using GaiaDrawingEnginee;
using Ookii.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DilitechUnityShare;
using ZXing;
using Newtonsoft.Json;
using ZXing.QrCode;
using static CameraController;
using UITFrame;
using static SSEConst;

public partial class ShareMethods : MonoBehaviour
{

    /// <summary>
    /// Restores every room's wall-length labels and shows the room's products again. For each wall
    /// GUID of each room, the label under the wall object's "Sprite_B" child gets its scale reset
    /// to 1. Its text is set to the 2D distance between the wall's begin and end points times
    /// furnitureScale, truncated to int. For example, points (0,0) and (3,4) with furnitureScale
    /// 100 give "500". A wall shared by two rooms is visited twice with the same result.
    /// </summary>
    public void recoverWallNume()
    {
        // Rooms are not filtered by DeleteStatus here, unlike the BoDaXian lookups below.
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            foreach (string wallGuid in roomDto.WallGUIDList)
            {
                RoomWallDto curWall = ShareMethods.GetWallDataByGUID(wallGuid);
                if(curWall != null)
                {
                    GameObject curGobj = ShareMethods.GetWallGObj(curWall);
                    if (curGobj != null)
                    {
                        // Find("Sprite_B") is dereferenced directly, so every wall object found
                        // must have that child.
                        UILabel curLab = curGobj.transform.Find("Sprite_B").gameObject.GetComponentInChildren<UILabel>();
                        curLab.transform.localScale = new Vector3(1f, 1f, 1f);
                        RoomPointDto cPointDto = null;
                        RoomPointDto dPointDto = null;
                        // Both end points must resolve; otherwise the label keeps its old text,
                        // though its scale has already been reset.
                        ShareMethods.GetWallBeginAndEndPoint(curWall, out cPointDto, out dPointDto);
                        if(cPointDto != null && dPointDto != null)
                        {
                            Vector2 v3a = new Vector2((float)cPointDto.x, (float)cPointDto.y);
                            Vector2 v3b = new Vector2((float)dPointDto.x, (float) dPointDto.y);
                            // The cast truncates toward zero, so a scaled length of 499.9 shows as
                            // 499.
                            int distanceInt = (int)(Vector2.Distance(v3a, v3b) * ShareMethods.furnitureScale);
                            curLab.text = distanceInt.ToString();
                        }
                    }
                }
            }

            // Products are only switched on here, never off; GUIDs with no scene object are
            // skipped.
            if (roomDto.RoomProductDtoGUIDList != null && roomDto.RoomProductDtoGUIDList.Count > 0)
            {
                foreach (string productStr in roomDto.RoomProductDtoGUIDList)
                {
                    GameObject curProObj = ShareMethods.GetProductGObj(productStr, null);
                    if (curProObj != null)
                    {
                        curProObj.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resamples source into a new targetWidth x targetHeight texture in source's format, without
    /// mipmaps, by bilinear sampling at normalized coordinates. Source must be CPU-readable for
    /// GetPixelBilinear. The returned texture is new and belongs to the caller.
    /// </summary>
    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {

        ShareMethods.shareMethods.AddLogStrMessage("ScaleTexture targetWidth = " + targetWidth.ToString() + " targetHeight = " + targetHeight.ToString());

        // 创建目标Texture2D
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);

        // 获取目标Texture2D的所有像素
        Color[] pixels = result.GetPixels(0);

        // 计算缩放比例
        float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
        // incX reduces to 1/targetWidth and incY to 1/targetHeight. Pixel i maps to column i %
        // targetWidth and row i / targetWidth (integer division). With targetWidth 4 the u values
        // in a row are 0, 0.25, 0.5 and 0.75.
        float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);

        // 遍历目标Texture2D的所有像素
        for (int i = 0; i < pixels.Length; i++)
        {
            // 线性插值计算目标像素的颜色值
            pixels[i] = source.GetPixelBilinear(incX * ((float)i % targetWidth), incY * Mathf.Floor((float)(i / targetWidth)));
        }

        // 将计算得到的颜色值写入目标Texture2D中
        result.SetPixels(pixels, 0);
        // Apply uploads the SetPixels data to the GPU; without it the texture would render its
        // previous contents.
        result.Apply();

        return result;
    }

    /// <summary>
    /// Maps the running platform to "pc" (Windows or macOS, player or editor), "ios", "android" or
    /// "webgl"; any other platform, such as Linux, returns the empty string.
    /// </summary>
    public static string GetCurOSName()
    {
        string tempDebugCurOSStr = "";

        if (Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            tempDebugCurOSStr = "pc";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            tempDebugCurOSStr = "ios";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            tempDebugCurOSStr = "android";
        }
        else if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            tempDebugCurOSStr = "webgl";
        }
        return tempDebugCurOSStr;
    }

    /// <summary>
    /// Finds the BoDaXianDto with the given GUID across rooms whose DeleteStatus is not 1. The
    /// break leaves only the inner loop, so later rooms are still scanned, and if the GUID repeats,
    /// the last match is returned. Returns null when none matches.
    /// </summary>
    public static BoDaXianDto GetBoDaXianDtoByGUID(string guid)
    {
        BoDaXianDto retDto = null;
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (roomDto != null && roomDto.DeleteStatus != 1 && roomDto.BoDaXianList != null && roomDto.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXianDto in roomDto.BoDaXianList)
                {
                    if (boDaXianDto != null)
                    {
                        if (boDaXianDto.GUID == guid)
                        {
                            retDto = boDaXianDto;
                            break;
                        }
                    }
                }
            }
        }

        return retDto;
    }

    /// <summary>
    /// Finds the BoDaXianDto that owns a BoDaXianWallDto with the given GUID. Both breaks stop the
    /// search inside one room, but the room loop keeps going, so a match in a later room replaces
    /// an earlier one. Returns null when no wall matches.
    /// </summary>
    public static BoDaXianDto GetBoDaXianDtoByWallGUID(string guid)
    {
        BoDaXianDto retDto = null;
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (roomDto != null && roomDto.DeleteStatus != 1 && roomDto.BoDaXianList != null && roomDto.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXianDto in roomDto.BoDaXianList)
                {
                    if (boDaXianDto != null)
                    {
                        foreach (BoDaXianWallDto bdxwDto in boDaXianDto.BoDaXianWalls)
                        {
                            if (bdxwDto != null)
                            {
                                if (bdxwDto.GUID == guid)
                                {
                                    retDto = boDaXianDto;
                                    break;
                                }
                            }
                        }
                        // Needed because the inner break only leaves the wall loop, not the
                        // BoDaXian loop.
                        if (retDto != null)
                        {
                            break;
                        }
                    }
                }
            }
        }

        return retDto;
    }

    /// <summary>
    /// Cancels an in-progress 2D-to-3D switch for the room in currentClickRoomGUID and returns to
    /// the 2D view. It first stops the 3D loading coroutine, then empties download queues and
    /// counters and destroys loading placeholders. It also destroys the room's 3D walls, wall-end
    /// line objects, ceiling, floor and 3D products. It then waits frames before Back2D, unloading
    /// assets and resetting flags. It must be started with StartCoroutine; it ends by reporting "3"
    /// to the scene controller and setting loading to "0".
    /// </summary>
    public IEnumerator cancelReturn2DEmpty3DResource()
    {
        // Looked up before anything is destroyed; if it is null, no product counts as inside the
        // room.
        RoomDto roomDto = GetRoomDtoDataByGUID(currentClickRoomGUID);
        GaiaRoom cgr = null;
        //中断3D加载协程
        DrawRoomScript.drawRoomScript.stopGo3DCoroutine();
        //取消 3D加载的
        if (!string.IsNullOrEmpty(currentClickRoomGUID))
        {
            // cgr stays null when the GUID is empty or no engine room matches, and the wall,
            // ceiling and floor teardown below is then skipped.
            foreach (GaiaRoom gaiaroom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                if (gaiaroom != null && gaiaroom.GUID == currentClickRoomGUID)
                {
                    cgr = gaiaroom;
                    break;
                }
            }
        }
        my3DProductAmount = 0;
        my3DProductTheCurrentLoad = 0;
        DrawRoomScript.drawRoomScript.load2DOrGo3DScene = false;
        // isCancelGo3D stays true through the teardown and is reset to false only after the second
        // frame wait.
        DownloadManage.downloadManage.isCancelGo3D = true;
        DownloadManage.downloadManage.waitingLoadList.Clear();
        DownloadManage.downloadManage.loadingList.Clear();
        DownloadManage.downloadManage.dontDownloadList.Clear();
        DownloadManage.downloadManage.callbackList.Clear();

        shareMethods.getNy3DAllProducts(cgr);
        //遍历删除给3D创建的Loading
        foreach (string _3Dguid in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
        {
            // Destroying by key while iterating is allowed because the dictionary itself is not
            // changed until Clear runs after the loop.
            DestroyImmediate(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[_3Dguid]);
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();

        //遍历删除给2D创建的Loading
        foreach (string _2Dguid in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
        {
            DestroyImmediate(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[_2Dguid]);
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear();
        //删除工模
        if (cgr != null)
        {
            foreach (GaiaWall wall in cgr.GetWalls())
            {
                if (wall != null)
                {
                    // Each wall can own up to six scene objects: the 3D wall, a reference box, and
                    // a/b end objects under tijiaoxianParent and dingxianParent, found by
                    // GUID-suffixed names.
                    GameObject _3dWall1 = GetWall3DGObj(GetWallDataByGUID(wall.GUID));
                    GameObject _3DRefBox = GetWall3DGObjByWallGUID(wall.GUID);
                    GameObject point_a = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wall.GUID + "_a_tijiaoxian");
                    GameObject point_b = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wall.GUID + "_b_tijiaoxian");
                    GameObject point_a_dingxian = GetSubGameObjectBySubName(GlobalObject.dingxianParent, wall.GUID + "_a_dingxian");
                    GameObject point_b_dingxian = GetSubGameObjectBySubName(GlobalObject.dingxianParent, wall.GUID + "_b_dingxian");
                    Destroy(_3dWall1);
                    Destroy(_3DRefBox);
                    Destroy(point_a);
                    Destroy(point_b);
                    Destroy(point_a_dingxian);
                    Destroy(point_b_dingxian);
                }
            }

            foreach (GameObject ceilGobj in CHouse3D.all3DCeilingParent)
            {
                // Ceiling and floor are matched by the names "<room GUID>_3DCeil" and "<room
                // GUID>_3DFloor"; only the first match of each is destroyed.
                if (ceilGobj != null && ceilGobj.name == cgr.GUID + "_3DCeil")
                {
                    Destroy(ceilGobj);
                    break;
                }
            }
            foreach (GameObject floorGobj in CHouse3D.all3DFloorParent)
            {

                if (floorGobj != null && floorGobj.name == cgr.GUID + "_3DFloor")
                {
                    Destroy(floorGobj);
                    break;
                }
            }
        }

        foreach (RoomProductDto roomProDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roomProDto != null && roomProDto.DeleteStatus != 1)
            {
                bool isInThisRoom = false;
                //在此房间内
                if (roomProDto.RoomDtoGuid != null)
                {
                    // Contains is a substring test on RoomDtoGuid, so any RoomDtoGuid string that
                    // contains the room's gUID counts as this room.
                    if (roomDto != null && roomProDto.RoomDtoGuid.Contains(roomDto.gUID))
                    {
                        isInThisRoom = true;
                    }
                }
                // wallGUID may carry a suffix after '_'; only the part before the first '_' is
                // compared with the room's walls. Values of five characters or fewer are ignored.
                if (roomProDto.wallGUID != null && roomProDto.wallGUID.Length > 5)
                {
                    string tempWallGuidStr = roomProDto.wallGUID.Split('_')[0];
                    if (roomDto != null && roomDto.WallGUIDList != null && roomDto.WallGUIDList.Contains(tempWallGuidStr))
                    {
                        isInThisRoom = true;
                    }
                }


                if (isInThisRoom)
                {
                    if (ShareMethods.GetProduct3DGObj(roomProDto.gUID) != null)
                    {
                        // The first GetProduct3DGObj call only guards against passing null to
                        // Destroy.
                        Destroy(ShareMethods.GetProduct3DGObj(roomProDto.gUID));
                    }
                }
            }
        }

        this.cancelURL();

        //销毁临时资源
        yield return new WaitForEndOfFrame();
        // Unity defers Destroy to the end of the frame, so this wait lets the objects above
        // disappear before Back2D rebuilds the 2D view.
        CHouse3D.cHouse3D.Back2D(true, true);

        yield return new WaitForEndOfFrame();
        AutoSave.beginAutoSaveTime = true;
        // Run after another frame wait, so assets no longer referenced by destroyed objects can be
        // unloaded; GC.Collect then frees managed memory.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        //清理状态
        DrawRoomScript.drawRoomScript.load2DOrGo3DScene = false;
        DrawRoomScript.drawRoomScript.beginLoad = false;
        DownloadManage.downloadManage.isCancelGo3D = false;

        yield return new WaitForEndOfFrame();

        // Reported only after a third frame wait, once every flag has been reset.
        CSencesController.Instance.fnCanceEmptyReturn2DSuccess("3");
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// Returns true when the logged-in company ID is 21757. On Windows and WebGL the ID comes from
    /// the stored login JSON, and an empty JSON string gives false. On other device types it comes
    /// from CSencesController.getCustomerIDAndCompanyID.
    /// </summary>
    public bool curCompanyIsSolriTia()
    {
        bool isSolriTia = false;
        if (curDeviceType == MyDeviceType.Windows || curDeviceType == MyDeviceType.WebGL)
        {
            string curLoginD3UserDataJsonStr = ZFTools.GetLoginD3UserDataJsonStr();
            if (!string.IsNullOrEmpty(curLoginD3UserDataJsonStr))
            {
                MutilDeviceLoginReponseResultData res = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(curLoginD3UserDataJsonStr);
                if (res.CompanyID == 21757)
                {
                    isSolriTia = true;
                }
            }
        }
        else
        {
            int customerID = 0;
            int companyID = 0;
            CSencesController.Instance.getCustomerIDAndCompanyID(out customerID, out companyID);
            if (companyID == 21757)
            {
                isSolriTia = true;
            }
        }
        return isSolriTia;
    }

    /// <summary>
    /// Same company-ID check as curCompanyIsSolriTia, but it always reads the stored login JSON
    /// whatever the device type.
    /// </summary>
    public static bool curCompanyIsSolriTia_PC()
    {
        bool isSolriTia = false;
        string curLoginD3UserDataJsonStr = ZFTools.GetLoginD3UserDataJsonStr();
        if (!string.IsNullOrEmpty(curLoginD3UserDataJsonStr))
        {
            MutilDeviceLoginReponseResultData res = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(curLoginD3UserDataJsonStr);
            if (res.CompanyID == 21757)
            {
                isSolriTia = true;
            }
        }
        return isSolriTia;
    }

    /// <summary>
    /// Sets the "Furniture" tag on _gObj, its children and its grandchildren only; deeper
    /// descendants keep their tags. Unity throws if the tag is not defined in the project's tag
    /// list. A null object is ignored.
    /// </summary>
    public static void setModeTag(GameObject _gObj)
    {
        if (_gObj != null)
        {
            _gObj.tag = "Furniture";
            if (_gObj.transform.childCount > 0)
            {
                for (int i = 0; i < _gObj.transform.childCount; i++)
                {
                    GameObject curChildInt1Gobj = _gObj.transform.GetChild(i).gameObject;
                    if (curChildInt1Gobj != null)
                    {
                        curChildInt1Gobj.tag = "Furniture";
                        if (curChildInt1Gobj.transform.childCount > 0)
                        {
                            for (int s = 0; s < curChildInt1Gobj.transform.childCount; s++)
                            {
                                GameObject curChildInt2Gobj = curChildInt1Gobj.transform.GetChild(s).gameObject;
                                if (curChildInt2Gobj != null)
                                {
                                    curChildInt2Gobj.tag = "Furniture";
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works out which of _room's points and walls survive repeated pruning of dead ends. A wall's
    /// begin or end point is dropped, together with the wall, when at most one of that point's
    /// related points is still in the point list. The outputs start as copies of
    /// _room.PointGUIDList and WallGUIDList, so pruning them leaves the room's own lists as they
    /// were.
    /// </summary>
    public void clearInRoomPointAndWall(RoomDto _room, out List<string> pointGUIDStr, out List<string> wallGUIDStr)
    {
        pointGUIDStr = new List<string>();
        wallGUIDStr = new List<string>();
        // GUID-to-DTO lookups; when a GUID repeats in the program lists, the first entry wins.
        Dictionary<string, RoomWallDto> wallDayoDic = new Dictionary<string, RoomWallDto>();
        Dictionary<string, RoomPointDto> pointDayoDic = new Dictionary<string, RoomPointDto>();
        if (wallDayoDic == null)
        {
            wallDayoDic = new Dictionary<string, RoomWallDto>();
        }
        wallDayoDic.Clear();
        if (pointDayoDic == null)
        {
            pointDayoDic = new Dictionary<string, RoomPointDto>();
        }
        pointDayoDic.Clear();
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto != null && !wallDayoDic.ContainsKey(wallDto.gUID))
            {
                wallDayoDic.Add(wallDto.gUID, wallDto);
            }
        }
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            if (pointDto != null && !pointDayoDic.ContainsKey(pointDto.gUID))
            {
                pointDayoDic.Add(pointDto.gUID, pointDto);
            }
        }

        pointGUIDStr = new List<string>(_room.PointGUIDList);
        wallGUIDStr = new List<string>(_room.WallGUIDList);
        //遍历 删除未共用的点
        bool stopLoop = false;
        int loopCount = 0;
        // Removing a point can lower the counts of its neighbours and expose new dead ends, so
        // passes repeat until one removes nothing. loopCount caps this at 21 passes.
        while (!stopLoop)
        {
            bool loopFindPointInThisRoom = false;
            //遍历 wallList

            for (int i = (wallGUIDStr.Count - 1); i >= 0; i--)
            {
                // Walls are walked from the end, so removing entries from wallGUIDStr does not
                // shift indexes still to be visited.
                string wallGUID = wallGUIDStr[i];
                // Walls missing from the lookup or with a non-zero DeleteStatus are never pruned
                // and stay in the output.
                if (wallDayoDic.ContainsKey(wallGUID) && wallDayoDic[wallGUID].DeleteStatus == 0)
                {
                    RoomWallDto curWallDto = wallDayoDic[wallGUID];
                    RoomPointDto beginPoint = null;
                    RoomPointDto endPoint = null;
                    //检查 begin
                    if (pointDayoDic.ContainsKey(curWallDto.BeginPointGUID) && pointDayoDic[curWallDto.BeginPointGUID].DeleteStatus == 0)
                    {
                        beginPoint = pointDayoDic[curWallDto.BeginPointGUID];
                        List<string> ptGUIDIDList = beginPoint.GetAllRelationPointGUIDs();
                        int curExistCount = 0;
                        foreach (string relationPointGUID in ptGUIDIDList)
                        {
                            if (pointGUIDStr.Contains(relationPointGUID))
                            {
                                curExistCount++;
                            }
                        }
                        // Example: a spur wall from corner P to a free end Q, where Q's related
                        // points are just P, gives Q a count of 1. Q and the wall are removed, and
                        // the next pass recounts P without Q.
                        if (curExistCount <= 1)
                        {
                            //移除 begin
                            pointGUIDStr.Remove(beginPoint.gUID);
                            // Set even if the point was already removed earlier in this pass,
                            // which forces one more pass.
                            loopFindPointInThisRoom = true;
                            if (wallGUIDStr.Contains(wallGUID))
                            {
                                wallGUIDStr.Remove(wallGUID);
                            }
                        }
                    }
                    //检查 end
                    if (pointDayoDic.ContainsKey(curWallDto.EndPointGUID) && pointDayoDic[curWallDto.EndPointGUID].DeleteStatus == 0)
                    {
                        endPoint = pointDayoDic[curWallDto.EndPointGUID];
                        List<string> ptGUIDIDList = endPoint.GetAllRelationPointGUIDs();
                        int curExistCount = 0;
                        foreach (string relationPointGUID in ptGUIDIDList)
                        {
                            if (pointGUIDStr.Contains(relationPointGUID))
                            {
                                curExistCount++;
                            }
                        }
                        if (curExistCount <= 1)
                        {
                            //移除 end
                            pointGUIDStr.Remove(endPoint.gUID);
                            loopFindPointInThisRoom = true;
                            if (wallGUIDStr.Contains(wallGUID))
                            {
                                wallGUIDStr.Remove(wallGUID);
                            }
                        }
                    }
                }
            }


            //检查 loopFindPointInThisRoom
            if (!loopFindPointInThisRoom)
            {
                stopLoop = true;
            }

            //防止循环死掉
            loopCount++;
            // loopCount exceeds 20 only after the 21st pass.
            if (loopCount > 20)
            {
                stopLoop = true;
            }
        }
    }

    /// <summary>
    /// Packs an analytics event into a UMEventMessageDto and hands it as JSON to
    /// CSencesController.fnCallMobileUMEvent. label is set only when non-empty and attributes only
    /// when non-null; otherwise the DTO keeps its defaults. counter is always copied.
    /// </summary>
    public static void callUMEventByData(string eventID, String label = null, Dictionary<String, String> attributes = null, int counter = 0)
    {
        UMEventMessageDto useEv3D = new UMEventMessageDto();
        useEv3D.eventId = eventID;
        if (!String.IsNullOrEmpty(label))
        {
            useEv3D.label = label;
        }
        if (attributes != null)
        {
            useEv3D.attributes = attributes;
        }
        useEv3D.counter = counter;
        CSencesController.Instance.fnCallMobileUMEvent(Newtonsoft.Json.JsonConvert.SerializeObject(useEv3D));
    }

    /// <summary>
    /// Returns the world-space box of a 2D group as the union of all BoxCollider bounds under the
    /// group node. For example, colliders spanning x 0..1 and x 2..5 give minV3.x 0 and maxV3.x 5.
    /// If there is no group, no sub-products or no group node, the bounds of cClickGObj's own
    /// BoxCollider are used instead. If that is also missing, both outputs stay Vector3.zero.
    /// </summary>
    public static void get2DGroupMinAndMaxV3(HouseGroupProduct cHouseLeve1Group, GameObject cClickGObj, out Vector3 minV3, out Vector3 maxV3)
    {
        minV3 = Vector3.zero;
        maxV3 = Vector3.zero;
        bool needUseBase = true;
        if (cHouseLeve1Group != null)
        {
            List<string> allSubproGUIDList = GroupController.Instance.GetGroupAllSubProduct(cHouseLeve1Group);
            if (allSubproGUIDList != null && allSubproGUIDList.Count > 0)
            {
                GameObject gObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
                if (gObj != null && gObj.GetComponentsInChildren<BoxCollider>() != null)
                {
                    BoxCollider[] colliders = gObj.GetComponentsInChildren<BoxCollider>();
                    float minX = 0;
                    float minY = 0;
                    float minZ = 0;
                    float maxX = 0;
                    float maxY = 0;
                    float maxZ = 0;
                    // The first non-null collider seeds all six extremes, so the zero start values
                    // are not mixed into the union.
                    bool isFirst3 = true;
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        if (colliders[i] != null)
                        {
                            BoxCollider tempCollider = colliders[i];
                            if (isFirst3)
                            {
                                isFirst3 = false;
                                minX = tempCollider.bounds.min.x;
                                minY = tempCollider.bounds.min.y;
                                minZ = tempCollider.bounds.min.z;
                                maxX = tempCollider.bounds.max.x;
                                maxY = tempCollider.bounds.max.y;
                                maxZ = tempCollider.bounds.max.z;
                            }
                            else
                            {
                                if (minX > tempCollider.bounds.min.x)
                                {
                                    minX = tempCollider.bounds.min.x;
                                }
                                if (minY > tempCollider.bounds.min.y)
                                {
                                    minY = tempCollider.bounds.min.y;
                                }
                                if (minZ > tempCollider.bounds.min.z)
                                {
                                    minZ = tempCollider.bounds.min.z;
                                }
                                if (maxX < tempCollider.bounds.max.x)
                                {
                                    maxX = tempCollider.bounds.max.x;
                                }
                                if (maxY < tempCollider.bounds.max.y)
                                {
                                    maxY = tempCollider.bounds.max.y;
                                }
                                if (maxZ < tempCollider.bounds.max.z)
                                {
                                    maxZ = tempCollider.bounds.max.z;
                                }
                            }
                        }
                    }
                    minV3 = new Vector3(minX, minY, minZ);
                    maxV3 = new Vector3(maxX, maxY, maxZ);
                    needUseBase = false;
                }
            }
        }


        if (needUseBase)
        {
            if (cClickGObj != null && cClickGObj.GetComponent<BoxCollider>() != null)
            {
                minV3 = cClickGObj.GetComponent<BoxCollider>().bounds.min;
                maxV3 = cClickGObj.GetComponent<BoxCollider>().bounds.max;
            }
        }
    }

    /// <summary>
    /// Unity's raycast hit arrays are not ordered by distance, so the caller's array is replaced
    /// with a new one sorted nearest first. OrderBy is stable, so equal distances keep their order.
    /// </summary>
    public static void SortHits(ref RaycastHit[] hits)
    {
        hits = hits.OrderBy(p => p.distance).ToArray();
    }

    /// <summary>
    /// Encrypts str with AES in ECB mode and PKCS7 padding, using the UTF-8 bytes of key as the
    /// key, and returns Base64. The key must encode to 16, 24 or 32 bytes; otherwise, or on any
    /// other exception, the input is returned unchanged. Null or empty input is returned as is.
    /// AesDecrypt with the same key reverses it.
    /// </summary>
    public static string AesEncrypt(string str, string key = "AES_KEY_PLACEHOLDER_32_BYTES_000")
    {
        try
        {
            //加密对象为空，直接返回为空
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // 获取明文的UTF-8字节数组
            byte[] bytes = Encoding.UTF8.GetBytes(str);

            //使用Rijndael对象，实现AES加密
            RijndaelManaged aes = new RijndaelManaged();
            aes.Key = Encoding.UTF8.GetBytes(key);
            // ECB uses no IV, so the same plaintext and key always produce the same Base64 text,
            // and decryption needs nothing but the key.
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            //创建对称加密器对象  
            ICryptoTransform transform = aes.CreateEncryptor();
            //转换最终的字节数组为base64并返回
            return Convert.ToBase64String(transform.TransformFinalBlock(bytes, 0, bytes.Length));
        }
        catch (Exception e)
        {
            return str;
        }

    }



    /// <summary>
    /// Reverses AesEncrypt: it Base64-decodes the string, decrypts with the same ECB/PKCS7 settings
    /// and returns UTF-8 text. On any failure, such as bad Base64, a wrong key or bad padding, it
    /// returns the input with spaces already turned into '+'.
    /// </summary>
    public static string AesDecrypt(string str, string key = "AES_KEY_PLACEHOLDER_32_BYTES_000")
    {
        try
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // A Base64 '+' becomes a space when a value passes through URL form decoding;
            // restoring it lets such strings decode.
            str = str.Replace(" ", "+");

            // 使用base64解码，得到待解密的字节数组
            byte[] bytes = Convert.FromBase64String(str);
            //使用Rijndael对象，实现AES解密
            RijndaelManaged aes = new RijndaelManaged();
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;

            //创建对称的解密器
            ICryptoTransform transform = aes.CreateDecryptor();
            //将最终的字节数组转换为UTF-8的字符串字节数组
            byte[] deBytes = transform.TransformFinalBlock(bytes, 0, bytes.Length);
            //返回明文的Unicode字符串
            return Encoding.UTF8.GetString(deBytes);
        }
        catch
        {
            return str;
        }
    }

    /// <summary>
    /// Derives a download timeout in seconds from a resource size in bytes: about 10.24 seconds per
    /// MiB, truncated and clamped to 30..120. A size of 0 gets the maximum of 120.
    /// </summary>
    public static int GetTimeoutSeconds(int resourceByteSize)
    {
        if (resourceByteSize == 0)
        {
            return 120;
        }
        else
        {
            // decimal(1024, 0, 0, false, 2) is 1024 with scale 2, which is 10.24.
            decimal mbBytesDecimal = new decimal(1024, 0, 0, false, 2);
            decimal mbDecimal = (decimal)resourceByteSize / new decimal(1024) / new decimal(1024);
            // For example, 2 MiB gives 20.48, raised to 30; 5 MiB gives 51; 20 MiB gives 204.8,
            // capped at 120. A negative size also ends at 30.
            int goDowloadSYNum = (int)(mbBytesDecimal * mbDecimal);
            if (goDowloadSYNum < 30)
            {
                goDowloadSYNum = 30;
            }
            //30是网络协议连上的最多时间
            if (goDowloadSYNum > 120)
            {
                goDowloadSYNum = 120;
            }
            return goDowloadSYNum;
        }
    }

    /// <summary>
    /// Parses text shaped like Vector3.ToString output, with or without the parentheses; "(1.5, 2,
    /// 3)" gives (1.5, 2, 3). Parts after the third are ignored. Null, empty, fewer than three
    /// parts or any part that won't parse gives Vector3.zero. float.TryParse uses the current
    /// culture and accepts the space after each comma.
    /// </summary>
    public Vector3 v3StringToV3(string v3String)
    {
        if (string.IsNullOrEmpty(v3String))
        {
            return Vector3.zero;
        }

        string subV3Str = v3String;

        if (v3String.StartsWith("(") && v3String.EndsWith(")"))
        {
            subV3Str = subV3Str.Substring(1, subV3Str.Length - 2);
        }

        string[] strNumberArray = subV3Str.Split(',');

        if (strNumberArray.Length < 3)
        {
            return Vector3.zero;
        }

        float newX = 0;
        float newY = 0;
        float newZ = 0;
        if (float.TryParse(strNumberArray[0], out newX)
            && float.TryParse(strNumberArray[1], out newY)
            && float.TryParse(strNumberArray[2], out newZ))
        {
            return new Vector3(newX, newY, newZ);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Thin wrapper over Camera.ScreenToWorldPoint, where mousePos.z is the distance in front of
    /// the camera; camera must not be null.
    /// </summary>
    public static Vector3 DiliScreenToWorldPoint(Vector3 mousePos, Camera camera)
    {

        return camera.ScreenToWorldPoint(mousePos);
    }

    /// <summary>
    /// A null camera gives a default Ray with zero origin and zero direction instead of an
    /// exception.
    /// </summary>
    public static Ray DiliScreenPointToRay(Vector3 mousePos, Camera camera)
    {

        if (camera != null)
        {
            return camera.ScreenPointToRay(mousePos);
        }
        return new Ray();
    }

    /// <summary>
    /// Makes a CPU-readable copy of a RawImage's Texture2D by blitting it into a temporary
    /// RenderTexture and reading the pixels back. This works even when the source texture isn't
    /// readable. rawImage.texture must be a Texture2D, or source is null. The copy uses Texture2D's
    /// default format with mipmaps and belongs to the caller.
    /// </summary>
    public static Texture2D duplicateTexture(RawImage rawImage)
    {
        Texture2D source = rawImage.texture as Texture2D;
        //创建一个临时RenderTexture
        RenderTexture renderTex = RenderTexture.GetTemporary(
                    source.width,
                    source.height,
                    0,
                    RenderTextureFormat.Default,
                    RenderTextureReadWrite.Linear);

        //将图片拷贝进去
        Graphics.Blit(source, renderTex);

        //把临时RenderTexture暂时赋予RenderTexture.active
        RenderTexture previous = RenderTexture.active;
        // ReadPixels reads from RenderTexture.active, so the temporary target is made active and
        // the previous target is restored afterwards.
        RenderTexture.active = renderTex;
        //读取像素点
        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();
        RenderTexture.active = previous;
        // Returns the temporary render texture to Unity's pool; it must not be used after this.
        RenderTexture.ReleaseTemporary(renderTex);

        return readableText;
    }

    /// <summary>
    /// 邮箱校验
    /// </summary>
    /// <param name="inputData"></param>
    /// <returns></returns>
    public static bool IsEmail(string inputData)
    {
        // Allows surrounding whitespace and a local part starting with letters, digits, '_' or
        // '-', followed by optional dot segments. The domain must end in a label of 2 to 5 word
        // characters. Regex.Match throws on null input.
        Regex RegEmail = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
        Match m = RegEmail.Match(inputData);
        return m.Success;
    }


    /// <summary>
    /// Returns the four corners of a rectangle centred on the segment, 2 * width thick, in the
    /// order start+normal, end+normal, end-normal, start-normal, which traces its outline. For
    /// example, start (0,0), end (4,0) and width 1 give (0,1), (4,1), (4,-1), (0,-1). Equal start
    /// and end points give length 0 and make every corner NaN.
    /// </summary>
    public static List<Vector2> ExtendLine(Vector2 startPoint, Vector2 endPoint, float width)
    {
        float dx = endPoint.x - startPoint.x;
        float dy = endPoint.y - startPoint.y;

        // 计算线段长度
        float length = Mathf.Sqrt(dx * dx + dy * dy);

        // 计算单位向量(方向向量归一化)
        float unitX = dx / length;
        float unitY = dy / length;

        // 计算法向量(垂直于单位向量)
        float normalX = -unitY;
        // The normal is the unit direction rotated 90 degrees counter-clockwise.
        float normalY = unitX;

        List<Vector2> endvector2list = new List<Vector2>();

        endvector2list.Add(new Vector2(
                        startPoint.x + normalX * width,
                        startPoint.y + normalY * width));
        endvector2list.Add(new Vector2(
                       endPoint.x + normalX * width,
                       endPoint.y + normalY * width));
        endvector2list.Add(new Vector2(
                       endPoint.x - normalX * width,
                       endPoint.y - normalY * width));
        endvector2list.Add(new Vector2(
                       startPoint.x - normalX * width,
                       startPoint.y - normalY * width));

        return endvector2list;
    }

    /// <summary>
    /// Maps a render light package ID to its localized name through MultilingualController. IDs
    /// other than 3, 4, 5 and 7 to 12, including 6, return the empty string.
    /// </summary>
    public static string returnLightPackageStringByID(int packageID)
    {
        string packageStr = "";
        switch (packageID)
        {
            case 3:
                packageStr = MultilingualController.GetLocalizationStringByKey("浅色渲染");
                break;
            case 4:
                packageStr = MultilingualController.GetLocalizationStringByKey("深色渲染");
                break;
            case 5:
                packageStr = MultilingualController.GetLocalizationStringByKey("通用质感渲染");
                break;
            case 7:
                packageStr = MultilingualController.GetLocalizationStringByKey("深色2.0渲染");
                break;
            case 8:
                packageStr = MultilingualController.GetLocalizationStringByKey("写实光影渲染");
                break;
            case 9:
                packageStr = MultilingualController.GetLocalizationStringByKey("极速光影渲染");
                break;
            case 10:
                packageStr = MultilingualController.GetLocalizationStringByKey("极速光影Gamma2.2渲染");
                break;
            case 11:
                packageStr = MultilingualController.GetLocalizationStringByKey("极速光影pro渲染");
                break;
            case 12:
                packageStr = MultilingualController.GetLocalizationStringByKey("极速光影proGamma2.2渲染");
                break;
        }
        return packageStr;
    }

    /// <summary>
    /// Estimates a texture's brightness as the largest of its mean red, green and blue values;
    /// means of 0.6, 0.5 and 0.4 give 0.6. Results are cached in proLightLevelDic under proIDstr
    /// only when proIDstr parses to a positive integer, so other IDs are recomputed on every call.
    /// A cached value is returned without reading the texture.
    /// </summary>
    public static float GetLightlevelByTexture(Texture2D texture, string proIDstr)
    {
        if (!string.IsNullOrEmpty(proIDstr) && proLightLevelDic.ContainsKey(proIDstr))
        {
            return proLightLevelDic[proIDstr];
        }
        else
        {
            int proID = 0;
            int.TryParse(proIDstr, out proID);
            float cWhite = 0f;
            float cAverageTotalR = 0f;
            float cAverageTotalG = 0f;
            float cAverageTotalB = 0f;
            // cHeight holds the width and cWidth the height. The loops use i as x up to the width
            // and j as y up to the height, so every pixel is read once and cColors fills
            // completely.
            int cHeight = texture.width;
            int cWidth = texture.height;
            Color[] cColors = new Color[cHeight * cWidth];
            bool isDxtCompress = false;
            // Only on iPad and iPhone do formats outside this list set isDxtCompress, which copies
            // them to RGBA32 through a render texture before GetPixel. On other devices the
            // texture is read directly and must be readable.
            if (curDeviceType == MyDeviceType.iPad || curDeviceType == MyDeviceType.iPhone)
            {
                if (texture.format == TextureFormat.ARGB32 || texture.format == TextureFormat.RGBA32
                    || texture.format == TextureFormat.BGRA32 || texture.format == TextureFormat.RGB24
                    || texture.format == TextureFormat.Alpha8 || texture.format == TextureFormat.DXT1 || texture.format == TextureFormat.DXT5)
                {
                    isDxtCompress = false;
                }
                else
                {
                    isDxtCompress = true;
                }
            }

            if (isDxtCompress)
            {
                // The temporary RGBA32 copy is destroyed once the means are computed.
                Texture2D textureCopy = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
                RenderTexture copyRT = RenderTexture.GetTemporary(texture.width, texture.height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
                Graphics.Blit(texture, copyRT);
                RenderTexture previousRT = RenderTexture.active;
                RenderTexture.active = copyRT;
                textureCopy.ReadPixels(new Rect(0, 0, copyRT.width, copyRT.height), 0, 0);
                RenderTexture.active = previousRT;
                RenderTexture.ReleaseTemporary(copyRT);
                textureCopy.Apply();
                for (var i = 0; i < cHeight; i++)
                {
                    for (var j = 0; j < cWidth; j++)
                    {
                        cColors[i * cWidth + j] = textureCopy.GetPixel(i, j);
                        cAverageTotalR += cColors[i * cWidth + j].r;
                        cAverageTotalG += cColors[i * cWidth + j].g;
                        cAverageTotalB += cColors[i * cWidth + j].b;
                    }
                }
                // Dividing by the pixel count turns each channel sum into its mean.
                cAverageTotalR = cAverageTotalR / (cHeight * cWidth);
                cAverageTotalG = cAverageTotalG / (cHeight * cWidth);
                cAverageTotalB = cAverageTotalB / (cHeight * cWidth);
                float amountAverage = (float)Mathf.Max(Mathf.Max(cAverageTotalR, cAverageTotalG), cAverageTotalB);
                DestroyImmediate(textureCopy);
                textureCopy = null;

                if (proID > 0)
                {
                    // Add cannot hit an existing key, because the cache was checked on entry.
                    proLightLevelDic.Add(proIDstr, amountAverage);
                }

                return amountAverage;
            }
            else
            {
                for (var i = 0; i < cHeight; i++)
                {
                    for (var j = 0; j < cWidth; j++)
                    {
                        cColors[i * cWidth + j] = texture.GetPixel(i, j);
                        cAverageTotalR += cColors[i * cWidth + j].r;
                        cAverageTotalG += cColors[i * cWidth + j].g;
                        cAverageTotalB += cColors[i * cWidth + j].b;
                    }
                }
                cAverageTotalR = cAverageTotalR / (cHeight * cWidth);
                cAverageTotalG = cAverageTotalG / (cHeight * cWidth);
                cAverageTotalB = cAverageTotalB / (cHeight * cWidth);
                float amountAverage = (float)Mathf.Max(Mathf.Max(cAverageTotalR, cAverageTotalG), cAverageTotalB);
                if (proID > 0)
                {
                    proLightLevelDic.Add(proIDstr, amountAverage);
                }
                return amountAverage;
            }
        }
    }

    /// <summary>
    /// Builds a default layout name from "空间" and the local month and day. For zh-Hans it is the
    /// literal followed by the date in MM月dd日 form. For other languages it is the localized word, a
    /// space and MM-dd.
    /// </summary>
    public static string GetHouseLayoutSolutionDefName()
    {
        DateTime curDate = DateTime.Now;
        if (CSencesController.curLanguageStr != "zh-Hans")
        {
            return MultilingualController.GetLocalizationStringByKey("空间") + " " + curDate.ToString("MM-dd");
        }
        return "空间" + curDate.ToString("MM月dd日");
    }
}
