/*
 * Shows a progress panel that downloads one file, or a queue of files one at a time, through
 * DownlaodFile. urls maps each normalized local path to its remote URL. When a download completes
 * or fails, its path is removed and the first remaining entry starts. Once the map is empty, the
 * panel calls AccomplishAct, resets and hides. Handler callbacks fill in the slider, percentage
 * and total size, FixedUpdate turns progress change over about a second into a speed, and the
 * close button stops every queued URL.
 */
using DG.Tweening;
using Ookii.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using ProductModel;
using UnityEngine.Events;

public class DownloadCanvas : MonoBehaviour
{

    private static DownloadCanvas instance;

    public static DownloadCanvas Instance
    {
        get
        {
            if (instance == null)
            {
                // The panel is loaded from a Resources prefab on first access and kept across
                // scene loads.
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/DownloadCanvas")).GetComponent<DownloadCanvas>();
                DontDestroyOnLoad(instance);

            }

            return instance;
        }
    }
    private Dictionary<string, string> urls = new Dictionary<string, string>();
    public Slider ProcessSlider;
    public Text SpeedText;
    public Text ProcessText;
    public Text TotalText;

    //下载完成后的回调
    public Action<string> AccomplishAct;
    public Action<int> CloseAct;

    public Button CloseBtn;
    //double  数据下载大小
    private double M = 0;

    //是否正在下载
    public bool IsLoading = false;

    private float passedTime = 0f;

    //记录上次下载文件大小， 计算速度
    public float lastprogress = 0.0f;
    public float Curprogress = 0.0f;

    private float fpsByDeltatime = 1;
    // Start is called before the first frame update
    public void Start()
    {
        // Registered in Start, this listener stops every queued URL and clears the queue. It then
        // calls CloseAct with 0 if one was given, and resets the panel.
        CloseBtn.onClick.AddListener(() =>
        {
            //关闭取消所有下载
            foreach (var item in this.urls)
            {
                DownlaodFile._Instance.StopDownload(item.Value);
            }
            this.urls.Clear();
            if(CloseAct != null)
            {
                CloseAct(0);
            }
            this.Close();
        });
    }

    /// <param name="URL">远程地址</param>
    /// <param name="path">本地保存路径</param>
    /// <param name="accomplishAct">下载完成时的回调</param>
    public void StartDownload( string URL, string path, Action<string> accomplishAct)
    {

        // An empty URL or path returns before the panel is shown or any state changes.
        if(string.IsNullOrEmpty(URL) || string.IsNullOrEmpty(path))
        {
            return;
        }

        gameObject.SetActive(true);
        IsLoading = true;
        AccomplishAct = accomplishAct;
        // Backslashes are turned into forward slashes so every queue key uses the same separator.
        path = path.Replace('\\', '/');
       
        // Calling again with the same path replaces its URL instead of adding a second entry.
        // Unlike the dictionary overload, this does not clear other queued paths or set CloseAct.
        if (!this.urls.ContainsKey(path))
        {
            this.urls.Add(path, URL);
        }
        else
        {
            this.urls[path] = URL;
        }

        _DownloadHandler handler = DownlaodFile._Instance.StartDownload(URL, path);
        if (handler == null)
        {
            return;
        }
        handler.RegisteProgressBack(this.ProgressAction);
        handler.RegisteReceiveTotalLengthBack(this.TotalAction);
        handler.RegisteCompleteBack(this.CompleteAction);
        handler.RegisteErrorBack(this.errorAction);
    }

  

    /// <summary>
    /// Replaces the whole queue with the entries of urlDic and starts only the first one. The rest
    /// start one by one from CompleteAction or errorAction. A null or empty map does nothing.
    /// </summary>
    public void StartDownload(Dictionary<string,string> urlDic,  Action<string> accomplishAct, Action<int> closeAct = null)
    {
        if(urlDic != null && urlDic.Count > 0)
        {
            gameObject.SetActive(true);
            IsLoading = true;
            AccomplishAct = accomplishAct;
            CloseAct = closeAct;
            urls.Clear();
           


            foreach (KeyValuePair<string, string> uploadArg in urlDic)
            {
                string path = uploadArg.Key.Replace('\\', '/');
              
                urls.Add(path, uploadArg.Value);
            }

            _DownloadHandler handler = DownlaodFile._Instance.StartDownload(urls.First().Value, urls.First().Key);
            if (handler == null)
            {
                return;
            }
            handler.RegisteProgressBack(this.ProgressAction);
            handler.RegisteReceiveTotalLengthBack(this.TotalAction);
            handler.RegisteCompleteBack(this.CompleteAction);
            handler.RegisteErrorBack(this.errorAction);
        }
    }

    void TotalAction(int length)
    {
        // Bytes become decimal megabytes. For example, 2,500,000 bytes gives M = 2.5 and the text
        // Total:2.50Mb.
        this.M = length / 1000000.0f;

        this.TotalText.text = "Total:" + string.Format("{0:N2}",M) + "Mb";
    }

    void ProgressAction(float progress)
    {
        // progress is a fraction from 0 to 1, scaled to a percentage. For example, 0.425 sets the
        // slider to 42.5 and shows 42.50%.
        this.Curprogress = progress * 100;
      
        this.ProcessSlider.value =this.Curprogress;
        this.ProcessText.text = this.Curprogress.ToString("0.00") + "%";
    }

    /// <summary>
    /// The failed path is dropped and the queue moves on. Only when nothing remains is the error
    /// text shown, and only if AccomplishAct is set; AccomplishAct then receives the failed path.
    /// </summary>
    void errorAction(string url, string path, string errorStr)
    {
        if(urls.ContainsKey(path) )
        {
            urls.Remove(path);
        }

        if(urls.Count == 0)
        {
            IsLoading = false;
            if (AccomplishAct != null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(errorStr, 2);
                AccomplishAct(path);
            }
            Close();
            return;
        }


        // The next download takes the first remaining entry and attaches the same four callbacks,
        // which keeps the queue advancing.
        _DownloadHandler handler = DownlaodFile._Instance.StartDownload( urls.First().Value, urls.First().Key);
        if (handler == null)
        {
            return;
        }
        handler.RegisteProgressBack(ProgressAction);
        handler.RegisteReceiveTotalLengthBack(TotalAction);
        handler.RegisteCompleteBack(CompleteAction);
        handler.RegisteErrorBack(errorAction);
    }

    void CompleteAction(string url,string path)
    {
        if (urls.ContainsKey(path))
        {
            urls.Remove(path);
        }
        // The completion tip and AccomplishAct fire only after the last queued path finishes, and
        // AccomplishAct receives that last path.
        if(urls.Count == 0)
        {
            IsLoading = false;
            if (AccomplishAct != null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("下载完成!"), 3);
                AccomplishAct(path);
            }
            Close();
            return;
        }

        _DownloadHandler handler = DownlaodFile._Instance.StartDownload(urls.First().Value, urls.First().Key);
        if (handler == null)
        {
            return;
        }
        handler.RegisteProgressBack(ProgressAction);
        handler.RegisteReceiveTotalLengthBack(TotalAction);
        handler.RegisteCompleteBack(CompleteAction);
        handler.RegisteErrorBack(errorAction);
    }


    //检测网速情况
    public void FixedUpdate()
    {
        if (IsLoading)
        {
            
            this.passedTime += Time.deltaTime;
            // Runs once each time accumulated deltaTime reaches fpsByDeltatime, which is 1 second.
            if (this.passedTime >= fpsByDeltatime)
            {
                this.passedTime = 0f;
                // Percentage change times 0.01 times M gives megabytes, and times 1000 gives
                // kilobytes. For example, going from 40 to 45 percent of a 2.5 MB file gives 5 ×
                // 0.01 × 2.5 × 1000 = 125 kb/s.
                double size = (this.Curprogress - this.lastprogress) *0.01 * this.M * 1000;
                this.SpeedText.text =((int)size).ToString()+"kb/s";
                this.lastprogress = this.Curprogress;
            }

        }
    }

    /// <summary>
    /// Hides the panel and clears the UI texts, AccomplishAct and the queue. CloseAct, lastprogress
    /// and M are left as they are.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);

        this.ProcessSlider.value = 0;
        this.SpeedText.text = "";
        this.TotalText.text = "";
        this.ProcessText.text = "";

        this.IsLoading = false;
        AccomplishAct = null;
        urls.Clear();
    }
}
