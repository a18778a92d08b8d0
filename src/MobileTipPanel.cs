using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hints of the phone design screen: the tracing tip, the slide-to-draw tip shown by a wall end,
/// the drag-dot pop-up, and the anchor button that moves the drawing start point.
/// </summary>
public class MobileTipPanel : MobileUIBase
{
    /// <summary>Shown while tracing an image.</summary>
    public GameObject FascimileTip;

    /// <summary>"Slide to draw" tip placed next to the wall end being drawn.</summary>
    public GameObject SliderDrawTip;

    /// <summary>Hint to drag the dot, shown the first few times no open end exists.</summary>
    public GameObject DragDotPop;

    /// <summary>Button that lets the user move the drawing anchor.</summary>
    public Button anchorBtn;

    /// <summary>Whether the anchor may be moved now.</summary>
    public bool IsMoveAnchor { get; private set; }

    /// <summary>Turns anchor moving on or off.</summary>
    public void SetMoveAnchor(bool isMove)
    {
        IsMoveAnchor = isMove;
        if (anchorBtn != null)
        {
            anchorBtn.interactable = !isMove;
        }
    }

    /// <summary>After an outline was closed: the anchor button goes back to its start state.</summary>
    public void ResetAnchorBtnAction()
    {
        SetMoveAnchor(false);
        if (SliderDrawTip != null)
        {
            SliderDrawTip.SetActive(false);
        }
    }

    /// <summary>Source texts (the localisation keys) of the tips, kept from the first refresh.</summary>
    readonly System.Collections.Generic.Dictionary<Text, string> tipKeys = new System.Collections.Generic.Dictionary<Text, string>();

    /// <summary>Refreshes the tip texts after the language changed (the texts written in the view are the keys).</summary>
    public void changeUILanguage()
    {
        foreach (GameObject tip in new[] { FascimileTip, SliderDrawTip, DragDotPop })
        {
            if (tip == null)
            {
                continue;
            }
            foreach (Text text in tip.GetComponentsInChildren<Text>(true))
            {
                string key;
                if (!tipKeys.TryGetValue(text, out key))
                {
                    key = text.text;
                    tipKeys[text] = key;
                }
                if (!string.IsNullOrEmpty(key))
                {
                    text.text = MultilingualController.getMultilingualByKey(key);
                }
            }
        }
    }
}
