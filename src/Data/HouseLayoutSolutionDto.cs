/*
 * Serializable model of a whole house design: plan points and walls, rooms, products and groups,
 * lights and lighting presets, render settings, saved images, identifiers and status codes. List
 * and dictionary fields start empty, while sunDto, houseSolutionArea and houseAIRoomData start
 * null until createHouseLayoutSolution or a caller fills them. getPointDic and getWallDic turn the
 * raw point and wall lists, which may hold entries marked deleted, into GUID-keyed lookups of live
 * items. Each light-mode wrapper builds a fresh RoomDto from this design's state, calls the
 * RoomDto method of the same name, and copies the sun, lights and selection back before returning.
 */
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
    /// <summary>
    /// The ID that GetOutSideValues looks for among a render package's outside values; if no entry
    /// has this ID, that lookup returns null.
    /// </summary>
    public int HDRID { get; set; }
    public string HouseOwnerRequestID { get; set; }
    public List<HouseUsedCustomImage> HouseUsedCustomImage = new List<HouseUsedCustomImage>();
    public int IsShowSaveSucMsg { get; set; }
    public int IsYeZhuGuide { get; set; }
    public string MainImageFullName { get; set; }
    public string MainSmallImageFullName { get; set; }
    /// <summary>
    /// May hold points marked deleted; read it through getPointDic when only live points are
    /// wanted.
    /// </summary>
    public List<RoomPointDto> PointList = new List<RoomPointDto>();
    public int ProviderType { get; set; }
    public int ProviderVersion { get; set; }
    /// <summary>
    /// Searched by GetRennderPackagegSettingDto on PackageType; when two entries share a type, only
    /// the first one is ever found.
    /// </summary>
    public List<RennderPackagegSettingDto> RennderPackagegSettingList = new List<RennderPackagegSettingDto>();
    public List<RoomDto> RoomList = new List<RoomDto>();
    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();
    public int SaveStatus { get; set; }
    public double Scale { get; set; }
    public string ScanningID { get; set; }
    public string ScanningJsonUrl { get; set; }
    /// <summary>
    /// May hold walls marked deleted; read it through getWallDic when only live walls are wanted.
    /// </summary>
    public List<RoomWallDto> WallList = new List<RoomWallDto>();
    /// <summary>
    /// addLightList, sunDto and curSelectCustomerLightModeGUID are handed to RoomDto by the
    /// light-mode wrappers, and whatever RoomDto leaves in them replaces this design's values after
    /// each call.
    /// </summary>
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
    /// <summary>
    /// LightModeRoom creates this list empty when it is null, so any light-mode call leaves it
    /// non-null.
    /// </summary>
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

        // Linear search in list order that returns the first entry whose PackageType equals
        // package. It throws if RennderPackagegSettingList has been set to null.
        foreach (var dto in RennderPackagegSettingList)
        {
            if (dto.PackageType == package)
            {

                return dto;
            }
        }
        // Reached when the list is empty or no entry matches; callers get null, not a default
        // entry.
        return null;
    }

    /// <summary>
    /// Picks the outside-light value whose ID equals this room's HDRID. curDto must not be null.
    /// </summary>
    public OutSideValues GetOutSideValues(RennderPackagegSettingDto curDto)
    {
        // The same first-match search, over curDto.outSideValues and keyed by HDRID. For example,
        // with HDRID 3 and entries whose IDs are 1, 3 and 3, the first entry with ID 3 is
        // returned.
        foreach (var dto in curDto.outSideValues)
        {
            if (dto.ID == this.HDRID)
            {

                return dto;
            }
        }
        // No outside value carries this design's HDRID, or the list is empty.
        return null;
    }









    // The design's own lighting presets (home mode) follow the room's rules: RoomDto does the
    // work on a room that shares this design's preset list, sun, lights and selection.
    private RoomDto LightModeRoom()
    {
        // The list object itself is handed to the RoomDto, so creating and storing it here first
        // means in-place additions land in this design's own list, not in a throwaway one.
        if (this.homeModeCustomerLightModeList == null)
        {
            this.homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }
        // The preset list and the light list are passed by reference, not copied, so in-place
        // edits that RoomDto makes to them show in this design at once.
        return new RoomDto { customerLightModeList = this.homeModeCustomerLightModeList, sunDto = this.sunDto, addLightList = this.addLightList, curSelectCustomerLightModeGUID = this.curSelectCustomerLightModeGUID };
    }

    /// <summary>
    /// Only the sun, the light list and the selected preset GUID are copied back. The preset list
    /// itself is not reassigned, so only changes made to that shared list object reach this design.
    /// </summary>
    private void TakeLightMode(RoomDto room)
    {
        this.sunDto = room.sunDto;
        this.addLightList = room.addLightList;
        this.curSelectCustomerLightModeGUID = room.curSelectCustomerLightModeGUID;
    }

    /// <summary>
    /// Each wrapper has three steps: build a fresh RoomDto from this design, let it do the work,
    /// then copy its results back. Skipping TakeLightMode would lose any sun, light list or
    /// selection the RoomDto replaced.
    /// </summary>
    public void addCustomerLightMode(RenderLightPackage renderLightPackage, string name) { RoomDto r = LightModeRoom(); r.addCustomerLightMode(renderLightPackage, name); TakeLightMode(r); }
    public void updateCustomerLightMode(string name) { RoomDto r = LightModeRoom(); r.updateCustomerLightMode(name); TakeLightMode(r); }
    public void loadCustomerLightMode(string guid) { RoomDto r = LightModeRoom(); r.loadCustomerLightMode(guid); TakeLightMode(r); }
    public void copyCustomerLightMode(string guid, bool selected) { RoomDto r = LightModeRoom(); r.copyCustomerLightMode(guid, selected); TakeLightMode(r); }
    public void deleteCustomerLightMode(string guid) { RoomDto r = LightModeRoom(); r.deleteCustomerLightMode(guid); TakeLightMode(r); }
    /// <summary>
    /// This is only a lookup, so nothing is copied back.
    /// </summary>
    public CustomerLightModeDto GetCustomerLightMode(string guid) { return LightModeRoom().GetCustomerLightMode(guid); }
    /// <summary>
    /// A new, empty design with the given id and GUID: no points, walls, rooms or products yet,
    /// not deleted, scale 10 (its plan units, cm, to the mm it shows), 2.8 m high (the height new plans start with).
    /// </summary>
    public static HouseLayoutSolutionDto createHouseLayoutSolution(int id, string guid)
    {
        HouseLayoutSolutionDto dto = new HouseLayoutSolutionDto();
        dto.id = id;
        // A null or empty guid gets a newly generated GUID, so every new design has a usable key.
        // For example, createHouseLayoutSolution(5, "") returns id 5 with a fresh GUID.
        dto.gUID = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid;
        dto.Scale = 10;
        // 2.8f is a float literal widened to double, so the stored height is the float nearest to
        // 2.8 (about 2.7999999523), not exactly 2.8.
        dto.houseHeight = 2.8f;
        // sunDto and houseSolutionArea have no initialiser, so without these lines a new design
        // would carry null for both.
        dto.sunDto = new SunDto();
        dto.houseSolutionArea = new HouseSolutionArea();
        dto.houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();
        return dto;
    }

    /// <summary>The live points of the design by GUID.</summary>
    public Dictionary<string, RoomPointDto> getPointDic()
    {
        // A new dictionary is built on each call, so callers may change it without affecting
        // PointList; the point objects inside are still shared.
        Dictionary<string, RoomPointDto> dic = new Dictionary<string, RoomPointDto>();
        // A null PointList yields an empty dictionary instead of an exception.
        if (PointList != null)
        {
            foreach (RoomPointDto p in PointList)
            {
                // Skips null entries, points marked deleted and points without a GUID; a null key
                // would make the dictionary indexer throw.
                if (p != null && p.DeleteStatus != (int)DeleteStatus_Enum.Deleted && p.gUID != null)
                {
                    // Uses indexer assignment rather than Add, so with duplicate GUIDs the later
                    // live point wins instead of throwing.
                    dic[p.gUID] = p;
                }
            }
        }
        return dic;
    }

    /// <summary>The live walls of the design by GUID.</summary>
    public Dictionary<string, RoomWallDto> getWallDic()
    {
        // Follows the same rules as getPointDic: a fresh dictionary on each call, an empty one for
        // a null list, null, deleted and GUID-less walls skipped, and later duplicates winning.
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
