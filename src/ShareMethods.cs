/*
 * Static and instance helpers on the shared ShareMethods MonoBehaviour, working over the global
 * currentProgramData and the AccurateDrawCreateGObj.current drawing state. The first group
 * measures how far a tapped door, window or wall marker sits from a wall endpoint, rounds that
 * distance up and caches it. It also picks a room height by provider version and recolors 2D wall
 * objects through either an NGUI UITexture or a Renderer material. The rest handles products in
 * categories 22270 and 22260 attached to walls. It checks whether a product's realSize matches a
 * wall face's width and usable height, renumbers stacking layers per wall, and then places each
 * product's 3D object from its stored coordinate, offset forward by its layer.
 * setGuiZaoNiLayerByWallGUID must run before the positioning call, because the forward offset is
 * derived from the renumbered GuiZaoNiLayer values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// Returns the marking-line length for ontapGobjName. A cached value in displayWallLengthDic
    /// wins; otherwise it measures from a wall endpoint to a child marker of curTapObj in
    /// accurateDraw2DParent's local space, multiplies by furnitureScale, rounds up and caches
    /// through setWallDisplayLength. For example, a distance of 1.2 with a product of 120.3 after
    /// scaling returns 121. Paths that compute nothing return 0 without caching.
    /// </summary>
    public static int getSetDoorMarkingLine(string ontapGobjName)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine start");
		int _showValue = 0;
        if (currentProgramData.displayWallLengthDic != null && currentProgramData.displayWallLengthDic.ContainsKey(ontapGobjName))
        {
            _showValue = currentProgramData.displayWallLengthDic[ontapGobjName];
        }
        else
        {
            // A non-null double-face attachment takes the door/window path; otherwise the current
            // wall mark is measured.
            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {
                // Attachments that are not windows and have a null back GUID pass neither test, so
                // the result stays 0.
                if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == global::GaiaDrawingEnginee.Attachment.AttachmentType.Window ||
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null)
                {
                    // FrenchWindow and BayWindow reach this branch only when a back GUID is set,
                    // since the outer test lets only Window through without one.
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == global::GaiaDrawingEnginee.Attachment.AttachmentType.Window ||
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == global::GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow ||
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == global::GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine 11");
                        GameObject _1STransGObj = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
                        GameObject _2NDTransGObj = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "leftpoint");
                        // Assigning a Vector2 to localPosition keeps x and y and sets local z to
                        // 0.
                        _1STransGObj.transform.localPosition = new Vector2(_1STransGObj.transform.localPosition.x, _1STransGObj.transform.localPosition.y);
                        _2NDTransGObj.transform.localPosition = new Vector2(_2NDTransGObj.transform.localPosition.x, _2NDTransGObj.transform.localPosition.y);
                        Vector2 _AV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_2NDTransGObj.transform.position);

                        // InverseTransformPoint gives parent-local coordinates, and the Vector2
                        // conversion keeps only x and y.
                        Vector2 _BV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_1STransGObj.transform.position);
                        // The wall is found by the face GUID. Its start point's x and z are
                        // compared with the marker's x and y, so the wall plane is treated as the
                        // drawing plane.
                        global::GaiaDrawingEnginee.GaiaWall _WallA = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID);
                        Vector2 _WallAPoint1 = new Vector2(_WallA.StartingPoint.ToVector3().x, _WallA.StartingPoint.ToVector3().z);
                        Vector2 _WallAPoint2 = new Vector2(_WallA.EndingPoint.ToVector3().x, _WallA.EndingPoint.ToVector3().z);
                        // Measures from the wall's starting point to the "rightpoint" marker.
                        _showValue = Mathf.CeilToInt((Vector2.Distance(_WallAPoint1, _BV2)) * furnitureScale);
                        setWallDisplayLength(ontapGobjName, _showValue);
                    }
                    else
                    {
                        // Door-like attachments with a back wall: the distance is measured on the
                        // back face instead.
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine 22");
                        GameObject _1STransGObj = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
                        GameObject _2NDTransGObj = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "leftpoint");

                        // Saved so the temporary shift below can be undone once world positions
                        // are sampled.
                        Vector2 _1STransGObjPoint = _1STransGObj.transform.localPosition;
                        Vector2 _2NDTransGObjPoint = _2NDTransGObj.transform.localPosition;

                        // Both markers are moved down by the attachment width before sampling,
                        // e.g. local y 0.30 with width 0.24 is sampled at 0.06.
                        _1STransGObj.transform.localPosition = new Vector2(_1STransGObj.transform.localPosition.x, _1STransGObj.transform.localPosition.y - AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width);
                        _2NDTransGObj.transform.localPosition = new Vector2(_2NDTransGObj.transform.localPosition.x, _2NDTransGObj.transform.localPosition.y - AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width);

                        Vector2 _AV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_1STransGObj.transform.position);
                        Vector2 _BV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_2NDTransGObj.transform.position);
                        // Restores the markers so the visible object is unchanged after the
                        // measurement.
                        _1STransGObj.transform.localPosition = _1STransGObjPoint;
                        _2NDTransGObj.transform.localPosition = _2NDTransGObjPoint;
                        global::GaiaDrawingEnginee.GaiaWall _WallB = null;
                        // A back GUID of five characters or fewer skips the lookup, leaving 0
                        // uncached.
                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
                        {
                            _WallB = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID);
                            Vector2 _WallBPoint1 = new Vector2(_WallB.StartingPoint.ToVector3().x, _WallB.StartingPoint.ToVector3().z);
                            Vector2 _WallBPoint2 = new Vector2(_WallB.EndingPoint.ToVector3().x, _WallB.EndingPoint.ToVector3().z);
                            // Here _BV2 is the shifted "leftpoint", measured against the back
                            // wall's starting point.
                            _showValue = Mathf.CeilToInt((Vector2.Distance(_WallBPoint1, _BV2)) * furnitureScale);
                            setWallDisplayLength(ontapGobjName, _showValue);
                        }

                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine 33");
                GameObject _1STransGObj = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
                // The wall-mark path reads the "leftpointS" child rather than "leftpoint".
                GameObject _2NDTransGObj = GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.curTapObj, "leftpointS");

                _1STransGObj.transform.localPosition = new Vector2(_1STransGObj.transform.localPosition.x, _1STransGObj.transform.localPosition.y);
                _2NDTransGObj.transform.localPosition = new Vector2(_2NDTransGObj.transform.localPosition.x, _2NDTransGObj.transform.localPosition.y);
                Vector2 _AV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_2NDTransGObj.transform.position);
                Vector2 _BV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_1STransGObj.transform.position);


                global::GaiaDrawingEnginee.GaiaWall _WallA = null;
                // Needs curWallMark.Wall with a GUID longer than five characters; curWallMark
                // itself is used without a null check.
                if (AccurateDrawCreateGObj.current.curWallMark.Wall != null && AccurateDrawCreateGObj.current.curWallMark.Wall.GUID.Length > 5)
                {
                    _WallA = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(AccurateDrawCreateGObj.current.curWallMark.Wall.GUID);
                    Vector2 _WallAPoint1 = new Vector2(_WallA.StartingPoint.ToVector3().x, _WallA.StartingPoint.ToVector3().z);


                    Vector2 _WallAPoint2 = new Vector2(_WallA.EndingPoint.ToVector3().x, _WallA.EndingPoint.ToVector3().z);
                    float _lenth12 = 0;

                    // The second underscore-separated token of the name picks the end. For
                    // example, "mark_wall1" measures the left marker against the wall start, and
                    // "wall2" measures the right marker against the wall end. A name with no
                    // underscore throws, and any other token leaves the length at 0.
                    if(ontapGobjName.Split('_')[1] == "wall1")
					{
						_lenth12 = Vector2.Distance(_AV2, _WallAPoint1);
					}
					else if (ontapGobjName.Split('_')[1] == "wall2")
					{
						_lenth12 = Vector2.Distance(_BV2, _WallAPoint2);
					}

					// Unlike the attachment paths, this caches even a zero length.
					_showValue = Mathf.CeilToInt(_lenth12 * furnitureScale);
					setWallDisplayLength(ontapGobjName, _showValue);
				}
            }

        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getSetDoorMarkingLine end");

		return _showValue;

    }




    /// <summary>
    /// Provider version 1 always uses houseHeight. Other versions use RoomHeight divided by 1000
    /// (2800 gives 2.8) when the room is non-null and its height is non-zero, and houseHeight
    /// otherwise.
    /// </summary>
    public static float returnRoomHeight(RoomDto RoomDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnRoomHeight");
        float _roomH = (float)currentProgramData.houseHeight;
        if (currentProgramData.ProviderVersion == 1)
        {
            _roomH = (float)currentProgramData.houseHeight;
        }
        else
        {
            if (RoomDto != null && RoomDto.RoomHeight != 0)
            {
                _roomH = (float)RoomDto.RoomHeight / 1000;
            }
            else
            {
                _roomH = (float)currentProgramData.houseHeight;
            }
        }

        return _roomH;
    }

    /// <summary>
    /// On provider version 2, only objects with a UITexture are recolored, and either outcome of
    /// the wall check sets the same color. Other versions set the Renderer's material color when a
    /// Renderer exists.
    /// </summary>
    public static void Change2DWallGObjColor(GameObject _2DGObj, Color changeColor)
    {

        if (_2DGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Change2DWallGObjColor");
        if (currentProgramData.ProviderVersion == 2)
        {
            if (_2DGObj.GetComponent<UITexture>() != null)
            {
                // The wall is looked up by the object's name, so 2D wall objects are expected to
                // be named by their wall GUID.
                global::GaiaDrawingEnginee.GaiaWall _wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_2DGObj.name);
                if (_wall != null && !_wall.isSetted && currentProgramData.ProviderType == 2)
                {
                    _2DGObj.GetComponent<UITexture>().color = changeColor;
                }
                else
                {
                    _2DGObj.GetComponent<UITexture>().color = changeColor;
                }
            }
        }
        else
        {
            if (_2DGObj.transform.GetComponent<Renderer>() != null)
            {
                if (_2DGObj.transform.GetComponent<Renderer>().material != null)
                {
                    _2DGObj.transform.GetComponent<Renderer>().material.color = changeColor;
                }
            }
        }
    }

    /// <summary>
    /// Same recoloring as Change2DWallGObjColor, plus the UISprite colors of "Border1" and
    /// "Border2". The borders change only on the non-version-2 path and only when both children
    /// exist, so borderColor has no effect on version 2.
    /// </summary>
    public static void Change2DWallAndWallBorderGObjColor(GameObject _2DGObj, Color wallColor, Color borderColor)
    {

        if (_2DGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Change2DWallGObjColor");
        if (currentProgramData.ProviderVersion == 2)
        {
            if (_2DGObj.GetComponent<UITexture>() != null)
            {
                global::GaiaDrawingEnginee.GaiaWall _wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_2DGObj.name);
                if (_wall != null && !_wall.isSetted && currentProgramData.ProviderType == 2)
                {
                    _2DGObj.GetComponent<UITexture>().color = wallColor;
                }
                else
                {
                    _2DGObj.GetComponent<UITexture>().color = wallColor;
                }
            }
        }
        else
        {
            if (_2DGObj.transform.GetComponent<Renderer>() != null)
            {
                if (_2DGObj.transform.GetComponent<Renderer>().material != null)
                {
                    _2DGObj.transform.GetComponent<Renderer>().material.color = wallColor;

                    if (_2DGObj.transform.Find("Border1") != null && _2DGObj.transform.Find("Border2") != null)
                    {
                        GameObject _border1GObj = _2DGObj.transform.Find("Border1").gameObject;
                        GameObject _border2GObj = _2DGObj.transform.Find("Border2").gameObject;
                        // Each border child is assumed to carry a UISprite.
                        _border1GObj.GetComponent<UISprite>().color = borderColor;
                        _border2GObj.GetComponent<UISprite>().color = borderColor;
                    }

                }
            }
        }
    }




    /***************************************************************************    处理硅藻泥     ***********************************************************/
    public GameObject GetOnZhuZiMeshGObj(RoomProductDto _roomPro)
    {
        // Finds the mesh object a product sits on. It resolves the product by onZhuZiGUID (longer
        // than five characters), then searches that product's first child for onZhuZiMeshName. It
        // returns null if the GUID is short, the product is missing or has no children, or the
        // search finds nothing.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetOnZhuZiMeshGObj");
        GameObject _onZhuziMeshGObj = null;
        if (_roomPro != null && _roomPro.onZhuZiGUID != null && _roomPro.onZhuZiGUID.Length > 5)
        { 
            GameObject _onZhuZhuziGobj = GetProduct3DGObj(_roomPro.onZhuZiGUID);
            if (_onZhuZhuziGobj != null && _onZhuZhuziGobj.transform.childCount > 0)
            {
                _onZhuziMeshGObj = GetSubGameObjectBySubName(_onZhuZhuziGobj.transform.GetChild(0).gameObject, _roomPro.onZhuZiMeshName);
            }
        }

        return _onZhuziMeshGObj;
    }



    public List<Vector3> GetZhuZiMeshV3s(GameObject zhuZiMeshGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetZhuZiMeshV3s");
        // The object is detached and later re-parented; the default world-position-stays behaviour
        // keeps its world placement across both steps.
        GameObject _parentObj = zhuZiMeshGObj.transform.parent.gameObject;
        zhuZiMeshGObj.transform.parent = null;
        Mesh mesh = zhuZiMeshGObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> _rectangleV3s = new List<Vector3>();


        // Only the first four vertices are read, in world space, so the mesh must have at least
        // four. The list order follows the vertex order.
        Vector3 _p1 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[0]);
        Vector3 _p2 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[1]);
        Vector3 _p3 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[2]);
        Vector3 _p4 = zhuZiMeshGObj.transform.TransformPoint(mesh.vertices[3]);

        _rectangleV3s.Add(_p1);
        _rectangleV3s.Add(_p2);
        _rectangleV3s.Add(_p3);
        _rectangleV3s.Add(_p4);
        zhuZiMeshGObj.transform.parent = _parentObj.transform;

        return _rectangleV3s;
    }





    public List<Vector3> kuoZhanV3(List<Vector3> curV3s, int kuoZhanNum)
    { 
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("kuoZhanV3");
        // The expansion amount is passed to CadDrawHelp, and its KuozhanDuoBianXing result is
        // returned unchanged.
        global::GaiaDrawingEnginee.CadDrawHelp CAD = new global::GaiaDrawingEnginee.CadDrawHelp(null, kuoZhanNum);
        return CAD.KuozhanDuoBianXing(curV3s);
    }

    /// <summary>
    /// Returns true only when the product's realSize width is within 50 of the wall face's width in
    /// thousandths. Its height must also be within 50 of either the face's height (after
    /// subtracting any base and top trim) or the full house height. Null input or a rotated product
    /// returns false.
    /// </summary>
    public bool checkGuiZaoNiShangPinPuMan(RoomWallDto wallDto, RoomProductDto guiZaoNiShangPin)
    {
        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 111");
		bool _PuMan = false;
        if (wallDto == null || guiZaoNiShangPin == null)
        {
            return _PuMan;
        }
        // Any angle whose remainder is positive rejects, e.g. 90 or 450; 0 and 360 continue, and a
        // negative remainder such as -90 also continues.
        if (guiZaoNiShangPin.GuiZaoNiAngel % 360 > 0 )
        {
			return _PuMan;
        }
		shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 22");

		GameObject _wall3DGObj = GetWall3DGObj(wallDto);
        RoomDto zhuRoomDto = null;
        RoomDto fuRoomDto = null;
        // Fills the main and secondary rooms of the wall. The product's RoomDtoGuid then picks
        // face A or face B; if neither matches, width stays 0.
        Get2DWallMeshInRoom(wallDto, out zhuRoomDto, out fuRoomDto, 0);

        float _AWallWidth = 0; // A墙面 ，这个是特殊的值，ab墙面可能是 x或z距离
        float _houseHight = (float)currentProgramData.houseHeight;
        Vector3 _tanQiuCenter = Vector3.zero;


        int _cusNiZhaocehNum;
        int _cusNiGaocehNum;
        int _cusNi_houseHight;
		string[] nizhaodistinationSplit;

		if (zhuRoomDto != null && zhuRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid)
        {
            shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan AA");
            GameObject gameObject = GetSubGameObjectBySubName(_wall3DGObj, "WallMesh_A");
            if (gameObject == null)
            {
                return _PuMan;
            }
            MeshFilter mesh = gameObject.GetComponent<MeshFilter>();
            // Face width is the distance between vertices 2 and 3 of the WallMesh_A mesh, in
            // mesh-local coordinates.
            Vector3 _Point1 = mesh.mesh.vertices[2];
            Vector3 _Point2 = mesh.mesh.vertices[3];
            _AWallWidth = Vector3.Distance(_Point1, _Point2);
            Vector2 _centerPoint2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(_Point1.x, _Point1.z), new Vector2(_Point2.x, _Point2.z));
            _tanQiuCenter = new Vector3(_centerPoint2.x, 0, _centerPoint2.y);
            // Only an ID that parses to a non-zero integer counts as a fitted base trim. Its
            // height, divided by exceptNum, is removed from the usable height.
            if (wallDto.WallMeshATiJiaoXianID != null)
            {
                int tijiaoXianID = 0;
                if (Int32.TryParse(wallDto.WallMeshATiJiaoXianID, out tijiaoXianID))
                {
                    if (tijiaoXianID != 0)
                    {
                        _houseHight -= wallDto.WallMeshATiJiaoXianHeight / exceptNum;
                        _tanQiuCenter.y = wallDto.WallMeshATiJiaoXianHeight / exceptNum;
                    }
                }
            }
            // A non-zero top trim ID likewise lowers the usable height by its height over
            // exceptNum.
            if (wallDto.WallMeshADingXianID != null)
            {
                int _WallMeshADingXianID = 0;
                if (Int32.TryParse(wallDto.WallMeshADingXianID, out _WallMeshADingXianID))
                {
                    if (_WallMeshADingXianID != 0)
                    {
                        _houseHight -= wallDto.WallMeshADingXianHeight / exceptNum;
                    }
                }
            }
        } 
        else if (fuRoomDto != null && fuRoomDto.gUID == guiZaoNiShangPin.RoomDtoGuid)
        {
            shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan BB");
            GameObject gameObject = GetSubGameObjectBySubName(_wall3DGObj, "WallMesh_B");
            if (gameObject == null)
            {
                return _PuMan;
            }
            MeshFilter mesh = gameObject.GetComponent<MeshFilter>();
            Vector3 _Point1 = mesh.mesh.vertices[2];
            Vector3 _Point2 = mesh.mesh.vertices[3];
            _AWallWidth = Vector3.Distance(_Point1, _Point2);
            Vector2 _centerPoint2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(_Point1.x, _Point1.z), new Vector2(_Point2.x, _Point2.z));
            _tanQiuCenter = new Vector3(_centerPoint2.x, 0, _centerPoint2.y);
            if (wallDto.WallMeshBTiJiaoXianID != null)
            {
                int tijiaoXianID = 0;
                if (Int32.TryParse(wallDto.WallMeshBTiJiaoXianID, out tijiaoXianID))
                {
                    if (tijiaoXianID != 0)
                    {
                        _houseHight -= wallDto.WallMeshBTiJiaoXianHeight / exceptNum;
                        _tanQiuCenter.y = wallDto.WallMeshBTiJiaoXianHeight / exceptNum;
                    }
                }
            }
            if (wallDto.WallMeshBDingXianID != null)
            {
                int _WallMeshBDingXianID = 0;
                if (Int32.TryParse(wallDto.WallMeshBDingXianID, out _WallMeshBDingXianID))
                {
                    if (_WallMeshBDingXianID != 0)
                    {
                        _houseHight -= wallDto.WallMeshBDingXianHeight / exceptNum;
                    }
                }
            }
        }


        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 33");

        // Widths become whole thousandths rounded up, e.g. 3.2004 gives 3201.
        _cusNiZhaocehNum = (int)(Mathf.Ceil(_AWallWidth * 1000));

        _cusNiGaocehNum = (int)(Mathf.Ceil(_houseHight * 1000));
        _cusNi_houseHight = (int)(Mathf.Ceil((float)currentProgramData.houseHeight * 1000));
        nizhaodistinationSplit = guiZaoNiShangPin.realSize.Split('_');
		// realSize is read as width_?_height, with the middle token ignored. Tokens that are
		// missing or not integers make int.Parse throw. For example, 3180 against 3201 differs by
		// 21 and passes.
		if (Mathf.Abs(int.Parse(nizhaodistinationSplit[0]) - _cusNiZhaocehNum) < 50)
        {
            // With houseHeight 2.8 and a face reduced to 2.7, a height token of 2790 passes
            // through the full-height comparison.
            if (Mathf.Abs(int.Parse(nizhaodistinationSplit[2]) - _cusNiGaocehNum) < 50 || Mathf.Abs(int.Parse(nizhaodistinationSplit[2]) - _cusNi_houseHight) < 50)
            {
                _PuMan = true;
            }
        }


        shareMethods.AddLogStrMessage("checkGuiZaoNiShangPinPuMan 44");
        return _PuMan;
    }


    /// <summary>
    /// Renumbers the layers of live products in categories 22270 and 22260 on the wall, then
    /// repositions them. A stored layer of 0 is first written back as 1000000, so unlayered
    /// products sort last. For example, layers 0, 3, 3, 7 become 1, 2, 3, 4 with the former 0 last.
    /// GUIDs of five characters or fewer do nothing.
    /// </summary>
    public void setGuiZaoNiLayerByWallGUID(string wallGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLayerByWallGUID");

        if (wallGUID != null && wallGUID.Length > 5)
        {
            List<RoomProductDto> _RoomProList = new List<RoomProductDto>();
            foreach (RoomProductDto roomPro in currentProgramData.RoomProductDtoList)
            {
                if (roomPro != null && roomPro.DeleteStatus != 1)
                {
                    if (roomPro.categoryID == 22270 || roomPro.categoryID == 22260)
                    {
                        if (roomPro.wallGUID == wallGUID)
                        {
                            if (roomPro.GuiZaoNiLayer == 0)
                            {
                                roomPro.GuiZaoNiLayer = 1000000;
                            }
                            _RoomProList.Add(roomPro);
                        }
                    }
                }
            }

            // Each new item is swapped downward past larger layers. The list ends ascending by
            // GuiZaoNiLayer, and equal layers keep their collection order.
            for (int i = 1; i < _RoomProList.Count; i++)
            {
                int j = i - 1;
                int temp = i;
                for (; j >= 0; j--)
                {
                    if (_RoomProList[temp].GuiZaoNiLayer < _RoomProList[j].GuiZaoNiLayer)
                    {
                        //  交換數值
                        ChangeRoomProductValue(_RoomProList, temp, j);
                        temp = j;
                    }
                }
            }

            // Layers become 1..n with no gaps or duplicates, which the forward offsets rely on.
            for (int i = 0; i < _RoomProList.Count; i++)
            {
                _RoomProList[i].GuiZaoNiLayer = i + 1;
            }

            // Passing null for the product makes the call reposition every matching product on the
            // wall.
            setGuiZaoNiLocalPositionByWallGUID(wallGUID, null);
        }
    }

    /// <summary>
    /// Swaps the two list entries in place; both indices must be in range.
    /// </summary>
    private void ChangeRoomProductValue(List<RoomProductDto> roomProList, int indexA, int indexB)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeRoomProductValue");
        RoomProductDto temp = roomProList[indexA];
        roomProList[indexA] = roomProList[indexB];
        roomProList[indexB] = temp;
    }


    /// <summary>
    /// Places products from their stored "x_z" coordinate divided by exceptNum, with marginFloor as
    /// the height. A given product takes precedence and is moved forward by its layer over 500.
    /// Otherwise every live matching product on the wall moves forward by layer over 1000, plus
    /// layer over 230 more when it falls inside an outline around the wall.
    /// </summary>
    public void setGuiZaoNiLocalPositionByWallGUID(string wallGUID, RoomProductDto roomPro)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID");
        if (roomPro != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID roomPro != null ");
            GameObject gameObject = GetProduct3DGObj(roomPro.gUID);
            if (gameObject != null && !string.IsNullOrEmpty(roomPro.coordinate))
            {
                // float.Parse uses the current culture, and the coordinate needs at least two
                // underscore-separated tokens.
                float _realX = float.Parse(roomPro.coordinate.Split('_')[0]);
                float _realZ = float.Parse(roomPro.coordinate.Split('_')[1]);
                Vector3 newPosition = new Vector3(_realX / exceptNum, (float)roomPro.marginFloor / exceptNum, _realZ / exceptNum);
                gameObject.transform.localPosition = newPosition;
                // Translate moves along the object's own forward axis, so layer 3 shifts it 0.006
                // units.
                gameObject.transform.Translate(Vector3.forward * (roomPro.GuiZaoNiLayer / 500f));
            }
        }
        else if (wallGUID != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID wallGUID != null ");
            RoomWallDto wallDto = GetWallDataByGUID(wallGUID);
            GameObject _wall3DGObj = GetWall3DGObj(wallDto);
            if (wallDto != null && _wall3DGObj != null)
            {
                // Point order defines the polygon's edges, so swapping the third and fourth points
                // changes the outline that ContainsSimple tests.
                Vector2[] centerV2s = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(wallDto.MyBPV2(), wallDto.MyEPV2(),5);
                Vector2 _v1 = centerV2s[2];
                Vector2 _v2 = centerV2s[3];
                centerV2s[2] = _v2;
                centerV2s[3] = _v1;

                Dest.Math.Polygon2 plg = new Dest.Math.Polygon2(centerV2s);
                plg.UpdateEdges();
                foreach (RoomProductDto _roomPro in currentProgramData.RoomProductDtoList)
                {
                    if (_roomPro != null && _roomPro.DeleteStatus != 1)
                    {
                        if (_roomPro.categoryID == 22270 || _roomPro.categoryID == 22260)
                        {
                            if (_roomPro.wallGUID == wallGUID)
                            {
                                GameObject _roomProGObj = GetProduct3DGObj(_roomPro.gUID);
                                if (_roomProGObj != null && !string.IsNullOrEmpty(_roomPro.coordinate))
                                {
                                    float _realX = float.Parse(_roomPro.coordinate.Split('_')[0]);
                                    float _realZ = float.Parse(_roomPro.coordinate.Split('_')[1]);
                                    Vector3 newPosition = new Vector3(_realX / exceptNum, (float)_roomPro.marginFloor / exceptNum, _realZ / exceptNum);

                                    _roomProGObj.transform.localPosition = newPosition;

                                    _roomProGObj.transform.Translate(Vector3.forward * (_roomPro.GuiZaoNiLayer / 1000f));
                                    // The test uses the position after the first offset, scaled by
                                    // 100 to match the wall's coordinates. For example, layer 2
                                    // first moves 0.002, then about 0.0087 more if inside.
                                    if (plg.ContainsSimple(new Vector2(_roomProGObj.transform.localPosition.x * 100, _roomProGObj.transform.localPosition.z * 100)))
                                    {
                                        _roomProGObj.transform.Translate(Vector3.forward * (_roomPro.GuiZaoNiLayer / 230f));
                                    }
                                }
                            }
                        }
                    }
                }

            }

        }

    }
}
