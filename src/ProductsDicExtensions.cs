using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lookups and clean-up on the dictionaries that the download code keeps: products by ID, and
/// loading entries (boxes or waiting IDs) by GUID.
/// </summary>
public static class ProductsDicExtensions
{
    /// <summary>The product with this ID, or null when the result holds none.</summary>
    public static Products GetProductDto(this Dictionary<string, Products> dic, string productID)
    {
        Products product;
        if (dic != null && productID != null && dic.TryGetValue(productID, out product))
        {
            return product;
        }
        return null;
    }

    /// <summary>Removes an entry; a scene object it holds is destroyed.</summary>
    public static void Destroy<TValue>(this Dictionary<string, TValue> dic, string key)
    {
        TValue value;
        if (dic == null || key == null || !dic.TryGetValue(key, out value))
        {
            return;
        }
        dic.Remove(key);
        Object obj = value as Object;
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Marks an entry's loading box as downloaded (AfterDownloaded). The box stays in the
    /// dictionary until its object is made (Destroy).
    /// </summary>
    public static void AfterDownload<TValue>(this Dictionary<string, TValue> dic, string key)
    {
        TValue value;
        if (dic != null && key != null && dic.TryGetValue(key, out value))
        {
            GameObject box = value as GameObject;
            if (box != null)
            {
                box.AfterDownloaded();
            }
        }
    }

    /// <summary>A loading box whose download ended: its loading animation (CShowLoading) is removed.</summary>
    public static void AfterDownloaded(this GameObject box)
    {
        if (box == null)
        {
            return;
        }
        foreach (CShowLoading loading in box.GetComponentsInChildren<CShowLoading>(true))
        {
            Object.Destroy(loading);
        }
    }
}
