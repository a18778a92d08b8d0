using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inner-wall length labels of the 2D plan (shown when the marking-line mode is
/// InteriorWall): their scale follows the plan zoom, and a wall's label is highlighted while the
/// wall is being edited.
/// </summary>
public class WallWithinController : MonoBehaviour
{
    public static WallWithinController current;

    /// <summary>Inner-wall length labels by wall GUID.</summary>
    public Dictionary<string, GameObject> lengthLabels = new Dictionary<string, GameObject>();

    [HideInInspector]
    public float displayScale = 1f;

    /// <summary>Walls whose label is highlighted, by wall GUID, with the wall that was clicked.</summary>
    readonly Dictionary<string, string> selectedLabels = new Dictionary<string, string>();

    void Awake()
    {
        current = this;
    }

    /// <summary>Keeps the labels readable at the plan's zoom (scale is 1 / the plan's scale).</summary>
    public void setWallWithinDisplayScale(float scale, GameObject onlyLabel = null)
    {
        displayScale = scale;
        foreach (GameObject label in lengthLabels.Values)
        {
            if (label != null && (onlyLabel == null || label == onlyLabel))
            {
                label.transform.localScale = new Vector3(scale, scale, 1f);
            }
        }
    }

    /// <summary>Marks a wall's inner length label as edited (isSelect) or not.</summary>
    public void changeLenghtLabelStatus(string wallGUID, bool isSelect, string clickWallGUID)
    {
        if (string.IsNullOrEmpty(wallGUID))
        {
            return;
        }
        if (isSelect)
        {
            selectedLabels[wallGUID] = clickWallGUID;
        }
        else
        {
            selectedLabels.Remove(wallGUID);
        }
    }
}
