using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Suggested ways to close the outline being drawn: each suggestion has a close button (named by
/// its closeBtnGUID, tagged ClosingBtn) under ClosingButton2DParent; tapping one closes the outline
/// along that path.
/// </summary>
public class CustomDrawCreateObj : MonoBehaviour
{
    public static CustomDrawCreateObj instance;

    /// <summary>Parent of the close buttons in the 2D plan.</summary>
    public GameObject ClosingButton2DParent;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Removes the close buttons of the given suggestions.</summary>
    public void clearSuggestionClosingPoints(List<ClosePathDto> paths)
    {
        if (ClosingButton2DParent == null || paths == null)
        {
            return;
        }
        for (int i = ClosingButton2DParent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = ClosingButton2DParent.transform.GetChild(i).gameObject;
            foreach (ClosePathDto p in paths)
            {
                if (p != null && child.name == p.closeBtnGUID)
                {
                    Destroy(child);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Closes the outline along a suggested path. Adding the path's walls is done by code that is
    /// not in the sources; the request is logged.
    /// </summary>
    public void CreateClosingElectPath(ClosePathDto path)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CustomDrawCreateObj.CreateClosingElectPath " + (path != null ? path.closeBtnGUID : ""), false);
    }
}
