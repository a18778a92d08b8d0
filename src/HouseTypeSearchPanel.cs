/*
 * Drives a panel where the user picks a city and types a community name. Each text change queries
 * the server through PCController for matching names and shows them in a dropdown. The search
 * button or Enter closes the panel and hands the city and text to the result panel. The city comes
 * from a city-picker sub-panel, from mobile location JSON passed to GeteLocalPos, or from a chain
 * of IP lookup coroutines; each path writes it to localInput, saves it with ZFTools.SetLocateInfo
 * and re-fires the search query. Initialize must run before Open, because it fetches the child
 * components and wires every listener.
 */
using System.Collections;
using System.Collections.Generic;
using DilitechUnityShare;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class HouseTypeSearchPanel : MonoBehaviour, UIInterface
{
    DropDownTemplate dropTemplate;
    public Button closeBtn;
    public InputField localInput;
    public InputField searchInput;
    public Button localBtn;
    public Button searchBtn;
    public Button closeCityBtn;
    public Button sureCityBtn;
    public GameObject cityPanel;
    public string LocationValue
    {
        get
        {
            return localInput.text;
        }
    }
    /// <summary>
    /// Holds the community list from the latest successful query; GetValue searches it by name.
    /// </summary>
    public List<CommunityReponseData> Result { get; private set; }

    ReponseResultIPData ipData;

    List<string> results = new List<string>();

    private OptionSelector optionSelector;

    /// <summary>
    /// Set only inside selectCallBack, so the text change it causes does not start another query.
    /// </summary>
    string selectName = "";

    /// <summary>
    /// Always zero after Initialize; several handlers move the BG panel back to it.
    /// </summary>
    Vector2 adaptPanelOriginPos;

    RectTransform adaptPanelRt;
    const float ResoulutionHeight = 720;

    const string defaultStr = "请定位/选择小区所在城市";
    const string defaultSearchStr = "请输入所在小区名称";
    /// <summary>
    /// City text saved when the picker opens, and restored if the picker is cancelled.
    /// </summary>
    string currentLocalTxt;
    bool searchBtnState;
    public bool SearchBtnState
    {
        get
        {
            return searchBtnState;
        }
        private set
        {
            searchBtnState = value;
            // Update's Enter handling reads the button's interactable flag, so setting this
            // property keeps the flag and the button in step.
            searchBtn.interactable = value;
        }
    }
    public bool State
    {
        get
        {
            return gameObject.activeSelf;
        }
    }
    public void Initialize()
    {
        optionSelector = transform.GetComponentInChildren<OptionSelector>();
        optionSelector.Init();
        dropTemplate = transform.GetComponentInChildren<DropDownTemplate>();

        adaptPanelRt = transform.Find("BG").GetComponent<RectTransform>();
        adaptPanelOriginPos = Vector2.zero;

        dropTemplate.gameObject.SetActive(false);
        
        SearchBtnState = false;
        closeBtn.onClick.AddListener(() =>
        {
            DrawWayPanel drawWay = HouseUIManger.Instance.DrawWay;
            // Reopens the drawing panel in show state as the back action.
            string tempStr = DrawWayPanel.ShowState.ToString();
            drawWay.JsonValue = tempStr;
            drawWay.Open();
            Close();
        });
        closeCityBtn.onClick.AddListener(() =>
        {
            // LocalSelectCallBack cleared the field when the picker opened, so cancelling puts the
            // saved city back.
            localInput.text = currentLocalTxt;
            cityPanel.SetActive(false);

            adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
        });
        sureCityBtn.onClick.AddListener(() =>
        {
            string localPos = optionSelector.LocalPos;
            localInput.text = localPos;
            ZFTools.SetLocateInfo(localPos);
            // Re-firing the change event with the unchanged text reruns the community query for
            // the newly chosen city.
            searchInput.onValueChanged.Invoke(searchInput.text);
            cityPanel.SetActive(false);
            // If an IP location is still pending, choosing by hand ends the wait and cancels the
            // 10-second timeout.
            if (!localBtn.interactable)
            {
                localBtn.interactable = true;
                StopCoroutine("StopLocate");
            }

            adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
        });

        EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
        EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeslectBack;
        searchInput.onValueChanged.AddListener(SearchReslutBack);

        searchInput.onEndEdit.AddListener(OnEndEdit);

        localBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsConnectInternet())
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("开始定位", 2);
                localBtn.interactable = false;
                // Started by name so that sureCityBtn and GeteLocalPos can stop it with
                // StopCoroutine using the same name.
                StartCoroutine("StopLocate");
                GetIpAddress();
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            }


        });

        searchBtn.onClick.AddListener(SearchCallBack);
    }

    private void OnEndEdit(string currentInputString)
    {
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        WaitClick();
    }


    private void WaitClick()
    {
        StartCoroutine(waitClick());
    }

    IEnumerator waitClick()
    {
        // Waits a tenth of a second after editing ends before moving the BG panel back.
        yield return new WaitForSeconds(0.1f);

        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }
    /// <summary>
    /// Runs on every text change. With no network it only shows a toast, and empty text disables
    /// search and closes the dropdown. With no city, or the default prompt, it stops and leaves the
    /// button state as it was. Otherwise it enables search and, unless the text is the name just
    /// picked from the dropdown, asks the server for communities in that city matching the text.
    /// </summary>
    void SearchReslutBack(string name)
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            SearchBtnState = false;
            dropTemplate.Close();
            return;
        }
        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        string input = localInput.text;
        SearchBtnState = true;
        if (selectName.Equals(name))
        {
            return;
        }
        PCController.pcController.personalCommunityNames(input, name, CallBack);
    }

    /// <summary>
    /// Replaces Result and fills the dropdown with the names in server order; a failure message, or
    /// any exception while building the list, is shown as a toast instead.
    /// </summary>
    private void CallBack(bool state, GetCommunityReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            try
            {
                List<string> result = new List<string>();
                Result = data.Result;
                foreach (var item in data.Result)
                {
                    result.Add(item.CommunityName);
                }
                dropTemplate.AddOptions(result, selectCallBack);
            }
            catch (System.Exception ex)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(ex.Message, 0);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    /// <summary>
    /// Setting searchInput.text fires onValueChanged at once, so SearchReslutBack sees the match
    /// with selectName and skips a new query. selectName is then cleared, so typing the same name
    /// later still queries.
    /// </summary>
    private void selectCallBack(string name)
    {
        selectName = name;
        searchInput.text = name;
        selectName = "";
        dropTemplate.Close();
    }



    private void Update()
    {
        // Either Enter key acts like clicking search, but only while the button is enabled.
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            if (searchBtn.interactable)
            {
                SearchCallBack();
            }
        }
    }

    void LocalSelectCallBack(GameObject go)
    {
        currentLocalTxt = localInput.text;
        cityPanel.SetActive(true);
        optionSelector.SetSelectPos(currentLocalTxt);
        // Emptied while the picker is open; closeCityBtn or sureCityBtn fills it again.
        localInput.text = "";
    }
    void SearchSelectBack(GameObject go)
    {
        dropTemplate.Close();
        cityPanel.SetActive(false);
        // Hides the placeholder while typing; DeslectBack puts it back if the field is left empty.
        searchInput.placeholder.GetComponent<Text>().text = "";
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
    }
    void DeslectBack(GameObject go)
    {
        if (string.IsNullOrEmpty(searchInput.text))
        {
            searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        }
    }
    /// <summary>
    /// Needs network and a chosen city, then closes this panel and opens the result panel.
    /// </summary>
    void SearchCallBack()
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            return;
        }
        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        Close();
        string regionName = "";
        string city = "";
        // Expects the city text as at least two parts joined by '-', as the locate paths write it;
        // only the first two are kept, so "A-B-C" gives "A-B".
        string[] temp = localInput.text.Split('-');
        regionName = string.Format("{0}-{1}", temp[0], temp[1]);
        // The variable named city holds the typed community text and goes to Init as its second
        // argument.
        city = searchInput.text;
        HouseSearchResultPanel resultPanel = HouseUIManger.Instance.HouseResult;
        resultPanel.Init(regionName, city);
        resultPanel.Open();
    }

    /// <summary>
    /// JsonUtility fills these fields by name from the IP location response.
    /// </summary>
    [System.Serializable]
    public class LocationInfo
    {
        public string regionName;
        public string city;
        public string country;
        public string countryCode;
        public string status;
    }

    /// <summary>
    /// Asks a public service for this device's public IP. It passes the trimmed text to callback,
    /// or null after a connection or protocol error, so it calls back once either way.
    /// </summary>
    public static IEnumerator GetURL(System.Action<string> callback)
    {
        using (UnityEngine.Networking.UnityWebRequest webRequest = UnityEngine.Networking.UnityWebRequest.Get("https://api.ipify.org"))
        {
            yield return webRequest.SendWebRequest();

            // Check for errors
            if (webRequest.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError ||
                webRequest.result == UnityEngine.Networking.UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError(webRequest.error);
                callback(null);
            }
            else
            {
                // Extract and return the IP address
                callback(webRequest.downloadHandler.text.Trim());
            }
        }
    }
    public void GetIpAddress()
    {
        StartCoroutine(GetIPAddressCoroutine());
    }

    IEnumerator GetIPAddressCoroutine()
    {
        // Runs GetURL inside this coroutine, then starts a second request for the IP's location in
        // Chinese; without an IP it only logs failure code 0.
        yield return GetURL((ip) =>
        {
            if (!string.IsNullOrEmpty(ip))
            {
                var api = "http://ip-api.com/json/" + ip + "?lang=zh-CN";

                StartCoroutine(FetchIpAddress(api));
            }
            else 
            {
                FailLocate(0);
            }
        });
    }

    /// <summary>
    /// On success, sets the city as "region-city", saves it and reruns the query. A request error
    /// logs code 1 and a parse error logs code 2; in both cases the locate button stays disabled
    /// until StopLocate's timeout re-enables it.
    /// </summary>
    private IEnumerator FetchIpAddress(string url)
    {
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            // 发送请求
            yield return www.SendWebRequest();

            // 检查请求是否成功
            if (www.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError || www.result == UnityEngine.Networking.UnityWebRequest.Result.ProtocolError)
            {
                FailLocate(1);
            }
            else
            {
                string jsonResponse = www.downloadHandler.text;
                try
                {
                    LocationInfo locationInfo = JsonUtility.FromJson<LocationInfo>(jsonResponse);
                    string localStr;
                    if (!locationInfo.regionName.Contains("市"))
                    {
                        localStr = locationInfo.regionName + "-" + locationInfo.city;
                    }
                    else
                    {
                        localStr = locationInfo.regionName + "-" + locationInfo.city;
                    }
                    localInput.text = localStr;
                    ZFTools.SetLocateInfo(localInput.text);
                    searchInput.onValueChanged.Invoke(searchInput.text);
                    // Re-enabling the button here makes StopLocate's later check find it enabled,
                    // so no failure toast is shown.
                    localBtn.interactable = true;
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位完成", 0);
                }
                catch (System.Exception ex)
                {
                    FailLocate(2);
                    Debug.LogError(ex);
                }
            }
        }
    }

    void FailLocate(int i)
    {
        Debug.LogError("Failed to locate " + i.ToString());
    }

    /// <summary>
    /// Pauses the Unity view, restores the last saved city or empties the field, clears the search
    /// text, and resets the picker, dropdown, panel position and search button.
    /// </summary>
    public void Open()
    {
        localBtn.gameObject.SetActive(false);
        ShareMethods.shareMethods.isPauseUnity = true;//暂停unity画面
        optionSelector.BackPos();
        gameObject.SetActive(true);
        if (!string.IsNullOrEmpty(ZFTools.GetLocateInfo))
        {
            localInput.text = ZFTools.GetLocateInfo;
        }
        else
        {
            localInput.text = "";
        }
        searchInput.text = string.Empty;
        cityPanel.SetActive(false);
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;

        SearchBtnState = false;
        dropTemplate.Close();

        searchInput.keyboardType = TouchScreenKeyboardType.Search;
        searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
    }

    /// <summary>
    /// Resumes the Unity view and stops every coroutine on this object, including a pending
    /// StopLocate timeout and any location requests.
    /// </summary>
    public void Close()
    {
        ShareMethods.shareMethods.isPauseUnity = false;//打开unity画面
        results.Clear();
        StopAllCoroutines();
        selectName = "";
        gameObject.SetActive(false);
        cityPanel.SetActive(false);
    }

    /// <summary>
    /// Returns the first Result item whose CommunityName equals name, or null when there is no list
    /// or no match.
    /// </summary>
    private CommunityReponseData GetValue(string name)
    {
        CommunityReponseData result = null;
        if (Result != null)
        {
            foreach (var item in Result)
            {
                if (item.CommunityName.Equals(name))
                {
                    result = item;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Takes a mobile location result as JSON and sets the city as "province-city". Whatever the
    /// outcome, even with empty JSON, it re-enables a waiting locate button and cancels its
    /// timeout.
    /// </summary>
    public void GeteLocalPos(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            ReturnMobileLocationData mobile = Newtonsoft.Json.JsonConvert.DeserializeObject<ReturnMobileLocationData>(json);
            if(mobile.IsOperationSuccess)
            {
                string localStr = string.Format("{0}-{1}", mobile.MobileLocationData.ProvienceName, mobile.MobileLocationData.CityName);
                localInput.text = localStr;
                ZFTools.SetLocateInfo(localInput.text);
                searchInput.onValueChanged.Invoke(searchInput.text);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(mobile.ErrorMessage,0);
            }
        }
        if (!localBtn.interactable)
        {
            StopCoroutine("StopLocate");
            localBtn.interactable = true;
        }
    }

    /// <summary>
    /// Ten seconds after locating starts, if nothing has re-enabled the button, this enables it and
    /// tells the user that locating failed.
    /// </summary>
    IEnumerator StopLocate()
    {
        yield return new WaitForSeconds(10f);
        if (!localBtn.interactable)
        {
            localBtn.interactable = true;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位或手动选择", 0);
        }
    }

    private bool ISMath(string str)
    {
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[一-龥_a-zA-Z0-9-]+$");
        return r.IsMatch(str);
    }
}
