/*
 * Serializable request for a page of a customer's coin history, with flags for change type and
 * summary amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetCustomerCoinHistoryRequestData
{
    /// <summary>
    /// Nullable, so an unset flag stays distinct from 0.
    /// </summary>
    public int? ChangeTypeFlag { get; set; }
    public int ClientOSType { get; set; }
    public int CustomerID { get; set; }
    public int IsNeedSummaryAmounts { get; set; }
    public string LanguageCode { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
}
