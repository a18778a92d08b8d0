/*
 * Builds the parts of a CloudRenderResult that describe one room's BoDaXian zones, floor and
 * ceiling texturing, and centered custom images. It combines the room's DTO data with live scene
 * objects found under GlobalObject.boDaXianParent or by name. Scene positions are converted from
 * Unity's y-up layout: scene x and z become the DTO's X and Y, and scene height becomes Z. Each
 * builder first sets texture IDs and tiling from stored product textures or defaults. It then
 * walks ShareMethods.currentProgramData.HouseUsedCustomImage, where a matching centered image is
 * appended through AddCustomImageToCloud and any other matching image overrides the texture fields
 * just set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine.Networking;
using DestMath;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 设置上传到云端渲染的结果 铂达线数据
    /// </summary>
    /// <param name="cloudRender">上传到云端渲染的结果</param>
    private void SetCloudRenderResultBoDaXianData(CloudRenderResult cloudRender, RoomDto _room)
    {
        // A null room returns before the list below is reset, leaving whatever BoDaXians the
        // result already held.
        if (_room == null) return;
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData start ");
        // The list is replaced rather than appended to, so zones written by an earlier call on the
        // same result are discarded.
        cloudRender.BoDaXians = new List<CloudRenderBoDaXianDto>();
        // Each zone that survives the filters and the checks further down becomes one
        // CloudRenderBoDaXianDto.
        foreach (BoDaXianDto temp in _room.BoDaXianList)
        {
            if (temp == null) continue;
            if (temp.DeleteStatus == 1)  continue;
            // A zone is skipped when it is deleted (DeleteStatus 1) or when its RoomGUID names
            // another room, even though it sits in this room's list.
            if (temp.RoomGUID != _room.gUID) continue;
            //判断铂达线是否可用
            bool _boDaXianPlisValid = true;

            //铂达线分区数据
            CloudRenderBoDaXianDto _dto = new CloudRenderBoDaXianDto();
            _dto.Lines = new List<CloudRenderBoDaXianLineDto>();

            #region 铂达线线段

            foreach (BoDaXianWallDto _wall in temp.BoDaXianWalls)
            {
                if (_wall == null) continue;
                if (_wall.DeleteStatus == 1) continue;
                CloudRenderBoDaXianLineDto _lineDto = new CloudRenderBoDaXianLineDto();
                _lineDto.Points = new List<CloudRenderPointDto>();

                // Each wall's scene object is a child of GlobalObject.boDaXianParent named by the
                // wall GUID; a wall with no such object or no MeshFilter adds no line at all.
                GameObject _lineObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _wall.GUID);
                if (_lineObject == null || _lineObject.GetComponent<MeshFilter>() == null) continue;
                // Vertices are in the line object's local space. Their x and z become X and Y,
                // while Z is the object's local height, so every point of one line shares the same
                // Z.
                foreach (Vector3 _obj in _lineObject.GetComponent<MeshFilter>().mesh.vertices)
                {
                    CloudRenderPointDto _pDto = new CloudRenderPointDto();
                    _pDto.X = _obj.x;
                    _pDto.Y = _obj.z;
                    _pDto.Z = _lineObject.transform.localPosition.y;
                    // A single NaN coordinate marks the whole zone invalid. Building carries on,
                    // but the check before the final Add keeps the zone out of the upload.
                    if (double.IsNaN(_pDto.X) || double.IsNaN(_pDto.Y) || double.IsNaN(_pDto.Z))
                    {
                        _boDaXianPlisValid = false;
                    }
                    _lineDto.Points.Add(_pDto);
                }

                // The line is kept only when both endpoint DTOs resolve within this zone; if
                // either is missing, the vertices gathered above are dropped with it.
                BoDaXianPointDto temp1 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(_wall.BeginPointGUID, temp);
                BoDaXianPointDto temp2 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(_wall.EndPointGUID, temp);
                if (temp1 != null && temp2 != null)
                {
                    // Length comes from the stored endpoints, not the mesh, after dividing by
                    // ShareMethods.exceptNum. For example, endpoints 300 apart in X and 400 in Y
                    // give a Length of 500 / exceptNum.
                    Vector2 p1 = new Vector2((float)temp1.X / ShareMethods.exceptNum, (float)temp1.Y / ShareMethods.exceptNum);
                    Vector2 p2 = new Vector2((float)temp2.X / ShareMethods.exceptNum, (float)temp2.Y / ShareMethods.exceptNum);
                    _lineDto.Length = Vector2.Distance(p1, p2);
                    // Width is the zone's stored width divided by both exceptNum and
                    // furnitureScale, so it is the same for every line of the zone.
                    _lineDto.Width = temp.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    _dto.Lines.Add(_lineDto);
                }

            }
            #endregion


            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData 2 ");
            // Without a line texture, TextureID keeps the DTO's default value.
            if (temp.BoDaXianTex != null)
            {
                _dto.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(temp.BoDaXianTex.ProductID);
            }

            #region 铂达线 转角线段
            //铂达线转角信息
            if (temp.BoDaXianPoints != null && temp.BoDaXianPoints.Count > 0)
            {
                // Corners, floor points, bounds and floor texturing are produced only when the
                // zone has points. A zone without points never reaches the Add at the end, so it
                // is left out of the result entirely.
                _dto.ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();

                ///地面
                _dto.FloorPoints = new List<CloudRenderPointDto>();
                // The bounds are seeded from the first point and kept in raw stored units, unlike
                // FloorPoints, which are divided by exceptNum. FloorLength and FloorWidth
                // therefore come out undivided.
                float minX = (float)temp.BoDaXianPoints[0].X;
                float minZ = (float)temp.BoDaXianPoints[0].Y;
                float maxX = (float)temp.BoDaXianPoints[0].X;
                float maxZ = (float)temp.BoDaXianPoints[0].Y;

                // This parent object's local y gives the height of every floor point. If it is not
                // found, the zone is skipped.
                GameObject _parentObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, temp.GUID);
                if (_parentObject == null) continue;

                foreach (BoDaXianPointDto _item in temp.BoDaXianPoints)
                {
                    if (_item == null) continue;
                    GameObject _pointObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _item.GUID);
                    // A corner entry needs the point's scene object, but the floor point below is
                    // added from stored data either way, so ZhuanJiaos can end up shorter than
                    // FloorPoints.
                    if (_pointObject != null)
                    {
                        CloudRenderBoDaXianZhuanJiaoDto _zhuanjiaoDto = new CloudRenderBoDaXianZhuanJiaoDto();
                        _zhuanjiaoDto.CenterPoint = new CloudRenderPointDto();
                        // The same axis mapping as the line vertices applies: local x and z give X
                        // and Y, and local y gives height. ScaleY takes the z scale, and Angle is
                        // the rotation about the vertical axis, in degrees.
                        _zhuanjiaoDto.CenterPoint.X = _pointObject.transform.localPosition.x;
                        _zhuanjiaoDto.CenterPoint.Y = _pointObject.transform.localPosition.z;
                        _zhuanjiaoDto.CenterPoint.Z = _pointObject.transform.localPosition.y;
                        _zhuanjiaoDto.ScaleX = _pointObject.transform.localScale.x;
                        _zhuanjiaoDto.ScaleY = _pointObject.transform.localScale.z;
                        _zhuanjiaoDto.Angle = _pointObject.transform.localEulerAngles.y;
                        _dto.ZhuanJiaos.Add(_zhuanjiaoDto);
                    }

                    ///地面x
                    CloudRenderPointDto dm = new CloudRenderPointDto();
                    dm.X = _item.X / ShareMethods.exceptNum;
                    dm.Y = _item.Y / ShareMethods.exceptNum;
                    // Every floor point takes its height from the zone's parent object rather than
                    // from the point's own object.
                    dm.Z = _parentObject.transform.localPosition.y;
                    _dto.FloorPoints.Add(dm);
                    if (minX > (float)_item.X)
                    {
                        minX = (float)_item.X;
                    }
                    if (minZ > (float)_item.Y)
                    {
                        minZ = (float)_item.Y;
                    }
                    if (maxX < (float)_item.X)
                    {
                        maxX = (float)_item.X;
                    }
                    if (maxZ < (float)_item.Y)
                    {
                        maxZ = (float)_item.Y;
                    }
                }
                
                ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData ");
                // Example: point X values 100, 500 and 300 give minX 100 and maxX 500, so
                // FloorLength is 400.
                _dto.FloorLength = maxX - minX;
                _dto.FloorWidth = maxZ - minZ;
                // A floor texture with a non-empty ProductID supplies its own texture ID;
                // otherwise the zone's default floor texture is used. Both branches then copy the
                // same tiling, rotation and offset values from GetTexDtoData.
                if (temp.FloorTex != null && temp.FloorTex.ProductID != null && temp.FloorTex.ProductID.Length > 0)
                {
                    _dto.InnerProductTextureID = CSencesController.Instance.fnGetTextureIDByProductID(temp.FloorTex.ProductID);
                    double _length = 0, _width = 0, _angle = 0, _x = 0, _y = 0;
                    GetTexDtoData(temp.FloorTex, out _length, out _width, out _angle, out _x, out _y);
                    _dto.FloorTextureLength = _length;
                    _dto.FloorTextureWidth = _width;
                    _dto.FloorUVRotate = _angle;
                    _dto.FloorUVX = _x;
                    _dto.FloorUVY = _y;
                }
                else
                {
                    _dto.InnerProductTextureID = ChangeFloorMaterial.getDefaultFloorTextureID(temp);
                    double _length = 0, _width = 0, _angle = 0, _x = 0, _y = 0;
                    GetTexDtoData(temp.FloorTex, out _length, out _width, out _angle, out _x, out _y);
                    _dto.FloorTextureLength = _length;
                    _dto.FloorTextureWidth = _width;
                    _dto.FloorUVRotate = _angle;
                    _dto.FloorUVX = _x;
                    _dto.FloorUVY = _y;
                }
                ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData ");

                // This pass must run after the texture setup above, because a matching
                // non-centered image clears InnerProductTextureID to 0 and overwrites
                // FloorTextureLength and FloorTextureWidth with the image's physical size. When
                // several images match, the last one wins.
                foreach (HouseUsedCustomImage _cusImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (_cusImg == null) continue;
                    if (_cusImg.State == 1) continue;
                    // Matching is case-insensitive and uses Contains, so the zone GUID only has to
                    // appear somewhere inside WallGUID; images with State 1 were already skipped.
                    if (_cusImg.BelongCategory.ToLower() == "bodaxianfenqu" && _cusImg.WallGUID.ToLower().Contains(temp.GUID.ToLower()))
                    {
                        // 局中选项保持原样
                        if (_cusImg.ShowType == CustomImageType.JuZhong)
                        {
                            // Centered images do not change the zone's fill; they are placed as
                            // separate entries in cloudRender.CustomizedImages.
                            AddCustomImageToCloud(cloudRender, _cusImg);
                        }
                        else
                        {

                            _dto.InnerProductTextureID = 0;
                            UserCustomImage img = CSencesController.Instance.fnGetUserCustomImageLocal(_cusImg.ImageGUID);
                            _dto.InnerCustomizedImageID = int.Parse(img.ID);
                            // 图片宽高为贴图贴图的物理宽高
                            _dto.FloorTextureLength = _cusImg.Width;
                            _dto.FloorTextureWidth = _cusImg.Height;
                            // PingPu maps to ImageType 1 and ZhengPu to 0; any other ShowType
                            // leaves ImageType at its earlier value.
                            switch (_cusImg.ShowType)
                            {
                                case CustomImageType.PingPu:
                                    _dto.ImageType = 1;
                                    break;
                                case CustomImageType.ZhengPu:
                                    _dto.ImageType = 0;
                                    break;
                            }
                        }
                    }

                }
                ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData");
                //判断铂达线是否可用，因为跑铂达线的数据有问题，完善铂达线前暂时先进行过滤不上传到云渲染
                if (_boDaXianPlisValid)
                {
                    // Only the NaN flag from the wall loop can keep a fully built zone out of the
                    // list.
                    cloudRender.BoDaXians.Add(_dto);
                }
            }
            #endregion
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianDataend");
    }

    /// <summary>
    /// 设置上传到云端渲染的结果 地面天花板数据
    /// </summary>
    /// <param name="cloudRender">上传到云端渲染的结果</param>
    /// Set the results uploaded to the cloud for rendering floor and ceiling data
    /// <param name="cloudRender">The results uploaded to the cloud for rendering</param>
    private void SetCloudRenderResultCeilAndFloorData(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Writes ceiling and floor texture fields into the result first, then lets the room's
        // floor and ceiling custom images override them.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData start");
        //天花板纹理id
        cloudRender.CeilingTextureID = 0;
        // The ceiling ID string must parse to a positive number. When it is not set,
        // CeilingTextureID stays 0 and the ceiling size fields are not written here.
        if (_room.ceilingTextureID != null && _room.ceilingTextureID.Length > 0 && long.Parse(_room.ceilingTextureID) > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 1");
            cloudRender.CeilingTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_room.ceilingTextureID);
            // 16 by 16 is the fallback tiling when the room has a ceiling texture ID but no
            // CeilingTex details; GetTexDtoData below overrides it, truncating length and width to
            // int.
            cloudRender.CeilingTextureWidth = 16;
            cloudRender.CeilingTextureHeight = 16;

            if (_room.CeilingTex != null)
            {
                double _length = 0, _width = 0, _angle = 0, _x = 0, _y = 0;
                GetTexDtoData(_room.CeilingTex, out _length, out _width, out _angle, out _x, out _y);

                cloudRender.CeilingTextureWidth = (int)_length;
                cloudRender.CeilingTextureHeight = (int)_width;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 2");
        cloudRender.FloorTextureID = longZeroNum;
        // A positive floor texture ID uses that product's texture; otherwise the else branch asks
        // for the room's default floor texture. In both branches, tiling and the stretch flag are
        // set only when FloorTex is present.
        if (!string.IsNullOrEmpty(_room.floorTextureID) && long.Parse(_room.floorTextureID) > 0)
        {
            cloudRender.FloorTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_room.floorTextureID);
            if (_room.FloorTex != null)
            {

                double _length = 0, _width = 0, _angle = 0, _x = 0, _y = 0;
                GetTexDtoData(_room.FloorTex, out _length, out _width, out _angle, out _x, out _y);
                cloudRender.FloorTextureWidth = (int)_length;
                cloudRender.FloorTextureHeight = (int)_width;
                cloudRender.FloorTextureRotate = _angle;
                cloudRender.FloorTextureXOffset = _x;
                cloudRender.FloorTextureYOffset = _y;

                // _isFirst seeds the bounds from the first live room point. If every point is
                // missing or deleted, all bounds stay 0.
                bool _isFirst = true;
                float _minX = 0, _minY = 0, _maxX = 0, _maxY = 0;
                foreach (string _str in _room.PointGUIDList)
                {
                    RoomPointDto _temp = ShareMethods.GetPointDataByGUID(_str);
                    if (_temp == null)
                    {
                        continue;
                    }

                    if (_temp.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (_isFirst == true)
                    {
                        _isFirst = false;
                        _minX = (float)_temp.x;
                        _minY = (float)_temp.y;
                        _maxX = (float)_temp.x;
                        _maxY = (float)_temp.y;
                    }

                    if (_minX > (float)_temp.x)
                    {
                        _minX = (float)_temp.x;
                    }
                    if (_minY > (float)_temp.y)
                    {
                        _minY = (float)_temp.y;
                    }

                    if (_maxX < (float)_temp.x)
                    {
                        _maxX = (float)_temp.x;
                    }
                    if (_maxY < (float)_temp.y)
                    {
                        _maxY = (float)_temp.y;
                    }
                }

                float _Length = Mathf.Abs(_maxX - _minX);
                float _Width = Mathf.Abs(_maxY - _minY);
                // Stretch is set when the texture covers at least 95% of ten times the room's span
                // on both axes. Example: a span of 400 by 300 gives thresholds 3800 and 2850, so a
                // 4000 by 3000 texture gives 1 while 3700 by 3000 gives 0. A zero span makes both
                // thresholds 0.
                if (_length >= _Length * 10f * 0.95f && _width >= _Width * 10f * 0.95f)
                {
                    cloudRender.FloorTextureIsStretch = 1;
                }
                else cloudRender.FloorTextureIsStretch = 0;
            }



        }
        else
        {
            // This branch repeats the bounds and stretch calculation above; only the source of the
            // texture ID differs.
            cloudRender.FloorTextureID = ChangeFloorMaterial.getDefaultFloorTextureID(_room);
            if (_room.FloorTex != null)
            {

                double _length = 0, _width = 0, _angle = 0, _x = 0, _y = 0;
                GetTexDtoData(_room.FloorTex, out _length, out _width, out _angle, out _x, out _y);
                cloudRender.FloorTextureWidth = (int)_length;
                cloudRender.FloorTextureHeight = (int)_width;
                cloudRender.FloorTextureRotate = _angle;
                cloudRender.FloorTextureXOffset = _x;
                cloudRender.FloorTextureYOffset = _y;

                bool _isFirst = true;
                float _minX = 0, _minY = 0, _maxX = 0, _maxY = 0;
                foreach (string _str in _room.PointGUIDList)
                {
                    RoomPointDto _temp = ShareMethods.GetPointDataByGUID(_str);
                    if (_temp == null)
                    {
                        continue;
                    }

                    if (_temp.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (_isFirst == true)
                    {
                        _isFirst = false;
                        _minX = (float)_temp.x;
                        _minY = (float)_temp.y;
                        _maxX = (float)_temp.x;
                        _maxY = (float)_temp.y;
                    }

                    if (_minX > (float)_temp.x)
                    {
                        _minX = (float)_temp.x;
                    }
                    if (_minY > (float)_temp.y)
                    {
                        _minY = (float)_temp.y;
                    }

                    if (_maxX < (float)_temp.x)
                    {
                        _maxX = (float)_temp.x;
                    }
                    if (_maxY < (float)_temp.y)
                    {
                        _maxY = (float)_temp.y;
                    }
                }

                float _Length = Mathf.Abs(_maxX - _minX);
                float _Width = Mathf.Abs(_maxY - _minY);
                if (_length >= _Length * 10f * 0.95f && _width >= _Width * 10f * 0.95f)
                {
                    cloudRender.FloorTextureIsStretch = 1;
                }
                else cloudRender.FloorTextureIsStretch = 0;

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 3");
        //编辑后的天花板纹理id
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item == null) continue;
            if (item.State == 1) continue;
            if (item.BelongCategory.ToLower() == "floor" && item.WallGUID.ToLower().Contains(_room.gUID.ToLower()))
            {
                // 局中选项保持原样
                if (item.ShowType == CustomImageType.JuZhong)
                {
                    AddCustomImageToCloud(cloudRender, item);
                }
                else
                {
                    cloudRender.FloorTextureID = longZeroNum;
                    UserCustomImage img = CSencesController.Instance.fnGetUserCustomImageLocal(item.ImageGUID);
                    cloudRender.FloorTextureCustomizedImageID = long.Parse(img.ID);
                    // 图片宽高为贴图贴图的物理宽高
                    cloudRender.FloorTextureWidth = (int)item.Width;
                    cloudRender.FloorTextureHeight = (int)item.Height;
                    switch (item.ShowType)
                    {
                        case CustomImageType.PingPu:
                            cloudRender.FloorCustomImageDisplayType = 1;
                            break;
                        case CustomImageType.ZhengPu:
                            cloudRender.FloorCustomImageDisplayType = 0;
                            break;
                    }
                }
            }
            else if (item.BelongCategory.ToLower() == "celling" && item.WallGUID.ToLower().Contains(_room.gUID.ToLower()))
            {
                if (item.ShowType == CustomImageType.JuZhong)
                {
                    AddCustomImageToCloud(cloudRender, item);
                }
                else
                {
                    cloudRender.CeilingTextureID = longZeroNum;
                    UserCustomImage img = CSencesController.Instance.fnGetUserCustomImageLocal(item.ImageGUID);
                    cloudRender.CeilingTextureCustomizedImageID = long.Parse(img.ID);
                    // Unlike the floor branch, the ceiling width and height are assigned without
                    // an int cast.
                    cloudRender.CeilingTextureWidth = item.Width;
                    cloudRender.CeilingTextureHeight = item.Height;
                    switch (item.ShowType)
                    {
                        case CustomImageType.PingPu:
                            cloudRender.CeilingCustomizedImageDisplayType = 1;
                            break;
                        case CustomImageType.ZhengPu:
                            cloudRender.CeilingCustomizedImageDisplayType = 0;
                            break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData end");
    }

    /// <summary>
    /// 给云端数据赋值 
    /// 给云端渲染结果中的Customized赋值
    /// </summary>
    /// <param name="cloudRender"></param>
    /// <param name="_cusImg"></param>
    private void AddCustomImageToCloud(CloudRenderResult cloudRender, HouseUsedCustomImage _cusImg)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud start");
        bool _pisValid = false;
        CloudRenderCustomImageDto _image = new CloudRenderCustomImageDto();
        // The image's scene object is looked up by its gUID name. If none exists, no points or
        // placement are recorded and the image is not added, although the CustomizedImages list
        // may still be created.
        GameObject _object = GameObject.Find(_cusImg.gUID);


        GameObject parentObj = null;
        // Assigning transform.parent keeps the world transform, so after detaching, the
        // localPosition and localRotation read below equal world values. The original parent is
        // restored only after all reads are done.
        if (_object != null && _object.transform.parent != null)
        {
            parentObj = _object.transform.parent.gameObject;
            _object.transform.parent = null;
        }

        UserCustomImage img = CSencesController.Instance.fnGetUserCustomImageLocal(_cusImg.ImageGUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud 1");
        // A null or zero image ID skips everything except restoring the parent.
        if (img.ID != null && long.Parse(img.ID) != 0)
        {
            _image.CustomizedImageID = long.Parse(img.ID);
            _image.Length = _cusImg.Width;
            _image.Height = _cusImg.Height;
            if (_object != null)
            {
                _image.points = new List<CloudRenderPointDto>();
                MeshFilter _mesh = _object.GetComponent<MeshFilter>();
                // Only the first four vertices are sent, in mesh order, with local x and z as X
                // and Y. A mesh with fewer than four vertices leaves _pisValid false, and the
                // image is dropped.
                if (_mesh.mesh.vertices.Length >= 4)
                {
                    _pisValid = true;
                    for (var i = 0; i < 4; i++)
                    {
                        var _item = _mesh.mesh.vertices[i];
                        CloudRenderPointDto p = new CloudRenderPointDto();
                        p.X = _item.x;
                        p.Y = _item.z;
                        p.Z = _item.y;
                        _image.points.Add(p);
                    }
                }
                // Unlike the corner vertices, the placement point keeps Unity's axis order: X, Y
                // and Z take local x, y and z.
                _image.Point = new CloudRenderPointDto();
                _image.Point.X = _object.transform.localPosition.x;
                _image.Point.Y = _object.transform.localPosition.y;
                _image.Point.Z = _object.transform.localPosition.z;
                _image.RotateAngle = new CloudRenderRotateAngle();
                _image.RotateAngle.X = _object.transform.localRotation.eulerAngles.x;
                _image.RotateAngle.Y = _object.transform.localRotation.eulerAngles.y;
                _image.RotateAngle.Z = _object.transform.localRotation.eulerAngles.z;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud 2");
            // The UV rotation sign depends only on whether the lowercased wall mesh name contains
            // the letter b: 1.0 if it does, -1.0 otherwise.
            if (_cusImg.WallMeshName.ToLower().Contains("b"))
            {
                _image.UVRotate = 1.0;
            }
            else
            {
                _image.UVRotate = -1.0;
            }
            //2 局中
            _image.ShowType = 2;
            // The list is created only when absent, so images added by earlier calls are kept and
            // appended to.
            if (cloudRender.CustomizedImages == null)
            {
                cloudRender.CustomizedImages = new List<CloudRenderCustomImageDto>();
            }
            if (_pisValid)
                cloudRender.CustomizedImages.Add(_image);
        }

        // 如果是调用完还原参数
        if (parentObj != null) _object.transform.parent = parentObj.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud end");
    }

    public void GetModelMeshCountList(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetModelMeshCountList");
        // Only the exact string show turns debug mode on. Any other value leaves isDebugModel
        // unchanged, so this method never turns it off.
        if (str == "show")
        {
            ShareMethods.shareMethods.isDebugModel = true;
        }
    }
    public void ShowModelMeshList()
    {
    }
}
