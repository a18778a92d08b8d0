using UnityEngine;

/// <summary>
/// Overlap check of cabinets in 3D: a cabinet that overlaps another is tinted
/// (CHouse3D_Drag.overColor) and set back to its own look when it no longer does.
/// </summary>
public static class CheckCabinetCollider
{
    /// <summary>Gives a 3D object back its normal tint.</summary>
    public static void set3DGobjDefTex(GameObject obj)
    {
        CHouse3D_Drag.setObjectColorWithChild(obj, CHouse3D_Drag.outColor);
    }

    // Finding overlapping cabinets is done by code that is not in the sources; these log the request.

    public static void checkCurDragCabinetCollider(RoomProductDto dto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CheckCabinetCollider.checkCurDragCabinetCollider " + (dto != null ? dto.gUID : ""), false);
    }

    public static void checkAllCabinetCollider()
    {
        ShareMethods.shareMethods.AddLogStrMessage("CheckCabinetCollider.checkAllCabinetCollider", false);
    }
}
