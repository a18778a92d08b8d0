/*
 * Serializable coin history result: a page of change items plus summary amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CoinCostHistoryResultData
{
    public CoinChangeItemsData ChangeItems { get; set; }
    public CoinSummaryAmountsData SummaryAmounts { get; set; }
}
