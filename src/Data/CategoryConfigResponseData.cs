/*
 * Serializable category config response: an action result paired with a list of category config
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CategoryConfigResponseData
{
    public CategoryConfigResponseDataActionResult ActionResult { get; set; }
    /// <summary>
    /// Starts as an empty list on construction.
    /// </summary>
    public List<CategoryConfigResponseDataCategoryConfig> CategoryConfig = new List<CategoryConfigResponseDataCategoryConfig>();
}
