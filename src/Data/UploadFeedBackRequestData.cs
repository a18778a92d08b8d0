/*
 * Serializable feedback request holding its text content, a numeric type and the sending user's
 * ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UploadFeedBackRequestData
{
    public string Content { get; set; }
    public int Type { get; set; }
    public int UserID { get; set; }
}
