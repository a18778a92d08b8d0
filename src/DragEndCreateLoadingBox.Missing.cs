using System;
using UnityEngine;

/// <summary>
/// Members of DragEndCreateLoadingBox that DragEnd and the replace code call and that no other
/// piece declares: the log report to the service, and the creators of the placeholder (loading)
/// boxes for a product dropped into the plan. Only the door creator's work is in these sources
/// (DownloadAndCreateAssect.CreateDoorData); the others keep the least body.
/// </summary>
public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>Reports a failed step to the service's log, when log sending is switched on.</summary>
    public static void sendLogToServer(string methodName, string parameters)
    {
        if (UnityToService.unityToService == null || !UnityToService.callAPISendLog)
        {
            return;
        }
        SendLogToServerRequest request = SendLogToServerRequest.CreateRequest(methodName);
        request.Parameters = parameters;
        UnityToService.unityToService.SendLogToServer(request, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
    }

    public static void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    /// <summary>A log report that fails is passed on as an error diagnosis, as UnityToService does.</summary>
    public static void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
        PCExampleClass data = new PCExampleClass();
        data.UploadAppDiagnosisForError(callBackStr);
    }

    /// <summary>A dropped door goes through CreateDoorData; windows and openings have no creator in these sources.</summary>
    public static void CreateDoorWinHoleLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID, DoorWinHoleEnum type)
    {
        if (type.ToString().Equals("door", StringComparison.OrdinalIgnoreCase) && DownloadAndCreateAssect.downloadAndCreateAssect != null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorData(productDto, is3D, hitObj, hitPoint);
        }
    }

    public static void CreateProductLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateBoDaXianLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateDiBanDiZhuanLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateTiJiaoXianOrDingXianAllOrSingle(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateWallPaperAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateYaoXianLoadingBoxAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateDingQiOrKouBanLoadingBox(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateGuiZaoNiChanPinLoadingBoxAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateGuiZaoNiSuCai_EditSculptureFurredCeiling(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
}
