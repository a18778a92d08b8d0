using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of the floor-plan search (made by HouseUIManger from its prefab): it is given the
/// "province-city" region and the community name typed in HouseTypeSearchPanel, shows them, lists
/// the community's floor plans (PCController.personalSolutionJson) and opens the one picked as the
/// plan of the design; its back button returns to the search.
/// </summary>
public class HouseSearchResultPanel : MonoBehaviour, UIInterface
{
    public Button closeBtn;

    /// <summary>Shows the region and community searched for.</summary>
    public Text titleText;

    /// <summary>"province-city" of the search.</summary>
    public string RegionName { get; private set; }

    /// <summary>Community name of the search.</summary>
    public string CommunityName { get; private set; }

    /// <summary>Holds a row per plan found.</summary>
    public Transform content;

    /// <summary>A row (a button with its text), copied for each plan found.</summary>
    public Button planItem;

    /// <summary>The plans of the last search (one page).</summary>
    public List<SolutionJsonsData> Plans { get; private set; }

    private const int pageSize = 20;

    public bool State
    {
        get { return gameObject.activeSelf; }
    }

    public void Initialize()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(() =>
            {
                Close();
                HouseUIManger.Instance.HouseTypeSearch.Open();
            });
        }
        gameObject.SetActive(false);
    }

    /// <summary>Sets the search shown: region ("province-city") and community name.</summary>
    public void Init(string regionName, string communityName)
    {
        RegionName = regionName;
        CommunityName = communityName;
        if (titleText != null)
        {
            titleText.text = regionName + " " + communityName;
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        planItem.gameObject.SetActive(false);
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            if (content.GetChild(i) != planItem.transform)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
        PCController.pcController.personalSolutionJson(RegionName, CommunityName, 1, pageSize, ShowPlans);
    }

    private void ShowPlans(bool success, SolutionJsonsReponseResultData data)
    {
        if (this == null)
        {
            return;
        }
        if (!success || data == null || data.Result == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data != null ? data.ErrorMessage : "", 0);
            return;
        }
        Plans = data.Result.SolutionJsons ?? new List<SolutionJsonsData>();
        foreach (SolutionJsonsData plan in Plans)
        {
            Button row = Instantiate(planItem, content);
            row.gameObject.name = "plan_" + plan.ID;
            row.gameObject.SetActive(true);
            row.GetComponentInChildren<Text>().text = plan.CommunityName + " " + plan.HouseTypeDescription;
            SolutionJsonsData picked = plan;
            row.onClick.AddListener(() => StartCoroutine(OpenPlan(picked)));
        }
    }

    /// <summary>Downloads the picked plan's JSON and opens it as a new plan of the design.</summary>
    private IEnumerator OpenPlan(SolutionJsonsData plan)
    {
        string url = string.IsNullOrEmpty(plan.ScanedJsonUrl) ? plan.SolutionJsonUrl : plan.ScanedJsonUrl;
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(www.error, 0);
            yield break;
        }
        Close();
        PlayU3DData playU3DData = new PlayU3DData();
        playU3DData.houseLayoutSolutionID = -1;
        playU3DData.houseLayoutSolutionData = www.text;
        playU3DData.ProviderVersion = 1;
        playU3DData.UserCompanyRange = PCController.getCurrentRangeTypeString();
        CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(playU3DData));
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
