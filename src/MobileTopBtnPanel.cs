using UnityEngine;

/// <summary>
/// Top bar of the phone design screen. It knows how the current plan is being made
/// (CurrentOpenType: drawing walls, tracing an image, by hand …), which the 2D tools check, and it
/// shows the magnifier with its two points while a point or wall is dragged.
/// </summary>
public class MobileTopBtnPanel : MobileUIBase
{
    /// <summary>The magnifier shown while dragging.</summary>
    public GameObject BigShowPanel;

    /// <summary>Magnifier points; DragPoingOrWall reads their world positions.</summary>
    public GameObject BigShowpoint1;

    public GameObject BigShowpoint2;

    /// <summary>How the plan is being made.</summary>
    public OpenType CurrentOpenType { get; set; }

    public OpenType getOpenType()
    {
        return CurrentOpenType;
    }

    /// <summary>Shows the bar for a way of making the plan.</summary>
    public void OpenWithType(OpenType type)
    {
        CurrentOpenType = type;
        Open();
    }

    /// <summary>Shows or hides the magnifier.</summary>
    public void BigShowCtl(bool isShow)
    {
        if (BigShowPanel != null)
        {
            BigShowPanel.SetActive(isShow);
        }
    }
}
