/*
 * Shows a panel that plays a video from a URL, with play, pause, seek, download and QR-code share
 * controls. Instance creates the panel prefab from Resources on first use, wires the buttons and
 * player events once through Initialize, and keeps the panel across scene loads. InitializeVideo
 * checks the URL, draws a QR code of it and opens the media without autoplay. The player's
 * ReadyToPlay event then hides the loading indicator, shows the start buttons and turns on slider
 * refreshing. Dragging the slider pauses that refresh until the release seeks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using ZXing;
using RenderHeads.Media.AVProVideo;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SFB;
using DG.Tweening;

public class VideoPreviewPanel : MonoBehaviour
{
    public Button closeBtn;
    public Button downloadBtn;
    public Button shareBtn;

    public Button bigStartBtn;
    public Button startBtn;
    public Button pauseBtn;
    public Text curTime;
    public Text allTime;
    public Slider progressSlider;

    public Image QrCodeImage;
    public GameObject QrCodeParent;

    public MediaPlayer videoPlayer;
    public GameObject avproVideoGObj;

    public string videoURLStr;

    public GameObject loadingGObj;

    public RawImage rawImage;

    public RectTransform videoRectTransform;
    RenderTexture rt;

    int maxWidth = 1600;
    int maxHeight = 650;



    /// <summary>
    /// Gate for the slider and time refresh in Update. It is cleared while the user drags the
    /// slider and when the panel closes, so the dragged value is not overwritten.
    /// </summary>
    bool beginRefushSlider = false;

    public Text alertText;

    static VideoPreviewPanel instance;
    public static VideoPreviewPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = Instantiate(Resources.Load<GameObject>("PC/3D/VideoPreviewPanel"));
                instance = obj.GetComponent<VideoPreviewPanel>();
                instance.Initialize();
                // Keeps the panel alive across scene changes, so Initialize wires its listeners
                // only once while this instance exists.
                DontDestroyOnLoad(instance);

                //适配分辨率
                CanvasScaler canvasScaler = obj.GetComponent<CanvasScaler>();
                // Scales the canvas against 1920x1080; Expand mode keeps the whole reference
                // layout visible on other aspect ratios.
                canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                canvasScaler.referenceResolution = new Vector2(1920, 1080);
                canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

            }

            return instance;
        }
    }

    void Initialize()
    {
        closeBtn.onClick.AddListener(() =>
        {
            beginRefushSlider = false;
            QrCodeImage.sprite = null;
            rt = null;

            GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        });

        downloadBtn.onClick.AddListener(() =>
        {
            // The yyMMddHHmmss pattern gives a twelve-digit default name that differs between
            // downloads started in different seconds.
            string fileName = DateTime.Now.ToString("yyMMddHHmmss");
            StartCoroutine(downloadVideo(videoURLStr, fileName + ".mp4"));
        });

        shareBtn.onClick.AddListener(() =>
        {
            QrCodeParent.SetActive(!QrCodeParent.activeSelf);
        });

        bigStartBtn.onClick.AddListener(() =>
        {
            videoPlayer.Play();

            bigStartBtn.gameObject.SetActive(false);
            startBtn.gameObject.SetActive(false);
            pauseBtn.gameObject.SetActive(true);
        });

        startBtn.onClick.AddListener(() =>
        {
            videoPlayer.Play();

            bigStartBtn.gameObject.SetActive(false);
            startBtn.gameObject.SetActive(false);
            pauseBtn.gameObject.SetActive(true);
        });

        pauseBtn.onClick.AddListener(() =>
        {
            videoPlayer.Pause();

            bigStartBtn.gameObject.SetActive(true);
            startBtn.gameObject.SetActive(true);
            pauseBtn.gameObject.SetActive(false);
        });

        // Pressing the slider pauses playback and stops Update from moving the handle the user is
        // dragging.
        progressSlider.OnEventTriggerEvent(EventTriggerType.PointerDown, (s) =>
        {
            beginRefushSlider = false;

            videoPlayer.Pause();
        });

        progressSlider.OnEventTriggerEvent(EventTriggerType.PointerUp, (s) =>
        {
            // The slider value is a 0..1 fraction of the duration, e.g. 0.25 with a duration of
            // 120 seeks to 30. Playback then resumes with the pause button shown.
            videoPlayer.Control.Seek(progressSlider.value * videoPlayer.Info.GetDuration());

            videoPlayer.Play();

            beginRefushSlider = true;

            bigStartBtn.gameObject.SetActive(false);
            startBtn.gameObject.SetActive(false);
            pauseBtn.gameObject.SetActive(true);

            
        });

        videoPlayer.Events.AddListener(OnVideoEvent);

        videoPlayer.Events.AddListener(OnMediaPlayerEvent);


        alertText.text = "";
    }

    private void OnMediaPlayerEvent(MediaPlayer arg0, RenderHeads.Media.AVProVideo.MediaPlayerEvent.EventType arg1, ErrorCode arg2)
    {
        if (arg1 == MediaPlayerEvent.EventType.FinishedPlaying)
        {
            //播放结束
            bigStartBtn.gameObject.SetActive(true);
            startBtn.gameObject.SetActive(true);
            pauseBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化视频播放器
    /// </summary>
    /// <param name="url"></param>
    public void InitializeVideo(string url)
    {
        // Hides the video surface and all play buttons until ReadyToPlay shows them again, and
        // shows the loading indicator meanwhile.
        avproVideoGObj.SetActive(false);

        loadingGObj.gameObject.SetActive(true);

        bigStartBtn.gameObject.SetActive(false);
        startBtn.gameObject.SetActive(false);
        pauseBtn.gameObject.SetActive(false);

        // Only URLs starting with http in any case, which includes https, are accepted. Otherwise
        // a localized tip is shown and the method returns before activating the panel or opening
        // media.
        if (string.IsNullOrEmpty(url)|| !url.ToLower().StartsWith("http"))
        {
            ZFTools.AlertTips((MultilingualController.GetLocalizationStringByKey("当前分享视频暂无网络路径，请稍后尝试")), 3);
            return;
        }

        videoURLStr = url;

        QrCodeParent.SetActive(false);

        gameObject.SetActive(true);

        //生成对应宽高的Texture2D
        Texture2D texture = QcTex(url);

        //将texture给image赋值就行了
        if (texture != null)
        {
            QrCodeImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
 
        //视频播放
        MediaPath mp = new MediaPath(videoURLStr, MediaPathType.AbsolutePathOrURL);
        // The second argument false opens the media without autoplay; ReadyToPlay then pauses it
        // and shows the start buttons.
        videoPlayer.OpenMedia(mp, false);
    }

    public void OnVideoEvent(MediaPlayer mymp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                loadingGObj.gameObject.SetActive(false);
                bigStartBtn.gameObject.SetActive(true);
                startBtn.gameObject.SetActive(true);

                //视频默认给暂停
                videoPlayer.Pause();

                curTime.text = ToTimeFormat(0);
                allTime.text = ToTimeFormat((float)videoPlayer.Info.GetDuration());

                // Refresh starts only once the duration is known, since Update divides the current
                // time by it.
                beginRefushSlider = true;

                avproVideoGObj.SetActive(true);

                break;
            case MediaPlayerEvent.EventType.FirstFrameReady:
                UnityEngine.Debug.Log("第一帧准备好");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Truncates fractional seconds and splits the rest into two-digit minutes and seconds, e.g.
    /// 125.7 becomes "02:05". Past 99 minutes the minute part grows, e.g. 6000 gives "100:00".
    /// </summary>
    private string ToTimeFormat(float time)
    {
        int intTime = (int)time;
        int minute = intTime / 60;
        int second = intTime % 60;
        return string.Format("{0:D2}:{1:D2}", minute, second);
    }

    /// <summary>
    /// Returns a new 256x256 RGBA texture whose pixels form the QR code of the URL; each call
    /// allocates a new texture.
    /// </summary>
    private Texture2D QcTex(string url)
    {
        //首先创建一个宽高的Texture2D
        Texture2D texture2D = new Texture2D(256, 256, TextureFormat.RGBA32, false);

        //然后调用生成条形码的方法，传给方法一个string和texture2D的宽高
        Color32[] color32 = Encode(url, texture2D.width, texture2D.height);

        //SetPixels32就是赋值为条形码样式，最后Apply一下
        texture2D.SetPixels32(color32);
        texture2D.Apply();

        //最后返回这个texture2D就行了
        return texture2D;
    }

    private Color32[] Encode(string textForEncoding, int width, int height)
    {
        // Width and height come from the texture made in QcTex, so the returned pixel array is
        // meant to fill it through SetPixels32.
        var writer = new BarcodeWriter
        {
            //设置为QR二维码
            Format = BarcodeFormat.QR_CODE,
            //设置二维码的宽高
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        //返回的是一个存放了颜色信息的Color32数组
        return writer.Write(textForEncoding);
    }

    /// <summary>
    /// Waits for the WWW request to finish without error before opening the save dialog; on error
    /// nothing is shown. The chosen path and the same URL are then handed to
    /// DownloadCanvas.StartDownload.
    /// </summary>
    IEnumerator downloadVideo(string url, string fileName)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            //为各种类型文件 定类型文件过滤器
            var extensions = new[] {
                 new ExtensionFilter("", "mp4"),
             };

            //打开 保存文件 面板 选择存储路径
            StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", fileName, extensions, (path) =>
            {
                // An empty path means the dialog was cancelled, which shows a localized tip
                // instead.
                if (!string.IsNullOrEmpty(path))
                {
                    DownloadCanvas.Instance.StartDownload(url, path, (str) =>
                    {
                        string folder = Path.GetDirectoryName(path);
                        // Runs once the download callback fires, opening Explorer on the folder
                        // that holds the saved file.
                        Process.Start("explorer.exe", folder);
                    });
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae((MultilingualController.GetLocalizationStringByKey("您已取消下载")), 2.5f);
                }
            });
        }
    }

    void Start()
    {

    }



    void Update()
    {


        if (beginRefushSlider)
        {
            if (progressSlider != null && videoPlayer != null && videoPlayer.Control != null && videoPlayer.Info != null)
            {
                // Current time over duration gives the 0..1 slider position, e.g. 30 of 120 gives
                // 0.25.
                progressSlider.value = (float)(videoPlayer.Control.GetCurrentTime() / videoPlayer.Info.GetDuration());
            }

            if (curTime != null && videoPlayer != null && videoPlayer.Control != null)
            {
                curTime.text = ToTimeFormat((float)videoPlayer.Control.GetCurrentTime());
            }
        }
    }
}
