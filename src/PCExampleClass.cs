/*
 * Catches error and exception log messages, uploads a zipped diagnosis and then kills the process.
 * HandleLog first filters a set of known messages, which are only uploaded as an error log while
 * the program keeps running. Any other error, once, unsubscribes the handler, builds a report
 * string and starts exitLevel0 or exitLevel1 depending on the current scene. Both coroutines show
 * a localized tip, wait, then call UploadAppDiagnosis, which writes the text to pcCrash.txt under
 * persistentDataPath, zips it with scene-specific extra files and hands the zip to PCController.
 * The crash callback then deletes the files and kills the process.
 */
using Ionic.Zip;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// PC程序教程
/// </summary>
public class PCExampleClass : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static PCExampleClass current;

    /* 崩溃重启 */

    /// <summary>
    /// The string to represent the crashlog
    /// </summary>
    public string output = "";
    public string stack = "";
    /// <summary>
    /// Awake this instance,per frame call function
    /// </summary>
    void Awake()
    {
        current = this;
    }

    void Start()
    {
        // Keeps the handler object alive across scene loads, so crash capture continues after a
        // scene change.
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        // The subscription follows the enable state. HandleLog also removes itself when a crash
        // upload starts, so later errors are not handled again.
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    /// <summary>
    /// zipName is also sent as ZipFileName in the upload request. Both file names are joined to
    /// persistentDataPath/APP/Person/ by getZipPath and getErrorLogPath.
    /// </summary>
    private string zipName = "pcCrash.zip";
    private string crashTxtName = "pcCrash.txt";
    /// <summary>
    /// Extra text appended to the crash report; it is cleared as soon as it has been copied into
    /// the report string.
    /// </summary>
    public string pcLogStr = "";

    // Called when there is an exception
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        UnityEngine.Debug.Log("HandleLog logString = " + logString + " stackTrace = " + stackTrace + " type = " + type.ToString());
        // Only Error and Exception types go further; every other type is just echoed.
        if (type == LogType.Error || type == LogType.Exception)
        {
            //如果崩溃信息匹配到了 <ArgumentOutOfRangeException: Index was out of range. Must be non-negative and less than the size of the collection
            //1、 stackTrace匹配了ArgumentOutOfRangeException: startIndex cannot be larger than length of string
            if (logString.Contains("ArgumentOutOfRangeException: Index was out of range. Must be non-negative and less than the size of the collection") 
                || logString.Contains("ArgumentOutOfRangeException: startIndex cannot be larger than length of string")
                || logString.Contains("ArgumentOutOfRangeException: Index and length must refer to a location within the string") 
                || logString.Contains("ArgumentOutOfRangeException: Index and count must refer to a location within the string"))
            {
                // An out-of-range message counts as non-fatal only when its stack trace comes from
                // one of these InputField methods. The same message from anywhere else falls
                // through to the checks below.
                if(stackTrace.Contains("UnityEngine.UI.InputField.Append") || stackTrace.Contains("UnityEngine.UI.InputField.SetDrawRangeToContainCaretPosition")
                    || stackTrace.Contains("UnityEngine.UI.InputField.UpdateLabel") || stackTrace.Contains("UnityEngine.UI.InputField.Backspace")
                    || stackTrace.Contains("UnityEngine.UI.InputField.KeyPressed"))
                {
                    PCExampleClass current = new PCExampleClass();
                    current.UploadAppDiagnosisForError("键盘问题,只上传日志,程序不崩溃."+ "logString = " + logString + " stackTrace = " + stackTrace);
                    return;
                }
            }
            // Each known message here is uploaded as an error log only and returns, so the program
            // keeps running. Any message not matched reaches the crash path.
            if(logString.Contains("Unable to complete SSL connection"))
            {
                PCExampleClass current = new PCExampleClass();
                current.UploadAppDiagnosisForError("Unable to complete SSL connection问题,只上传日志,程序不崩溃."+ "logString = " + logString + " stackTrace = " + stackTrace);
                return;
            }
            else if (logString.Contains("Failed to locate 0"))
            {
                PCExampleClass current = new PCExampleClass();
                current.UploadAppDiagnosisForError("Failed to locate 0问题,只上传日志,程序不崩溃."+ "logString = " + logString + " stackTrace = " + stackTrace);
                return;
            }
            else if (logString.Contains("<RI.Hid> Failed to create device file"))
            {
                PCExampleClass current = new PCExampleClass();
                current.UploadAppDiagnosisForError("RI.Hid Failed to create device file问题,只上传日志,程序不崩溃."+ "logString = " + logString + " stackTrace = " + stackTrace);
                return;
            }
            else if(logString.Contains("The AssetBundle 'Memory' can't be loaded because it was not built with the right version or build target."))
            {
                PCExampleClass current = new PCExampleClass();
                current.UploadAppDiagnosisForError("加载问题,只上传日志,程序不崩溃."+ "logString = " + logString + " stackTrace = " + stackTrace);
                return;
            }
            else if (logString.Contains("abnormal mesh bounds - most likely it has some invalid vertices"))
            {
                PCExampleClass current = new PCExampleClass();
                current.UploadAppDiagnosisForError("mesh创建问题,只上传日志,程序不崩溃."+ "logString = " + logString + " stackTrace = " + stackTrace);
                return;
            }

            // Uploading lets only the first unmatched error build a report. The handler is also
            // unsubscribed before the coroutine starts.
            if (!Uploading)
            {
                Application.logMessageReceived -= HandleLog;

                string space = "";
                // The free space of the installation directory is appended to the report.
                space = ZFTools.GetInstallationDirectorySpace();

                Uploading = true;
                // 写入
                string str = "logString = " + logString + " stackTrace = " + stackTrace + " type = " + type.ToString() + " version = " + ZFTools.Verison
                    + " \r\n pcLogStr = " + pcLogStr + " \r\n InstallationDirectorySpace = " + space;
                pcLogStr = "";
                // In the SmallHouse scene the report also gets the house GUID and the current
                // layout is written before upload. Other scenes go straight to the upload.
                if (ZFTools.IsCurrentScene((int)ZFSceneType.SmallHouse))
                {
                    StartCoroutine(exitLevel1(str));
                }
                else
                {
                    StartCoroutine(exitLevel0(str));
                }
            }
            
        }
    }

    IEnumerator exitLevel0(string str)
    {
        // Shows the localized apology for 2.5 seconds and waits one second before uploading. The
        // same apology text is prefixed to the report.
        string errToUser = MultilingualController.GetLocalizationStringByKey("啊欧抱歉~程序出了点小意外");
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(errToUser, 2.5f);
        yield return new WaitForSeconds(1f);
        UploadAppDiagnosis(errToUser + str);
    }

    IEnumerator exitLevel1(string str)
    {
        // The house GUID is prefixed only when program data exists, so the report names the open
        // house.
        if (ShareMethods.currentProgramData != null)
        {
            str = "HouseGUID = " + ShareMethods.currentProgramData.gUID + " " + str;
        }
        CUserInterface.fnSetLoading("1");
        string errToUser = MultilingualController.GetLocalizationStringByKey("啊欧抱歉~程序出了点小意外");
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(errToUser, 2.5f);
        // Waits for the layout JSON write to finish before the one-second delay and the upload.
        yield return StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());
        yield return new WaitForSeconds(1f);
        UploadAppDiagnosis(errToUser + str);
    }

    /// <summary>
    /// Non-fatal path. It uploads only when UnityToService.callAPISendLog is set, and its callback
    /// does nothing, so the program continues.
    /// </summary>
    public void UploadAppDiagnosisForError(string str)
    {
        if (UnityToService.callAPISendLog)
        {
            UploadAppDiagnosis(str, true);
        }
    }


    private void UploadAppDiagnosis(string str)
    {
        UploadAppDiagnosis(str, false);
    }

    /// <summary>
    /// Shared upload routine. It first deletes any previous zip and log so that each upload carries
    /// only this report. It then writes the text, fills the request, zips the files and sends them;
    /// onlyErrorLog selects which callback runs.
    /// </summary>
    private void UploadAppDiagnosis(string str,bool onlyErrorLog)
    {
        delLogAndZip();
        // 保存 error log 文件
        string logTxtPath = getErrorLogPath();
        // The directory is found by splitting on '/' and removing the last segment:
        // .../APP/Person/pcCrash.txt gives .../APP/Person/.
        string[] splitPath = logTxtPath.Split('/');
        string path = logTxtPath.Replace(splitPath[splitPath.Length - 1], "");
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }

        StreamWriter sw;
        FileInfo fi = new FileInfo(logTxtPath);
        // The file was just deleted, so CreateText normally runs. AppendText covers a file that
        // delLogAndZip could not remove, because that method swallows its exceptions.
        if (!fi.Exists)
        {
            //如果此文件不存在则创建
            sw = fi.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            sw = fi.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(str);
        //关闭流
        sw.Close();
        //清空缓冲区
        sw.Dispose();

        // 上传数据
        string devicesType = "";

        // 创建UploadAppDiagnosisRequest
        UploadAppDiagnosisRequest request = new UploadAppDiagnosisRequest();
        // Windows and WebGL set AppID to 2. Other devices leave AppID at the int default of 0 and
        // only change the label put in front of the version.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            request.AppID = 2;
            devicesType = "PC: (经销商版) ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            request.AppID = 2;
            devicesType = "Web: (经销商版) ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.IPhone)
        {
            devicesType = "iPhone: ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            devicesType = "Android: ";
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            devicesType = "iPad: ";
        }
        else
        {
            devicesType = "Unknown Device: ";
        }

        request.CustomerID = ZFTools.GetCustomerID();
        // Start and end times are both taken from the current local time. The flags mark this as
        // an automatic crash diagnosis, not a manual one.
        request.EndTime = System.DateTime.Now;
        request.StartTime = System.DateTime.Now;
        request.IsCrashDiagnosis = true;
        request.IsManualDiagnosis = false;
        request.Version = devicesType + ZFTools.Verison;
        request.ZipFileName = zipName;

        string zipPath = getZipPath();
        // The log is added at the archive root. In SmallHouse, the operation log and the PC
        // temporary file are also added, but only when their paths are non-empty and exist.
        using (ZipFile zip = new ZipFile(zipPath))
        {
            if (File.Exists(logTxtPath))
            {
                zip.AddFile(logTxtPath, "");
            }
            if(ZFTools.IsCurrentScene((int)ZFSceneType.SmallHouse))
            {
                // 添加 操作日志
                if(ShareMethods.shareMethods != null)
                {
                    string operatePath = ShareMethods.shareMethods.getWriteLogFilePath();
                    if (!string.IsNullOrEmpty(operatePath))
                    {
                        if (File.Exists(operatePath))
                        {
                            zip.AddFile(operatePath, "");
                        }
                    }
                }
                // 添加 临时文件
                if (PCController.pcController != null)
                {
                    string pcPath = PCController.pcController.pcTemporaryPath;
                    if (!string.IsNullOrEmpty(pcPath))
                    {
                        if (File.Exists(pcPath))
                        {
                            zip.AddFile(pcPath, "");
                        }
                    }
                }
            }
            // Save writes the archive before the using block disposes it, so the zip file is
            // complete when it is passed to the upload.
            zip.Save();
        }

        if (onlyErrorLog)
        {
            // Error-only uploads keep the program running. The crash upload's callback deletes the
            // files and kills the process.
            PCController.pcController.uploadAppDiagnosis(request, zipPath, delegate (bool isSuccess, defaultData resultData) {
                uploadErrorLogCallback(isSuccess, resultData);
            });
        }
        else
        {
            PCController.pcController.uploadAppDiagnosis(request, zipPath, delegate (bool isSuccess, defaultData resultData) {
                uploadAppDiagnosisCallback(isSuccess, resultData);
            });
        }
    }

    private void uploadAppDiagnosisCallback(bool isSuccess, defaultData resultData)
    {
        delLogAndZip();
        // Kill runs whatever isSuccess is, so the process ends after both a failed and a
        // successful upload.
        Process.GetCurrentProcess().Kill();
    }

    private void uploadErrorLogCallback(bool isSuccess, defaultData resultData)
    {
        
    }

    /// <summary>
    /// Removes the zip and the error log. Any exception is swallowed, so cleanup never stops an
    /// upload or the exit.
    /// </summary>
    private void delLogAndZip()
    {
        try
        {
            string zipPath = getZipPath();
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
            string path = getErrorLogPath();
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (System.Exception)
        {
        }
    }

    private string getZipPath()
    {
        return Application.persistentDataPath + "/APP/Person/" + zipName;
    }

    private string getErrorLogPath()
    {
        return Application.persistentDataPath + "/APP/Person/" + crashTxtName;
    }

    /// <summary>
    /// 删除重启bat
    /// </summary>
    private void deleteBat()
    {
        // restart.bat sits in the folder above the data folder, the same place ReStart writes it.
        string filePath = Application.dataPath + "/../restart.bat";
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    private void ReStart()
    {
        // Batch lines: wait 500 ms through a generated VBScript, start the executable, delete the
        // script and exit. Index 3 is a format template for the directory and the exe name.
        string[] str =
        {
            "@echo off",
            "echo wscript.sleep 500 > sleep.vbs",
            "start /wait /M sleep.vbs",
            "start /d \"{0}\" {1}",
            "del /f /s /q sleep.vbs",
            "exit"
        };
        string curDirectory = Application.dataPath + "/../";
        List<string> lstExeFile = new List<string>();
        //获取当前目录及其子目录下的所有exe文件名
        string[] files = Directory.GetFiles(Application.dataPath + "/../", "*.exe", SearchOption.AllDirectories);
        lstExeFile = new List<string>(files);
        foreach (var f in lstExeFile)
        {
            string path = Application.dataPath;
            // Removing the last path segment of dataPath gives the folder that holds the data
            // folder, with a trailing slash.
            path = path.Remove(path.LastIndexOf("/")) + "/";
            string fileName = Path.GetFileName(f);
            str[3] = string.Format(str[3], path, fileName);
            Application.OpenURL(curDirectory);
        }
        string fileName2 = Application.dataPath + "/../restart.bat";
        //生成bat
        if (File.Exists(fileName2))
        {
            File.Delete(fileName2);
        }
        // Any old batch is deleted first because File.OpenWrite does not truncate an existing
        // file.
        using (FileStream fs = File.OpenWrite(fileName2))
        {
            using (StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.GetEncoding("UTF-8")))
            {
                foreach (var s in str)
                {
                    writer.WriteLine(s);
                }
                writer.Close();
            }
        }
        // The batch is opened, then the current process is killed.
        Application.OpenURL(fileName2);
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// Only ever set to true in this class, so after the first crash path starts, later unmatched
    /// errors skip the upload.
    /// </summary>
    private bool Uploading = false;
}
