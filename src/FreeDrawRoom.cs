using UnityEngine;

/// <summary>
/// Free drawing of walls in the 2D plan: the first tap places the first point, the second the
/// second point; the point markers are made under the plan's point parent (GlobalObject.points).
/// </summary>
public class FreeDrawRoom : MonoBehaviour
{
    public static FreeDrawRoom current;

    /// <summary>Prefab of a point marker.</summary>
    public GameObject pointPrefab;

    [HideInInspector]
    public bool haveFirstPoint;

    [HideInInspector]
    public bool haveSecondPoint;

    [HideInInspector]
    public GameObject firstPointGObj;

    [HideInInspector]
    public GameObject secondPointGObj;

    void Awake()
    {
        current = this;
    }

    /// <summary>A tap in the plan (plan-local point): it becomes the first or the second point.</summary>
    public void onTapPoint(Vector3 point)
    {
        if (!haveFirstPoint)
        {
            createFiretOrSecondPoint(point, true, true);
        }
        else if (!haveSecondPoint)
        {
            createFiretOrSecondPoint(point, false, true);
        }
    }

    /// <summary>Makes the first (isFirst) or second point marker at point.</summary>
    public void createFiretOrSecondPoint(Vector3 point, bool isFirst, bool isRecord)
    {
        GameObject marker = pointPrefab != null ? Instantiate(pointPrefab) : new GameObject();
        marker.name = isFirst ? "FreeDrawFirstPoint" : "FreeDrawSecondPoint";
        if (GlobalObject.points != null)
        {
            marker.transform.parent = GlobalObject.points.transform;
        }
        marker.transform.localPosition = point;
        if (isFirst)
        {
            if (firstPointGObj != null)
            {
                Destroy(firstPointGObj);
            }
            firstPointGObj = marker;
            haveFirstPoint = true;
        }
        else
        {
            if (secondPointGObj != null)
            {
                Destroy(secondPointGObj);
            }
            secondPointGObj = marker;
            haveSecondPoint = true;
        }
    }
}
