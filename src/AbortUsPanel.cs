/*
 * Shows the "about us" panel with one of two white backgrounds, picked by whether the current
 * language is simplified Chinese. Both close buttons share one close path. Open points the
 * animation component at the chosen background before the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关于我们界面
/// </summary>
public class AbortUsPanel : UIView
{
    public Button closeBtn;
    public Button closeBtn_EN;
    public GameObject WhiteBG;
    public GameObject WhiteBG_Overseas;


    public override void Init()
    {
        // When the panel is visible, it closes through the animation component. When it is already
        // inactive, there is nothing to animate, so it calls Close directly.
        closeBtn.onClick.AddListener(() => 
        {
            if (gameObject.activeSelf)
            {
                GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            }
            else
            {
                Close();
            }
           
        });
        closeBtn_EN.onClick.AddListener(() =>
        {
            if (gameObject.activeSelf)
            {
                GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            }
            else
            {
                Close();
            }
        });
    }

    public override void Open()
    {
        if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            // The animation component must target the background that will be visible, so Panel is
            // assigned before base.Open runs.
            GetComponent<UiappearAnmiEvent>().Panel = WhiteBG_Overseas.transform;
            WhiteBG_Overseas.SetActive(true);
            WhiteBG.SetActive(false);
        }
        else
        {
            GetComponent<UiappearAnmiEvent>().Panel = WhiteBG.transform;
            WhiteBG.SetActive(true);
            WhiteBG_Overseas.SetActive(false);
        }
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }
}
