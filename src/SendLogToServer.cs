/*
 * Request and result shapes for sending a method-timing log to the server. CreateRequest fills
 * MethodName and sets every time stamp to the current local time, each read separately.
 * CustomerID, ClientType, Parameters, DeviceInfo and VersionInfo are left for the caller to fill.
 * The result carries only a Result flag.
 */
using System;

/// <summary>
/// 输入
/// </summary>
public class SendLogToServerRequest
{
    internal static SendLogToServerRequest CreateRequest(string name)
    {
        return new SendLogToServerRequest()
        {
            MethodName = name,
            CallerStartTime = System.DateTime.Now,
            StartTime = System.DateTime.Now,
            CheckOne = System.DateTime.Now,
            CheckTwo = System.DateTime.Now,
            CheckThree = System.DateTime.Now,
            EndTime = System.DateTime.Now,
            CallerEndTime = System.DateTime.Now
        };
    }

    public int CustomerID { get; set; }
    public int ClientType { get; set; }
    public string MethodName { get; set; }
    public System.DateTime CallerStartTime { get; set; }
    public System.DateTime StartTime { get; set; }
    public System.DateTime CheckOne { get; set; }
    public System.DateTime CheckTwo { get; set; }
    public System.DateTime CheckThree { get; set; }
    public System.DateTime EndTime { get; set; }
    public System.DateTime CallerEndTime { get; set; }
    public string Parameters { get; set; }
    public string DeviceInfo { get; set; }
    public string VersionInfo { get; set; }
}
/// <summary>
/// 输出
/// </summary>
public class SendLogToServerResultData : defaultData
{
    public bool Result { get; set; }
}
