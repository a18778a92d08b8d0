/*
 * Shows a new-version prompt and downloads and launches the installer. OpenCheckVersion fills the
 * prompt. ChecKDownload picks a folder and a file name, then either launches an existing file or
 * starts a download through DownlaodFile. The handler's callbacks update the total, the progress
 * and, on completion, launch the file and end this process. FixedUpdate turns the progress change
 * into a speed once per second, and isForce decides whether the panel can be dismissed.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class UpdatePanel : UIView
{
    /// <summary>
    /// ChecKDownload swaps these: CheckPar holds the prompt and DownLoadPar the progress view.
    /// </summary>
    public GameObject CheckPar, DownLoadPar;
    public Text TitleText, AlertText, ProcessText, SpeedText, TotalText;
    public Slider ProcessSlider;
    public Button CancelBtn, HandleBtn, DownLoadButton, CloseBtn;

    /// <summary>
    /// HandleBtn opens this page with Process.Start, so the shell's default handler opens it.
    /// </summary>
    private string HandleDownLoadURL = "https://www.vendor.example/download.html";
    private string QiWuHandleDownLoadURL = "https://www.vendor.example/alt.html";

    /// <summary>
    /// Set by OpenCheckVersion, possibly extended in ChecKDownload, used to start and stop the
    /// download, and cleared by Close.
    /// </summary>
    private string URL;
    private bool isForce;


    /// <summary>
    /// Total download size in decimal megabytes, set by TotalAction and read by FixedUpdate to work
    /// out the speed.
    /// </summary>
    private double M;
    public bool IsLoading = false;
    private float passedTime = 0;
    /// <summary>
    /// Interval in seconds between speed updates, so each update covers about one second.
    /// </summary>
    private float fpsByDeltatime = 1f;

    private string downloadFolderGuid = "{374DE290-123F-4565-9164-39C4925E467B}";
    /// <summary>
    /// A return value of 0 or more counts as success, and then ppszPath points to a Unicode path
    /// string.
    /// </summary>
    [DllImport("Shell32.dll")]
    private static extern int SHGetKnownFolderPath(
        [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
        uint dwFlags,
        IntPtr hToken,
        out IntPtr ppszPath);

    public override void Init()
    {
        base.Init();
        CancelBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.checkTemporary();
        });
        HandleBtn.onClick.AddListener(delegate ()
        {
            try
            {
                Process.Start(HandleDownLoadURL);
            }
            catch (Exception e)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开地址出错,请稍候再试"));
            }

        });
        DownLoadButton.onClick.AddListener(delegate ()
        {
            ChecKDownload();
        });
        // During a forced update the panel stays open and the version check runs again instead of
        // closing.
        CloseBtn.onClick.AddListener(delegate ()
        {
            DownlaodFile._Instance.StopDownload(URL);
            if (isForce)
            {
                PCController.pcController.checkVersion(UIManger.Instance.myCheckVersionCallback);
                return;
            }
            Close();
        });
    }

    public void OpenCheckVersion(string AlertString, string downloadURL, bool isforce)
    {


        Open();
        
        DownLoadPar.SetActive(false);
        CheckPar.SetActive(true);
        AlertText.transform.parent.gameObject.SetActive(true);
        AlertText.text = AlertString;
        TitleText.text = MultilingualController.GetLocalizationStringByKey("发现新版本");
        isForce = isforce;
        // Rebuilds the alert container's layout now so it fits the new text in the same frame.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(AlertText.transform.parent.GetComponent<RectTransform>());
        URL = downloadURL;
        // A forced update hides the cancel button, which leaves only the download and manual
        // options.
        if (isForce)
        {
            CancelBtn.gameObject.SetActive(false);
        }
        else
        {
            CancelBtn.gameObject.SetActive(true);
        }


    }


    public void ChecKDownload()
    {
        // Extension of the URL including its dot; the "rar" test is a substring match.
        var isFile = Path.GetExtension(URL);
        string path_ = null;
        try
        {
            path_ = Process.GetCurrentProcess().MainModule.FileName;
        }
        catch (Exception e)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("获取新版本出错,请前往官网下载"));
            return;
        }

        if (isFile.Contains("rar"))
        {
            // The running executable's file name is appended after a space, and it becomes part of
            // the last '/' segment, so "…/pkg.rar" with "App.exe" gives the file name "pkg.rar
            // App.exe".
            URL = URL + " " + Path.GetFileName(path_);
        }
        string[] strs = URL.Split('/');
        var downloadPath_ = GetDownloadsPath();
        // If the known folder can't be resolved or doesn't exist, the Desktop is used instead.
        if (string.IsNullOrEmpty(downloadPath_) || !Directory.Exists(downloadPath_))
        {
            downloadPath_ = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        if (string.IsNullOrEmpty(downloadPath_))
        {

            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("获取本地下载路径失败,请前往官网下载"));
            return;
        }
        string fileName_ = null;
        try
        {
            fileName_ = Path.GetFileName(strs[strs.Length - 1]);
        }
        catch (ArgumentException)
        {
            fileName_ = null;
        }
        if (string.IsNullOrEmpty(fileName_) || fileName_ == "." || fileName_ == "..")
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("获取新版本出错,请前往官网下载"));
            return;
        }
        string path = downloadPath_ + "\\" + fileName_;
        // An existing file at the target path is launched directly with no download.
        if (!File.Exists(path))
        {
            #region 下载
            DownLoadPar.SetActive(true);
            CheckPar.SetActive(false);
            CancelBtn.gameObject.SetActive(false);
            AlertText.transform.parent.gameObject.SetActive(false);
            TitleText.text = MultilingualController.GetLocalizationStringByKey("下载更新");
            StartDownload(path);
            #endregion
        }
        else
        {
            CompleteAction("", path);
        }


    }


    public void StartDownload(string path)
    {
        IsLoading = true;
        // When no handler is returned, no callbacks are registered and the progress view does not
        // change.
        _DownloadHandler handler = DownlaodFile._Instance.StartDownload(URL, path);
        if (handler == null)
            return;
        handler.RegisteProgressBack(ProgressAction);
        handler.RegisteReceiveTotalLengthBack(TotalAction);
        handler.RegisteCompleteBack(CompleteAction);
    }

    private void TotalAction(int length)
    {
        // Bytes to decimal megabytes: for example, 52,428,800 gives 52.43, shown as
        // "Total:52.43Mb".
        M = length / 1000.0f / 1000.0f;
        TotalText.text = "Total:" + String.Format("{0:N2}", M) + "Mb";
    }

    private void ProgressAction(float progress)
    {
        // Progress arrives as 0–1 and is shown as a percentage, so the slider is expected to use a
        // 0–100 range.
        Curprogress = progress * 100;
        ProcessSlider.value = Curprogress;
        ProcessText.text = Curprogress.ToString("0.00") + "%";
    }

    /// <summary>
    /// The url argument is not used; the signature matches the complete callback.
    /// </summary>
    private void CompleteAction(string url, string path)
    {
        IsLoading = false;
        try
        {
            Process p = new Process();
            p.StartInfo.FileName = path;
            p.Start();
            // This process ends right after the launch, so the launched file runs on its own.
            Process.GetCurrentProcess().Kill();
        }
        catch (Exception e)
        {
            // On failure the error text is sent as a diagnostic and the user is told to update by
            // hand.
            string str = "自动安装更新失败";
            PCExampleClass pc_ = new PCExampleClass();
            if (!string.IsNullOrEmpty(e.Message))
            {
                str = str + " error : " + e.Message;
            }
            pc_.UploadAppDiagnosisForError(str);
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("自动安装更新失败,请尝试手动下载更新"));
        }
    }

    public float lastprogress = 0;
    public float Curprogress = 0;

    public void FixedUpdate()
    {
        if (IsLoading == true)
        {
            passedTime += Time.deltaTime;
            if (passedTime >= fpsByDeltatime)
            {

                passedTime = 0;
                // The percentage change times M gives kilobytes per interval: progress 10→12 with
                // M = 50 gives 2 × 0.01 × 50 × 1000 = 1000 "kb/s".
                double loadlength = (Curprogress - lastprogress) * 0.01 * M * 1000;//kb
                SpeedText.text = ((int)loadlength).ToString() + "kb/s";
                lastprogress = Curprogress;
            }
        }
    }
    /// <summary>
    /// Clears the download state and texts, then hides the panel through its close animation
    /// instead of base.Close.
    /// </summary>
    public override void Close()
    {
        URL = null;
        ProcessSlider.value = 0;
        SpeedText.text = "";
        TotalText.text = "";
        ProcessText.text = "";
        AlertText.text = "";
        IsLoading = false;
        isForce = false;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
    public string GetDownloadsPath()
    {
        // Asks Shell32 for the folder identified by downloadFolderGuid and returns null on a
        // failure result, which ChecKDownload handles with its Desktop fallback.
        int result = SHGetKnownFolderPath(new System.Guid(downloadFolderGuid), 0x4000, new System.IntPtr(0), out IntPtr pathPtr);
        if (result >= 0)
        {
            return Marshal.PtrToStringUni(pathPtr);
        }
        else
        {
            return null;
        }
    }
}
