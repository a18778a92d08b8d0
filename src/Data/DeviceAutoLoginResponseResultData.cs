/*
 * Serializable auto-login result: the customer's current range type and the range types it
 * supports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DeviceAutoLoginResponseResultData
{
    public int CustomerCurrentRangeType { get; set; }
    /// <summary>
    /// An array property with no initializer, so it stays null until set.
    /// </summary>
    public int[] CustomerSupportRangeTypes { get; set; }
}
