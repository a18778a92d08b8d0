/*
 * Removes the selected tijiaoxian or dingxian line objects and handles the second tap on ceiling
 * products and custom images. The delete path takes the GUID from the selected object's name. When
 * that GUID matches a wall, it clears the line IDs on every wall of the currently clicked room.
 * When it matches only a product, it clears the product's line fields and destroys the product's
 * scene children. The tap handlers fill a ChangeType from the product or image data, serialize it
 * to JSON with Newtonsoft and pass it to a CSencesController entry point. The remaining methods
 * toggle camera orbit dragging and retire a custom image after recording an undo step.
 */
using UnityEngine;
using UnityEngine.UI;
using DilitechUnityShare;
using System.Linq;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using UniRx;
using Aspose.Slides.Diagram;
using Ookii.Dialogs;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Reads curTiJiaoXianAndDingXian. Its name must have at least three '_'-separated parts, or
    /// the indexing below throws. IsRecord controls only whether an undo step is inserted; the
    /// deletion runs either way.
    /// </summary>
    public void DeleteTiJiaoXianAndDingXian(bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian start ", false);
        // With no current selection, only the start and end log lines are written.
        if (curTiJiaoXianAndDingXian != null)
        {
            // The name is split on '_': for "G1_B2_tijiaoxian" this gives gudid "G1" and nameType
            // "tijiaoxian". gudid is the key for both lookups below.
            string gudid = curTiJiaoXianAndDingXian.name.Split('_')[0];
            string belotGudid = curTiJiaoXianAndDingXian.name.Split('_')[1];
            string nameType = curTiJiaoXianAndDingXian.name.Split('_')[2];
            // Both a wall and a product are looked up with the same GUID. A found wall takes the
            // wall branch even when a product is also found.
            RoomWallDto wallData = ShareMethods.GetWallDataByGUID(gudid);
            RoomProductDto productData = ShareMethods.GetProductDataByGUID(gudid);
            // The undo step is inserted before any ID or height below is cleared. tijiaoxian is
            // tested first, and a match on the exact third part or anywhere in the full name
            // (ignoring case) both count.
            if (IsRecord)
            {
                if (nameType.ToLower() == "tijiaoxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian"))
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeTiJiaoXian, wallData, productData);
                }
                else if (nameType.ToLower() == "dingxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian"))
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDingXian, wallData, productData);
                }
            }
            // If neither a wall nor a product is found, nothing is deleted, but the selection is
            // still cleared at the end.
            if (wallData == null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 1 ", false);
                //diaodiang  or xideng
                if (productData != null)
                {
                    // Here the kind is chosen only by a substring of the full name, not by
                    // nameType.
                    if (curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 2 ", false);
                        // The product's ID is set to null and its height to 0, so the product no
                        // longer carries this line.
                        productData.zhuZiTiJiaoXianID = null;
                        productData.zhuZiTiJiaoXianHeight = 0;
                        // Every child of tijiaoxianParent whose name contains the product GUID
                        // (ignoring case) is destroyed, so several matching children are all
                        // removed. Unity's Destroy takes effect after the current frame, so
                        // childCount and the child indexes stay the same while this loop runs.
                        for(int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
                        {
                            // A missing child is skipped instead of calling .gameObject on it.
                            if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                                continue;
                            var childObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                            if (childObj != null && childObj.name.ToLower().Contains(productData.gUID.ToLower()))
                            {
                                Destroy(childObj);
                            }
                        }
                    }
                    else if (curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian"))
                    {
                        // This is the dingxian counterpart: the same field reset and the same
                        // GUID-matching loop, run over dingxianParent.
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 3 ", false);
                        productData.zhuZiDingXianID = null;
                        productData.zhuZiDingXianHeight = 0;
                        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
                        {
                            if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                                continue;
                            var childObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                            if (childObj != null && childObj.name.ToLower().Contains(productData.gUID.ToLower()))
                            {
                                Destroy(childObj);
                            }
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 4 ", false);
                //qiangti
                RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (_roomDto != null && _roomDto.WallGUIDList != null)
                {
                    // Walls with DeleteStatus 1 and walls that have no scene object are skipped.
                    foreach (var item in ShareMethods.currentProgramData.WallList)
                    {
                        if (item != null && item.DeleteStatus != 1)
                        {
                            GameObject wallObj = ShareMethods.getWallObjectByGUID(item.gUID);
                            if (wallObj == null)
                                continue;
                            // A wall belongs to the room if the room lists it, or if its side A or
                            // side B room GUID equals the room GUID.
                            if (_roomDto.WallGUIDList.Contains(item.gUID) || 
                                (!string.IsNullOrEmpty(item.WallmeshARoomGuid) && item.WallmeshARoomGuid == _roomDto.gUID) ||
                                (!string.IsNullOrEmpty(item.WallmeshBRoomGuid) && item.WallmeshBRoomGuid == _roomDto.gUID))
                            {
                                // With ProviderVersion 2, only side "a" is processed, whichever
                                // side faces the room. Other versions check each side against the
                                // room separately.
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    GameObject lineObj = null;
                                    GameObject planeObj1 = null;
                                    GameObject planeObj2 = null;
                                    GameObject lineObj1 = null;
                                    GameObject planeObj3 = null;
                                    GameObject planeObj4 = null;

                                    // Fills six outputs for side "a". tijiaoxian uses lineObj,
                                    // planeObj2 and planeObj3; dingxian uses planeObj1, lineObj1
                                    // and planeObj4. In this wall branch, a kind is chosen only by
                                    // an exact nameType match (ignoring case). A name that matched
                                    // earlier only through a substring clears nothing here.
                                    ShareMethods.GetWallTiJiaoXianAndDingXian(item.gUID, "a", out lineObj, out planeObj1, out planeObj2, out lineObj1, out planeObj3, out planeObj4);
                                    if (nameType.ToLower() == "tijiaoxian")
                                    {
                                        // On walls the ID is reset to an empty string, whereas the
                                        // product branch sets it to null.
                                        item.WallMeshATiJiaoXianID = "";
                                        if (lineObj != null)
                                        {
                                            // Reading Renderer.material returns this renderer's
                                            // own material instance. Its mainTexture is set to
                                            // null before the object is destroyed.
                                            if (lineObj.GetComponent<Renderer>() != null && lineObj.GetComponent<Renderer>().material != null)
                                            {
                                                lineObj.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            Destroy(lineObj);
                                        }
                                        if (planeObj2 != null)
                                        {
                                            if (planeObj2.GetComponent<Renderer>() != null && planeObj2.GetComponent<Renderer>().material != null)
                                            {
                                                planeObj2.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            Destroy(planeObj2);
                                        }
                                        if (planeObj3 != null)
                                        {
                                            if (planeObj3.GetComponent<Renderer>() != null && planeObj3.GetComponent<Renderer>().material != null)
                                            {
                                                planeObj3.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            Destroy(planeObj3);
                                        }
                                    }
                                    else if (nameType.ToLower() == "dingxian")
                                    {
                                        // The dingxian ID of side A is reset, and its three
                                        // objects get the same clear-texture-then-destroy
                                        // treatment.
                                        item.WallMeshADingXianID = "";
                                        if (planeObj1 != null)
                                        {
                                            if (planeObj1.GetComponent<Renderer>() != null && planeObj1.GetComponent<Renderer>().material != null)
                                            {
                                                planeObj1.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            Destroy(planeObj1);
                                        }
                                        if (lineObj1 != null)
                                        {
                                            if (lineObj1.GetComponent<Renderer>() != null && lineObj1.GetComponent<Renderer>().material != null)
                                            {
                                                lineObj1.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            Destroy(lineObj1);
                                        }
                                        if (planeObj4 != null)
                                        {
                                            if (planeObj4.GetComponent<Renderer>() != null && planeObj4.GetComponent<Renderer>().material != null)
                                            {
                                                planeObj4.GetComponent<Renderer>().material.mainTexture = null;
                                            }
                                            Destroy(planeObj4);
                                        }
                                    }
                                }
                                else
                                {
                                    // These are the child objects for the two wall sides, found by
                                    // name. A side is handled only when its child exists and its
                                    // room GUID equals the clicked room.
                                    GameObject aWallObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
                                    GameObject bWallObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");

                                    // A wall that is listed in the room but has neither side's
                                    // room GUID equal to the room clears nothing in this branch.
                                    if (!string.IsNullOrEmpty(item.WallmeshARoomGuid) && item.WallmeshARoomGuid == _roomDto.gUID && aWallObj != null)
                                    {
                                        GameObject lineObj = null;
                                        GameObject planeObj1 = null;
                                        GameObject planeObj2 = null;
                                        GameObject lineObj1 = null;
                                        GameObject planeObj3 = null;
                                        GameObject planeObj4 = null;

                                        // This is the same lookup and split as in the
                                        // ProviderVersion 2 path, now entered only when side A
                                        // faces the room.
                                        ShareMethods.GetWallTiJiaoXianAndDingXian(item.gUID, "a", out lineObj, out planeObj1, out planeObj2, out lineObj1, out planeObj3, out planeObj4);
                                        if (nameType.ToLower() == "tijiaoxian")
                                        {
                                            item.WallMeshATiJiaoXianID = "";
                                            if (lineObj != null)
                                            {
                                                if (lineObj.GetComponent<Renderer>() != null && lineObj.GetComponent<Renderer>().material != null)
                                                {
                                                    lineObj.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(lineObj);
                                            }
                                            if (planeObj2 != null)
                                            {
                                                if (planeObj2.GetComponent<Renderer>() != null && planeObj2.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj2.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj2);
                                            }
                                            if (planeObj3 != null)
                                            {
                                                if (planeObj3.GetComponent<Renderer>() != null && planeObj3.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj3.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj3);
                                            }
                                        }
                                        else if (nameType.ToLower() == "dingxian")
                                        {
                                            item.WallMeshADingXianID = "";
                                            if (planeObj1 != null)
                                            {
                                                if (planeObj1.GetComponent<Renderer>() != null && planeObj1.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj1.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj1);
                                            }
                                            if (lineObj1 != null)
                                            {
                                                if (lineObj1.GetComponent<Renderer>() != null && lineObj1.GetComponent<Renderer>().material != null)
                                                {
                                                    lineObj1.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(lineObj1);
                                            }
                                            if (planeObj4 != null)
                                            {
                                                if (planeObj4.GetComponent<Renderer>() != null && planeObj4.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj4.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj4);
                                            }
                                        }
                                    }
                                    // This is a separate if, not an else. A wall whose two sides
                                    // both face the same room has both sides cleared.
                                    if (!string.IsNullOrEmpty(item.WallmeshBRoomGuid) && item.WallmeshBRoomGuid == _roomDto.gUID && bWallObj != null)
                                    {
                                        GameObject lineObj = null;
                                        GameObject planeObj1 = null;
                                        GameObject planeObj2 = null;
                                        GameObject lineObj1 = null;
                                        GameObject planeObj3 = null;
                                        GameObject planeObj4 = null;
                                        // The "b" lookup fills the same six outputs for side B,
                                        // and the results are written to the B fields.
                                        ShareMethods.GetWallTiJiaoXianAndDingXian(item.gUID, "b", out lineObj, out planeObj1, out planeObj2, out lineObj1, out planeObj3, out planeObj4);
                                        if (nameType.ToLower() == "tijiaoxian")
                                        {
                                            item.WallMeshBTiJiaoXianID = "";
                                            if (lineObj != null)
                                            {
                                                if (lineObj.GetComponent<Renderer>() != null && lineObj.GetComponent<Renderer>().material != null)
                                                {
                                                    lineObj.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(lineObj);
                                            }
                                            if (planeObj2 != null)
                                            {
                                                if (planeObj2.GetComponent<Renderer>() != null && planeObj2.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj2.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj2);
                                            }
                                            if (planeObj3 != null)
                                            {
                                                if (planeObj3.GetComponent<Renderer>() != null && planeObj3.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj3.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj3);
                                            }
                                        }
                                        else if (nameType.ToLower() == "dingxian")
                                        {
                                            item.WallMeshBDingXianID = "";
                                            if (planeObj1 != null)
                                            {
                                                if (planeObj1.GetComponent<Renderer>() != null && planeObj1.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj1.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj1);
                                            }
                                            if (lineObj1 != null)
                                            {
                                                if (lineObj1.GetComponent<Renderer>() != null && lineObj1.GetComponent<Renderer>().material != null)
                                                {
                                                    lineObj1.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(lineObj1);
                                            }
                                            if (planeObj4 != null)
                                            {
                                                if (planeObj4.GetComponent<Renderer>() != null && planeObj4.GetComponent<Renderer>().material != null)
                                                {
                                                    planeObj4.GetComponent<Renderer>().material.mainTexture = null;
                                                }
                                                Destroy(planeObj4);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }

            // The selection is cleared whether or not anything was deleted, so a repeat call does
            // nothing until a new selection is set.
            curTiJiaoXianAndDingXian = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian end ", false);
    }

    //two click product of Xideng
    public void TwoClickXiDingDeng(RoomProductDto product)
    {
        // Builds the edit payload for a tapped ceiling light and sends it as JSON to
        // fnUserChickEventCeilingLight3D.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickXiDingDeng start ", false);
        // On iPad, MacOS, Windows and WebGL, the panel is closed with argument "3", unless
        // cloudRenderStatus is set or ceiling drawing is active.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS||ShareMethods.curDeviceType==MyDeviceType.Windows|| ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            if(!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        ChangeType type = new ChangeType();
        // Only iPhone and Android get a menu position. It is the mouse position divided by screen
        // size, with Y flipped so 0 is the top: on a 1000×2000 screen, a mouse at (250, 1500)
        // gives X 0.25 and Y (2000−1500)/2000 = 0.25.
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            type.MenuLocation = new ShowMenuControllerPointDto()
            {
                X = Input.mousePosition.x / Screen.width,
                Y = (Screen.height - Input.mousePosition.y) / Screen.height
            };
        }
        type.methodType = "";
        type.paramsAry.productID = product.productID;
        type.paramsAry.rangeValue = product.lightRange;
        type.paramsAry.intensityValue = product.lightness;
        var sizeStr = product.realSize.Split('_');
        type.paramsAry.length = Convert.ToDouble(sizeStr[0]);
        type.paramsAry.width = Convert.ToDouble(sizeStr[1]);
        type.paramsAry.height = Convert.ToDouble(sizeStr[2]);
        // marginFloor is multiplied by 10, so 2.5 is sent as 25.
        type.paramsAry.margin = product.marginFloor * 10;
        type.paramsAry.isMiniVersion = product.isMiniVersion;
        // The replace button is always requested for this product kind.
        type.paramsAry.ShowReplaceBtn = true;
        type.paramsAry.roomProductGUID = product.gUID;
        
        // The whole ChangeType, including any fields left at their defaults, is serialized and
        // handed to the platform side.
        string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(type);
        CSencesController.Instance.fnUserChickEventCeilingLight3D(jsonStr);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickXiDingDeng end  stringvalues =" + jsonStr, false);
    }
    /// <summary>
    /// custom image
    /// </summary>
    /// <param name="parms"></param>
    /// <param name="index">current mesh index</param>
    public void TwoClickCustomImage(HouseUsedCustomImage parms,int index)
    {
        // A null parms does nothing, and not even the end log line is written.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickCustomImage start", false);
        if (parms != null)
        {
            // Unlike the product handlers, this close call has no device-type check, so it runs on
            // phones too.
            if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            // All three layout flags are sent as 0 or 1. At most one becomes 1 according to
            // ShowType, and any other ShowType leaves all three at 0.
            ChangeType type = new ChangeType();
            //The image width
            type.paramsAry.width = parms.Width;
            //The image height
            type.paramsAry.height = parms.Height;
            //Whether it is pingPu
            type.paramsAry.isPingPu = 0;
            //Whether it is zhengPu
            type.paramsAry.isZhengPu = 0;
            //Whether it is centered or not
            type.paramsAry.isJuZhong = 0;
            //pingPu
            if (parms.ShowType == CustomImageType.PingPu)
            {
                type.paramsAry.isPingPu = 1;
            }
            //zhengpu
            else if (parms.ShowType == CustomImageType.ZhengPu)
            {
                type.paramsAry.isZhengPu = 1;
            }
            //centered
            else if (parms.ShowType == CustomImageType.JuZhong)
            {
                type.paramsAry.isJuZhong = 1;
            }
            //The index of the current picture
            type.paramsAry.Customindex = index;

            // The payload goes to fnUserChickEventCustomImage3D, a different entry point from the
            // product handlers.
            string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(type);
            CSencesController.Instance.fnUserChickEventCustomImage3D(jsonStr);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickCustomImage end  jsonvalue =" + jsonStr, false);
        }
    }
    
    //two click product of DiaoDing
    public void TwoClickDiaoDing(RoomProductDto product)
    {
        // Works like the ceiling light handler, but sizes are parsed with shareMathD.StringToFloat
        // and the payload goes to fnUserChickEventFurredCeiling3D.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickDiaoDing start", false);
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        ChangeType type = new ChangeType();
        // As in the light handler, only iPhone and Android get a normalized menu position with Y
        // measured from the top.
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            type.MenuLocation = new ShowMenuControllerPointDto()
            {
                X = Input.mousePosition.x / Screen.width,
                Y = (Screen.height - Input.mousePosition.y) / Screen.height
            };
        }
        type.paramsAry.roomProductGUID = product.gUID;
        type.methodType="";
        // realSize must again have at least three '_'-separated parts, in the order length, width,
        // height.
        var sizeStr= product.realSize.Split('_');
        type.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[0]);
        type.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[1]);
        type.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[2]);
        type.paramsAry.margin =product.marginFloor*10;
        type.paramsAry.productID = product.productID;
        type.paramsAry.isMiniVersion = product.isMiniVersion;
        // The product's FlipStatus is passed through as MirrorValue.
        type.paramsAry.MirrorValue = product.FlipStatus;
        // Category IDs 22300 and 22290 are marked editable and leave ShowReplaceBtn at its
        // default. Every other category is sent as not editable with the replace button requested.
        if (product.categoryID==22300 || product.categoryID == 22290) type.paramsAry.isCanEdit = true;
        else
        {
            type.paramsAry.isCanEdit = false;
            type.paramsAry.ShowReplaceBtn = true;
        }
        
        string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(type);
        CSencesController.Instance.fnUserChickEventFurredCeiling3D(jsonStr);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickDiaoDing end  stringvalues =" + jsonStr, false);
    }
    
    /// <summary>
    /// Enable camera orbit dragging
    /// </summary>
    public void CancelDragEnabled_True()
    {
        // This enables orbit on every device type, while CancelDragEnabled_False disables it only
        // on iPad, MacOS, Windows and WebGL. On phones, this pair never turns orbit off.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CancelDragEnabled_True",false);
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }
    /// <summary>
    /// Disable camera orbit dragging on tablet and desktop devices
    /// </summary>
    public void CancelDragEnabled_False()
    {
        // On iPhone and Android the call does nothing, not even logging.
        if(ShareMethods.curDeviceType == MyDeviceType.iPad|| ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CancelDragEnabled_False", false);
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        }
    }
    /// <summary>
    /// Delete the data intermediaries of the custom image
    /// </summary>
    public void DeleteCustomImageTransitionData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteCustomImageTransitionData", false);
        // Does nothing when no product is chosen. The chosen object's name is used as the custom
        // image GUID.
        if (currentChooseProduct != null)
        {
            //找到自定义平面图数据
            HouseUsedCustomImage _userCustomImageDto= ShareMethods.GetUserCustomImageDataByGUID(currentChooseProduct.name,true);
            // The undo step is inserted before State is changed.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeCustomerImage, _userCustomImageDto, null, null, null, null);
            // The record is marked with State 1 instead of being removed from its list. The lookup
            // must return a record, because State is set without a null check.
            _userCustomImageDto.State = 1;
            // The scene object is destroyed, but currentChooseProduct itself is not reset here.
            Destroy(currentChooseProduct);
        }
    }
}
