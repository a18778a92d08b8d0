/*
 * Coin history response extending defaultData, with its data in Result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetCoinCostHistoryReponseResultData : defaultData
{
    public CoinCostHistoryResultData Result { get; set; }
}
