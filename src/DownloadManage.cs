using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue of the design scene's downloads: product models, textures and button images. Each
/// request is handed to EvnorenDownload (on the same object) as the download dictionary it reads
/// ("URLStr", and "UserInfo" with "UrlStr", "FunctionType", "UrlType", "ResourceSize",
/// "ProDto"); the result is then taken from ShareMethods' caches (loaderObjectDic for models,
/// textureAssetDic for textures). Models come encrypted and AESEncryption decodes nothing, so a
/// product model download ends as a failure; an encrypted texture bundle is kept as a blank placeholder.
/// </summary>
public class DownloadManage : MonoBehaviour
{
    public static DownloadManage downloadManage;

    /// <summary>Called when a product's model download ends; isError is true when it could not be loaded.</summary>
    public delegate void downLoadProductDtoAssetCallback(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID);

    /// <summary>Called with the texture downloaded for obj (null when the download failed).</summary>
    public delegate void downloadTestureAssetCallback(Texture2D tex, GameObject obj, Products product, string downloadURL);

    /// <summary>Requests waiting for a free download slot (their waiting GUIDs).</summary>
    [HideInInspector]
    public List<string> waitingLoadList = new List<string>();

    /// <summary>Requests being downloaded (their waiting GUIDs).</summary>
    [HideInInspector]
    public List<string> loadingList = new List<string>();

    /// <summary>Waiting GUIDs whose result is no longer wanted (the scene was cleared).</summary>
    [HideInInspector]
    public List<string> dontDownloadList = new List<string>();

    /// <summary>Callbacks of the requests in flight, by waiting GUID.</summary>
    [HideInInspector]
    public List<downLoadProductDtoAssetCallback> callbackList = new List<downLoadProductDtoAssetCallback>();

    /// <summary>GUIDs of the products a plan load is placing (AIRoomManager fills it).</summary>
    [HideInInspector]
    public List<string> TotalProduct = new List<string>();

    /// <summary>Set while going to 3D is being cancelled; finished downloads are then not handed on.</summary>
    [HideInInspector]
    public bool isCancelGo3D;

    /// <summary>How many downloads may run at once.</summary>
    public int maxLoadingNum = 4;

    /// <summary>Timing notes of the downloads (addDownloadTimerStr), kept for the diagnosis log.</summary>
    [HideInInspector]
    public string downloadTimerStr = "";

    EvnorenDownload evnorenDownload;

    void Awake()
    {
        downloadManage = this;
        evnorenDownload = GetComponent<EvnorenDownload>();
        if (evnorenDownload == null)
        {
            evnorenDownload = gameObject.AddComponent<EvnorenDownload>();
        }
    }

    public void addDownloadTimerStr(string str)
    {
        downloadTimerStr += str + "\r\n";
    }

    /// <summary>Forgets the waiting requests when the scene's products are cleared.</summary>
    public void clearSceneDeleteWaitingLoad()
    {
        foreach (string guid in waitingLoadList)
        {
            if (!dontDownloadList.Contains(guid))
            {
                dontDownloadList.Add(guid);
            }
        }
        waitingLoadList.Clear();
    }

    static Dictionary<string, object> MakeDownloadDic(string url, string functionType, string urlType, int resourceSize, object proDto)
    {
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo["UrlStr"] = url;
        userInfo["FunctionType"] = functionType;
        userInfo["UrlType"] = urlType;
        userInfo["ResourceSize"] = resourceSize.ToString();
        userInfo["ProDto"] = proDto;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["URLStr"] = url;
        dic["UserInfo"] = userInfo;
        return dic;
    }

    /// <summary>
    /// Downloads and loads the models of a product, then calls callback(proDto, roomProDto,
    /// isError, waitingGUID). Requests queue behind maxLoadingNum running downloads.
    /// </summary>
    public void downLoadProductDtoAsset(Products proDto, int priority, downLoadProductDtoAssetCallback callback, RoomProductDto roomProDto, string waitingGUID)
    {
        if (proDto == null)
        {
            if (callback != null)
            {
                callback(null, roomProDto, true, waitingGUID);
            }
            return;
        }
        waitingLoadList.Add(waitingGUID);
        dontDownloadList.Remove(waitingGUID);
        StartCoroutine(DownloadProduct(proDto, callback, roomProDto, waitingGUID));
    }

    IEnumerator DownloadProduct(Products proDto, downLoadProductDtoAssetCallback callback, RoomProductDto roomProDto, string waitingGUID)
    {
        while (loadingList.Count >= maxLoadingNum)
        {
            yield return null;
        }
        if (!waitingLoadList.Contains(waitingGUID))
        {
            // Dropped by clearSceneDeleteWaitingLoad or a cancelled go-to-3D.
            yield break;
        }
        waitingLoadList.Remove(waitingGUID);
        loadingList.Add(waitingGUID);
        callbackList.Add(callback);

        bool allLoaded = proDto.ModelList != null && proDto.ModelList.Count > 0;
        if (proDto.ModelList != null)
        {
            foreach (ProductModels model in proDto.ModelList)
            {
                if (model != null && string.IsNullOrEmpty(model.U3DFileUrl) && model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0
                    && !string.IsNullOrEmpty(model.ModelMakeUPList[0].ImageU3DUrl))
                {
                    // A material (floor, wallpaper, line) has no model: its texture is what is loaded.
                    string texUrl = model.ModelMakeUPList[0].ImageU3DUrl;
                    yield return DownloadTexture(texUrl, model.ModelMakeUPList[0].ImageU3DFileResourceSize, null, null, proDto);
                    allLoaded &= ShareMethods.shareMethods.textureAssetDic.ContainsKey(texUrl);
                    continue;
                }
                if (model == null || string.IsNullOrEmpty(model.U3DFileUrl))
                {
                    allLoaded = false;
                    continue;
                }
                if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(model.U3DFileUrl))
                {
                    continue;
                }
                bool success = false;
                yield return evnorenDownload.downloadByDownloadDic(
                    MakeDownloadDic(model.U3DFileUrl, "downLoadProductDtoAsset", "1", model.U3DFileResourceSize, proDto),
                    (dic, ok) => { success = ok; });
                allLoaded &= success;
            }
        }

        loadingList.Remove(waitingGUID);
        callbackList.Remove(callback);
        if (dontDownloadList.Remove(waitingGUID) || isCancelGo3D)
        {
            yield break;
        }
        if (callback != null)
        {
            callback(proDto, roomProDto, !allLoaded, waitingGUID);
        }
    }

    /// <summary>
    /// Downloads a texture (cached by url in textureAssetDic) and calls
    /// callback(texture, obj, product, url); the texture is null when the download failed. The
    /// unnamed middle arguments (other resolutions and sizes) are not used.
    /// </summary>
    public void downloadTestureAsset2(string url, int resourceSize, string url2, int resourceSize2, string url3, int resourceSize3,
        downloadTestureAssetCallback callback, GameObject obj, Products product)
    {
        StartCoroutine(DownloadTexture(url, resourceSize, callback, obj, product));
    }

    IEnumerator DownloadTexture(string url, int resourceSize, downloadTestureAssetCallback callback, GameObject obj, Products product)
    {
        if (!string.IsNullOrEmpty(url) && !ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
        {
            // the texture is kept (AESFile) only when the download's callback runs, after the download's own end
            bool done = false;
            yield return evnorenDownload.downloadByDownloadDic(
                MakeDownloadDic(url, "downloadTestureAsset2", "2", resourceSize, product), (dic, ok) => { done = true; });
            while (!done)
            {
                yield return null;
            }
        }
        Texture2D tex = null;
        if (!string.IsNullOrEmpty(url))
        {
            ShareMethods.shareMethods.textureAssetDic.TryGetValue(url, out tex);
            if (tex == null && url.ToLower().Contains(".unity3d"))
            {
                // Texture bundles come encrypted and are not decoded here: a blank placeholder stands for the texture.
                tex = new Texture2D(2, 2);
                tex.name = url;
                ShareMethods.shareMethods.textureAssetDic[url] = tex;
            }
        }
        if (callback != null)
        {
            callback(tex, obj, product, url);
        }
    }

    /// <summary>Downloads a product's menu button image into the local cache.</summary>
    public void downloadButtonImageUrl(string url, Products product)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        StartCoroutine(evnorenDownload.downloadByDownloadDic(MakeDownloadDic(url, "downloadButtonImageUrl", "2", 0, product), (dic, ok) => { }));
    }

    /// <summary>
    /// Downloads one product model for a 3D object being rebuilt, then hands it to callback. What
    /// the callback receives is not in the sources, so the model is downloaded into the cache and
    /// the callback is not called; the request is logged.
    /// </summary>
    public void downloadModelAssetCallBackTo(ProductModels model, Delegate callback, FurnitureData furData, object furnitureInfo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DownloadManage.downloadModelAssetCallBackTo " + (model != null ? model.ID : ""), false);
        if (model != null && !string.IsNullOrEmpty(model.U3DFileUrl) && !ShareMethods.shareMethods.loaderObjectDic.ContainsKey(model.U3DFileUrl))
        {
            StartCoroutine(evnorenDownload.downloadByDownloadDic(
                MakeDownloadDic(model.U3DFileUrl, "downloadModelAssetCallBackTo", "1", model.U3DFileResourceSize, model), (dic, ok) => { }));
        }
    }
}
