/*
 * Holds one room's saved data: geometry references, textures, lighting, render cameras, custom
 * lighting presets and video paths. getRoomPointV2s turns the room's point GUIDs into plan
 * coordinates. It reads from a caller-supplied dictionary when given one and falls back to
 * ShareMethods otherwise. The camera methods snapshot the live 3D camera into cameraList or
 * panoCameraList, capped and checked for near-duplicates, and look up or remove entries by GUID.
 * The preset methods copy clones of sunDto and addLightList into and out of customerLightModeList
 * entries. curSelectCustomerLightModeGUID tracks which preset is active between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomDto
{
    public string id { get; set; }
    public string gUID { get; set; }

    public string name { get; set; }
    public string romeTypeCode { get; set; }
    public int RoomHeight { get; set; }
    public string roomSize { get; set; }

    public string ceilingTextureID { get; set; }
    public string ceilingTextureDownloadURL { get; set; }
    public string ceilingTextureColor { get; set; }

    public string floorTextureID { get; set; }
    public string floorTextureDownloadURL { get; set; }
    public string floorTextureColor { get; set; }

    /// <summary>
    /// Created non-null at construction so Clone can call CeilingTex.Clone without a null check.
    /// </summary>
    public MyTextureDto CeilingTex = new MyTextureDto();
    public MyTextureDto FloorTex = new MyTextureDto();

    public double floorMaterialArea { get; set; }
    public double ceilingMaterialArea { get; set; }

    /// <summary>
    /// Ordered point GUIDs for the room outline. getRoomPointV2s resolves them in this order.
    /// </summary>
    public List<string> PointGUIDList = new List<string>();
    public List<string> WallGUIDList = new List<string>();
    public string floorCategoryID { get; set; }
    public List<string> RoomProductDtoGUIDList = new List<string>();
    public List<BoDaXianDto> BoDaXianList = new List<BoDaXianDto>();
    public List<CeilingPartitionDto> CeilingPartitionList = new List<CeilingPartitionDto>();

    public int roomStyleID { get; set; }
    public double amount { get; set; }
    public int DeleteStatus { get; set; }

    public int tiJiaoXianHeight { get; set; }
    public int dingXianheight { get; set; }

    public List<LightDto> addLightList = new List<LightDto>();
    public List<GroupDto> Groups = new List<GroupDto>();
    public bool isOpenedSetLight { get; set; }
    /// <summary>
    /// Starts at 1 unless a caller or deserializer sets another value.
    /// </summary>
    public double ExposureControlValue = 1;
    public SunDto sunDto { get; set; }
    /// <summary>
    /// GetOutSideValues matches this ID against OutSideValues.ID entries.
    /// </summary>
    public int HDRID { get; set; }
    public bool isHDR { get; set; }
    public double HDRBrightness { get; set; }
    public string RoomGroupProductJson { get; set; }

    /// <summary>
    /// Normal and panorama viewpoints are kept apart, and each list is capped separately by
    /// addRenderCameraDto.
    /// </summary>
    public List<RenderCameraDto> cameraList = new List<RenderCameraDto>();
    public List<RenderCameraDto> panoCameraList = new List<RenderCameraDto>();
    public List<CustomerLightModeDto> customerLightModeList = new List<CustomerLightModeDto>();

    public List<VideoModelDto> videoModelList = new List<VideoModelDto>();

    public List<RennderPackagegSettingDto> RennderPackagegSettingList = new List<RennderPackagegSettingDto>();

    public string AIRoomID { get; set; }

    /// <summary>
    /// Set by addCustomerLightMode, loadCustomerLightMode and copyCustomerLightMode (when selected
    /// is true). Read by updateCustomerLightMode and deleteCustomerLightMode to find the active
    /// preset.
    /// </summary>
    public string curSelectCustomerLightModeGUID { get; set; }

    public string Products { get; set; }

    public RoomDto Clone()
    {
        // The nested objects are replaced on this instance first, so after MemberwiseClone the
        // original and the returned copy both point at the same cloned textures, list items and
        // List instances. Only the list elements are swapped, not the lists themselves.
        this.CeilingTex = this.CeilingTex.Clone();
        this.FloorTex = this.FloorTex.Clone();
        for (int i = 0; i < this.BoDaXianList.Count; i++)
        {
            this.BoDaXianList[i] = this.BoDaXianList[i].Clone();
        }
        for (int i = 0; i < this.addLightList.Count; i++)
        {
            this.addLightList[i] = this.addLightList[i].Clone();
        }
        // MemberwiseClone is shallow: every other list and reference field is shared between this
        // object and the copy.
        return (RoomDto)this.MemberwiseClone();
    }

    /// <summary>
    /// The result can be shorter than PointGUIDList, because unresolved or deleted points are
    /// skipped while the order of the rest is kept. Example: three GUIDs with the second marked
    /// Deleted give two vectors, for the first and third points.
    /// </summary>
    public List<UnityEngine.Vector2> getRoomPointV2s(Dictionary<string, RoomPointDto> pDic = null)
    {
        List<Vector2> list = new List<Vector2>();
        foreach (var item in PointGUIDList)
        {
            RoomPointDto pointDto = null;
            // Entries in pDic win over the global lookup, which lets callers pass points that
            // differ from the stored ones.
            if (pDic != null && pDic.ContainsKey(item))
            {
                pointDto = pDic[item];
            }
            else
            {
                pointDto = ShareMethods.GetPointDataByGUID(item);
            }
            if (pointDto != null && pointDto.DeleteStatus != (int)DeleteStatus_Enum.Deleted)
            {
                // Plan x and y become the Vector2 x and y, narrowed from double to float.
                UnityEngine.Vector2 v2 = new UnityEngine.Vector2((float)pointDto.x, (float)pointDto.y);
                list.Add(v2);
            }
        }
        return list;
    }

    public RenderCameraDto addRenderCameraDto(bool isPano, bool isOpenCorrection)
    {
        if (this.cameraList == null)
        {
            this.cameraList = new List<RenderCameraDto>();
        }
        if (this.panoCameraList == null)
        {
            this.panoCameraList = new List<RenderCameraDto>();
        }
        // Null entries are pruned first, so Count below reflects only real cameras. Iterating
        // backwards keeps indices valid while removing.
        for (int i = this.cameraList.Count - 1; i >= 0; i--)
        {
            if (this.cameraList[i] == null)
            {
                this.cameraList.RemoveAt(i);
            }
        }
        for (int i = this.panoCameraList.Count - 1; i >= 0; i--)
        {
            if (this.panoCameraList[i] == null)
            {
                this.panoCameraList.RemoveAt(i);
            }
        }
        // The cap is 10 per list, lowered to 4 when the company check on ShareMethods returns
        // true.
        int limitCount = 10;
        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            limitCount = 4;
        }
        // The cap is checked only against the list the new camera would join. Example: 10 normal
        // cameras with isPano false returns null after the toast, while a panorama can still be
        // added.
        if (this.cameraList.Count >= limitCount && isPano == false)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                  MultilingualController.GetLocalizationStringByKey("已经超过保存的视角限制了，请删除一些多余的视角"),
                  AlertUICommonType.Error
                  );
            return null;
        }
        if (this.panoCameraList.Count >= limitCount && isPano == true)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                  MultilingualController.GetLocalizationStringByKey("已经超过保存的视角限制了，请删除一些多余的视角"),
                  AlertUICommonType.Error
                  );
            return null;
        }
        bool isCanAddCamera = true;
        // Captures the current orbit target, camera transform, lens and orbit settings, so loading
        // this dto later can restore the same view.
        RenderCameraDto dto = new RenderCameraDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.targetLocalPositionX = GlobalObject.camera3DTarget.transform.localPosition.x;
        dto.targetLocalPositionY = GlobalObject.camera3DTarget.transform.localPosition.y;
        dto.targetLocalPositionZ = GlobalObject.camera3DTarget.transform.localPosition.z;
        dto.localPositionX = CHouse3D.cHouse3D._3DCamera.transform.localPosition.x;
        dto.localPositionY = CHouse3D.cHouse3D._3DCamera.transform.localPosition.y;
        dto.localPositionZ = CHouse3D.cHouse3D._3DCamera.transform.localPosition.z;
        dto.rotateX = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.x;
        dto.rotateY = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.y;
        dto.rotateZ = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.z;
        dto.fieldOfView = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView;
        dto.clippingPlanes = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().nearClipPlane;
        dto.IsOpenCorrection = isOpenCorrection;

        dto.idealDistance = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance;
        dto.idealYaw = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw;
        dto.idealPitch = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch;

        dto.imageResolutionID = RenderImageAndVideoController.renderImageAndVideoController.imageResolutionID;
        // On iPad the resolution ID chosen in RenderImageAndVideoController is overridden with the
        // fixed value 10.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            dto.imageResolutionID = 10;
        }
        // A new camera counts as a duplicate when field of view is within 0.01 and every position
        // and rotation component is within 0.001 of an existing entry. The target position is not
        // compared, so two views differing only in target count as the same.
        if (isPano)
        {
            foreach (var item in this.panoCameraList)
            {
                if (Mathf.Abs((float)dto.fieldOfView - (float)item.fieldOfView) < 0.01f &&
                    Mathf.Abs((float)dto.fieldOfView - (float)item.fieldOfView) < 0.01f &&
                    Mathf.Abs((float)dto.localPositionX - (float)item.localPositionX) < 0.001f &&
                    Mathf.Abs((float)dto.localPositionY - (float)item.localPositionY) < 0.001f &&
                    Mathf.Abs((float)dto.localPositionZ - (float)item.localPositionZ) < 0.001f &&
                    Mathf.Abs((float)dto.rotateX - (float)item.rotateX) < 0.001f &&
                    Mathf.Abs((float)dto.rotateY - (float)item.rotateY) < 0.001f &&
                    Mathf.Abs((float)dto.rotateZ - (float)item.rotateZ) < 0.001f)
                {
                    isCanAddCamera = false;
                    break;
                }
            }
        }
        else
        {
            foreach (var item in this.cameraList)
            {
                if (Mathf.Abs((float)dto.fieldOfView - (float)item.fieldOfView) < 0.01f &&
                    Mathf.Abs((float)dto.fieldOfView - (float)item.fieldOfView) < 0.01f &&
                    Mathf.Abs((float)dto.localPositionX - (float)item.localPositionX) < 0.001f &&
                    Mathf.Abs((float)dto.localPositionY - (float)item.localPositionY) < 0.001f &&
                    Mathf.Abs((float)dto.localPositionZ - (float)item.localPositionZ) < 0.001f &&
                    Mathf.Abs((float)dto.rotateX - (float)item.rotateX) < 0.001f &&
                    Mathf.Abs((float)dto.rotateY - (float)item.rotateY) < 0.001f &&
                    Mathf.Abs((float)dto.rotateZ - (float)item.rotateZ) < 0.001f)
                {
                    isCanAddCamera = false;
                    break;
                }
            }
        }
        // A duplicate adds nothing, shows a toast and returns null, just like hitting the cap, so
        // callers cannot tell the two cases apart from the return value.
        if (isCanAddCamera)
        {
            if (isPano == false)
            {
                this.cameraList.Add(dto);
            }
            else
            {
                this.panoCameraList.Add(dto);
            }
            return dto;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                MultilingualController.GetLocalizationStringByKey("视角已经存在,请勿重复添加"),
                AlertUICommonType.Error
                );
            return null;
        }
    }

    /// <summary>
    /// Read-only apart from creating missing lists. Returns the first non-null entry with a
    /// matching GUID in the chosen list, or null.
    /// </summary>
    public RenderCameraDto loadRenderCamera(string guid, bool isPano)
    {
        if (this.cameraList == null)
        {
            this.cameraList = new List<RenderCameraDto>();
        }
        if (this.panoCameraList == null)
        {
            this.panoCameraList = new List<RenderCameraDto>();
        }
        RenderCameraDto renderCameraDto = null;
        if (isPano == false)
        {
            foreach (var dto in this.cameraList)
            {
                if (dto != null && dto.GUID == guid)
                {
                    renderCameraDto = dto;
                    break;
                }
            }
        }
        else
        {
            foreach (var dto in this.panoCameraList)
            {
                if (dto != null && dto.GUID == guid)
                {
                    renderCameraDto = dto;
                    break;
                }
            }
        }
        return renderCameraDto;
    }

    public void deleteRenderCamera(string guid, bool isPano)
    {
        if (this.cameraList == null)
        {
            this.cameraList = new List<RenderCameraDto>();
        }
        if (this.panoCameraList == null)
        {
            this.panoCameraList = new List<RenderCameraDto>();
        }
        // The loop breaks right after Remove, because continuing to enumerate a List after
        // modifying it would throw.
        if (isPano == false)
        {
            foreach (var dto in this.cameraList)
            {
                if (dto != null && dto.GUID == guid)
                {
                    this.cameraList.Remove(dto);
                    break;
                }
            }
            // The iPad refresh runs even when no camera matched the GUID. "0" is sent for the
            // normal list and "1" for the panorama list.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                CSencesController.Instance.fnGetRenderCameraListToU3D("0");
            }
        }
        else
        {
            foreach (var dto in this.panoCameraList)
            {
                if (dto != null && dto.GUID == guid)
                {
                    this.panoCameraList.Remove(dto);
                    break;
                }
            }
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                CSencesController.Instance.fnGetRenderCameraListToU3D("1");
            }
        }
    }




    /// <summary>
    /// Returns the first setting whose PackageType equals package, or null. A null
    /// RennderPackagegSettingList throws here, because nothing recreates it.
    /// </summary>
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
    /// curDto must be non-null. The entry is chosen by this room's HDRID, and null comes back when
    /// no ID matches.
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
    /// The new preset goes to the front of the list and becomes the selected one. With
    /// RenderLightPackage.Empty it keeps a default SunDto and no lights. Otherwise it stores clones
    /// of the room's current sun and lights, so later edits to the room do not change the preset.
    /// </summary>
    public void addCustomerLightMode(RenderLightPackage renderLightPackage, string name)
    {
        if (this.customerLightModeList == null)
        {
            this.customerLightModeList = new List<CustomerLightModeDto>();
        }
        // Presets are capped at 10. At the cap nothing is added and the selection is unchanged.
        if (this.customerLightModeList.Count >= 10)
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
                        LightDto lightDto = item.Clone();
                        dto.addLightList.Add(lightDto);
                    }
                }
            }
        }
        this.customerLightModeList.Insert(0, dto);
        this.curSelectCustomerLightModeGUID = dto.GUID;
    }

    /// <summary>
    /// Overwrites the name, sun and lights of the selected preset with clones of the room's current
    /// ones, and leaves its renderLightPackage unchanged. Nothing happens when no preset carries
    /// the selected GUID.
    /// </summary>
    public void updateCustomerLightMode(string name)
    {
        if (this.customerLightModeList == null)
        {
            this.customerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var dto in this.customerLightModeList)
        {
            if (dto != null && dto.GUID == this.curSelectCustomerLightModeGUID)
            {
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
    /// The reverse of updateCustomerLightMode: the room's sunDto and addLightList are replaced with
    /// clones from the preset. This keeps the preset unchanged when the room's lights are edited
    /// afterwards. The preset's package is also pushed to CHouse3D.
    /// </summary>
    public void loadCustomerLightMode(string guid)
    {
        if (this.customerLightModeList == null)
        {
            this.customerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var dto in this.customerLightModeList)
        {
            if (dto != null && dto.GUID == guid)
            {

                // When the preset's sunDto is null, the room is left with a fresh default SunDto
                // instead of keeping its old sun.
                CHouse3D.cHouse3D.curSelectRenderLightPackage = dto.renderLightPackage;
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
    /// When no preset matches guid, a blank preset with an empty name and the Empty package is
    /// still inserted. The source's sun and lights get new GUIDs so the copy never shares
    /// identifiers with the original.
    /// </summary>
    public void copyCustomerLightMode(string guid, bool selected)
    {
        if (this.customerLightModeList == null)
        {
            this.customerLightModeList = new List<CustomerLightModeDto>();
        }
        if (this.customerLightModeList.Count >= 10)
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
        dto.renderLightPackage = RenderLightPackage.Empty;
        foreach (var item in this.customerLightModeList)
        {
            if (item != null)
            {
                if (item.GUID == guid)
                {
                    // Example: a source named "Evening" gets the name "Evening" followed by a
                    // space and the localized suffix.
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
                    // When the source preset has no rennderPackagegSettingDto, the copy has none
                    // either.
                    if (item.rennderPackagegSettingDto != null)
                    {
                        // Copied field by field into new objects so the copy's setting and
                        // OutSideValues entries are separate from the source's.
                        dto.rennderPackagegSettingDto = new RennderPackagegSettingDto();
                        dto.rennderPackagegSettingDto.PackageType = item.rennderPackagegSettingDto.PackageType;
                        dto.rennderPackagegSettingDto.ExposedValue = item.rennderPackagegSettingDto.ExposedValue;
                        dto.rennderPackagegSettingDto.LightsValue = item.rennderPackagegSettingDto.LightsValue;
                        foreach (OutSideValues outSideValues in item.rennderPackagegSettingDto.outSideValues)
                        {
                            OutSideValues outs = new OutSideValues();
                            outs.ID = outSideValues.ID;
                            outs.OutSideValue = outSideValues.OutSideValue;
                            dto.rennderPackagegSettingDto.outSideValues.Add(outs);
                        }
                    }

                    break;
                }
            }
        }
        // Front insertion keeps the newest preset at index 0, which deleteCustomerLightMode relies
        // on when choosing a replacement.
        this.customerLightModeList.Insert(0, dto);
        if (selected)
        {
            this.curSelectCustomerLightModeGUID = dto.GUID;
        }
        // Platforms other than Windows and WebGL are told that the preset list changed.
        if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    public void deleteCustomerLightMode(string guid)
    {
        if (this.customerLightModeList == null)
        {
            this.customerLightModeList = new List<CustomerLightModeDto>();
        }
        // Recorded before removal, because the selected preset must be replaced only when it is
        // the one being deleted.
        bool isDeleteDelected = false;
        foreach (var dto in this.customerLightModeList)
        {
            if (dto != null && dto.GUID == guid)
            {
                if (dto.GUID == this.curSelectCustomerLightModeGUID)
                {
                    isDeleteDelected = true;
                }
                this.customerLightModeList.Remove(dto);
                break;
            }
        }
        // Falls back to index 0, the most recently added or copied preset, and loads it into the
        // room. When the list becomes empty, curSelectCustomerLightModeGUID keeps the deleted
        // GUID.
        if (isDeleteDelected && this.customerLightModeList.Count > 0)
        {
            this.loadCustomerLightMode(this.customerLightModeList[0].GUID);
        }
        if (ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    /// <summary>
    /// Returns the first non-null preset with a matching GUID, or null. A null list is replaced by
    /// an empty one as a side effect.
    /// </summary>
    public CustomerLightModeDto GetCustomerLightMode(string guid)
    {
        if (this.customerLightModeList == null)
        {
            this.customerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var dto in this.customerLightModeList)
        {
            if (dto != null && dto.GUID == guid)
            {
                return dto;
            }
        }
        return null;
    }
}

/// <summary>
/// Snapshot of a lighting setup as stored by the preset methods of RoomDto: package, sun, lights
/// and an optional render setting.
/// </summary>
public class CustomerLightModeDto
{
    public RenderLightPackage renderLightPackage;
    public string GUID { get; set; }
    public SunDto sunDto { get; set; }
    public List<LightDto> addLightList = new List<LightDto>();
    public string name { get; set; }
    public RennderPackagegSettingDto rennderPackagegSettingDto { get; set; }
}
public class VideoModelDto
{
    public string Name { get; set; }
    public string GUID { get; set; }
    public string ImgUrl { get; set; }
    public List<VideoLocusDto> VideoLocusList = new List<VideoLocusDto>();
}
/// <summary>
/// One segment of a video path, with its own sort number, focus settings and camera nodes.
/// </summary>
public class VideoLocusDto
{
    public int sortNum { get; set; }
    public bool focusMode { get; set; }
    public int focusHeight { get; set; }
    public double focusVecX { get; set; }
    public double focusVecY { get; set; }

    public List<VideoPathCameraNodeDto> cameraNodeList = new List<VideoPathCameraNodeDto>();
}
public class VideoPathCameraNodeDto
{
    public int Type { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    public int marginFloor { get; set; }
    public int Angle { get; set; }
    public int VerticleAngle { get; set; }
    public double CameraClippingPlanes { get; set; }
    public int CameraFieldOfView { get; set; }
    public int seconds { get; set; }
}
