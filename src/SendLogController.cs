using System;
using System.Collections.Generic;

/// <summary>
/// Checkpoints of a timed log; each names the SendLogToServerRequest time it stamps.
/// </summary>
public enum sendLogCheckNum
{
    CallerStartTime,
    StartTime,
    CheckOne,
    CheckTwo,
    CheckThree,
    EndTime,
    CallerEndTime,
}

/// <summary>
/// Timed logs of opening a design (DrawRoomScript.mySendLogController): each call stamps one
/// checkpoint of the log's SendLogToServerRequest; the finished log is sent to the service when
/// log sending is switched on (UnityToService.callAPISendLog).
/// </summary>
public class SendLogController
{
    private readonly Dictionary<string, SendLogToServerRequest> logs = new Dictionary<string, SendLogToServerRequest>();
    private readonly Dictionary<string, bool> callerStarted = new Dictionary<string, bool>();

    /// <summary>Time of opening a saved design (CurrentProgramDataJsonToObject).</summary>
    public void createOpenSolutionTimeLog(sendLogCheckNum checkNum, string message = null)
    {
        Stamp("OpenSolutionTime", checkNum, message);
    }

    /// <summary>Time of reading a house JSON handed over by the host (setHouseJsonToU3D).</summary>
    public void createU3DOpenHouseJsonLog(sendLogCheckNum checkNum, string message = null)
    {
        Stamp("U3DOpenHouseJson", checkNum, message);
    }

    private void Stamp(string methodName, sendLogCheckNum checkNum, string message)
    {
        SendLogToServerRequest log;
        // A log starts afresh at its first checkpoint (the caller's start, or its own start when
        // no caller stamped one).
        if (checkNum == sendLogCheckNum.CallerStartTime || !logs.TryGetValue(methodName, out log) ||
            (checkNum == sendLogCheckNum.StartTime && !callerStarted[methodName]))
        {
            log = SendLogToServerRequest.CreateRequest(methodName);
            logs[methodName] = log;
            callerStarted[methodName] = checkNum == sendLogCheckNum.CallerStartTime;
        }
        DateTime now = DateTime.Now;
        switch (checkNum)
        {
            case sendLogCheckNum.CallerStartTime: log.CallerStartTime = now; break;
            case sendLogCheckNum.StartTime: log.StartTime = now; break;
            case sendLogCheckNum.CheckOne: log.CheckOne = now; break;
            case sendLogCheckNum.CheckTwo: log.CheckTwo = now; break;
            case sendLogCheckNum.CheckThree: log.CheckThree = now; break;
            case sendLogCheckNum.EndTime: log.EndTime = now; break;
            case sendLogCheckNum.CallerEndTime: log.CallerEndTime = now; break;
        }
        if (!string.IsNullOrEmpty(message))
        {
            log.Parameters = string.IsNullOrEmpty(log.Parameters) ? message : log.Parameters + " | " + message;
        }
        // The log is complete at the caller's end, or at its own end when no caller started it.
        bool complete = checkNum == sendLogCheckNum.CallerEndTime ||
                        (checkNum == sendLogCheckNum.EndTime && !callerStarted[methodName]);
        if (complete)
        {
            logs.Remove(methodName);
            if (UnityToService.unityToService != null && UnityToService.callAPISendLog)
            {
                UnityToService.unityToService.SendLogToServer(log, DragEndCreateLoadingBox.SendLogToServerSuccessCallback, DragEndCreateLoadingBox.SendLogToServerFailCallback);
            }
        }
    }
}
