/*
 * Shows a panel of ways to start drawing a floor plan, with a free button, an auto button, a
 * house-type search, a FasBtn and a CAD import. The JsonValue setter takes "true" or "false" and
 * sets which buttons show and how wide the panel is, by device type and locale. Initialize wires
 * every button and then hides the panel. A CAD file, from a local path or from bytes a web file
 * dialog sends in, goes through uploadDwgFile, which uploads it, has it turned into a DXF, and
 * loads the DXF into DrawRoomScript. Close ends each path and also closes the loading panel.
 */
using DestMath;
using Newtonsoft.Json;
using SFB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DrawWayPanel : MonoBehaviour,UIInterface
{
    public Button closeBtn;
    public Button autoBtn;
    public Button freeBtn;
    public Button searchBtn;
    public Button FasBtn;
    public Button CADBtn;
    public Button CadTipBtn;
    public RectTransform BGtransform;
    public RectTransform Btntransform;
    /// <summary>
    /// Static copy of the last parsed flag, so it can be read without a panel reference; only the
    /// JsonValue setter writes it.
    /// </summary>
    public static bool ShowState;
    string jsonValue;
    public string JsonValue { get =>jsonValue ; 
        set {
            // value must read "true" or "false" in any letter case: bool.Parse throws on other
            // text, and ToLower throws on null, both before jsonValue is stored.
            bool show = bool.Parse(value.ToLower());
            jsonValue = value;
            // Only Windows, WebGL and iPad change layout here; on other device types the setter
            // only applies the locale rule below and updates ShowState.
            if(ShareMethods.curDeviceType == MyDeviceType.Windows|| ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                if(autoBtn!=null)
                    autoBtn.gameObject.SetActive(false);
                searchBtn.gameObject.SetActive(show);
                // The panel is 850 wide with the search button and 715 without it, so its width
                // changes by 135; the Vector3 becomes a Vector2, so the height stays as given.
                if (show)
                {
                    BGtransform.sizeDelta = new Vector3(850, 433);
                    Btntransform.sizeDelta = new Vector3(850, 232);
                }
                else
                {
                    BGtransform.sizeDelta = new Vector3(715, 433);
                    Btntransform.sizeDelta = new Vector3(715, 232);
                }
            }
            else if(ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                // On iPad, FasBtn is shown and the CAD import button is hidden.
                FasBtn.gameObject.SetActive(true);
                CADBtn.gameObject.SetActive(false);
                searchBtn.gameObject.SetActive(show);
                if (show)
                {
                    BGtransform.sizeDelta = new Vector3(850, 415);
                    Btntransform.sizeDelta = new Vector3(850, 415);
                }
                else
                {
                    BGtransform.sizeDelta = new Vector3(715, 415);
                    Btntransform.sizeDelta = new Vector3(715, 415);
                }
            }
            
            // This runs after the device branches and overrides them: for any locale other than
            // zh-Hans the search button is hidden, even when show is true.
            if (UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocale.Identifier.Code != "zh-Hans")
            {
                searchBtn.gameObject.SetActive(false);
                if(ShareMethods.curDeviceType == MyDeviceType.iPad&&autoBtn!=null)
                autoBtn.gameObject.SetActive(false);
            }
            ShowState = show;
           
           
        }
    }
    public bool State { get => gameObject.activeSelf; }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Initialize()
    {
        // Goes through the setter, so the first layout treats the flag as true until a caller sets
        // JsonValue again.
        JsonValue = "true";
        // Listeners are added, not replaced, so each call to Initialize adds one more handler to
        // every button.
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            // Closing the panel clears the PCController new-build and design click flags, sets
            // saveStatus to 0 and sets backExitDesign to true before control goes back through
            // fnBackToIosView.
            PCController.isNewBuildBtnClick = false;
            PCController.isDesignBtnClick = false;
            PCController.saveStatus = 0;
            PCController.backExitDesign = true;
            CUserInterface.fnBackToIosView();
           
        });

        if (autoBtn!=null)
        {
            autoBtn.onClick.AddListener(() =>
            {
                DesignInfoData(2);
            });
        }

        freeBtn.onClick.AddListener(() =>
        {
            DesignInfoData(1);
        });

        searchBtn.onClick.AddListener(() =>
        {
            // Without a connection the panel stays open and only a localized toast appears.
            if (ZFTools.IsConnectInternet())
            {
                HouseUIManger.Instance.HouseTypeSearch.Open();
                Close();
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("请检查网络"));
            }
        });

        FasBtn.onClick.AddListener(() =>
        {
            Debug.Log("FasBtn");
            
            UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = true;
            // The opposite of the close button, which sets backExitDesign to true.
            PCController.backExitDesign = false;
            CSencesController.Instance.fnClickHomePageLevel();            
        });

        CADBtn.onClick.AddListener(() =>
        {
            ExtensionFilter[] filters = new ExtensionFilter[]
            {
                new ExtensionFilter("cad Files", "dwg","dxf"),
            };
            // The native file picker allows one file, filtered to dwg and dxf; its callback gets
            // an empty array when nothing is chosen.
            StandaloneFileBrowser.OpenFilePanelAsync(MultilingualController.GetLocalizationStringByKey("打开文件"), "", filters, false, (paths) =>
            {
                if (paths.Length > 0)
                {
                 
                    // Files of 50 MB or more are refused before the loading panel opens, so that
                    // panel needs no closing on this path.
                    if(GetFileSizeOut(paths[0], 50f))
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD文件不可超过50Mb,请修改后重试"),3);
                    }
                    else
                    {
                        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在识别CAD"));
                        // Backslashes become forward slashes, so a Windows path like C:\a\b.dwg is
                        // passed on as C:/a/b.dwg.
                        var url = paths[0].Replace(@"\", @"/").Trim();
                        uploadDwgFile(url);                    
                    }                    
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD文件未打开"),1);
                }
            });
        });
        CadTipBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("CadTipString"), "", MultilingualController.GetLocalizationStringByKey("我知道了"), MultilingualController.GetLocalizationStringByKey("CAD上传规范"), (a) =>
            {
                
            });
            GlobalAlterPanel.Instance.contentText.alignment = TextAnchor.LowerLeft;
        });
        // The panel ends hidden; Open shows it again later.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Input is JSON with Path and FileName fields; the Path is fetched with a web request, not
    /// read from disk.
    /// </summary>
    public void FileDialogResult(string JsFileInfoStr)
    {
        JSFileInfo jsFileInfo = JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
        StartCoroutine(LoadLocalFileData(jsFileInfo));
    }

    IEnumerator LoadLocalFileData(JSFileInfo jsFileInfo)
    {
        UnityWebRequest request = UnityWebRequest.Get(jsFileInfo.Path);
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            byte[] jsonByte = request.downloadHandler.data;
            // Size in MB is bytes / 1024 / 1024: 52,428,800 bytes gives 50.0, which is not above
            // 50 and is accepted here.
            float f = (float)(jsonByte.Length / 1024.0f / 1024.0f);
            if (f > 50f)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD文件不可超过50Mb,请修改后重试"), 3);
            }
            else
            {
                // A new GUID plus the original extension, such as "<guid>.dwg", becomes the key
                // under which the bytes are stored in tempDWGFileDic, and uploadDwgFile gets that
                // key as its path.
                var url = System.Guid.NewGuid() + Path.GetExtension(jsFileInfo.FileName);
                PCController.pcController.tempDWGFileDic.Add(url, jsonByte);
                ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在识别CAD"));
                uploadDwgFile(url);
            }
        }
        else
        {
            // On a failed request only the error is logged; no alert appears and no loading panel
            // was opened.
            Debug.Log(request.error);
        }
    }

    /// <summary>
    /// Returns true at or above the limit: with MB = 50, a 52,428,800-byte file gives 50.0 and is
    /// refused.
    /// </summary>
    bool GetFileSizeOut(string filePath,float MB)
    {
        float f = (new FileInfo(filePath).Length / 1024.0f / 1024.0f);
        return  f>= MB;
    }

    /// <summary>
    /// index is 2 from autoBtn and 1 from freeBtn; it becomes ProvideVersion in the JSON handed to
    /// uiSelectDesignHouseLayoutInfo, with mobileSelectDrawType -1 and no scan URL.
    /// </summary>
    void DesignInfoData(int index)
    {
        var securityData = new DesignHouseLayoutInfoData()
        {
            ProvideVersion = index,
            mobileSelectDrawType = -1,
            ScanningJsonUrl = null
        };
        var buildType = JsonConvert.SerializeObject(securityData);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(buildType);
        Close();
    }



    /// <summary>
    /// Two async steps run in order: personUploadFiles gets the path and the name without
    /// extension, then the first result's ServerPathInfo goes to personIdentifyLayoutDwgToDxf.
    /// Every failure, whether a false flag, an unsuccessful operation or an empty result list,
    /// alerts and calls Close, which also closes the loading panel.
    /// </summary>
    public void uploadDwgFile(string dwgFilePath)
    {
        PCController.pcController.personUploadFiles(dwgFilePath, Path.GetFileNameWithoutExtension(dwgFilePath), (n, tempData) =>
        {
            if (n && tempData.IsOperationSuccess)
            {
                if (tempData.Result.Count > 0)
                {
                    var fileName = tempData.Result[0].ServerPathInfo;
                    PCController.pcController.personIdentifyLayoutDwgToDxf(fileName, (n2, tempData2) =>
                    {
                        if (n2 && tempData2.IsOperationSuccess)
                        {
                            StartCoroutine(LoadDXF(n2, tempData2));
                        }
                        else
                        {
                            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD文件导入失败，请重试"), 1);
                            Close();
                        }
                    });
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD文件导入失败，请重试"), 1);
                    Close();
                }
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD文件导入失败，请重试"), 1);
                Close();
            }
        });
    }

    /// <summary>
    /// Close runs only after DrawRoomScript has finished loading the DXF, so the loading panel
    /// stays up for the whole import.
    /// </summary>
    IEnumerator LoadDXF(bool isSuccess, IdentifyLayoutDwgToDxfReponseData resultData)
    {
        yield return DrawRoomScript.drawRoomScript.LoadDXF(null, resultData.Result.dxfFileURL, false);
        Close();
    }

    /// <summary>
    /// Used by every exit path, including import success and failure, which is why it also closes
    /// the loading panel.
    /// </summary>
    public void Close()
    {
        ZFTools.CloseLoadingPanel();
        ZFTools.CleanCursStatus();
        gameObject.SetActive(false);
    }
}
