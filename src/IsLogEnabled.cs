/// <summary>
/// 输入参数
/// </summary>
public class IsLogEnabledRequest
{
    /// <summary>
    /// The IDs here are int, while the product create/edit request uses long for CustomerID.
    /// </summary>
    public int CustomerID { get; set; }
    public int ClientType { get; set; }
    public string LanguageCode { get; set; }
}
/// <summary>
/// 输出
/// </summary>
public class IsLogEnabledResultData : defaultData
{
    /// <summary>
    /// True when the server wants client logs sent for this customer.
    /// </summary>
    public bool Result { get; set; }
}
