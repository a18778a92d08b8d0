using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Left-menu page of AI rooms (menu entries of type 2), opened by LeftMenuManger.OpenSinglePanel.
/// After an AI room was placed, the engine reports which of its products could be loaded
/// (UnityToPC.ReturnData: Load / NoLoad) and ShowUsedPanel shows that report. Listing the AI
/// rooms to choose from is done by code that is not in the sources.
/// </summary>
public class AIRoomPanel : LeftSingleBase
{
    /// <summary>The report of used and unused products.</summary>
    public GameObject usedPanel;

    /// <summary>Text of the report: products placed and products that could not be loaded.</summary>
    public Text usedText;

    public Button usedCloseBtn;

    public override void Init()
    {
        if (usedCloseBtn != null)
        {
            usedCloseBtn.onClick.AddListener(() =>
            {
                if (usedPanel != null)
                {
                    usedPanel.SetActive(false);
                }
            });
        }
        if (usedPanel != null)
        {
            usedPanel.SetActive(false);
        }
    }

    /// <summary>Shows how many products of the placed AI room were loaded and how many were not.</summary>
    public void ShowUsedPanel()
    {
        returnUnuserdProducts data = UnityToPC.unityToPC != null ? UnityToPC.unityToPC.ReturnData : null;
        if (data == null)
        {
            return;
        }
        if (usedText != null)
        {
            usedText.text = string.Format("{0}: {1}  {2}: {3}",
                MultilingualController.GetLocalizationStringByKey("已使用"), data.Load != null ? data.Load.Count : 0,
                MultilingualController.GetLocalizationStringByKey("未加载"), data.NoLoad != null ? data.NoLoad.Count : 0);
        }
        if (usedPanel != null)
        {
            usedPanel.SetActive(true);
        }
    }
}
