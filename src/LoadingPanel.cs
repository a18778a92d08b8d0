/*
 * Runs one persistent loading overlay. openLoading fades in a per-panel copy of the background
 * material and the CanvasGroup, and shows a message with a tip image. ShowProgress swaps the tip
 * image for a percentage bar. closeLoading fades out and, once the colour tween ends, resets
 * everything unless the panel was reopened in the meantime. In the Empty3D scene a cancel button
 * acts according to cancelType. FixedUpdate escalates tips the longer the overlay stays up.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    [HideInInspector]
    public static LoadingPanel loadingPanel = null;


    public Text titleMsg;

    public Button cancel3dBtn;



    public Slider slider;
    public Text LoadingProgress;

    public LoadingCancelType cancelType;

    public Image BG;
    public Image image;
    /// <summary>
    /// Lets the fade-out's completion see whether openLoading ran during the fade; if so, it
    /// replays the open animation instead of resetting.
    /// </summary>
    private bool isOpen = false;
    private Color gray = new Color(0.65f, 0.65f, 0.65f, 1f);


    public GameObject mLodingPangelGameObject;

    public Image tipImage;

    public float passedTime;
    public int alertCount;

    private void OnEnable()
    {

        CheckInit();
        slider.value = 0f;
    }

    /// <summary>
    /// Starts the material at white and tweens it to 0.65 grey over 0.35 s, while the group fades
    /// to opaque over 0.45 s.
    /// </summary>
    public void AnimiOpen()
    {
        BG.material.color = Color.white;
        BG.material.DOColor(gray, 0.35f);
        transform.GetComponent<CanvasGroup>().DOFade(1f, 0.45f);
    }

    void Awake()
    {
        CheckInit();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void CheckInit()
    {
        if (loadingPanel == null)
        {
            loadingPanel = this;
            Init();
            return;
        }
        if (loadingPanel != this)
        {
            Destroy(gameObject);
            return;

        }

    }

    void Init()
    {
        slider.gameObject.SetActive(false);
        LoadingProgress.gameObject.SetActive(false);





        cancel3dBtn.onClick.AddListener(() =>
        {


            // Each cancel path runs once, then cancelType returns to none. A caller must set it
            // again before the next openLoading to get the button back.
            switch (cancelType)
            {

                case (LoadingCancelType.ShowCancle):
                    CUserInterface.userInterface.fncancelReturn2DEmpty3DResource();
                    break;
                case (LoadingCancelType.AIRoomCancle):
                    CUserInterface.userInterface.fnCancelAiRoom();
                    break;
                case (LoadingCancelType.BackTo2D):
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否退回到我的界面"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", new Action<bool>(CallBack));
                    break;
                case (LoadingCancelType.krPano):
                    closeLoading();
                    UIBaseManger.GetWindow<PictureLibraryPanel>().CancelKrPano();
                    break;

            }
            cancelType = LoadingCancelType.none;
        });

    }

    /// <summary>
    /// Runs only when the return dialog is confirmed: it marks the design as leaving, then clears
    /// the current program data.
    /// </summary>
    void CallBack(bool state)
    {
        if (state)
        {
            PCController.saveStatus = 0;
            PCController.backExitDesign = true;
            CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
        }
    }

    /// <summary>
    /// Gives BG its own instance of the glass material, so the colour tweens do not alter the
    /// shared asset loaded from Resources.
    /// </summary>
    void Start()
    {
        InitControlsStatus();
        Material mat = Resources.Load<Material>("Materials/GassShader");

        BG.material = (Material)GameObject.Instantiate(mat);
        DontDestroyOnLoad(gameObject);

    }

    void InitControlsStatus()
    {
        mLodingPangelGameObject.SetActive(false);
        cancel3dBtn.gameObject.SetActive(false);

    }


    /// <summary>
    /// The parameterless form shows the localized saving message.
    /// </summary>
    public void openLoading()
    {
        AnimiOpen();
        string msg = MultilingualController.GetLocalizationStringByKey("正在保存,请稍候...");
        slider.gameObject.SetActive(false);
        tipImage.gameObject.SetActive(true);
        openLoading(msg);
    }

    public void openLoading(string msg)
    {
        isOpen = true;
        titleMsg.text = msg;

        AnimiOpen();


        mLodingPangelGameObject.SetActive(true);

        slider.gameObject.SetActive(false);
        tipImage.gameObject.SetActive(true);
        // The cancel button appears only in the Empty3D scene, and only when a cancel type was set
        // beforehand.
        if (ZFTools.IsCurrentScene(EnumScenceName.Empty3DScence))
        {
            if (cancelType != LoadingCancelType.none)
            {
                cancel3dBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Takes a whole-number percent as text, so "45" sets the slider to 0.45 and the label to
    /// "45%". Text that int.Parse rejects throws.
    /// </summary>
    public void ShowProgress(string value)
    {
        tipImage.gameObject.SetActive(false);
        slider.gameObject.SetActive(true);
        slider.value = int.Parse(value) / 100f;
        LoadingProgress.gameObject.SetActive(true);
        LoadingProgress.text = value + "%";
    }
    public void closeLoading()
    {
        isOpen = false;
        Tweener colorTween = BG.material.DOColor(Color.white, 0.35f);
        transform.GetComponent<CanvasGroup>().DOFade(0f, 0.25f);
        // The reset waits for the 0.35 s colour tween rather than the 0.25 s fade. It is skipped
        // if openLoading set isOpen again in between.
        colorTween.OnComplete(() =>
        {
            if (!isOpen)
            {
                BG.gameObject.SetActive(false);
                if (cancel3dBtn.gameObject.activeSelf)
                {
                    cancelType = LoadingCancelType.none;
                    cancel3dBtn.gameObject.SetActive(false);
                }
                slider.value = 0;
                passedTime = 0;
                slider.gameObject.SetActive(false);
                LoadingProgress.gameObject.SetActive(false);
                tipImage.gameObject.SetActive(false);
            }
            else
            {
                AnimiOpen();
            }
        });


    }


    /// <summary>
    /// While the overlay is up, time accumulates and every 10 s bumps alertCount. The third to
    /// fifth bumps (30 s on) show a wait tip, and the sixth and later (60 s on) show a
    /// network-quality tip, except for krPano loads. Hiding the overlay resets the count but not
    /// passedTime, which only closeLoading clears.
    /// </summary>
    private void FixedUpdate()
    {
        if (mLodingPangelGameObject.activeSelf)
        {
            passedTime += Time.deltaTime;
            if (passedTime > 10f)
            {
                alertCount++;
                passedTime = 0;
                if (AlertGlobalTipPanel.Instance != null && cancelType != LoadingCancelType.krPano)
                {
                    if (alertCount >= 6)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("当前您的网络连接质量不佳,请检测网络状况..."));
                    }
                    else if (alertCount >= 3)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("资源加载中,请耐心等待..."));
                    }
                }
            }
        }
        else
        {
            if (alertCount > 0)
            {
                alertCount = 0;
            }
        }
    }

}
