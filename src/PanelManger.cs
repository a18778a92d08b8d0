using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shared UI questions of the design scene: whether the pointer is over a UI element (so clicks
/// and keys go to the panel, not the plan), and the record of how a design was started on mobile.
/// </summary>
public static class PanelManger
{
    /// <summary>
    /// True while the mouse, or any current touch, is over a UI element of the event system.
    /// </summary>
    public static bool IsClickOnUGUI
    {
        get
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                return false;
            }
            if (eventSystem.IsPointerOverGameObject())
            {
                return true;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (eventSystem.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Kind of the last start recorded by CombineInfo (1: a floor-plan design).</summary>
    public static int CombineType { get; private set; }

    /// <summary>Index of the house shape or search result the last design started from.</summary>
    public static int CombineIndex { get; private set; }

    public static string CombineData { get; private set; }

    public static string CombineExtra { get; private set; }

    /// <summary>
    /// Records how the current design was started (tracing an image, a house shape by index, a
    /// search result). What the original handed these values on to is not in the sources; they
    /// are kept here and logged.
    /// </summary>
    public static void CombineInfo(int type, string data = null, int index = 0, string extra = null)
    {
        CombineType = type;
        CombineData = data;
        CombineIndex = index;
        CombineExtra = extra;
        Debug.Log("PanelManger.CombineInfo type=" + type + " index=" + index);
    }
}
