/*
 * Lists reminders fetched from the server one page at a time, with one button per reminder that
 * opens its web address in the system browser. Open starts a request chain at PageIndex. Each
 * response builds that page's buttons, appends its reminders to reminderData and requests the next
 * page. Titles are filled and buttons activated once the page count is passed. Close destroys the
 * buttons and resets the page and both lists. OpenWithAwake instead builds buttons from
 * caller-supplied address and title lists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPanel : UIView
{
    /// <summary>
    /// The 1-based number of the next page to request; the response callback advances it.
    /// </summary>
    int PageIndex {get;set;} = 1;
    /// <summary>
    /// The total number of pages, recomputed from RecordCount on every successful response.
    /// </summary>
    int PageCount {get;set;}

    public Button closeBtn;
    public Transform parent;
    public GameObject buttonPrefab;
    public GameObject NoRecords;
    public GameObject Loadimage;

    /// <summary>
    /// buttonPool and reminderData are filled in step, so entry i of each describes the same
    /// reminder.
    /// </summary>
    List<ButtonNode> buttonPool = new List<ButtonNode>();
    List<RemindersData> reminderData = new List<RemindersData>();

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
    }

    public override void Open()
    {
        base.Open();
        // PageIndex starts at 1 and is set back to 1 by Close, so the first request asks for
        // page 1.
        UpdateActivity(PageIndex);
    }

    //结合当前用户记录返回结果，显示对应的记录信息；
    public void OpenWithAwake(List<string> urls, List<string> titles)
    {
        base.Open();
        int i = 0;
        // urls and titles are paired by index, so titles needs at least urls.Count entries or the
        // title assignment throws.
        while (i < urls.Count)
        {
            GameObject go = UnityEngine.Object.Instantiate(buttonPrefab);
            // The button's name holds its 1-based position, which the click handler parses back to
            // find its address.
            go.name = (i + 1).ToString();
            go.transform.SetParent(parent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            ButtonNode button = new ButtonNode()
            {
                item = go,
                image = go.transform.GetComponent<Image>(),
                text = go.transform.Find("Text").GetComponent<Text>()
            };
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                int.TryParse(go.name, out int index);
                try
                {
                    if (IsWebUrl(urls[index - 1]))
                    {
                        Process.Start(urls[index - 1]);
                    }
                    else
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请重试"), 1);
                    }
                }
                catch (Exception)
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请重试"), 1);
                }
            });
            // Each web address is also opened in the browser immediately while its button is
            // built. Any failure here is swallowed.
            try
            {
                if (IsWebUrl(urls[i]))
                {
                    Process.Start(urls[i]);
                }
            }
            catch (Exception)
            {
            }
            button.text.text = titles[i];
            buttonPool.Add(button);
            i++;
        }
    }

    void UpdateActivity(int pageIndex)
    {
        if (Loadimage != null)  Loadimage.SetActive(true);

        GetReminderRequestData getReminderRequestData = new GetReminderRequestData();
        getReminderRequestData.CustomerID = ZFTools.GetCustomerID();
        getReminderRequestData.IsOnlyPopup = false;
        getReminderRequestData.IsAllArchivedIDsRequired = false;
        // The page size of 10 matches the hard-coded 10 in the callback's page and index
        // arithmetic.
        getReminderRequestData.PageSize = 10;
        PCController.pcController.personGetReminder(getReminderRequestData, pageIndex, GetReminderCallBack);
    }

    private void GetReminderCallBack(bool state, GetReminderReponseResultData data)
    {
        // The response can arrive after the panel was closed, disabled or destroyed. In that case
        // it is dropped, so no buttons are added to a hidden panel.
        if (this == null || gameObject == null || !gameObject.activeSelf || !enabled)
        {
            return;
        }
        if (state && data.IsOperationSuccess)
        {

            int recordCount = data.Result.RecordCount;
            // For example, 23 records give ceil(2.3) = 3 pages, and 0 records give 0 pages.
            PageCount = Mathf.CeilToInt(recordCount / 10.0f);
            // With 0 pages, or once PageIndex has passed the last page, the else branch only shows
            // what is already loaded.
            if (PageIndex <= PageCount)
            {
                // i runs over global positions for this page. For example, page 2 with 10
                // reminders gives i = 10 to 19, and the button names are 11 to 20.
                for (int i = (PageIndex - 1) * 10; i < (PageIndex - 1) * 10 + data.Result.Reminders.Count; i++)
                {

                    GameObject go = UnityEngine.Object.Instantiate(buttonPrefab);
                    go.name = (i + 1).ToString();
                    go.transform.SetParent(parent);
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    ButtonNode button = new ButtonNode()
                    {
                        item = go,
                        image = go.transform.GetComponent<Image>(),
                        text = go.transform.Find("Text").GetComponent<Text>()
                    };
                    go.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        int.TryParse(go.name, out int index);
                        try
                        {
                            // The click looks up the running list of all loaded reminders, which
                            // holds them in the same order as the button numbers.
                            if ((index >= 1) && (!string.IsNullOrEmpty(reminderData[index - 1].Url)) && IsWebUrl(reminderData[index - 1].Url))
                            {
                                Process.Start(reminderData[index - 1].Url);
                            }
                            else
                            {
                                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，地址有误"), 1);
                            }
                        }
                        catch (Exception e)
                        {
                            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败，请重试") + " " + e.Message, 1);
                        }

                    });

                    buttonPool.Add(button);
                    // This maps the global position back to an index within this page. For
                    // example, on page 2, i = 13 gives |10 - 13| = 3. On page 1, i is already the
                    // page index.
                    if (i >= 10)
                    {
                        reminderData.Add(data.Result.Reminders[Math.Abs(10 * (PageIndex - 1) - i)]);
                    }
                    else
                    {
                        reminderData.Add(data.Result.Reminders[i]);
                    }
                }

                PageIndex++;
                if (PageIndex > PageCount)
                {
                    // Only after the last page are titles written and all buttons activated.
                    for (int i = 0; i < reminderData.Count; i++)
                    {
                        buttonPool[i].item.SetActive(true);
                        buttonPool[i].text.text = reminderData[i].Title;
                    }
                }

                // The next page is requested even after the last one. That request lands in the
                // else branch, which shows the buttons again.
                UpdateActivity(PageIndex);
            }
            else
            {
                for (int i = 0; i < reminderData.Count; i++)
                {
                    buttonPool[i].item.SetActive(true);
                    buttonPool[i].text.text = reminderData[i].Title;
                }

            }

            // The "none" image appears only when no reminder has been loaded at all.
            SetNoRecordMsg(true);
        }
        else
        {
            // On failure, the server's error message is shown for 3 seconds and also uploaded as a
            // diagnostic.
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);

            #region 友盟添加统计,UriExample
            PCExampleClass pCPanel = new PCExampleClass();
            pCPanel.UploadAppDiagnosisForError("ActivityPanel - GetReminderCallBack ErrorMessage: " + data.ErrorMessage);
            #endregion
        }
        if (Loadimage != null && Loadimage.activeSelf) Loadimage.SetActive(false);
    }
    private static bool IsWebUrl(string url)
    {
        Uri uri;
        // Accepts only absolute http or https addresses. Relative paths and other schemes return
        // false.
        return Uri.TryCreate(url, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }

    void SetNoRecordMsg(bool NotFirstLoad)
    {
        // When NotFirstLoad is false (from Close), the no-records image is always hidden.
        if ((reminderData.Count == 0) & NotFirstLoad)
        {
            NoRecords.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
            NoRecords.SetActive(true);
        }
        else
        {
            NoRecords.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();
        SetNoRecordMsg(false);
        Loadimage.SetActive(false);
        PageIndex = 1;
        buttonPool.Clear();
        reminderData.Clear();
        if (parent.childCount > 0)
        {
            // Children are destroyed from the last index down.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Holds the instantiated button object together with its Image and Text, found once at
    /// creation.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }
}
