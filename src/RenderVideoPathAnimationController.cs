/*
 * Plays back and exports a camera flythrough built from the path nodes of the render video panel.
 * RefreshPathData flattens every node's sampled positions into one per-frame list at 24 frames per
 * second, and the timeline slider's value is an index into that list. Each slider change calls
 * UpdateAnimation, which tweens the orbit target and camera settings from the previous frame to
 * the chosen one. Playback is a coroutine that advances the slider once per frame duration. Export
 * drives UpdateAnimation directly while the movie capture records, so RefreshPathData must run
 * first for the slider range and frame list to match.
 */
using DG.Tweening;
using RenderHeads.Media.AVProMovieCapture;
using SFB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class RenderVideoPathAnimationController : MonoBehaviour
{
    public RenderVideoPanel renderVideoPanel;
    private IEnumerator pathCoroutine;
    public Button playVideoBtn;
    public Button StopVideoBtn;
    public Button DownVideoBtn;
    public Slider timelineSlider;
    public Sprite pauseSprite;
    public Sprite playSprite;
    /// <summary>
    /// One precomputed camera pose per output frame: orbit target position, orbit yaw and pitch in
    /// degrees, vertical field of view, and near clip distance.
    /// </summary>
    private class FramData
    {
        public Vector3 targetPosition;
        public float IdealYaw;
        public float IdealPitch;
        public float Fov;
        public float Clip;
    }
    List<FramData> PathData = new List<FramData>();
    Vector3 BeginPoint;
    float BeginAngle;
    float BeginVerAngle;
    float BeginFov;
    float BeginClip;
    float totalTimes;
    /// <summary>
    /// Seconds each frame is shown, 1/24 ≈ 0.0417; a tween or coroutine wait of this length
    /// advances the animation by one frame.
    /// </summary>
    float frameDuration = (float)1 / framesPerSecond;
    private const float framesPerSecond = 24f;
    [SerializeField]
    private CaptureFromTexture _movieCapture;
    public Text TimeText;
    private bool playState;
    /// <summary>
    /// Setting this swaps the play button sprite and then starts playback from the current slider
    /// position or pauses it, so the button and the coroutine change together.
    /// </summary>
    public bool PlayState {
        get { return playState; }
        set
        {
            playVideoBtn.GetComponent<Image>().sprite = value ? pauseSprite : playSprite;
            playState = value;
            if (value)
            {
                //播放
                SetPathAnimation();
            }
            else
            {
                PauseAnimation();
            }
        }
    }

    // Start is called before the first frame update
    public void Start()
    {
        // The capture records the panel's 3D render texture, so export only runs when a capture
        // component is assigned.
        if (_movieCapture)
        {
            _movieCapture.SetSourceTexture(renderVideoPanel.RenderTex3D);
        }
        playVideoBtn.onClick.AddListener(() =>
        {
            PlayState = !PlayState;
        });
        StopVideoBtn.onClick.AddListener(() =>
        {
            StopAnimation();
        });
        DownVideoBtn.onClick.AddListener(() =>
        {
            RecordAnimation();
        });
        timelineSlider.onValueChanged.AddListener((float a) =>
        {
            // Moving the slider, by hand or from the playback coroutine, moves the camera to that
            // frame, and the stop button shows only when away from frame 0.
            UpdateAnimation((int)timelineSlider.value);
            StopVideoBtn.gameObject.SetActive(timelineSlider.value != 0);
            // Whole seconds shown for a frame index, e.g. index 47 gives (47+1)/24 = 2, shown as
            // "0:02"; a total of 5 seconds shows as "/0:05".
            int time = (int)((timelineSlider.value + 1) / 24);
            string Cur = time < 10 ? "0:0" + time.ToString() : "0:" + time.ToString();
            string total = totalTimes < 10 ? "/0:0" + totalTimes.ToString() : "/0:" + totalTimes.ToString();
            TimeText.text = Cur + total;
        });
    }


    /// <summary>
    /// Rebuilds the per-frame list from scratch; the slider's range is updated only when the nodes
    /// give a positive total duration.
    /// </summary>
    public void RefreshPathData()
    {
        PathData.Clear();
        totalTimes = 0;
        for (int j = 0; j < renderVideoPanel.RenderLocusNodes.Count; j++)
        {
            foreach (var item in renderVideoPanel.RenderLocusNodes[j].Cameras)
            {
                // Total duration sums every camera's seconds across all nodes and sets the slider
                // length, separately from how many positions the nodes supply.
                totalTimes += item.seconds;
            }
            if (renderVideoPanel.RenderLocusNodes[j].isOpenFocus)
            {
                Vector3 forcusPoint = new Vector3(renderVideoPanel.RenderLocusNodes[j].focusV2.x, (renderVideoPanel.RenderLocusNodes[j].focusHeight / 1000), renderVideoPanel.RenderLocusNodes[j].focusV2.y);
                int index1 = 0;
                // Each segment of sampled positions lies between camera i and camera i+1, so a
                // node needs one more camera than it has segments.
                foreach (var item in renderVideoPanel.RenderLocusNodes[j].MainV3)
                {
                    float beginAngle = renderVideoPanel.RenderLocusNodes[j].Cameras[index1].angle;
                    // DeltaAngle takes the shorter way round, e.g. begin 10 and end 350 gives -20,
                    // not +340.
                    float endAngle = renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].angle;
                    float AngleLength = Mathf.DeltaAngle(beginAngle, endAngle);
                    for (int i = 0; i < item.Length; i++)
                    {
                        FramData framData = new FramData();
                        framData.targetPosition = item[i];
                        // Runs from 1/n up to 1, e.g. 4 samples give 0.25, 0.5, 0.75, 1.0, so a
                        // segment's last frame lands exactly on the next camera.
                        float AngleInterpola = (float)(i + 1) / (float)item.Length;
                        float finalFov = Mathf.Lerp(renderVideoPanel.RenderLocusNodes[j].Cameras[index1].fov, renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].fov, AngleInterpola);
                        // The stored field of view is divided by the output aspect, e.g. 60 at
                        // 1920x1080 gives 60 / 1.778 ≈ 33.75.
                        framData.Fov = finalFov / ((float)renderVideoPanel.renderController.curRenderPixelWidth / (float)renderVideoPanel.renderController.curRenderPixelHeight);
                        framData.Clip = Mathf.Lerp((float)renderVideoPanel.RenderLocusNodes[j].Cameras[index1].clip, (float)renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].clip, AngleInterpola);
                        Vector3 directionToUp = (forcusPoint - framData.targetPosition).normalized;
                        // Continuing the example, begin 10 with a delta of -20 at t = 0.5 gives
                        // 270 - 10 + 10 = 270.
                        framData.IdealYaw = 270 - beginAngle - AngleLength * AngleInterpola;
                        float angleInDegrees = Vector3.Angle(directionToUp, Vector3.down);
                        if (angleInDegrees <= 90)
                        {
                            framData.IdealPitch = angleInDegrees - 90;
                        }
                        else if (angleInDegrees > 90)
                        {
                            framData.IdealPitch = 90 - angleInDegrees;
                        }
                        // The stored pitch is the lerp between the two cameras' vertical angles,
                        // replacing the value computed just above.
                        framData.IdealPitch = Mathf.Lerp(renderVideoPanel.RenderLocusNodes[j].Cameras[index1].VerAngle, renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].VerAngle, AngleInterpola);
                        PathData.Add(framData);
                    }
                    index1++;
                }
            }
            else
            {
                // Same as the focus branch, minus the focus point: yaw, pitch, field of view and
                // clip all come from lerping between neighbouring cameras.
                int index1 = 0;
                foreach (var item in renderVideoPanel.RenderLocusNodes[j].MainV3)
                {
                    float beginAngle = renderVideoPanel.RenderLocusNodes[j].Cameras[index1].angle;
                    float endAngle = renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].angle;
                    float AngleLength = Mathf.DeltaAngle(beginAngle, endAngle);
                    for (int i = 0; i < item.Length; i++)
                    {
                        FramData framData = new FramData();
                        framData.targetPosition = item[i];
                        float AngleInterpola = (float)(i + 1) / (float)item.Length;
                        float finalFov = Mathf.Lerp(renderVideoPanel.RenderLocusNodes[j].Cameras[index1].fov, renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].fov, AngleInterpola);
                        framData.Fov = finalFov / ((float)renderVideoPanel.renderController.curRenderPixelWidth / (float)renderVideoPanel.renderController.curRenderPixelHeight);
                        framData.Clip = Mathf.Lerp((float)renderVideoPanel.RenderLocusNodes[j].Cameras[index1].clip, (float)renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].clip, AngleInterpola);
                        framData.IdealYaw = 270 - beginAngle - AngleLength * AngleInterpola;
                        framData.IdealPitch = Mathf.Lerp(renderVideoPanel.RenderLocusNodes[j].Cameras[index1].VerAngle, renderVideoPanel.RenderLocusNodes[j].Cameras[index1 + 1].VerAngle, AngleInterpola);
                        PathData.Add(framData);
                    }
                    index1++;
                }
            }
        }
        if (totalTimes > 0)
        {
            // Slider values are frame indices, e.g. 5 seconds gives a maximum of 5*24-1 = 119,
            // covering indices 0 to 119.
            timelineSlider.maxValue = (float)totalTimes * framesPerSecond - 1;
        }
        renderVideoPanel.changeVideoPath();
    }


    private void UpdateAnimation(int value)
    {
        // Out-of-range indices do nothing, so the camera stays where it is.
        if (PathData != null && PathData.Count>value)
        {
            Tween pathTween;
            FramData framdata = PathData[value];
            FramData Curframdata = framdata;
            // Tweening starts from the previous frame's pose, and frame 0 uses itself as both
            // ends, so no interpolation happens there.
            if (value > 0)
            {
                Curframdata = PathData[value - 1];
            }
            Transform abc = GlobalObject.camera3D.transform.GetComponent<TBOrbit>().target;
            if (abc != null)
            {
                // The target moves linearly over one frame duration while the update callback
                // lerps field of view, near clip, yaw and pitch by the same elapsed fraction.
                pathTween = abc.DOMove(framdata.targetPosition, frameDuration).SetEase(Ease.Linear);
                pathTween.OnUpdate(() =>
                {
                    float percent = pathTween.ElapsedPercentage(true);
                    GlobalObject.camera3D.fieldOfView = Mathf.Lerp(Curframdata.Fov, framdata.Fov, percent);
                    GlobalObject.camera3D.nearClipPlane = Mathf.Lerp(Curframdata.Clip, framdata.Clip, percent);
                    GlobalObject.camera3D.transform.GetComponent<TBOrbit>().IdealYaw = Mathf.Lerp(Curframdata.IdealYaw, framdata.IdealYaw, percent);
                    GlobalObject.camera3D.transform.GetComponent<TBOrbit>().IdealPitch = Mathf.Lerp(Curframdata.IdealPitch, framdata.IdealPitch, percent);
                });
            }
        }
    }

    private void SetPathAnimation()
    {
        // With no path nodes, playback does not start.
        if (renderVideoPanel.RenderLocusNodes.Count == 0)
        {
            return;
        }
        // Playback resumes from the slider's current frame rather than from the start.
        elapsedTime = timelineSlider.value;
        pathCoroutine = PlayWithSlder();
        StartCoroutine(pathCoroutine);
    }

    /// <summary>
    /// Frame counter for interactive playback, copied from the slider when playback starts.
    /// </summary>
    float elapsedTime = 0;
    IEnumerator PlayWithSlder()
    {
        // The counter is incremented before the slider is set, so the first frame shown is the one
        // after the start position; setting the slider triggers the camera update.
        while (elapsedTime < timelineSlider.maxValue)
        {
            elapsedTime++;
            timelineSlider.value = (float)elapsedTime;
            yield return new WaitForSeconds(frameDuration);
        }
        yield return new WaitForEndOfFrame();
        // After the last frame, playback rewinds to frame 0 and the button returns to its play
        // state.
        StopAnimation();
    }

    public void PauseAnimation()
    {
        if (pathCoroutine != null)
        {
            // Clearing the field lets a second call, such as the one made through PlayState in
            // StopAnimation, do nothing.
            StopCoroutine(pathCoroutine);
            pathCoroutine = null;
        }
    }

    public void StopAnimation()
    {
        PauseAnimation();
        // Resetting to 0 goes through the slider listener, so the camera moves back to the first
        // frame and the stop button hides.
        timelineSlider.value = 0;
        PlayState = false;
    }

    public void RecordAnimation()
    {
        var extensions = new[]
        {
            new ExtensionFilter("", "mp4"),
        };
        // The default file name is the current time as year-to-second digits.
        string timestamp=DateTime.Now.ToString("yyMMddHHmmss");
        StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "",timestamp, extensions, (string path) =>
         {
             // An empty path means the save dialog was cancelled, so only a notice is shown.
             if (string.IsNullOrEmpty(path))
             {
                 ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("已取消保存"), 1f);
                 return;
             }
             ZFTools.OpenLoadingPanel("");
             ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("导出视频中,请稍候"), 3f);
             // Interactive playback is paused so it does not move the slider while export drives
             // the frames.
             PlayState = false;
             StartCoroutine(PlayWithRecord(path));
         });
    }

    IEnumerator PlayWithRecord(string path)
    {
        // Waits one frame before setting up and starting the capture.
        yield return 0;
        string dirPath = Path.GetDirectoryName(path);
        // The capture writes into the chosen folder and uses the chosen file name as its name
        // prefix.
        _movieCapture._outputFolderPath = dirPath;
        _movieCapture._autoFilenamePrefix = Path.GetFileName(path);
        _movieCapture.StartCapture();
        int _elapsedTime = 0;

        // Calls UpdateAnimation with frames 1 through the slider maximum, one per frame duration,
        // without moving the slider.
        while (_elapsedTime < timelineSlider.maxValue)
        {
            _elapsedTime++;
            UpdateAnimation(_elapsedTime);
            yield return new WaitForSeconds(frameDuration);
        }
        _movieCapture.StopCapture(false);
        ZFTools.CloseLoadingPanel();
        // Opens the output folder in Windows Explorer once capture has stopped.
        Process.Start("explorer.exe", dirPath);
        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("导出成功"), 3f);
    }
}
