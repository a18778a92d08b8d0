using System.Linq;
using UnityEngine;

/// <summary>What a tap in the 3D view hits: a ray from the 3D camera through the screen point.</summary>
public static class OnTap3DSelectGameObject
{
    /// <summary>
    /// The object and point hit under a screen position (null and zero when nothing is hit).
    /// With ignoreUI (the default) a tap over a UI element hits nothing. The plan (its objects and
    /// backdrop, held by the 2D camera, which stays in 3D) is not part of the 3D view: the nearest hit
    /// outside it counts.
    /// </summary>
    public static void Get3DHitGameObject(Vector3 screenPos, out GameObject hitGObj, out Vector3 hitPoint, bool ignoreUI = true)
    {
        hitGObj = null;
        hitPoint = Vector3.zero;
        if (ignoreUI && PanelManger.IsClickOnUGUI)
        {
            return;
        }
        Camera cam = GlobalObject.camera3D;
        if (cam == null)
        {
            return;
        }
        RaycastHit hit = Physics.RaycastAll(cam.ScreenPointToRay(screenPos)).OrderBy(h => h.distance)
            .FirstOrDefault(h => h.collider != null && h.collider.GetComponentInParent<Camera>() != GlobalObject.camera2D);
        if (hit.collider != null)
        {
            hitGObj = hit.collider.gameObject;
            hitPoint = hit.point;
        }
    }
}
