/*
 * Request parameters for reminders: customer, device type and language, paging through PageIndex
 * and PageSize, and two flags for popup-only results and archived IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetReminderRequestData
{
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
    public bool IsAllArchivedIDsRequired { get; set; }
    public bool IsOnlyPopup { get; set; }
    public string LanguageCode { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
}
