/*
 * Runs one global confirmation dialog. It is created on first use from a Resources prefab, kept
 * across scene loads, and scaled against 1920×1080. Open shows either two buttons (cancel and
 * sure) or one sure button, and rewires every button, so each call replaces the last call's
 * callbacks. Close clears the cursor state and hides the dialog through its UiappearAnmiEvent
 * animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GlobalAlterPanel : MonoBehaviour
{
    static GlobalAlterPanel instance;

    public static GlobalAlterPanel Instance
    {
        get
        {
            if (instance == null)
            {
                // The prefab must carry GlobalAlterPanel and CanvasScaler on its root.
                GameObject temp = Instantiate(Resources.Load<GameObject>("PC/3D/GlobalAlterPanel"));
                instance = temp.GetComponent<GlobalAlterPanel>();
                DontDestroyOnLoad(instance);
                var tempCanvasScaler = temp.GetComponent<CanvasScaler>();
                tempCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                tempCanvasScaler.referenceResolution = new Vector2(1920, 1080);
                tempCanvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            }
            return instance;
        }
    }

    public Text TitleText;
    public Text contentText;
    public Button sureBtn;
    public Button canBtn;
    public Button closeBtn;
    public Button oneSureBtn;
    public Toggle ignoreTog;
    string content;
    public string Content
    {
        get => content;
        private set
        {
            contentText.text = value;
            // Rebuilds the parent layout at once, so the dialog size fits the new text in the same
            // frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentText.transform.parent.GetComponent<RectTransform>());
        }
    }

    string title;
    public string Title
    {
        get => title;
        private set
        {
            TitleText.text = value;
        }
    }

    private void Awake()
    {
    }

    public void Open(string ContentValue, string cancleBtnTitle, string sureBtnTitle, string TitleValue, Action<bool> callback, bool isExit = false, Action<bool> ignoreCallback = null,string ignoreTogText=null, bool CloseBtnShow = false)
    {
        if (gameObject.activeSelf)
        {
            // Switching off and then on makes Unity run OnDisable and OnEnable again on the
            // dialog's components, even when it was already showing.
            gameObject.SetActive(false);
        }
        // The alignment resets on each Open, so callers that want another alignment, such as
        // DrawWayPanel's CAD tip, set it after calling Open.
        contentText.alignment = TextAnchor.MiddleCenter;
        ignoreTog.gameObject.SetActive(false);
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasScaler>().scaleFactor = 1;
        Content = ContentValue;
        Title = string.IsNullOrEmpty(TitleValue)?MultilingualController.getMultilingualByKey("提 示"):TitleValue;
        // Clearing listeners first keeps handlers from earlier Open calls from firing or piling
        // up.
        sureBtn.onClick.RemoveAllListeners();
        canBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.RemoveAllListeners();
        oneSureBtn.onClick.RemoveAllListeners();
        // A non-empty cancel title selects two-button mode; otherwise only oneSureBtn shows,
        // titled sureBtnTitle or the localized default.
        if (!string.IsNullOrEmpty(cancleBtnTitle))
        {
            canBtn.gameObject.SetActive(true);
            sureBtn.gameObject.SetActive(true);
            oneSureBtn.gameObject.SetActive(false);

            canBtn.GetComponentInChildren<Text>().text = cancleBtnTitle;
            sureBtn.GetComponentInChildren<Text>().text = sureBtnTitle;
        }
        else
        {
            if (CloseBtnShow)
            {
                closeBtn.gameObject.SetActive(true);
            }
            canBtn.gameObject.SetActive(false);
            sureBtn.gameObject.SetActive(false);
            oneSureBtn.gameObject.SetActive(true);
            oneSureBtn.GetComponentInChildren<Text>().text = string.IsNullOrEmpty(sureBtnTitle) ?MultilingualController.getMultilingualByKey("确定"): sureBtnTitle;
           
            // Titles longer than 5 characters get a 250-wide button: "OK" gives 150, "Got it,
            // thanks" gives 250.
            if (!string.IsNullOrEmpty(sureBtnTitle) && sureBtnTitle.Length > 5)
            {
                oneSureBtn.GetComponent<RectTransform>().sizeDelta =new Vector2(250,56);
            }
            else
            {
                oneSureBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 56);
            }
        }
        sureBtn.onClick.AddListener(() =>
        {
            // With isExit the sure button reports true but leaves the dialog open.
            if (isExit)
            {
                callback?.Invoke(true);
                ignoreCallback?.Invoke(ignoreTog.isOn);
            }
            else
            {
                Close();
                callback?.Invoke(true);
                ignoreCallback?.Invoke(ignoreTog.isOn);
            }
        });
        canBtn.onClick.AddListener(() =>
        {
            callback?.Invoke(false);
            ignoreCallback?.Invoke(ignoreTog.isOn);
            Close();
            
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            
        });
        oneSureBtn.onClick.AddListener(() =>
        {
            // In single-button mode the callback gets false, the same value the cancel button
            // sends.
            callback?.Invoke(false);
            ignoreCallback?.Invoke(ignoreTog.isOn);
            Close();
            
        });

        // The ignore toggle shows only when ignoreCallback is given; it starts unchecked, and
        // every button except closeBtn reports its state.
        if (ignoreCallback != null)
        {
            ignoreTog.isOn = false;
            ignoreTog.gameObject.SetActive(true);
            Debug.Log("111 ignoreTogText = " + ignoreTogText);
            if (!string.IsNullOrEmpty(ignoreTogText))
            {
                Debug.Log("222 aaa");
                ignoreTog.GetComponentInChildren<Text>().text = ignoreTogText;
            }
            else
            {
                Debug.Log("333 bbb");
                ignoreTog.GetComponentInChildren<Text>().text = "不再提醒";
            }
        }
    }


    public void Close()
    {
        ZFTools.CleanCursStatus();
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
