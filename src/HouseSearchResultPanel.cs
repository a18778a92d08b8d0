using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of the floor-plan search (made by HouseUIManger from its prefab): it is given the
/// "province-city" region and the community name typed in HouseTypeSearchPanel, shows them, and
/// its back button returns to the search. Fetching the community's floor plans is done by code
/// that is not in the sources (no request for it is visible), so no result list is filled.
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
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
