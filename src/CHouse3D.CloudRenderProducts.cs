/*
 * Turns the products of one room into render entries on cloudRender.Products. The room outline is
 * built first, from the GaiaRoom when one exists and otherwise from the room's point records. It
 * is then widened and flattened to the XZ plane. Each non-deleted product in the whole program is
 * tested against the room's GUID list and that outline. A selected product follows one of three
 * paths, chosen by its model size and scene object: flat layers, beams and columns (which hand
 * each face to a helper), and ordinary 3D furniture. Scene objects come from
 * ShareMethods.GetProduct3DGObj and are briefly detached from their parents so their local
 * transform reads as world values, then attached again.
 */
using System;
using System.Collections.Generic;
using LantaviaUnityShare;
using LantaviaUnityShare.NetWorkRequest;
using GaiaDrawingEnginee;
using LitJson;
using SUAS;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = System.Object;

public partial class CHouse3D : MonoBehaviour 
{

    /// <summary>
    /// Adds one CloudRenderProductDto to cloudRender.Products for each visible product of _room. A
    /// product counts when its GUID is in _room.RoomProductDtoGUIDList, or when its coordinate
    /// falls inside the room outline widened by KuozhanDuoBianXing. Flat overlays, where Length,
    /// Weight and Height are all &lt;= 0, send four corner points. Beams and columns are split into
    /// one entry per face by SetCloudRenderResultLiangOrZhuMianData. Every other 3D product sends
    /// position, rotation, scale and texture. Every product is handled inside its own try, so a
    /// failure logs and skips only that product.
    /// </summary>
    private void SetCloudRenderResultProductData(CloudRenderResult cloudRender,RoomDto _room)
    {
    
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData start",false);
       
            // Only KuozhanDuoBianXing is called on this helper, and only once, after the outline
            // is gathered.
            CadDrawHelp _cadDrawHelp = new CadDrawHelp(null, 5);
            // Raw room outline in 3D, with the floor plane on X and Z, filled by one of the two
            // branches below in the order their source lists give.
            List<Vector3> temVector3_2 = new List<Vector3>();
            //计算multiRoomList中每个房间有没有产品碰撞到墙
            GaiaDrawingEnginee.GaiaRoom item = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(_room.gUID);
            // Starts as an empty list, not null, so that if widening throws, the Count check
            // further down sees zero and the position test is turned off.
            List<Vector3> _rpd_kuozhanxianPointList_5 =new List<Vector3>();
            // The drawing engine's room geometry is preferred. The record-based fallback runs only
            // when no GaiaRoom matches the room GUID.
            if (item != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 1",false);
                foreach (GaiaDrawingEnginee.GaiaPoint k in item.GetPoints())
                {
                    // Each GaiaPoint is converted by its own ToVector3, whereas the fallback below
                    // places the record's y on Z itself.
                    temVector3_2.Add(k.ToVector3());
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 2",false);
                // Fallback for rooms with no GaiaRoom. Points that are missing or deleted are
                // skipped, and y becomes the Z axis.
                foreach(string g in _room.PointGUIDList)
                {
                    RoomPointDto tPointDto = ShareMethods.GetPointDataByGUID(g);
                    if(tPointDto==null)
                    {
                        continue;
                    }
                    if(tPointDto.DeleteStatus==(int)UnityUsedStatusEnum.Deleted)
                    {
                        continue;
                    }
                    // A record at x=3, y=4 becomes (3, 0, 4). Height is fixed at 0 because only
                    // the floor footprint is tested later.
                    temVector3_2.Add(new Vector3((float)tPointDto.x, 0,
                        (float)tPointDto.y));
                }
            }

            try
            {
                // If widening throws, the outline stays empty. Then only products listed in the
                // room's GUID list are used.
                _rpd_kuozhanxianPointList_5 = _cadDrawHelp.KuozhanDuoBianXing(temVector3_2);
            }
            catch (Exception e)
            {
                ShareMethods.shareMethods.AddLogStrMessage($" _cadDrawHelp.KuozhanDuoBianXing error = {e.Message}",false);
            }
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 3",false);

            // The widened outline is flattened to 2D by keeping X and Z, so (3, 0, 4) becomes (3,
            // 4). A null or empty widening result leaves this list empty, and only GUID membership
            // can then select products.
            List<Vector2> _rpd_kuozhanxianPointList = new List<Vector2>();
            if (_rpd_kuozhanxianPointList_5 != null && _rpd_kuozhanxianPointList_5.Count > 0)
            {
                foreach (Vector3 g in _rpd_kuozhanxianPointList_5)
                {
                    _rpd_kuozhanxianPointList.Add(new Vector2(g.x,g.z));
                }
            }

            // The loop walks every product in the current program, not only this room's, so the
            // membership tests below decide which ones belong here.
            foreach (var roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (roomProductDto == null || roomProductDto.DeleteStatus == (int)UnityUsedStatusEnum.Deleted)
                {//当前房间无数据、或者，已删除。因为此处用户可以删除，所以，直接不进行渲染
                    continue;
                }



                // In home mode, ceilings, common models, wall-standing items, ceiling lines and
                // soft furnishings are never sent.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && (roomProductDto.categoryID == (int)ProductTypes.diaodingType1 ||  roomProductDto.categoryID == (int)ProductTypes.commonModelType || roomProductDto.categoryID == (int)ProductTypes.liqiangType1 || roomProductDto.categoryID == (int)ProductTypes.shigaoxian || roomProductDto.categoryID == (int)ProductTypes.furnitureHardcloth))
                {
                    continue;
                }
                // Stays null unless one of the two tests below selects the product. Null means the
                // product is not part of this room and nothing more is done with it.
                RoomProductDto tempRoomProductDto = null;
                // GUID membership wins outright. A listed product is taken even when its
                // coordinate lies outside the outline, and its coordinate is never parsed.
                if (_room.RoomProductDtoGUIDList.Contains(roomProductDto.gUID))
                {
                        tempRoomProductDto = roomProductDto;
                }
                else if(_rpd_kuozhanxianPointList!=null && _rpd_kuozhanxianPointList.Count>0)
                {
                    //当前产品，不包含房屋
                    float _x = float.Parse(roomProductDto.coordinate.Split('_')[0]);
                    // The coordinate is split on '_', with the first field read above as X and the
                    // second here as Z, so "2.5_1.8" gives the point (2.5, 1.8). This parse and
                    // the outline test run before the per-product try. A null coordinate, a single
                    // field or a non-numeric field therefore throws out of the whole method rather
                    // than skipping one product.
                    float _z = float.Parse(roomProductDto.coordinate.Split('_')[1]);
                    // The product is taken when TriangleInPolygonOuterOther returns false for its
                    // point against the widened outline. A true result leaves tempRoomProductDto
                    // null, and the product is passed over.
                    if(!DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(_rpd_kuozhanxianPointList,new Vector2(_x,_z)))
                    {
                        tempRoomProductDto = roomProductDto;
                        }
                    }

                // From here on every step uses tempRoomProductDto, which is the same object as
                // roomProductDto whenever it is set.
                if (tempRoomProductDto != null)
                {

                    // In home mode, when walls are not all shown, products whose object is
                    // inactive are treated as hidden and skipped. A missing object is still
                    // exported.
                    if (homeModeWallStatus != (int) HomeModeWallStatus.AllShow && DrawRoomScript.drawRoomScript.AppCurrentMode==AppMode.HomeMode)
                    {
                        GameObject _gameOjb= ShareMethods.GetProduct3DGObj(tempRoomProductDto.gUID);
                        if (_gameOjb != null &&  !_gameOjb.activeSelf)
                        {
                            // Leaves before any detaching, so there is nothing to restore.
                            continue;
                        }
                    }
                
               
                    // Both the scene object lookup and the entry's gUID use this GUID.
                    string sProductUsedGuid = tempRoomProductDto.gUID;

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 1 id =" + tempRoomProductDto.id, false);
                    
                    // Model info for the product's ModelID. It picks the path below and, on the
                    // furniture path, feeds standardModelScale. A null result sends the product
                    // down the 3D path, not the flat one. This lookup runs before the try.
                    ProductModels mInfo = CSencesController.Instance.fnGetProductModels(tempRoomProductDto.ModelID);
                    // Everything up to the matching catch is handled per product. An exception
                    // logs its message and the loop moves on. Entries already added to cloudRender
                    // by this product, such as beam faces, are kept.
                    try
                    {
                        //浮层建立
                        if (mInfo != null && mInfo.Length <= 0 && mInfo.Weight <= 0 && mInfo.Height <= 0)
                        {
                            // This branch is reached only when the model's Length, Weight and
                            // Height are all zero or negative. A model with any positive size went
                            // to the 3D path instead.
                            ShareMethods.shareMethods.AddLogStrMessage("create pinhua  1 _pData = " + roomProductDto.productID,false);
                            //屋顶图层独立出来，另外进行特殊处理

                            if (tempRoomProductDto.categoryID == (int)ProductTypes.wudingType)
                            {
                                // Roof layers leave before the scene object is touched, so no
                                // re-parent is needed.
                                continue;
                            }

                            // The flat layer's scene object may be missing. In that case none of
                            // the geometry below runs, isCanRender stays false, and nothing is
                            // added.
                            GameObject _go = ShareMethods.GetProduct3DGObj(sProductUsedGuid);
                            GameObject fatherGo = null;
                            if( _go != null &&  _go.transform.parent!=null)
                            {
                                fatherGo = _go.transform.parent.gameObject;
                                // The object is detached from its parent so that localPosition and
                                // localRotation read below are in world space. Every exit after
                                // this must re-parent it; an exception skips the re-parent at the
                                // end.
                                _go.transform.parent = null;
                            }
                            
                            // A fresh entry for each product. It reaches cloudRender only at the
                            // SUAS label, and only when isCanRender is true.
                            CloudRenderProductDto _cloudP = new CloudRenderProductDto();
                            _cloudP.isMiniVersion = tempRoomProductDto.isMiniVersion;
                            _cloudP.gUID = sProductUsedGuid;
                            _cloudP.GuiZaoNiCenterPos=new CloudRenderPointDto();
                            // Both positions are created up front, so they are never null on a
                            // flat entry, even when no wall-overlay math runs.
                            _cloudP.GuiZaoNiSuCaiMovePos=new CloudRenderPointDto();
                            // productID is only parsed when it is present. A value that is not
                            // numeric throws, and the product is dropped.
                            if (tempRoomProductDto.productID != null && tempRoomProductDto.productID != "" &&
                                tempRoomProductDto.productID.Length > 0)
                            {
                                _cloudP.ProductID = long.Parse(tempRoomProductDto.productID);
                            }

                            // These zeros are what is sent when originalSize is null or a field is
                            // empty.
                            _cloudP.Length = 0;
                            _cloudP.Width = 0;
                            _cloudP.Height = 0;
                            // originalSize is read as "L_W_H", so "600_300_20" gives Length 600,
                            // Width 300 and Height 20, and "600__20" leaves Width at 0. A string
                            // with fewer than three fields throws on the missing index and drops
                            // the product. For wall overlays these values are later overwritten
                            // from realSize.
                            if (tempRoomProductDto.originalSize != null)
                            {
                                if (tempRoomProductDto.originalSize.Split('_')[0] != null &&
                                    tempRoomProductDto.originalSize.Split('_')[0].Length > 0)
                                {
                                    _cloudP.Length = double.Parse(tempRoomProductDto.originalSize.Split('_')[0]);
                                }

                                if (tempRoomProductDto.originalSize.Split('_')[1] != null &&
                                    tempRoomProductDto.originalSize.Split('_')[1].Length > 0)
                                {
                                    _cloudP.Width = double.Parse(tempRoomProductDto.originalSize.Split('_')[1]);
                                }

                                if (tempRoomProductDto.originalSize.Split('_')[2] != null &&
                                    tempRoomProductDto.originalSize.Split('_')[2].Length > 0)
                                {
                                    _cloudP.Height = double.Parse(tempRoomProductDto.originalSize.Split('_')[2]);
                                }
                            }
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 2",false);

                            bool isCanRender = false;
                            if (_go != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("create pinhua  22",false);
                                // FurnitureInfo3D is searched on the object and its descendants,
                                // and the first one found decides whether this is a wall overlay.
                                // Without one, the generic flat handling below runs.
                                FurnitureInfo3D _fInfo = _go.GetComponentInChildren<FurnitureInfo3D>();
                                if (_fInfo != null)
                                {
                                    //墙上浮层：包含规则瓷砖的相关信息
                                    if (_fInfo.myProSort == ProduceSortList.defaultGuiZaoNiSuCai ||
                                        _fInfo.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                    {

                                        ShareMethods.shareMethods.AddLogStrMessage("create pinhua  333",false);

                                        // The wall record is looked up before wallGUID is tested,
                                        // so the lookup also runs when wallGUID is null.
                                        RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(tempRoomProductDto.wallGUID);

                                        if (tempRoomProductDto.wallGUID == null || _wallDto == null)
                                        {
                                            //墙上浮层，无对应墙体信息，直接退出
                                            if (fatherGo != null)
                                            {
                                                // The object was detached above, so it goes back
                                                // under its parent before leaving.
                                                _go.transform.parent = fatherGo.transform;
                                            }
                                            continue;
                                        }
                                        
                                        ShareMethods.shareMethods.AddLogStrMessage("create pinhua  444" ,false);


                                        // isBooleanDoorWin takes whatever
                                        // checkGuiZaoNiShangPinPuMan returns for this wall and
                                        // product. The wall GUID is also stored on the entry.
                                        _cloudP.isBooleanDoorWin =
                                            ShareMethods.shareMethods.checkGuiZaoNiShangPinPuMan(_wallDto, tempRoomProductDto);
                                        _cloudP.GuiZaoNiInWallName = tempRoomProductDto.wallGUID;

                                        GameObject sGo = null;
                                        // The mesh is read from a named sub-object under the first
                                        // child: "FurnitureDefault" for the product kind and
                                        // "Furniture01" for the material kind. A missing first
                                        // child or sub-object throws and drops the product.
                                        if (_fInfo.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                        {
                                            sGo = ShareMethods.GetSubGameObjectBySubName(
                                                _go.transform.GetChild(0).gameObject, "FurnitureDefault");
                                        }
                                        else
                                        {
                                            sGo = ShareMethods.GetSubGameObjectBySubName(
                                                _go.transform.GetChild(0).gameObject, "Furniture01");
                                        }
                                        MeshFilter _mfilter = sGo.GetComponent<MeshFilter>();

                                        // Only the first four vertices are used as overlay
                                        // corners. They are mapped to world space and then into
                                        // furniturePanel's local space.
                                        if (_mfilter.mesh.vertices.Length >= 4)
                                        {
                                            // A fresh list is made here. A mesh with fewer than
                                            // four vertices never reaches this point, so the check
                                            // before goto SUAS keeps isCanRender false.
                                            _cloudP.pinHuaPoints = new List<CloudRenderPointDto>();

                                            for (int k = 0; k < 4; k++)
                                            {
                                                Vector3 tvector3_2 = _mfilter.mesh.vertices[k];
                                                CloudRenderPointDto _d = new CloudRenderPointDto();

                                                //获取其本地长宽高
                                                Vector3 _v3=sGo.transform.TransformPoint(tvector3_2);
                                                // The corner goes from the sub-object's local space
                                                // to world space and then into furniturePanel's
                                                // space, so every overlay corner shares
                                                // furniturePanel as its frame, whatever the
                                                // overlay's own parents are.
                                                var _v4 = GlobalObject.furniturePanel.transform.InverseTransformPoint(_v3);

                                                _d.X = _v4.x;
                                                _d.Y = _v4.y;
                                                _d.Z = _v4.z;
                                                // Trace of the insert: after k=0 and k=1 the list is
                                                // [v0, v1], k=2 inserts at index 1 to give [v0, v2,
                                                // v1], and k=3 appends to give [v0, v2, v1, v3].
                                                if (k == 2)
                                                {
                                                    // Corner 2 goes in at index 1 and the others are
                                                    // appended, so the list ends up in vertex order 0,
                                                    // 2, 1, 3. The center, the offset step and the
                                                    // renderer all rely on this order, so it must stay
                                                    // as it is.
                                                    _cloudP.pinHuaPoints.Insert(1, _d);
                                                    continue;
                                                }

                                                _cloudP.pinHuaPoints.Add(_d);

                                            }

                                            ShareMethods.shareMethods.AddLogStrMessage("create pinhua  555",false);

                                            //计算浮层的中心位置信息，一会传到cloud上
                                            Vector3 _tempV3_1 = new Vector3((float)_cloudP.pinHuaPoints[0].X,(float)_cloudP.pinHuaPoints[0].Y,(float)_cloudP.pinHuaPoints[0].Z);
                                            Vector3 _tempV3_2 = new Vector3((float)_cloudP.pinHuaPoints[1].X, (float)_cloudP.pinHuaPoints[1].Y, (float)_cloudP.pinHuaPoints[1].Z);
                                            Vector3 _centerV3 = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_tempV3_1, _tempV3_2);
                                            _cloudP.GuiZaoNiCenterPos.X = _centerV3.x;
                                            _cloudP.GuiZaoNiCenterPos.Y = _centerV3.y;
                                            _cloudP.GuiZaoNiCenterPos.Z = _centerV3.z;
                                            //取浮层内部,且在房屋内部的点

                                            Vector2 _tempV2_1 =
                                                new Vector3((float) _cloudP.pinHuaPoints[0].X,
                                                    (float) _cloudP.pinHuaPoints[0].Z);
                                            // Each of these two points is built as a Vector3 from
                                            // X and Z, with z left at 0, and then converted to
                                            // Vector2, which keeps x and y. The 2D point is
                                            // therefore the corner's horizontal (X, Z) footprint.
                                            Vector2 _tempV2_2 =
                                                new Vector3((float) _cloudP.pinHuaPoints[1].X,
                                                    (float) _cloudP.pinHuaPoints[1].Z);
                                            
                                            // getp takes the segment from point 0 to point 1 and
                                            // returns four points with 0.4 as its distance
                                            // argument. The midpoints of pairs 0/1 and 2/3 are
                                            // then the two candidate positions, one on each side
                                            // of the overlay.
                                            Vector2[] _tempV2Arr = DrawRoomScript.drawRoomScript.shareMathD.getp(_tempV2_1,
                                                _tempV2_2, 0.4f);

                                            Vector2 _tempCenter1 =
                                                DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(_tempV2Arr[0],
                                                    _tempV2Arr[1]);
                                            Vector2 _tempCenter2 =
                                                DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(_tempV2Arr[2],
                                                    _tempV2Arr[3]);

                                            // The first candidate that TriangleInPolygonOuter
                                            // reports as not outside the room walls is used. Its
                                            // midpoint is scaled by exceptNum before the test. The
                                            // center then moves at most 0.002 toward that
                                            // candidate in the horizontal plane, keeping the
                                            // center's own Y. If neither candidate passes,
                                            // GuiZaoNiSuCaiMovePos stays at its default.
                                            if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList,
                                                _tempCenter1 * ShareMethods.exceptNum))
                                            {
                                                // For example, a center of (1, 1.2, 0) and a first
                                                // candidate of (1, 0.3) give the target (1, 1.2,
                                                // 0.3), and the result is (1, 1.2, 0.002).
                                                Vector3 temp = Vector3.MoveTowards(_centerV3,
                                                    new Vector3(_tempCenter1.x, _centerV3.y, _tempCenter1.y), 0.002f);

                                                _cloudP.GuiZaoNiSuCaiMovePos.X = temp.x;
                                                _cloudP.GuiZaoNiSuCaiMovePos.Y = temp.y;
                                                _cloudP.GuiZaoNiSuCaiMovePos.Z = temp.z;
                                            }
                                            else if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList,
                                                         _tempCenter2 * ShareMethods.exceptNum))
                                            {
                                                Vector3 temp = Vector3.MoveTowards(_centerV3,
                                                    new Vector3(_tempCenter2.x, _centerV3.y, _tempCenter2.y), 0.002f);

                                                _cloudP.GuiZaoNiSuCaiMovePos.X = temp.x;
                                                _cloudP.GuiZaoNiSuCaiMovePos.Y = temp.y;
                                                _cloudP.GuiZaoNiSuCaiMovePos.Z = temp.z;
                                            }
                                        }


                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(
                                            "SetCloudRenderResultProductData 3", false);


                                        // Only the material kind of wall overlay sets color,
                                        // relief type and UV display type. The product kind leaves
                                        // them at their defaults.
                                        if (_fInfo.myProSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                        {
                                            _cloudP.GuiZaoNiSuCaiColor = tempRoomProductDto.guiZaoNiSuCaiColor;
                                            // The option detail is fetched by MakeupID, the same
                                            // ID that is parsed as TextureID further down.
                                            string priceOptionDetail = CSencesController.Instance
                                                .fnGetD3ProductPriceOptionDetailByTextureID(
                                                    tempRoomProductDto.MakeupID);
                                            // Relief type comes from the option detail text. It is
                                            // 0 when the text is missing, 0 for "平", 1 for "凹", 2
                                            // for "凸", and 0 for anything else. The checks run in
                                            // this order, so text containing more than one of
                                            // these matches the first.
                                            if (priceOptionDetail == null)
                                            {
                                                _cloudP.GuiZaoNiSuCaiType = 0;
                                            }
                                            else if (priceOptionDetail.Contains("平"))
                                            {
                                                _cloudP.GuiZaoNiSuCaiType = 0;
                                            }
                                            else if (priceOptionDetail.Contains("凹"))
                                            {
                                                _cloudP.GuiZaoNiSuCaiType = 1;
                                            }
                                            else if (priceOptionDetail.Contains("凸"))
                                            {
                                                _cloudP.GuiZaoNiSuCaiType = 2;
                                            }
                                            else
                                            {
                                                _cloudP.GuiZaoNiSuCaiType = 0;
                                            }

                                            // The UV display type is looked up by productID, not
                                            // by texture.
                                            _cloudP.GuiZaoNiSuCaiUVType =
                                                CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(
                                                    tempRoomProductDto.productID);
                                        }

                                        // realSize is split without a null check. A null realSize
                                        // throws and drops the product. The same goes for a string
                                        // with fewer than three parts.
                                        if (tempRoomProductDto.realSize.Split('_')[0] != null &&
                                            tempRoomProductDto.realSize.Split('_')[0].Length > 0)
                                        {
                                            // After this block, Length, Width and Height hold the
                                            // real size. For example, realSize "1200_600_10" gives
                                            // 1200, 600 and 10, replacing the originalSize values
                                            // set earlier. An empty field keeps the earlier value.
                                            _cloudP.Length = double.Parse(tempRoomProductDto.realSize.Split('_')[0]);
                                        }

                                        if (tempRoomProductDto.realSize.Split('_')[1] != null &&
                                            tempRoomProductDto.realSize.Split('_')[1].Length > 0)
                                        {
                                            _cloudP.Width = double.Parse(tempRoomProductDto.realSize.Split('_')[1]);
                                        }

                                        if (tempRoomProductDto.realSize.Split('_')[2] != null &&
                                            tempRoomProductDto.realSize.Split('_')[2].Length > 0)
                                        {
                                            _cloudP.Height = double.Parse(tempRoomProductDto.realSize.Split('_')[2]);
                                        }

                                        // The original size is kept separately in the GuiZaoNiDef
                                        // fields, so the entry carries both sizes, such as a real
                                        // length of 1200 against a default of 600.
                                        if (tempRoomProductDto.originalSize != null)
                                        {
                                            if (tempRoomProductDto.originalSize.Split('_')[0] != null &&
                                                tempRoomProductDto.originalSize.Split('_')[0].Length > 0)
                                            {
                                                _cloudP.GuiZaoNiDefLength =
                                                    double.Parse(tempRoomProductDto.originalSize.Split('_')[0]);
                                            }

                                            if (tempRoomProductDto.originalSize.Split('_')[1] != null &&
                                                tempRoomProductDto.originalSize.Split('_')[1].Length > 0)
                                            {
                                                _cloudP.GuiZaoNiDefWidth =
                                                    double.Parse(tempRoomProductDto.originalSize.Split('_')[1]);
                                            }

                                            if (tempRoomProductDto.originalSize.Split('_')[2] != null &&
                                                tempRoomProductDto.originalSize.Split('_')[2].Length > 0)
                                            {
                                                _cloudP.GuiZaoNiDefHeight =
                                                    double.Parse(tempRoomProductDto.originalSize.Split('_')[2]);
                                            }
                                        }

                                        if (_cloudP.pinHuaPoints != null && _cloudP.pinHuaPoints.Count > 0)
                                        {
                                            
                                            ShareMethods.shareMethods.AddLogStrMessage("create pinhua  666",false);

                                            isCanRender = true;
                                        }


                                        // TextureID comes from MakeupID alone, with no fallback to
                                        // the product's default texture as on the furniture path.
                                        // A null or non-numeric MakeupID throws and drops the
                                        // product.
                                        _cloudP.TextureID = long.Parse(tempRoomProductDto.MakeupID);
                                        // Wall overlays skip the generic mesh, transform and
                                        // texture handling below. They jump to SUAS to set
                                        // isCeilObj, add the product if it has points, and
                                        // re-parent.
                                        goto SUAS;//跳过标准产品的处理，直接代码走到文件结尾
                                    }
                                }
                                
                                
                                
                                // Flat layers that are not wall overlays read the MeshFilter on
                                // the object itself. An object without one gets null here, the
                                // next line throws, and the product is dropped.
                                MeshFilter _mFilter = _go.GetComponent<MeshFilter>();

                                // In this non-overlay path, vertices are taken raw in mesh-local
                                // space, with no transform applied.
                                if (_mFilter.mesh.vertices.Length >= 4)
                                {
                                    // The first four vertices are copied raw in stored order 0, 1,
                                    // 2, 3, without the reordering used for wall overlays.
                                    _cloudP.pinHuaPoints = new List<CloudRenderPointDto>();

                                    for (int k = 0; k < 4; k++)
                                    {
                                        Vector3 tvector3_2 = _mFilter.mesh.vertices[k];
                                        CloudRenderPointDto _d = new CloudRenderPointDto();
                                        _d.X = tvector3_2.x;
                                        _d.Y = tvector3_2.y;
                                        _d.Z = tvector3_2.z;

                                        _cloudP.pinHuaPoints.Add(_d);
                                    }
                                }

                                // As on the overlay path, a mesh with fewer than four vertices
                                // leaves no points. The entry is still filled in below but is not
                                // added.
                                if (_cloudP.pinHuaPoints != null && _cloudP.pinHuaPoints.Count > 0)
                                {

                                    isCanRender = true;
                                }

                                // Because the object was detached above, these local values equal
                                // its world position. An object that had no parent already reads
                                // world values.
                                _cloudP.Coordinate = new CloudRenderPointDto();
                                _cloudP.Coordinate.X = _go.transform.localPosition.x;
                                _cloudP.Coordinate.Y = _go.transform.localPosition.y;
                                _cloudP.Coordinate.Z = _go.transform.localPosition.z;

                                _cloudP.RotateAngle = new CloudRenderRotateAngle();
                                // Unity reports Euler angles from 0 to 360, so a rotation of -90
                                // about Y is sent as 270.
                                _cloudP.RotateAngle.X = _go.transform.localRotation.eulerAngles.x;
                                _cloudP.RotateAngle.Y = _go.transform.localRotation.eulerAngles.y;
                                _cloudP.RotateAngle.Z = _go.transform.localRotation.eulerAngles.z;

                                Debug.Log(" _cloudP.RotateAngle.X = " + _cloudP.RotateAngle.X + "  _cloudP.RotateAngle.Y  = " +
                                                       _cloudP.RotateAngle.Y + " _cloudP.RotateAngle.Z = " + _cloudP.RotateAngle.Z);
                                // Scale is fixed at 1 on this path, and the size travels in
                                // Length, Width and Height instead.
                                _cloudP.Scale = new CloudRenderScale();
                                _cloudP.Scale.X = 1;
                                _cloudP.Scale.Y = 1;
                                _cloudP.Scale.Z = 1;

                                _cloudP.TextureID =
                                    CSencesController.Instance.fnGetTextureIDByProductID(tempRoomProductDto.productID);
                            }
                         
                            // The label is reached both from the wall-overlay goto and by falling
                            // through from the generic path, including when _go is null, in which
                            // case isCanRender is still false.
                            SUAS:
                            _cloudP.isCeilObj = tempRoomProductDto.categoryID == (int) ProductTypes.diaodingType1;
                            if (isCanRender)
                            {
                                // Flat entries are added here. A wall-overlay entry carries
                                // points, center and sizes, but Coordinate, RotateAngle and Scale
                                // are set only by the generic path.
                                cloudRender.Products.Add(_cloudP);
                            }

                            // Restores the parent removed earlier. An object that had no parent is
                            // left as it is.
                            if (fatherGo != null)
                            {
                                _go.transform.parent = fatherGo.transform;
                            }
                            
                        }
                        else //全3d化产品
                        {


                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 4 ", false);

                        GameObject _go = ShareMethods.GetProduct3DGObj(sProductUsedGuid);

                        // A 3D product with no scene object has no transform to read, so it is
                        // skipped before anything is detached.
                        if (_go == null)
                        {
                            continue;
                        }

                        GameObject preGo=null;
                        if( _go != null &&  _go.transform.parent!=null)
                        {
                            preGo = _go.transform.parent.gameObject;
                            // The object is detached so its local transform reads as world values.
                            // preGo is restored at the end of this branch. An early continue or an
                            // exception skips that restore.
                            _go.transform.parent = null;
                        }
                        
                        
                        // Furniture is the default. Only a marked child with a beam or column sort
                        // changes it.
                        CloudRenderProType _pType = CloudRenderProType.Furniture;

                        // The type is read from the first child's direct children. An object
                        // without children stays Furniture.
                        if (_go != null && _go.transform.childCount > 0 && _go.transform.GetChild(0) != null)
                        {
                            GameObject _rGO = _go.transform.GetChild(0).gameObject;

                            GameObject _rGO1 = null;
                    
                            if (_rGO != null)
                            {
                                for (int _i = 0; _i < _rGO.transform.childCount; _i++)
                                {
                                    // The first direct child whose name contains "_xnt" (any case)
                                    // carries the FurnitureInfo3D that marks the object as a beam
                                    // or column. Without one, the object is exported as plain
                                    // furniture.
                                    if (_rGO.transform.GetChild(_i).name.ToLower().Contains("_xnt"))
                                    {
                                        _rGO1 = _rGO.transform.GetChild(_i).gameObject;
                                        break;
                                    }
                                }
                        

                                if (_rGO1 != null)
                                {
                                    FurnitureInfo3D _fInfo = _rGO1.GetComponent<FurnitureInfo3D>();
                                    // The component is used without a null check, so an "_xnt"
                                    // child with no FurnitureInfo3D throws and drops the product.
                                    // Any sort other than defaultLiang or defaultZhuZi keeps
                                    // Furniture.
                                    if (_fInfo.myProSort == ProduceSortList.defaultLiang)
                                    {
                                        _pType = CloudRenderProType.Liang;
                                    }
                                    else if (_fInfo.myProSort == ProduceSortList.defaultZhuZi)
                                    {
                                        _pType = CloudRenderProType.ZhuZi;
                                    }
                                }
                            }
                        }

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 5 ", false);
                        // Beams and columns get no entry of their own. Each face that is found
                        // gets one through SetCloudRenderResultLiangOrZhuMianData, so one beam can
                        // add up to six entries plus whatever the two line helpers add.
                        if (_pType == CloudRenderProType.Liang || _pType == CloudRenderProType.ZhuZi)
                        {

                            if (_go != null && _go.transform.childCount > 0 && _go.transform.GetChild(0) != null)
                            {
                                // Texture 0 means none. A texture is looked up only when
                                // liangZhuTexProID is set. The same texture applies to every face.
                                long _itexid = 0;
                                if (tempRoomProductDto.liangZhuTexProID != null &&
                                    tempRoomProductDto.liangZhuTexProID.Length > 0)
                                {
                                    // The texture is looked up from the beam or column's own
                                    // texture product. An empty liangZhuTexProID leaves 0.
                                    _itexid = CSencesController.Instance.fnGetTextureIDByProductID(tempRoomProductDto
                                        .liangZhuTexProID ?? "");
                                }

                                // All six faces are looked up under this same first child, which
                                // is passed to the helper together with each face.
                                GameObject _rGO = _go.transform.GetChild(0).gameObject;

                                // Each face object, named furniture01 to furniture06, is sent as
                                // its own entry. Faces that are missing are skipped.
                                GameObject _rfurniture01 =
                                    ShareMethods.GetSubGameObjectBySubName(_rGO, "furniture01");
                                if (_rfurniture01 != null)
                                {
                                    SetCloudRenderResultLiangOrZhuMianData(cloudRender, tempRoomProductDto, _rGO,
                                        _rfurniture01, _pType, _itexid);

                                }

                                GameObject _rfurniture02 =
                                    ShareMethods.GetSubGameObjectBySubName(_rGO, "furniture02");
                                if (_rfurniture02 != null)
                                {
                                    SetCloudRenderResultLiangOrZhuMianData(cloudRender, tempRoomProductDto, _rGO,
                                        _rfurniture02, _pType, _itexid);

                                }

                                GameObject _rfurniture03 =
                                    ShareMethods.GetSubGameObjectBySubName(_rGO, "furniture03");
                                if (_rfurniture03 != null)
                                {
                                    SetCloudRenderResultLiangOrZhuMianData(cloudRender, tempRoomProductDto, _rGO,
                                        _rfurniture03, _pType, _itexid);

                                }

                                GameObject _rfurniture04 =
                                    ShareMethods.GetSubGameObjectBySubName(_rGO, "furniture04");
                                if (_rfurniture04 != null)
                                {
                                    SetCloudRenderResultLiangOrZhuMianData(cloudRender, tempRoomProductDto, _rGO,
                                        _rfurniture04, _pType, _itexid);

                                }

                                GameObject _rfurniture05 =
                                    ShareMethods.GetSubGameObjectBySubName(_rGO, "furniture05");
                                if (_rfurniture05 != null)
                                {
                                    SetCloudRenderResultLiangOrZhuMianData(cloudRender, tempRoomProductDto, _rGO,
                                        _rfurniture05, _pType, _itexid);

                                }

                                GameObject _rfurniture06 =
                                    ShareMethods.GetSubGameObjectBySubName(_rGO, "furniture06");
                                if (_rfurniture06 != null)
                                {

                                    // This is the last face. The two calls that follow handle the
                                    // lines tied to this product and its column, and they run even
                                    // when no face was found.
                                    SetCloudRenderResultLiangOrZhuMianData(cloudRender, tempRoomProductDto, _rGO,
                                        _rfurniture06, _pType, _itexid);

                                }

                                //处理梁柱下挂物线
                                SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct(cloudRender,
                                    tempRoomProductDto, _rGO);

                                //处理柱子上的腰线
                                SetCloudRenderResultYaoXianOnColumn(cloudRender, tempRoomProductDto);
                            }

                        }
                        else
                        {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 6 ", false);
                            
                            // An ordinary 3D product gets exactly one entry, added only at the end
                            // of this branch.
                            CloudRenderProductDto _cloudP = new CloudRenderProductDto();
                            _cloudP.isMiniVersion = tempRoomProductDto.isMiniVersion;
                            
                            if (tempRoomProductDto.miniModelChangeMat!=null && tempRoomProductDto.miniModelChangeMat.Count>0)
                            {
                                if (_cloudP.miniModelChangeMat == null)
                                {
                                    _cloudP.miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
                                }

                                foreach (var subMat in tempRoomProductDto.miniModelChangeMat)
                                {
                                    // Only overrides that have a sub-material name and a non-zero
                                    // library ID are copied. Two overrides where one has
                                    // matLibraryID 0 give a one-item list. If none qualify, the
                                    // list exists but stays empty.
                                    if (string.IsNullOrEmpty(subMat.subModelMatName)==false && subMat.matLibraryID!=0)
                                    {
                                        CloudRenderMiniModelChangeMat tempSubMat = new CloudRenderMiniModelChangeMat();
                                        tempSubMat.subModelMatName = subMat.subModelMatName;
                                        tempSubMat.matLibraryID = subMat.matLibraryID;
                                        // Fields are renamed on the way: sizeWidth and sizeHeight
                                        // become Width and Height, the default sizes become
                                        // defWidth and defHeight, and TexAngle, texOffsetX and
                                        // texOffsetY become the UV rotation and offsets.
                                        tempSubMat.Width = subMat.sizeWidth;
                                        tempSubMat.Height = subMat.sizeHeight;
                                        tempSubMat.defWidth = subMat.deffaultSizeWidth;
                                        tempSubMat.defHeight = subMat.deffaultSizeHeight;
                                        tempSubMat.TextureUVRotate = subMat.TexAngle;
                                        tempSubMat.TextureUVXOffset = subMat.texOffsetX;
                                        tempSubMat.TextureUVYOffset = subMat.texOffsetY;
                                        _cloudP.miniModelChangeMat.Add(tempSubMat);
                                    }
                                }
                            }

                            _cloudP.gUID = sProductUsedGuid;
                            
                            // Only these two categories report sub-part names. The first child is
                            // read here, before the child check further down, so such an object
                            // with no children throws and is dropped.
                            if (tempRoomProductDto.categoryID ==(int)ProductTypes.chuanchuang || tempRoomProductDto.categoryID ==(int)ProductTypes.peijianlan)
                            {
                                List<string> _subNameList = new List<string>();
                                GameObject _roProGo = _go.transform.GetChild(0).gameObject;
                                for (int subIndex = 0; subIndex < _roProGo.transform.childCount; subIndex++)
                                {
                                    GameObject _open2D3DOjb = _roProGo.transform.GetChild(subIndex).gameObject;
                                    // Child names without "xnt" are joined with commas, so the
                                    // renderer knows which sub-parts exist.
                                    if(!_open2D3DOjb.name.ToLower().Contains("xnt") )
                                    {

                                        _subNameList.Add(_open2D3DOjb.name);

                                    }
                                }

                                // Children "Leaf_L", "Frame_XNT" and "Leaf_R" give
                                // "Leaf_L,Leaf_R", because the name test ignores case.
                                _cloudP.allSubNames = String.Join(",", _subNameList.ToArray());//子物体名称

                            }
                            
                            if (tempRoomProductDto.productID != null && tempRoomProductDto.productID != "" &&
                                tempRoomProductDto.productID.Length > 0)
                            {
                                _cloudP.ProductID = long.Parse(tempRoomProductDto.productID);
                            }

                            _cloudP.Length = 0;
                            _cloudP.Width = 0;
                            _cloudP.Height = 0;
                            // Same originalSize parsing as on the flat path. These values are sent
                            // as Length, Width and Height and are separate from the scale computed
                            // below.
                            if (tempRoomProductDto.originalSize != null)
                            {
                                if (tempRoomProductDto.originalSize.Split('_')[0] != null &&
                                    tempRoomProductDto.originalSize.Split('_')[0].Length > 0)
                                {
                                    _cloudP.Length = double.Parse(tempRoomProductDto.originalSize.Split('_')[0]);
                                }

                                if (tempRoomProductDto.originalSize.Split('_')[1] != null &&
                                    tempRoomProductDto.originalSize.Split('_')[1].Length > 0)
                                {
                                    _cloudP.Width = double.Parse(tempRoomProductDto.originalSize.Split('_')[1]);
                                }

                                if (tempRoomProductDto.originalSize.Split('_')[2] != null &&
                                    tempRoomProductDto.originalSize.Split('_')[2].Length > 0)
                                {
                                    _cloudP.Height = double.Parse(tempRoomProductDto.originalSize.Split('_')[2]);
                                }
                            }

                            bool is3DProductWillRender = false;
                            // Transforms are read only when the object has a first child.
                            // Otherwise is3DProductWillRender stays false and the entry is never
                            // added.
                            if (_go != null && _go.transform.childCount > 0 && _go.transform.GetChild(0) != null)
                            {
                                // Besides a non-null ModelID, this flag is the only condition for
                                // adding the entry.
                                is3DProductWillRender = true;

                                // As on the flat path, the object is detached, so its local
                                // position is its world position.
                                _cloudP.Coordinate = new CloudRenderPointDto();
                                _cloudP.Coordinate.X = _go.transform.localPosition.x;
                                _cloudP.Coordinate.Y = _go.transform.localPosition.y;
                                _cloudP.Coordinate.Z = _go.transform.localPosition.z;

                                _cloudP.Scale = new CloudRenderScale();

                                _cloudP.RotateAngle = new CloudRenderRotateAngle();
                                // Pitch is sent as 0, and roll is set to 0 at the end of this
                                // block, so only the yaw chosen below carries rotation.
                                _cloudP.RotateAngle.X = 0;

                                // Unlike the size block above, these splits have no null check, so
                                // a null originalSize or realSize throws here and drops the
                                // product.
                                string[] originalSize = tempRoomProductDto.originalSize.Split(new []{'_'});

                                string[] realSize = tempRoomProductDto.realSize.Split(new []{'_'});
                                // Scale is the real size divided by the original size on each
                                // axis. The strings are in L_W_H order, while Unity axes are X=L,
                                // Y=H, Z=W. For example, 1200_600_800 real over 600_600_400
                                // original gives X 2, Y 2, Z 1. Y falls back to 1 when either
                                // height is zero. X and Z have no such guard.
                                float _xScale = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[0]) /
                                                DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]);
                                // Float division by zero does not throw. A zero original length or
                                // width gives Infinity or NaN on X or Z, while Y alone has a
                                // guard.
                                float _yScale = 1;
                                if (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[2]) != 0 && DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]) != 0)
                                {
                                    // A real height of 800 over an original of 400 gives 2. A real
                                    // height of 0 keeps 1.
                                    _yScale = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[2]) /
                                              DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]);
                                }

                                float _zScale = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[1]) /
                                                DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]);

                                // A mirrored child, one with negative local scale, carries its
                                // sign over to the exported scale on that axis.
                                if (_go.transform.GetChild(0).localScale.x < 0)
                                {
                                    _xScale = -_xScale;
                                }

                                if (_go.transform.GetChild(0).localScale.y < 0)
                                {
                                    _yScale = -_yScale;
                                }

                                if (_go.transform.GetChild(0).localScale.z < 0)
                                {
                                    _zScale = -_zScale;
                                }


                                // Products mounted on a wall, except wall GUIDs marked "_3DFloor",
                                // and products placed on a column (onZhuZiGUID longer than 5) use
                                // the mirrored X scale with yaw -(y+180).
                                if ((tempRoomProductDto.wallGUID != null &&
                                     tempRoomProductDto.wallGUID.Length > 0 &&
                                     !tempRoomProductDto.wallGUID.Contains("_3DFloor")) ||
                                    (tempRoomProductDto.onZhuZiGUID != null &&
                                     tempRoomProductDto.onZhuZiGUID.Length > 5))
                                {
                                    // A wall-mounted product with _xScale 2 and a yaw of 90 gets
                                    // Scale.X -2 and RotateAngle.Y -270.
                                    _cloudP.Scale.X = -_xScale;
                                    _cloudP.Scale.Y = _yScale;
                                    _cloudP.Scale.Z = _zScale;
                                    _cloudP.RotateAngle.Y = -(_go.transform.localRotation.eulerAngles.y + 180);
                                }
                                else if (tempRoomProductDto.categoryID == (int)ProductTypes.diaodingType1)
                                {
                                    // Ceilings take their scale from the transforms rather than
                                    // from the size ratio: the root scale times the first child's
                                    // scale on each axis, with X negated. Root (1, 1, 1) and child
                                    // (2, 1, 0.5) give (-2, 1, 0.5).
                                    _cloudP.Scale.X = -_go.transform.localScale.x * _go.transform.GetChild(0).localScale.x;
                                    _cloudP.Scale.Y = _go.transform.localScale.y* _go.transform.GetChild(0).localScale.y;
                                    _cloudP.Scale.Z = _go.transform.localScale.z* _go.transform.GetChild(0).localScale.z;
                                    
                                    // Yaw of a whole multiple of 90 degrees, within 1 degree,
                                    // becomes yaw + 180. Any other yaw is negated. For example, 90
                                    // gives 270, while 45 gives -45.
                                    if (_go.transform.localRotation.eulerAngles.y%90<1 || _go.transform.localRotation.eulerAngles.y%90>89)
                                    {
                                        // Edge cases: a yaw of 179.5 gives 179.5 % 90 = 89.5,
                                        // which passes the test, so the yaw becomes 359.5. A yaw
                                        // of 135 gives 45, which fails, so the yaw becomes -135.
                                        _cloudP.RotateAngle.Y = _go.transform.localRotation.eulerAngles.y +180;
                                    }
                                    else
                                    {
                                        _cloudP.RotateAngle.Y = -_go.transform.localRotation.eulerAngles.y;
                                    }

                                    // This flag is set only on the ceiling path. Other paths leave
                                    // it at its default.
                                    _cloudP.SuspendedCeilingUserNewRotateAngle = true;
                                }
                                else
                                {
                                    //铝方组有预制路径，resource文件下无具体的物体，所以获取铝方组时，crash

                                    HouseGroupProduct _hgp1 = null;
                                    HouseGroupProduct _hgp2 = null;
                                    // Only the second out value decides the path below. _hgp1 is
                                    // never read.
                                    GroupController.Instance.GetProductInGroupAndLevel1Group(tempRoomProductDto.gUID, out _hgp1,
                                        out _hgp2);

                                    if (_hgp2 != null)
                                    {
                                        // The child's local yaw and scale are saved first so they
                                        // can be written back after the child is re-parented.
                                        var _go1 = _go.transform.GetChild(0).transform.gameObject;
                                        var _lRot = _go1.transform.localRotation.eulerAngles.y;
                                        var _lScale = new Vector3(_go.transform.GetChild(0).transform.localScale.x,
                                            _go.transform.GetChild(0).transform.localScale.y,
                                            _go.transform.GetChild(0).transform.localScale.z);

                                                        
                                        // The child is detached to read its world scale and
                                        // rotation. Afterwards it is re-parented, and its local
                                        // yaw and scale are written back. Only the yaw is kept, so
                                        // any X or Z tilt on the child is dropped.
                                        _go1.transform.parent = null;

                                        // Setting the parent to null keeps the child's world
                                        // transform, so its localScale now holds its world scale,
                                        // including the root's scale. A root of 2 and a child of 1
                                        // on X give Scale.X -2.
                                        _cloudP.Scale.X = -_go1.transform.localScale.x;
                                        _cloudP.Scale.Y = _go1.transform.localScale.y;
                                        _cloudP.Scale.Z = _go1.transform.localScale.z;

                                        _cloudP.standardModelScale = new CloudRenderScale();
                                        // standardModelScale turns the scale into one relative to
                                        // the model's own size. It multiplies by the ratio of the
                                        // product size to the model size, so Length over
                                        // ProductLength, Height over ProductHeight and Weight over
                                        // ProductWeight. A zero ProductLength, ProductHeight or
                                        // ProductWeight gives a float infinity or NaN here, not an
                                        // exception.
                                        if (mInfo != null)
                                        {
                                            // Scale.X -2 with Length 1200 and ProductLength 600
                                            // gives standardModelScale.X -4.
                                            _cloudP.standardModelScale.X = _cloudP.Scale.X * mInfo.Length / mInfo.ProductLength;
                                            _cloudP.standardModelScale.Y = _cloudP.Scale.Y * mInfo.Height / mInfo.ProductHeight;
                                            _cloudP.standardModelScale.Z = _cloudP.Scale.Z * mInfo.Weight / mInfo.ProductWeight;
                                        }

                                        // The test ignores case. A null model, or a URL without
                                        // that text, gives false.
                                        if (mInfo != null && mInfo.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
                                        {
                                            _cloudP.u3dIsStandardModel = true;
                                        }
                                        else
                                        {
                                            _cloudP.u3dIsStandardModel = false;
                                        }
                                         
                                        // Note the sign. This is minus the yaw, plus 180, so a
                                        // world yaw of 30 gives 150, whereas the wall-mounted rule
                                        // above gives -210 for the same yaw.
                                        _cloudP.RotateAngle.Y = -_go1.transform.localRotation.eulerAngles.y + 180;
                                                    
                                        // Re-parenting alone would keep the child's world
                                        // transform and recompute its local values, so the saved
                                        // yaw and scale are written back to restore its earlier
                                        // local pose.
                                        _go1.transform.parent = _go.transform;
                                        _go1.transform.localRotation =
                                            Quaternion.Euler(new Vector3(0, _lRot, 0));
                                        _go1.transform.localScale = _lScale;
                                    }
                                    else
                                    {
                                        // Without that group value, scale comes from the size
                                        // ratios, with X negated as on the other paths.
                                        _cloudP.Scale.X = -_xScale;
                                        _cloudP.Scale.Y = _yScale;
                                        _cloudP.Scale.Z = _zScale;

                                        _cloudP.standardModelScale = new CloudRenderScale();
                                        if (mInfo != null)
                                        {
                                            _cloudP.standardModelScale.X = _cloudP.Scale.X * mInfo.Length / mInfo.ProductLength;
                                            _cloudP.standardModelScale.Y = _cloudP.Scale.Y * mInfo.Height / mInfo.ProductHeight;
                                            _cloudP.standardModelScale.Z = _cloudP.Scale.Z * mInfo.Weight / mInfo.ProductWeight;
                                        }

                                        if (mInfo != null && mInfo.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
                                        {
                                            _cloudP.u3dIsStandardModel = true;
                                        }
                                        else
                                        {
                                            _cloudP.u3dIsStandardModel = false;
                                        }
                                        
                                        // The yaw here is the first child's yaw relative to the
                                        // root, not the root's own yaw. A child yaw of 90 gives
                                        // 90.
                                        _cloudP.RotateAngle.Y =
                                            -_go.transform.GetChild(0).localRotation.eulerAngles.y + 180;
                                    }
                                    
                                }

                                // Roll is cleared after whichever of the three yaw rules above was
                                // used.
                                _cloudP.RotateAngle.Z = 0;
                            }

                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 7 ", false);

                            //3D产品，涉及的材质信息
                            if (tempRoomProductDto.MakeupID != null && tempRoomProductDto.MakeupID != null &&
                                tempRoomProductDto.MakeupID.Length > 0)
                            {
                                // A non-numeric MakeupID throws and drops the product.
                                _cloudP.TextureID = long.Parse(tempRoomProductDto.MakeupID);
                            }

                            // When MakeupID is empty or zero, the product's default texture is
                            // used.
                            if (_cloudP.TextureID == 0)
                            {
                                // MakeupID "0" parses to 0 and is replaced here by the default
                                // texture for productID, as is an empty MakeupID.
                                _cloudP.TextureID =
                                    CSencesController.Instance.fnGetTextureIDByProductID(tempRoomProductDto.productID);
                            }

                            // Only the loutishigaoxian category gets a region, and only when its
                            // floor record names a product other than "0".
                            if (tempRoomProductDto.categoryID == (int)ProductTypes.loutishigaoxian && tempRoomProductDto.ProductFloor.ProductID != null &&
                                tempRoomProductDto.ProductFloor.ProductID != "0" &&
                                tempRoomProductDto.ProductFloor.ProductID.Length > 0)
                            {
                                if (_cloudP.ShiGaoXianRegion == null)
                                {
                                    _cloudP.ShiGaoXianRegion = new CloudRenderProductFloorDto();
                                }

                                // The region's texture comes from the floor record's own product,
                                // not from the main product.
                                _cloudP.ShiGaoXianRegion.InnerProductTextureID =
                                    CSencesController.Instance.fnGetTextureIDByProductID(tempRoomProductDto
                                        .ProductFloor.ProductID);
                                double _length = 0;
                                double _width = 0;
                                double _rotateUV = 0;
                                double _x = 0;
                                double _y = 0;
                                // Texture size and offset must each be exactly "a_b" and must not
                                // contain "Infinity". Otherwise they stay at 0.
                                if (tempRoomProductDto.ProductFloor.TexSize != null &&
                                    tempRoomProductDto.ProductFloor.TexSize.Split('_').Length == 2 &&
                                    !tempRoomProductDto.ProductFloor.TexSize.Contains("Infinity"))
                                {
                                    // "800_400" gives 800 and 400, while "800_400_2" has three
                                    // parts and leaves both at 0. Each part must also parse as a
                                    // number, or the product is dropped.
                                    _length = double.Parse(tempRoomProductDto.ProductFloor.TexSize.Split('_')[0]);
                                    _width = double.Parse(tempRoomProductDto.ProductFloor.TexSize.Split('_')[1]);
                                }

                                // TexAngle is copied as it stands. When it is 0, the default of 0
                                // is kept.
                                if (tempRoomProductDto.ProductFloor.TexAngle != 0)
                                {
                                    _rotateUV = tempRoomProductDto.ProductFloor.TexAngle;
                                }

                                if (tempRoomProductDto.ProductFloor.TexOffset != null &&
                                    tempRoomProductDto.ProductFloor.TexOffset.Split('_').Length == 2 &&
                                    !tempRoomProductDto.ProductFloor.TexOffset.Contains("Infinity"))
                                {
                                    _x = double.Parse(tempRoomProductDto.ProductFloor.TexOffset.Split('_')[0]);
                                    _y = double.Parse(tempRoomProductDto.ProductFloor.TexOffset.Split('_')[1]);
                                }

                                //此处楼地面、室高线、顶棚面、顶棚线、室顶线之前的 面域，panel显示都是h+s
                                _cloudP.ShiGaoXianRegion.Length = _length;
                                // The region values are sent unchanged, with no unit conversion
                                // here.
                                _cloudP.ShiGaoXianRegion.Width = _width;
                                _cloudP.ShiGaoXianRegion.UVRotate = _rotateUV;
                                _cloudP.ShiGaoXianRegion.TextureUVX = _x;
                                _cloudP.ShiGaoXianRegion.TextureUVY = _y;
                            }
                            
                            // Set on every 3D product the same way as on the flat path.
                            _cloudP.isCeilObj = tempRoomProductDto.categoryID == (int) ProductTypes.diaodingType1;

                            // This uses the non-short-circuit &, so both sides are always
                            // evaluated. The product is added only when ModelID is set and the
                            // object had a child to read transforms from.
                            if (tempRoomProductDto.ModelID!=null & is3DProductWillRender)
                            {
                                
                                // Added at most once. Unlike beams and columns, a furniture
                                // product never yields more than one entry.
                                cloudRender.Products.Add(_cloudP);
                            }

                        }
                     

                        // The root goes back under its original parent after either the beam
                        // branch or the furniture branch.
                        if (preGo != null)
                        {
                            _go.transform.parent = preGo.transform;
                        }
                        }
                    }
                    catch (Exception e)
                    {
                        // Only the exception message is logged, with no stack trace, and the loop
                        // continues with the next product.
                        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultProductData error = " + e.Message,false);
                    }
                       
                    

                }

                
            }
            // Written only when nothing escapes the loop. Failures caught inside a product's try
            // do not prevent it.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData end", false);
    }
}
