/*
 * Crash-diagnosis upload request. PCExampleClass fills it and sends it with the zip whose plain
 * name goes in ZipFileName.
 */
using System;

public class UploadAppDiagnosisRequest
{
    public int AppID { get; set; }
    public int CustomerID { get; set; }
    public System.DateTime EndTime { get; set; }
    public System.DateTime StartTime { get; set; }
    public bool IsCrashDiagnosis { get; set; }
    public bool IsManualDiagnosis { get; set; }
    public string Version { get; set; }    
    /// <summary>
    /// 不带路径的文件名
    /// </summary>
    public string ZipFileName { get; set; }    
}
