/*
 * Adjusts the brightness, contrast, saturation and gamma of one photo on a shader-driven preview,
 * then saves, resets, shares or downloads it through the PC controller. One SetTexture overload
 * opens the panel from the 3D room view and the other from the solution-details view.
 * LoadPictureTexture then downloads the image, fits it into the display box and renders it once
 * through the material into RTpic. Each slider move calls UpdateShader, which re-renders RTpic[0]
 * into a temporary kept in RTs, marks the photo changed and keeps the paired input field in step.
 * Confirm reads RTs[0] back, writes two JPEGs and uploads them; UpdateImageCallback reloads the
 * saved image and finishes any share or download that waited on the save. Close releases the
 * render textures and clears the per-photo state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WWW = UnityEngine.WWW;

/// <summary>
/// Used as a lazily created singleton; the per-photo state below is set by SetTexture and cleared
/// by Close.
/// </summary>
public class ChangePhotoPanel : MonoBehaviour
{
    private static ChangePhotoPanel instance;
    /// <summary>
    /// On first access, instantiates the ChangePotoPanel prefab under PCCanvas when
    /// ZFTools.IsCurrentScene(1) is true, and under Canvas otherwise. If that canvas is not found,
    /// it returns null and tries again on the next access.
    /// </summary>
    public static ChangePhotoPanel Instance
    {
        get
        {
            if (instance == null)
            {
                if (ZFTools.IsCurrentScene(1))
                {
                    if (GameObject.Find("PCCanvas") != null)
                    {
                        instance = GameObject.Instantiate(Resources.Load<GameObject>("PC/3D/ChangePotoPanel"), GameObject.Find("PCCanvas").transform).GetComponent<ChangePhotoPanel>();
                    }
                }
                else
                {
                    if (GameObject.Find("Canvas") != null)
                    {
                        instance = GameObject.Instantiate(Resources.Load<GameObject>("PC/3D/ChangePotoPanel"), GameObject.Find("Canvas").transform).GetComponent<ChangePhotoPanel>();
                    }
                }
            }

            return instance;
        }
    }

    public Action<List<string>, int> DeleteCallBack;
    public Button CloseBtn;
    public Button BiggerBtn;
    public Button PhotoBtn;
    public Button ShareBtn;
    public Button DownloadBtn;
    public RawImage Photo;
    public Button ResetBtn;
    public Button ConfirmBtn;
    public Slider LightSlider;
    public Slider ContrastSlider;
    public Slider SaturabilitySlider;
    public Slider GradationSlider;
    public InputField LightValue;
    public InputField ContrastValue;
    public InputField SaturabilityValue;
    public InputField GradationValue;
    /// <summary>
    /// Renders of each loaded picture, newest at index 0, made when the picture is loaded. Every
    /// adjustment re-renders from RTpic[0], so slider effects do not stack across moves. Entries
    /// are temporaries released only in Close.
    /// </summary>
    List<RenderTexture> RTpic = new List<RenderTexture>();
    /// <summary>
    /// Holds the current adjusted preview, at most one entry because UpdateShader clears it before
    /// adding. ConfirmBtn reads its pixels back for the upload.
    /// </summary>
    List<RenderTexture> RTs = new List<RenderTexture>();

    /// <summary>
    /// Full-size URL of the shown image. It is replaced after a successful save, read by share, and
    /// handed to ClickPhotoPanel on close together with smallurl.
    /// </summary>
    string url;
    string smallurl;
    int Solutionid;
    /// <summary>
    /// Copy of Solutionid taken in closeBtnClick, because Close zeroes Solutionid before the
    /// details request answers in GetCallBack.
    /// </summary>
    int detailsSolutionid;
    [HideInInspector]
    public Texture PhotoTexture;

    /// <summary>
    /// Box the photo is fitted into, keeping its aspect ratio (see LoadPictureTexture).
    /// </summary>
    Vector2 maxVec = new Vector2(1268, 858);
    public Shader ProcessShader;
    Material Processmat;

    /// <summary>
    /// Set by any slider move through UpdateShader. While true, confirm is allowed, and share or
    /// download must save first; a fresh load clears it.
    /// </summary>
    bool IsChanged;
    /// <summary>
    /// Pending actions that wait for the save started by ConfirmBtn: share is finished in
    /// UpdateImageCallback, download in LoadPictureTexture after the reload.
    /// </summary>
    bool IsShareBtn;
    bool IsDowloadBtn;

    /// <summary>
    /// Identity of the image being edited (house GUID, image ID, cloud render ID), used for upload
    /// and reset; null once Close has run.
    /// </summary>
    RoomImage PicNode;

    /// <summary>
    /// Lazily builds the material from ProcessShader and reuses it afterwards; it is null when the
    /// shader is missing or unsupported.
    /// </summary>
    Material ChangeMat
    {
        get
        {
            Processmat = CheckShaderAndCreateMaterial(ProcessShader, Processmat);
            return Processmat;
        }
    }

    /// <summary>
    /// True when opened through the RoomImage overload of SetTexture; it picks how saves, resets
    /// and closing update the rest of the UI.
    /// </summary>
    bool IsIn3d;

    /// <summary>
    /// Wires every button, slider and field listener once for the panel's lifetime.
    /// </summary>
    public void Awake()
    {
        CloseBtn.onClick.AddListener(closeBtnClick);
        BiggerBtn.onClick.AddListener(biggerBtnClick);
        ShareBtn.onClick.AddListener(shareBtnClick);
        DownloadBtn.onClick.AddListener(downloadBtnClick);
        ResetBtn.onClick.AddListener(resetBtnClick);
        ConfirmBtn.onClick.AddListener(confirmBtnClick);

        LightSlider.onValueChanged.AddListener(lightSliderChange);
        ContrastSlider.onValueChanged.AddListener(contrastSliderChange);
        SaturabilitySlider.onValueChanged.AddListener(saturabilitySliderChange);
        GradationSlider.onValueChanged.AddListener(gradationSliderChange);

        LightValue.onEndEdit.AddListener(LightValueEnd);
        ContrastValue.onEndEdit.AddListener(contrastValueEnd);
        SaturabilityValue.onEndEdit.AddListener(saturabilityValueEnd);
        GradationValue.onEndEdit.AddListener(gradationValueEnd);
    }

    //伽玛系数输入框结束编辑
    private void gradationValueEnd(string str)
    {
        // Gamma accepts a plain decimal such as "0.5" (digits, a dot, digits) or any integer.
        // Out-of-range values are clamped later in SetSliderValueWithOne.
        int valueInt = 0;
        if (IsFloat(GradationValue.text) || (int.TryParse(GradationValue.text, out valueInt)))
        {
            SetSliderValueWithOne(GradationSlider, GradationValue);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("输入有误请重新输入"));
        }
    }
    //饱和度输入框结束编辑
    private void saturabilityValueEnd(string str)
    {
        int valueInt = 0;
        // The percentage fields accept integers only; a decimal such as "12.5" shows the localized
        // error tip.
        if (int.TryParse(SaturabilityValue.text, out valueInt))
        {
            SetSliderValueWithPer(SaturabilitySlider, SaturabilityValue);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("输入有误请重新输入"));
        }
    }
    //对比度输入框结束编辑
    private void contrastValueEnd(string str)
    {
        int valueInt = 0;
        if (int.TryParse(ContrastValue.text, out valueInt))
        {
            SetSliderValueWithPer(ContrastSlider, ContrastValue);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("输入有误请重新输入"));
        }
    }
    //亮度输入框结束编辑
    private void LightValueEnd(string str)
    {
        int valueInt = 0;
        if (int.TryParse(LightValue.text, out valueInt))
        {
            SetSliderValueWithPer(LightSlider, LightValue);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("输入有误请重新输入"));
        }
    }

    //伽玛系数滑动条改变
    private void gradationSliderChange(float value)
    {
        // Slider handlers re-render first, then write the normalized value back into the field.
        UpdateShader();
        SetFieldValueWithOne(GradationSlider, GradationValue);
    }
    //饱和度滑动条改变
    private void saturabilitySliderChange(float value)
    {
        UpdateShader();
        SetFieldValueWithPer(SaturabilitySlider, SaturabilityValue);
    }
    //对比度滑动条改变
    private void contrastSliderChange(float value)
    {
        UpdateShader();
        SetFieldValueWithPer(ContrastSlider, ContrastValue);
    }
    //亮度滑动条改变
    private void lightSliderChange(float value)
    {
        UpdateShader();
        SetFieldValueWithPer(LightSlider, LightValue);
    }

    private void confirmBtnClick()
    {
        // Saving needs at least one adjustment and a shown texture; reset and share rely on this
        // to skip uploads of unchanged photos.
        if (!IsChanged || Photo == null || Photo.texture == null)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请先修改图片属性"));
            return;
        }
        if (PicNode == null)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("图片数据错误,请重新打开图片再次尝试修改"));
            return;
        }
      
        // The read-back texture matches the displayed texture's size, which is the size of the RTs
        // render it reads.
        Texture2D texture = new Texture2D(Photo.texture.width, Photo.texture.height, TextureFormat.RGBA32, false);
        if (RTs.Count > 0)
        {
            // ReadPixels copies from the active render target, so the adjusted preview is made
            // active for the copy. It is cleared again afterwards so later rendering is not
            // redirected.
            RenderTexture.active = (RenderTexture)RTs[0];
        }
        texture.ReadPixels(new Rect(0, 0, Photo.texture.width, Photo.texture.height), 0, 0);
        texture.Apply();
        RenderTexture.active = null;

        List<string> CloudTexturePath = new List<string>();
        // Both JPEGs go to fixed file names in the save folder; UpdateImageCallback deletes them
        // whether the upload succeeds or fails.
        CloudTexturePath.Add(ZFTools.GetWindowsSaveFilePath() + "BigImage.jpg");
        CloudTexturePath.Add(ZFTools.GetWindowsSaveFilePath() + "SmallImage.jpg");

        byte[] bytes = texture.EncodeToJPG();
        ZFTools.FileWrite(CloudTexturePath[0], bytes);
        // The small copy is 608 pixels wide with the height kept in proportion, for example
        // 1920x1080 gives 608x342.
        byte[] smallByte = ZFTools.ScaleTexture(texture, 608, (int)(texture.height * 608.0f / texture.width)).EncodeToJPG();
        ZFTools.FileWrite(CloudTexturePath[1], smallByte);

        LoadingPanel.loadingPanel.openLoading(MultilingualController.GetLocalizationStringByKey("正在保存..."));
        // Uploads under the names imageID.jpg and imageID_s.jpg. The loading overlay opened just
        // above is closed in UpdateImageCallback.
        PCController.pcController.personUpdateImageWithFilter(PicNode.HouseGUID, PicNode.imageID, PicNode.imageID + ".jpg", PicNode.imageID + "_s.jpg", CloudTexturePath, UpdateImageCallback);
    }

    private void resetBtnClick()
    {
        // Asks the server for the render status of this image's CloudRenderID; resetImageCallback
        // uses the export URLs of the original render it returns.
        if (PicNode != null)
        {
            List<int> id = new List<int>();
            id.Add(PicNode.CloudRenderID);
            LoadingPanel.loadingPanel.openLoading(MultilingualController.GetLocalizationStringByKey("正在重置，请稍候..."));
            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), id, resetImageCallback);
        }
    }

    private void downloadBtnClick()
    {
        // An unchanged photo is saved locally right away, only on the Windows editor, the Windows
        // player and the macOS player. A changed one is uploaded first, and the local save happens
        // after the reload in LoadPictureTexture.
        if (!IsChanged)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                SelectPicturePanel.Instance.SaveProject(PhotoTexture as Texture2D);
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("该功能暂时不能使用"));
            }
        }
        else
        {
            IsDowloadBtn = true;
            ConfirmBtn.onClick.Invoke();
        }
    }

    private void shareBtnClick()
    {
        // An unchanged photo shares its current URL as a QR code. A changed one is saved first,
        // and UpdateImageCallback builds the QR code from the new URL.
        if (!IsChanged)
        {

            if (!String.IsNullOrEmpty(url))
            {
                QrCodeManger.Instance.InitializeQC(url);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("地址有误,请重试"));
            }
        }
        else
        {
            IsShareBtn = true;
            ConfirmBtn.onClick.Invoke();
        }

    }

    private void biggerBtnClick()
    {
        // Shows whatever Photo currently displays, which after an adjustment is the RenderTexture.
        // The cast to Texture2D then gives null.
        ChangePhotoBigShowPanel.Instance.ShowImage(Photo.texture as Texture2D, -1);
    }

    private void closeBtnClick()
    {
        // In the 3D view, the picture library is reopened. Otherwise the details panel is closed
        // and its data is requested again, so the edited image shows there.
        if (IsIn3d)
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        }
        else
        {
            UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().CloseWithActive();
            // Solutionid and PicNode are read here because Close, called just below, zeroes and
            // nulls them before the request answers.
            detailsSolutionid = Solutionid;
            PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), PicNode.HouseGUID, GetCallBack);
        }
        Close();
    }

    bool IsFloat(string str)
    {
        // Matches only digits, a dot, then digits: "0.5" passes, while "1.", ".5", "-0.5" and
        // "1e-2" fail.
        string pattern = @"^\d+\.\d+$";
        return new System.Text.RegularExpressions.Regex(pattern).IsMatch(str);
    }

    void UpdateImageCallback(bool IsSuccess,UpdateImageWithFilterResponseData data)
    {
        // When active, the saved image is reloaded from its new URL. That reload resets the
        // sliders, clears IsChanged and completes a pending download.
        if (data.IsOperationSuccess)
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(LoadPictureTexture(data.Result.ImageURL));
            }
            // In the 3D view, every solution texture entry with this image's GUID gets the new
            // URLs. The two undo flags are raised so the change is recorded.
            if (IsIn3d)
            {
                foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (item.gUID == PicNode.imageID)
                    {
                        item.SmallImageUrl = data.Result.SmallImageURL;
                        item.downLoadAllUrl = data.Result.ImageURL;
                        item.downLoadUrl = data.Result.ImageURL;
                        if (ClickPhotoPanel.Instance != null)
                        {
                            ClickPhotoPanel.Instance.updateMyURL(data.Result.ImageURL);
                        }
                    }
                }

                //record
                CHouse2D_UndoAndRedo.isRecordHave2D = true;
                CHous3D_UndoAndRedo.isRecordHave3D = true;
            }
            // Stored even when the panel is inactive, so Close passes the newest URLs to
            // ClickPhotoPanel.
            url = data.Result.ImageURL;
            smallurl = data.Result.SmallImageURL;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存成功"));

            // Finishes a share that waited for this save.
            if (IsShareBtn)
            {
                IsShareBtn = false;
                if (!String.IsNullOrEmpty(url))
                {
                    QrCodeManger.Instance.InitializeQC(url);
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("地址有误,请重试"));
                }
            }

        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存失败"));
        }

        // Temporary JPEGs are removed and the overlay closed on both success and failure.
        ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "BigImage.jpg");
        ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "SmallImage.jpg");

        LoadingPanel.loadingPanel.closeLoading();
    }

    void resetImageCallback(bool state,GetRenderProejctStatusReponseResultData data)
    {
        // Result[0] describes the original render; its export URLs replace the edited image.
        if (data.IsOperationSuccess)
        {
            if (data.Result[0] != null)
            {
                // Cleared before ResetPhotoValue, which fires UpdateShader (and sets IsChanged
                // again) for every slider whose value moves back to 1.
                IsChanged = false;
                if (IsIn3d)
                {
                    if (gameObject.activeSelf)
                    {
                        StartCoroutine(LoadPictureTexture(data.Result[0].ExportImageUrl));
                    }
                    foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (item != null)
                        {
                            if (item.gUID == PicNode.imageID)
                            {
                                item.SmallImageUrl = data.Result[0].ExportSmallImageUrl;
                                // Only one of the two download URLs is updated: downLoadAllUrl
                                // when it already holds a value, otherwise downLoadUrl.
                                if (item.downLoadAllUrl!= null && item.downLoadAllUrl.Length> 0)
                                {
                                    item.downLoadAllUrl = data.Result[0].ExportImageUrl;
                                }
                                else
                                {
                                    item.downLoadUrl = data.Result[0].ExportImageUrl;
                                }
                               
                               
                            }
                        }
                    }

                    //record
                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                    CHous3D_UndoAndRedo.isRecordHave3D = true;

                    LoadingPanel.loadingPanel.closeLoading();
                }
                else
                {
                    // Outside the 3D view, the original is downloaded and uploaded again as this
                    // image. The loading overlay stays open until that upload's
                    // UpdateImageCallback closes it.
                    if (gameObject.activeSelf)
                    {
                        StartCoroutine(LoadResetPictureTexture(data.Result[0].ExportImageUrl));
                    }
                }
                ResetPhotoValue();
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("已恢复至原图"));
            }
            else
            {
                LoadingPanel.loadingPanel.closeLoading();
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("重置失败,请重试"));
            }
        }
        else
        {
            LoadingPanel.loadingPanel.closeLoading();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("重置失败,请重试"));
        }
    }

    /// <summary>
    /// Answers the details request made in closeBtnClick and reopens the details panel for
    /// detailsSolutionid.
    /// </summary>
    void GetCallBack(bool state,GetHouseLayoutSolutionDetailReponseResultData reponse)
    {
        if (reponse.IsOperationSuccess)
        {
            // This early return skips the CloseLoadingPanel call at the end.
            if (reponse.Result == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"), 2.0f);
                return;
            }
            UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(reponse.Result, detailsSolutionid, true, false, false);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(reponse.ErrorMessage, 3f);
        }
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// 根据比例设置滑块值，范围（-100，100）--用于亮度，对比度，饱和度
    /// </summary>
    /// <param name="slider">滑块</param>
    /// <param name="Field">值</param>
    public void SetSliderValueWithPer(Slider slider, InputField Field)
    {
        // Maps a percentage in -100..100 onto the slider's 0..2 scale, where 1 means unchanged.
        // For example, 50 gives 1.5 and -40 gives 0.6; values below -100 give 0 and values above
        // 100 give 2.
        float value = float.Parse(Field.text);
        if (value >= -100 && value <= 100)
        {
            // Assigning a different slider value raises onValueChanged, which re-renders and
            // rewrites the field in rounded form.
            slider.value = value > 0 ? 1 + value / 100 : 1 - (-value) / 100; 
        }
        else if (value < -100)
        {
            slider.value = 0;
        }
        else
        {
            slider.value = 2;
        }
    }

    /// <summary>
    /// 根据数值得到滑块值（范围：0-2）--用于伽玛系数
    /// </summary>
    /// <param name="slider">滑块</param>
    /// <param name="Field">值</param>
    public void SetSliderValueWithOne(Slider slider, InputField Field)
    {
        // Maps a gamma value in 0..1 to twice that on the slider, for example 0.5 gives 1.
        float value = float.Parse(Field.text);
        if (value >= 0 && value <= 1)
        {
            slider.value = value * 2;
        }
        else if (value < 0.01f)
        {
            // Only negative input reaches here, since 0..1 is handled first; it becomes 0.02 and
            // input above 1 becomes 1.98.
            slider.value = 0.02f;
        }
        else
        {
            slider.value = 1.98f;
        }
    }

    /// <summary>
    /// 根据滑块比例设置值，范围（-100，100）
    /// </summary>
    /// <param name="slider">滑块</param>
    /// <param name="Field">值</param>
    public void SetFieldValueWithPer(Slider slider, InputField Field)
    {
        // Inverse of SetSliderValueWithPer, rounded to a whole number: 1.5 shows 50 and 0.6 shows
        // -40.
        float field = (slider.value > 1) ? ((slider.value - 1) * 100) : ((1 - slider.value) * -100);
        Field.text = (Math.Round(field, 0)).ToString();
    }

    /// <summary>
    /// 根据滑块设置数值（0-1）-- 用于伽玛系数
    /// </summary>
    /// <param name="slider">滑块</param>
    /// <param name="Field">值</param>
    public void SetFieldValueWithOne(Slider slider, InputField Field)
    {
        // Inverse of SetSliderValueWithOne, rounded to two decimals: 1.3 shows 0.65.
        float field = slider.value / 2;
        Field.text = Math.Round(field, 2).ToString();
    }

    //重置为初始值
    public void ResetPhotoValue()
    {
        // A slider value of 1 is the neutral point on every slider, matching the field texts 0 and
        // 0.5. Each slider that moves fires UpdateShader.
        LightSlider.value = 1;
        ContrastSlider.value = 1;
        SaturabilitySlider.value = 1;
        GradationSlider.value = 1;
        LightValue.text = "0";
        ContrastValue.text = "0";
        SaturabilityValue.text = "0";
        GradationValue.text = "0.5";
    }

    public void UpdateShader()
    {
        // Any re-render counts as a change, including those fired by ResetPhotoValue.
        if (!IsChanged)
        {
            IsChanged = true;
        }
        // The property getter runs once per line here; after the first call it returns the same
        // cached material.
        ChangeMat.SetFloat("_Brightness", LightSlider.value);
        ChangeMat.SetFloat("_Saturation", SaturabilitySlider.value);
        ChangeMat.SetFloat("_Contrast", ContrastSlider.value);
        ChangeMat.SetFloat("_Gamma", GradationSlider.value);

        // The previous preview is released before a new one is taken, so at most one temporary is
        // held in RTs.
        for (int i=0;i< RTs.Count;i++)
        {
            RenderTexture.ReleaseTemporary(RTs[i]);
        }
        RTs.Clear();
        if (RTpic!=null&& RTpic.Count>0)
        {
            // Renders from RTpic[0] and not from the current preview, so each change applies the
            // current slider values to the loaded picture. With no loaded picture, nothing is
            // shown.
            RenderTexture tempCache = RenderTexture.GetTemporary(RTpic[0].width, RTpic[0].height);
            Graphics.Blit(RTpic[0], tempCache, ChangeMat);
            RTs.Add(tempCache);
            Photo.texture = tempCache;
        }
    }

    protected Material CheckShaderAndCreateMaterial(Shader shader, Material material)
    {
        if (shader == null)
        {
            return null;
        }

        // The cached material is reused only while it is bound to this same supported shader;
        // otherwise a new one is made.
        if (shader.isSupported && material && material.shader == shader)
        {
            return material;
        }

        if (!shader.isSupported)
        {
            return null;
        }
        else
        {
            material = new Material(shader);
            // DontSave keeps the runtime material out of saved scenes and assets.
            material.hideFlags = HideFlags.DontSave;
            if (material)
                return material;
            else
                return null;
        }
    }

    /// <summary>
    /// 3D界面更换实景图展示
    /// </summary>
    /// <param name="node"></param>
    /// <param name="callback"></param>
    public void SetTexture(RoomImage node, Action<List<string>, int> callback)
    {
        // Sliders and the download button are disabled until LoadPictureTexture has a picture to
        // work on, so no adjustment runs on an empty RTpic.
        IsIn3d = true;
        gameObject.SetActive(true);
        LightSlider.enabled = false;
        ContrastSlider.enabled = false;
        SaturabilitySlider.enabled = false;
        GradationSlider.enabled = false;
        DownloadBtn.enabled = false;
        
        ResetPhotoValue();
        // The room image's own path is both the first URL shown and the URL shared while nothing
        // is changed.
        url = node.imagepath;
        PicNode = node;
        if (gameObject.activeSelf)
        {
            StartCoroutine(LoadPictureTexture(url));
        }
        DeleteCallBack = callback;
    }

    /// <summary>
    /// 方案查看界面使用
    /// </summary>
    /// <param name="guid"></param>
    public void SetTexture(string imageUrl, string guid, int cloudrenderid,string solutionGuid,int solutionid)
    {
        // Same preparation as the 3D overload, except that the image identity is assembled from
        // the given IDs and the solution id is kept for returning to the details panel.
        IsIn3d = false;
        gameObject.SetActive(true);
        LightSlider.enabled = false;
        ContrastSlider.enabled = false;
        SaturabilitySlider.enabled = false;
        GradationSlider.enabled = false;
        DownloadBtn.enabled = false;
        
        ResetPhotoValue();
        url = imageUrl;
        PicNode = new RoomImage();
        PicNode.imageID = guid;
        PicNode.CloudRenderID = cloudrenderid;
        PicNode.HouseGUID = solutionGuid;
        Solutionid = solutionid;
        if (gameObject.activeSelf)
        {
            StartCoroutine(LoadPictureTexture(url));
        }
    }

    
    private IEnumerator LoadPictureTexture(string url)
    {
        // Only URLs starting with "http" in any letter case are fetched. Anything else, including
        // null or empty, is reported as a load failure.
        if (!String.IsNullOrEmpty(url) && url.ToLower().StartsWith("http"))
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                // Sliders are reset before IsChanged is cleared, because resetting them can fire
                // UpdateShader and set the flag again.
                ResetPhotoValue();

                IsChanged = false;
                Texture2D hisreoy = www.texture as Texture2D;
                PhotoTexture = hisreoy;
                if (Photo != null)
                {
                    Photo.texture = PhotoTexture;
                    // A temporary render the size of the image; it joins RTpic only when the
                    // material exists.
                    RenderTexture Rt = RenderTexture.GetTemporary(PhotoTexture.width, PhotoTexture.height, 0);
                    // The image is fitted into maxVec by its longer side and shrunk again if the
                    // other side still overflows. For example, 2000x1000 becomes 1268x634;
                    // 1600x1200 first becomes 1268x951, then about 1144x858; 1000x2000 becomes
                    // 429x858.
                    if (PhotoTexture.width > PhotoTexture.height)
                    {
                        Photo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, PhotoTexture.height * maxVec.x / PhotoTexture.width);
                        if (Photo.transform.GetComponent<RectTransform>().sizeDelta.y> maxVec.y)
                        {
                            Photo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(Photo.transform.GetComponent<RectTransform>().sizeDelta.x * maxVec.y / Photo.transform.GetComponent<RectTransform>().sizeDelta.y, maxVec.y);
                        }
                    }
                    else
                    {
                        Photo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(PhotoTexture.width * maxVec.y / PhotoTexture.height, maxVec.y);
                        if (Photo.transform.GetComponent<RectTransform>().sizeDelta.x > maxVec.x)
                        {
                            Photo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, Photo.transform.GetComponent<RectTransform>().sizeDelta.y * maxVec.x / Photo.transform.GetComponent<RectTransform>().sizeDelta.x);
                        }
                    }

                    if (ChangeMat != null)
                    {
                        // The loaded picture is passed once through the material and stored at the
                        // front of RTpic; later adjustments start from this render.
                        Graphics.Blit(PhotoTexture, Rt, ChangeMat);
                        RTpic.Insert(0, Rt);
                    }
                }

                // The controls disabled by SetTexture are enabled now that a picture exists.
                if (!LightSlider.enabled)
                {
                    LightSlider.enabled = true;
                }
                if (!ContrastSlider.enabled)
                {
                    ContrastSlider.enabled = true;
                }
                if (!SaturabilitySlider.enabled)
                {
                    SaturabilitySlider.enabled = true;
                }
                if (!GradationSlider.enabled)
                {
                    GradationSlider.enabled = true;
                }
                if (!DownloadBtn.enabled)
                {
                    DownloadBtn.enabled = true;
                }
                // Completes a download that waited for a save: after the upload succeeded, the
                // reloaded image is saved locally.
                if (IsDowloadBtn)
                {
                    IsDowloadBtn = false;

                    if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                    {
                        SelectPicturePanel.Instance.SaveProject(PhotoTexture as Texture2D);
                    }
                    else
                    {
                        PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("该功能暂时不能使用"));
                    }
                }
                ZFTools.CloseLoadingPanel();
            }
            else // error
            {
                // On failure, the user sees the alert and a diagnostic report is sent with the URL
                // and any request error; the loading overlay is not closed on this path.
                string error = "图片加载失败,请重试";
                PCController.pcController.showAlertMessage(error);
                PCExampleClass ex = new PCExampleClass();
                error += "ChangePhotoPanel - LoadPictureTexture - url: " + url;
                if (!string.IsNullOrEmpty(www.error))
                {
                    error += " www.error: " + www.error;
                }
                ex.UploadAppDiagnosisForError(error);
            }
        }
        else
        {
            // Waits one frame before reporting the unusable URL.
            yield return 0;

            string error = "图片加载失败,请重试";
            PCController.pcController.showAlertMessage(error);
            PCExampleClass ex = new PCExampleClass();
            error += "PC ERROR  - ChangePhotoPanel - LoadPictureTexture - url: " + url;
            ex.UploadAppDiagnosisForError(error);
        }
    }
    private IEnumerator LoadResetPictureTexture(string url)
    {
        // Unlike LoadPictureTexture, this skips the URL check and the resizing, keeping the
        // previous display size. It also leaves the download button as it is.
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D hisreoy = www.texture as Texture2D;
            PhotoTexture = hisreoy;
            // Rendered into RTpic like a normal load, so later adjustments start from the restored
            // original.
            Photo.texture = PhotoTexture;
            RenderTexture Rt = RenderTexture.GetTemporary(PhotoTexture.width, PhotoTexture.height, 0);

            if (ChangeMat != null)
            {
                Graphics.Blit(PhotoTexture, Rt, ChangeMat);
                RTpic.Insert(0, Rt);
            }

            if (!LightSlider.enabled)
            {
                LightSlider.enabled = true;
            }
            if (!ContrastSlider.enabled)
            {
                ContrastSlider.enabled = true;
            }
            if (!SaturabilitySlider.enabled)
            {
                SaturabilitySlider.enabled = true;
            }
            if (!GradationSlider.enabled)
            {
                GradationSlider.enabled = true;
            }

            // The restored original is written to the same two temporary files as a confirm and
            // uploaded as this image's new version. UpdateImageCallback then reloads it and closes
            // the overlay.
            byte[] bytes = hisreoy.EncodeToJPG();
            List<string> CloudTexturePath = new List<string>();
            CloudTexturePath.Add(ZFTools.GetWindowsSaveFilePath() + "BigImage.jpg");
            CloudTexturePath.Add(ZFTools.GetWindowsSaveFilePath() + "SmallImage.jpg");
            ZFTools.FileWrite(CloudTexturePath[0], bytes);
            byte[] smallByte = ZFTools.ScaleTexture(hisreoy, 608, (int)(hisreoy.height * 608.0f / hisreoy.width)).EncodeToJPG();
            ZFTools.FileWrite(CloudTexturePath[1], smallByte);

            PCController.pcController.personUpdateImageWithFilter(PicNode.HouseGUID, PicNode.imageID, PicNode.imageID + ".jpg", PicNode.imageID + "_s.jpg", CloudTexturePath, UpdateImageCallback);
        }
        else
        {
            string error = "图片加载失败,请重试";
            PCController.pcController.showAlertMessage(error);
            PCExampleClass ex = new PCExampleClass();
            // Failure closes the overlay here, because no upload will follow to close it.
            LoadingPanel.loadingPanel.closeLoading();
            error += "ChangePhotoPanel - LoadResetPictureTexture - url: " + url;
            if (!string.IsNullOrEmpty(www.error))
            {
                error += " www.error: " + www.error;
            }
            ex.UploadAppDiagnosisForError(error);
        }

    }

    /// <summary>
    /// 关闭界面初始化变量
    /// </summary>
    public void Close()
    {
        // Pending downloads are stopped, so no coroutine writes into the cleared state below.
        StopAllCoroutines();
        transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        // Runs before url and smallurl are cleared, so ClickPhotoPanel receives the latest saved
        // URLs.
        ClickPhotoPanel.Instance.RefreshImage(smallurl, url);

        // RTs holds at most the one preview from UpdateShader.
        for (int i = 0; i < RTs.Count; i++)
        {
            RenderTexture.ReleaseTemporary(RTs[i]);
            RTs.Clear();
        }

        // Resets per-photo state so the next SetTexture starts fresh; ResetPhotoValue may
        // re-render while RTpic is still filled.
        IsChanged = false;
        IsShareBtn = false;
        IsIn3d = false;
        Photo.texture = null;
        PhotoTexture = null;
        url = null;
        smallurl = null;
        PicNode = null;
        Solutionid = 0;
        ResetPhotoValue();
        // The loaded-picture renders are released last, after the final ResetPhotoValue that still
        // reads RTpic[0].
        for (int i = 0; i < RTpic.Count; i++)
        {
            RenderTexture.ReleaseTemporary(RTpic[i]);
        }
        RTpic.Clear();
        RTs.Clear();
    }
}
