using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The four distance lines (up, down, left, right) from the chosen 2D item to the nearest walls,
/// with their length labels; a tapped label can be edited to move the item (the typed distance
/// comes back through SetFurnitureDistance / SetDoorWinDistance).
/// </summary>
public class FurnitureMarginLine : MonoBehaviour
{
    public static FurnitureMarginLine Instance;

    /// <summary>The label being edited.</summary>
    public UILabel MargineLineLabel;

    /// <summary>One line object per direction (index as in DrawLineTo2D.wallSizeLines).</summary>
    public List<GameObject> lines = new List<GameObject>();

    /// <summary>True while a distance label is chosen for editing.</summary>
    [HideInInspector]
    public bool isSelectMargineLine;

    [HideInInspector]
    public float numScale = 1f;

    /// <summary>The last distance typed (JSON from the host), kept for SureRaingingValue.</summary>
    [HideInInspector]
    public string lastDistanceJson;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Keeps the labels readable at the plan's zoom.</summary>
    public void changeNumScale(float scale)
    {
        numScale = scale;
        foreach (GameObject line in lines)
        {
            if (line != null)
            {
                line.transform.localScale = new Vector3(scale, scale, 1f);
            }
        }
    }

    /// <summary>Shows or hides every line.</summary>
    public void HideLine(bool isShow)
    {
        foreach (GameObject line in lines)
        {
            if (line != null)
            {
                line.SetActive(isShow);
            }
        }
    }

    /// <summary>Shows or hides line index (isFurniture: the chosen item is furniture, not a door or window).</summary>
    public void Hide(int index, bool isShow, bool isFurniture)
    {
        if (index >= 0 && index < lines.Count && lines[index] != null)
        {
            lines[index].SetActive(isShow);
        }
    }

    /// <summary>Places line index between begin and end (plan-local), shown.</summary>
    public void SetArrowAndPoint(int index, Vector3 begin, Vector3 end, bool isFurniture)
    {
        if (index < 0 || index >= lines.Count || lines[index] == null)
        {
            return;
        }
        Transform t = lines[index].transform;
        Vector3 mid = (begin + end) / 2f;
        t.localPosition = new Vector3(mid.x, mid.y, t.localPosition.z);
        float angle = Mathf.Atan2(end.y - begin.y, end.x - begin.x) * Mathf.Rad2Deg;
        t.localRotation = Quaternion.Euler(0f, 0f, angle);
        lines[index].SetActive(true);
    }

    // Moving the item to a distance typed on its margin line is done by code that is not in the
    // sources; these two keep the request and log it.

    public void SetFurnitureDistance(string json)
    {
        lastDistanceJson = json;
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureMarginLine.SetFurnitureDistance " + json, false);
    }

    public void SetDoorWinDistance(string json)
    {
        lastDistanceJson = json;
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureMarginLine.SetDoorWinDistance " + json, false);
    }

    /// <summary>
    /// A distance typed for the measuring tool's last line between a wall and a product (mm, from
    /// the measure panel): the product moves straight towards or away from the wall until the gap
    /// between the wall's face and its edge is that distance; its record, size label and distance
    /// lines follow. A text that is no number, or no such line, changes nothing.
    /// </summary>
    public void SureRaingingValue(string json)
    {
        isSelectMargineLine = false;
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureMarginLine.SureRaingingValue " + json, false);
        DistanceLineController measure = ShareMethods.shareMethods.distanceLineController;
        double typed;
        if (measure == null || measure.lastWallLineGUID == null || !double.TryParse(json, out typed))
        {
            return;
        }
        if (typed < 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入的间距不能小于0");
            return;
        }
        Vector2 from;
        Vector2 to;
        int direction;
        if (!measure.Measure(measure.lastWallLineGUID, out from, out to, out direction))
        {
            return;
        }
        string productGUID = measure.lastWallProductGUID;
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(productGUID);
        GameObject product = ShareMethods.GetProductGObj(productGUID);
        Vector2 gap = to - from;
        if (dto == null || product == null || gap.magnitude < 0.0001f)
        {
            return;
        }
        Vector2 move = gap.normalized * ((float)typed / ShareMethods.furnitureScale - gap.magnitude);
        Transform plan = GlobalObject.lines.transform;
        product.transform.position += plan.TransformPoint(new Vector3(move.x, move.y, 0f)) - plan.TransformPoint(Vector3.zero);
        dto.coordinate = product.transform.localPosition.x.ToString() + "_" + product.transform.localPosition.y.ToString();
        FurnitureSize2D.Instance.SetFurnitureLabel(product.transform, true);
        measure.refreshMoveObjBiaoChi(product);
    }
}
