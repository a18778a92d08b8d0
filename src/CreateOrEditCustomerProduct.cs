using System.Collections.Generic;

public class CreateOrEditCustomerProductRequestData
{
    /// <summary>
    /// 经销商ID
    /// </summary>
    public long CustomerID { get; set; }
    /// <summary>
    /// 商品ID，传零为创建商品
    /// </summary>
    public long ProductID { get; set; }
    /// <summary>
    /// 当前用户使用语言对应的商品名称
    /// </summary>
    public string ProductName { get; set; }
    /// <summary>
    /// 商品图片信息列表
    /// </summary>
    public List<CreateOrEditCustomerProductImageRequestData> Images { get; set; }
    /// <summary>
    /// 商品分类ID
    /// </summary>
    public long CategoryCID { get; set; }
    /// <summary>
    /// 所属家具菜单ID
    /// </summary>
    public long MenuID { get; set; }
    /// <summary>
    /// 品牌ID
    /// </summary>
    public long BrandID { get; set; }
    /// <summary>
    /// 品牌名称
    /// </summary>
    public string BrandName { get; set; }
    /// <summary>
    /// 系列ID
    /// </summary>
    public long SerieID { get; set; }
    /// <summary>
    /// 材质ID
    /// </summary>
    public long MaterialID { get; set; }
    /// <summary>
    /// 当前用户使用语言对应的材质名称
    /// </summary>
    public string MaterialName { get; set; }
    /// <summary>
    /// 色彩ID
    /// </summary>
    public long ColorID { get; set; }
    /// <summary>
    /// 当前用户使用语言对应的色彩描述
    /// </summary>
    public string ColorDescription { get; set; }
    /// <summary>
    /// 货号
    /// </summary>
    public string ProductCode { get; set; }
    /// <summary>
    /// 尺寸
    /// </summary>
    public string Size { get; set; }
    /// <summary>
    /// 售价
    /// </summary>
    public decimal Price { get; set; }
    /// <summary>
    /// 默认价格编码
    /// </summary>
    public long DefaultPriceID { get; set; }
    /// <summary>
    /// 材质描述
    /// </summary>
    public string MeterialDescription { get; set; }
    /// <summary>
    /// 0  表示 IPhone
    /// 1  表示 IPad
    /// 2  表示 Android
    /// 3  表示 Desktop
    /// 4  表示 Winform
    /// 5  表示 Web端
    /// 6  PC
    /// 7  小程序
    /// </summary>
    public int OSType { get; set; }
    /// <summary>
    /// 0  表示 IPhone
    /// 1  表示 IPad(包含Android)
    /// 2  表示 Desktop
    /// 3  表示 Winform
    /// 4  表示 Web端
    /// 5  表示 小程序
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 客户端传过来的语言类型: (en-US、zh-CN、zh-HK)
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// One image entry of a product. Mark one entry isMain as the main picture.
/// </summary>
public class CreateOrEditCustomerProductImageRequestData
{
    public string ImageName { get; set; }
    /// <summary>
    /// 是否主图
    /// </summary>
    public bool isMain { get; set; }
    public string LanguageCode { get; set; }
}
