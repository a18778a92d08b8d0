/*
 * Mobile panel for searching a residential community. It takes a city from device location, a city
 * picker or saved locate info, and a name typed by the user. As the name changes, a server request
 * fills a suggestion dropdown. Search closes the panel and opens the result panel with a
 * "province-city" string and a community name. localInput's text doubles as the chosen city, and
 * defaultStr marks that none is chosen. Two per-frame Updater callbacks run: UpdateFouse,
 * registered by Open and removed by Close, lifts the panel while typing, and UpdateLoacateState
 * times out location after 10 seconds.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MobileController;

public class MobileSearchTypePanel : MobileUIBase
{
    public Button closeBtn;
    public DropDownTemplate dropTemplate;
    public OptionSelector optionSelector;
    public Text localInput;
    public Button localBtn;
    public InputField searchInput;
    public Button searchBtn;

    public GameObject cityPanel;
    public Button sureCityBtn;
    public Button closeCityBtn;
    public Dropdown provinceDrop;
    public Dropdown cityDrop;
    public Dropdown countryDrop;

    Vector2 adaptPanelOriginPos;
    public RectTransform adaptPanelRt;
    /// <summary>
    /// The placeholder city text; search and suggestions are skipped while localInput still shows
    /// it.
    /// </summary>
    string defaultStr = "请定位/选择小区所在城市";
    string defaultSearchStr = "请输入小区名称";
    /// <summary>
    /// The city text saved when the picker opens, so the picker's close button can restore it.
    /// </summary>
    string currentSelectLocal = "";

    List<string> results = new List<string>();
    /// <summary>
    /// Set only while a chosen suggestion is written into searchInput, so the onValueChanged
    /// handler skips a new server request for it.
    /// </summary>
    string selectName = "";
    public string LocationValue
    {
        get
        {
            return localInput.text;
        }
    }
    /// <summary>
    /// The most recent successful suggestion list, read by GetValue when searching.
    /// </summary>
    public List<CommunityReponseData> Result { get; private set; }

    /// <summary>
    /// Seconds elapsed since location started, counted by UpdateLoacateState.
    /// </summary>
    float elpise;
    bool searchBtnState;
    public bool SearchBtnState
    {
        get
        {
            return searchBtnState;
        }

        // Keeps the search button's interactable state in step with the flag.
        private set
        {
            searchBtnState = value;
            searchBtn.interactable = value;
        }
    }

    public override void Open()
    {
        base.Open();
        // Restores the panel's start position in case it was left lifted by focus or the city
        // picker.
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
        if (!string.IsNullOrEmpty(ZFTools.GetLocateInfo))
        { 
            // Grey A3 marks a real city; GrayColor marks the placeholder.
            localInput.color = new Color(0xA3 / 255f, 0xA3 / 255f, 0xA3 / 255f);
            localInput.text = ZFTools.GetLocateInfo;
        }
        else
        {
            localInput.color = ZFTools.GrayColor;
            localInput.text = defaultStr;
        }

        optionSelector.BackPos();
        searchInput.text = "";
        searchInput.placeholder.GetComponent<Text>().text =defaultSearchStr;

        SearchBtnState = false;
        dropTemplate.Close();
        Updater.Instance.AddFun(UpdateFouse);
    }

    public override void Init()
    {
        searchInput.keyboardType = TouchScreenKeyboardType.Default;
        // The original position is captured once here, and Open and waitClick return the panel to
        // it.
        adaptPanelOriginPos = adaptPanelRt.anchoredPosition;
        closeBtn.onClick.AddListener(() =>
        {
            MobileUIManager.GetWindow<MobileDrawWay>().Open();
            Close();
        });

        optionSelector.Init();
        dropTemplate.gameObject.SetActive(false);
        cityPanel.SetActive(false);
        closeCityBtn.onClick.AddListener(() =>
        {
            // The restored text is shown grey when it is the placeholder and A3 otherwise.
            if (currentSelectLocal.Equals(defaultStr))
            {
                localInput.color = ZFTools.GrayColor;
            }
            else
            {
                localInput.color = new Color(0xA3 / 255f, 0xA3 / 255f, 0xA3 / 255f);
            }

            localInput.text = currentSelectLocal;
            cityPanel.SetActive(false);
            ResetPos();
        });
        sureCityBtn.onClick.AddListener(() =>
        {
            string provinceCityText = optionSelector.LocalPos;
            // A disabled locate button means location is still running, so it is stopped and the
            // button re-enabled.
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
            }

            localInput.color = new Color(0xA3 / 255f, 0xA3 / 255f, 0xA3 / 255f);
            localInput.text = provinceCityText;
            ZFTools.SetLocateInfo(localInput.text);
            // Re-running the value-changed handler refreshes suggestions for the newly chosen
            // city.
            searchInput.onValueChanged.Invoke(searchInput.text);
            cityPanel.SetActive(false);
            ResetPos();
        });
        EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
        EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeselectBack;
        searchInput.onValueChanged.AddListener(SearchReslutBack);
        searchInput.onEndEdit.AddListener(OnEndEdit);
        localBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsConnectInternet())
            {
                CUserInterface.StartLocation("true");
                // The button stays disabled until a location result or the 10-second timeout
                // re-enables it.
                localBtn.interactable = false;
                Updater.Instance.AddFun(UpdateLoacateState);
                localInput.text = "正在定位所在城市...";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在定位所在城市...", 1);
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
        // The search button is enabled only when the box has text.
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        WaitClick();
    }
    private void WaitClick()
    {
        StartCoroutine(waitClick());
    }
    private  IEnumerator waitClick()
    {
        // The 0.1-second delay before restoring the position runs after OnEndEdit and after each
        // city-picker close.
        yield return new WaitForSeconds(0.1f);

        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }
    private void LocalSelectCallBack(GameObject go)
    {
        currentSelectLocal = localInput.text;
        optionSelector.SetSelectPos(currentSelectLocal);
        localInput.text = "";
        // Lifts the panel by 100 to make room for the city picker.
        adaptPanelRt.anchoredPosition = new Vector2(0, 100);
        cityPanel.SetActive(true);
    }

    private void SearchSelectBack(GameObject go)
    {
        dropTemplate.Close();
        cityPanel.SetActive(false);
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        // The placeholder is blanked while typing; DeselectBack puts it back if the box is left
        // empty.
        searchInput.placeholder.GetComponent<Text>().text = ""; ;
    }

    private void DeselectBack(GameObject go)
    {
        if (string.IsNullOrEmpty(searchInput.text))
        {
            dropTemplate.Close();
            searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        }
    }

    private void SearchReslutBack(string name)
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

        // Without a real city no request is sent, and the search button state is left unchanged.
        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        localInput.color = new Color(0xA3 / 255f, 0xA3 / 255f, 0xA3 / 255f);
        string localPro = localInput.text;
        SearchBtnState = true;

        // This matches only while selectCallBack assigns a chosen suggestion, so picking one sends
        // no new request.
        if (selectName.Equals(name))
        {
            return;
        }

        MobileController.Instance.personalCommunityNames(localPro, name, CallBack);
    }

    private void CallBack(bool state, GetCommunityReponseResultData data)
    {
        // The state flag is not checked. On success, Result is replaced and the names feed the
        // dropdown with selectCallBack as the pick handler.
        if (data.IsOperationSuccess)
        {
            List<string> results = new List<string>();
            Result = data.Result;
            foreach (var item in data.Result)
            {
                results.Add(item.CommunityName);
            }
            dropTemplate.AddOptions(results, selectCallBack);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    private void selectCallBack(string name)
    {
        selectName = name;
        // Assigning the text fires onValueChanged synchronously while selectName still matches,
        // and selectName is then cleared.
        searchInput.text = name;
        selectName = "";
        dropTemplate.Close();
    }

    private void SearchCallBack()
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
        string cityCode = "";

        // If the text exactly matches a suggestion, its own province and city are used, for
        // example "A" and "B" give "A-B". Otherwise the city text and typed name are passed as
        // they are.
        var tem = GetValue(searchInput.text);

        if (tem == null)
        {
            cityCode = localInput.text;
        }
        else
        {
            cityCode = string.Format("{0}-{1}", tem.ProvienceName, tem.CityName);
        }
        MobileUIManager.GetWindow<MobileSearchReeultPanel>().InitLoaclPos(cityCode, tem == null? searchInput.text : tem.CommunityName);
        MobileUIManager.GetWindow<MobileSearchReeultPanel>().Open();
    }

   private void UpdateFouse(float delta)
    {
        if (searchInput.isFocused)
        {
            // While the input has focus, the panel is held lifted to 150 every frame.
            adaptPanelRt.anchoredPosition = new Vector2(0, 150);
        }
    }

    private void UpdateLoacateState(float delta)
    {
        elpise += delta;
        // After more than 10 seconds with location still running, location is stopped and a
        // failure toast shown. The timer is then reset and unregistered either way.
        if (elpise > 10)
        {
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位", 0);
            }
            elpise = 0;
            Updater.Instance.RemoveFun(UpdateLoacateState);
        }
    }

    private void HouseDesign(int index)
    {
        // Starts a design with type 1 and the given index, then closes the panel.
        PanelManger.CombineInfo(1, null, index, null);
        Close();
    }

    public override void Close()
    {
        base.Close();
        Updater.Instance.RemoveFun(UpdateFouse);
        cityPanel.SetActive(false);
    }

    private void ResetPos()
    {
        WaitClick();
    }

    CommunityReponseData GetValue(string name)
    {
        // Returns the first suggestion whose CommunityName equals name exactly, or null when there
        // is no list or no match.
        CommunityReponseData tem = null;

        if (Result != null)
        {
            foreach (var item in Result)
            {
                if (item.CommunityName.Equals(name))
                {
                    tem = item;
                    break;
                }
            }
        }
        
        return tem;
    }

    /// <summary>
    /// Handles the location result JSON. On success it sets and saves the "province-city" text and
    /// refreshes suggestions. On a failed result it asks for a manual choice. Empty JSON changes
    /// nothing but the release below.
    /// </summary>
    public void GeteLocalPos(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            ReturnMobileLocationData jsonData = JsonConvert.DeserializeObject<ReturnMobileLocationData>(json);
            if (jsonData.IsOperationSuccess)
            {
                string cityCode = string.Format("{0}-{1}", jsonData.MobileLocationData.ProvienceName,
                    jsonData.MobileLocationData.CityName);

                localInput.color = new Color(0xA3 / 255f, 0xA3 / 255f, 0xA3 / 255f);
                localInput.text = cityCode;
                ZFTools.SetLocateInfo(localInput.text);
                searchInput.onValueChanged.Invoke(searchInput.text);
                // On Android, only a successful result stops location and the timeout here.
                if (ShareMethods.curDeviceType == MyDeviceType.Android && !localBtn.interactable)
                {
                    CUserInterface.StartLocation("false");
                    localBtn.interactable = true;
                    elpise = 0;
                    Updater.Instance.RemoveFun(UpdateLoacateState);
                }
            }
            else
            {
                localInput.text = "无法获取当前城市，请手动选择";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(jsonData.ErrorMessage, 0);
            }
        }

        // Outside Android the button and the timeout are released here; on Android a successful
        // result releases them above, otherwise the timeout in UpdateLoacateState does it.
        if (ShareMethods.curDeviceType != MyDeviceType.Android)
        {
            if (!localBtn.interactable)
            {
                localBtn.interactable = true;
                Updater.Instance.RemoveFun(UpdateLoacateState);
            }
        }
    }
}
