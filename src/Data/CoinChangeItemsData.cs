/*
 * Serializable page of coin records with a record count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CoinChangeItemsData
{
    public List<CoinRecordData> Items = new List<CoinRecordData>();
    /// <summary>
    /// Carried alongside Items rather than computed from it.
    /// </summary>
    public int RecordCount { get; set; }
}
