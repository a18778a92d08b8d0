using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Points the 3D camera at the whole plan: the camera target goes to the middle of the plan's
/// points (on the floor, plan units divided by ShareMethods.exceptNum) and the orbit distance is
/// set so the plan fits.
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour
{
    /// <summary>Centres the camera on the live points; houseHeight (mm) sets the least distance.</summary>
    public void SetCameraTargetPosition(List<RoomPointDto> points, float houseHeight)
    {
        if (points == null)
        {
            return;
        }
        bool any = false;
        float minX = 0, maxX = 0, minY = 0, maxY = 0;
        foreach (RoomPointDto p in points)
        {
            if (p == null || p.DeleteStatus == 1)
            {
                continue;
            }
            float x = (float)p.x;
            float y = (float)p.y;
            if (!any)
            {
                minX = maxX = x;
                minY = maxY = y;
                any = true;
            }
            minX = Mathf.Min(minX, x);
            maxX = Mathf.Max(maxX, x);
            minY = Mathf.Min(minY, y);
            maxY = Mathf.Max(maxY, y);
        }
        if (!any || GlobalObject.camera3DTarget == null)
        {
            return;
        }
        GlobalObject.camera3DTarget.transform.localPosition = new Vector3((minX + maxX) / 2f / ShareMethods.exceptNum, 0f, (minY + maxY) / 2f / ShareMethods.exceptNum);
        TBOrbit orbit = GlobalObject.camera3D != null ? GlobalObject.camera3D.GetComponent<TBOrbit>() : null;
        if (orbit != null)
        {
            float extent = Mathf.Max(maxX - minX, maxY - minY) / ShareMethods.exceptNum;
            orbit.IdealDistance = Mathf.Max(extent * 1.5f, houseHeight / 1000f);
        }
    }
}
