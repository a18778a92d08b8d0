/*
 * Keeps a single lazily created download component and tracks its active UnityWebRequests in a
 * dictionary keyed by URL. StartDownload replaces any earlier request for the same URL, sends a
 * Range header starting at the handler's already-downloaded length, and registers the new request.
 * StopDownload disposes the handler, then aborts and releases the request. Update drops requests
 * that have finished, and OnApplicationQuit releases whatever is still listed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/** 文件下载
 */
public class DownlaodFile : MonoBehaviour
{

   

    private static DownlaodFile instance = null;
    public static DownlaodFile _Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("Download").AddComponent<DownlaodFile>();
            }
            return instance;
        }

    }
    //存储所有UnityWebRequest请求的信息
    public Dictionary<string, UnityWebRequest> listRequest = new Dictionary<string, UnityWebRequest>();

    /** 开始下载
     */
    public _DownloadHandler StartDownload(string url, string savePath)
    {
        try
        {
            // An earlier request for the same url is stopped and released before starting again.
            StopDownload(url);
            _DownloadHandler downloadHandler = new _DownloadHandler( savePath);

            // The Range header set below asks only for bytes from DownedLength onward. For
            // example, if the handler reports 2048 bytes, the header is bytes=2048-.
            UnityWebRequest request = UnityWebRequest.Get(url);
            request.chunkedTransfer = true;
            request.disposeDownloadHandlerOnDispose = true;
            //断点续传
            request.SetRequestHeader("Range", "bytes=" + downloadHandler.DownedLength + "-");

            request.downloadHandler = downloadHandler;

            request.Send();

            // StopDownload has just removed any entry for this URL, so normally the Add branch
            // runs and the dictionary never holds two requests for one URL.
            if (listRequest.ContainsKey(url))
            {
                listRequest[url] = request;
            }
            else
            {
                listRequest.Add(url, request);
            }

            return downloadHandler;
        }
        catch (Exception e)
        {
            // Any exception is shown as a localized failure tip and the method returns null, so
            // callers have to check the result before registering callbacks.
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("下载失败")+ " : " + e.Message, 1);
            return null;
        }
        



    }


    /** 停止下载
     */
    public void StopDownload(string url)
    {
        UnityWebRequest request = null;
        // An unknown URL returns early, so StopDownload can be called before any download has
        // started.
        if (!listRequest.TryGetValue(url, out request))
        {
            return;
        }

        if (listRequest.ContainsKey(url))
            listRequest.Remove(url);



        ((_DownloadHandler)request.downloadHandler).OnDispose();
        //取消当前下载任务
        request.Abort();
        //释放该request下载的相关资源
        request.Dispose();
    }

    private void Update()
    {
        //存储已完成下载的地址
        List<string> keys = new List<string>();
        // Finished URLs are collected first and removed after the loop, because removing entries
        // from a Dictionary while enumerating its keys throws an InvalidOperationException.
        foreach (string url in listRequest.Keys)
        {
            UnityWebRequest request = listRequest[url];
            if (request.isDone)
            {
                //释放资源
                request.Dispose();

                //添加到删除请求列表中
                keys.Add(url);
            }
        }

        for (int i = 0; i < keys.Count; i++)
        {
            listRequest.Remove(keys[i]);
        }
        keys.Clear();
    }

    /// <summary>
    /// 释放所有资源
    /// </summary>
    void OnApplicationQuit()
    {

        // Each remaining handler gets OnDispose before its request is disposed, in the same order
        // as StopDownload but without calling Abort.
        foreach (string url in listRequest.Keys)
        {
            ((_DownloadHandler)listRequest[url].downloadHandler).OnDispose();
            listRequest[url].Dispose();
        }
        listRequest.Clear();
    }
}
