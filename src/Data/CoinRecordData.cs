/*
 * Serializable coin change: a double amount with its creation time kept as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CoinRecordData
{
    public double ChangeAmount { get; set; }
    public string CreatedOn { get; set; }
}
