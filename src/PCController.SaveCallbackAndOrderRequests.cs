/*
 * Builds the request that saves a house layout solution, lists the files sent with it, and handles
 * the server's reply; it also holds thin wrappers around other service calls.
 * GetSaveRoomSolutionData turns a HouseLayoutSolutionDto and the selected client into a
 * SaveHouseSolutionRequestData. Each screenshot in it is marked either as a local file to upload,
 * keyed by gUID, or as an existing http URL. uploadSolutionFilesBySolution writes the dto as JSON
 * to disk and returns the local paths and URLs to send with it. SaveSolutionCallBack takes the
 * reply, copies uploaded URLs back by the same gUID and gUID + "_s" keys, and updates the client
 * ID, UI and auto-save state; saveHouseLogToServerRequest gathers text across these steps and is
 * sent at the end. Each wrapper keeps the caller's delegate in one field, calls UnityToService,
 * and its success or fail handler deserializes the returned string and invokes that delegate with
 * true or false.
 */
using DestMath;
using LantaviaUnityShare;
using AlnoBexUnitySharePreparation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// The success branch runs only when the transport reported success and the server set
    /// IsOperationSuccess; any other case takes the error branch. After either branch the method
    /// re-enables the save button, may end the process, sends the log and restarts the auto-save
    /// timer, in that order.
    /// </summary>
    private void SaveSolutionCallBack(bool state, SaveRoomSolutionResponseData data)
    {
        // CallerEndTime marks when the reply arrived; EndTime is set separately just before the
        // log is sent, so the two times bracket the work done in this method.
        saveHouseLogToServerRequest.CallerEndTime = System.DateTime.Now;
        if (state && data.IsOperationSuccess)
        {
            // The save-with-edit window is closed only when saveStatus is 1, scene 1 is current
            // and the save was not an auto save, so an auto save never closes a window the user
            // has open.
            if (saveStatus == 1 && ZFTools.IsCurrentScene(1) && !AutoSave.autoSaving)
            {
                var saveWithPanel = UIBaseManger.GetWindow<SaveWithEditPanel>();
                if (saveWithPanel != null)
                    saveWithPanel.Close();
            }

            // A client with ID 0 was sent whole in the request (see GetSaveRoomSolutionData).
            // Copying the returned SolutionUserID back, only when the GUIDs match, means the next
            // request built from this client carries a non-zero ID and no longer attaches the
            // client object.
            ClientsResponseData et = ZFTools.GetCurSelectClientDataJsonStr();
            //创建客户方案的时候，方案id =0 所以对客户ID 赋值
            if (et != null && et.ID == 0 && data.Result.SolutionUser != null)
            {
                if (et.ID == 0 && et.GUID == data.Result.SolutionUser.GUID)
                {
                    et.ID = data.Result.SolutionUser.SolutionUserID;
                    ZFTools.SetCurSelectClientDataJsonStr(et);
                }
            }

            // Uploaded files come back as key/URL pairs built from the keys set in
            // GetSaveRoomSolutionData: the key equal to gUID is the full image and gUID + "_s" the
            // small one. For a screenshot with gUID "a1", key "a1" sets both download URLs and
            // "a1_s" sets SmallImageUrl. Pairs with an empty URL are ignored and leave the
            // existing value unchanged.
            foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
            {
                if (item == null)
                    continue;
                string smallKey = item.gUID + "_s";
                foreach (SaveRoomSolutionFileUrlsData urlsData in data.Result.UploadedFileUrls)
                {
                    if (urlsData.Key == item.gUID && !string.IsNullOrEmpty(urlsData.Url))
                    {
                        item.downLoadUrl = urlsData.Url;
                        item.downLoadAllUrl = urlsData.Url;
                    }
                    else if (urlsData.Key == smallKey && !string.IsNullOrEmpty(urlsData.Url))
                    {
                        item.SmallImageUrl = urlsData.Url;
                    }
                }
            }
            // The UI is told the save succeeded before the toast and loading panel are handled
            // below.
            CUserInterface.userInterface.fnSaveProgramDataSuccess();
            addLogMessage("SaveSolutionCallBack end IsRenderSave = " + IsRenderSave.ToString()+ " AutoSave.autoSaving = "+ AutoSave.autoSaving.ToString());

            // A save started for rendering only clears its flag and shows no toast. Otherwise the
            // success toast lasts 1 second for an auto save and 3 seconds for a manual save.
            if (IsRenderSave)
            {
                IsRenderSave = false;
            }
            else
            {
                if (AutoSave.autoSaving)
                    showAlertMessage(MultilingualController.GetLocalizationStringByKey("保存成功"), 1f);
                else
                    showAlertMessage(MultilingualController.GetLocalizationStringByKey("保存成功"), 3f);
            }
            // On success the loading panel stays open during an auto save; on failure it is closed
            // whether or not an auto save was running.
            if (LoadingPanel.loadingPanel != null && !AutoSave.autoSaving && LoadingPanel.loadingPanel.gameObject.activeSelf)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            // The outcome is put in front of the Parameters text, which already holds the client
            // GUID appended while the request was built.
            saveHouseLogToServerRequest.Parameters = "SaveSolutionCallBack Success ." + saveHouseLogToServerRequest.Parameters;
            addLogMessage("SaveSolutionCallBack end 222");
        }
        else
        {
            // The string returned by toServerErrorAlert is written to the log under the errorCode
            // label, next to the server's ErrorMessage.
            string tip = toServerErrorAlert(data, "SaveHouseLayoutSolution", true);
            saveHouseLogToServerRequest.Parameters = "SaveSolutionCallBack error =" + data.ErrorMessage + " errorCode =  " + tip + " Parameters = " + saveHouseLogToServerRequest.Parameters;
            if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
        }
        // This runs after both success and failure, so the save button is usable again whatever
        // the outcome.
        if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
        {
            UIBaseManger.GetWindow<TopOpratePanel>().setSaveBtnStatus(true);
        }
        addLogMessage("SaveSolutionCallBack end 333");
        // When the build panel asks to exit the app, the process is killed here. The log send,
        // auto-save reset and the step after it do not run in that case.
        if (UIBaseManger.GetWindow<NewBuildPanel>() != null && UIBaseManger.GetWindow<NewBuildPanel>().IsExitPCApp)
        {
            Process.GetCurrentProcess().Kill();
        }
        addLogMessage("SaveSolutionCallBack end 444");
        // 发送日志到服务器
        if (UnityToService.unityToService != null && UnityToService.callAPISendLog)
        {
            // EndTime is stamped just before the send. The log call passes the two empty handlers
            // above, so its own success or failure has no effect.
            saveHouseLogToServerRequest.EndTime = System.DateTime.Now;
            UnityToService.unityToService.SendLogToServer(saveHouseLogToServerRequest, new UnityToService.RequestSuccessCallback(SendLogToServerSuccessCallback), new UnityToService.RequestFailCallback(SendLogToServerFailCallback), "");
        }
        addLogMessage("SaveSolutionCallBack end 555");
        // The auto-save flag is cleared and the timer restarted from 0 after every reply, so the
        // next auto save counts from this point and not from when the save began.
        if (AutoSave.autoSaving)
        {
            AutoSave.autoSaving = false;
        }
        AutoSave.beginAutoSaveTime = true;
        AutoSave.autoSaveCurTimer = 0;
        addLogMessage("SaveSolutionCallBack end 666");
        // After a save-as with isSaveAsFacHard set, the display flag is cleared. If the top
        // panel's tip is showing, its close coroutine is started with argument 5, running on this
        // MonoBehaviour.
        if (DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.isSaveAsFacHard)
        {
            DrawRoomScript.drawRoomScript.isDisplayFacHard = false;
            if (UIBaseManger.GetWindow<TopOpratePanel>().facHardTip.activeSelf)
                StartCoroutine(UIBaseManger.GetWindow<TopOpratePanel>().closeFacHardTip(5));
        }
    }

    //沉默的方法
    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    //沉默的方法
    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
    }


    /// <summary>
    /// Builds the request from dto and clientData. Besides returning it, it appends to the log
    /// Parameters, updates effectName when dto has a name, and writes "" into empty or null
    /// screenshot URLs on dto itself.
    /// </summary>
    SaveHouseSolutionRequestData GetSaveRoomSolutionData(HouseLayoutSolutionDto dto, ClientsResponseData clientData)
    {
        SaveHouseSolutionRequestData saveRoomSolutionData = new SaveHouseSolutionRequestData();

        // SolutionUserGUID is always sent; the full client object is added below only for a client
        // not yet saved.
        saveRoomSolutionData.SolutionUserGUID = clientData.GUID;

        // The GUID goes into the log text that SaveSolutionCallBack later extends and sends.
        saveHouseLogToServerRequest.Parameters = saveHouseLogToServerRequest.Parameters + " SolutionUserGUID = " + clientData.GUID;

        //当前客户id = 0的时候才会创建客户
        if (clientData.ID == 0)
        {
            // A client with ID 0 travels inside the request; SaveSolutionCallBack takes the ID the
            // server assigns from the reply.
            saveRoomSolutionData.SolutionUser = clientData;
        }

        saveRoomSolutionData.CutomerID = ZFTools.GetCustomerID();

        saveRoomSolutionData.Authority = 0;

        saveRoomSolutionData.DecorationStyle = dto.decorationStyleCode;

        saveRoomSolutionData.GUID = dto.gUID;
        // Both fields take dto.gUID, the same value that names the JSON file written in
        // uploadSolutionFilesBySolution.
        saveRoomSolutionData.JsonFileKey = dto.gUID;

        saveRoomSolutionData.Images = new List<SaveRoomRequesImagesData>();
        bool haveMainImage = false;
        // The list collects the GUIDs of rooms whose DeleteStatus is not 1. Null rooms are skipped
        // here.
        List<string> delGUIDList = new List<string>();
        foreach (var room in dto.RoomList)
        {
            if (room == null)
                continue;

            if (room.DeleteStatus != 1)
            {
                delGUIDList.Add(room.gUID);
            }
        }

        // Screenshots tied to one of the collected rooms are left out of the solution-level Images
        // and only count toward haveMainImage. They are sent with their room in the room loop
        // below. Screenshots with no RoomGUID, or with a room not in the list, are sent here.
        // Example: room R1 with DeleteStatus 0 and screenshot S1 with RoomGUID R1 puts S1 only
        // under R1; screenshot S2 with an empty RoomGUID goes here.
        for (var i = 0; i < dto.solutionTextures.Count; i += 1)
        {
            if (!string.IsNullOrEmpty(dto.solutionTextures[i].RoomGUID) && delGUIDList.Contains(dto.solutionTextures[i].RoomGUID))
            {
                if (dto.solutionTextures[i].isMainPhoto)
                    haveMainImage = true;
            }
            else
            {
                SaveRoomRequesImagesData tempSaveImage = new SaveRoomRequesImagesData();
                tempSaveImage.CloudRenderProgress = dto.solutionTextures[i].CloudRenderProgress;
                tempSaveImage.GUID = dto.solutionTextures[i].gUID;
                tempSaveImage.IsMainImage = dto.solutionTextures[i].isMainPhoto;
                if (tempSaveImage.IsMainImage)
                {
                    haveMainImage = true;
                }
                tempSaveImage.Type = dto.solutionTextures[i].Type;
                tempSaveImage.CloudRenderID = dto.solutionTextures[i].CloudRenderID;
                if (!string.IsNullOrEmpty(dto.solutionTextures[i].downLoadUrl))
                {
                    if (dto.solutionTextures[i].downLoadUrl.ToLower().IndexOf("http") != 0 && !string.IsNullOrEmpty(dto.solutionTextures[i].downLoadUrl))
                    {
                        tempSaveImage.ImageFileKey = dto.solutionTextures[i].gUID;
                        tempSaveImage.ImageUrl = ""; //需要上传           
                    }
                    else
                    {
                        tempSaveImage.ImageFileKey = "";
                        tempSaveImage.ImageUrl = dto.solutionTextures[i].downLoadUrl;
                    }
                }
                else
                {
                    // With no URL, both fields are blank, and null is replaced by "" on the dto
                    // screenshot itself, which changes the caller's data.
                    tempSaveImage.ImageFileKey = "";
                    tempSaveImage.ImageUrl = "";
                    dto.solutionTextures[i].downLoadUrl = "";
                }

                // The small image follows the same rule, with the key gUID + "_s" that
                // SaveSolutionCallBack matches in the upload results.
                if (!string.IsNullOrEmpty(dto.solutionTextures[i].SmallImageUrl))
                {
                    int urlIndex = dto.solutionTextures[i].SmallImageUrl.ToLower().IndexOf("http");
                    tempSaveImage.SmallImageFileKey = "";
                    if (urlIndex != 0 && !string.IsNullOrEmpty(dto.solutionTextures[i].SmallImageUrl))
                    {
                        tempSaveImage.SmallImageFileKey = dto.solutionTextures[i].gUID + "_s";
                        tempSaveImage.SmallImageUrl = ""; //需要上传           
                    }
                    else
                    {
                        tempSaveImage.SmallImageFileKey = "";
                        tempSaveImage.SmallImageUrl = dto.solutionTextures[i].SmallImageUrl;
                    }
                }
                else
                {
                    tempSaveImage.SmallImageFileKey = "";
                    tempSaveImage.SmallImageUrl = "";
                    dto.solutionTextures[i].SmallImageUrl = "";
                }
                saveRoomSolutionData.Images.Add(tempSaveImage);
            }


        }

        //添加首张图片显示
        if (!haveMainImage && saveRoomSolutionData.Images.Count > 0)
        {
            haveMainImage = true;
            saveRoomSolutionData.Images[0].IsMainImage = true;
        }

        // The introduction is always the localized text for this fixed key; dto has no say in it.
        saveRoomSolutionData.Introduction = MultilingualController.GetLocalizationStringByKey("方案简介");

        saveRoomSolutionData.CADJsonFileKey = "";

        // With an empty dto name, a default name from ShareMethods is sent and effectName keeps
        // its previous value.
        if (string.IsNullOrEmpty(dto.name))
        {
            saveRoomSolutionData.Name = ShareMethods.GetHouseLayoutSolutionDefName();
        }
        else
        {
            effectName = dto.name;
            saveRoomSolutionData.Name = effectName;
        }

        saveRoomSolutionData.ProviderType = dto.ProviderType;
        saveRoomSolutionData.ProviderVersion = dto.ProviderVersion;

        saveRoomSolutionData.IntentStatus = 1;

        saveRoomSolutionData.SolutionRangeType = CurrentRangeType;

        saveRoomSolutionData.Rooms = new List<SaveRoomRequestRoomsData>();
        // Every room in RoomList becomes a room entry, whatever its DeleteStatus, unlike the GUID
        // list built above.
        foreach (RoomDto roomInfo in dto.RoomList)
        {
            SaveRoomRequestRoomsData tempData = new SaveRoomRequestRoomsData();
            tempData.GUID = roomInfo.gUID;

            tempData.StyleID = roomInfo.roomStyleID;
            tempData.ProductIDs = roomInfo.Products;
            tempData.ProductGroups = new List<SaveRoomRequestProductGroupsData>();
            tempData.Images = new List<SaveRoomRequesImagesData>();

            // Screenshots whose RoomGUID equals this room's GUID are added with the same
            // local-file and http rules as the solution-level list.
            foreach (var sct in dto.solutionTextures)
            {
                if (sct.RoomGUID == tempData.GUID)
                {
                    SaveRoomRequesImagesData tempSaveImage = new SaveRoomRequesImagesData();
                    tempSaveImage.CloudRenderProgress = sct.CloudRenderProgress;
                    tempSaveImage.GUID = sct.gUID;
                    tempSaveImage.IsMainImage = sct.isMainPhoto;
                    if (tempSaveImage.IsMainImage)
                    {
                        haveMainImage = true;
                    }
                    tempSaveImage.Type = sct.Type;
                    tempSaveImage.CloudRenderID = sct.CloudRenderID;
                    if (!string.IsNullOrEmpty(sct.downLoadUrl))
                    {
                        if (sct.downLoadUrl.ToLower().IndexOf("http") != 0 && !string.IsNullOrEmpty(sct.downLoadUrl))
                        {
                            tempSaveImage.ImageFileKey = sct.gUID;
                            tempSaveImage.ImageUrl = ""; //需要上传           
                        }
                        else
                        {
                            tempSaveImage.ImageFileKey = "";
                            tempSaveImage.ImageUrl = sct.downLoadUrl;
                        }
                    }
                    else
                    {
                        tempSaveImage.ImageFileKey = "";
                        tempSaveImage.ImageUrl = "";
                        sct.downLoadUrl = "";
                    }

                    if (!string.IsNullOrEmpty(sct.SmallImageUrl))
                    {
                        int urlIndex = sct.SmallImageUrl.ToLower().IndexOf("http");
                        tempSaveImage.SmallImageFileKey = "";
                        if (urlIndex != 0 && !string.IsNullOrEmpty(sct.SmallImageUrl))
                        {
                            tempSaveImage.SmallImageFileKey = sct.gUID + "_s";
                            tempSaveImage.SmallImageUrl = ""; //需要上传           
                        }
                        else
                        {
                            tempSaveImage.SmallImageFileKey = "";
                            tempSaveImage.SmallImageUrl = sct.SmallImageUrl;
                        }
                    }
                    else
                    {
                        tempSaveImage.SmallImageFileKey = "";
                        tempSaveImage.SmallImageUrl = "";
                        sct.SmallImageUrl = "";
                    }
                    tempData.Images.Add(tempSaveImage);
                }
            }

            //添加首张图片显示
            if (!haveMainImage && tempData.Images.Count > 0)
            {
                haveMainImage = true;
                tempData.Images[0].IsMainImage = true;
            }

            tempData.UploadTextureColorsReplacementResults = new List<SaveRoomRequesTextrueResultData>();
            // Each room receives the full roomProSubTexs list, not only the entries for that room.
            // A MakeupID that does not parse as an int gives TextureID 0, because TryParse writes
            // 0 on failure.
            foreach (var roomProSubTex in dto.roomProSubTexs)
            {
                SaveRoomRequesTextrueResultData saveTextrueData = new SaveRoomRequesTextrueResultData();

                saveTextrueData.GUID = roomProSubTex.gUID;
                saveTextrueData.TargetGUIDs = roomProSubTex.roomProductGUID;
                int texTureID = 0;
                int.TryParse(roomProSubTex.MakeupID, out texTureID);
                saveTextrueData.TextureID = texTureID;
                tempData.UploadTextureColorsReplacementResults.Add(saveTextrueData);
            }

            tempData.Products = new List<SaveRoomRequestProductsData>();
            // Only products whose RoomGUID matches this room are added. Count falls back to 1 when
            // the null-conditional expression gives null.
            foreach (var product in dto.ProductsList)
            {
                if (product.RoomGUID == tempData.GUID)
                {
                    SaveRoomRequestProductsData prodcutData = new SaveRoomRequestProductsData();
                    prodcutData.Count = product?.count ?? 1;

                    prodcutData.GUID = "";
                    prodcutData.PriceID = null;

                    int priceID = 0;
                    // PriceID is sent only for a positive integer: "42" gives 42, while "0", "-3",
                    // "abc" or null give null.
                    if (int.TryParse(product.productPriceID, out priceID) && priceID > 0)
                    {
                        prodcutData.PriceID = priceID;
                    }
                    else
                    {
                        prodcutData.PriceID = null;
                    }

                    prodcutData.ProductID = product.productID;
                    tempData.Products.Add(prodcutData);
                }


            }


            // A room with no name gets a localized fallback name from this fixed key.
            tempData.Name = roomInfo.name;
            if (string.IsNullOrEmpty(tempData.Name))
            {
                tempData.Name = MultilingualController.GetLocalizationStringByKey("未命名");
            }

            // The GUID is assigned again with the same value; the room's JsonFileKey is always
            // empty.
            tempData.GUID = roomInfo.gUID;
            tempData.JsonFileKey = "";

            saveRoomSolutionData.Rooms.Add(tempData);
        }

        saveRoomSolutionData.AIRooms = new List<SaveRoomRequestAIRoomsData>();
        // For each AI room, the image used is the first one whose isMainPhoto is the string "1".
        // Without one, the first image is used. With no images, the URLs are left unset. These
        // URLs are copied as they are, with no http check and no upload key.
        if (dto.AiRooms != null && dto.AiRooms.Count > 0)
        {
            foreach (var aiRoom in dto.AiRooms)
            {
                SaveRoomRequestAIRoomsData tempAIRoom = new SaveRoomRequestAIRoomsData();
                tempAIRoom.ProRelationJson = aiRoom.ProRelationJson;
                tempAIRoom.GUID = aiRoom.GUID;
                tempAIRoom.StyleID = aiRoom.StyleID;
                tempAIRoom.RoomType = aiRoom.RoomType;
                tempAIRoom.Products = aiRoom.ProductIDs;
                bool haveAgrImage = false;
                foreach (var image in aiRoom.Images)
                {
                    if (image.isMainPhoto == "1")
                    {
                        haveAgrImage = true;
                        tempAIRoom.ImageUrl = image.downLoadUrl;
                        tempAIRoom.SmallImageUrl = image.SmallImageUrl;
                        break;
                    }
                }
                if (!haveAgrImage && aiRoom.Images.Count > 0)
                {
                    tempAIRoom.ImageUrl = aiRoom.Images[0].downLoadUrl;
                    tempAIRoom.SmallImageUrl = aiRoom.Images[0].SmallImageUrl;
                }

                tempAIRoom.SolutionGUID = aiRoom.SolutionGUID;

                saveRoomSolutionData.AIRooms.Add(tempAIRoom);
            }

        }



        // SolutionUploadType is always 1 in this request.
        saveRoomSolutionData.SolutionLayoutType = dto.solutionLayoutTypeCode;

        saveRoomSolutionData.SolutionUploadType = 1;
        return saveRoomSolutionData;
    }

    /// <summary>
    /// Returns the items to upload, in order: local (non-http) full and small screenshot paths, the
    /// path of a JSON file holding the whole dto, then subtexture image URLs that do start with
    /// "http". The JSON captures dto as it is at this call, including any "" values already written
    /// into its screenshot URLs.
    /// </summary>
    List<string> uploadSolutionFilesBySolution(HouseLayoutSolutionDto dto)
    {
        List<string> tempArr = new List<string>();

        foreach (D3ProductScreenshotRelationshipDto dr in dto.solutionTextures)
        {

            // Only non-http values are added, matching the ones GetSaveRoomSolutionData gave an
            // upload key; http URLs are already on the server.
            if (!string.IsNullOrEmpty(dr.downLoadUrl) && dr.downLoadUrl.ToLower().IndexOf("http") != 0)
            {
                tempArr.Add(dr.downLoadUrl);
            }

            if (!string.IsNullOrEmpty(dr.SmallImageUrl) && dr.SmallImageUrl.ToLower().IndexOf("http") != 0)
            {
                tempArr.Add(dr.SmallImageUrl);
            }
        }

        // The whole dto is serialized with Newtonsoft's default settings and becomes the
        // solution's file content.
        string dataJSONStr = Newtonsoft.Json.JsonConvert.SerializeObject(dto);

        // The file name is dto.gUID + ".txt", placed under the current program's id rather than
        // anything taken from dto. On macOS editor and player the panorama path variant is used
        // instead.
        string currentSolutionPath = ShareMethods.ReturnChoosePath(dto.gUID + ".txt", ShareMethods.currentProgramData.id.ToString());

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            currentSolutionPath = ShareMethods.ReturnPanoramaChoosePath(dto.gUID + ".txt", ShareMethods.currentProgramData.id.ToString());
        }
        // The file is written before its path is added, so the returned list only names a file
        // that this call has just written.
        ShareMethods.CreateU3dLogFile(currentSolutionPath, dataJSONStr, 0);

        tempArr.Add(currentSolutionPath);

        foreach (RoomProductSubTexture roomProSubTex in dto.roomProSubTexs)
        {
            // Null subtextures and those with DeleteStatus 1 are skipped.
            if (roomProSubTex == null || roomProSubTex.DeleteStatus == 1)
                continue;
            // Unlike the screenshot checks, this condition keeps only values that start with
            // "http".
            if (!string.IsNullOrEmpty(roomProSubTex.GuiZaoNiTuAnImageURL) && roomProSubTex.GuiZaoNiTuAnImageURL.ToLower().IndexOf("http") == 0)
            {
                tempArr.Add(roomProSubTex.GuiZaoNiTuAnImageURL);
            }
        }

        return tempArr;
    }

    /// <summary>
    /// Every wrapper below follows one pattern: a delegate type, a field holding the caller's
    /// delegate, a request method and two handlers.
    /// </summary>
    public delegate void personGetIntroductionCallback(bool state, GetIntroductionReponseData data);//定义事件
    /// <summary>
    /// One field holds one callback. A second request made before the first reply replaces it, so
    /// both replies go to the newer caller.
    /// </summary>
    private personGetIntroductionCallback mypersonGetIntroductionCallback;

    /// <summary>
    /// The callback is stored before the service call, so a reply that arrives synchronously still
    /// finds it.
    /// </summary>
    public void personGetIntroduction(personGetIntroductionCallback callback)
    {
        mypersonGetIntroductionCallback = callback;
        UnityToService.unityToService.GetIntroducitonService(PersonalGetIntroductionSuccessCallback, PersonalGetIntroductionFailCallback);
    }
    /// <summary>
    /// With no stored callback the reply is dropped without being parsed; otherwise it is
    /// deserialized and passed on with true.
    /// </summary>
    private void PersonalGetIntroductionSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetIntroductionCallback != null)
        {
            GetIntroductionReponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetIntroductionReponseData>(str);
            mypersonGetIntroductionCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// The failure payload is parsed as the same response type as a success and passed on with
    /// false.
    /// </summary>
    private void PersonalGetIntroductionFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetIntroductionCallback != null)
        {
            GetIntroductionReponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetIntroductionReponseData>(str);
            mypersonGetIntroductionCallback(false, texResponseData);
        }
    }


    /// <summary>
    /// Shows a global tip for showTimer seconds; the 3-second default matches the manual-save toast
    /// above.
    /// </summary>
    public void showAlertMessage(string alert, float showTimer = 3f)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(alert, showTimer);
    }

    /// <summary>
    /// Same pattern for marking a reminder as read; the reply is the generic defaultData shape.
    /// </summary>
    public delegate void personReadReminderCallback(bool state, defaultData data);//定义事件
    private personReadReminderCallback mypersonReadReminderCallback;
    /// <summary>
    /// remindID is passed to the service unchanged.
    /// </summary>
    public void personReadReminder(int remindID, personReadReminderCallback callback)
    {
        mypersonReadReminderCallback = callback;
        UnityToService.unityToService.ReadReminderService(remindID, PersonalReadReminderSuccessCallback, PersonalReadReminderFailCallback);
    }
    /// <summary>
    /// Deserializes the reply into defaultData and reports true to the stored callback.
    /// </summary>
    private void PersonalReadReminderSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonReadReminderCallback != null)
        {
            defaultData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonReadReminderCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// The failure text is parsed as defaultData and reported as false.
    /// </summary>
    private void PersonalReadReminderFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonReadReminderCallback != null)
        {
            defaultData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonReadReminderCallback(false, texResponseData);
        }
    }

    //checkVersion
    public delegate void checkVersionCallback(bool state, CheckVersionReposneData data);//定义事件
    /// <summary>
    /// Holds the caller of checkVersion; replaced on each call.
    /// </summary>
    private checkVersionCallback myCheckVersionCallback;
    /// <summary>
    /// Starts the version check; the result reaches the callback through one of the two handlers
    /// below.
    /// </summary>
    public void checkVersion(checkVersionCallback callback)
    {
        myCheckVersionCallback = callback;
        UnityToService.unityToService.checkVersionService(checkVersionrSuccessCallback, checkVersionFailCallback);
    }
    /// <summary>
    /// Deserializes CheckVersionReposneData and reports success.
    /// </summary>
    private void checkVersionrSuccessCallback(string str, string userInfoStr = "")
    {
        if (myCheckVersionCallback != null)
        {
            CheckVersionReposneData checkVersionReposneData = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckVersionReposneData>(str);
            myCheckVersionCallback(true, checkVersionReposneData);
        }
    }

    /// <summary>
    /// Parses the failure text as CheckVersionReposneData and reports false.
    /// </summary>
    private void checkVersionFailCallback(string str, string userInfoStr = "")
    {
        if (myCheckVersionCallback != null)
        {
            CheckVersionReposneData checkVersionReposneData = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckVersionReposneData>(str);
            myCheckVersionCallback(false, checkVersionReposneData);
        }
    }


    public delegate void personOMCustomerEnquiryCallback(bool state, defaultData data);

    //填写电话申请联系需求
    private personOMCustomerEnquiryCallback mypersonOMCustomerEnquiryCallback;

    /// <summary>
    /// Sends phoneNumber and Name unchanged to the enquiry service.
    /// </summary>
    public void personOMCustomerEnquiry(string phoneNumber, string Name, personOMCustomerEnquiryCallback callback)
    {
        mypersonOMCustomerEnquiryCallback = callback;
        UnityToService.unityToService.OMCustomerEnquiryService(phoneNumber, Name, personOMCustomerEnquirySuccessCallback, personOMCustomerEnquiryFailCallback);
    }
    /// <summary>
    /// The enquiry reply is read as defaultData and reported with true.
    /// </summary>
    private void personOMCustomerEnquirySuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonOMCustomerEnquiryCallback != null)
        {
            defaultData data = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonOMCustomerEnquiryCallback(true, data);
        }
    }

    /// <summary>
    /// The enquiry failure is read as defaultData and reported with false.
    /// </summary>
    private void personOMCustomerEnquiryFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonOMCustomerEnquiryCallback != null)
        {
            defaultData data = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonOMCustomerEnquiryCallback(false, data);
        }
    }



    //categoryMeta
    public delegate void persontCategoryMetaCallback(bool state, CategoryMetaReponseData data);//定义事件
    private persontCategoryMetaCallback mypersontCategoryMetaCallback;
    /// <summary>
    /// purpose, CanUseIn3D and the nullable clientMenuData are forwarded as given; null is passed
    /// through and not replaced.
    /// </summary>
    public void personCategoryMeta(int purpose, bool CanUseIn3D, int? clientMenuData, persontCategoryMetaCallback callback)
    {
        mypersontCategoryMetaCallback = callback;
        UnityToService.unityToService.CategoryMetaService(purpose, CanUseIn3D, clientMenuData, PersonalCategoryMetaSuccessCallback, PersonalCategoryMetaFailCallback);
    }
    /// <summary>
    /// The category reply is parsed as CategoryMetaReponseData for the stored callback.
    /// </summary>
    private void PersonalCategoryMetaSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersontCategoryMetaCallback != null)
        {
            CategoryMetaReponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersontCategoryMetaCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// The failure text is parsed as CategoryMetaReponseData and reported with false.
    /// </summary>
    private void PersonalCategoryMetaFailCallback(string str, string userInfoStr = "")
    {
        if (mypersontCategoryMetaCallback != null)
        {
            CategoryMetaReponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersontCategoryMetaCallback(false, texResponseData);
        }
    }


    public delegate void personUpdateRangeTypeCallback(bool state, defaultData data);//定义事件
    private personUpdateRangeTypeCallback mypersonUpdateRangeTypeCallback;
    /// <summary>
    /// Sends rangeType to the service; it is not copied into CurrentRangeType here.
    /// </summary>
    public void personUpdateRangeType(int rangeType, personUpdateRangeTypeCallback callback)
    {
        mypersonUpdateRangeTypeCallback = callback;
        UnityToService.unityToService.UpdateRangeTypeSerivece(rangeType, PersonaUpdateRangeTypeSuccessCallback, PersonalUpdateRangeTypeFailCallback);
    }
    /// <summary>
    /// Reports the parsed defaultData with true.
    /// </summary>
    private void PersonaUpdateRangeTypeSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateRangeTypeCallback != null)
        {
            defaultData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateRangeTypeCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// Reports the parsed defaultData with false.
    /// </summary>
    private void PersonalUpdateRangeTypeFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateRangeTypeCallback != null)
        {
            defaultData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateRangeTypeCallback(false, texResponseData);
        }
    }

    public delegate void personUpdateCustomerPreferenceCallback(bool state, defaultData data);//定义事件
    private personUpdateCustomerPreferenceCallback mypersonUpdateCustomerPreferenceCallback;
    /// <summary>
    /// The four int flags are forwarded in this same order, so callers must keep the order
    /// DisplayLogoOnBrochure, DisplayLogoOnDesign, DisplayLogoOnQuotation, dontDisplayProductPrice.
    /// </summary>
    public void personUpdateCustomerPreference(int DisplayLogoOnBrochure, int DisplayLogoOnDesign, int DisplayLogoOnQuotation, int dontDisplayProductPrice, personUpdateCustomerPreferenceCallback callback)
    {
        mypersonUpdateCustomerPreferenceCallback = callback;
        UnityToService.unityToService.UpdateCustomerPreference(DisplayLogoOnBrochure, DisplayLogoOnDesign, DisplayLogoOnQuotation, dontDisplayProductPrice, PersonaUpdateCustomerPreferenceSuccessCallback, PersonalUpdateCustomerPreferenceFailCallback);
    }
    /// <summary>
    /// The update reply is parsed as defaultData and reported with true.
    /// </summary>
    private void PersonaUpdateCustomerPreferenceSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerPreferenceCallback != null)
        {
            defaultData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerPreferenceCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// The failure text is parsed as defaultData and reported with false.
    /// </summary>
    private void PersonalUpdateCustomerPreferenceFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerPreferenceCallback != null)
        {
            defaultData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerPreferenceCallback(false, texResponseData);
        }
    }

    public delegate void personGetCustomerPreferenceCallback(bool state, GetCustomerPreferenceResponseData data);//定义事件
    private personGetCustomerPreferenceCallback mypersonGetCustomerPreferenceCallback;

    /// <summary>
    /// Requests the stored preferences; the reply arrives as GetCustomerPreferenceResponseData.
    /// </summary>
    public void personGetCustomerPreference(personGetCustomerPreferenceCallback callback)
    {
        mypersonGetCustomerPreferenceCallback = callback;
        UnityToService.unityToService.GetCustomerPreference(PersonaGetCustomerPreferenceSuccessCallback, PersonalGetCustomerPreferenceFailCallback);
    }
    /// <summary>
    /// Deserializes the preferences and reports success.
    /// </summary>
    private void PersonaGetCustomerPreferenceSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerPreferenceCallback != null)
        {
            GetCustomerPreferenceResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetCustomerPreferenceResponseData>(str);
            mypersonGetCustomerPreferenceCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// Parses the failure text with the same type and reports false.
    /// </summary>
    private void PersonalGetCustomerPreferenceFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerPreferenceCallback != null)
        {
            GetCustomerPreferenceResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetCustomerPreferenceResponseData>(str);
            mypersonGetCustomerPreferenceCallback(false, texResponseData);
        }
    }


    //getAIRoomTypes
    public delegate void personGetAIRoomTypesCallback(bool state, AIRoomTypeReponseResultData data);//定义事件
    private personGetAIRoomTypesCallback mypersonGetAIRoomTypesCallback;
    /// <summary>
    /// Requests the AI room types; the reply type is AIRoomTypeReponseResultData.
    /// </summary>
    public void personGetAIRoomTypes(personGetAIRoomTypesCallback callback)
    {
        mypersonGetAIRoomTypesCallback = callback;
        UnityToService.unityToService.GetAIRoomTypeService(PersonalGetAIRoomTypesSuccessCallback, PersonalGetAIRoomTypesFailCallback);
    }
    /// <summary>
    /// Parses the room types and passes them on with true.
    /// </summary>
    private void PersonalGetAIRoomTypesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomTypesCallback != null)
        {
            AIRoomTypeReponseResultData aIRoomTypeReponseResultData = Newtonsoft.Json.JsonConvert.DeserializeObject<AIRoomTypeReponseResultData>(str);
            mypersonGetAIRoomTypesCallback(true, aIRoomTypeReponseResultData);
        }
    }

    /// <summary>
    /// Parses the failure text as AIRoomTypeReponseResultData and passes it on with false.
    /// </summary>
    private void PersonalGetAIRoomTypesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomTypesCallback != null)
        {
            AIRoomTypeReponseResultData aIRoomTypeReponseResultData = Newtonsoft.Json.JsonConvert.DeserializeObject<AIRoomTypeReponseResultData>(str);
            mypersonGetAIRoomTypesCallback(false, aIRoomTypeReponseResultData);
        }
    }

    public delegate void personExportCADCallback(bool state, ExportCADResponseData data);//导出CAD
    private personExportCADCallback mypersonExportCADCallback;
    /// <summary>
    /// All six strings, including the json payload, are forwarded as given to ExportCAD.
    /// </summary>
    public void persoonExportCAD(string solutionGUID, string clientGUID, string email, string format, string json, personExportCADCallback callback)
    {
        mypersonExportCADCallback = callback;
        UnityToService.unityToService.ExportCAD(solutionGUID, clientGUID, email, format, json, PersonExportCADSuccessCallback, PersonExportCADFailCallback);
    }
    /// <summary>
    /// The export reply is parsed as ExportCADResponseData and reported with true.
    /// </summary>
    private void PersonExportCADSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportCADCallback != null)
        {
            ExportCADResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportCADResponseData>(str);
            mypersonExportCADCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// The export failure is parsed with the same type and reported with false.
    /// </summary>
    private void PersonExportCADFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportCADCallback != null)
        {
            ExportCADResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<ExportCADResponseData>(str);
            mypersonExportCADCallback(false, texResponseData);
        }
    }

    public delegate void personGetCADImageCallback(bool state, GetCADImageResponseData data);
    private personGetCADImageCallback mypersonGetCADImageCallback;

    /// <summary>
    /// The IDs list is passed by reference to GetCADImage.
    /// </summary>
    public void personGetCADImage(List<int> IDs, personGetCADImageCallback callback)
    {
        mypersonGetCADImageCallback = callback;
        UnityToService.unityToService.GetCADImage(IDs, personGetCADImageSuccessCallback, personGetCADImageFailCallback);
    }
    /// <summary>
    /// Parses GetCADImageResponseData and reports true.
    /// </summary>
    private void personGetCADImageSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCADImageCallback != null)
        {
            GetCADImageResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetCADImageResponseData>(str);
            mypersonGetCADImageCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// Parses the failure text as GetCADImageResponseData and reports false.
    /// </summary>
    private void personGetCADImageFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCADImageCallback != null)
        {
            GetCADImageResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetCADImageResponseData>(str);
            mypersonGetCADImageCallback(false, texResponseData);
        }
    }

    public delegate void personGetURLsForDwgGeneratedCallback(bool state, GetURLsForDwgGeneratedResponseData data);
    private personGetURLsForDwgGeneratedCallback mypersonGetURLsForDwgGeneratedCallback;
    /// <summary>
    /// dwgID is passed unchanged; the reply type is GetURLsForDwgGeneratedResponseData.
    /// </summary>
    public void personGetURLsForDwgGenerated(int dwgID, personGetURLsForDwgGeneratedCallback callback)
    {
        mypersonGetURLsForDwgGeneratedCallback = callback;
        UnityToService.unityToService.GetURLsForDwgGenerated(dwgID, personGetURLsForDwgGeneratedSuccessCallback, personGetURLsForDwgGeneratedFailCallback);
    }
    /// <summary>
    /// Deserializes the reply and reports success.
    /// </summary>
    private void personGetURLsForDwgGeneratedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForDwgGeneratedCallback != null)
        {
            GetURLsForDwgGeneratedResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetURLsForDwgGeneratedResponseData>(str);
            mypersonGetURLsForDwgGeneratedCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// Deserializes the failure text and reports false.
    /// </summary>
    private void personGetURLsForDwgGeneratedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForDwgGeneratedCallback != null)
        {
            GetURLsForDwgGeneratedResponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetURLsForDwgGeneratedResponseData>(str);
            mypersonGetURLsForDwgGeneratedCallback(false, texResponseData);
        }
    }

    public delegate void personSaveQuotationCallback(bool state, defaultAddData data);//定义事件
    private personSaveQuotationCallback mypersonSaveQuotationCallback;
    /// <summary>
    /// The request data and the keys list go to GetSaveQuotation together; the reply is
    /// defaultAddData.
    /// </summary>
    public void personSaveQuotationOrder2(SaveQuotationOrder2ReqeustData data, List<string> keys, personSaveQuotationCallback callback)
    {
        mypersonSaveQuotationCallback = callback;
        UnityToService.unityToService.GetSaveQuotation(data, keys, PersonaSaveQuotationSuccessCallback, PersonalSaveQuotationFailCallback);
    }
    /// <summary>
    /// The quotation save reply is parsed as defaultAddData and reported with true.
    /// </summary>
    private void PersonaSaveQuotationSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonSaveQuotationCallback != null)
        {
            defaultAddData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonSaveQuotationCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// The failure text is parsed as defaultAddData and reported with false.
    /// </summary>
    private void PersonalSaveQuotationFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonSaveQuotationCallback != null)
        {
            defaultAddData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonSaveQuotationCallback(false, texResponseData);
        }
    }

    public delegate void personGetQuotationCallback(bool state, GetQuotationOrderReponseData data);//定义事件
    private personGetQuotationCallback mypersonGetQuotationCallback;

    /// <summary>
    /// guid, flag and the paging values pageindex and pageCount are forwarded unchanged.
    /// </summary>
    public void personGetQuotationOrder(string guid, string flag, int pageindex, int pageCount, personGetQuotationCallback callback)
    {
        mypersonGetQuotationCallback = callback;
        UnityToService.unityToService.GetQuotationOrder(guid, flag, pageindex, pageCount, PersonaGetQuotationSuccessCallback, PersonalGetQuotationFailCallback);
    }
    /// <summary>
    /// Parses GetQuotationOrderReponseData and reports true.
    /// </summary>
    private void PersonaGetQuotationSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetQuotationCallback != null)
        {
            GetQuotationOrderReponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetQuotationOrderReponseData>(str);
            mypersonGetQuotationCallback(true, texResponseData);
        }
    }

    /// <summary>
    /// Parses the failure text as GetQuotationOrderReponseData and reports false.
    /// </summary>
    private void PersonalGetQuotationFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetQuotationCallback != null)
        {
            GetQuotationOrderReponseData texResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetQuotationOrderReponseData>(str);
            mypersonGetQuotationCallback(false, texResponseData);
        }
    }
}
