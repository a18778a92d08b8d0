/*
 * Handles the last step of a CAD export. The user ticks any of DWG, PDF and PNG and confirms, and
 * the panel asks the server for the download links of drawing downloadID while a loading panel is
 * shown. From a successful reply it takes the first result that has a DWG or PDF link, builds a
 * file name and asks for a folder. It then hands a map of file paths to URLs to DownloadCanvas,
 * whose string callback opens that folder in Explorer. The three format toggles keep at least one
 * format ticked.
 */
using Ookii.Dialogs;
using SFB;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 导出CAD后结束界面
/// </summary>
public class CadDownloadPanel : UIView
{
    public Button CloseBtn;
    public Toggle formatDwgTog;
    public Toggle formatPDFTog;
    public Toggle formatePngTog;
    public Button ConfirmBtn;
    /// <summary>
    /// Hidden from the inspector; the opener sets it, and ConfirmBtn reads it when clicked.
    /// </summary>
    [HideInInspector]
    public int downloadID;

    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            this.Close();
        });

        // If unticking leaves no format selected, one is ticked again. Clearing DWG restores PDF,
        // and clearing PDF or PNG restores DWG, so the selection is never empty.
        formatDwgTog.onValueChanged.AddListener((bool a) =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn && !formatePngTog.isOn)
            {
                formatPDFTog.isOn = true;
            }
        });
        formatPDFTog.onValueChanged.AddListener((bool a) =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn && !formatePngTog.isOn)
            {
                formatDwgTog.isOn = true;
            }
        });
        formatePngTog.onValueChanged.AddListener((bool a) =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn && !formatePngTog.isOn)
            {
                formatDwgTog.isOn = true;
            }
        });

        ConfirmBtn.onClick.AddListener(() =>
        {
            ExportEnd(downloadID);
        });
    }

    public override void Open()
    {
        base.Open();
        // Moving the panel to the last sibling draws it above every other child of its parent.
        transform.SetSiblingIndex(transform.parent.childCount - 1);
    }


    public void ExportEnd(int DwgID)
    {
        ZFTools.OpenLoadingPanel("");
        PCController.pcController.personGetURLsForDwgGenerated(DwgID, GetURLsForDwgCallback);
    }

    void GetURLsForDwgCallback(bool status, GetURLsForDwgGeneratedResponseData data)
    {
        // status reports the request and IsOperationSuccess the server's result; both must be true
        // to continue.
        if (status && data.IsOperationSuccess)
        {
            bool isAllEmpty = true;
            // The break stops at the first result with a DWG or PDF link. A result with only an
            // image link is passed over, even when PNG is ticked.
            foreach (var _result in data.Result)
            {
                if (!string.IsNullOrEmpty(_result.DwgDownloadURL) || !string.IsNullOrEmpty(_result.PDFDownloadURL))
                {
                    string name = "";
                    // The yyMMddHHmmss stamp has 12 digits and no separators, so downloads a
                    // second apart get different names.
                    string downloadTime = System.DateTime.Now.ToString("yyMMddHHmmss");
                    // In scene 0 the name is ID-stamp-label. Other scenes insert
                    // ShareMethods.currentProgramData.name after the drawing ID.
                    if (ZFTools.IsCurrentScene(0))
                    {
                        name = string.Format("{0}-{1}-{2}", _result.DwgID, downloadTime, MultilingualController.GetLocalizationStringByKey("方案"));
                    }
                    else
                    {
                        name = string.Format("{0}-{1}-{2}-{3}", _result.DwgID, ShareMethods.currentProgramData.name, downloadTime, MultilingualController.GetLocalizationStringByKey("方案"));
                    }

                    // The folder dialog is asynchronous, so the break and Close below run before
                    // the user picks a folder. The lambda captures this result and its name.
                    StandaloneFileBrowser.OpenFolderPanelAsync(MultilingualController.GetLocalizationStringByKey("选择文件夹"), "", false, (string[] path) =>
                    {
                        // A cancelled or empty selection only shows a tip, and nothing is
                        // downloaded.
                        if (path == null || path.Length == 0 || string.IsNullOrEmpty(path[0]))
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消保存"), 1);
                            return;
                        }

                        // Each format is added only when its toggle is on and its URL is
                        // non-empty, so the map can end up empty. Paths are joined with a
                        // backslash, Windows style, to match the explorer.exe call.
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        if (formatDwgTog.isOn && !string.IsNullOrEmpty(_result.DwgDownloadURL))
                        {
                            dic.Add(path[0] + "\\" + name + ".dwg", _result.DwgDownloadURL);
                        }
                        if (formatPDFTog.isOn && !string.IsNullOrEmpty(_result.PDFDownloadURL))
                        {
                            dic.Add(path[0] + "\\" + name + ".pdf", _result.PDFDownloadURL);
                        }
                        if (formatePngTog.isOn && !string.IsNullOrEmpty(_result.ImageDownloadURL))
                        {
                            dic.Add(path[0] + "\\" + name + ".png", _result.ImageDownloadURL);

                        }

                        DownloadCanvas.Instance.StartDownload(dic, (string str) =>
                        {
                            string folder = path[0];
                            System.Diagnostics.Process.Start("explorer.exe", folder);

                        }, (int n) =>
                        {
                        });



                    });

                    break;
                }
            }

            if (isAllEmpty)
            {
                ZFTools.CloseLoadingPanel();
            }
            // The panel closes as soon as the dialog has been requested, not when the download
            // ends.
            Close();
        }
        else
        {
            ZFTools.CloseLoadingPanel();
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD生成提交失败") + " : " + data.ErrorMessage, 2);
        }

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
        this.Close();
    }
}
