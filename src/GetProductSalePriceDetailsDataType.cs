/*
 * Request and response shapes for fetching sale-price details. The request names a customer and a
 * list of price IDs, and the response's Result holds one entry per returned price with its
 * product, final price, stock and whether the quote may be changed.
 */
using System.Collections.Generic;

public class GetProductSalePriceDetailsRequestData
{
    public int CustomerID { get; set; }
    public List<int> ProductPriceIDs { get; set; }
    /// <summary>
    /// 0  表示 IPhone
    /// 1  表示 IPad
    /// 2  表示 Android
    /// 3  表示 Desktop
    /// 4  表示 Winform
    /// 5  表示 Web端
    /// </summary>
    public int ClientOSType { get; set; }
    public string LanguageCode { get; set; }
}

public class GetProductSalePriceDetailsResponseData : defaultData
{
    public List<GetProductSalePriceDetailsResultData> Result { get; set; }
}

public class GetProductSalePriceDetailsResultData
{
    public string ProductName { get; set; }
    public string Unit { get; set; }
    public string MaterialDescription { get; set; }
    public int PriceID { get; set; }
    public int ProductID { get; set; }
    public double FinallyPrice { get; set; }
    public int StockCount { get; set; }
    public bool CanSellStockCount { get; set; }
    public string CanSellTootip { get; set; }
    /// <summary>
    /// 是否可以修改报价
    /// </summary>
    public bool CanModifyPrice { get; set; }
}
