/*
 * Serializable coin totals: current balance, total bought and total used, all as doubles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CoinSummaryAmountsData
{
    public double CurrentBalance { get; set; }
    public double TotalBuyAmount { get; set; }
    public double TotalUsedAmount { get; set; }
}
