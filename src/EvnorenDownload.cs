/*
 * Downloads resources described by a request dictionary, turns them into cached materials, models
 * or textures, and reports each outcome through a callback. Shader entries only map the URL key to
 * a preloaded material. Other entries go through a retrying UnityWebRequest download and are
 * written to a local path chosen by function type. Models and bundled textures are then decrypted
 * on a worker thread before AESFile loads them on the main thread into ShareMethods caches, so the
 * callback can fire after downloadByDownloadDic has finished. downloadTimerSecond collects
 * per-download timing text until beginSaveTimer clears it, and allDownloadByteLength sums the
 * bytes of successful downloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System;
using EVNOREN;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Reflection.Emit;
using Ionic.Zlib;
using Ionic.Zip;
using UnityEngine.UI;
using Aspose.Slides;
using System.Windows.Forms;

public class EvnorenDownload : MonoBehaviour
{
    /// <summary>
    /// 用于统计http下载时间
    /// </summary>
    string downloadTimerSecond = "";

    public void beginSaveTimer()
    {
        // Clears the collected timing text; each later download appends one line to it.
        downloadTimerSecond = "";
    }
    public string returnDownloadTimerSecondStr()
    {
        // Returns the timing lines gathered since the last beginSaveTimer call.
        return downloadTimerSecond;
    }

    /// <summary>
    /// Receives the original request dictionary and whether the resource ended up cached or saved.
    /// </summary>
    public delegate void DownloadByDownloadDicEndCallBack(System.Collections.Generic.Dictionary<string, object> downloadDic, bool isSuccess);

    private enum DownloadStatus
    {
        Cancelled,
        Error,
        RecourseSizeNOTMatch,
        Successed
    }

    /// <summary>
    /// Shared across retries: each attempt overwrites Status and ErrorMessage, and a successful one
    /// also stores the request and the texture handler.
    /// </summary>
    private class DownloadResult
    {
        public DownloadStatus Status { get; set; }

        public string ErrorMessage { get; set; }

        public WWW WWW { get; set; }

        public UnityWebRequest unityWebRequest { get; set; }

        public DownloadHandlerTexture downloadHandlerTex { get; set; }
    }
    /// <summary>
    /// Running total of downloadedBytes over successful attempts; nothing here resets it.
    /// </summary>
    public ulong allDownloadByteLength;

    public IEnumerator downloadByDownloadDic(System.Collections.Generic.Dictionary<string, object> downloadDic,
        DownloadByDownloadDicEndCallBack callBack)
    {
        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL start");
        // The dictionary must hold URLStr and UserInfo, and UserInfo must hold UrlStr and
        // FunctionType. UrlStr is the cache key and URLStr the address fetched.
        string url = downloadDic["URLStr"] as string;

        System.Collections.Generic.Dictionary<string, object> userInfoDic = downloadDic["UserInfo"] as System.Collections.Generic.Dictionary<string, object>;

        string keyUrl = userInfoDic["UrlStr"] as string;

        string functionType = userInfoDic["FunctionType"] as string;
        bool isSuccess = false;
        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL url = " + url + " functionType = " + functionType);
        if (functionType == "downloadShaderAsset")
        {
            if (!string.IsNullOrEmpty(keyUrl))
            {
                // Success is reported for any non-empty key, including one already present in
                // loadedMaterial.
                isSuccess = true;
                if (!ShareMethods.loadedMaterial.ContainsKey(keyUrl))
                {
                    // The tests run in order, so a key containing both buxiugang and boli gets the
                    // buxiugang material; toutie already covers toutie02.
                    if (keyUrl.ToLower().Contains("lvzhi") || keyUrl.ToLower().Contains("toutie02") ||
                        keyUrl.ToLower().Contains("toutie"))
                    {
                        ShareMethods.loadedMaterial.Add(keyUrl, ShareMethods.shareMethods.lvZhiMat_PC);
                    }
                    else if (keyUrl.ToLower().Contains("buxiugang"))
                    {
                        ShareMethods.loadedMaterial.Add(keyUrl, ShareMethods.shareMethods.buXiuGangMat);
                    }
                    else if (keyUrl.ToLower().Contains("boli"))
                    {
                        ShareMethods.loadedMaterial.Add(keyUrl, ShareMethods.shareMethods.BoLiMat);
                    }
                    else
                    {
                        ShareMethods.loadedMaterial.Add(keyUrl, ShareMethods.shareMethods.furnitureDefMat);
                    }
                }
            }

            // Waiting one frame keeps the callback from running inside the StartCoroutine call
            // that began this coroutine.
            yield return 0;
            ShareMethods.shareMethods.AddLogStrMessage("downloadByURL shader end");

            callBack(downloadDic, isSuccess);
        }
        else
        {
            if (!string.IsNullOrEmpty(url))
            {
                object productSizeS = userInfoDic["ResourceSize"];
                // ResourceSize is parsed with int.Parse, so a missing or non-numeric value throws
                // before any download starts.
                int resourceSize = int.Parse(productSizeS.ToString());

                DownloadResult downloadResult = new DownloadResult();
                int tryCount = 3;
                // The default is three attempts with a size-based timeout; button images get one
                // attempt of 10 seconds.
                int timeoutSeconds = ShareMethods.GetTimeoutSeconds(resourceSize);
                if (functionType == "downloadButtonImageUrl")
                {
                    tryCount = 1;
                    timeoutSeconds = 10;
                }
                DownloadManage.downloadManage.addDownloadTimerStr("begin downloadByURL url = " + url + " timer = " + ShareMethods.GetCurTime(null));
                DateTime _beginTimer = DateTime.Now;
                // A size of zero or below is passed as 0, which turns off the byte-count check in
                // the download.
                yield return _downloadWithTryCount(url, tryCount, timeoutSeconds, resourceSize > 0 ? (ulong)resourceSize : 0UL, downloadResult);
                TimeSpan subTimer = DateTime.Now - _beginTimer;
                // The size is logged in megabytes, so 2097152 bytes is written as 2M, followed by
                // the elapsed seconds.
                downloadTimerSecond += " resourceSize=" + (resourceSize / 1024.0f / 1024.0f).ToString() + "M " + subTimer.TotalSeconds.ToString() + " \r\n";

                if (downloadResult.Status == DownloadStatus.Successed)
                {
                    if (functionType == "downloadButtonImageUrl")
                    {
                        // Button images are saved and their request disposed here, skipping
                        // decryption and the caches.
                        this.downLoadThreeDListImageEndSaveFile(downloadResult.unityWebRequest, userInfoDic, downloadDic);
                        isSuccess = true;
                        callBack(downloadDic, isSuccess);
                    }
                    else
                    {
                        string UrlType = userInfoDic["UrlType"] as string;

                        string saveLocalURL = getLocalPath(functionType, url, userInfoDic);

                        string saveOriginalLocalURL = null;
                        // For panoramas, a second copy path is prepared when the program has an
                        // original layout GUID whose layout ID is non-zero and differs from
                        // FangAnID. For example, with original layout 12 and chosen layout 15, the
                        // file is saved under 12 as well.
                        if (functionType == "downloadPanoramaAsset" && ShareMethods.currentProgramData.originalGUID != null && ShareMethods.currentProgramData.originalGUID != "" && ShareMethods.currentProgramData.originalGUID.Length > 0)
                        {
                            int houseLayoutid = CSencesController.Instance.GetHouseLayoutIDByGUID(ShareMethods.currentProgramData.originalGUID);
                            //原方案：ShareMethods.currentProgramData.originalGUID
                            //原方案ID

                            string choosedHouseLayoutid = userInfoDic["FangAnID"] as string;
                            int choosedHouseLayoutid1 = 0;
                            int.TryParse(choosedHouseLayoutid, out choosedHouseLayoutid1);


                            if (houseLayoutid != 0 && houseLayoutid != choosedHouseLayoutid1)
                            {
                                saveOriginalLocalURL = ShareMethods.ReturnPanoramaChoosePath(url, houseLayoutid.ToString());
                            }
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL localURL = " + saveLocalURL + " originalLocalURL = " + saveOriginalLocalURL);

                        #region 循环句尾
                        byte[] encryptedData = downloadResult.unityWebRequest.downloadHandler.data;

                        FileInfo fileInfo = new FileInfo(saveLocalURL.Replace("file://", ""));

                        // The file is written when the size matches and no file exists, when the
                        // size matches but the existing file's length differs, or when no size is
                        // given and no file exists; a size mismatch writes nothing.
                        if (resourceSize > 0 && resourceSize == encryptedData.Length && !fileInfo.Exists)
                        {
                            ShareMethods.CreateAssetsFile(saveLocalURL.Replace("file://", ""), encryptedData, encryptedData.Length);

                        }
                        else if (resourceSize > 0 && resourceSize == encryptedData.Length && fileInfo.Exists
                            && fileInfo.Length != resourceSize)
                        {
                            ShareMethods.CreateAssetsFile(saveLocalURL.Replace("file://", ""), encryptedData, encryptedData.Length);
                        }
                        else if (resourceSize <= 0 && !fileInfo.Exists)
                        {
                            ShareMethods.CreateAssetsFile(saveLocalURL.Replace("file://", ""), encryptedData, encryptedData.Length);
                        }
                        if (functionType == "downloadPanoramaAsset" && !string.IsNullOrEmpty(saveOriginalLocalURL))
                        {
                            // The extra panorama copy is written only if it is absent.
                            if (!new FileInfo(saveOriginalLocalURL.Replace("file://", "")).Exists)
                            {
                                ShareMethods.CreateAssetsFile(saveOriginalLocalURL.Replace("file://", ""), encryptedData, encryptedData.Length);
                            }
                        }

                        // Processing continues when no size was given or the size matches;
                        // otherwise the callback gets false.
                        if (resourceSize <= 0 ||
                            (resourceSize > 0 && resourceSize == encryptedData.Length))
                        {

                            // Decryption with key_3D runs on a worker thread, only for models
                            // (UrlType 1) and for textures whose URL contains .unity3d; every
                            // other type keeps decryptedData null.
                            Loom.RunAsync(() =>
                            {
                                byte[] decryptedData = null;

                                if (UrlType == "1")//模型U3D
                                {
                                    decryptedData = AESEncryption.AESDecrypt(encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);
                                }
                                else if (UrlType == "2" && url.ToLower().Contains(".unity3d"))//贴图判断是否是.unity3d结尾
                                {
                                    decryptedData = AESEncryption.AESDecrypt(encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);
                                }

                                // Back on the main thread, where StartCoroutine and AssetBundle
                                // loading run, AESFile loads the data and raises the callback.
                                Loom.QueueOnMainThread(() =>
                                {
                                    StartCoroutine(AESFile(UrlType, encryptedData, keyUrl,
                                        url, downloadResult, functionType, userInfoDic, callBack, downloadDic, decryptedData));
                                });
                            });
                        }
                        else
                        {
                            callBack(downloadDic, false);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Errors and size mismatches are sent as diagnostics; the callback then gets
                    // false.
                    if (downloadResult.Status == DownloadStatus.Error || downloadResult.Status == DownloadStatus.RecourseSizeNOTMatch)
                    {
                        PCExampleClass pc = new PCExampleClass();
                        pc.UploadAppDiagnosisForError("downloadByDownloadDic ErrorMessage: " + downloadResult.ErrorMessage);
                    }
                    callBack(downloadDic, isSuccess);
                }

                CUserInterface.fnGetMemoryToIOS();
                DownloadManage.downloadManage.addDownloadTimerStr("end downloadByURL url = " + url + " timer = " + ShareMethods.GetCurTime(null));
            }
            else
            {
                callBack(downloadDic, isSuccess);
            }

            ShareMethods.shareMethods.AddLogStrMessage("downloadByURL file end");
        }

        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL end");
    }
    IEnumerator AESFile(string UrlType, byte[] encryptedData, string keyUrl,
        string url, DownloadResult downloadResult, string functionType,
        System.Collections.Generic.Dictionary<string, object> userInfoDic, DownloadByDownloadDicEndCallBack callBack,
        System.Collections.Generic.Dictionary<string, object> downloadDic, byte[] decryptedData)
    {
        // Starts false, so a type not handled below, or a failed load, reports failure.
        bool isSuccess = false;
        if (UrlType == "1")//模型U3D
        {
            // A null decryptedData skips loading and reports false.
            if (decryptedData != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("downloadByURL Model u3d Begin");
                if (!ShareMethods.shareMethods.loaderObjectDic.ContainsKey(keyUrl))
                {
                    #region 异步获取
                    // Waits 0.1 s, loads the bundle from memory asynchronously, caches its
                    // mainAsset under keyUrl, then unloads the bundle with false so the cached
                    // asset stays loaded.
                    yield return new WaitForSeconds(0.1f);
                    AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
                    yield return request;
                    // Exceptions such as one from a null bundle are caught and logged, leaving
                    // isSuccess false.
                    try
                    {
                        AssetBundle ab2 = request.assetBundle;
                        ShareMethods.shareMethods.loaderObjectDic.Add(keyUrl, ab2.mainAsset);
                        ab2.Unload(false);
                        ab2 = null;
                        isSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("decryptedFileByData model ex =" + ex.Message);
                    }
                    request = null;
                    #endregion
                }
                ShareMethods.shareMethods.AddLogStrMessage("downloadByURL Model u3d end");
            }
        }
        else if (UrlType == "2")//贴图
        {
            if (url.ToLower().Contains(".unity3d"))
            {
                if (decryptedData != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture u3d Begin");
                    if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey(keyUrl))
                    {
                        #region 查询异步获取
                        yield return new WaitForSeconds(0.1f);
                        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
                        yield return request;
                        try
                        {
                            AssetBundle ab = request.assetBundle;
                            Texture texture = (Texture)ab.mainAsset;
                            // Checked again because other downloads may have added this key during
                            // the waits above.
                            if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey(keyUrl))
                            {
                                ShareMethods.shareMethods.textureAssetDic.Add(keyUrl, (Texture2D)texture);
                            }
                            ab.Unload(false);
                            isSuccess = true;
                        }
                        catch (Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("decryptedFileByData texture ex =" + ex.Message);
                        }
                        request = null;
                        #endregion
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture u3d end");
                }
            }
            else
            {
                {
                    try
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture image begin");
                        if (!ShareMethods.shareMethods.textureAssetDic.ContainsKey(keyUrl))
                        {
                            // Plain images use the texture decoded by DownloadHandlerTexture.
                            Texture2D texture = downloadResult.downloadHandlerTex.texture;
                            if (functionType == "DownloadGuiZaoNiSuCai" &&
                                !downloadResult.unityWebRequest.url.ToLower().Contains("_wrapper"))
                            {
                                // For DownloadGuiZaoNiSuCai URLs without _wrapper, the texture is
                                // resampled to 512 by 512 when the SubTex entry has isPuMan set or
                                // the URL contains _ping.
                                if (userInfoDic.ContainsKey("SubTex") && ((userInfoDic["SubTex"] as RoomProductSubTexture).isPuMan ||
                                    downloadResult.unityWebRequest.url.ToLower().Contains("_ping")))
                                {
                                    texture = scaleTexture(texture, 512, 512, texture.format);
                                }
                            }
                            else if (functionType == "downloadLinMoTestureAsset" || functionType == "downloadCustomTestureAsset2")
                            {
                                // These two types rebuild the texture from the raw bytes in RGBA32
                                // instead of using the handler's texture.
                                texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                                texture.LoadImage(downloadResult.downloadHandlerTex.data);
                                texture.Apply();
                            }

                            ShareMethods.shareMethods.textureAssetDic.Add(keyUrl, texture);
                        }
                        // An image already cached under keyUrl still counts as success.
                        isSuccess = true;
                        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture image end");
                    }
                    catch (Exception ex)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("downloadByURL texture image ex =" + ex.Message);
                    }
                }
            }
        }

        // On Windows and WebGL the texture handler is disposed when present, otherwise the
        // request.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            if (downloadResult.downloadHandlerTex != null)
            {
                downloadResult.downloadHandlerTex.Dispose();
            }
            else if (downloadResult.unityWebRequest != null)
            {
                downloadResult.unityWebRequest.Dispose();
            }
        }

        callBack(downloadDic, isSuccess);
    }

    /// <summary>
    /// Builds the local save path from the function type; unknown types give an empty path.
    /// </summary>
    string getLocalPath(string functionType, string url, System.Collections.Generic.Dictionary<string, object> userInfoDic)
    {
        string returnPath = "";
        int materialID = 0;
        // materialID is read only for downloadTestureAsset2 and matters only when that request has
        // no Products entry.
        if (functionType == "downloadTestureAsset2")
        {
            if (userInfoDic.ContainsKey("materialID"))
            {
                int.TryParse(userInfoDic["materialID"] as string, out materialID);
            }            
        }

        {
            Products paramDto = null;
            ProductModels paramModelDto = null;
            switch (functionType)
            {
                case "downLoadProductDtoAsset":
                case "downloadTestureAsset2":
                    paramDto = userInfoDic["ProDto"] as Products;
                    if (paramDto == null)
                    {
                        // Without a product, a positive material ID puts the file under that
                        // material's folder by file name; otherwise it goes under an empty product
                        // ID.
                        if(materialID > 0)
                        {
                            string fileName = Path.GetFileName(url);
                            returnPath = ShareMethods.materialsPath(materialID.ToString(), fileName);
                        }
                        else{
                            returnPath = ShareMethods.ReturnChoosePath(url, "");
                        }
                    }
                    else{
                        returnPath = ShareMethods.ReturnChoosePath(url, paramDto.ID);
                    }
                    break;
                case "DownloadGuiZaoNiSuCai":
                    paramDto = userInfoDic["ProDto"] as Products;
                    // This type takes its path straight from localURLStr.
                    returnPath = userInfoDic["localURLStr"] as string;
                    break;
                case "downloadLinMoTestureAsset":
                    returnPath = url;
                    break;
                case "downloadModelAssetCallBackTo"://下载产品3d 
                    paramModelDto = userInfoDic["ProDto"] as ProductModels;
                    returnPath = ShareMethods.ReturnChoosePath(url, paramModelDto.ID);
                    break;
                case "downloadPanoramaAsset":
                    string choosedHouseLayoutid = userInfoDic["FangAnID"] as string;
                    returnPath = ShareMethods.ReturnPanoramaChoosePath(url, choosedHouseLayoutid);
                    break;
                case "downloadCustomTestureAsset2":
                    returnPath = ShareMethods.ReturnChoosePath(url, "");      
                    
                    // Uses the same path as a product-less texture, with the /Furnitures/ segment
                    // swapped for /CustomerImages/.
                    returnPath = returnPath.Replace("/Furnitures/", "/CustomerImages/");

                    break;
                default:
                    returnPath = "";
                    break;
            }
        }

        return returnPath;
    }

    IEnumerator _downloadWithTryCount(string url, int tryCount, int timeoutSeconds, ulong resourceSize, DownloadResult downloadResult)
    {
        // Runs up to tryCount attempts on one DownloadResult and stops at the first success; with
        // tryCount 3, attempts 0, 1 and 2 run.
        for (int i = 0; i < tryCount; ++i)
        {
            yield return _download_unityWebRequest(url, timeoutSeconds, resourceSize, downloadResult);

            if (downloadResult.Status == DownloadStatus.Successed)
            {
                yield break;
            }
            else
            {
                // Between attempts, never after the last, a toast numbered from 1 is shown and the
                // held request is disposed.
                if (i < tryCount - 1 && downloadResult.unityWebRequest != null)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("产品下载失败,尝试重新下载") + "(" + (i + 1).ToString() + ")", 0);
                    downloadResult.unityWebRequest.Dispose();
                }
            }
        }
    }
    IEnumerator _download_unityWebRequest(
        string url, int timeoutSeconds, ulong resourceSize, DownloadResult downloadResult)
    {
        string subUrl = "";
        if (url.ToLower().StartsWith("http://") || url.ToLower().StartsWith("https://"))
        {
            subUrl = url;
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
        {
            subUrl = "file://" + url;
            subUrl = subUrl.Replace("\\", "/");
        }
        else if(ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (!url.Contains("file://"))
            {
                subUrl = "file://" + url;
            }
            else
            {
                subUrl = url;
            }
        }
        else
        {
            subUrl = url;
        }

        UnityWebRequest www = UnityWebRequest.Get(subUrl);

        DownloadHandlerTexture texDl = null;
        // Image extensions get a DownloadHandlerTexture created with readable set to true; other
        // files keep the default buffer handler.
        if (url.ToLower().EndsWith(".jpg") || url.ToLower().EndsWith(".jpeg") ||
            url.ToLower().EndsWith(".png") || url.ToLower().EndsWith(".bmp") ||
            url.ToLower().EndsWith(".tif") || url.ToLower().EndsWith(".tga") ||
            url.ToLower().EndsWith(".psd")
            )
        {
            texDl = new DownloadHandlerTexture(true);
            www.downloadHandler = texDl;
        }
        
        // The timeout is in seconds.
        www.timeout = timeoutSeconds;
        yield return www.SendWebRequest();

        // Connection and protocol errors become Error, with the URL and error text in the message.
        if (www.result == UnityWebRequest.Result.ConnectionError ||
            www.result == UnityWebRequest.Result.ProtocolError)
        {
            downloadResult.Status = DownloadStatus.Error;
            downloadResult.ErrorMessage = "Access URL error.URL=" + url + ",Error:"+ www.error;
        }

        else if (www.isDone)
        {
            // A non-zero expected size must equal downloadedBytes: expecting 1000 and receiving
            // 999 is a size mismatch, while an expected 0 accepts any length.
            if (www.downloadedBytes != resourceSize && resourceSize != 0)
            {
                downloadResult.Status = DownloadStatus.RecourseSizeNOTMatch;
                downloadResult.ErrorMessage = "Access URL error.URL=" + url + " resourceSize error";
            }
            else
            {
                downloadResult.Status = DownloadStatus.Successed;
                // Only success stores the request and handler and adds the bytes to
                // allDownloadByteLength.
                downloadResult.unityWebRequest = www;
                downloadResult.downloadHandlerTex = texDl;
                this.allDownloadByteLength = this.allDownloadByteLength + www.downloadedBytes;
            }
        }
        else
        {
            downloadResult.Status = DownloadStatus.Error;
            downloadResult.ErrorMessage = "Access URL error.URL=" + url + ",Error:" + www.error + " responseCode = "+www.responseCode;
        }
    }

    void downLoadThreeDListImageEndSaveFile(UnityWebRequest _www, System.Collections.Generic.Dictionary<string, object> userInfoDic,
        System.Collections.Generic.Dictionary<string, object> downloadDic)
    {
        ShareMethods.shareMethods.AddLogStrMessage("downLoadThreeDListImageEndSaveFile");
        // Saves under a path built from UrlStr and the product's ID, but only if no file exists
        // there yet.
        string UrlStr = userInfoDic["UrlStr"] as string;
        Products ProDto = userInfoDic["ProDto"] as Products;
        string localURL = ShareMethods.ReturnChoosePath(UrlStr, ProDto.ID);

        FileInfo fileInfo = new FileInfo(localURL.Replace("file://", ""));
        if (!fileInfo.Exists)
        {
            ShareMethods.CreateAssetsFile(localURL.Replace("file://", ""), _www.downloadHandler.data, (int)_www.downloadedBytes);
        }

        // The request is disposed here, so callers must not read it afterwards.
        _www.Dispose();

        ShareMethods.shareMethods.AddLogStrMessage("downLoadThreeDListImageEndSaveFile end");
    }

    private Texture2D scaleTexture(Texture2D source, int width, int height, TextureFormat format)
    {
        // Samples the source bilinearly into a new texture of the given size and format.
        Texture2D scaled_texture = new Texture2D(width, height, format, false);

        Color[] scaled_pixels = scaled_texture.GetPixels(0);

        // Both ratios reduce to 1 over the target size. At width and height 512, pixel index 513
        // samples u and v of 1/512, so coordinates run from 0 up to 511/512.
        float x_ratio = (1.0f / (float)source.width) * ((float)source.width / (float)(width));
        float y_ratio = (1.0f / (float)source.height) * ((float)source.height / (float)(height));

        for (int i = 0; i < scaled_pixels.Length; i++)
        {
            scaled_pixels[i] = source.GetPixelBilinear(x_ratio * ((float)i % width), y_ratio * ((float)Mathf.Floor(i / width)));
        }

        scaled_texture.SetPixels(scaled_pixels, 0);
        // Apply uploads the written pixels before the texture is returned.
        scaled_texture.Apply(); 

        return scaled_texture;
    }
}
