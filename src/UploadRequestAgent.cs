/*
 * Shapes for saving a quotation and for exporting it as a slide deck. The save request extends
 * QuotationBasicData, which holds partner, client, payment and delivery sections plus a list of
 * DetailsData rows and the order totals. The save response carries the order numbers, a result
 * type and a failure reason. ExportPPTData groups room images and per-room product lists.
 */
using Library.HttpClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using static UploadDataManager;

/// <summary>
/// 报价生成的产品信息
/// </summary>
public class SaveQuotationOrder2ReqeustData : QuotationBasicData
{
    public int Version { get; set; }                    //0-是保存，1-是另存为
    public string LanguageCode { get; set; }
    public string CoverImageKey { get; set; }           //封面图
    public bool IsSendingFinanceAuditing { get; set; }  //是否要送财务审核标志
    public bool AutoExportExcel { get; set; }           //是否需要联動觸發HTML Excel和PDF
}

/// <summary>
/// 报价单基础类
/// </summary>
public class QuotationBasicData
{
    public PartnerData PartnerData { get; set; }         //合作伙伴选项信息
    public Client Client { get; set; }
    public Payment Payment { get; set; }
    public Delivery Delivery { get; set; }
    public List<DetailsData> Details { get; set; }
    public int CustomerID { get; set; }                     //客户ID
    public string GUID { get; set; }                        //报价单Guid:空字符串时代表新建，非空时代表修改
    /// <summary>
    /// The amount fields are nullable doubles, so with default Json.NET settings an unset amount
    /// goes out as null rather than 0, while ProductTotalCount and DepositPercent, being ints,
    /// always go out as numbers.
    /// </summary>
    public double? FormulaTotalAmount { get; set; }         //渠道折前金额
    public double? PriceDiscount { get; set; }              //报价折扣比例（只有为品牌定制时才有）
    public double? FinalTotalAmount { get; set; }           //最终产品总金额
    public int ProductTotalCount { get; set; }              //产品总数量
    /// <summary>
    /// The created time is carried as a string, not a DateTime, so its format is whatever the
    /// caller writes.
    /// </summary>
    public string CreatedTime { get; set; }                 //创建时间（手动生成时间戳）
    public string Note { get; set; }                        //备注信息
    public double? TotalOriginalAmount { get; set; }        //总原始金额
    /// <summary>
    /// An int, so a deposit ratio with a fractional part cannot be expressed here.
    /// </summary>
    public int DepositPercent { get; set; }                 //定金比例
    public string DisplayName { get; set; }                 //报价单名
    public string SolutionGUID { get; set; }                //设计guid
}

/// <summary>
/// 合作伙伴信息
/// </summary>
public class PartnerData
{
    public string ProjectCode { get; set; }
    public string TypeDescription { get; set; }
    public string LevelDescription { get; set; }
}

/// <summary>
/// 客户信息
/// </summary>
public class Client
{
    public string AttachmentKey { get; set; }       // 图片类文件key
    public string GUID { get; set; }                // 客户Guid
    public string Name { get; set; }                // 客户名
    public string ContactName { get; set; }         // 联系人
    public string ContactPhoneNumber { get; set; }  // 联系电话
    public string Category { get; set; }           //客户资料页面属性
    public string AttributeValue { get; set; }      //客户资料页面属性
}

/// <summary>
/// 支付信息
/// </summary>
public class Payment
{
    public string MethodDescription { get; set; }           //付款方式
    public string PayerTypeDescription { get; set; }        //付款者类型
    /// <summary>
    /// The code and the description of the payment terms travel as separate strings.
    /// </summary>
    public string PaymentTermsCode { get; set; }            //付款账期
    public string PaymentTermsDescription { get; set; }     //付款账期

}

/// <summary>
/// 交付信息
/// </summary>
public class Delivery
{
    public string CountryName { get; set; }
    public string CountryCode { get; set; }
    /// <summary>
    /// Province and city ids are strings, not ints.
    /// </summary>
    public string ProvienceID { get; set; }
    public string CityID { get; set; }
    public string Address { get; set; }                         //详细地址
    public string DeliveryTimeDay { get; set; }                 //送货时间
    public string PackageTypeDescription { get; set; }          //打包方式

}

/// <summary>
/// 报价购物车明细信息
/// </summary>
public class DetailsData
{
    /// <summary>
    /// Each row describes one placed product: its room and design, the item it points to, its
    /// count, several price fields, and display data for grouping and ordering.
    /// </summary>
    public string ImageKey { get; set; }
    public string ProductImageLocalPath { get; set; }   //本地图片路径
    public int ProductAddedType { get; set; }             //1-代表ai识别，2-代表用户摆放产品
    public string RoomGUID { get; set; }                    //产品所在房间的guid
    public string SolutionGUID { get; set; }             //设计方案的guid
    public bool IsCustomizedImage { get; set; }         //true-customize图片
    public int PriceID { get; set; }                        //产品对应的详细货品id
    public int ProductID { get; set; }                      //产品对应的总货品id
    public string ProductName { get; set; }                 //产品名
    public string ProductSpecification { get; set; }        //产品规格
    public string ProductMaterialDescription { get; set; }  //材质描述
    public string ProductUnit { get; set; }                 //产品单位
    public int ProductCount { get; set; }                   //产品数量
    /// <summary>
    /// Price, ModifiedPrice and FormulaModifiledAmount sit side by side; only the last is nullable,
    /// so it can be absent while the other two default to 0.
    /// </summary>
    public double Price { get; set; }                    //产品价格
    public double ModifiedPrice { get; set; }                //渠道修改产品价
    public double? FormulaModifiledAmount { get; set; }     //渠道折后产品价
    public bool IsFree { get; set; }                        //是否赠送标志
    public string ProductImageUrl { get; set; }				//產品圖片url
    public string RoomName { get; set; }                 //产品所在房间name
    /// <summary>
    /// Nothing here keeps Sort values unique.
    /// </summary>
    public int Sort { get; set; }                           //排序
    public int DisplayCategoryID { get; set; }      //分类id
    public double? PriceDiscount { get; set; }              //品牌单独折扣率（品牌频道才会有）
    public int productCompanyID { get; set; }          //货品对应的company id
    public string BrandName { get; set; }               //产品对应品牌name
}

/// <summary>
/// Groups DetailsData rows under a display category. TotalAmount is a decimal here while the row
/// prices are doubles, so totals and row prices use different numeric types.
/// </summary>
public class DisplayCategoriesData
{
    public bool IsFree { get; set; }
    public bool IsFromBuyCar { get; set; }
    public int ID { get; set; }
    public string Name { get; set; }
    public int TotalProductCount { get; set; }
    public decimal TotalAmount { get; set; }
    public List<DetailsData> Details { get; set; }

}

/// <summary>
/// 报价者信息
/// </summary>
public class Seller
{
    /// <summary>
    /// Seller details appear on fetched orders in OrdersData; the save request has no Seller field.
    /// </summary>
    public int OrderID { get; set; }
    public string Nickname { get; set; }
    public string PartnerCode { get; set; }
    public string CompanyName { get; set; }					//品牌名
    public string DistributorCompanyName { get; set; }
    public string SellerPhoneNumber { get; set; }			// 渠道联系人电话号码
    public string CustomizedCompanyName {get;set;}			// 定制品牌名
}

/// <summary>
/// 保存导出报价表2返回数据类
/// </summary>
public class SaveQuotationOrder2ReponseData : defaultAddData
{
    /// <summary>
    /// Built on defaultAddData; the payload sits in Result.
    /// </summary>
    public SaveQuotationOrder2ReponseResultData Result { get; set; }
}
public class SaveQuotationOrder2ReponseResultData
{
    public string SaleOrderNumber { get; set; }     //成功时返回的guid
    public string RunningNumber { get; set; }       //成功时返回的编号
    /// <summary>
    /// ResultType is a bare int; no values are defined in these classes.
    /// </summary>
    public int ResultType { get; set; }         //上传结果类型
    public string FailedReason { get; set; }                   //失败原因
}


/// <summary>
/// 导出ppt专属数据结构
/// </summary>
public class ExportPPTData
{
    public string SolutionName { get; set; }
    public List<pptImage> ImageUrls { get; set; }
    /// <summary>
    /// Products are grouped per room, and each pptProduct holds that room's list of TempNode items.
    /// </summary>
    public List<pptProduct> dicProducts { get; set; }
}
public class pptImage
{
    public string ImageUrl { get; set; }            //图片url
    /// <summary>
    /// Carries the same kind of room guid as pptProduct.RoomGuid, so images and product lists can
    /// be paired by room.
    /// </summary>
    public string RoomGuid { get; set; }            //图片对应房间的guid
}
public class pptProduct
{
    public string RoomName { get; set; }            //房间名
    public string RoomGuid { get; set; }            //房间Guid
    public List<TempNode> products { get; set; }           //该房间下货品列表
}
