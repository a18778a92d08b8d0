/*
 * Runs the facsimile scan of a floor-plan picture. UploadImage sends a local file, and on success
 * the returned server path is scanned with the current scan index; ScanHouseLaoutCallback then
 * hands the result to the scene and shows the end view. The end buttons and every failure go
 * through SetIndex, which ends scanning mode with 1 for confirm or 2 for clear and failure, then
 * returns to wall drawing. scanPath and scaninIndex are shared by the upload, the rescan button
 * and Open, which resets both.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FacsimilePanel : UIBase
{

    public GameObject endUI;

    public Button sureBtn, agaginBtn, clearBtn;
    private string scanPath;
    /// <summary>
    /// Scan index in the range 1 to 3, reset to 1 by Open.
    /// </summary>
    private int scaninIndex;

    public override void Init()
    {
        base.Init();

        sureBtn.onClick.AddListener(() =>
        {
            SetIndex("1");
        });

        agaginBtn.onClick.AddListener(() =>
        {
            // Each rescan advances the index and wraps: 1 becomes 2, 2 becomes 3, and 3 becomes 1.
            // The server path from the last upload is scanned again.
            if (scaninIndex > 2)
            {
                scaninIndex = 0;
            }
            scaninIndex++;
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在扫描"));
            DrawRoomScript.drawRoomScript.clearOpenCVData();
            PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback);
        });

        clearBtn.onClick.AddListener(() =>
        {
            SetIndex("2");
        });
    }

    private void SetIndex(string index)
    {
        CSencesController.Instance.closeFacsimileScanningStatus(index);
        // All windows are closed and the default set reopened before the top panel leaves
        // facsimile mode and selects wall drawing.
        UIBaseManger.Instance.CloseAll();
        UIBaseManger.Instance.Open();
        UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
        UIBaseManger.GetWindow<TopOpratePanel>().drawWallBtn.isOn = true;
    }

    public override void Open(string str)
    {
        base.Open(str);
        endUI.SetActive(false);
        scanPath = "";
        scaninIndex = 1;
    }

    public void UploadImage(string url)
    {
        // An empty url only closes the loading panel, and a path to a missing file does nothing.
        if (string.IsNullOrEmpty(url))
        {
            ZFTools.CloseLoadingPanel();
            return;
        }
        var fileName = Path.GetFileName(url); ;

        if (File.Exists(url) && !string.IsNullOrEmpty(fileName))
        {
            PCController.pcController.personUploadFiles(url, fileName, (bool n, UploadFilesReponseData tempData) =>
             {
                 if (n && tempData.IsOperationSuccess)
                 {
                     // Only the first uploaded result is used; an empty result counts as a failure
                     // and ends the mode as clear.
                     if (tempData.Result.Count > 0)
                     {
                         scanPath = tempData.Result[0].ServerPathInfo;
                         string Url = tempData.Result[0].FileUrl;
                         CUserInterface.userInterface.fnSetFasimilePicture(Url);
                         ZFTools.OpenLoadingPanel(MultilingualController.getMultilingualByKey("正在上传中"));
                         PCController.pcController.personScanHouseLayoutDiagram(scanPath, scaninIndex, ScanHouseLaoutCallback);
                     }
                     else
                     {
                         CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("临摹图上传失败.请重新尝试.") + tempData.ErrorMessage, 0);
                         SetIndex("2");
                     }
                 }
                 else
                 {
                     CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("临摹图上传失败.请重新尝试.") + tempData.ErrorMessage, 0);
                     SetIndex("2");
                 }
             });
        }
    }

    private void ScanHouseLaoutCallback(bool state, ScanCoreHouseLayoutDiagramReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        // The loading panel closes and the range is set whether or not the scan succeeded.
        DrawRoomScript.drawRoomScript.UserCompanyRange = PCController.getCurrentRangeTypeString();
        if (state && data.IsOperationSuccess)
        {
            // On success, facsimileScanningEnd receives the returned JSON before the review panel
            // is shown.
            CSencesController.Instance.facsimileScanningEnd(data.Result.Json);
            if (!string.IsNullOrEmpty(data.Result.ImageUrl))
            {
                // The returned image url is kept as both the facsimile image name and the download
                // url of the current plan.
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = data.Result.ImageUrl;
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = data.Result.ImageUrl;
            }
            endUI.SetActive(true);
        }
        else
        {
            SetIndex("2");
        }
    }
}
