using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 2D measuring tool (ShareMethods.shareMethods.distanceLineController): distance lines
/// (BiaoChi) between a product and a wall or another product. The sources hold only its callers:
/// the lines it draws are not in them, so each step keeps the least body; the measured pairs are
/// kept so deleting works on them.
/// </summary>
public class DistanceLineController : MonoBehaviour
{
    /// <summary>Measured pairs by line GUID: the names of the two objects measured between.</summary>
    private readonly Dictionary<string, KeyValuePair<string, string>> lines = new Dictionary<string, KeyValuePair<string, string>>();

    /// <summary>Scale applied to the line labels so they keep their screen size.</summary>
    public float numScale = 1;

    public void openCeJuRefresh() { }

    public void changeNumScale(float scale)
    {
        numScale = scale;
    }

    /// <summary>Measures between a tapped object and a wall (or the last object).</summary>
    public void MeasureClickWall(GameObject tapObj, string measuringName, GameObject otherObj)
    {
        if (tapObj == null || otherObj == null || string.IsNullOrEmpty(measuringName))
        {
            return;
        }
        lines[measuringName] = new KeyValuePair<string, string>(tapObj.name, otherObj.name);
    }

    /// <summary>Starts a distance line between two products as the second is dragged.</summary>
    public void dragBeginCreateDistanceLine(GameObject fromObj, GameObject toObj, RoomProductDto fromDto, RoomProductDto toDto)
    {
        if (fromDto == null || toDto == null)
        {
            return;
        }
        lines[fromDto.gUID + "_" + toDto.gUID] = new KeyValuePair<string, string>(fromDto.gUID, toDto.gUID);
    }

    /// <summary>Keeps the lines of a moved object with it.</summary>
    public void refreshMoveObjBiaoChi(GameObject movedObj) { }

    /// <summary>Deletes the lines listed.</summary>
    public void deleteBiaoChi(List<DistanceLineItemData> lineData)
    {
        if (lineData == null)
        {
            return;
        }
        foreach (DistanceLineItemData item in lineData)
        {
            if (item != null && item.GUID != null)
            {
                lines.Remove(item.GUID);
            }
        }
    }

    /// <summary>Deletes the line with this GUID, or (all) every line that involves it (on the given wall when one is named).</summary>
    public void deleteBiaoChi(string guid, bool all = false, string wallGUID = null)
    {
        if (guid == null)
        {
            return;
        }
        lines.Remove(guid);
        if (all)
        {
            List<string> remove = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<string, string>> line in lines)
            {
                bool hasObj = line.Value.Key == guid || line.Value.Value == guid;
                bool onWall = wallGUID == null || line.Value.Key == wallGUID || line.Value.Value == wallGUID;
                if (hasObj && onWall)
                {
                    remove.Add(line.Key);
                }
            }
            foreach (string key in remove)
            {
                lines.Remove(key);
            }
        }
    }
}
