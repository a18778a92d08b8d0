using UnityEngine.UI;

/// <summary>
/// Phone form of HouseSearchResultPanel: given the "province-city" text and the community name
/// from MobileSearchTypePanel, it shows them; back returns to the search. Fetching the community's
/// floor plans is done by code that is not in the sources, so no result list is filled.
/// </summary>
public class MobileSearchReeultPanel : MobileUIBase
{
    public Button closeBtn;

    public Text titleText;

    public string CityCode { get; private set; }

    public string CommunityName { get; private set; }

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(() =>
            {
                Close();
                MobileUIManager.GetWindow<MobileSearchTypePanel>().Open();
            });
        }
    }

    /// <summary>Sets the search shown.</summary>
    public void InitLoaclPos(string cityCode, string communityName)
    {
        CityCode = cityCode;
        CommunityName = communityName;
        if (titleText != null)
        {
            titleText.text = cityCode + " " + communityName;
        }
    }
}
