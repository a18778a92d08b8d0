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
    /// Closes the outline along a suggested path: walls from its begin point (the last point drawn)
    /// through its corners to its end point, then the room they close with its floor, as one
    /// BiHeRoom undo step; the outline being drawn ends.
    /// </summary>
    public void CreateClosingElectPath(ClosePathDto path)
    {
        DrawHouseImage image = DrawHouseImage.current;
        if (path == null || image == null || DrawHouseV2SenseController.Instance == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        AthenaPoint begin = AthenaPoint.getAthenaPointByGUID(path.beginPointGUID);
        AthenaPoint end = AthenaPoint.getAthenaPointByGUID(path.endPointGUID);
        if (begin == null || end == null)
        {
            return;
        }
        string athenaBegin = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        List<AthenaWall> added = new List<AthenaWall>();
        AthenaPoint prev = begin;
        List<AthenaPoint> stops = new List<AthenaPoint>();
        if (path.pathPoints != null)
        {
            foreach (Vector2 corner in path.pathPoints)
            {
                stops.Add(image.GetOrAddAthenaPoint(corner));
            }
        }
        stops.Add(end);
        foreach (AthenaPoint next in stops)
        {
            AthenaWall w = image.AddAthenaWall(prev, next);
            if (w != null)
            {
                added.Add(w);
            }
            prev = next;
        }
        if (added.Count == 0)
        {
            return;
        }
        DORBERIX.DrawRect.WallToWall(added);
        DORBERIX.DrawRoom.ClearLastPoint();
        image.FinishDrawEdit(UndoOrRedoType.BiHeRoom, athenaBegin, begin.GUID);
    }
}
