/*
 * Edits the selected light or product in the 3D house view: it resets, nudges, rotates, copies and
 * deletes lights, draws one dimension line from the selected object to a wall or the floor, and
 * stretches a feature-wall product to fill its wall. These methods share state through static
 * fields: ShareMethods.curClickLight, ShareMethods.currentClickRoomGUID,
 * CHouse3D.cHouse3D.currentChooseProduct and the single reusable line object
 * GlobalObject.weiTiao3DLine. DisplayCur3DObjectMarginLine turns a numeric type into a direction
 * string and calls refreshCur3DObjectMarginLine. That method projects the object's edge onto the
 * room plan through CalculateIntersectionPoint, places the line mesh and its number label, then
 * refreshes the walls after a delay. Light edits write new values into the room's LightDto and
 * apply them to the scene transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using static LuaScriptData;
using Agora.Util;
using UniGLTF;
using DestMath;
using LightJson;
using Unity.Collections;
using LantaviaUnityShare;

public partial class ChangeProduct:MonoBehaviour
{
    #region 灯
    #region 重置灯光属性
    /// <summary>
    /// Resets the clicked light's stored properties by calling loadDefJsonStr on its DTO. Nothing
    /// happens unless a light is currently clicked.
    /// </summary>
    public void lightReset()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("lightReset start");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            // The light's GameObject name is used as the key to find its LightDto in the current
            // room. A missing DTO simply skips the reset.
            LightDto lightDto = ShareMethods.getLightByName(room, ShareMethods.curClickLight.name);
            if (lightDto != null)
            {
                lightDto.loadDefJsonStr();
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("lightReset end");
        }
    }
    #endregion
    #endregion

    #region 显示围条线（包括一维围条线数字）

    #region 显示围条线
    public void DisplayCur2DObjectMarginLine(int type)
    {
    }

    /// <summary>
    /// Maps the UI type code to a direction and redraws the margin line. 1 means "left", 2 means
    /// "up" and 3 means "ding" (vertical, down to the floor); any other value falls back to "left".
    /// A clicked light takes precedence over a chosen product.
    /// </summary>
    public void DisplayCur3DObjectMarginLine(int type)
    {
        if (ShareMethods.curClickLight == null && CHouse3D.cHouse3D.currentChooseProduct == null)
        {
            return;
        }
        // For a light, the measured object is its first child, and isLight is set so
        // refreshCur3DObjectMarginLine uses the light's axis conventions and parent depth.
        if (ShareMethods.curClickLight != null)
        {
            string str = "left";
            switch (type)
            {
                case 1:
                    str = "left";
                    break;
                case 2:
                    str = "up";
                    break;
                case 3:
                    str = "ding";
                    break;
            }
            refreshCur3DObjectMarginLine(ShareMethods.curClickLight.transform.GetChild(0).gameObject, str, true);
            // Returning here means the product branch is never reached while a light is clicked,
            // even if a product is also chosen.
            return;
        }
        if (CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            // The product's info lives on a descendant named "Furniture_XNT" under the product's
            // first child. Without it no line is drawn.
            GameObject temp = ShareMethods.GetSubGameObjectBySubName(CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject, "Furniture_XNT");
            if (temp != null)
            {
                if (temp.GetComponent<FurnitureInfo3D>() != null)
                {
                    FurnitureInfo3D tempInfo = (FurnitureInfo3D)temp.GetComponent<FurnitureInfo3D>();
                    // The line is drawn only when proSort matches none of the listed
                    // ProduceSortList categories. For any listed category the method returns
                    // without changing the current line.
                    if (tempInfo.dtoParms.proSort != ProduceSortList.default3DWallParentID)
                    {
                        if (tempInfo.dtoParms.proSort != ProduceSortList.defaultGuaHuaID)
                        {
                            if (tempInfo.dtoParms.proSort != ProduceSortList.defaultChuangLianID)
                            {
                                if (tempInfo.dtoParms.proSort != ProduceSortList.defaultMenID)
                                {
                                    if (tempInfo.dtoParms.proSort != ProduceSortList.defaultChuangID)
                                    {
                                        if (tempInfo.dtoParms.proSort != ProduceSortList.defaultLuoDiChuangID)
                                        {
                                            if (tempInfo.dtoParms.proSort != ProduceSortList.defaultWallHole)
                                            {
                                                if (tempInfo.dtoParms.proSort != ProduceSortList.defaultWallDengID)
                                                {
                                                    if (tempInfo.dtoParms.proSort != ProduceSortList.defaultPinHua)
                                                    {
                                                        if (tempInfo.dtoParms.proSort != ProduceSortList.defaultZhengQiang)
                                                        {
                                                            if (tempInfo.dtoParms.proSort != ProduceSortList.defaultZaoXinQiang)
                                                            {
                                                                if (tempInfo.dtoParms.proSort != ProduceSortList.defultYangTai)
                                                                {
                                                                    if (tempInfo.dtoParms.proSort != ProduceSortList.defaultShiGaoXian)
                                                                    {
                                                                        if (tempInfo.dtoParms.proSort != ProduceSortList.defaultGuiZaoNiChanPin)
                                                                        {
                                                                            string str = "left";
                                                                            switch (type)
                                                                            {
                                                                                case 1:
                                                                                    str = "left";
                                                                                    break;
                                                                                case 2:
                                                                                    str = "up";
                                                                                    break;
                                                                                case 3:
                                                                                    str = "ding";
                                                                                    break;
                                                                            }
                                                                            refreshCur3DObjectMarginLine(temp, str);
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
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that waits 0.3 seconds and then calls SetCameraAndControl(false). That turns off
    /// camera orbiting and gives input back to the tap, drag, long-press and finger-down handlers.
    /// </summary>
    IEnumerator WaitRotate()
    {
        yield return new WaitForSeconds(0.3f);
        SetCameraAndControl(false);
    }

    /// <summary>
    /// Switches input between camera orbiting and object gestures. With true, TBOrbit on the 3D
    /// camera is enabled and every gesture component on the "CHouse3D" object and the camera is
    /// disabled. With false the reverse holds, so the two groups are never enabled at the same
    /// time.
    /// </summary>
    public void SetCameraAndControl(bool isTrue)
    {
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = isTrue;
        // Each call looks up the "CHouse3D" object by name, so that object must exist in the scene
        // when this runs.
        GameObject chouse3D = GameObject.Find("CHouse3D");
        TapRecognizer[] tapRecognizers = chouse3D.GetComponents<TapRecognizer>();
        if (tapRecognizers != null)
        {
            for (int i = 0; i < tapRecognizers.Length; i++)
            {
                tapRecognizers[i].enabled = !isTrue;
            }
        }

        DragRecognizer[] dragRecognizers = chouse3D.GetComponents<DragRecognizer>();
        if (dragRecognizers != null)
        {
            for (int i = 0; i < dragRecognizers.Length; i++)
            {
                dragRecognizers[i].enabled = !isTrue;
            }
        }

        LongPressRecognizer[] LongPressRecognizers = chouse3D.GetComponents<LongPressRecognizer>();
        if (LongPressRecognizers != null)
        {
            for (int i = 0; i < LongPressRecognizers.Length; i++)
            {
                LongPressRecognizers[i].enabled = !isTrue;
            }
        }

        FingerDownDetector[] fingers = chouse3D.GetComponents<FingerDownDetector>();
        if (fingers != null)
        {
            for (int i = 0; i < fingers.Length; i++)
            {
                fingers[i].enabled = !isTrue;
            }
        }

        // The camera carries its own drag and pinch recognizers, separate from those on CHouse3D.
        // They are toggled the same way so orbiting and camera gestures don't both respond.
        DragRecognizer[] DragRecognizers = GlobalObject.camera3D.GetComponents<DragRecognizer>();
        if (DragRecognizers != null)
        {
            for (int i = 0; i < DragRecognizers.Length; i++)
            {
                DragRecognizers[i].enabled = !isTrue;
            }
        }

        PinchRecognizer[] PinchRecognizers = GlobalObject.camera3D.GetComponents<PinchRecognizer>();
        if (PinchRecognizers != null)
        {
            for (int i = 0; i < PinchRecognizers.Length; i++)
            {
                PinchRecognizers[i].enabled = !isTrue;
            }
        }

    }



    /// <summary>
    /// Hides the shared 3D margin line if it has been created. The line object is reused, so it is
    /// hidden rather than destroyed.
    /// </summary>
    public void Close3DMarginLine()
    {
        if (GlobalObject.weiTiao3DLine != null)
        {
            GlobalObject.weiTiao3DLine.SetActive(false);
        }
    }

    public void Close2DMarginLine()
    {
        GlobalObject.weiTiao2DLine.SetActive(false);
    }

    /// <summary>
    /// Coroutine that waits 0.2 seconds after a margin line is drawn and then calls
    /// CHouse3D.cHouse3D.RefulshWall(true).
    /// </summary>
    IEnumerator displayMarginRefulshWall()
    {
        yield return new WaitForSeconds(0.2f);
        CHouse3D.cHouse3D.RefulshWall(true);
    }

    /// <summary>
    /// Draws the shared margin line for currentObj in one direction. "up" and "left" cast a probe
    /// on the floor plan to the first matching wall, and "ding" runs straight down to floor level.
    /// It also sets the number label to the measured length. A null object or an object with no
    /// parent returns at once, because the light and product branches read the parent's (or
    /// grandparent's) height.
    /// </summary>
    public void refreshCur3DObjectMarginLine(GameObject currentObj, string name, bool isLight = false)
    {
        if (currentObj == null || currentObj.transform.parent == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 11 name = " + name);
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        GameObject currentMesh = currentObj;
        // CHouse3D_Drag.tmpTransform is a shared helper transform. It is given the object's
        // rotation so that TransformDirection turns object-local half-sizes into world offsets.
        // Its position is then set to the object's pivot, overwriting the bounds centre assigned
        // just before.
        Transform tmpTran = CHouse3D_Drag.tmpTransform.transform;
        tmpTran.rotation = currentObj.transform.rotation;
        // A disabled collider reports empty bounds. The collider is therefore enabled just long
        // enough to read its size, and its previous state is restored at the end of the method.
        bool tmpEnable = currentMesh.GetComponent<BoxCollider>().enabled;
        currentMesh.GetComponent<BoxCollider>().enabled = true;
        Vector3 size = currentMesh.GetComponent<BoxCollider>().bounds.size;
        Bounds meshBounds = currentMesh.GetComponent<Renderer>().bounds;
        tmpTran.position = meshBounds.center;
        Vector3 leftEnd = Vector3.zero;
        leftEnd = currentObj.transform.position;
        tmpTran.position = leftEnd;
        // These are fixed far points, not directions. The "up" probe runs from the edge point to
        // (0,0,1000) and the "left" probe to (-1000,0,0). Only walls crossing that segment can be
        // found.
        Vector3 downEnd = Vector3.forward * 1000;
        Vector3 upEnd = Vector3.left * 1000;
        bool upIsFinded = false;
        bool downIsFinded = false;
        ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 22");
        // The line is hidden first, so an unknown direction name leaves it hidden.
        GlobalObject.weiTiao3DLine.SetActive(false);
        if (name == "up")
        {
            Vector3 leftEnd1 = Vector3.zero;
            // Lights measure "up" from their local Z half-extent, while products use the local Y
            // half-extent. The two kinds of model are laid out on different local axes.
            if (isLight)
            {
                leftEnd1 = tmpTran.position +
                              tmpTran.TransformDirection(0, 0, size.z / 2);
            }
            else
            {
                leftEnd1 = tmpTran.position +
              tmpTran.TransformDirection(0, size.z / 2, 0);
            }
            downEnd = CalculateIntersectionPoint(room, leftEnd1,
            downEnd, "up", out upIsFinded);
            Vector3 _drawStartPoint = leftEnd1;
            Vector3 _drawEndPoint = downEnd;
            Vector3 markLineBeginAndEndCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_drawStartPoint, _drawEndPoint);
            float markLineBeginAndEndLong = Mathf.Abs(Vector3.Distance(_drawStartPoint, _drawEndPoint));
            // The label is the line length in plan units times 10, rounded up. For example, if
            // exceptNum were 100, a length of 0.2534 gives ceil(253.4) = 254.
            DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(markLineBeginAndEndLong * ShareMethods.exceptNum * 10), _drawStartPoint);
            GlobalObject.weiTiao3DLine.SetActive(true);
            GlobalObject.weiTiao3DLine.transform.localPosition = markLineBeginAndEndCenterPoint;
            // The line mesh is stretched along X to the measured length relative to
            // default3DMarkLineSize, with a fixed thickness and depth of 5 and 0.5. A 90° yaw then
            // aligns it with the "up" probe.
            GlobalObject.weiTiao3DLine.transform.localScale = new Vector3(markLineBeginAndEndLong * ShareMethods.exceptNum / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5f, 0.5f);
            GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            if (isLight)
            {
                // The line is lifted to the object's height. For a light this is the parent's
                // local Y. For a product it is the grandparent's local Y plus 0.01, which keeps
                // the line just above that level.
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x, currentObj.transform.parent.transform.localPosition.y, GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }
            else
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x, currentObj.transform.parent.parent.transform.localPosition.y + 0.01f, GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }
        }
        else if (name == "left")
        {
            Vector3 rightEnd1 = Vector3.zero;
            // Lights measure from the negative X edge and products from the positive X edge.
            // Either way the probe starts at the side edge, not the centre.
            if (isLight)
            {
                rightEnd1 = tmpTran.position +
            tmpTran.TransformDirection(-size.x / 2, 0, 0);
            }
            else
            {
                rightEnd1 = tmpTran.position +
              tmpTran.TransformDirection(size.x / 2, 0, 0);
            }
            upEnd = CalculateIntersectionPoint(room, rightEnd1,
                                       upEnd, "left", out downIsFinded);
            Vector3 _drawStartPoint = rightEnd1;
            Vector3 _drawEndPoint = upEnd;

            Vector3 markLineBeginAndEndCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_drawStartPoint, _drawEndPoint);
            float markLineBeginAndEndLong = Mathf.Abs(Vector3.Distance(_drawStartPoint, _drawEndPoint));
            DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(markLineBeginAndEndLong * ShareMethods.exceptNum * 10), rightEnd1);
            GlobalObject.weiTiao3DLine.SetActive(true);
            GlobalObject.weiTiao3DLine.transform.localPosition = markLineBeginAndEndCenterPoint;
            GlobalObject.weiTiao3DLine.transform.localScale = new Vector3(markLineBeginAndEndLong * ShareMethods.exceptNum / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5f, 0.5f);
            // No rotation is applied for "left", so the unit-length line lies along world X,
            // matching the probe toward (-1000,0,0).
            GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            if (isLight)
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x, currentObj.transform.parent.transform.localPosition.y, GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }
            else
            {
                GlobalObject.weiTiao3DLine.transform.localPosition = new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x, currentObj.transform.parent.parent.transform.localPosition.y + 0.01f, GlobalObject.weiTiao3DLine.transform.localPosition.z);
            }
        }
        else if (name == "ding")
        {
            Vector3 topEnd = Vector3.zero;
            Vector3 downEnd1 = Vector3.zero;
            // "ding" takes the height directly from the holder's local position and drops it to y
            // = 0 at the same x and z. No wall search is done.
            if (isLight)
            {
                topEnd = currentObj.transform.parent.transform.localPosition;
                downEnd1 = new Vector3(topEnd.x, 0, topEnd.z);
            }
            else
            {
                topEnd = currentObj.transform.parent.parent.transform.localPosition;
                downEnd1 = new Vector3(topEnd.x, 0, topEnd.z);
            }
            Vector3 _drawStartPoint = topEnd;
            Vector3 _drawEndPoint = downEnd1;

            Vector3 markLineBeginAndEndCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(_drawStartPoint, _drawEndPoint);
            float markLineBeginAndEndLong = Mathf.Abs(Vector3.Distance(_drawStartPoint, _drawEndPoint));
            DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(markLineBeginAndEndLong * ShareMethods.exceptNum * 10), topEnd);
            GlobalObject.weiTiao3DLine.SetActive(true);
            GlobalObject.weiTiao3DLine.transform.localPosition = markLineBeginAndEndCenterPoint;
            GlobalObject.weiTiao3DLine.transform.localScale = new Vector3(markLineBeginAndEndLong * ShareMethods.exceptNum / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5f, 0.5f);
            // A 90° roll turns the line upright so it spans from the floor to the object.
            GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
        }
        ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 33");
        // Restores the collider's original enabled state, which was changed only to read valid
        // bounds.
        currentMesh.GetComponent<BoxCollider>().enabled = tmpEnable;
        StartCoroutine(displayMarginRefulshWall());
    }

    /// <summary>
    /// Finds where the probe segment from proStartV3 to proEndV3 first crosses a suitable wall in
    /// the room's 2D plan. The plan works in x and z scaled by exceptNum. The result is pulled back
    /// by the wall thickness and converted to a 3D point at the start's height. If the room is null
    /// or deleted, or nothing is hit, the start point itself is returned, which gives a zero-length
    /// line.
    /// </summary>
    private Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, out bool haveIntersection)
    {
        haveIntersection = false;
        if (_room == null || _room.DeleteStatus == (int)BaseDataModel.DeleteStatusEnum.Deleted)
        {
            return proStartV3;
        }
        Vector2 retV2 = new Vector2(proStartV3.x * ShareMethods.exceptNum, proStartV3.z * ShareMethods.exceptNum);
        // Walls are checked in WallGUIDList order, and the loop stops at the first intersecting
        // one, not the nearest. Deleted walls and walls with missing or deleted endpoints are
        // skipped.
        List<string> _drawWallList = _room.WallGUIDList;
        for (int i = 0; i < _drawWallList.Count; i++)
        {
            RoomWallDto temp = ShareMethods.GetWallDataByGUID(_drawWallList[i]);
            if (temp != null && temp.DeleteStatus != (int)BaseDataModel.DeleteStatusEnum.Deleted)
            {
                RoomPointDto start = null;
                RoomPointDto end = null;
                ShareMethods.GetWallBeginAndEndPoint(temp, out start, out end);
                if (start != null && end != null)
                {
                    if (start.DeleteStatus != (int)BaseDataModel.DeleteStatusEnum.Deleted && end.DeleteStatus != (int)BaseDataModel.DeleteStatusEnum.Deleted)
                    {
                        Vector2 _stPoint = start.MyV2();
                        Vector2 _endPoint = end.MyV2();
                        Vector2 roomWallIntersectionPoint = Vector2.zero;
                        int _lineIsIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(_stPoint, _endPoint, new Vector2(proStartV3.x * ShareMethods.exceptNum, proStartV3.z * ShareMethods.exceptNum), new Vector2(proEndV3.x * ShareMethods.exceptNum, proEndV3.z * ShareMethods.exceptNum), out roomWallIntersectionPoint);
                        // hudu is compared with degree limits, and the checks below treat it as
                        // the wall's direction angle in degrees.
                        float hudu = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_stPoint, _endPoint);
                        // Walls within 45° of horizontal (near 0° or 180°) are ignored for
                        // "left"/"right" probes, and the remaining, near-vertical walls are
                        // ignored for "up"/"down". Each probe can therefore only stop on walls
                        // roughly across its path.
                        if (hudu < 45 | (hudu < 225 && hudu > 135) | (hudu > 315))
                        {
                            if (fangxiang == "left")
                            {
                                continue;
                            }
                            if (fangxiang == "right")
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (fangxiang == "up")
                            {
                                continue;
                            }
                            if (fangxiang == "down")
                            {
                                continue;
                            }
                        }
                        float _offX = 0;
                        float _offY = 0;
                        // The thickness is projected onto the probe's axis: along X it is divided
                        // by the sine of the wall angle, and along Y by the cosine. 0.0174532924
                        // is π/180, which converts degrees to radians. For example, a wall at 90°
                        // with thickness 24 gives _offX = 24, so a hit at x = 500 becomes 476.
                        if (fangxiang == "left" || fangxiang == "right")
                        {
                            _offX = (float)temp.thickness / Mathf.Sin((0.0174532924F) * hudu);
                        }
                        else
                        {
                            _offY = (float)temp.thickness / Mathf.Cos((0.0174532924F) * hudu);
                        }
                        if (_lineIsIntersection == (int)IntersectionLinesType.LineIntersection)
                        {
                            haveIntersection = true;
                            // The Vector3 built here is implicitly converted to Vector2, so only
                            // the offset x and y reach retV2.
                            retV2 = new Vector3(roomWallIntersectionPoint.x - _offX, roomWallIntersectionPoint.y + _offY, ShareMethods.default2DZNum);
                            break;
                        }
                    }
                }
            }
        }
        // The result is scaled back from plan units to scene units. Plan y becomes scene z, and
        // the height is kept from proStartV3.
        return new Vector3(retV2.x / ShareMethods.exceptNum, proStartV3.y, retV2.y / ShareMethods.exceptNum);
    }

    #endregion
    //围条线，旋转
    public void WeiTiaoOrXuanZhuanLight(string value)
    {
        // Applies one nudge to the clicked light from a JSON request. Type 1 moves it (x, height
        // or z) and type 2 rotates it, with action "add" or "sub" by num. The request is ignored
        // unless its GUID matches the clicked light's name.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight start");
        WeiTiaoOrXuanZhuanLightDto weiTiaoOrXuanZhuanLightDto = JsonConvert.DeserializeObject<WeiTiaoOrXuanZhuanLightDto>(value);
        if (ShareMethods.curClickLight == null || ShareMethods.curClickLight.name != weiTiaoOrXuanZhuanLightDto.GUID)
        {
            return;
        }
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto lightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
        if (weiTiaoOrXuanZhuanLightDto.type == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight 1");
            // The light's coordinate is stored as "x_z" in plan units, so temp[1] (held in y) is
            // the scene's z axis. Height is kept separately in marginFloor.
            string[] temp = lightDto.coordinate.Split('_');
            float x = float.Parse(temp[0]);
            float y = float.Parse(temp[1]);
            float up = (float)lightDto.marginFloor;
            if (weiTiaoOrXuanZhuanLightDto.action == "add")
            {
                switch (weiTiaoOrXuanZhuanLightDto.zhouXiang)
                {
                    case "x":
                        // Horizontal steps are divided by furnitureScale before being added to
                        // plan coordinates. Height steps are added to marginFloor as-is, and
                        // furnitureScale is divided out when converting to scene units below.
                        x += weiTiaoOrXuanZhuanLightDto.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        up += weiTiaoOrXuanZhuanLightDto.num;
                        break;
                    case "z":
                        y += weiTiaoOrXuanZhuanLightDto.num / ShareMethods.furnitureScale;
                        break;
                }
            }
            else if (weiTiaoOrXuanZhuanLightDto.action == "sub")
            {
                switch (weiTiaoOrXuanZhuanLightDto.zhouXiang)
                {
                    case "x":
                        x -= weiTiaoOrXuanZhuanLightDto.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        up -= weiTiaoOrXuanZhuanLightDto.num;
                        break;
                    case "z":
                        y -= weiTiaoOrXuanZhuanLightDto.num / ShareMethods.furnitureScale;
                        break;
                }
            }
            // marginFloor is written back straight away. The coordinate and transform below change
            // only on the raycast branch.
            lightDto.marginFloor = up;
            // Converts the plan coordinate and height to a local scene position by dividing by
            // exceptNum, and the height also by furnitureScale.
            Vector3 downPoint = new Vector3(x / ShareMethods.exceptNum,
                                up / ShareMethods.exceptNum / ShareMethods.furnitureScale,
                                y / ShareMethods.exceptNum);

            bool isOK = true;
            // Casts a ray straight down from the candidate point, up to 10000 units. The new
            // coordinate and transform position are applied only when one of the hits is an object
            // named "LightRange".
            RaycastHit[] raycastHits = Physics.RaycastAll(downPoint, Vector3.down, 10000);
            foreach (RaycastHit _r_h in raycastHits)
            {
                if (_r_h.transform != null && _r_h.transform.name == "LightRange")
                {
                    isOK = false;
                    break;
                }
            }
            if (!isOK)
            {
                lightDto.coordinate = x.ToString() + "_" + y.ToString();
                ShareMethods.curClickLight.transform.localPosition = downPoint;
            }

            // The 3D arrow follows the light's current local position, whether or not the move was
            // applied.
            GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;
            // The codes passed match the type codes used in DisplayCur3DObjectMarginLine: x→1
            // (left), z→2 (up), y→3 (ding).
            switch (weiTiaoOrXuanZhuanLightDto.zhouXiang)
            {
                case "x":
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
                    break;
                case "y":
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(3);
                    break;
                case "z":
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
                    break;
                default: break;
            }
        }
        else if (weiTiaoOrXuanZhuanLightDto.type == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight 2");
            if (weiTiaoOrXuanZhuanLightDto.action == "add")
            {
                switch (weiTiaoOrXuanZhuanLightDto.zhouXiang)
                {
                    case "x":
                        lightDto.angleX += weiTiaoOrXuanZhuanLightDto.num;
                        break;
                    case "y":
                        lightDto.angle += weiTiaoOrXuanZhuanLightDto.num;
                        break;
                    case "z":
                        lightDto.angleZ += weiTiaoOrXuanZhuanLightDto.num;
                        break;
                }
            }
            else if (weiTiaoOrXuanZhuanLightDto.action == "sub")
            {
                switch (weiTiaoOrXuanZhuanLightDto.zhouXiang)
                {
                    case "x":
                        lightDto.angleX -= weiTiaoOrXuanZhuanLightDto.num;
                        break;
                    case "y":
                        lightDto.angle -= weiTiaoOrXuanZhuanLightDto.num;
                        break;
                    case "z":
                        lightDto.angleZ -= weiTiaoOrXuanZhuanLightDto.num;
                        break;
                }
            }

            // Rotation is applied to the light's first child, not the light object. The Euler
            // order is angleX, angle (yaw) and angleZ, taken from the updated DTO.
            ShareMethods.curClickLight.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)lightDto.angleX, (float)lightDto.angle, (float)lightDto.angleZ));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight end");
    }
    //旋转光源角度
    public void rotateLight(ChangeLightDto changeLightDto)
    {
        // Sets the clicked light's stored angle and rolls the light object itself about Z by that
        // angle. Type 2 of WeiTiaoOrXuanZhuanLight instead uses angle as yaw on the first child. A
        // light must be clicked, because its name is read without a null check.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("rotateLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto lightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
        lightDto.angle = changeLightDto.angle;
        ShareMethods.curClickLight.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (float)changeLightDto.angle));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("rotateLight end");
    }
    //复制灯光
    public void copyLight()
    {
        // Duplicates the clicked light with a new GUID, offset along plan x by its own width, and
        // creates its scene object. In HomeMode the copy goes into the program-wide addLightList;
        // otherwise it goes into the current room's list and needs that room to exist.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("copyLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto lightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
        if (lightDto != null)
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                LightDto tempModel = (LightDto)lightDto.Clone();
                tempModel.GUID = System.Guid.NewGuid().ToString();
                string[] tempS = tempModel.coordinate.Split('_');
                // The offset is the first size component divided by furnitureScale and truncated
                // to int. For example, a size starting "600" with a furnitureScale of 10 shifts
                // the copy's x by 60.
                int _someOffset = (int)(float.Parse(tempModel.size.Split('_')[0]) / ShareMethods.furnitureScale);
                float nowX = float.Parse(tempS[0]) + _someOffset;
                tempModel.coordinate = nowX.ToString() + "_" + tempS[1];
                ShareMethods.currentProgramData.addLightList.Add(tempModel);
                // Passing null as the first argument makes CreateLightByLightDto create the object
                // from the DTO alone.
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, tempModel);
            }
            else
            {
                if(roomDto != null)
                {
                    LightDto tempModel = (LightDto)lightDto.Clone();
                    tempModel.GUID = System.Guid.NewGuid().ToString();
                    string[] tempS = tempModel.coordinate.Split('_');
                    int _someOffset = (int)(float.Parse(tempModel.size.Split('_')[0]) / ShareMethods.furnitureScale);
                    float nowX = float.Parse(tempS[0]) + _someOffset;
                    tempModel.coordinate = nowX.ToString() + "_" + tempS[1];
                    roomDto.addLightList.Add(tempModel);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, tempModel);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("copyLight end");
    }
    //删除灯光
    public void deleteLight()
    {
        // Removes the clicked light's DTO from the program-wide list in HomeMode, or from the
        // current room's list otherwise. It then clears the selection, destroys the light object
        // and hides the 3D arrow.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteLight start");
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            foreach (var temp in ShareMethods.currentProgramData.addLightList)
            {
                if (temp.GUID == ShareMethods.curClickLight.name)
                {
                    // The break right after Remove is required: continuing a foreach over a list
                    // that has just been modified would throw.
                    ShareMethods.currentProgramData.addLightList.Remove(temp);
                    CHouse3D.cHouse3D.clearTapOneSelectLight();
                    GameObject.Destroy(ShareMethods.curClickLight);
                    ShareMethods.curClickLight = null;
                    GlobalObject.threeDJianTou.SetActive(false);
                    break;
                }
            }
        }
        else
        {
            if(roomDto!=null)
            {
                foreach (var temp in roomDto.addLightList)
                {
                    if (temp.GUID == ShareMethods.curClickLight.name)
                    {
                        roomDto.addLightList.Remove(temp);
                        CHouse3D.cHouse3D.clearTapOneSelectLight();
                        GameObject.Destroy(ShareMethods.curClickLight);
                        ShareMethods.curClickLight = null;
                        GlobalObject.threeDJianTou.SetActive(false);
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteLight end");
    }
    //充满墙--造型墙
    public void chongMan3DZaoXingQiang(GameObject _3DGObj)
    {
        // Stretches a feature-wall product to cover its whole wall. Width becomes the wall length,
        // height becomes the room height and depth is kept. The product is centred on the wall
        // face belonging to its own room, and its realSize and coordinate are updated. The product
        // GUID is the part of the object's name before the first '_'.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang start");
        if (_3DGObj == null)
        {
            return;
        }
        RoomProductDto pdTemp = ShareMethods.GetProductDataByGUID(_3DGObj.name.Split('_')[0]);
        if (pdTemp == null)
        {
            return;
        }
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(pdTemp.wallGUID);
        if(wallDto == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前造型墙没在墙壁上,不支持充满墙操作", 0);
            return;
        }
        RoomDto roomDto = null;
        // The room used for the height is the wall's A-side room if set, otherwise its B-side
        // room. If both are empty, roomDto stays null when passed to returnRoomHeight.
        if (!String.IsNullOrEmpty(wallDto.WallmeshARoomGuid))
            roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.WallmeshARoomGuid);
        else if (!String.IsNullOrEmpty(wallDto.WallmeshBRoomGuid))
            roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.WallmeshBRoomGuid);
        if(ShareMethods.is3D)
        {
            // In 3D mode the undo entry is recorded before any size or position is changed.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, pdTemp);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang 2");
        GameObject curWall = ShareMethods.getWallObjectByGUID(pdTemp.wallGUID);
        RoomPointDto start = null;
        RoomPointDto end = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out start, out end);
        if (start == null || end == null)
        {
            return;
        }
        float defaultLength = Vector2.Distance(start.MyV2(), end.MyV2());
        // Both size strings are ordered width_depth_height, which is why height uses index 2 and
        // depth index 1 in the scale factors below.
        string[] orginaSplit = pdTemp.originalSize.Split('_');
        string[] realSplit = pdTemp.realSize.Split('_');
        float widthTemp = float.Parse(realSplit[0]);
        float depthTemp = float.Parse(realSplit[1]);
        float heightTemp = float.Parse(realSplit[2]);
        GameObject wallMeshTemp = null;
        // The product uses the mesh face belonging to its own room, and falls back to WallMesh_A.
        if (!String.IsNullOrEmpty(wallDto.WallmeshARoomGuid) && wallDto.WallmeshARoomGuid == pdTemp.RoomDtoGuid)
        {
            wallMeshTemp = ShareMethods.GetSubGameObjectBySubName(curWall, "WallMesh_A");
        }
        else if (!String.IsNullOrEmpty(wallDto.WallmeshBRoomGuid) && wallDto.WallmeshBRoomGuid == pdTemp.RoomDtoGuid)
        {
            wallMeshTemp = ShareMethods.GetSubGameObjectBySubName(curWall, "WallMesh_B");
        }
        else
        {
            wallMeshTemp = ShareMethods.GetSubGameObjectBySubName(curWall, "WallMesh_A");
        }
        if (wallMeshTemp == null)
        {
            return;
        }
        // The wall length in plan units is converted to product size units with furnitureScale.
        widthTemp = defaultLength * ShareMethods.furnitureScale;
        MeshFilter mesh = wallMeshTemp.GetComponent<MeshFilter>();
        if (mesh != null)
        {
            // The product is placed at the midpoint between vertices 3 and 2 of the chosen
            // wall-face mesh. It is then pushed out along its own local Z by half its depth plus
            // 0.01, so it sits just in front of the face.
            Vector3 top_a = mesh.mesh.vertices[3];
            Vector3 down_a = mesh.mesh.vertices[2];
            Vector3 meshaPosition = Vector3.MoveTowards(top_a, down_a, Vector3.Distance(top_a, down_a) / 2);
            _3DGObj.transform.position = meshaPosition;
            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(
                new Vector3(0, 0, (float)depthTemp / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2 + 0.01f));
        }
        // The room height is converted into product size units so it can be compared with the
        // original height.
        heightTemp = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        // Each scale factor is the new size over the original size. For example, an original width
        // of 1000 stretched to 3600 gives ScaleX = 3.6.
        float ScaleX = (float)widthTemp / float.Parse(orginaSplit[0]);
        float ScaleY = (float)heightTemp / float.Parse(orginaSplit[2]);
        float ScaleZ = (float)depthTemp / float.Parse(orginaSplit[1]);
        _3DGObj.transform.localScale = new Vector3(ScaleX,ScaleY, ScaleZ);
        Products pTemp = CSencesController.Instance.fnGetProducts(pdTemp.productID);
        float _w = 0;
        if (pTemp != null)
        {
            _w = (float)pTemp.ModelList[0].Weight / ShareMethods.exceptNum / 10 / 2;
        }
        // The object is moved back by _w and then forward by the same amount, so the coordinate
        // recorded below comes from the position set above.
        _3DGObj.transform.Translate(Vector3.back * _w);
        pdTemp.realSize = widthTemp.ToString() + "_" + depthTemp.ToString() + "_" + heightTemp.ToString();
        _3DGObj.transform.Translate(Vector3.forward * _w);
        // The stored coordinate is the local x and z in plan units, in the same "x_z" form used
        // for lights.
        pdTemp.coordinate = (_3DGObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" +
                    (_3DGObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang end");
    }
    #endregion
}
