/*
 * Serializable response that holds only an action result of type
 * CategoryConfigResponseDataActionResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UploadFeedBackResponsetData
{
    public CategoryConfigResponseDataActionResult ActionResult { get; set; }
}
