using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HouseLayoutSolutionDto
{
    public List<AIRoomS> AiRooms = new List<AIRoomS>();
    public string ClientGUID { get; set; }
    public string CrashGUID { get; set; }
    public int D3UserID { get; set; }
    public string Description { get; set; }
    public int DisplayType { get; set; }
    public string GaiaHouseSolutionDataString { get; set; }
    public double HDRBrightness { get; set; }
    public int HDRID { get; set; }
    public string HouseOwnerRequestID { get; set; }
    public List<HouseUsedCustomImage> HouseUsedCustomImage = new List<HouseUsedCustomImage>();
    public int IsShowSaveSucMsg { get; set; }
    public int IsYeZhuGuide { get; set; }
    public string MainImageFullName { get; set; }
    public string MainSmallImageFullName { get; set; }
    public List<RoomPointDto> PointList = new List<RoomPointDto>();
    public int ProviderType { get; set; }
    public int ProviderVersion { get; set; }
    public List<RennderPackagegSettingDto> RennderPackagegSettingList = new List<RennderPackagegSettingDto>();
    public List<RoomDto> RoomList = new List<RoomDto>();
    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();
    public int SaveStatus { get; set; }
    public double Scale { get; set; }
    public string ScanningID { get; set; }
    public string ScanningJsonUrl { get; set; }
    public List<RoomWallDto> WallList = new List<RoomWallDto>();
    public List<LightDto> addLightList = new List<LightDto>();
    public List<string> addedDefLightProGUID = new List<string>();
    public int basicsProviderType { get; set; }
    public string curSelectCustomerLightModeGUID { get; set; }
    public int decorationStyleCode { get; set; }
    public Dictionary<string, int> displayWallLengthDic = new Dictionary<string, int>();
    public int displayedWallSelectAlert { get; set; }
    public string dxfDataJsonString { get; set; }
    public string dxfFileURL { get; set; }
    public string gUID { get; set; }
    public List<HouseGroupProduct> groupProductList = new List<HouseGroupProduct>();
    public List<RenderCameraDto> homeModeCameraList = new List<RenderCameraDto>();
    public List<CustomerLightModeDto> homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
    public HouseAIRoomData houseAIRoomData { get; set; }
    public double houseHeight { get; set; }
    public List<string> houseLayoutProIDs = new List<string>();
    /// <summary>Always present (read unguarded when the design scene starts and when a plan loads).</summary>
    public HouseLayoutSolutionDiagramDto houseLayoutSolutionDiagramDto { get; set; } = new HouseLayoutSolutionDiagramDto();
    public HouseSolutionArea houseSolutionArea { get; set; }
    public int id { get; set; }
    public bool isHDR { get; set; }
    public int mobileSelectDrawType { get; set; }
    public string name { get; set; }
    public string originalGUID { get; set; }
    public List<HouseProAround> proAroundList = new List<HouseProAround>();
    public List<RoomProductSubTexture> roomProSubTexs = new List<RoomProductSubTexture>();
    public List<D3ProductScreenshotRelationshipDto> solutionTextures = new List<D3ProductScreenshotRelationshipDto>();
    public int statusAuthority { get; set; }
    public SunDto sunDto { get; set; }
    public List<SolutionProductDto> ProductsList = new List<SolutionProductDto>();
    public int solutionLayoutTypeCode { get; set; }

    // The light-mode and render-package methods work as RoomDto's do, on the whole design.
    public RennderPackagegSettingDto GetRennderPackagegSettingDto(RenderLightPackage package)
    {

        foreach (var dto in RennderPackagegSettingList)
        {
            if (dto.PackageType == package)
            {

                return dto;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the outside-light value whose ID equals this room's HDRID. curDto must not be null.
    /// </summary>
    public OutSideValues GetOutSideValues(RennderPackagegSettingDto curDto)
    {
        foreach (var dto in curDto.outSideValues)
        {
            if (dto.ID == this.HDRID)
            {

                return dto;
            }
        }
        return null;
    }









    /// <summary>
    /// Saves the current sun and lights as a new preset at the head of the list and selects it. At
    /// 10 presets it only shows a toast.
    /// </summary>
    public void addCustomerLightMode(RenderLightPackage renderLightPackage, string name)
    {
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        if (this.homeModeCustomerLightModeList.Count >= 10)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                  MultilingualController.GetLocalizationStringByKey("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限"),
                  AlertUICommonType.Error
                  );
            return;
        }
        CustomerLightModeDto dto = new CustomerLightModeDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.addLightList = new List<LightDto>();
        dto.sunDto = new SunDto();
        dto.renderLightPackage = renderLightPackage;
        dto.name = name;
        // An Empty package keeps the fresh empty sun and light list, so the preset does not
        // capture the room's current lighting.
        if (renderLightPackage != RenderLightPackage.Empty)
        {
            if (this.sunDto != null)
            {
                dto.sunDto = this.sunDto.Clone();
            }
            if (this.addLightList != null && this.addLightList.Count > 0)
            {
                foreach (var item in this.addLightList)
                {
                    if (item != null)
                    {
                        // Lights are cloned so that later edits to the room do not change the
                        // saved preset.
                        LightDto lightDto = item.Clone();
                        dto.addLightList.Add(lightDto);
                    }
                }
            }
        }
        // Inserting at index 0 keeps the newest preset first, which deleteCustomerLightMode relies
        // on for its fallback.
        this.homeModeCustomerLightModeList.Insert(0, dto);
        this.curSelectCustomerLightModeGUID = dto.GUID;
    }

    /// <summary>
    /// Overwrites the sun, lights and name of the currently selected preset. Nothing happens when
    /// no preset matches curSelectCustomerLightModeGUID.
    /// </summary>
    public void updateCustomerLightMode(string name)
    {
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var dto in this.homeModeCustomerLightModeList)
        {
            if (dto != null && dto.GUID == this.curSelectCustomerLightModeGUID)
            {
                // Both values are reset before copying, so a room without a sun leaves the preset
                // with a blank SunDto rather than its old one.
                dto.addLightList = new List<LightDto>();
                dto.sunDto = new SunDto();
                dto.name = name;
                if (this.sunDto != null)
                {
                    dto.sunDto = this.sunDto.Clone();
                }
                if (this.addLightList != null && this.addLightList.Count > 0)
                {
                    foreach (var item in this.addLightList)
                    {
                        if (item != null)
                        {
                            LightDto lightDto = item.Clone();
                            dto.addLightList.Add(lightDto);
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Applies a preset to the room: it sets the global light package and replaces the room's sun
    /// and lights with clones. An unknown GUID leaves everything unchanged.
    /// </summary>
    public void loadCustomerLightMode(string guid)
    {
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var dto in this.homeModeCustomerLightModeList)
        {
            if (dto != null && dto.GUID == guid)
            {

                CHouse3D.cHouse3D.curSelectRenderLightPackage = dto.renderLightPackage;
                // The room's lights are replaced rather than merged, so any lights missing from
                // the preset are dropped.
                this.addLightList = new List<LightDto>();
                this.sunDto = new SunDto();
                this.curSelectCustomerLightModeGUID = dto.GUID;
                if (dto.sunDto != null)
                {
                    this.sunDto = dto.sunDto.Clone();
                }
                if (dto.addLightList != null && dto.addLightList.Count > 0)
                {
                    foreach (var item in dto.addLightList)
                    {
                        if (item != null)
                        {
                            LightDto lightDto = item.Clone();
                            this.addLightList.Add(lightDto);
                        }
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Duplicates a preset under the same 10-entry cap. The copy's name gets a localized suffix,
    /// and new GUIDs are given to its sun and lights so they do not collide with the source.
    /// </summary>
    public void copyCustomerLightMode(string guid, bool selected)
    {
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        if (this.homeModeCustomerLightModeList.Count >= 10)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                  MultilingualController.GetLocalizationStringByKey("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限"),
                  AlertUICommonType.Error
                  );
            return;
        }
        CustomerLightModeDto dto = new CustomerLightModeDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.addLightList = new List<LightDto>();
        dto.sunDto = new SunDto();
        dto.name = "";
        // When the GUID is not found, an unnamed Empty preset is still inserted.
        dto.renderLightPackage = RenderLightPackage.Empty;
        foreach (var item in this.homeModeCustomerLightModeList)
        {
            if (item != null)
            {
                if (item.GUID == guid)
                {
                    dto.name = item.name + " " + MultilingualController.GetLocalizationStringByKey("副本");
                    dto.renderLightPackage = item.renderLightPackage;
                    if (item.sunDto != null)
                    {
                        dto.sunDto = item.sunDto.Clone();
                        dto.sunDto.GUID = Guid.NewGuid().ToString();
                    }
                    if (item.addLightList != null && item.addLightList.Count > 0)
                    {
                        foreach (var item2 in item.addLightList)
                        {
                            if (item2 != null)
                            {
                                LightDto lightDto = item2.Clone();
                                lightDto.GUID = Guid.NewGuid().ToString();
                                dto.addLightList.Add(lightDto);
                            }
                        }
                    }
                    dto.rennderPackagegSettingDto = new RennderPackagegSettingDto();
                    // The source preset's rennderPackagegSettingDto must be non-null here, or this
                    // throws.
                    dto.rennderPackagegSettingDto.PackageType = item.rennderPackagegSettingDto.PackageType;
                    dto.rennderPackagegSettingDto.ExposedValue = item.rennderPackagegSettingDto.ExposedValue;
                    dto.rennderPackagegSettingDto.LightsValue = item.rennderPackagegSettingDto.LightsValue;
                    // Outside values are copied one by one so that the copy does not share
                    // OutSideValues objects with the source.
                    foreach (OutSideValues outSideValues in item.rennderPackagegSettingDto.outSideValues)
                    {
                        OutSideValues outs = new OutSideValues();
                        outs.ID = outSideValues.ID;
                        outs.OutSideValue = outSideValues.OutSideValue;
                        dto.rennderPackagegSettingDto.outSideValues.Add(outs);
                    }

                    break;
                }
            }
        }
        this.homeModeCustomerLightModeList.Insert(0, dto);
        if (selected)
        {
            this.curSelectCustomerLightModeGUID = dto.GUID;
        }
        // Only non-Windows, non-WebGL builds push the changed preset list back to the native side.
        if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    /// <summary>
    /// Deletes a preset. If it was the selected one, the first remaining preset is loaded in its
    /// place.
    /// </summary>
    public void deleteCustomerLightMode(string guid)
    {
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        bool isDeleteDelected = false;
        foreach (var dto in this.homeModeCustomerLightModeList)
        {
            if (dto != null && dto.GUID == guid)
            {
                // Whether the deleted preset was selected must be checked before removal, because
                // the list is searched again afterwards.
                if (dto.GUID == this.curSelectCustomerLightModeGUID)
                {
                    isDeleteDelected = true;
                }
                this.homeModeCustomerLightModeList.Remove(dto);
                break;
            }
        }
        // When the last preset is deleted, curSelectCustomerLightModeGUID keeps pointing at the
        // removed GUID.
        if (isDeleteDelected && this.homeModeCustomerLightModeList.Count > 0)
        {
            this.loadCustomerLightMode(this.homeModeCustomerLightModeList[0].GUID);
        }
        if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    /// <summary>
    /// Returns the preset with the given GUID, or null. A null list is replaced with an empty one
    /// as a side effect.
    /// </summary>
    public CustomerLightModeDto GetCustomerLightMode(string guid)
    {
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var dto in this.homeModeCustomerLightModeList)
        {
            if (dto != null && dto.GUID == guid)
            {
                return dto;
            }
        }
        return null;
    }
    /// <summary>
    /// A new, empty design with the given id and GUID: no points, walls, rooms or products yet,
    /// not deleted, scale 1.
    /// </summary>
    public static HouseLayoutSolutionDto createHouseLayoutSolution(int id, string guid)
    {
        HouseLayoutSolutionDto dto = new HouseLayoutSolutionDto();
        dto.id = id;
        dto.gUID = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid;
        dto.Scale = 1;
        dto.sunDto = new SunDto();
        dto.houseSolutionArea = new HouseSolutionArea();
        dto.houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();
        return dto;
    }

    /// <summary>The live points of the design by GUID.</summary>
    public Dictionary<string, RoomPointDto> getPointDic()
    {
        Dictionary<string, RoomPointDto> dic = new Dictionary<string, RoomPointDto>();
        if (PointList != null)
        {
            foreach (RoomPointDto p in PointList)
            {
                if (p != null && p.DeleteStatus != (int)DeleteStatus_Enum.Deleted && p.gUID != null)
                {
                    dic[p.gUID] = p;
                }
            }
        }
        return dic;
    }

    /// <summary>The live walls of the design by GUID.</summary>
    public Dictionary<string, RoomWallDto> getWallDic()
    {
        Dictionary<string, RoomWallDto> dic = new Dictionary<string, RoomWallDto>();
        if (WallList != null)
        {
            foreach (RoomWallDto w in WallList)
            {
                if (w != null && w.DeleteStatus != (int)DeleteStatus_Enum.Deleted && w.gUID != null)
                {
                    dic[w.gUID] = w;
                }
            }
        }
        return dic;
    }

}
