/*
 * Serializable root of a cloud render request for one room. It carries the room's points, walls,
 * products, lights and custom images, ceiling and floor textures, BoDaXian regions, DingXian and
 * TiJiaoXian trims, sun, camera and output settings, with the other CloudRender DTOs nested
 * inside. holeRelationRoom holds further CloudRenderResult objects, so the data forms a tree.
 * Every list field starts empty on construction, and object-typed properties such as Sun and
 * cameraAngle start null until they are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CloudRenderResult
{
    public List<CloudRenderBoDaXianDto> BoDaXians = new List<CloudRenderBoDaXianDto>();
    /// <summary>The render camera (SetCloudRenderResultCameraData): as the video frames carry it.</summary>
    public CloudRenderPointDto cameraCoordinate { get; set; }
    /// <summary>
    /// The angle is held in a CloudRenderPointDto, so its X and Z are doubles and its Y is a float.
    /// </summary>
    public CloudRenderPointDto cameraAngle { get; set; }
    public float CameraFieldOfView { get; set; }
    public float CameraClippingPlanes { get; set; }
    public int CeilingCustomizedImageDisplayType { get; set; }
    public long CeilingTextureCustomizedImageID { get; set; }
    public int CeilingTextureHeight { get; set; }
    public long CeilingTextureID { get; set; }
    public double CeilingTextureWidth { get; set; }
    public float CenterX { get; set; }
    public float CenterY { get; set; }
    public List<CloudRenderCustomImageDto> CustomizedImages = new List<CloudRenderCustomImageDto>();
    public List<CloudRenderLightDto> CustomizedLights = new List<CloudRenderLightDto>();
    /// <summary>
    /// The single DingXian and TiJiaoXian fields at this level have the same shape as
    /// CloudRenderTiJiaoXianAndDingXianDto, which the two lists further down hold once per entry.
    /// </summary>
    public float DingXianHeight { get; set; }
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();
    public long DingXianTextureID { get; set; }
    /// <summary>
    /// Output image options stored as ints; this type does not define their coding.
    /// </summary>
    public int ExportImageResolutionID { get; set; }
    public int ExportImageType { get; set; }
    public double ExposureControlValue { get; set; }
    public int FloorCustomImageDisplayType { get; set; }
    public float FloorHeight { get; set; }
    public float FloorLength { get; set; }
    public long FloorTextureCustomizedImageID { get; set; }
    public int FloorTextureHeight { get; set; }
    public long FloorTextureID { get; set; }
    /// <summary>
    /// Stored as an int rather than a bool.
    /// </summary>
    public int FloorTextureIsStretch { get; set; }
    public double FloorTextureRotate { get; set; }
    public int FloorTextureWidth { get; set; }
    public double FloorTextureXOffset { get; set; }
    public double FloorTextureYOffset { get; set; }
    public string GUID { get; set; }
    public int ID { get; set; }
    public float LightBrightnessValue { get; set; }
    public string LoadingImagePath { get; set; }
    public double NoiseLimit { get; set; }
    public List<CloudRenderPointDto> Points = new List<CloudRenderPointDto>();
    public List<CloudRenderProductDto> Products = new List<CloudRenderProductDto>();
    public float Radius { get; set; }
    public string RoomGUID { get; set; }
    public float RoomHeight { get; set; }
    public string SendMessage { get; set; }
    public CloudRenderSunDto Sun { get; set; }
    public float TiJiaoXianHeight { get; set; }
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();
    public long TiJiaoXianTextureID { get; set; }
    public double VrayCameraExposureValue { get; set; }
    public List<CloudRenderWallDto> Walls = new List<CloudRenderWallDto>();
    public bool allMatAddOverl { get; set; }
    public float gamma { get; set; }
    /// <summary>
    /// Nests whole CloudRenderResult objects, so code that walks this data recurses one level per
    /// nested result.
    /// </summary>
    public List<CloudRenderResult> holeRelationRoom = new List<CloudRenderResult>();
    public int isHomeMode { get; set; }
    public bool openCameraCorrection { get; set; }
    public bool openExposureControl { get; set; }
    public bool openGamma { get; set; }
    public MyDeviceType osType { get; set; }
    /// <summary>
    /// Output size in pixels, pixelWidth by pixelHeight.
    /// </summary>
    public int pixelHeight { get; set; }
    public int pixelWidth { get; set; }
    public string rpsFileName { get; set; }
    public int selectLightPackage { get; set; }
    /// <summary>
    /// Typed as object, so any value fits and a serializer writes whatever runtime shape it holds.
    /// </summary>
    public object texturechangecolors { get; set; }
    public List<CloudRenderTiJiaoXianAndDingXianDto> tiJiaoXianAndDingXianList = new List<CloudRenderTiJiaoXianAndDingXianDto>();
    /// <summary>
    /// One entry per video frame, each with the same four camera fields as the top-level camera.
    /// </summary>
    public List<CloudRenderVideoFramesDto> videoFramesList = new List<CloudRenderVideoFramesDto>();
    public bool wallCeilFloorUseWhiteOverl { get; set; }
    /// <summary>
    /// Same element type as tiJiaoXianAndDingXianList, but kept as a separate list.
    /// </summary>
    public List<CloudRenderTiJiaoXianAndDingXianDto> zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();
}
