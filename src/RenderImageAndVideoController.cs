/*
 * Submits cloud image and video render jobs and tracks them until they finish. BeginRenderBtnClick
 * validates the request, then BeginRender asks CUserInterface for render JSON. CommitRender takes
 * a render JSON string, optionally uploads a cover image, and SubmitRender posts the task with
 * RenderCallBack as the response handler. On success the task ID goes into renderTaskIDs and
 * ClickPhotoPanel's list, paired with a new GUID, and OnUpdate is registered to poll status every
 * five seconds. StatusCallBack drops finished or failed tasks and updates progress and badge
 * animations; polling is removed once the list empties. UI lookups use the video panel when it is
 * active, otherwise the image panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class RenderImageAndVideoController : MonoBehaviour
{
    /// <summary>
    /// Static instance assigned in Awake; if several instances wake, the last one assigned wins.
    /// </summary>
    public static RenderImageAndVideoController renderImageAndVideoController;

    public RenderImagePanel renderImagePanel;
    /// <summary>
    /// Every UI lookup checks this panel's isActiveAndEnabled before the image panel, so the video
    /// panel takes priority when both are active.
    /// </summary>
    public RenderVideoPanel renderVidwoPanel;

    [HideInInspector]
    public int curRenderPixelWidth;
    [HideInInspector]
    public int curRenderPixelHeight;

    [HideInInspector]
    public float curSafelWidth;
    [HideInInspector]
    public float curSafeHeight;

    /// <summary>
    /// Values 7, 8 and 9 are handled as video types: they need a fast light package, skip the coin
    /// check and refresh the video counts. Value 1 is the type that uses up a YeZhu free render.
    /// </summary>
    [HideInInspector] public int imageType;

    [HideInInspector] public int imageResolutionID;

    /// <summary>
    /// Cost compared against Coincount in BeginRender; with Coin 20 and Coincount 15.5, 20 &lt;=
    /// 15.5 is false, so a non-video render is refused with the low-balance alert.
    /// </summary>
    [HideInInspector] public int Coin;

    [HideInInspector]
    public double Coincount;

    private int renderTimes;

    /// <summary>
    /// One shared instance, overwritten for each status item and then serialized, so each progress
    /// call carries only the item just processed.
    /// </summary>
    private SetRenderProgressData setRenderData = new SetRenderProgressData();

    /// <summary>
    /// Maps a render task ID to the photo-list GUID created in RenderCallBack; read and removed
    /// when that task fails or completes, so tempGUID points at the right entry.
    /// </summary>
    public Dictionary<int, string> renderIDAndGUIDDic = new Dictionary<int, string>();

    /// <summary>
    /// Pending task IDs. Their count limits new submissions, sets the badge text, and stops polling
    /// once it reaches zero.
    /// </summary>
    [HideInInspector]
    public List<int> renderTaskIDs = new List<int>();

    /// <summary>
    /// Listeners get the new value on every assignment to RenderTimes, even when the value has not
    /// changed.
    /// </summary>
    public List<System.Action<int>> SetCurRenderTimes = new List<System.Action<int>>();


    public int RenderTimes
    {
        get
        {
            return this.renderTimes;
        }
        set
        {
            this.renderTimes = value;
            if (SetCurRenderTimes != null && SetCurRenderTimes.Count>0)
            {
                foreach (var item in SetCurRenderTimes)
                {
                    item(value);
                }
            }
        }
    }
    /// <summary>
    /// Set by StatusCallBack just before RenderCompeleteAnimi, which shows the check mark when it
    /// is true and hides both markers when it is false.
    /// </summary>
    public bool RenderSuccess = false;
    [HideInInspector] public int Video480pNum;
    [HideInInspector] public int Video720pNum;
    [HideInInspector] public int Video1080pNum;


    /// <summary>
    /// Holds the GUID of the latest submission until StatusCallBack replaces it with the finished
    /// task's GUID, so renderAlert can delete that task's texture on failure.
    /// </summary>
    public string tempGUID 
    {
        get;
        set;
    }

    private void Awake()
    {
        renderImageAndVideoController = this;
    }

    private void Start()
    {
    }
    /// <summary>
    /// Seconds collected since the last status poll.
    /// </summary>
    private float _elpise = 0;
    /// <summary>
    /// Adds the given time step; after more than 5 seconds it polls and resets to zero, dropping
    /// any overshoot. With 0.016 steps a poll happens about every 313 calls.
    /// </summary>
    private void OnUpdate(float timer)
    {
        _elpise += timer;
        if (_elpise > 5f)
        {
            // Queries the status of all pending IDs in a single request; results arrive in
            // StatusCallBack.
            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), renderTaskIDs, this.StatusCallBack);
            _elpise = 0;
        }
    }

    public void BeginRenderBtnClick()
    {
        // The loading panel opens first, so each early return below closes it and calls
        // callUIEndAPI to release the active panel.
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在提交渲染任务,请稍候..."));
        if ((imageType==7||imageType==8||imageType==9))
        {
            // Video types are only allowed with one of the four CVRender light packages (normal or
            // handle, each with or without Gamma22).
            if (CHouse3D.cHouse3D.curSelectRenderLightPackage != RenderLightPackage.CVRenderNormal && CHouse3D.cHouse3D.curSelectRenderLightPackage != RenderLightPackage.CVRenderNormalGamma22 && CHouse3D.cHouse3D.curSelectRenderLightPackage != RenderLightPackage.CVRenderHandle && CHouse3D.cHouse3D.curSelectRenderLightPackage != RenderLightPackage.CVRenderHandleGamma22)
            {
                callUIEndAPI();
                ZFTools.CloseLoadingPanel();
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("视频渲染只支持极速光影系列灯光套餐"), 3);
                return;
            }
        }
        // Finds the resolution toggle group of whichever panel is active; if neither is active it
        // stays null and the free-render check below is skipped.
        Transform tempTran = null;
        if (renderVidwoPanel.isActiveAndEnabled)
            tempTran = renderVidwoPanel.ResolutionTrans;
        else if (renderImagePanel.isActiveAndEnabled)
            tempTran = renderImagePanel.ResolutionTrans;
        // Blocks a YeZhu user who has zero free renders left and has no resolution toggle
        // selected. With a toggle on, the request continues.
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu && RenderTimes == 0&&tempTran!=null &&tempTran.GetComponent<ToggleGroup>().AnyTogglesOn()==false)
        {
            callUIEndAPI();
            ZFTools.CloseLoadingPanel();
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("您今日的免费渲染已用完，请使用其他渲染类型"), 3);
            return;
        }
        // Count < 2 allows a submission while zero or one task is pending. With two pending, a
        // third is refused.
        int temp = 2;
        if (renderTaskIDs.Count < temp)
        {
            BeginRender();
        }
        else
        {
            callUIEndAPI();
            ZFTools.CloseLoadingPanel();
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("尚有图片正在渲染中，请完成后再操作..."), 3);
        }
    }

    private void BeginRender()//开始渲染
    {
        // Video types bypass the coin comparison. On this branch the loading panel stays open;
        // RenderCallBack closes it after submission.
        if (imageType == 7 || imageType == 8 || imageType == 9 || Coin <= Coincount)
        {
            // Sets the render-save flag before requesting the cloud render JSON.
            PCController.pcController.IsRenderSave = true;
            CUserInterface.userInterface.fnGetCloudRenderJSON();
        }
        else//渲染币不够的情况下
        {
            callUIEndAPI();
            ZFTools.CloseLoadingPanel();
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("渲染币不足，请充值或重新选择渲染类型"), 3);
        }
    }

    /// <summary>
    /// flag false marks a failure. The task's texture and picture-library entry are removed and
    /// tempGUID is cleared. The alert shows in both cases.
    /// </summary>
    public void renderAlert(string alertMessage, bool flag)
    {
        if (!flag)
        {
            // Runs before the emptiness check on tempGUID, so it is also called with an empty
            // GUID.
            CUserInterface.userInterface.fnDeleteSolutionTexture(tempGUID);
            if (!string.IsNullOrEmpty(tempGUID))
            {
                List<string> tempLst = new List<string>();
                tempLst.Add(tempGUID);
                if ( UIBaseManger.GetWindow<PictureLibraryPanel>().isActiveAndEnabled )
                {
                    UIBaseManger.GetWindow<PictureLibraryPanel>().DeleteCallBack(tempLst, 1);
                }
                tempGUID= string.Empty;
            }
        }

        PCController.pcController.showAlertMessage(alertMessage, 3);
        // StatusCallBack removes the ID before calling here, so the last task to finish sees an
        // empty list and stops polling.
        if (renderTaskIDs.Count == 0)
        {
            RoomStyleAndType.Instance.RemoveUpdate(this.OnUpdate);
        }
    }

    //查看渲染任务状态反馈
    private void StatusCallBack(bool state, GetRenderProejctStatusReponseResultData data)
    {
        // Skips stale responses after returning to the login scene or after this component is
        // destroyed; Unity's overloaded equality makes this == null true for destroyed objects.
        if(ZFTools.IsCurrentScene(ZFTools.SceneReference.LoginScene) || this == null || this.gameObject == null)
        {
            return;
        }
        if (data != null && data.IsOperationSuccess)
        {
            foreach (var item in data.Result)
            {
                if (item != null)
                {
                    // Status 4 is treated as failure and 3 as completion; any other status only
                    // updates progress.
                    if (item.Status == 4) //渲染失败
                    {
                        // Removed before renderAlert and RenderCompeleteAnimi, so their count
                        // checks already exclude this task.
                        renderTaskIDs.Remove(item.ID);
                        if(renderIDAndGUIDDic != null && renderIDAndGUIDDic.ContainsKey(item.ID))
                        {
                            tempGUID = renderIDAndGUIDDic[item.ID];
                            renderIDAndGUIDDic.Remove(item.ID);
                        }
                        renderAlert(MultilingualController.GetLocalizationStringByKey("渲染失败,请重新尝试."), false);
                        // The badge animation only runs while this object is active itself;
                        // RenderSuccess is left unchanged otherwise.
                        if (this.gameObject != null && this.gameObject.activeSelf)
                        {
                            this.RenderSuccess = false;
                            RenderCompeleteAnimi();
                        }
                        if(ClickPhotoPanel.Instance != null && ClickPhotoPanel.Instance.renderTaskIDs != null)
                        {
                            ClickPhotoPanel.Instance.renderTaskIDs.Remove(item.ID);
                        }
                    }
                    else
                    {
                        // Progress is pushed for every non-failed status, including 3, which
                        // ReturnProgressData reports as 100.
                        this.ReturnProgressData(item);

                        if (item.Status == 3)
                        {
                            renderTaskIDs.Remove(item.ID);
                            if (renderIDAndGUIDDic != null && renderIDAndGUIDDic.ContainsKey(item.ID))
                            {
                                tempGUID = renderIDAndGUIDDic[item.ID];
                                renderIDAndGUIDDic.Remove(item.ID);
                            }
                            renderAlert(MultilingualController.GetLocalizationStringByKey("渲染完成"), true);
                            if (this.gameObject != null && this.gameObject.activeSelf)
                            {
                                this.RenderSuccess = true;
                                RenderCompeleteAnimi();
                            }
                            if (ClickPhotoPanel.Instance != null && ClickPhotoPanel.Instance.renderTaskIDs != null)
                            {
                                ClickPhotoPanel.Instance.renderTaskIDs.Remove(item.ID);
                            }

                            // A nonzero ID is handed to UnityToPC and the photo list is refreshed
                            // so the updated-resolution image appears.
                            if (item.UpdateResolutionRenderID != 0)
                            {
                                UnityToPC.unityToPC.UpdateResolutionRenderID = item.UpdateResolutionRenderID;
                                CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
                            }
                        }

                    }
                }
            }

        }
        else
        {
            // A failed or null response is only written to the diagnosis log; the pending lists
            // stay unchanged, so the next poll retries.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(MultilingualController.GetLocalizationStringByKey("获取渲染状态错误") + " : " + (data != null ? data.ErrorMessage : string.Empty), false);
        }
    }

    /// <summary>
    /// Fills the shared setRenderData from one status item, sends it as JSON to the cloud-progress
    /// handler, and passes the same object to the picture library when that window is open.
    /// </summary>
    private void ReturnProgressData(GetRenderProejctStatusReponseData data)
    {
        this.setRenderData.RenderID = data.ID;
        // Completion forces progress to 100 whatever the server reported.
        if (data.Status == 3)
        {
            this.setRenderData.RenderProgress = 100;
        }
        else
        {
            this.setRenderData.RenderProgress = data.Progress;
        }
        this.setRenderData.ImageURL = data.ExportImageUrl;
        this.setRenderData.SmallImageURL = data.ExportSmallImageUrl;
        //图库渲染列表
        string dataJson = Newtonsoft.Json.JsonConvert.SerializeObject(this.setRenderData);

        CUserInterface.userInterface.fnChangeCloudRenderProgress(dataJson);
        if (UIBaseManger.GetWindow<PictureLibraryPanel>() != null && UIBaseManger.GetWindow<PictureLibraryPanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().setCurRenderProgress(data.LoadingImageServerPath, data.Status, this.setRenderData);
        }
    }

    /// <summary>
    /// Shows the count badge, then registers OnUpdate only when RoomStyleAndType.Instance.IsRender
    /// is false.
    /// </summary>
    public void starGetRenderingStatus(int renderID, int progress)
    {
        openRenderRedShow();
        if (!RoomStyleAndType.Instance.IsRender)
        {
            RoomStyleAndType.Instance.AddOnUpdate(this.OnUpdate);
        }
    }

    /// <summary>
    /// 开始渲染的点赞动画
    /// </summary>
    public void BeginRenderAnmi()
    {
        // Picks the animation image, center panel and photograph button from the active panel; the
        // tween runs only if all three are found.
        Transform tempTran = null;
        GameObject centerPanel = null;
        Button potographBtn = null;
        if (renderVidwoPanel.isActiveAndEnabled)
        {
            tempTran = renderVidwoPanel.BeginRenderAnimiImage;
            centerPanel = renderVidwoPanel.center2Dpanel;
            potographBtn = renderVidwoPanel.PotographBtn;
        }
        else if(renderImagePanel.isActiveAndEnabled)
        {
            tempTran = renderImagePanel.BeginRenderAnimiImage;
            centerPanel = renderImagePanel.center3Dpanel;
            potographBtn = renderImagePanel.PotographBtn;
        }
        if (tempTran != null && centerPanel!=null && potographBtn!=null)
        {
            // Resets position and scale so each run starts again from the center at full size.
            tempTran.localPosition = Vector3.zero;
            tempTran.localScale = Vector3.one;
            if (renderImagePanel.isActiveAndEnabled)
            {
                // Only for the image panel: the CutBG local scale is copied into sizeDelta, with z
                // dropped by the Vector3-to-Vector2 conversion.
                tempTran.gameObject.GetComponent<RectTransform>().sizeDelta = centerPanel.transform.Find("CutBG").GetComponent<RectTransform>().localScale;
            }
            // Both tweens last 0.3 s, so the image flies to the photograph button while shrinking
            // to nothing.
            tempTran.DOMove(potographBtn.transform.position, 0.3f).SetEase(Ease.InOutSine);
            tempTran.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InOutSine);
        }
        //显示小红点
        openRenderRedShow();
    }

    //打开渲染小红点
    public void openRenderRedShow()
    {
        // Hides the completion dot and shows the pending-count badge, popping it from scale zero
        // to one over 0.5 s.
        Transform tempTran = null;
        Transform renderRedShow = null;
        Text renderRedShowText = null;
        if (renderVidwoPanel.isActiveAndEnabled)
        {
            tempTran = renderVidwoPanel.RenderRedDot;
            renderRedShow = renderVidwoPanel.RenderRedShow;
            renderRedShowText = renderVidwoPanel.RenderRedShowText;
        }
        else if (renderImagePanel.isActiveAndEnabled)
        {
            tempTran = renderImagePanel.RenderRedDot;
            renderRedShow = renderImagePanel.RenderRedShow;
            renderRedShowText = renderImagePanel.RenderRedShowText;
        }
        if (tempTran != null && renderRedShow !=null && renderRedShowText!=null)
        {
            if (tempTran.gameObject != null)
            {
                tempTran.gameObject.SetActive(false);
            }
            if (renderRedShow.gameObject != null)
            {
                renderRedShow.gameObject.SetActive(true);
                // Reads the count at call time; RenderCallBack adds the new ID before this runs,
                // so the badge includes it.
                renderRedShowText.text = renderTaskIDs.Count.ToString();
                renderRedShow.localScale = Vector3.zero;
                renderRedShow.DOScale(Vector3.one, 0.5f).SetEase(Ease.InExpo);
            }
        }
    }
    //打开渲染完成小对号
    public void RenderCompeleteAnimi()
    {
        // Chooses between the check mark, hiding both markers, and refreshing the badge count.
        Transform tempTran = null;
        Transform renderRedShow = null;
        Text renderRedShowText = null;
        if (renderVidwoPanel.isActiveAndEnabled)
        {
            tempTran = renderVidwoPanel.RenderRedDot;
            renderRedShow = renderVidwoPanel.RenderRedShow;
            renderRedShowText = renderVidwoPanel.RenderRedShowText;
        }
        else if (renderImagePanel.isActiveAndEnabled)
        {
            tempTran = renderImagePanel.RenderRedDot;
            renderRedShow = renderImagePanel.RenderRedShow;
            renderRedShowText = renderImagePanel.RenderRedShowText;
        }
        if (tempTran != null && renderRedShow != null && renderRedShowText != null)
        {
            // With tasks still pending the badge stays and its text updates: two pending and one
            // completed shows "1". Only when none remain does RenderSuccess pick check mark or
            // hide.
            if (renderTaskIDs.Count <= 0)
            {
                if (RenderSuccess)
                {
                    if (renderRedShow != null && renderRedShow.gameObject != null)
                    {
                        renderRedShow.gameObject.SetActive(false);
                    }
                    if (tempTran != null)
                    {
                        tempTran.gameObject.SetActive(true);
                        tempTran.localScale = Vector3.zero;
                        tempTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.InExpo);
                    }
                }
                else
                {
                    if (renderRedShow != null && renderRedShow.gameObject != null)
                    {
                        renderRedShow.gameObject.SetActive(false);
                    }
                    if (tempTran != null)
                    {
                        tempTran.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (renderRedShow != null && renderRedShow.gameObject != null)
                {
                    renderRedShow.gameObject.SetActive(true);
                }
                if (renderRedShowText != null)
                {
                    renderRedShowText.text = renderTaskIDs.Count.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Opens the loading panel again, and imageType is overwritten from the JSON's ExportImageType,
    /// so later checks follow the submitted render.
    /// </summary>
    public void CommitRender(string RenderResultJson)
    {
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在提交渲染任务,请稍候..."));
        CloudRenderResult renderData = Newtonsoft.Json.JsonConvert.DeserializeObject<CloudRenderResult>(RenderResultJson);
        this.imageType = renderData.ExportImageType;
        //提交渲染任务前上传封面图
        if (!string.IsNullOrEmpty(renderData.LoadingImagePath))
        {
            // The cover image is uploaded as GUID.png. The local file is deleted in the callback
            // whatever the result, and a failed upload still submits with an empty URL.
            PCController.pcController.personUploadFiles(renderData.LoadingImagePath, renderData.GUID + ".png",
            (bool n, UploadFilesReponseData tempData) =>
            {
                ZFTools.DeleteAssetsFile(renderData.LoadingImagePath);

                string cutimageURL = "";
                if (n && tempData.IsOperationSuccess && tempData.Result != null && tempData.Result.Count > 0)
                {
                    cutimageURL = tempData.Result[0].ServerPathInfo;
                }
                SubmitRender(RenderResultJson, cutimageURL);
            });
        }
        else
        {
            SubmitRender(RenderResultJson, "");
        }
    }

    /// <summary>
    /// Builds the submit request from the current customer, room and solution, using the imageType
    /// and imageResolutionID values held at call time.
    /// </summary>
    private void SubmitRender(string RenderResultJson, string cutimageURL)
    {

        //提交渲染任务
        SubmitRenderRequestData request = new SubmitRenderRequestData();
        request.CustomerID = ZFTools.GetCustomerID();
        request.ExportImageType = this.imageType;
        request.ExportImageResolutionID = this.imageResolutionID;
        request.InputJson = RenderResultJson;
        request.RoomGUID = ShareMethods.currentClickRoomGUID;
        request.SolutionGUID = ShareMethods.currentProgramData.gUID;
        request.LoadingImagePath = cutimageURL;
        PCController.pcController.personSubmitRender(request, this.RenderCallBack);
    }

    /// <summary>
    /// Caches each returned image's light package by ID, skipping IDs already present so Add never
    /// meets a duplicate key.
    /// </summary>
    private void GetRenderImageCallBack(bool state,GetRenderImageResponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            foreach (var item in data.Result.Images)
            {
                if (!ShareMethods.shareMethods.renderedImageLightPackageDic.ContainsKey(item.ID))
                {
                    ShareMethods.shareMethods.renderedImageLightPackageDic.Add(item.ID, item.RenderLightPackage);
                }
            }
        }
    }

    /// <summary>
    /// Closes the loading panel opened by CommitRender; on success it records the task, starts the
    /// animations and begins polling.
    /// </summary>
    private void RenderCallBack(bool state, SubmitRenderReponseResultData data)
    {
        ZFTools.CloseLoadingPanel();

        if (data.IsOperationSuccess)
        {
            // Requests the light package only when this task ID is not cached yet.
            if (!ShareMethods.shareMethods.renderedImageLightPackageDic.ContainsKey(data.Result.RenderTaskID))
            {
                List<int> tempLst = new List<int>();
                tempLst.Add(data.Result.RenderTaskID);
                PCController.pcController.personGetRenderImage(0, 0, 0, 0, tempLst, GetRenderImageCallBack);
            }

            //开启动画
            BeginRenderAnmi();
            //减次数
            if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
            {
                // A YeZhu user's free count drops only for type 1; the setter then notifies the
                // SetCurRenderTimes listeners.
                if (this.imageType == 1)
                {
                    this.RenderTimes = this.RenderTimes - 1;
                }
            }

            // Video submissions return the remaining counts per resolution, and the video panel
            // reloads them.
            if (imageType == 7 || imageType == 8 || imageType == 9)
            {
                Video480pNum = data.Result.Video480p;
                Video720pNum = data.Result.Video720p;
                Video1080pNum = data.Result.Video1080p;
                renderVidwoPanel.reloadVideoNum();
            }

            //开始渲染,请在图片库查看渲染进度
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("开始渲染，请在图片库查看渲染进度"), 3);
            int value = data.Result.RenderTaskID;
            // The ID goes into both pending lists, which StatusCallBack and CloseRender later
            // shrink.
            renderTaskIDs.Add(value);
            ClickPhotoPanel.Instance.renderTaskIDs.Add(value);
            AddScreenshotRelationship screenshotJson = new AddScreenshotRelationship();
            screenshotJson.CloudRenderID = data.Result.RenderTaskID;
            screenshotJson.Type = this.imageType;
            screenshotJson.gUID = System.Guid.NewGuid().ToString();
            // In HomeMode the photo-list entry gets no room GUID; otherwise it is tied to the
            // clicked room.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                screenshotJson.RoomGUID = null;
            }
            else
            {
                screenshotJson.RoomGUID = ShareMethods.currentClickRoomGUID;
            }

            // The new GUID is kept both as tempGUID and under the task ID, so a later status can
            // find it.
            tempGUID = screenshotJson.gUID;
            if(renderIDAndGUIDDic != null && !renderIDAndGUIDDic.ContainsKey(value))
            {
                renderIDAndGUIDDic.Add(value, screenshotJson.gUID);
            }

            string addScreenshotJson = JsonConvert.SerializeObject(screenshotJson);
            CUserInterface.userInterface.fnAddCloudRenderToPhotoList(addScreenshotJson);
            // Called after the ID is added, so the badge count includes this task when polling
            // starts.
            starGetRenderingStatus(value, 0);
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
            PCExampleClass examplePcClass = new PCExampleClass();
            examplePcClass.UploadAppDiagnosisForError("RenderImagePanel - RenderCallBack ErrorMessage: " + data.ErrorMessage);
        }
        // Runs on both success and failure so the active panel always leaves its waiting state.
        callUIEndAPI();
    }

    /// <summary>
    /// Notifies only one panel, the video panel first, matching the priority of the other lookups.
    /// </summary>
    private void callUIEndAPI()
    {
        if (renderVidwoPanel.isActiveAndEnabled)
        {
            renderVidwoPanel.callAPIEnd();
        }
        else if (renderImagePanel.isActiveAndEnabled)
        {
            renderImagePanel.callAPIEnd();
        }
    }

    /// <summary>
    /// 界面关闭时删除任务ID列表
    /// </summary>
    public void CloseRender(int renderID)
    {
        // A nonzero ID removes just that task and stops polling if none remain; zero clears both
        // lists and stops polling, but only when IsRender is true.
        if (renderID != 0)//删除列表里的一条数据
        {
            this.renderTaskIDs.Remove(renderID);
            ClickPhotoPanel.Instance.renderTaskIDs.Remove(renderID);
            if (this.renderTaskIDs.Count == 0)
            {
                RoomStyleAndType.Instance.RemoveUpdate(this.OnUpdate);
            }
        }
        else//清空列表
        {
            if(RoomStyleAndType.Instance.IsRender)
            {
                this.renderTaskIDs.Clear();
                RoomStyleAndType.Instance.RemoveUpdate(this.OnUpdate);
                ClickPhotoPanel.Instance.renderTaskIDs.Clear();
            }
            
        }

    }


}
