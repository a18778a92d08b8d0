/*
 * Serializable request to remove a favorite: customer ID, object ID and object type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DelFavoriteRequestData
{
    public int customerID { get; set; }
    public int objectID { get; set; }
    public int objectType { get; set; }
}
