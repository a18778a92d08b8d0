/*
 * Handles a double tap in the 3D scene: it resolves the tapped GameObject, raycasting from the
 * mouse position when none is passed in, and then classifies it by tag in a fixed order. For each
 * kind it looks up the matching scene data through ShareMethods, GroupController and
 * AccurateDrawShareMathods. It then sends one message to CSencesController.Instance, either JSON
 * built with JsonConvert or an underscore-joined string, so the host UI can open the matching
 * editor. Along the way it records the selection in shared fields such as currentChooseProduct,
 * ShareMethods.cornerObj, DrawWallSizeInfo.current and DrawCeilingPartition.current, which later
 * edits read. Doors, windows and holes are passed on to myTapTwoAction_Door, _Win and _Hole. On
 * Android devices the tap position, normalised to the screen, is appended to the messages.
 */
using UnityEngine;
using Com.Dilitech.Share;
using LitJson;
using Newtonsoft.Json;
using UnityEngine.UI;
using GaiaDrawingEnginee.Attachment;
using Ionic.Zlib;
using System;
using System.Timers;
using DestMath;
using UnityEngine.EventSystems;

public partial class CHouse3D : MonoBehaviour
{
	/// <summary>
	/// Entry point for a double tap; hitGObj may be null. The tag tests below run in sequence and
	/// the first match wins. Furniture-tagged objects, and the default door, yakou and window tags
	/// when ProviderType is 1, take the first branch; CustomImage is next, then the remaining tags.
	/// The early returns inside skip both the mobile drag cancel and the closing log line, so
	/// callers see no end log for those cases.
	/// </summary>
	public void myTapTwoAction(GameObject hitGObj)
	{
		// The 3D drag arrow is cleared on every non-Android device before the UGUI check. A double
		// tap that lands on a UI element therefore still removes the arrow on those devices, while
		// Android keeps it.
		if (ShareMethods.curDeviceType != MyDeviceType.AndroidPhone && ShareMethods.curDeviceType != MyDeviceType.Android)
		{
			ShareMethods.shareMethods.clear3DDragArrow();
		}

		// A tap that lands on UGUI stops here, so no scene object is handled and no message is
		// sent.
		if(PanelManger.IsClickOnUGUI)
		{
			return;
		}
 
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin");

        // When the caller passes no object, the hit is found again from the current mouse
        // position. The hit point out-parameter is filled but not used afterwards.
        if (hitGObj == null)
        {
			Vector3 hitPoint = Vector3.zero;
            OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitGObj, out hitPoint);
        }

        // If the raycast also finds nothing, only the closing log line runs.
        if (hitGObj != null)
        {
            // Tapping anything other than furniture or a drag arrow ends the current wall-size
            // choice first, so a double tap on a wall, floor or ceiling drops the previous size
            // display before the new selection is made.
            if (!hitGObj.CompareTag("Furniture") && !hitGObj.transform.CompareTag("3DDragArrow"))
            {
                DrawWallSizeInfo.current.OnTapChooseEnd();
            }

            // x and y hold the tap as screen fractions, with y measured from the top edge.
            // Example: a tap at (540, 1500) on a 1080x1920 screen gives x = 0.5 and y = (1920 -
            // 1500) / 1920 = 0.21875. On every other device both stay 0, and only the Android
            // message variants append them.
            float x = 0;
            float y = 0;
            if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                x = Input.mousePosition.x / ((float)Screen.width);
                y = (Screen.height-Input.mousePosition.y) / ((float)Screen.height);
            }
            // The first branch also takes the default door, yakou and window objects when the
            // programme's ProviderType is 1. With any other provider type, those tags fall through
            // to the later tag tests and match none of the specific ones.
            if (hitGObj.CompareTag("Furniture") || 
                (ShareMethods.currentProgramData.ProviderType == 1 && (hitGObj.CompareTag("3DDefaultDoorTag") || hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag"))))
            {
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture");

                // The host UI is told to close ("3") only on iPad, Windows, MacOS and WebGL, and
                // only when cloud rendering is off and no ceiling is being drawn.
                if(!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }
                }

                GameObject tempFurnitureObj = null;
                FurnitureInfo3D tempFurnitureInfo = null;

                // The lowercased name must have at least two underscore parts, and the second one
                // must contain "yaoxianfenqu". Example: "Furniture_yaoxianfenqu_2" splits into
                // ["furniture", "yaoxianfenqu", "2"] and matches, while "Furniture" alone has one
                // part and goes to the plain case.
                if(hitGObj.name.ToLower().Split('_').Length >= 2 && hitGObj.name.ToLower().Split('_')[1].Contains("yaoxianfenqu"))
                {
                    tempFurnitureObj = hitGObj;
                    tempFurnitureInfo = tempFurnitureObj.GetComponent<FurnitureInfo3D>();
                    // The tapped piece is swapped for its parentWall object. The data used from
                    // here on is the FurnitureInfo3D of the "Furniture_XNT" sub-object found under
                    // that parent's first child, while tempFurnitureObj holds the parent itself.
                    tempFurnitureObj = tempFurnitureInfo.parentWall;

                    GameObject zhuBanObj = tempFurnitureObj.transform.GetChild(0).gameObject;

                    tempFurnitureInfo = ShareMethods.GetSubGameObjectBySubName(zhuBanObj.transform.gameObject, "Furniture_XNT").GetComponent<FurnitureInfo3D>();
                }
                else
                {
                    tempFurnitureObj = hitGObj;
                    tempFurnitureInfo = tempFurnitureObj.GetComponent<FurnitureInfo3D>();
                }

                // Without component data or an object there is nothing to describe, so the whole
                // method ends here, skipping the drag cancel and the end log.
                if (tempFurnitureInfo == null || tempFurnitureObj == null)
                {
                    return;
                }

                // productD can be null when the GUID has no product record. The Android menu
                // location is stored only on a found record; every later path that needs productD
                // either checks it or reads it directly.
                RoomProductDto productD = ShareMethods.GetProductDataByGUID(tempFurnitureInfo.myProGUID);
                if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    if (productD != null)
                    {
                        productD.MenuLocation = new ShowMenuControllerPointDto();
                        Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                        productD.MenuLocation.X = x;
                        productD.MenuLocation.Y = y;
                    }
                }

                // ShowMatSameAs receives productD before the kind of product is decided, and it
                // does so even when productD is null.
                ShowMatSameAs(productD);

                // The pinhua check comes before the myType dispatch. A pinhua product is therefore
                // sent as a pinhua event and never reaches the door, window or hole handlers.
                if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(productD))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture PinHua 双击拼花");
                    currentChooseProduct = tempFurnitureInfo.furniture;
                    ShareMethods.cornerObj = null;

                    // The pinhua event carries the whole product record as JSON, including the
                    // Android menu location set above.
                    string pinHuaJson = JsonConvert.SerializeObject(productD);
                    CSencesController.Instance.fnUserClickPinHuaEvent3D(pinHuaJson);
                }
                else
                {
                    // myType selects the handler: 0 is a product, 2 a window, 1 a door and 3 a
                    // hole. Any other value sends nothing but still reaches the mobile drag cancel
                    // below.
                    if (tempFurnitureInfo.myType == 0)
                    {
                        // The product path needs the record, so a missing product ends the whole
                        // method.
                        if (productD == null)
                        {
                            return;
                        }

                        // The product parameters are fetched once by productID and kept on the
                        // component. Later taps on the same object reuse them without calling
                        // fnGetProducts again.
                        if (tempFurnitureInfo.dtoParms == null)
                        {
                            tempFurnitureInfo.dtoParms = CSencesController.Instance.fnGetProducts(productD.productID);
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + tempFurnitureInfo.dtoParms.proSort 
                            +",product.productID is:" + productD.productID);

                        // The selection becomes the component's furniture object rather than the
                        // tapped collider, and any corner selection is cleared so the two do not
                        // coexist.
                        currentChooseProduct = tempFurnitureInfo.furniture;
                        ShareMethods.cornerObj = null;
                        // The replace-button flag starts false, and only the cases below turn it
                        // on. The JSON each case sends therefore reflects that category alone.
                        productD.ShowReplaceBtn = false;
                        switch (tempFurnitureInfo.dtoParms.proSort)
                        {
                            case ProduceSortList.defaultGuiZaoNiChanPin:
                                TwoClickGuiZaoNiShangPin(productD);
                                break;
                            case ProduceSortList.defaultGuiZaoNiSuCai:
                                TwoClickGuiZaoNiSuCai(productD);
                                break;
                            case ProduceSortList.defaultWallDengID:
                            case ProduceSortList.default3DWallParentID:
                            case ProduceSortList.defaultGuaHuaID:
                            case ProduceSortList.defaultChuangLianID:
                            case ProduceSortList.defaultShiGaoXian:
                                // These categories share one wall-decor event. Of them, only
                                // defaultShiGaoXian is sent without the replace button.
                                if (tempFurnitureInfo.dtoParms.proSort != ProduceSortList.defaultShiGaoXian)
                                {
                                    productD.ShowReplaceBtn = true;
                                }
                                string wallDecorJson = JsonConvert.SerializeObject(productD);
                                CSencesController.Instance.fnUserChickEventWallDecor3D(wallDecorJson);
                                break;
                            case ProduceSortList.defaultDiaoDing:
                                productD.ShowReplaceBtn = true;
                                TwoClickDiaoDing(productD);
                                break;
                            case ProduceSortList.defaultDiaoDengID:
                            case ProduceSortList.defaultXiDingDengID:
                                productD.ShowReplaceBtn = true;
                                TwoClickXiDingDeng(productD);
                                break;
                            case ProduceSortList.defaultZaoXinQiang:
                                // Sculpture walls get a ChangeType payload rather than the product
                                // record. It carries the product GUID and ID, the size, the
                                // mini-version flag and the mirror state.
                                ChangeType changeTypeDto = new ChangeType();
                                if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    changeTypeDto.MenuLocation = new ShowMenuControllerPointDto();
                                    changeTypeDto.MenuLocation.X = x;
                                    changeTypeDto.MenuLocation.Y = y;
                                }
                                changeTypeDto.paramsAry.roomProductGUID = productD.gUID;
                                changeTypeDto.methodType = "";
                                changeTypeDto.paramsAry.productID = productD.productID;
                                // realSize must hold at least three underscore-separated numbers
                                // in width_length_height order. Example: "1200_600_2400" gives
                                // width 1200, length 600 and height 2400. Index 1 is read as
                                // length before index 0 is read as width.
                                string[] realSizeParts = productD.realSize.Split('_');
                                changeTypeDto.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeParts[1]);
                                changeTypeDto.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeParts[0]);
                                changeTypeDto.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeParts[2]);
                                changeTypeDto.paramsAry.isMiniVersion = productD.isMiniVersion;
                                changeTypeDto.paramsAry.MirrorValue = productD.FlipStatus;
                                // Only categories 22300 and 22290 are sent as editable. Every
                                // other sculpture category is sent as not editable, with the
                                // replace button on in both the record and the payload.
                                if (productD.categoryID == 22300 || productD.categoryID == 22290)
                                {
                                    changeTypeDto.paramsAry.isCanEdit = true;
                                }
                                else
                                {
                                    productD.ShowReplaceBtn = true;
                                    changeTypeDto.paramsAry.ShowReplaceBtn = true;
                                    changeTypeDto.paramsAry.isCanEdit = false;
                                }
                                string changeTypeJson = JsonConvert.SerializeObject(changeTypeDto);
                                CSencesController.Instance.fnUserChickEventSculpture3D(changeTypeJson);
                                break;
                            default:
                                // The default case asks GroupController for the product's direct
                                // group and its top-level group. Only the top-level one decides
                                // below whether the tap is treated as a group.
                                HouseGroupProduct tempTopHouseGroupProduct = null;
                                HouseGroupProduct tempHouseGroupProduct = null;
                                GroupController.Instance.GetProductInGroupAndLevel1Group(productD.gUID, out tempHouseGroupProduct, out tempTopHouseGroupProduct);

                                DoubleClickProduct doubleClickProduct = new DoubleClickProduct();
                                doubleClickProduct.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
                                // RoomProduct is taken from productD here. Flags set on productD
                                // later, such as ShowReplaceBtn, are therefore set on
                                // doubleClickProduct.RoomProduct as well.
                                doubleClickProduct.RoomProduct = productD.Clone();
                                doubleClickProduct.isGroup = 0;
                                // The Android menu location comes from productD, where it was
                                // stored earlier when the record was found.
                                if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    doubleClickProduct.MenuLocation = productD.MenuLocation;
                                }

                                // Type is chosen in order: 1 when isproAroundProdut holds,
                                // otherwise 2 with AroundRadian when isAroundProductByData holds,
                                // and 0 otherwise. The first check wins, so a product matching
                                // both is sent as 1 with no radian.
                                double angleDouble = 0;
                                if (ShareMethods.shareMethods.isproAroundProdut(productD))
                                {
                                    doubleClickProduct.Type = 1;
                                }
                                else if (ShareMethods.shareMethods.isAroundProductByData(productD, out angleDouble))
                                {
                                    doubleClickProduct.AroundRadian = angleDouble;
                                    doubleClickProduct.Type = 2;
                                }
                                else
                                {
                                    doubleClickProduct.Type = 0;
                                }

                                RoomDto rdt = ShareMethods.GetRoomDtoDataByGUID(doubleClickProduct.RoomProduct.RoomDtoGuid);
                                // Room height is the room's height times exceptNum times the
                                // programme Scale. For example, a height of 2.8 with exceptNum
                                // 1000 and Scale 1 would be sent as 2800.
                                doubleClickProduct.roomHeight = ShareMethods.returnRoomHeight(rdt) * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale;

                                // A product inside a group is sent as the group: its margin, flip,
                                // chair data and favourite status come from the top-level group,
                                // not from the product itself.
                                if (tempTopHouseGroupProduct != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");
                                    // The group's marginFloor is multiplied by 10 before sending,
                                    // so a margin of 45 goes out as 450.
                                    doubleClickProduct.GroupMarginFloor = tempTopHouseGroupProduct.marginFloor * 10;
                                    doubleClickProduct.FlipStatus = tempTopHouseGroupProduct.FlipStatus;
                                    doubleClickProduct.ChairArraymsg = tempTopHouseGroupProduct.ChairArraymsg;
                                    doubleClickProduct.isGroup = 1;

                                    // A non-empty FavoriteGroupGUID marks the group as a favourite
                                    // ("1") and is passed along; null or "" sends "0" with no
                                    // GUID.
                                    if (tempTopHouseGroupProduct.FavoriteGroupGUID != null
                                        && tempTopHouseGroupProduct.FavoriteGroupGUID != "")
                                    {
                                        doubleClickProduct.FavoriteGroupGUID = tempTopHouseGroupProduct.FavoriteGroupGUID;
                                        doubleClickProduct.isFavoriteGroup = "1";
                                    }
                                    else
                                    {
                                        doubleClickProduct.isFavoriteGroup = "0";
                                    }

                                    // The group's local position in the 2D view is recorded with
                                    // its GUID before the event is sent, falling back to (0, 0)
                                    // when no 2D node exists for the group.
                                    Vector2 tpopos = Vector2.zero;
                                    GameObject tgGO = GroupController.Instance.getGroupNodeObjIn2D(tempTopHouseGroupProduct.GUID);
                                    if (tgGO != null)
                                    {
                                        tpopos = new Vector2(tgGO.transform.localPosition.x, tgGO.transform.localPosition.y);
                                    }
                                    ChangeProduct.Instance.setLastCopyGUIDAndV2(tempTopHouseGroupProduct.GUID, tpopos);

                                    string thejson = JsonConvert.SerializeObject(doubleClickProduct);
                                    CSencesController.Instance.fnUserChickEvent3D(thejson);

                                    // Only on iPad does the group case also make the tapped object
                                    // the current and XNT object of DrawWallSizeInfo.
                                    if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                                    {
                                        DrawWallSizeInfo.current.currentObj = hitGObj;
                                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                                    }

                                }
                                else
                                {
                                    //电子沙盘start
                                    RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(tempFurnitureInfo.myProGUID);
                                    Beam beam = AccurateDrawShareMathods.current.GetBeamDataByGUID(tempFurnitureInfo.myProGUID);

                                    // Floor marks and beams are looked up by the same GUID, and a
                                    // floor mark takes precedence. Each break here leaves the
                                    // whole switch, so neither the replace flag nor any product
                                    // event is sent. Control then continues to the mobile drag
                                    // cancel.
                                    if (roomFloorMark != null)
                                    {
                                        if (roomFloorMark.RoomFloorMarkType == RoomFloorMarkType.Pillar)
                                        {
                                            // A pillar mark whose product has a GUID is not handed
                                            // to the floor-mark handler at all; the tap ends with
                                            // no message.
                                            if (productD.gUID != null)
                                            {
                                                break;
                                            }
                                        }
                                        AccurateDrawRoom.current.doubleTapFloorMark(roomFloorMark);
                                        break;
                                    }
                                    else if(beam != null)
                                    {
                                        AccurateDrawRoom.current.doubleTapBeam(beam);
                                        break;
                                    }
                                    //电子沙盘end
                                    if (tempFurnitureInfo.dtoParms.proSort != ProduceSortList.defaultLiang && tempFurnitureInfo.dtoParms.proSort != ProduceSortList.defaultZhuZi)
                                    {
                                        // Every category except defaultLiang and defaultZhuZi gets
                                        // the replace button, set on both the record and its copy
                                        // in the payload.
                                        doubleClickProduct.RoomProduct.ShowReplaceBtn = true;
                                        productD.ShowReplaceBtn = true;
                                    }

                                    // Material products are sent as the product record with
                                    // canDelete through the material event. Other products are
                                    // sent as the DoubleClickProduct payload through the general
                                    // 3D event.
                                    if (tempFurnitureInfo.dtoParms.IsMaterial)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");
                                        productD.canDelete = ShareMethods.shareMethods.getTapProCanDelete(tempFurnitureInfo.dtoParms.proSort);
                                        string sucaiJson = JsonConvert.SerializeObject(productD);
                                        CSencesController.Instance.fnUserChickEventSucai3D(sucaiJson);
                                    }
                                    else
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");
                                        // canDelete comes from the product's sort, so every
                                        // product of one sort shares the same delete permission.
                                        doubleClickProduct.canDelete = ShareMethods.shareMethods.getTapProCanDelete(tempFurnitureInfo.dtoParms.proSort);
                                        string doubleClickProductJson = JsonConvert.SerializeObject(doubleClickProduct);
                                        CSencesController.Instance.fnUserChickEvent3D(doubleClickProductJson);
                                        // Unlike the group case, the plain product case sets the
                                        // DrawWallSizeInfo current and XNT objects to the tapped
                                        // object on every device.
                                        DrawWallSizeInfo.current.currentObj = hitGObj;
                                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                                    }
                                }
                                break;
                        }
                    }
                    else if (tempFurnitureInfo.myType == 2)
                    {
                        // A window is handed over with the tapped object. The parent-wall swap
                        // made for yaoxianfenqu names only changes tempFurnitureInfo and
                        // tempFurnitureObj, so hitGObj is still the original object here.
                        myTapTwoAction_Win(tempFurnitureInfo, hitGObj);
                    }
                    else if (tempFurnitureInfo.myType == 1)
                    {
                        myTapTwoAction_Door(tempFurnitureInfo, hitGObj);
                    }
                    else if (tempFurnitureInfo.myType == 3)
                    {
                        myTapTwoAction_Hole(tempFurnitureInfo, hitGObj);
                    }
                }

                // On iOS and Android, drag is switched off after any furniture-branch outcome that
                // did not return early.
                if (ShareMethods.isIOSandAndroid())
                {
                    CancelDragEnabled_False();
                }
            }
            else if (hitGObj != null && hitGObj.CompareTag("CustomImage"))
            {
                // Custom images take the branch right after furniture: the tapped object becomes
                // the selection, and its data is looked up by the object's name.
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin CustomImage");

                // Unlike the furniture branch, the close request here is not limited by device
                // type; only cloud rendering and ceiling drawing block it.
                if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }

                GameObject tempFurnitureObj = hitGObj;

                currentChooseProduct = tempFurnitureObj;

                HouseUsedCustomImage houseUsedCustomImage = ShareMethods.GetUserCustomImageDataByGUID(tempFurnitureObj.name, true);
                TwoClickCustomImage(houseUsedCustomImage, 1);
            }
            else if (hitGObj != null)
            {
                // Both line kinds are named "<guid>_<side>_...", for example "w01_A", which gives
                // guid "w01" and side "A". The guid first tries to match a wall and, failing that,
                // a product in the room product list.
                if (hitGObj.CompareTag("TiJiaoXian") || (hitGObj.CompareTag("DingXian")))
                {   
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin TiJiaoXian DingXian");
                    curTiJiaoXianAndDingXian = hitGObj;
                    if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }

                    string guid = hitGObj.name.Split('_')[0];
                    string ALorBL = hitGObj.name.Split('_')[1];

                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(guid);
                    int height = 0;
                    string id = "";
                    string type = "";
                    // For a wall, the side letter, compared in lower case, selects the A or B mesh
                    // fields, and the tag selects the line type. Any other side letter leaves id
                    // "", height 0 and type "", which are still sent.
                    if (roomWallDto != null)
                    {
                        if (ALorBL.ToLower() == "a")
                        {
                            if (hitGObj.CompareTag("TiJiaoXian"))
                            {
                                type = "tijiaoxian";
                                height = roomWallDto.WallMeshATiJiaoXianHeight;
                                id = roomWallDto.WallMeshATiJiaoXianID;
                            }
                            else if (hitGObj.CompareTag("DingXian"))
                            {
                                type = "dingxian";
                                height = roomWallDto.WallMeshADingXianHeight;
                                id = roomWallDto.WallMeshADingXianID;
                            }
                        }
                        else if (ALorBL.ToLower() == "b")
                        {
                            if (hitGObj.CompareTag("TiJiaoXian"))
                            {
                                type = "tijiaoxian";
                                height = roomWallDto.WallMeshBTiJiaoXianHeight;
                                id = roomWallDto.WallMeshBTiJiaoXianID;
                            }
                            else if (hitGObj.CompareTag("DingXian"))
                            {
                                type = "dingxian";
                                height = roomWallDto.WallMeshBDingXianHeight;
                                id = roomWallDto.WallMeshBDingXianID;
                            }
                        }
                        // Height is sent times 10. Example: id "501" with height 12 on side A
                        // sends "501_120_tijiaoxian", and Android adds the tap fractions, as in
                        // "501_120_tijiaoxian_0.5_0.21875".
                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(id + "_" + (height * 10).ToString() + "_" + type + "_" + x.ToString() + "_" + y.ToString());
                        }
                        else
                        {
                            CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(id + "_" + (height * 10).ToString() + "_" + type);
                        }
                    }
                    else
                    {
                        // When no wall matches, the first product whose GUID appears anywhere in
                        // the object name, ignoring case, supplies its own line ID and height. In
                        // this message the third field is the product GUID instead of a type word.
                        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
                        {
                            if (hitGObj.name.ToLower().Contains(item.gUID.ToLower()))
                            {
                                if (hitGObj.CompareTag("TiJiaoXian"))
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(item.zhuZiTiJiaoXianID + "_" + (item.zhuZiTiJiaoXianHeight * 10) + "_" + item.gUID + "_" + x.ToString() + "_" + y.ToString());
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(item.zhuZiTiJiaoXianID + "_" + (item.zhuZiTiJiaoXianHeight * 10) + "_" + item.gUID);
                                    }
                                    // Only the first matching product is used; the loop stops
                                    // after sending.
                                    break;
                                }
                                else if (hitGObj.CompareTag("DingXian"))
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(item.zhuZiDingXianID + "_" + (item.zhuZiDingXianHeight * 10) + "_" + item.gUID + "_" + x.ToString() + "_" + y.ToString());
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(item.zhuZiDingXianID + "_" + (item.zhuZiDingXianHeight * 10) + "_" + item.gUID);
                                    }
                                    break;
                                }
                            }
                        }
                        
                    }
                }
                else if (hitGObj.CompareTag("Celling"))
                {
                    // On iPad, MacOS, Windows and WebGL, a ceiling double tap switches
                    // ceiling-partition drawing on and then notifies the host. The state is set
                    // before the call, so the host sees drawing already enabled.
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Celling");

                        DrawCeilingPartition.current.setCeilingOpenDrawState(true);
                        CSencesController.Instance.fnDoubleCeilingPartition();
                    }
                    else if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        // On Android the room comes from ShareMethods.currentClickRoomGUID, not
                        // from the tapped object, so it relies on an earlier tap having stored
                        // that GUID.
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                        if (roomDto != null)
                        {
                            int id = 0;
                            // A numeric ceilingTextureID is sent as the product in a
                            // "600*600_1_<id>" message; a missing or non-numeric ID sends the
                            // fixed paint message instead.
                            if (!string.IsNullOrEmpty(roomDto.ceilingTextureID) && int.TryParse(roomDto.ceilingTextureID, out id))
                            {
                                if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_" + id.ToString() + "_" + x.ToString() + "_" + y.ToString());
                                }
                                else
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_" + id.ToString());
                                }
                            }
                            else
                            {
                                if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_顶漆_" + x.ToString() + "_" + y.ToString());
                                }
                                else
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_顶漆");
                                }
                            }
                        }
                    }
                }
                else if (hitGObj.CompareTag("SGXFloor"))
                {
                    // For SGXFloor pieces, the product GUID is the name of the tapped object's
                    // grandparent, so the object must sit two levels below the product root.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin SGXFloor");
                    currentChooseProduct = hitGObj;
                    if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                    {
                        RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(hitGObj.transform.parent.parent.name);
                        string texSize = roomProductDto.ProductFloor.TexSize;
                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                        {
                            CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + roomProductDto.ProductFloor.ProductID + "_" + x.ToString() + "_" + y.ToString());
                        }
                        else
                        {
                            CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + roomProductDto.ProductFloor.ProductID);
                        }
                    }
                }
                else if (hitGObj.CompareTag("Wall") && !hitGObj.transform.name.Contains("_panding"))
                {
                    // A wall double tap first checks for an opening in the same wall under the
                    // tap; only when none is found does it open the wall texture.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Wall");
                    currentChooseProduct = hitGObj;
                    if (hitGObj.transform.parent != null)
                    {
                        // The wall data is found through the parent's name, which holds the wall
                        // GUID.
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(hitGObj.transform.parent.name);
                        if (wallDto != null)
                        {
                            bool isCanDo = true;
                            // Every collider along the tap ray, out to 10000 units, is checked, so
                            // a door, window or hole behind or in front of the wall surface is
                            // still found.
                            RaycastHit[] raycastHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
                            foreach (RaycastHit item in raycastHits)
                            {
                                if (item.collider != null && item.collider.CompareTag("Furniture"))
                                {
                                    FurnitureInfo3D fijob = item.transform.GetComponent<FurnitureInfo3D>();
                                    // Only furniture with myType above 0 counts here, which covers
                                    // the door, window and hole types used by the dispatch above.
                                    if (fijob != null && fijob.myType > 0)
                                    {
                                        // An opening counts only when its wall GUID equals this
                                        // wall's GUID. Door, window and hole are tried in that
                                        // order, and the first matching hit in the array ends the
                                        // loop.
                                        if (fijob.GetMyDoorDto(false) != null && fijob.GetMyDoorDto(false).wallGUID == wallDto.gUID)
                                        {
                                            isCanDo = false;
                                            myTapTwoAction_Door(fijob, item.transform.gameObject);
                                            break;
                                        }

                                        if (fijob.GetMyWinDto(false) != null && fijob.GetMyWinDto(false).wallGUID == wallDto.gUID)
                                        {
                                            isCanDo = false;
                                            myTapTwoAction_Win(fijob, item.transform.gameObject);
                                            break;
                                        }

                                        if (fijob.GetMyHoleDto(false) != null && fijob.GetMyHoleDto(false).wallGUID == wallDto.gUID)
                                        {
                                            isCanDo = false;
                                            myTapTwoAction_Hole(fijob, item.transform.gameObject);
                                            break;
                                        }
                                    }
                                }
                            }

                            // Reached only when no opening of this wall was on the ray; the tapped
                            // face's texture is then offered for change.
                            if (isCanDo)
                            {
                                string texSize = "";
                                string texProductID = "";
                                // A name containing "_A" uses side A's texture, and any other name
                                // uses side B's.
                                if (hitGObj.transform.name.Contains("_A"))
                                {
                                    texSize = wallDto.WallMeshATex.TexSize;
                                    texProductID = wallDto.WallMeshATex.ProductID;
                                }
                                else
                                {
                                    texSize = wallDto.WallMeshBTex.TexSize;
                                    texProductID = wallDto.WallMeshBTex.ProductID;
                                }
                                int pid = 0;
                                // A texture whose ProductID parses as an integer is sent as
                                // "<size>_1_<productID>", with the tap fractions added on Android.
                                if (!string.IsNullOrEmpty(texProductID) && int.TryParse(texProductID, out pid))
                                {
                                    DrawWallSizeInfo.current.currentObj = currentChooseProduct;

                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + texProductID + "_" + x.ToString() + "_" + y.ToString());
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + texProductID);
                                    }
                                }
                                else
                                {
                                    // Without a numeric product ID only Android receives the fixed
                                    // paint message; other devices get no message from this
                                    // branch.
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        DrawWallSizeInfo.current.currentObj = currentChooseProduct;

                                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*_1_墙漆_" + x.ToString() + "_" + y.ToString());
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*_1_墙漆");
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
                else if (hitGObj.CompareTag("Floor"))
                {
                    // The floor's room is found by the tapped object's own name, which holds the
                    // room GUID.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Floor");
                    currentChooseProduct = hitGObj.transform.gameObject;
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(currentChooseProduct.name);
                    // The floor texture is offered only when floorTextureID has more than one
                    // character and FloorTex.ProductID parses as an integer. A long ID that fails
                    // to parse sends nothing.
                    if (roomDto != null && roomDto.floorTextureID != null && roomDto.floorTextureID.Length > 1)
                    {
                        int pid = 0;
                        if (!string.IsNullOrEmpty(roomDto.FloorTex.ProductID) && int.TryParse(roomDto.FloorTex.ProductID, out pid))
                        {
                            DrawWallSizeInfo.current.currentObj = currentChooseProduct;
                            string texSize = roomDto.FloorTex.TexSize;
                            if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                            {
                                CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + roomDto.FloorTex.ProductID + "_" + x.ToString() + "_" + y.ToString());
                            }
                            else
                            {
                                CSencesController.Instance.fnCiZhuanViewMessage(texSize + "_1_" + roomDto.FloorTex.ProductID);
                            }
                        }

                    }
                    else
                    {
                        // Otherwise, iPad, MacOS, Windows and WebGL get a fixed toast, and any
                        // other device falls back by the company range when the room exists.
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad ||
                       ShareMethods.curDeviceType == MyDeviceType.MacOS ||
                       ShareMethods.curDeviceType == MyDeviceType.Windows ||
                       ShareMethods.curDeviceType == MyDeviceType.WebGL)
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该地面不支持修改", 0);
                        }
                        else if (roomDto != null)
                        {
                            // UserCompanyRange is compared with two fixed strings. Any other value
                            // sends no message.
                            if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                            {
                                if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯_" + x.ToString() + "_" + y.ToString());
                                }
                                else
                                {
                                    CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯");
                                }

                            }
                            else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                            {
                                // A room type code that fails to parse leaves 0 and takes the
                                // default case. Example: "120" sends the first fixed message,
                                // while "abc" or "150" sends the default one.
                                int roomTypeID = 0;
                                int.TryParse(roomDto.romeTypeCode, out roomTypeID);
                                switch (roomTypeID)
                                {
                                    case 103:
                                    case 120:
                                    case 200:
                                    case 210:
                                    case 230:
                                    case 240:
                                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地砖_" + x.ToString() + "_" + y.ToString());
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地砖");
                                        }
                                        break;
                                    default:
                                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板_" + x.ToString() + "_" + y.ToString());
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板");
                                        }
                                        break;
                                }
                            }
                        }

                    }

                }
                else if (hitGObj.CompareTag("yaoxian"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxian");
                    // A yaoxian double tap sends a ChangeType payload built from the YaoXianDto on
                    // the tapped object's FurnitureInfo3D, with the Android menu location added
                    // first.
                    ChangeType yaoxian = new ChangeType();
                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        yaoxian.MenuLocation = new ShowMenuControllerPointDto();
                        Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                        yaoxian.MenuLocation.X = x;
                        yaoxian.MenuLocation.Y = y;
                    }
                    YaoXianDto yaoxiandto = hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;

                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(yaoxiandto.RoomGUID);
                    // RoomHeight uses the same height times exceptNum times Scale rule as the
                    // product payload, taken from the yaoxian's own room.
                    yaoxian.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale;
                    yaoxian.paramsAry.width = yaoxiandto.Width;
                    yaoxian.paramsAry.margin = yaoxiandto.MarginFloor;
                    yaoxian.paramsAry.productID = yaoxiandto.YaoXianTex.ProductID;
                    // isUseAllRoom is 1 only when the yaoxian belongs to a group that has more
                    // than one entry; an empty group GUID or a group of one gives 0.
                    if (yaoxiandto.MyGroupGUID != null && yaoxiandto.MyGroupGUID != "")
                    {
                        var thelist = ShareMethods.getGroupYaoXianDto(yaoxiandto.MyGroupGUID);
                        if (thelist != null && thelist.Count > 1)
                        {
                            yaoxian.paramsAry.isUseAllRoom = 1;
                        }
                        else
                        {
                            yaoxian.paramsAry.isUseAllRoom = 0;
                        }
                    }
                    else
                    {
                        yaoxian.paramsAry.isUseAllRoom = 0;
                    }

                    currentChooseProduct = hitGObj;
                    string themsg = JsonConvert.SerializeObject(yaoxian);
                    CSencesController.Instance.fnUserChickEventYaoXian3D(themsg);
                }
                else if (hitGObj.CompareTag("boDaXian"))
                {
                    // boDaXian sends only "0", plus the tap fractions on Android, and makes the
                    // tapped object the selection.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian");
                    currentChooseProduct = hitGObj;
                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        CSencesController.Instance.fnBoDaXianMessage("0_" + x.ToString() + '_' + y.ToString());
                    }
                    else
                    {
                        CSencesController.Instance.fnBoDaXianMessage("0");
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian end");

                }
                else if (hitGObj.CompareTag("boDaXianFenQu"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXianFenQu");
                    {
                        // The tapped object becomes the selection. isok stays true until a texture
                        // message is sent, and it then decides whether the fallback messages below
                        // are needed.
                        currentChooseProduct = hitGObj;
                        bool isok = true;
                        if (currentChooseProduct != null && currentChooseProduct.GetComponent<FurnitureInfo3D>() != null && currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto != null)
                        {
                            BoDaXianDto boDaXianDto = currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
                            if (boDaXianDto.FloorTex != null && !string.IsNullOrEmpty(boDaXianDto.FloorTex.ProductID))
                            {
                                // Both outcomes of the proSort check send the same
                                // "<size>_0_<productID>" message, and only when the ProductID
                                // parses to a value above 0.
                                var floorTexProduct = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                                if (floorTexProduct.proSort == ProduceSortList.defaultDiZhuanID || floorTexProduct.proSort == ProduceSortList.defaultDiJiaoID)
                                {
                                    int pid = 0;
                                    int.TryParse(boDaXianDto.FloorTex.ProductID, out pid);
                                    if (pid > 0)
                                    {
                                        isok = false;
                                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID + "_" + x.ToString() + "_" + y.ToString());
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID);
                                        }
                                    }
                                }
                                else
                                {
                                    int pid = 0;
                                    int.TryParse(boDaXianDto.FloorTex.ProductID, out pid);
                                    if (pid > 0)
                                    {
                                        isok = false;
                                        if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID + "_" + x.ToString() + "_" + y.ToString());
                                        }
                                        else
                                        {
                                            CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID);
                                        }
                                    }
                                }
                            }
                        }
                        // With no usable floor texture, iPad, MacOS, Windows and WebGL get the
                        // fixed toast. Android uses the company-range fallback, with no room-type
                        // split.
                        if (isok)
                        {
                            if (ShareMethods.curDeviceType == MyDeviceType.iPad ||
                       ShareMethods.curDeviceType == MyDeviceType.MacOS ||
                       ShareMethods.curDeviceType == MyDeviceType.Windows ||
                       ShareMethods.curDeviceType == MyDeviceType.WebGL)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该地面不支持修改", 0);
                            }
                            else if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                            {
                                if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯_" + x.ToString() + "_" + y.ToString());
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_满铺地毯");
                                    }

                                }
                                else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板_" + x.ToString() + "_" + y.ToString());
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage("600*600_1_地板");
                                    }
                                }
                            }
                        }
                    }
                }
                else if (hitGObj.CompareTag("yaoxianfenqu"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu");
                    // A yaoxianfenqu whose parentWall is tagged Furniture is treated as a tap on
                    // that furniture product; otherwise it is treated as a tap on a wall band.
                    if (hitGObj.transform.GetComponent<FurnitureInfo3D>() != null)
                    {
                        if (hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall != null
                            && hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                        {
                            if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                            {
                                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu 11");
                            
                            GameObject tempFurnitureObj = null;
                            FurnitureInfo3D tempFurnitureInfo = null;

                            tempFurnitureObj = hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall;

                            // GetComponentInChildren also checks the parent itself first, so the
                            // info may belong to the parent rather than to a child.
                            tempFurnitureInfo = tempFurnitureObj.GetComponentInChildren<FurnitureInfo3D>();

                            if (tempFurnitureInfo == null || tempFurnitureObj == null)
                            {
                                return;
                            }

                            RoomProductDto hhproductD = ShareMethods.GetProductDataByGUID(tempFurnitureInfo.myProGUID);
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu 22");
                            // A missing product record ends the whole method, skipping the drag
                            // cancel and the end log.
                            if (hhproductD == null)
                            {
                                return;
                            }

                            if (tempFurnitureInfo.dtoParms == null)
                            {
                                tempFurnitureInfo.dtoParms = CSencesController.Instance.fnGetProducts(hhproductD.productID);
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + tempFurnitureInfo.dtoParms.proSort
                                + ",product.productID is:" + hhproductD.productID);

                            currentChooseProduct = tempFurnitureInfo.furniture;
                            ShareMethods.cornerObj = null;

                            HouseGroupProduct tempTopHouseGroupProduct = null;
                            HouseGroupProduct tempHouseGroupProduct = null;
                            GroupController.Instance.GetProductInGroupAndLevel1Group(hhproductD.gUID, out tempHouseGroupProduct, out tempTopHouseGroupProduct);

                            // This payload mirrors the default product case above, but with fewer
                            // fields. The group case sends only flip, group and favourite data,
                            // and the roomHeight field is never set.
                            DoubleClickProduct doubleClickProduct = new DoubleClickProduct();
                            if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                            {
                                doubleClickProduct.MenuLocation = new ShowMenuControllerPointDto();
                                Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                                doubleClickProduct.MenuLocation.X = x;
                                doubleClickProduct.MenuLocation.Y = y;
                            }
                            doubleClickProduct.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
                            doubleClickProduct.RoomProduct = hhproductD.Clone();
                            doubleClickProduct.isGroup = 0;

                            if (tempTopHouseGroupProduct != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");
                                doubleClickProduct.FlipStatus = tempTopHouseGroupProduct.FlipStatus;
                                doubleClickProduct.isGroup = 1;

                                if (tempTopHouseGroupProduct.FavoriteGroupGUID != null
                                    && tempTopHouseGroupProduct.FavoriteGroupGUID != "")
                                {
                                    doubleClickProduct.FavoriteGroupGUID = tempTopHouseGroupProduct.FavoriteGroupGUID;
                                    doubleClickProduct.isFavoriteGroup = "1";
                                }
                                else
                                {
                                    doubleClickProduct.isFavoriteGroup = "0";
                                }

                                // Here Type and AroundRadian are worked out only for grouped
                                // products. Ungrouped ones keep the payload's default Type.
                                double angleDouble = 0;
                                if (ShareMethods.shareMethods.isproAroundProdut(hhproductD))
                                {
                                    doubleClickProduct.Type = 1;
                                }
                                else if (ShareMethods.shareMethods.isAroundProductByData(hhproductD, out angleDouble))
                                {
                                    doubleClickProduct.AroundRadian = angleDouble;
                                    doubleClickProduct.Type = 2;
                                }
                                else
                                {
                                    doubleClickProduct.Type = 0;
                                }

                                string thejson = JsonConvert.SerializeObject(doubleClickProduct);
                                CSencesController.Instance.fnUserChickEvent3D(thejson);
                            }
                            else
                            {
                                //电子沙盘start
                                RoomFloorMark roomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(tempFurnitureInfo.myProGUID);
                                Beam beam = AccurateDrawShareMathods.current.GetBeamDataByGUID(tempFurnitureInfo.myProGUID);

                                if (roomFloorMark != null)
                                {
                                    // A floor mark is passed on unless it is a pillar whose
                                    // product has a GUID, the same rule as the product branch
                                    // above.
                                    if (roomFloorMark.RoomFloorMarkType != RoomFloorMarkType.Pillar || hhproductD.gUID == null)
                                    {
                                        AccurateDrawRoom.current.doubleTapFloorMark(roomFloorMark);
                                    }
                                }
                                else if (beam != null)
                                {
                                    AccurateDrawRoom.current.doubleTapBeam(beam);
                                }
                                else
                                {
                                    // The replace button is set on both the record and its copy in
                                    // the payload, except for defaultLiang and defaultZhuZi.
                                    if (tempFurnitureInfo.dtoParms.proSort != ProduceSortList.defaultLiang && tempFurnitureInfo.dtoParms.proSort != ProduceSortList.defaultZhuZi)
                                    {
                                        hhproductD.ShowReplaceBtn = true;
                                        doubleClickProduct.RoomProduct.ShowReplaceBtn = true;
                                    }

                                    if (tempFurnitureInfo.dtoParms.IsMaterial)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");
                                        hhproductD.canDelete = ShareMethods.shareMethods.getTapProCanDelete(tempFurnitureInfo.dtoParms.proSort);
                                        string sucaiJson = JsonConvert.SerializeObject(hhproductD);
                                        CSencesController.Instance.fnUserChickEventSucai3D(sucaiJson);
                                    }
                                    else
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");
                                        doubleClickProduct.canDelete = ShareMethods.shareMethods.getTapProCanDelete(tempFurnitureInfo.dtoParms.proSort);
                                        string doubleClickProductJson = JsonConvert.SerializeObject(doubleClickProduct);
                                        CSencesController.Instance.fnUserChickEvent3D(doubleClickProductJson);
                                        DrawWallSizeInfo.current.currentObj = hitGObj;
                                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                                    }
                                }
                            }
                            
                        }
                        else
                        {
                            // For a band on a wall, the wall is found through the stored
                            // YaoXianDto's WallGUID. It stays null when any lookup step fails, and
                            // then no opening can match below.
                            RoomWallDto yaoXianWall = null;
                            if (hitGObj.GetComponent<FurnitureInfo3D>() != null && hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                            {
                                YaoXianDto yxDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                                if (yxDto != null)
                                {
                                    yaoXianWall = ShareMethods.GetWallDataByGUID(yxDto.WallGUID);
                                }
                            }

                            bool isCanDo = true;
                            // As in the wall branch, any door, window or hole of the same wall
                            // along the tap ray takes over the double tap.
                            RaycastHit[] raycastHits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
                            foreach (RaycastHit item in raycastHits)
                            {
                                if (item.collider != null && item.collider.CompareTag("Furniture"))
                                {
                                    FurnitureInfo3D fijob = item.transform.GetComponent<FurnitureInfo3D>();
                                    if (fijob != null && fijob.myType > 0)
                                    {
                                        if (fijob.GetMyDoorDto(false) != null && yaoXianWall != null && fijob.GetMyDoorDto(false).wallGUID == yaoXianWall.gUID)
                                        {
                                            isCanDo = false;
                                            myTapTwoAction_Door(fijob, item.transform.gameObject);
                                            break;
                                        }

                                        if (fijob.GetMyWinDto(false) != null && yaoXianWall != null && fijob.GetMyWinDto(false).wallGUID == yaoXianWall.gUID)
                                        {
                                            isCanDo = false;
                                            myTapTwoAction_Win(fijob, item.transform.gameObject);
                                            break;
                                        }

                                        if (fijob.GetMyHoleDto(false) != null && yaoXianWall != null && fijob.GetMyHoleDto(false).wallGUID == yaoXianWall.gUID)
                                        {
                                            isCanDo = false;
                                            myTapTwoAction_Hole(fijob, item.transform.gameObject);
                                            break;
                                        }
                                    }
                                }
                            }

                            if (isCanDo)
                            {
                                currentChooseProduct = hitGObj;
                                foreach (YaoXianDto item in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList)
                                {
                                    if (item.WallTex.GUID == hitGObj.transform.name)
                                    {
                                        currentChooseProduct = hitGObj;
                                    }
                                }
                                // The YaoXianDto read here comes from the tapped object's
                                // component, since currentChooseProduct is the tapped object at
                                // this point.
                                YaoXianDto yaoxiandto = currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
                                int pid = 0;
                                // The wall texture is offered only when its ProductID parses to a
                                // value above 0; the middle field is "_0_", as in the other band
                                // messages.
                                if (!string.IsNullOrEmpty(yaoxiandto.WallTex.ProductID) && int.TryParse(yaoxiandto.WallTex.ProductID, out pid) && pid > 0)
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage(yaoxiandto.WallTex.TexSize + "_0_" + yaoxiandto.WallTex.ProductID + "_" + x.ToString() + "_" + y.ToString());
                                    }
                                    else
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage(yaoxiandto.WallTex.TexSize + "_0_" + yaoxiandto.WallTex.ProductID);
                                    }
                                }
                                else
                                {
                                    // A band without a product ID sends the paint message only on
                                    // Android, using the texture size; other devices get no
                                    // message.
                                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                                    {
                                        CSencesController.Instance.fnCiZhuanViewMessage(yaoxiandto.WallTex.TexSize + "_墙漆_" + x.ToString() + "_" + y.ToString());
                                    }
                                }
                            }


                        }
                    }

                }
                else if (hitGObj.transform.childCount >= 1 && hitGObj.transform.GetChild(0).name == "Cube")
                {
                    // An object whose first child is named "Cube" is handled as a loading box: it
                    // and its name are stored, and the host is asked about deleting it.
                    DrawWallSizeInfo.current.LoadingBOX = hitGObj;
                    DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitGObj.name;
                    CSencesController.Instance.fnDeleteLoadingBoxMessage();
                }
                else if (hitGObj.CompareTag("CeilingPartitionFloor"))
                {
                    // A ceiling partition floor stores the tapped object as the chosen partition
                    // and sends methodType "floor", with the Android menu location when present.
                    DrawCeilingPartition.current.currentChooseCeilingObj = hitGObj.gameObject;
                    ChangeType changeTypeDto = new ChangeType();
                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        changeTypeDto.MenuLocation = new ShowMenuControllerPointDto();
                        Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                        changeTypeDto.MenuLocation.X = x;
                        changeTypeDto.MenuLocation.Y = y;
                    }
                    changeTypeDto.methodType = "floor";
                    string changeTypeJson = JsonConvert.SerializeObject(changeTypeDto);
                    CSencesController.Instance.fnDoubleCeilingPartitionModify(changeTypeJson);
                    // Both partition cases mark the tapped object as chosen in DrawWallSizeInfo
                    // with mode 1.
                    DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hitGObj);
                }
                else if (hitGObj.CompareTag("CeilingPartition"))
                {
                    ChangeType changeTypeDto = new ChangeType();
                    if (ShareMethods.curDeviceType == MyDeviceType.AndroidPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        changeTypeDto.MenuLocation = new ShowMenuControllerPointDto();
                        Debug.Log("Input.mousePosition = " + Input.mousePosition.ToString());
                        changeTypeDto.MenuLocation.X = x;
                        changeTypeDto.MenuLocation.Y = y;
                    }
                    // A partition boundary sends methodType "bounds", plus a changeType chosen
                    // from the direction of the mesh's first edge.
                    changeTypeDto.methodType = "bounds";
                    DrawCeilingPartition.current.currentChooseCeilingObj = hitGObj;
                    // The first two mesh vertices, projected onto the XZ plane, give the edge
                    // whose angle is tested; the mesh must therefore have at least two vertices.
                    var firstVertex = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[0];
                    var secondVertex = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[1];
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(firstVertex.x, firstVertex.z), new Vector2(secondVertex.x, secondVertex.z));
                    // Angles below 45, between 135 and 225, or above 315 give "0", and all others
                    // give "1". Example: 30 or 180 gives "0" and 90 or 270 gives "1"; exactly 45
                    // or 135 falls to "1".
                    if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
                    {
                        changeTypeDto.paramsAry.changeType = "0";
                    }
                    else
                    {
                        changeTypeDto.paramsAry.changeType = "1";
                    }
                    string changeTypeJson = JsonConvert.SerializeObject(changeTypeDto);
                    CSencesController.Instance.fnDoubleCeilingPartitionModify(changeTypeJson);
                    DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hitGObj);
                }
                else if (!hitGObj.transform.CompareTag("3DDragArrow"))
                {
                    // Any other object that is not a drag arrow is passed to
                    // AccurateDrawShareMathods as a generic 3D double tap at the origin.
                    AccurateDrawShareMathods.current.OnDoubleTap3D(Vector3.zero);
                }
            }
        }
        // Logged after every path that did not return early, including the case where nothing was
        // hit.
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction end");
    }
}
