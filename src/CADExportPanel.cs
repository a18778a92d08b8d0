/*
 * Submits a CAD export request that carries an email address the user enters, then tracks that
 * export in a status view until its files are downloaded or the attempt ends. CommitCAD checks the
 * address with CheckEmail, remembers it, switches to the loading view and sends the drawing types,
 * formats and address through CUserInterface. ExportEnd or ExportOutTime then reports back.
 * ExportEnd fetches the download URLs for the export CreateCADdata is tracking and drives a folder
 * dialog and DownloadCanvas; ExportOutTime shows the waiting view. SetCommitState turns each
 * outcome into one of four result views, and Close resets them all.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class CADExportPanel : UIBase
{
    public Button CloseBtn;
    public GameObject CloseBtnGObj;
    public Toggle WallAllethicMapTog;
    public Toggle FurnitureDimensionMapTog;
    public Toggle formatDwgTog;
    public Toggle formatPDFTog;

    public InputField EmailInput;

    public Button ConfirmBtn;
    public GameObject SurePanel;
    public GameObject LoadingImage;
    public GameObject AccomplishShow;
    public GameObject AccomplishWaitShow;
    public GameObject AccomplishCloseShow;
    public GameObject AccomplishFailShow;
    public Button CompleteBtn;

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

        // Unticking either format while the other is off re-ticks DWG, so at least one format
        // stays on.
        formatDwgTog.onValueChanged.AddListener(a =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn)
            {
                formatDwgTog.isOn = true;
            }
        });
        formatPDFTog.onValueChanged.AddListener(a =>
        {
            if (!formatDwgTog.isOn && !formatPDFTog.isOn)
            {
                formatDwgTog.isOn = true;
            }
        });

        ConfirmBtn.onClick.AddListener(() =>
        {
            CommitCAD();
        });

        CompleteBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
    //邮箱格式校验，格式错误时返回 true
    public bool CheckEmail(string strEmail)
    {
        // Allowed characters; each character is lowercased before the check, so upper-case letters
        // pass.
        string strr = "abcdefghijklmnopqrstuvwxyz_-.0123456789";
        int i, j;
        bool bResult = false;
        string strChar;
        // An address that is empty after trimming isn't flagged here; CommitCAD rejects empty
        // input before calling.
        strEmail = strEmail.Trim();
        if (strEmail != null && strEmail.Length > 0)
        {
            j = strEmail.IndexOf("@");
            if (j < 0)
            {
                bResult = true;
                return bResult;
            }
            else
            {
                string[] s = strEmail.Split('@');
                foreach (string ss in s)
                {
                    j = ss.Length;
                    if (j == 0)
                    {
                        bResult = true;
                        return bResult;
                    }
                    for (i = 0; i < j; i++)
                    {
                        strChar = ss.Substring(i, 1).ToLower();
                        if (strr.IndexOf(strChar) < 0)
                        {
                            bResult = true;
                            return bResult;
                        }
                    }
                }
            }
        }
        return bResult;
    }

    public void CommitCAD()
    {
        if (string.IsNullOrEmpty(EmailInput.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入您的邮箱地址"), 2.5f);
            return;
        }

        if (CheckEmail(EmailInput.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入正确的邮箱地址"), 2.5f);
            return;
        }

        // The address is saved before submitting, so Open can prefill it next time.
        ZFTools.setCADEmailAddress(EmailInput.text);
        // Hides the close button and shows the loading status view until SetCommitState or Close
        // changes it.
        CloseBtnGObj.SetActive(false);
        LoadingImage.SetActive(true);
        SurePanel.SetActive(true);
        AccomplishShow.SetActive(false);
        CompleteBtn.gameObject.SetActive(false);
        CAD_RequestData cad = new CAD_RequestData()
        {
            WallAllethicMap = WallAllethicMapTog.isOn,
            FurnitureDimensionMap = FurnitureDimensionMapTog.isOn,
        };
        // Each ticked format appends a suffix: both on gives "_dwg_pdf" and DWG alone gives
        // "_dwg". The "dwg" fallback covers the case where both are off.
        string format = "";
        if (formatDwgTog.isOn)
        {
            format += "_dwg";
        }
        if (formatPDFTog.isOn)
        {
            format += "_pdf";
        }
        if (!formatDwgTog.isOn && !formatPDFTog.isOn)
        {
            format = "dwg";
        }
        cad.Format = format;
        cad.Email = EmailInput.text;
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(cad);
        CUserInterface.userInterface.fnCADExportCommit(json);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Prefills the last saved address and leaves the field as it is when none is stored.
        string outStr = ZFTools.getCADEmailAddress();
        if(!string.IsNullOrEmpty(outStr))
        {
            EmailInput.text = outStr;
        }
        CloseBtnGObj.SetActive(true);
    }

    public override void Close()
    {
        // Resets every status view and the close button, so the next opening starts at the form.
        CloseBtnGObj.SetActive(true);
        LoadingImage.SetActive(false);
        SurePanel.SetActive(false);
        AccomplishShow.SetActive(false);
        AccomplishWaitShow.SetActive(false);
        AccomplishCloseShow.SetActive(false);
        AccomplishFailShow.SetActive(false);
        CompleteBtn.gameObject.SetActive(false);
        this.transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    public void ExportEnd(int DwgID)
    {
        // No loading panel is opened here; the status view set up in CommitCAD stays until the
        // callback changes it.
        PCController.pcController.personGetURLsForDwgGenerated(DwgID, GetURLsForDwgCallback);
    }

    public void ExportOutTime()
    {
        // Shows the waiting view on the status panel.
        SetCommitState(AcommplishType.Wait);
    }

    /// <summary>
    /// Fetches one URL and waits for it to finish.
    /// </summary>
    IEnumerator saveFile(string url, string fileName)
    {
        WWW www = new WWW(url);
        yield return www;
    }

    void GetURLsForDwgCallback(bool status, GetURLsForDwgGeneratedResponseData data)
    {
        // Needs a tracked export ID. Only the result with that ID and at least one DWG or PDF URL
        // is used, and tracking ends before the folder dialog opens. If no result matches, no
        // state is set and the loading view remains.
        if (status && data.IsOperationSuccess && CreateCADdata.createCADdata.CadExportingID != 0)
        {
            foreach (GetURLsForDwgGeneratedResultData _result in data.Result)
            {
                if (CreateCADdata.createCADdata.CadExportingID == _result.DwgID)
                {
                    if (!string.IsNullOrEmpty(_result.DwgDownloadURL) || !string.IsNullOrEmpty(_result.PDFDownloadURL))
                    {
                        CreateCADdata.createCADdata.CadExportingEnd();

                        string showName = "";
                        string time = System.DateTime.Now.ToString("yyMMddHHmmss");
                        if (ZFTools.IsCurrentScene(0))
                        {
                            showName = string.Format("{0}-{1}-{2}", _result.DwgID, time, MultilingualController.GetLocalizationStringByKey("方案"));
                        }
                        else
                        {
                            showName = string.Format("{0}-{1}-{2}-{3}", _result.DwgID, ShareMethods.currentProgramData.name, time, MultilingualController.GetLocalizationStringByKey("方案"));
                        }

                        //格式判断DWG  PDF
                        SFB.StandaloneFileBrowser.OpenFolderPanelAsync(MultilingualController.GetLocalizationStringByKey("选择文件夹"), "", false, (path) =>
                        {
                            if (path != null && path.Length > 0)
                            {
                                if (!string.IsNullOrEmpty(path[0]))
                                {
                                    Dictionary<string, string> downloadUrl = new Dictionary<string, string>();
                                    if (formatDwgTog.isOn && !string.IsNullOrEmpty(_result.DwgDownloadURL))
                                    {
                                        downloadUrl.Add(path[0] + "\\" + showName + ".dwg", _result.DwgDownloadURL);
                                    }
                                    if (formatPDFTog.isOn && !string.IsNullOrEmpty(_result.PDFDownloadURL))
                                    {
                                        downloadUrl.Add(path[0] + "\\" + showName + ".pdf", _result.PDFDownloadURL);
                                    }
                                    // A finished download shows the success view and opens
                                    // Explorer at the folder. A failed download shows the closed
                                    // view, and so does cancelling the dialog.
                                    DownloadCanvas.Instance.StartDownload(downloadUrl, (str) =>
                                    {
                                        SetCommitState(AcommplishType.Acommplish);

                                        string fileName = path[0];
                                        Process.Start("explorer.exe", fileName);
                                    }, 
                                    (n) =>
                                    {
                                        SetCommitState(AcommplishType.Close);
                                    });
                                }
                                else
                                {
                                    SetCommitState(AcommplishType.Close);
                                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消保存"));
                                }
                            }
                            else
                            {
                                SetCommitState(AcommplishType.Close);
                                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消保存"));
                            }
                        });

                        break;
                    }
                }
            }
        }
        else
        {
            // A failed request or a missing tracked ID shows the fail view and the server message
            // for 2 seconds.
            SetCommitState(AcommplishType.Fail);
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("CAD生成提交失败") + " : " + data.ErrorMessage, 2f);
        }
    }

    void SetCommitState(AcommplishType type)
    {
        // Each reference is null-checked, so a late callback on a destroyed panel doesn't throw on
        // these members. Earlier result views aren't hidden here; Close is what clears them
        // between attempts.
        if (LoadingImage != null)
            LoadingImage.SetActive(false);
        if (SurePanel != null)
            SurePanel.SetActive(true);
        if (CompleteBtn != null && CompleteBtn.gameObject != null)
            CompleteBtn.gameObject.SetActive(true);
        switch (type)
        {
            case AcommplishType.Acommplish:
                if (AccomplishShow != null)
                {
                    AccomplishShow.SetActive(true);
                }
                break;
            case AcommplishType.Wait:
                if (AccomplishWaitShow != null)
                {
                    AccomplishWaitShow.SetActive(true);
                }
                break;
            case AcommplishType.Close:
                if (AccomplishCloseShow != null)
                {
                    AccomplishCloseShow.SetActive(true);
                }
                break;
            case AcommplishType.Fail:
                if (AccomplishFailShow != null)
                {
                    AccomplishFailShow.SetActive(true);
                }
                break;
        }
    }
}
