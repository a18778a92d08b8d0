/*
 * Drives an on-screen numeric keypad for typing a size. Open stores the caller's result and
 * live-update callbacks and the min/max limits, prefills the display, and slides the panel in
 * through an Animator. Digits come from the buttons or from the keyboard in Update, and Update
 * also colours the text red or green using the same limits that the confirm handler enforces.
 * Confirming validates the entry, closes the panel and hands the text to the result callback.
 * Close plays the slide-out, waits 0.5 s, then clears the callbacks and the backing text and
 * resets IsChangeWall. While the mobile guide is active, only 5700 is accepted.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
public class InputNumberPanel : MonoBehaviour
{
    private static InputNumberPanel instance;
    /// <summary>
    /// On first access, finds the panel under PCCanvas and places it per device. On iPad it stays
    /// there at 0.4 scale with a lower offset. On Android and Windows it moves under MobileCanvas
    /// at 0.25 scale. Other devices keep the scene layout. Initialize runs only here, so the button
    /// listeners are wired once per found panel.
    /// </summary>
    public static InputNumberPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("PCCanvas").transform.Find("InputNumberPanel").gameObject;
                instance = go.GetComponent<InputNumberPanel>();

                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -80, 0);
                    go.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Windows)
                {
                    Transform parent = GameObject.Find("MobileCanvas").transform;
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -20, 0);
                    go.transform.parent = parent;
                    go.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                }

                instance.Initialize();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }


    /// <summary>
    /// The getter reads the displayed text, not the temp field. The setter writes both, then
    /// reports the value to onValueChanged with an empty value sent as "0". So deleting the last
    /// digit of "5" shows nothing but tells the listener "0".
    /// </summary>
    public string Temp
    {
        get
        {
            return input.text;

        }
        private set
        {
            temp = value;
            input.text = value;

            value = string.IsNullOrEmpty(value) ? "0" : value;
            if (onValueChanged != null)
                onValueChanged(value);
        }
    }
    /// <summary>
    /// When true, entries are checked against the min/max limits. When false, Open keeps the
    /// prefilled value in oldValue so that a cancelling Close can restore it. CloseAnimator sets
    /// this back to true, so a caller that wants the false mode must set it before each Open.
    /// </summary>
    public bool IsChangeWall = true;
    /// <summary>
    /// These are the upper and lower limits for a valid entry. Open overwrites both on every call,
    /// defaulting to 1,000,000 and 100.
    /// </summary>
    private int changePointWallMaxNum = 1000000;
    private int changePointWallMinNum = 100;
    public Button oneBtn;
    public Button twoBtn;
    public Button threeBtn;
    public Button fourBtn;
    public Button fiveBtn;
    public Button sixBtn;
    public Button sevenBtn;
    public Button eightBtn;
    public Button nineBtn;
    public Button zeroBtn;

    public Button delBtn;
    public Button confirmBtn;

    public Text input;
    public GameObject facText;

    public Transform LocateAnc;

    /// <summary>
    /// Set by Open and after confirming, so the first digit typed replaces the prefilled value
    /// instead of being appended to it.
    /// </summary>
    bool IsFirstOpen = false;
    Action<string> callback;

    /// <summary>
    /// Appends one digit, first clearing the prefilled value when IsFirstOpen is set. Seven
    /// characters is the cap: with "1234567" shown, an eighth digit only raises a toast. This also
    /// keeps every entry within int range, at most 9,999,999.
    /// </summary>
    public void NumberClick(string num)
    {
        if (IsFirstOpen)
        {
            Temp = string.Empty;
            IsFirstOpen = false;
        }
        if (Temp.Length < 7)
        {
            Temp += num;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("输入数字不能超过7位"));
        }
    }

    void Initialize()
    {
        // Delete only clears IsFirstOpen. So after deleting from a prefilled "2400", the next
        // digit is appended to "240" rather than replacing it.
        delBtn.onClick.AddListener(delegate
        {
            if (IsFirstOpen)
            {
                IsFirstOpen = false;
            }
            // The guard reads the backing field, which CloseAnimator empties, while the removal
            // works on the displayed text.
            if (!string.IsNullOrEmpty(temp))
            {
                if (this.Temp.Length > 0)
                {
                    this.Temp = this.Temp.Remove(Temp.Length - 1, 1);
                }
            }
        });
        confirmBtn.onClick.AddListener(delegate
        {
            // Confirm first rejects empty input. In wall mode it then rejects anything below the
            // minimum or above 1,000,000, then anything above the caller's maximum. With min 100
            // and max 3000: "50" fails the first check, "3500" passes it but fails the second with
            // a toast naming 3000, and "2500" goes through.
            if (string.IsNullOrEmpty(Temp))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("请输入完整的尺寸"));
                return;
            }

            int outNum = 0;
            if (IsChangeWall)
            {
                if (int.TryParse(Temp, out outNum))
                {
                    if (int.Parse(Temp) < changePointWallMinNum || int.Parse(Temp) > 1000000)
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("输入有误，请重新输入"));
                        return;
                    }
                }
            }


            if (IsChangeWall && int.TryParse(Temp, out outNum) && changePointWallMaxNum > 0 && int.Parse(Temp) > changePointWallMaxNum)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("您输入的尺寸超过了墙面总长度") + changePointWallMaxNum.ToString() + "," + MultilingualController.GetLocalizationStringByKey("请重新输入"));
                return;
            }




            // During step 3 of the mobile guide only 5700 is accepted; a match advances the guide
            // before the panel closes.
            if (MobileGuid.IsMobileGuid)
            {
                if (MobileGuid.stepState == 3)
                {
                    if (int.Parse(Temp) != 5700)
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("请输入5700"));
                        return;
                    }
                    MobileGuid.mobileguid.nextStep();

                }
            }
            // Close(true) only starts the slide-out, and callback is cleared 0.5 s later. So
            // invoking it right after Close still reaches the caller with the typed text.
            Close(true);
            IsFirstOpen = true;
            callback(Temp);
        });
    }

    /// <summary>
    /// The limits are stored before the guide check. So while the mobile guide is on any step other
    /// than 3, the call updates them but returns without showing the panel. Assigning Temp prefills
    /// the display and immediately reports the starting value to onValue.
    /// </summary>
    public void Open(Action<string> callback, string value, Action<string> onValue, int maxNum = 1000000, int minNum = 100)
    {
        CSencesController.Instance.fnInputNumberState();
        facText.GetComponent<Text>().text = MultilingualController.GetLocalizationStringByKey("请输入尺寸");
        if (CSencesController.curLanguageStr.ToLower() != ("zh-hans"))
        {
            facText.GetComponent<Text>().fontSize = 40;
        }

        changePointWallMaxNum = maxNum;
        changePointWallMinNum = minNum;

        if (MobileGuid.IsMobileGuid)
        {
            if (MobileGuid.stepState != 3)
            {
                return;
            }
        }
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        this.callback = callback;
        this.onValueChanged = onValue;
        Temp = value;
        if (IsChangeWall == false)
        {
            oldValue = value;
        }
        IsFirstOpen = true;

        // Picks this platform's Animator bool; CloseAnimator clears the same one to slide the
        // panel out.
        string isSliderStr = null;
        switch(ShareMethods.curDeviceType)
        {
            case (MyDeviceType.Windows):
            case (MyDeviceType.WebGL):
                isSliderStr = "IsSliderPC";
                break;
            case (MyDeviceType.iPad):
                isSliderStr = "IsSlideripad";
                break;
            default:
                isSliderStr = "IsSliderMobile";
                break;
        }
        IsSlider.SetBool(isSliderStr, true);
        // If the right drag point is visible, it is moved to the panel's anchor after a delay.
        // While drawing a room, the view is shifted so the last point is not hidden behind the
        // panel. Each coroutine starts only on an active object, for the same reason as in Close.
        if (GlobalObject.rightDragPointObj.activeSelf == true)

        {
            if (this != null && this.gameObject != null && gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                if (ShareMethods.shareMethods != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("start checkRightPoint");
                }
                StartCoroutine(checkRightPoint());
            }
        }

        //编辑墙时修改移动标尺位置的问题
        if (DrawRoomScript.drawRoomScript.isDrawRoom == true)
        {
            if (this != null && this.gameObject != null && gameObject.activeSelf && gameObject.activeInHierarchy)
            {
                if (ShareMethods.shareMethods != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("start checkDrawWallLastPointRightPoint");
                }
                StartCoroutine(checkDrawWallLastPointRightPoint());
            }
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then projects the last drawn point to the screen through
    /// camera2D. The cut-off is four fifths of the screen width less 50 px. On a 1920 px screen
    /// that is 1486, so a point at x 1600 is pulled back to 1486. The screen gap becomes a world
    /// offset, which is subtracted from houseAnchor's position, expressed in camera2D's local
    /// space, and tweened over 0.1 s. Points left of the cut-off leave the view alone.
    /// </summary>
    IEnumerator checkDrawWallLastPointRightPoint()
    {
        yield return new WaitForEndOfFrame();
        if (XQY.DrawRoom.lastPoint != null)
        {
            RoomPointDto dto = ShareMethods.GetPointDataByGUID(XQY.DrawRoom.lastPoint.GUID);
            if (dto != null)
            {
                GameObject go = ShareMethods.GetPointGObj(dto);
                if (go != null)
                {
                    Vector2 dragPointNoChangeCamera2D = GlobalObject.camera2D.WorldToScreenPoint(go.transform.position);
                    Canvas canvas = GetComponentInParent<Canvas>();
                    RectTransform canvasRectTransform = canvas.GetComponent<RectTransform>();
                    Vector2 pos = RectTransformUtility.WorldToScreenPoint(null, new Vector3(Screen.width - Screen.width / 5f, 0, 0));
                    if (dragPointNoChangeCamera2D.x > pos.x - 50)
                    {
                        Vector2 pBack = new Vector2(pos.x - 50, dragPointNoChangeCamera2D.y);

                        Vector3 differentPos = GlobalObject.camera2D.ScreenToWorldPoint(pBack);
                        Vector3 pp = GlobalObject.camera2D.gameObject.transform.InverseTransformPoint(GlobalObject.houseAnchor.transform.position - (go.transform.position - differentPos));
                        GlobalObject.houseAnchor.transform.DOLocalMove(pp, 0.1f);

                    }
                }
            }
        }
    }

    /// <summary>
    /// After 0.5 s, treats LocateAnc's position as a screen point, converts it to world space
    /// through camera2D, and passes it to the right drag point's BilichiDrag.
    /// </summary>
    IEnumerator checkRightPoint()
    {
        yield return new WaitForSeconds(0.5f);
        Vector2 dragPointNoChangeCamera2D = GlobalObject.camera2D.ScreenToWorldPoint(LocateAnc.position);
        GlobalObject.rightDragPointObj.transform.GetComponent<BilichiDrag>().SetPosWithInput(dragPointNoChangeCamera2D);
    }

    public Animator IsSlider;
    /// <summary>
    /// Maps the number-row and keypad digits to NumberClick, and Enter and Backspace to the confirm
    /// and delete listeners. Keyboard input therefore passes the same validation as the buttons.
    /// </summary>
    public void Update()
    {



        if (gameObject.activeSelf)
        {


            if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1))
            {
                NumberClick("1");
            }
            if (Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2))
            {
                NumberClick("2");
            }
            if (Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3))
            {
                NumberClick("3");
            }
            if (Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Alpha4))
            {
                NumberClick("4");
            }
            if (Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Alpha5))
            {
                NumberClick("5");
            }
            if (Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Alpha6))
            {
                NumberClick("6");
            }
            if (Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Alpha7))
            {
                NumberClick("7");
            }
            if (Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Alpha8))
            {
                NumberClick("8");
            }
            if (Input.GetKeyDown(KeyCode.Keypad9) || Input.GetKeyDown(KeyCode.Alpha9))
            {
                NumberClick("9");
            }
            if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Alpha0))
            {
                NumberClick("0");
            }
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                confirmBtn.onClick.Invoke();
            }
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                delBtn.onClick.Invoke();
            }
        }


        // Colours the entry every frame to preview what confirm would accept: red for empty text
        // or text outside the limits, green otherwise. In guide mode, anything above 6000 or other
        // than exactly 5700 is also red. Outside wall mode the text is always green.
        int outNum = 0;
        bool isSucess = int.TryParse(Temp, out outNum);
        Text inputInfoInput = input;
        if (IsChangeWall)
        {

            if (!isSucess || (outNum < changePointWallMinNum || outNum > 1000000 || MobileGuid.IsMobileGuid && outNum > 6000))
            {
                inputInfoInput.color = Color.red;
                return;
            }
            else
            {
                if (isSucess && changePointWallMaxNum > 0 && outNum > changePointWallMaxNum)
                {
                    inputInfoInput.color = Color.red;
                    return;
                }
            }
            if (MobileGuid.IsMobileGuid)
            {
                if (outNum != 5700)
                {
                    inputInfoInput.color = Color.red;
                    return;
                }
            }


            inputInfoInput.color = ShareMethods.shareMethods.BrandGreen;

        }
        else
        {
            inputInfoInput.color = ShareMethods.shareMethods.BrandGreen;
        }
    }
    public void Corutine_CloseAfterAnimi()
    {
    }

    string oldValue;
    /// <summary>
    /// Writes the value saved by Open, with "mm" appended, back into the label. It does nothing
    /// once Close has cleared oldValue, or when Open ran in wall mode.
    /// </summary>
    public void ResetMarginLine(UILabel label)
    {
        if (!string.IsNullOrEmpty(oldValue))
        {
            label.text = oldValue + "mm";
        }
    }
    /// <summary>
    /// Blocks a second Close while the slide-out is still pending; it is cleared when the panel
    /// finishes hiding.
    /// </summary>
    bool closing = false;
    /// <summary>
    /// A cancelling Close outside wall mode sends the saved value plus "mm" back through
    /// onValueChanged, undoing any live preview. For example, a panel opened with "2400" sends
    /// "2400mm". oldValue is dropped afterwards either way.
    /// </summary>
    public void Close(bool sure)
    {
        if (closing)
        {
            return;
        }
        closing = true;
        if (!sure && !IsChangeWall && oldValue != null)
        {
            onValueChanged(oldValue + "mm");
        }
        oldValue = null;

        // StartCoroutine fails on an inactive object, so an already-hidden panel skips the
        // animation and clears closing at once, as no animation will clear it.
        if (this != null && this.gameObject != null && gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            if (ShareMethods.shareMethods != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("start CloseAnimator");
            }
            StartCoroutine(CloseAnimator());
        }
        else
        {
            closing = false;
        }
    }

    /// <summary>
    /// After the frame ends, snaps the panel to x 160 at the device's usual height on iPad, Android
    /// and Windows. It then hides the panel, stops its coroutines and clears closing, with no
    /// animation.
    /// </summary>
    IEnumerator CloseWaitForEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(160, -80, 0);
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(160, -20, 0);
        }
        gameObject.SetActive(false);
        StopAllCoroutines();
        closing = false;
    }

    /// <summary>
    /// Slides the panel out, then after 0.5 s restores the defaults for the next Open: wall mode
    /// on, no callbacks, empty backing text. Stopping all coroutines also drops any pending
    /// drag-point or view adjustment started by Open.
    /// </summary>
    IEnumerator CloseAnimator()
    {
        switch (ShareMethods.curDeviceType)
        {
            case (MyDeviceType.Windows):
            case (MyDeviceType.WebGL):
                IsSlider.SetBool("IsSliderPC", false);
                break;
            case (MyDeviceType.iPad):
                IsSlider.SetBool("IsSlideripad", false);
                break;
            default:
                IsSlider.SetBool("IsSliderMobile", false);
                break;
        }


        yield return new WaitForSeconds(0.5f);
        IsChangeWall = true;
        callback = null;
        onValueChanged = null;
        temp = string.Empty;
        gameObject.SetActive(false);
        StopAllCoroutines();
        closing = false;
    }

    /// <summary>
    /// Live-update listener set by Open. It receives each edit through Temp and, on a cancelling
    /// Close, the restored value.
    /// </summary>
    Action<string> onValueChanged;
    /// <summary>
    /// Backing copy of the entry, read by the delete guard. CloseAnimator empties it while the
    /// displayed text stays.
    /// </summary>
    string temp;
}
