/// <summary>
/// Delete request. The int IDs must fit the long IDs used on create/edit.
/// </summary>
public class DeleteCustomerProductToServerRequestData : defaultRequestData
{
    /// <summary>
    /// 经销商ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 编辑的商品编码
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 客户端传过来的语言类型: (en-US、zh-CN、zh-HK)
    /// </summary>
    public string LanguageCode { get; set; }
}
