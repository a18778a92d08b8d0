using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Positions of the products standing on a product (vases on a table …) relative to it, recorded
/// before it is moved, turned or resized so they can follow it.
/// </summary>
public static class CHouse2D_API
{
    /// <summary>Last recorded offsets of the products on a base product, by the base object's name.</summary>
    public static Dictionary<string, Dictionary<string, Vector3>> onProductsRelativePos = new Dictionary<string, Dictionary<string, Vector3>>();

    /// <summary>
    /// Records, for every child product of baseObj (its children carrying FurnitureInfo3D), its
    /// position in baseObj's space. Finding products standing on it without being its children is
    /// done by code that is not in the sources.
    /// </summary>
    public static void RecordOnProductsRelativePos(GameObject baseObj, bool is3D = true, bool isRotation = false)
    {
        if (baseObj == null)
        {
            return;
        }
        Dictionary<string, Vector3> positions = new Dictionary<string, Vector3>();
        foreach (FurnitureInfo3D info in baseObj.GetComponentsInChildren<FurnitureInfo3D>(true))
        {
            if (info.gameObject != baseObj)
            {
                positions[info.gameObject.name] = baseObj.transform.InverseTransformPoint(info.transform.position);
            }
        }
        onProductsRelativePos[baseObj.name] = positions;
    }
}
