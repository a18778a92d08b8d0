/*
 * Builds a CloudRenderResult that describes the camera, rooms, walls, products, lights, sun and
 * output image settings, then passes it to the CutImage_LoadingRender coroutine.
 * CreateHomeModeCloudrenderResult covers every non-deleted room: the first room fills the main
 * result and the rest go into its holeRelationRoom list. CreateCloudRenderResult covers the room
 * or rooms matched by ShareMethods.currentClickRoomGUID. When a video panel is active, it also
 * adds one camera frame per 1/24 second. SetHoleRelationRoom adds the rooms joined to the current
 * one through a wall opening. Both builders first reset addedRenderDoorWinHole and addedLightGUID,
 * and both read curSelectRenderLightPackage, isSelectCusLight and _3DCamera.
 */
using DG.Tweening;
using LantaviaUnityShare;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 处理设计文件中需要的组件，同时负责3D场景的显示功能。
/// </summary>
public partial class CHouse3D : MonoBehaviour
{

    /// <summary>
    /// Home-mode export. The light setup, sun and camera are set once for the whole plan rather
    /// than per room. The first non-deleted room in RoomList decides the room height, exposure
    /// control and RoomGUID. The bounds and sun position take in the points of every room that is
    /// kept.
    /// </summary>
    public void CreateHomeModeCloudrenderResult()
    {
        // On iPad and Android the selected package is overwritten with Normal before any field is
        // filled. Because Normal is one of the overlay packages checked further down, these
        // devices always get allMatAddOverl = true and no white wall, ceiling and floor overlay.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            curSelectRenderLightPackage = RenderLightPackage.Normal;
            resetAddLight();
        }
        // 初始化带洞门洞窗list   编辑添加家装数据 reset
        if (addedRenderDoorWinHole == null)
            addedRenderDoorWinHole = new List<string>();
        // Each build starts with both lists empty. The null checks only create the lists on first
        // use, so entries left by an earlier export cannot leak into this one.
        addedRenderDoorWinHole.Clear();

        if (addedLightGUID != null)
            addedLightGUID.Clear();
        else
            addedLightGUID = new List<string>();


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHomeModeCloudrenderResult begin ");

        CloudRenderResult cloudRender = new CloudRenderResult();
        cloudRender.osType = ShareMethods.curDeviceType;
        // The package is sent as the enum's integer value. Changing the order or values of
        // RenderLightPackage changes what is sent.
        cloudRender.selectLightPackage = (int)curSelectRenderLightPackage;
        // Default is gamma 1.5 with gamma turned off. Either the company check or one of the two
        // Gamma22 packages switches it to 2.2 and turns it on. The company check is tested first,
        // so it wins regardless of package.
        cloudRender.gamma = 1.5f;
        cloudRender.openGamma = false;
        // In this branch NoiseLimit starts at -1. If the package is Balance, the first room later
        // overwrites it with 0.01.
        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
            // 没有直接降噪的参数 默认给-1
            cloudRender.NoiseLimit = -1;
        }
        else if (this.curSelectRenderLightPackage == RenderLightPackage.CVRenderNormalGamma22 || this.curSelectRenderLightPackage == RenderLightPackage.CVRenderHandleGamma22)
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
        }

        // Both overlay flags are reset first. Balance, Normal and Real set allMatAddOverl, and
        // only Real also asks for the white overlay on walls, ceilings and floors. Every other
        // package sends both flags as false.
        cloudRender.allMatAddOverl = false;
        cloudRender.wallCeilFloorUseWhiteOverl = false;
        if (this.curSelectRenderLightPackage == RenderLightPackage.Balance || this.curSelectRenderLightPackage == RenderLightPackage.Normal || this.curSelectRenderLightPackage == RenderLightPackage.Real)
        {
            cloudRender.allMatAddOverl = true;
            if (this.curSelectRenderLightPackage == RenderLightPackage.Real)
                cloudRender.wallCeilFloorUseWhiteOverl = true;
        }
        // The camera fields come from _3DCamera before any room data is added.
        SetCloudRenderResultCameraData(cloudRender, _3DCamera);

        // GUID and ID identify the whole program, not a room. The id value is cast to int for the
        // DTO.
        cloudRender.GUID = ShareMethods.currentProgramData.gUID;
        cloudRender.ID = (int)ShareMethods.currentProgramData.id;
        cloudRender.Points = new List<CloudRenderPointDto>();
        cloudRender.Walls = new List<CloudRenderWallDto>();
        cloudRender.Products = new List<CloudRenderProductDto>();
        cloudRender.CustomizedLights = new List<CloudRenderLightDto>();
        // In home mode the main sun starts open. The per-room results built below start with
        // IsOpen = false.
        cloudRender.Sun = new CloudRenderSunDto();
        cloudRender.Sun.IsOpen = true;



        // Collects one result per additional room. A room is added only when it yields both points
        // and walls.
        cloudRender.holeRelationRoom = new List<CloudRenderResult>();

        // If custom lighting is chosen and the program has a selected mode GUID, the settings come
        // from the matching entry in homeModeCustomerLightModeList. If no entry matches, dto stays
        // null. Otherwise the settings stored for the current package are used.
        RennderPackagegSettingDto dto = null;
        if (isSelectCusLight && !string.IsNullOrEmpty(ShareMethods.currentProgramData.curSelectCustomerLightModeGUID))
        {
            foreach (var curCus in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
            {
                if (curCus.GUID == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                {
                    dto = curCus.rennderPackagegSettingDto;
                    break;
                }
            }
        }
        else
        {
            dto = ShareMethods.currentProgramData.GetRennderPackagegSettingDto(curSelectRenderLightPackage);
        }
        // With a null dto, LightBrightnessValue and VrayCameraExposureValue keep whatever
        // CloudRenderResult gives them by default.
        if (dto != null)
        {
            cloudRender.LightBrightnessValue = dto.LightsValue;
            cloudRender.VrayCameraExposureValue = dto.ExposedValue;
        }
        // Lights are prepared and written once, with a null room, before the room loop. This
        // differs from CreateCloudRenderResult, which does this per room.
        SetLightGObj(null, true);
        SetCloudRenderResultLight(cloudRender, null);

        // The flag marks the first non-deleted room. Only that room writes into the main result;
        // each later room gets its own result object.
        bool isSetRoomHeight = false;
        foreach (var room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus != 1)
            {
                if (!isSetRoomHeight)
                {
                    isSetRoomHeight = true;
                    // RoomHeight and isHomeMode = 1 come from this first room only, even if other
                    // rooms have different heights.
                    cloudRender.RoomHeight = ShareMethods.returnRoomHeight(room);
                    cloudRender.isHomeMode = 1;
                    // Balance turns on exposure control using this first room's
                    // ExposureControlValue and sets NoiseLimit to 0.01. This replaces the -1 set
                    // by the company branch above.
                    if (this.curSelectRenderLightPackage == RenderLightPackage.Balance)
                    {
                        cloudRender.openExposureControl = true;
                        cloudRender.ExposureControlValue = room.ExposureControlValue;
                        cloudRender.NoiseLimit = 0.01;
                    }

                    cloudRender.RoomGUID = room.gUID;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                    // ProviderVersion 2 reads room outlines through the accurate drawing path. Any
                    // other version uses the older point reader.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        SetCloudRenderResultPointData_Accurate(cloudRender, room);
                    else
                        SetCloudRenderResultPointData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                    // SetCloudRenderResultSubTex is called only for the main room. The extra rooms
                    // below skip it.
                    SetCloudRenderResultProductData(cloudRender, room);
                    SetCloudRenderResultSubTex(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                    SetCloudRenderResultFloorMarkAndWallMarkData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                    SetCloudRenderResultWallData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                    SetCloudRenderResultCeilAndFloorData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                    SetCloudRenderResultBoDaXianData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                    SetCloudRenderResultTiJiaoXianAndDingXian(cloudRender, room);
                }
                else
                {
                    // Each extra room gets its own result. Its GUID is the room's GUID, ID is 0
                    // and its sun is closed. Only gamma and NoiseLimit are copied from the company
                    // rule; the package-based gamma and overlay settings are not.
                    CloudRenderResult cloudRenderTemp = new CloudRenderResult();
                    cloudRenderTemp.osType = ShareMethods.curDeviceType;
                    cloudRenderTemp.gamma = 1.5f;
                    cloudRenderTemp.openGamma = false;
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                    {
                        cloudRenderTemp.gamma = 2.2f;
                        cloudRenderTemp.openGamma = true;
                        // 没有直接降噪的参数 默认给-1
                        cloudRenderTemp.NoiseLimit = -1;
                    }
                    cloudRenderTemp.isHomeMode = 1;
                    cloudRenderTemp.GUID = room.gUID;
                    cloudRenderTemp.ID = 0;
                    cloudRenderTemp.RoomHeight = ShareMethods.returnRoomHeight(room);
                    cloudRenderTemp.Points = new List<CloudRenderPointDto>();
                    cloudRenderTemp.Walls = new List<CloudRenderWallDto>();
                    cloudRenderTemp.Products = new List<CloudRenderProductDto>();
                    cloudRenderTemp.CustomizedLights = new List<CloudRenderLightDto>();
                    cloudRenderTemp.Sun = new CloudRenderSunDto();
                    cloudRenderTemp.Sun.IsOpen = false;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        SetCloudRenderResultPointData_Accurate(cloudRenderTemp, room);
                    else
                        SetCloudRenderResultPointData(cloudRenderTemp, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                    SetCloudRenderResultProductData(cloudRenderTemp, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                    SetCloudRenderResultFloorMarkAndWallMarkData(cloudRenderTemp, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                    SetCloudRenderResultWallData(cloudRenderTemp, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                    SetCloudRenderResultCeilAndFloorData(cloudRenderTemp, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                    SetCloudRenderResultBoDaXianData(cloudRenderTemp, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");


                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                    SetCloudRenderResultTiJiaoXianAndDingXian(cloudRenderTemp, room);

                    // An extra room with no outline points or no walls is dropped. For example, a
                    // room whose point reader returns nothing never reaches holeRelationRoom.
                    if (cloudRenderTemp.Points.Count > 0 && cloudRenderTemp.Walls.Count > 0)
                    {
                        cloudRender.holeRelationRoom.Add(cloudRenderTemp);
                    }
                }
            }
        }
        // Wall borders are added for every wall not marked deleted, across the whole plan. This is
        // not limited to the rooms kept above.
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                addCloudrenderResultFillWallBorder(cloudRender, wall);
            }
        }
        // The sun is set after all rooms are built, with a null room, so it applies to the home as
        // a whole.
        SetCloudRenderResultSun(cloudRender, null);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult RoomCenter ");
        // The axis-aligned bounds start from the first point and grow over every point. Example:
        // points (0,0), (4,0), (4,3) and (0,3) give left 0, right 4, bottom 0, top 3.
        if (cloudRender.Points != null && cloudRender.Points.Count > 0)
        {
            float left = (float)cloudRender.Points[0].X; float bottom = (float)cloudRender.Points[0].Y;
            float right = (float)cloudRender.Points[0].X; float top = (float)cloudRender.Points[0].Y;

            foreach (var pt in cloudRender.Points)
            {
                if (left > (float)pt.X) left = (float)pt.X;
                if (bottom > (float)pt.Y) bottom = (float)pt.Y;
                if (right < (float)pt.X) right = (float)pt.X;
                if (top < (float)pt.Y) top = (float)pt.Y;
            }
            // In home mode the bounds also take in every extra room's points. The centre and
            // radius therefore cover the whole plan, not just the first room.
            foreach (var temp in cloudRender.holeRelationRoom)
            {
                foreach (var pt in temp.Points)
                {
                    if (left > (float)pt.X) left = (float)pt.X;
                    if (bottom > (float)pt.Y) bottom = (float)pt.Y;
                    if (right < (float)pt.X) right = (float)pt.X;
                    if (top < (float)pt.Y) top = (float)pt.Y;
                }
            }
            // Continuing the example, FloorLength = 4, FloorHeight = 3 and the centre is (2, 1.5).
            cloudRender.FloorLength = right - left;
            cloudRender.FloorHeight = top - bottom;

            cloudRender.CenterX = left + (right - left) / 2;
            cloudRender.CenterY = bottom + (top - bottom) / 2;
            // Radius is half the bounding box diagonal. For the 4 by 3 example, the diagonal is 5,
            // so Radius is 2.5.
            cloudRender.Radius = Vector2.Distance(new Vector2(left, bottom), new Vector2(right, top)) / 2;
            // If SetCloudRenderResultSun left no position, an empty one is created and left
            // unmoved. An existing position is moved to X = CenterX + Radius, and its Z takes the
            // plan's Y centre.
            if (cloudRender.Sun.Position == null)
            {
                cloudRender.Sun.Position = new CloudRenderPointDto();
            }
            else
            {
                cloudRender.Sun.Position.X = cloudRender.CenterX + cloudRender.Radius;
                cloudRender.Sun.Position.Z = cloudRender.CenterY;// 沒有使用過Y的數值
            }

        }
        cloudRender.SendMessage = "Success";

        // The current texture colour-change data is attached to every export.
        cloudRender.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();

        // Output image settings are copied only when the render controller instance exists.
        // Otherwise they keep their defaults.
        if (RenderImageAndVideoController.renderImageAndVideoController != null)
        {
            cloudRender.ExportImageType = RenderImageAndVideoController.renderImageAndVideoController.imageType;
            cloudRender.pixelWidth = RenderImageAndVideoController.renderImageAndVideoController.curRenderPixelWidth;
            cloudRender.pixelHeight = RenderImageAndVideoController.renderImageAndVideoController.curRenderPixelHeight;
            cloudRender.ExportImageResolutionID = RenderImageAndVideoController.renderImageAndVideoController.imageResolutionID;
        }

        // The true argument marks the home-mode path. CreateCloudRenderResult uses the
        // one-argument form.
        StartCoroutine(CutImage_LoadingRender(cloudRender, true));

    }

    /// <summary>
    /// Single-room export. Every room that matches ShareMethods.currentClickRoomGUID, or every room
    /// when that string is empty, is written into the same result. Per-room fields such as
    /// RoomGUID, light settings and holeRelationRoom end up holding the last matching room's
    /// values. Failures in lights, products and hole relations are logged, and the build continues.
    /// </summary>
    public void CreateCloudRenderResult()
    {
        // 初始化带洞门洞窗list   编辑添加家装数据 reset
        if (addedRenderDoorWinHole == null)
            addedRenderDoorWinHole = new List<string>();
        addedRenderDoorWinHole.Clear();

        if (addedLightGUID != null)
            addedLightGUID.Clear();
        else
            addedLightGUID = new List<string>();


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult begin ");

        CloudRenderResult cloudRender = new CloudRenderResult();
        cloudRender.osType = ShareMethods.curDeviceType;
        cloudRender.selectLightPackage = (int)curSelectRenderLightPackage;
        cloudRender.gamma = 1.5f;
        cloudRender.openGamma = false;
        // Unlike the home-mode path, the company branch here does not set NoiseLimit to -1.
        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
        }
        else if (this.curSelectRenderLightPackage == RenderLightPackage.CVRenderNormalGamma22 || this.curSelectRenderLightPackage == RenderLightPackage.CVRenderHandleGamma22)
        {
            cloudRender.gamma = 2.2f;
            cloudRender.openGamma = true;
        }

        cloudRender.allMatAddOverl = false;
        cloudRender.wallCeilFloorUseWhiteOverl = false;
        if (this.curSelectRenderLightPackage == RenderLightPackage.Balance || this.curSelectRenderLightPackage == RenderLightPackage.Normal || this.curSelectRenderLightPackage == RenderLightPackage.Real)
        {
            cloudRender.allMatAddOverl = true;
            if (this.curSelectRenderLightPackage == RenderLightPackage.Real)
                cloudRender.wallCeilFloorUseWhiteOverl = true;
        }



        // RoomHeight comes from the room looked up by currentClickRoomGUID, before the loop runs.
        RoomDto nowCurRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        SetCloudRenderResultCameraData(cloudRender, _3DCamera);

        cloudRender.GUID = ShareMethods.currentProgramData.gUID;
        cloudRender.ID = (int)ShareMethods.currentProgramData.id;
        cloudRender.RoomHeight = ShareMethods.returnRoomHeight(nowCurRoomDto);
        cloudRender.Points = new List<CloudRenderPointDto>();
        cloudRender.Walls = new List<CloudRenderWallDto>();
        cloudRender.Products = new List<CloudRenderProductDto>();
        cloudRender.CustomizedLights = new List<CloudRenderLightDto>();
        cloudRender.Sun = new CloudRenderSunDto();
        // The sun starts closed here. SetHoleRelationRoom may close it again, and
        // SetCloudRenderResultSun runs after all rooms.
        cloudRender.Sun.IsOpen = false;

        foreach (var room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null)
            {
                // A deleted room is skipped unless its GUID appears in currentClickRoomGUID. The
                // check is a substring test, so the string can name several rooms.
                if (room.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(room.gUID))
                {
                    continue;
                }
                // An empty selection means every non-deleted room passes. Otherwise a room passes
                // only if its GUID is contained in the selection string.
                if (string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID) || ShareMethods.currentClickRoomGUID.Contains(room.gUID))
                {
                    // A failure while preparing a room's lights is only logged. The room's data is
                    // still exported.
                    try
                    {
                        SetLightGObj(room);
                    }
                    catch (Exception e)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj error = " + e.Message); ;
                    }

                    // isHomeMode = 0 marks a single-room export. When several rooms pass the
                    // filter, RoomGUID ends up as the last one's GUID.
                    cloudRender.RoomGUID = room.gUID;
                    cloudRender.isHomeMode = 0;
                    if (this.curSelectRenderLightPackage == RenderLightPackage.Balance)
                    {
                        cloudRender.openExposureControl = true;
                        cloudRender.ExposureControlValue = room.ExposureControlValue;
                        cloudRender.NoiseLimit = 0.01;
                    }
                    // Camera correction is taken from the toggle only when the render image panel
                    // exists and the toggle is visible. Otherwise openCameraCorrection keeps its
                    // default.
                    if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
                    {
                        if (UIBaseManger.GetWindow<RenderImagePanel>().CamreaCorrectToggle.gameObject.activeSelf)
                            cloudRender.openCameraCorrection = UIBaseManger.GetWindow<RenderImagePanel>().CamreaCorrectToggle.isOn;
                    }
                    RennderPackagegSettingDto dto = null;
                    // The same custom-or-package choice as home mode, but read from the room's own
                    // mode list and settings instead of the program's.
                    if (isSelectCusLight && !string.IsNullOrEmpty(room.curSelectCustomerLightModeGUID))
                    {
                        foreach (var curCus in room.customerLightModeList)
                        {
                            if (curCus.GUID == room.curSelectCustomerLightModeGUID)
                            {
                                dto = curCus.rennderPackagegSettingDto;
                                break;
                            }
                        }
                    }
                    else
                    {
                        dto = room.GetRennderPackagegSettingDto(curSelectRenderLightPackage);
                    }
                    if (dto != null)
                    {
                        cloudRender.LightBrightnessValue = dto.LightsValue;
                        cloudRender.VrayCameraExposureValue = dto.ExposedValue;
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        SetCloudRenderResultPointData_Accurate(cloudRender, room);
                    else
                        SetCloudRenderResultPointData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                    // Product, light and hole-relation failures are caught one by one, so a bad
                    // product still lets walls, floors and lines be exported.
                    try
                    {
                        SetCloudRenderResultProductData(cloudRender, room);
                    }
                    catch (Exception e)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultProductData error = " + e.Message); ;
                    }

                    SetCloudRenderResultSubTex(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                    SetCloudRenderResultFloorMarkAndWallMarkData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                    SetCloudRenderResultWallData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                    SetCloudRenderResultCeilAndFloorData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                    SetCloudRenderResultBoDaXianData(cloudRender, room);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");
                    try
                    {
                        SetCloudRenderResultLight(cloudRender, room);
                    }
                    catch (Exception e)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultLight error = " + e.Message); ;
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                    SetCloudRenderResultTiJiaoXianAndDingXian(cloudRender, room);

                    try
                    {
                        // This runs after the room's own data is filled. Any neighbouring rooms
                        // found replace holeRelationRoom and may close the main sun.
                        SetHoleRelationRoom(cloudRender, room);
                    }
                    catch (Exception e)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("SetHoleRelationRoom error = " + e.Message); ;
                    }
                }
            }
        }
        // A second pass over the same room filter sets the sun. It runs only after the first loop,
        // including any sun closing done by SetHoleRelationRoom, has finished for every room.
        foreach (var room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null)
            {
                if (room.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(room.gUID))
                {
                    continue;
                }
                if (ShareMethods.currentClickRoomGUID == "" || ShareMethods.currentClickRoomGUID.Contains(room.gUID))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun ");
                    SetCloudRenderResultSun(cloudRender, room);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult RoomCenter ");

        // Unlike home mode, these bounds use only the main result's points and ignore
        // holeRelationRoom.
        if (cloudRender.Points != null && cloudRender.Points.Count > 0)
        {
            float left = (float)cloudRender.Points[0].X; float bottom = (float)cloudRender.Points[0].Y;
            float right = (float)cloudRender.Points[0].X; float top = (float)cloudRender.Points[0].Y;

            foreach (var pt in cloudRender.Points)
            {
                if (left > (float)pt.X) left = (float)pt.X;
                if (bottom > (float)pt.Y) bottom = (float)pt.Y;
                if (right < (float)pt.X) right = (float)pt.X;
                if (top < (float)pt.Y) top = (float)pt.Y;
            }
            cloudRender.FloorLength = right - left;
            cloudRender.FloorHeight = top - bottom;

            cloudRender.CenterX = left + (right - left) / 2;
            cloudRender.CenterY = bottom + (top - bottom) / 2;
            cloudRender.Radius = Vector2.Distance(new Vector2(left, bottom), new Vector2(right, top)) / 2;


            // With SolriTia2 the sun sphere stays at 70 up to a radius of 45. Above that, it
            // follows 70 + ((2r − 90) mod 10) × 5. For example, r = 48 gives 6 × 5 + 70 = 100,
            // while r = 50 gives 70.
            if (curSelectRenderLightPackage == RenderLightPackage.SolriTia2)
            {
                if (cloudRender.Radius > 45)
                {
                    cloudRender.Sun.SphereRadius = 70 + (cloudRender.Radius * 2 - 90) % 10 * 5;
                }
                else
                {
                    cloudRender.Sun.SphereRadius = 70;
                }
            }
        }
        cloudRender.SendMessage = "Success";

        cloudRender.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();
        // Video frames are generated only while the video panel is open and active. Image exports
        // leave videoFramesList unset.
        if (UIBaseManger.GetWindow<RenderVideoPanel>() != null && UIBaseManger.GetWindow<RenderVideoPanel>().isActiveAndEnabled)
        {
            RenderVideoPanel renderVideoPanel = UIBaseManger.GetWindow<RenderVideoPanel>();

            cloudRender.videoFramesList = new List<CloudRenderVideoFramesDto>();
            int videFramesCount = 0;
            int videFramesCountEnd = 0;
            Vector3[] outVectors = null;
            // The panel's own node list is replaced by one sorted on index. This ensures the
            // curves are combined, and frames numbered, in path order.
            UIBaseManger.GetWindow<RenderVideoPanel>().RenderLocusNodes = UIBaseManger.GetWindow<RenderVideoPanel>().RenderLocusNodes.OrderBy(p => p.index).ToList();

            foreach (var locusNode in UIBaseManger.GetWindow<RenderVideoPanel>().RenderLocusNodes)
            {
                List<Vector3> points = new List<Vector3>();
                foreach (var Vec in locusNode.Cameras)
                {
                    // Y and Z are swapped, so the curve is built in the ground plane. Later,
                    // outVectors[j].x and .y are read back as scene X and Z.
                    points.Add(new Vector3(Vec.Vec.x, Vec.Vec.z, Vec.Vec.y));
                }
                // Each node's curve is appended to the previous ones, so outVectors is indexed by
                // a frame number that runs across all nodes.
                if (outVectors == null)
                {
                    outVectors = SmoothCurveHandler.CalculateCurveByFrames(locusNode.Cameras, points);
                }
                else
                {
                    Vector3[] addArray = SmoothCurveHandler.CalculateCurveByFrames(locusNode.Cameras, points);
                    outVectors = Combine2(outVectors, addArray);
                }
            }


            foreach (var locusNode in UIBaseManger.GetWindow<RenderVideoPanel>().RenderLocusNodes)
            {
                // Each pair of neighbouring cameras forms a segment. A node with n cameras gives n
                // - 1 segments, and a node with one camera gives none.
                for (int i = 0; i < locusNode.Cameras.Count - 1; i++)
                {
                    var Cam = locusNode.Cameras[i];
                    var Cam2 = locusNode.Cameras[i + 1];

                    // Frames run at 24 per second of the segment's start camera. For example,
                    // seconds = 2 covers global frames videFramesCount to videFramesCount + 47.
                    videFramesCountEnd = Cam.seconds * 24 + videFramesCount;

                    // The height changes linearly, so the last frame of the segment reaches Cam2's
                    // height. Example: 48 frames from 1000 to 1470 gives a step of 470 / 47 / 1000
                    // = 0.01, running from 1.0 to 1.47.
                    float stepHeigt = (Cam2.Height - Cam.Height) / (Cam.seconds * 24 - 1) / 1000f;
                    float height = Cam.Height / 1000f;
                    for (int j = videFramesCount; j < videFramesCountEnd; j++)
                    {
                        // Frames past the end of the combined curve are skipped, but the frame
                        // counter still advances by the full segment.
                        if (j < outVectors.Length)
                        {
                            float fromA = Cam.angle;
                            float toA = Cam2.angle;

                            // DeltaAngle gives the shortest signed turn, between -180 and 180. For
                            // example, 350 to 10 gives 20, so the yaw goes 350 to 370 instead of
                            // turning back through 180.
                            float ResultA = Mathf.DeltaAngle(fromA, toA);

                            // num runs from 0 on the segment's first frame to 1 on its last. For
                            // 48 frames, frame 47 gives 47 / 47 = 1.
                            float num = (float)(j - videFramesCount) / ((float)(videFramesCountEnd - videFramesCount - 1));

                            CloudRenderVideoFramesDto fram = new CloudRenderVideoFramesDto();
                            fram.cameraCoordinate = new CloudRenderPointDto();

                            var cur = new Vector3(outVectors[j].x, height, outVectors[j].y);

                            height += stepHeigt;

                            fram.cameraCoordinate.X = cur.x;
                            fram.cameraCoordinate.Y = cur.y;
                            fram.cameraCoordinate.Z = cur.z;

                            fram.cameraAngle = new CloudRenderPointDto();
                            fram.cameraAngle.X = Mathf.Lerp((float)Cam.VerAngle, (float)Cam2.VerAngle, num);
                            fram.cameraAngle.Y = Cam.angle + ResultA * num;
                            fram.cameraAngle.Z = 0;

                            fram.CameraClippingPlanes = Mathf.Lerp((float)Cam.clip, (float)Cam2.clip, num);
                            float renderImagWidth = (float)RenderImageAndVideoController.renderImageAndVideoController.curRenderPixelWidth;
                            float renderImagHeight = (float)RenderImageAndVideoController.renderImageAndVideoController.curRenderPixelHeight;
                            // The interpolated field of view is multiplied by the export image's
                            // aspect ratio, then divided by the video panel controller's aspect
                            // ratio. When both are 1920x1080, a fov of 60 stays 60.
                            float renderWidth = Mathf.Lerp((float)Cam.fov, (float)Cam2.fov, num) * (renderImagWidth / renderImagHeight);
                            fram.CameraFieldOfView = (float)renderWidth / (float)((float)renderVideoPanel.renderController.curRenderPixelWidth / (float)renderVideoPanel.renderController.curRenderPixelHeight);

                            cloudRender.videoFramesList.Add(fram);
                        }
                    }
                    // The running start moves on by the whole segment's frame count, whether or
                    // not every frame was written.
                    videFramesCount += Cam.seconds * 24;
                }
            }
        }



        // These settings are read without a null check, so the render controller instance must
        // exist when this method runs.
        cloudRender.ExportImageType = RenderImageAndVideoController.renderImageAndVideoController.imageType;
        cloudRender.pixelWidth = RenderImageAndVideoController.renderImageAndVideoController.curRenderPixelWidth;
        cloudRender.pixelHeight = RenderImageAndVideoController.renderImageAndVideoController.curRenderPixelHeight;
        cloudRender.ExportImageResolutionID = RenderImageAndVideoController.renderImageAndVideoController.imageResolutionID;

        StartCoroutine(CutImage_LoadingRender(cloudRender));
    }


    /// <summary>
    /// Returns a new array with a's elements followed by b's. Neither input is changed.
    /// </summary>
    private static Vector3[] Combine2(Vector3[] a, Vector3[] b)
    {
        Vector3[] c = new Vector3[a.Length + b.Length];
        Array.Copy(a, 0, c, 0, a.Length);
        Array.Copy(b, 0, c, a.Length, b.Length);
        return c;
    }

    /// <summary>
    /// Finds rooms that share an opening with _room and adds a closed-sun result for each one that
    /// produces points and walls. Version 1 projects match _room against the wall's A and B side
    /// room GUIDs. Other versions look for a Pass attachment with both sides set, and take the room
    /// on the opposite side from the wall.
    /// </summary>
    private void SetHoleRelationRoom(CloudRenderResult cloudRender, RoomDto _room)
    {
        // A neighbour reached through several walls is added only once.
        List<string> _addedRoomGuid = new List<string>();
        string logTemp = "SetHoleRelationRoom start";
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(logTemp);
        // Each call starts a new list, so only the neighbours of the room passed in the latest
        // call are kept.
        cloudRender.holeRelationRoom = new List<CloudRenderResult>();
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            // Walls with no scene object are ignored, even if their data records a neighbouring
            // room.
            if (wallDto == null || ShareMethods.getWallObjectByGUID(wallDto.gUID) == null)
                continue;
            bool isInHole = false;
            RoomDto otherRoom = null;
            // If the wall's A side is _room, the neighbour is the B side room; otherwise, if the B
            // side is _room, it is the A side room. The neighbour counts only when its GUID
            // resolves to a RoomDto.
            if (ShareMethods.currentProgramData.ProviderVersion == 1)
            {
                if (!string.IsNullOrEmpty(wallDto.WallmeshARoomGuid) && wallDto.WallmeshARoomGuid == _room.gUID)
                {
                    if (!string.IsNullOrEmpty(wallDto.WallmeshBRoomGuid))
                    {
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.WallmeshBRoomGuid);
                        if (roomDto != null)
                        {
                            otherRoom = roomDto;
                            isInHole = true;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(wallDto.WallmeshBRoomGuid) && wallDto.WallmeshBRoomGuid == _room.gUID && !string.IsNullOrEmpty(wallDto.WallmeshARoomGuid))
                {
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.WallmeshARoomGuid);
                    if (roomDto != null)
                    {
                        otherRoom = roomDto;
                        isInHole = true;
                    }
                }
            }
            else
            {
                GaiaDrawingEnginee.GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallDto.gUID);
                if (wall != null && wall.GetDoubleFaceAttachments().Count > 0)
                {
                    foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment st in wall.GetDoubleFaceAttachments())
                    {
                        if (st != null && st.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Pass && !string.IsNullOrEmpty(st.AttachedWallFaceGUID) && !string.IsNullOrEmpty(st.AttachedWallBackGUID))
                        {
                            if (st.faceWall != null && st.backWall != null)
                            {
                                // If this wall is the attachment's face side, the neighbour is the
                                // back wall's room, and the other way round. The first matching
                                // attachment ends the search.
                                if (st.AttachedWallFaceGUID == wall.GUID)
                                {
                                    isInHole = true;
                                    otherRoom = ShareMethods.GetRoomDtoDataByGUID(st.backWall.Room.GUID);
                                    break;
                                }
                                else if (st.AttachedWallBackGUID == wall.GUID)
                                {
                                    isInHole = true;
                                    otherRoom = ShareMethods.GetRoomDtoDataByGUID(st.faceWall.Room.GUID);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (isInHole)
            {
                // Any opening to another room closes the main sun, unless the sun is marked
                // isTargetDirectionalSun.
                if (cloudRender.Sun != null && !cloudRender.Sun.isTargetDirectionalSun)
                {
                    cloudRender.Sun.IsOpen = false;
                }
                // createRelationRoom decides whether the neighbour is actually exported. The sun
                // may already have been closed even when it returns false.
                var isShowParticle = wallDto.createRelationRoom();
                if (isShowParticle)
                {
                    if (!_addedRoomGuid.Contains(otherRoom.gUID))
                    {
                        _addedRoomGuid.Add(otherRoom.gUID);
                        // The neighbour's lights are prepared with false as the second argument
                        // before its result is built.
                        SetLightGObj(otherRoom, false);
                        // Gamma and NoiseLimit are set only in the company branch. Otherwise they
                        // keep CloudRenderResult's defaults, unlike the main result's explicit 1.5
                        // setting.
                        CloudRenderResult cloudRenderTemp = new CloudRenderResult();
                        cloudRenderTemp.osType = ShareMethods.curDeviceType;
                        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                        {
                            cloudRenderTemp.gamma = 2.2f;
                            cloudRenderTemp.openGamma = true;
                            // 没有直接降噪的参数 默认给-1
                            cloudRenderTemp.NoiseLimit = -1;
                        }
                        cloudRenderTemp.isHomeMode = 0;
                        cloudRenderTemp.GUID = otherRoom.gUID;
                        cloudRenderTemp.ID = 0;
                        cloudRenderTemp.RoomHeight = ShareMethods.returnRoomHeight(otherRoom);
                        cloudRenderTemp.Points = new List<CloudRenderPointDto>();
                        cloudRenderTemp.Walls = new List<CloudRenderWallDto>();
                        cloudRenderTemp.Products = new List<CloudRenderProductDto>();
                        cloudRenderTemp.CustomizedLights = new List<CloudRenderLightDto>();
                        cloudRenderTemp.Sun = new CloudRenderSunDto();
                        cloudRenderTemp.Sun.IsOpen = false;
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultPointData ");
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            SetCloudRenderResultPointData_Accurate(cloudRenderTemp, otherRoom);
                        else
                            SetCloudRenderResultPointData(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultProductData ");
                        SetCloudRenderResultProductData(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
                        SetCloudRenderResultFloorMarkAndWallMarkData(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultWallData ");
                        SetCloudRenderResultWallData(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
                        SetCloudRenderResultCeilAndFloorData(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
                        SetCloudRenderResultBoDaXianData(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");

                        SetCloudRenderResultLight(cloudRenderTemp, otherRoom);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
                        SetCloudRenderResultTiJiaoXianAndDingXian(cloudRenderTemp, otherRoom);

                        // As in home mode, a neighbour without outline points or walls is not
                        // added, although its GUID stays in _addedRoomGuid.
                        if (cloudRenderTemp.Points.Count > 0 && cloudRenderTemp.Walls.Count > 0)
                        {
                            cloudRender.holeRelationRoom.Add(cloudRenderTemp);
                        }
                    }
                }
            }
        }
        logTemp = "SetHoleRelationRoom end";
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(logTemp);
    }

}
