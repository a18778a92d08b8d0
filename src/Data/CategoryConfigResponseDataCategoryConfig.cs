/*
 * Serializable category config entry, pairing a category ID text with a mark string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CategoryConfigResponseDataCategoryConfig
{
    public string CategoryIDText { get; set; }
    public string Mark { get; set; }
}
