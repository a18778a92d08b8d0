using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Overlap check of cabinets in 3D: a cabinet that overlaps another is tinted
/// (CHouse3D_Drag.overColor) and set back to its own look when it no longer does. Cabinets are the
/// products that exist only in 3D (ShareMethods.isOnlyCreateIn3D: the storage cabinets); two
/// overlap when the boxes of their colliders share more than touching faces.
/// </summary>
public static class CheckCabinetCollider
{
    /// <summary>Gives a 3D object back its normal tint.</summary>
    public static void set3DGobjDefTex(GameObject obj)
    {
        CHouse3D_Drag.setObjectColorWithChild(obj, CHouse3D_Drag.outColor);
    }

    /// <summary>After a cabinet was placed, moved or resized: it and the cabinets it overlapped or overlaps get their tint.</summary>
    public static void checkCurDragCabinetCollider(RoomProductDto dto)
    {
        if (dto == null || ShareMethods.currentProgramData == null || !ShareMethods.shareMethods.isOnlyCreateIn3D(dto.categoryID))
        {
            return;
        }
        checkAllCabinetCollider();
    }

    /// <summary>Every live cabinet in 3D is tinted as overlapping when it overlaps another, else given its normal tint.</summary>
    public static void checkAllCabinetCollider()
    {
        if (ShareMethods.currentProgramData == null)
        {
            return;
        }
        List<KeyValuePair<GameObject, Bounds>> cabinets = new List<KeyValuePair<GameObject, Bounds>>();
        foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus != 1))
        {
            if (!ShareMethods.shareMethods.isOnlyCreateIn3D(product.categoryID))
            {
                continue;
            }
            GameObject obj = ShareMethods.GetProduct3DGObj(product.gUID);
            Bounds bounds;
            if (obj != null && BoundsOf(obj, out bounds))
            {
                cabinets.Add(new KeyValuePair<GameObject, Bounds>(obj, bounds));
            }
        }
        foreach (var cabinet in cabinets)
        {
            bool overlaps = cabinets.Any(other => other.Key != cabinet.Key && Overlap(cabinet.Value, other.Value));
            CHouse3D_Drag.setObjectColorWithChild(cabinet.Key, overlaps ? CHouse3D_Drag.overColor : CHouse3D_Drag.outColor);
        }
    }

    /// <summary>The world box around the colliders of the object and its parts.</summary>
    static bool BoundsOf(GameObject obj, out Bounds bounds)
    {
        bounds = new Bounds();
        bool any = false;
        foreach (Collider c in obj.GetComponentsInChildren<Collider>())
        {
            Bounds b = c.bounds;
            if (!any)
            {
                bounds = b;
                any = true;
            }
            else
            {
                bounds.Encapsulate(b.min);
                bounds.Encapsulate(b.max);
            }
        }
        return any;
    }

    /// <summary>Whether two boxes overlap by more than 1 mm on every axis.</summary>
    static bool Overlap(Bounds a, Bounds b)
    {
        const float tolerance = 0.001f;
        return a.min.x < b.max.x - tolerance && b.min.x < a.max.x - tolerance
            && a.min.y < b.max.y - tolerance && b.min.y < a.max.y - tolerance
            && a.min.z < b.max.z - tolerance && b.min.z < a.max.z - tolerance;
    }
}
