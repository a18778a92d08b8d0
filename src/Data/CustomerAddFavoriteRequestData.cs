/*
 * Serializable request to add a favorite: customer ID, language code, object ID and type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CustomerAddFavoriteRequestData
{
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
    public int ObjectID { get; set; }
    /// <summary>
    /// Type is a plain int; this type does not define its coding.
    /// </summary>
    public int Type { get; set; }
}
