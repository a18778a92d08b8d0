/*
 * Serializable design info: company range type, customer ID and an upload-log flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DesingInfoData
{
    public int CompanyRangeType { get; set; }
    public int CustomerID { get; set; }
    public bool IsCallApiUploadLog { get; set; }
}
