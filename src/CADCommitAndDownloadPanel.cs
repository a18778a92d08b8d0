/*
 * Lets the user either submit a new CAD export or download the files of one already generated,
 * depending on how the panel is opened. OpenWithType(null) shows the drawing-type toggles; Confirm
 * then sends them through CommitCAD, and CommitedBack reports the outcome. A non-null RoomImage
 * shows the format toggles instead, and Confirm looks up the matching DWG record in the current
 * plan and calls ExportEnd. ExportEnd asks PCController for download URLs, and
 * GetURLsForDwgCallback asks for a folder and passes the chosen files to DownloadCanvas. dwgData
 * is the state carried from opening to confirming.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class CADCommitAndDownloadPanel : UIBase
{
    public Button CloseBtn;
    public GameObject typeTitle;
    public GameObject typeTrans;
    public Toggle WallAllethicMapTog;
    public Toggle FurnitureDimensionMapTog;

    public GameObject formatTitle;
    public GameObject formatTrans;
    public Toggle formatDwgTog;
    public Toggle formatPDFTog;
    public Toggle formatePngTog;

    public Button ConfirmBtn;


    /// <summary>
    /// Null in commit mode; set in download mode by OpenWithType and read by Confirm.
    /// </summary>
    RoomImage dwgData;
    enum AcommplishType
    {
        Acommplish,
        Wait,
        Close,
        Fail,
    }

    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            Close();
        });

        // The two type listeners keep at least one drawing type on: unticking the last one ticks
        // the other.
        WallAllethicMapTog.onValueChanged.AddListener(a =>
        {
            if (!WallAllethicMapTog.isOn && !FurnitureDimensionMapTog.isOn)
            {
                FurnitureDimensionMapTog.isOn = true;
            }
        });
        FurnitureDimensionMapTog.onValueChanged.AddListener(a =>
        {
            if (!WallAllethicMapTog.isOn && !FurnitureDimensionMapTog.isOn)
            {
                WallAllethicMapTog.isOn = true;
            }
        });

        // The format listeners keep at least one of the three formats on. Unticking the last one
        // re-ticks PDF when DWG was the one unticked, and DWG otherwise.
        formatDwgTog.onValueChanged.AddListener(a =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn && !formatePngTog.isOn)
            {
                formatPDFTog.isOn = true;
            }
        });
        formatPDFTog.onValueChanged.AddListener(a =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn && !formatePngTog.isOn)
            {
                formatDwgTog.isOn = true;
            }
        });
        formatePngTog.onValueChanged.AddListener(a =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn && !formatePngTog.isOn)
            {
                formatDwgTog.isOn = true;
            }
        });

        ConfirmBtn.onClick.AddListener(() =>
        {
            if (dwgData != null)
            {
                // Searches the current plan's saved pictures for a DWG entry whose gUID equals the
                // image ID, then exports with its id, which int.Parse requires to be an integer.
                // If nothing matches, nothing happens.
                for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
                {
                    if (ShareMethods.currentProgramData.solutionTextures[i] != null)
                    {
                        if (ShareMethods.currentProgramData.solutionTextures[i].Type == (int)PictureType.Dwg)
                        {
                            if (ShareMethods.currentProgramData.solutionTextures[i].gUID == dwgData.imageID)
                            {
                                ExportEnd(int.Parse(ShareMethods.currentProgramData.solutionTextures[i].id));
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                CommitCAD();
            }
        });
    }

    public void CommitCAD()
    {
        // The loading panel opened here is closed in CommitedBack.
        ZFTools.OpenLoadingPanel("");
        CAD_RequestData cad = new CAD_RequestData()
        {
            WallAllethicMap = WallAllethicMapTog.isOn,
            FurnitureDimensionMap = FurnitureDimensionMapTog.isOn,
        };
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(cad);
        CUserInterface.userInterface.fnCADExportCommit(json);
    }

    public override void Open(string str)
    {
        base.Open(str);
    }

    public void OpenWithType(RoomImage dwg)
    {
        dwgData = dwg;
        // Null shows only the type section. A record shows only the format section and moves the
        // panel to the front of its siblings.
        if (dwgData == null)
        {
            typeTitle.gameObject.SetActive(true);
            typeTrans.gameObject.SetActive(true);
            formatTitle.gameObject.SetActive(false);
            formatTrans.gameObject.SetActive(false);
        }
        else
        {
            typeTitle.gameObject.SetActive(false);
            typeTrans.gameObject.SetActive(false);
            formatTitle.gameObject.SetActive(true);
            formatTrans.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
        }
        base.gameObject.SetActive(true);
    }

    public override void Close()
    {
        // Only plays the close animation; dwgData and the toggles keep their values until the next
        // OpenWithType.
        this.transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    public void CommitedBack(string json)
    {
        ZFTools.CloseLoadingPanel();
        // A reply of "0" means failure and keeps the panel open so the user can retry; any other
        // reply shows the success tip and closes the panel.
        if (json != "0")
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("您的CAD已成功提交，请在图片库中查看进度"), 4f);
            Close();
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD导出失败，请重试"), 3f);
        }
    }

    public void ExportEnd(int DwgID)
    {
        ZFTools.OpenLoadingPanel("");
        PCController.pcController.personGetURLsForDwgGenerated(DwgID, GetURLsForDwgCallback);
    }

    IEnumerator webGLsaveFile(string dwgURL, string dwgFileName, string pdfURL, string pdfFIleName, string jpgURL, string jpgFileName)
    {
        if (!string.IsNullOrEmpty(dwgURL))
        {
            WWW dwgwww = new WWW(dwgURL);
            yield return dwgwww;
        }
        if (!string.IsNullOrEmpty(pdfURL))
        {
            WWW dwgwww = new WWW(pdfURL);
            yield return dwgwww;
        }
        if (!string.IsNullOrEmpty(jpgURL))
        {
            WWW dwgwww = new WWW(jpgURL);
            yield return dwgwww;
        }

        yield return new WaitForEndOfFrame();
        ZFTools.CloseLoadingPanel();
        Close();
    }

    void GetURLsForDwgCallback(bool status, GetURLsForDwgGeneratedResponseData data)
    {
        if (status && data.IsOperationSuccess)
        {
            bool isClose = true;
            // Uses only the first result that has a DWG or PDF URL; the break below ends the loop
            // after it.
            foreach (GetURLsForDwgGeneratedResultData _result in data.Result)
            {
                if (!string.IsNullOrEmpty(_result.DwgDownloadURL) || !string.IsNullOrEmpty(_result.PDFDownloadURL))
                {
                    string showName = "";
                    // The name is the DwgID, a yyMMddHHmmss time stamp and the localised plan
                    // word, with the current plan's name inserted outside scene 0.
                    string time = System.DateTime.Now.ToString("yyMMddHHmmss");
                    if (ZFTools.IsCurrentScene(0))
                    {
                        showName = string.Format("{0}-{1}-{2}", _result.DwgID, time, MultilingualController.GetLocalizationStringByKey("方案"));
                    }
                    else
                    {
                        showName = string.Format("{0}-{1}-{2}-{3}", _result.DwgID, ShareMethods.currentProgramData.name, time, MultilingualController.GetLocalizationStringByKey("方案"));
                    }
                    // The folder dialog returns asynchronously, so this method goes on and closes
                    // the panel before the user picks a folder.
                    SFB.StandaloneFileBrowser.OpenFolderPanelAsync(MultilingualController.GetLocalizationStringByKey("选择文件夹"), "", false, (path) =>
                    {
                        if (path != null && path.Length > 0)
                        {
                            if (!string.IsNullOrEmpty(path[0]))
                            {
                                Dictionary<string, string> downloadUrl = new Dictionary<string, string>();
                                // Each ticked format with a URL adds a path-to-URL pair. The keys
                                // differ by extension, so Add never meets a duplicate. PNG uses
                                // ImageDownloadURL, which the check above doesn't require.
                                if (formatDwgTog.isOn && !string.IsNullOrEmpty(_result.DwgDownloadURL))
                                {
                                    downloadUrl.Add(path[0] + "\\" + showName + ".dwg", _result.DwgDownloadURL);
                                }
                                if (formatPDFTog.isOn && !string.IsNullOrEmpty(_result.PDFDownloadURL))
                                {
                                    downloadUrl.Add(path[0] + "\\" + showName + ".pdf", _result.PDFDownloadURL);
                                }
                                if (formatePngTog.isOn && !string.IsNullOrEmpty(_result.ImageDownloadURL))
                                {
                                    downloadUrl.Add(path[0] + "\\" + showName + ".png", _result.ImageDownloadURL);
                                }
                                // When the download finishes, Explorer opens at the chosen folder;
                                // the second callback does nothing.
                                DownloadCanvas.Instance.StartDownload(downloadUrl, (str) =>
                                {
                                    string fileName = path[0];
                                    Process.Start("explorer.exe", fileName);
                                }, 
                                (n) =>
                                {
                                });
                            }
                            else
                            {
                                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消保存"));
                            }
                        }
                        else
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消保存"));
                        }
                    });
                    break;
                }
            }

            // The loading panel and this panel are closed whether or not a result with a URL was
            // found.
            if (isClose)
            {
                ZFTools.CloseLoadingPanel();
            }
            Close();
        }
        else
        {
            // On failure the loading panel closes and the server error shows for 2 seconds, while
            // the panel stays open.
            ZFTools.CloseLoadingPanel();
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD生成提交失败") + " : " + data.ErrorMessage, 2f);
        }
    }
}
