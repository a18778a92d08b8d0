using System;
using System.Collections.Generic;


#region SaveQuotationOrderNoteAndBankInfoRequestData 签名交付单保存备注和银行账户信息上传API
/// <summary>
/// 签名交付单保存备注和银行账户信息上传API 
/// </summary>
public class SaveQuotationOrderNoteAndBankInfoRequestData : defaultRequestData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 是否需要更新对应设计方银行账户
    /// </summary>
    public bool UpdateCompany { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
    /// <summary>
    /// 备注
    /// </summary>
    public List<string> Notes { get; set; }
    /// <summary>
    /// 银行账户信息
    /// </summary>
    public List<OrderNoteAndBankInfoBanks> Banks { get; set; }
}
#endregion

#region GetCustomerOrderTemplatePPTRequest 用户订单导出获取PowerPoint模板文件
/// <summary>
/// 用户订单导出获取PowerPoint模板文件
/// </summary>
public class GetCustomerOrderTemplatePPTRequest {
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 【值传0】
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 【值传0】
    /// </summary>
    public int OSType { get; set; }

    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region GetCustomerOrderTemplatePPTResultData  订单导出获取PowerPoint模板文件
/// <summary>
/// 订单导出获取PowerPoint模板文件
/// </summary>
public class GetCustomerOrderTemplatePPTResultData : defaultData
{
    /// <summary>
    /// Template download URL, plus the page number at which the template is inserted into the
    /// exported deck.
    /// </summary>
    public TemplatePPTData Result { get; set; }
}

/// <summary>
/// InsertPage is a page position within the PowerPoint file taken from DownLoadUrl.
/// </summary>
public class TemplatePPTData
{
    /// <summary>
    /// URL 下载地址
    /// </summary>
    public string DownLoadUrl { get; set; }
    /// <summary>
    /// 模板插入PPT页数
    /// </summary>
    public int InsertPage { get; set; }
}
#endregion

#region 请求ReponseResultIPData-获取用户当前地理位置情况
/// <summary>
/// 请求ReponseResultIPData-获取用户当前地理位置情况
/// </summary>
public class ReponseResultIPData {
    /// <summary>
    /// 错误代码
    /// </summary>
    public int code { get; set; }
    /// <summary>
    /// 获取 IP 地址对应国家、区域（地域）、省市、运营商等相关资料
    /// </summary>
    public IPData data { get; set; }
}
/// <summary>
/// Every field is a string, IDs included, so callers compare codes as text.
/// </summary>
public class IPData {
    /// <summary>
    /// IP地址
    /// </summary>
    public string ip { get; set; }
    /// <summary>
    /// 国家
    /// </summary>
    public string country { get; set; }
    /// <summary>
    /// 大区域
    /// </summary>
    public string area { get; set; }
    /// <summary>
    /// 字符串形式的地区编码
    /// </summary>
    public string region { get; set; }
    /// <summary>
    /// 城市
    /// </summary>
    public string city { get; set; }
    /// <summary>
    /// 区县
    /// </summary>
    public string county { get; set; }
    /// <summary>
    /// 运营商
    /// </summary>
    public string isp { get; set; }

    /// <summary>
    /// 国家代码
    /// </summary>
    public string country_id { get; set; }
    /// <summary>
    /// 大区域代码
    /// </summary>
    public string area_id { get; set; }
    /// <summary>
    /// 	地区id
    /// </summary>
    public string region_id { get; set; }
    /// <summary>
    /// 城市id
    /// </summary>
    public string city_id { get; set; }
    /// <summary>
    /// 	区县id
    /// </summary>
    public string county_id { get; set; }
    /// <summary>
    /// 运营商代码
    /// </summary>
    public string isp_id { get; set; }
}
#endregion

#region GetSELVELORCommunityNames 根据省份、城市、商圈获取商圈清单
// 根据省份、城市、商圈获取商圈清单 请求实体
/// <summary>
/// 根据省份、城市、商圈获取商圈清单 请求实体
/// </summary>
public class GetSELVELORCommunityNamesRequestData {
    /// <summary>
    /// 省份名称
    /// </summary>
    public string ProvienceName { get; set; }
    /// <summary>
    /// 城市名称
    /// </summary>
    public string CityName { get; set; }
    /// <summary>
    /// 查询商圈名
    /// </summary>
    public string QueryCommunityName { get; set; }
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 设备类型  2.4.11，目前 平板=3735809. 移动Web=3735810. 台式Web=3735811. PC2D客户端=3735812. PC3D客户端=3735813
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 操作系统类型  1IOS   2Android  或者UnityRuntimePlatform值
    /// </summary>
    public int OSType { get; set; }
    /// <summary>
    /// 客户端发布版本号
    /// </summary>
    public string Version { get; set; }
    /// <summary>
    /// 客户端发布版本号 整型数值
    /// </summary>
    public int InternalVersion { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region GetCommunityReponseResultData  获取商圈清单
/// <summary>
/// 获取商圈清单
/// </summary>
public class GetCommunityReponseResultData : defaultAddData
{
    /// <summary>
    /// 商圈清单
    /// </summary>
    public List<CommunityReponseData> Result { get; set; }
}
/// <summary>
/// These echo the names sent in the request; they are not normalised names.
/// </summary>
public class CommunityReponseData
{
    /// <summary>
    /// 本地传参对应省份名称
    /// </summary>
    public string ProvienceName { get; set; }

    /// <summary>
    /// 本地传参对应城市名称
    /// </summary>
    public string CityName { get; set; }

    /// <summary>
    /// 本地传参对应商圈名称
    /// </summary>
    public string CommunityName { get; set; }
}
#endregion

#region GetSELVELORSolutionJsons     根据省份、城市、商圈获取方案JSON列表
/// <summary>
/// 根据省份、城市、商圈获取方案JSON列表 请求实体
/// </summary>
public class GetSELVELORSolutionJsonsRequestData {
    /// <summary>
    /// 省份名称
    /// </summary>
    public string ProvienceName { get; set; }
    /// <summary>
    /// 城市名称
    /// </summary>
    public string CityName { get; set; }
    /// <summary>
    /// 商圈名
    /// </summary>
    public string CommunityName { get; set; }
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 设备类型  2.4.11，目前 平板=3735809. 移动Web=3735810. 台式Web=3735811. PC2D客户端=3735812. PC3D客户端=3735813
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 操作系统类型  1IOS   2Android  或者UnityRuntimePlatform值
    /// </summary>
    public int OSType { get; set; }
    /// <summary>
    /// 客户端发布版本号
    /// </summary>
    public string Version { get; set; }
    /// <summary>
    /// 客户端发布版本号 整型数值
    /// </summary>
    public int InternalVersion { get; set; }
    /// <summary>
    /// 分页条数
    /// </summary>
    public int PageIndex { get; set; }
    /// <summary>
    /// 分页总数
    /// </summary>
    public int PageSize { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region SolutionJsonsReponseResultData  根据省份、城市、商圈获取方案JSON列表
/// <summary>
/// 根据省份、城市、商圈获取方案JSON列表
/// </summary>
public class SolutionJsonsReponseResultData : defaultAddData
{
    /// <summary>
    /// One page of solutions. RecordCount is the total across all pages and is not the size of this
    /// list.
    /// </summary>
    public SolutionJsonsReponseData Result { get; set; }
}
/// <summary>
/// 根据省份、城市、商圈获取方案JSON列表
/// </summary>
public class SolutionJsonsReponseData
{
    /// <summary>
    /// 当前方案的总条数
    /// </summary>
    public int RecordCount { get; set; }
    /// <summary>
    /// 方案详细
    /// </summary>
    public List<SolutionJsonsData> SolutionJsons { get; set; }
}
/// <summary>
/// 方案详细数据
/// </summary>
public class SolutionJsonsData
{

    /// <summary>
    /// 方案预览图片URL
    /// </summary>
    public string SolutionImageUrl { get; set; }
    /// <summary>
    /// 方案JSON URL
    /// </summary>
    public string SolutionJsonUrl { get; set; }

    /// <summary>
    /// 扫描后的方案JSON URL
    /// </summary>
    public string ScanedJsonUrl { get; set; }

    /// <summary>
    /// 	缩略图URL
    /// </summary>
    public string SolutionSmallImageUrl { get; set; }

    /// <summary>
    /// 原Room的方案ID，没有为0
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 客户自己方案的省份
    /// </summary>
    public string ProvienceName { get; set; }

    /// <summary>
    /// 客户自己方案的城市
    /// </summary>
    public string CityName { get; set; }

    /// <summary>
    /// 客户自己方案的商圈
    /// </summary>
    public string CommunityName { get; set; }

    /// <summary>
    /// 客户自己方案的户型描述
    /// </summary>
    public string HouseTypeDescription { get; set; }

    /// <summary>
    /// 客户自己方案的户型房型面积 单位 平方米
    /// </summary>
    public double? FloorAreaSquareMeter { get; set; }
}
#endregion
# region 登录成功后的返回数据
/// <summary>
/// 登录成功后的返回数据
/// </summary>
public class ReturnMemerInfoData
{
    /// <summary>
    /// API地址
    /// </summary>
    public string APIUrl { get; set; }
    // 用户ID
    public int CustomerID { get; set; }
    /// <summary>
    /// 设备类型  2.4.11，目前 平板=3735809. 移动Web=3735810. 台式Web=3735811. PC2D客户端=3735812. PC3D客户端=3735813
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 操作系统类型  1IOS   2Android  或者UnityRuntimePlatform值
    /// </summary>
    public int OSType { get; set; }
    /// <summary>
    /// 客户端发布版本号
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// 客户端发布版本号 整型数值
    /// </summary>
    public int InternalVersion { get; set; }
    /// <summary>
    ///通知服务端做个统计日志，用户APIURL是否正确
    /// </summary>
    public bool IsCallApiUploadLog { get; set; }

}

/// <summary>
/// Check IsOperationSuccess before reading MobileLocationData; on failure ErrorMessage carries the
/// reason.
/// </summary>
public class ReturnMobileLocationData
{
    /// <summary>
    /// 是否操作成功
    /// </summary>
    public bool IsOperationSuccess { get; set; }

    /// <summary>
    /// 错误提示消息
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// 手机地理位置信息
    /// </summary>
    public MobileLocationData MobileLocationData { get; set; }
}

/// <summary>
/// 根据传入的IP地址返回对应的地理位置信息
/// </summary>
public class MobileLocationData
{
    /// <summary>
    /// 手机的省份
    /// </summary>
    public string ProvienceName { get; set; }

    /// <summary>
    /// 手机的城市
    /// </summary>
    public string CityName { get; set; }

    /// <summary>
    /// 手机对应的国家
    /// </summary>
    public string CountryName { get; set; }
}
#endregion

#region ProductSummariesReponseData   浏览产品目录数据体结构
/// <summary>
/// 浏览产品目录数据体结构
/// </summary>
public class ProductSummariesReponseData : defaultData
{
    /// <summary>
    /// 浏览产品目录返回数据
    /// </summary>
    public ProductSummariesReponseResultData Result { get; set; }
}

/// <summary>
/// RecordCount is the total across all pages; Products holds only the current page.
/// </summary>
public class ProductSummariesReponseResultData
{
    /// <summary>
    /// 当前方案物理表的总条数
    /// </summary>
    public int RecordCount { get; set; }
    /// <summary>
    ///根据条件查询该产品目录列表
    /// </summary>
    public List<ProductSummariesData> Products { get; set; }

}

/// <summary>
/// 根据条件查询该产品目录列表接口返回的 结果数据
/// </summary>
public class ProductSummariesData
{
    /// <summary>
    ///暂时保留
    /// </summary>
    public int DraftID { get; set; }

    /// <summary>
    /// 产品系统ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 产品的三级分类ID
    /// </summary>
    public int CategoryID { get; set; }

    /// <summary>
    ///是否【能用于3D软件自由搭配】，只有能用于3D软件自由搭配，才是正常的产品
    /// </summary>
    public bool CanUseIn3D { get; set; }

    /// <summary>
    /// 【值传0】
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    ///名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 自定义标题  如果自定义标题不为空 则标题显示自定义标题 如果自定义标题为空  则标题为 品牌系列名称
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 品牌名称
    /// </summary>
    public string BrandName { get; set; }

    /// <summary>
    /// 品牌ID
    /// </summary>
    public int BrandID { get; set; }

    /// <summary>
    /// 品牌系列名称
    /// </summary>
    public string SeriesName { get; set; }

    /// <summary>
    /// 品牌系列ID
    /// </summary>
    public int SeriesID { get; set; }

    /// <summary>
    /// 风格
    /// </summary>
    public string Style { get; set; }

    /// <summary>
    /// 材质
    /// </summary>
    public string Meterial { get; set; }

    /// <summary>
    /// 大图URL链接------这个静态资源配置统一域名的方式
    /// </summary>
    public string MiddleImageURL { get; set; }

    /// <summary>
    ///  公司ID
    /// </summary>
    public int ProductCompanyID { get; set; }

    /// <summary>
    /// 更新时间 （这个是数据库字符串格式2017-01-01 12:12:02.333）
    /// </summary>
    public string UpdatedOn { get; set; }

    /// <summary>
    /// 是否是材质
    /// </summary>
    public bool IsMaterial { get; set; }

    /// <summary>
    /// 硬装面积 （平方米） 值0默认是硬装考虑,有值代表是非硬装考虑。单位：平方米
    /// </summary>
    public double? AreaSizeSquareMeters { get; set; }

    /// <summary>
    ///是否专卖店产品
    /// </summary>
    public bool ProductCompanyIsPublicSelling { get; set; }
    /// <summary>
    /// 是否可售卖
    /// </summary>
    public bool CanSell { get; set; }
    /// <summary>
    /// 不可售卖原因
    /// </summary>
    public string CanSellTootips { get; set; }
    /// <summary>
    /// 默认价格(元)
    /// </summary>
    public double? DefaultFinallyPrice { get; set; }
    /// <summary>
    /// 默认价格(未折扣价)
    /// </summary>
    public double? DefaultCrossedPrice { get; set; }
    /// <summary>
    /// 默认价格ID
    /// </summary>
    public int? DefaultPriceID { get; set; }
    /// <summary>
    /// 上架日期
    /// </summary>
    public string PublishDate { get; set; }
    /// <summary>
    /// 产品详细页面URL
    /// </summary>
    public string ProductDetailURL { get; set; }
}
#endregion

#region GetMaterialCategory 获取材质分类列表
/// <summary>
/// 获取材质分类列表 请求实体
/// </summary>
public class RequestMaterailCategoryData
{
    /// <summary>
    /// 产品ID（当品牌库时传商品ID才显示正确品牌库）*****（传的是硬装产品ID，不是商品ID）
    /// </summary>
    public long? ProductID { get; set; }
    /// <summary>
    /// 顾客ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 设备类型机型(2017-03-08更新。以前1=IOS，2=Android。全兼容，IOS=6482434  Window=6482435  Android=6482436 Mac=6482437  TV=6482438  平板=6482439 移动Web=6482440 台式Web=6482441)
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 是否显示全部父级
    /// </summary>
    public bool DisplayAll { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
    /// <summary>
    /// 材质分类（墙面 地面  天顶.. ）
    /// </summary>
    public int MaterialCategoryID { get; set; }

}
#endregion

#region MaterialCategoryReponseResultData  获取材质分类列表
/// <summary>
/// Flat list of material categories.
/// </summary>
public class MaterialCategoryReponseResultData : defaultAddData
{
    /// <summary>
    /// Category entries; whether parent levels are included depends on DisplayAll in the request.
    /// </summary>
    public List<MaterialCategoriesData> Result { get; set; }
}
#endregion

#region 获取材质库 请求实体
/// <summary>
/// 获取材质库 请求实体
/// </summary>
public class RequestMaterailsData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 产品类型
    /// </summary>
    public int Type { get; set; }
    /// <summary>
    /// 搜索关键字
    /// </summary>
    public string SearchChar { get; set; }
    /// <summary>
    /// 设备类型机型(2017-03-08更新。以前1=IOS，2=Android。全兼容，IOS=6482434  Window=6482435  Android=6482436 Mac=6482437  TV=6482438  平板=6482439 移动Web=6482440 台式Web=6482441)
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 材质ID
    /// </summary>
    public int CategoryID { get; set; }
    /// <summary>
    /// 当前页码
    /// </summary>
    public int PageIndex { get; set; }
    /// <summary>
    /// 每页条数
    /// </summary>
    public int PageSize { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region MaterialsReponseResultData  返回材质库数据
/// <summary>
/// 返回材质库数据
/// </summary>
public class MaterialsReponseResultData : defaultAddData
{
    /// <summary>
    /// 获取材质库数据
    /// </summary>
    public MaterialsResultData Result { get; set; }
}
/// <summary>
/// 返回材质库数据 
/// </summary>
public class MaterialsResultData
{
    /// <summary>
    /// 当前物理表的总条数
    /// </summary>
    public int RecordCount { get; set; }
    /// <summary>
    /// 材质库数据列表
    /// </summary>
    public List<MaterialLibraryData> Materials { get; set; }
}
#endregion


#region   GetGroupCategories  获取自定义类别
/// <summary>
/// 获取自定义类别 请求实体
/// </summary>
public class RequestGetGroupCategoriesData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    ///公司ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    /// Sent as an int; the shown code defines no values for it.
    /// </summary>
    public int BusinessRangeType { get; set; }

    /// <summary>
    /// 客户端操作系统类型: 0未知 1 Web 2 H5 3 IOS 4 Android 5 Mac OS 6 WinPC 7 Win10 8 Win10Mobile 9 Win8 10 Android微信阅读器
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 设备类型机型(2017-03-08更新。以前1=IOS，2=Android。全兼容，IOS=6482434  Window=6482435  Android=6482436 Mac=6482437  TV=6482438  平板=6482439 移动Web=6482440 台式Web=6482441)
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// 获取自定义类别  返回参数结果
/// </summary>
public class GetGroupCategoriesReponseResultData : defaultData
{
    /// <summary>
    /// Only top-level categories sit here; children are nested in SubGroups.
    /// </summary>
    public List<GetGroupCategoriesResultData> Result { get; set; }
}

/// <summary>
/// Category tree node. SubGroups is a public field, not a property, so serializers that read only
/// properties will skip it.
/// </summary>
public class GetGroupCategoriesResultData
{
    /// <summary>
    /// 分类类别ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 父级ID
    /// </summary>
    public int ParentID { get; set; }

    /// <summary>
    /// 自定义类别名称
    /// </summary>
    public string GroupCategoryName { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 子集类别
    /// </summary>
    public List<GetGroupCategoriesResultData> SubGroups;
}
#endregion

#region FavoriteGroups 收藏方案数据
/// <summary>
/// Saves a group. groupList holds the group nodes and groupProList holds every product, with each
/// product linked to its group through GroupGUID.
/// </summary>
public class RequestFavoriteGroupsData
{
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 收藏方案组数据--一组
    /// </summary>
    public List<RequestGroupsData> groupList { get; set; }

    /// <summary>
    /// 房间组中所有添加某产品明细
    /// </summary>
    public List<RequestGroupsProductsData> groupProList { get; set; }
}

/// <summary>
/// One node of a saved group. Position, size and flip are stored as strings, and the local scene
/// parses them.
/// </summary>
public class RequestGroupsData
{
    /// <summary>
    /// 匠人系统本地ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 匠人系统本地 GUID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 收藏记录GUID
    /// </summary>
    public string GroupRelaionGUID { get; set; }

    /// <summary>
    /// 组父GUID----本地系统可忽略
    /// </summary>
    public string ParentGUID { get; set; }
    /// <summary>
    /// 房间组组合级别
    /// </summary>
    public int Level { get; set; }


    /// <summary>
    /// 房间组关键字
    /// </summary>
    public string key { get; set; }

    /// <summary>
    /// 房间组中对应的角度
    /// </summary>
    public double angel { get; set; }

    /// <summary>
    /// 房间组中X,Y,Z坐标轴
    /// </summary>
    public string coordinate { get; set; }

    /// <summary>
    /// 房间组物品的Flip信息 目前为 FlipX: 水平镜像，FlipY: 上下颠倒，FlipY_180: 上下颠倒, DefaultState: 普通状态
    /// </summary>
    public string FlipStatus { get; set; }

    /// <summary>
    ///房间组中对应的size ,width+length+height
    /// </summary>
    public string realSize { get; set; }

    /// <summary>
    /// 收藏方案-的第一张图片的图片名称key值
    /// </summary>
    public string ImageKey { get; set; }


    /// <summary>
    /// 相册背景高度>
    /// </summary>
    public double	marginFloor { get; set; }


    /// <summary>
    /// Converts a saved group from the service into a local HouseGroupProduct. Only the layout
    /// fields are copied: ID, GroupRelaionGUID and ImageKey are dropped.
    /// </summary>
    public HouseGroupProduct serviceDataToLocalData() {
        HouseGroupProduct p = new HouseGroupProduct();
        p.GUID = this.GUID;
        // Always null on conversion, so the result is bound to no house layout until the caller
        // sets one.
        p.HouseLayoutGUID = null;
        // Always null here. The group's products arrive in a separate list keyed by GroupGUID and
        // have to be attached by the caller.
        p.Products = null;
        p.ParentGUID = this.ParentGUID;
        p.Level = this.Level;
        p.key = this.key;
        p.angel = this.angel;
        p.coordinate = this.coordinate;
        p.FlipStatus = this.FlipStatus;
        p.realSize = this.realSize;
        p.marginFloor = this.marginFloor;
        return p;
    }

}

/// <summary>
/// One product inside a saved group; GroupGUID names its owning group.
/// </summary>
public class RequestGroupsProductsData
{
    /// <summary>
    /// 产品ID ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 产品ID GUID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 收藏产品GUID
    /// </summary>
    public string GroupGUID { get; set; }
    /// <summary>
    /// 商品ID	
    /// </summary>
    public int productID { get; set; }

    /// <summary>
    /// 分类ID	
    /// </summary>
    public int categoryID { get; set; }

    /// <summary>
    /// 公司ID     
    /// </summary>
    public int productCompanyID { get; set; }

    /// <summary>
    /// 价格ID     
    /// </summary>
    public int productPriceID { get; set; }

    /// <summary>
    /// 价格     
    /// </summary>
    public double price { get; set; }

    /// <summary>
    /// 原始尺寸     
    /// </summary>
    public string originalSize { get; set; }

    /// <summary>
    /// width,depth,height，即 宽 深 高，目前改成 width, length,height    
    /// </summary>
    public string realSize { get; set; }

    /// <summary>
    /// 收藏产品中对应的X,Y,Z坐标轴
    /// </summary>
    public string coordinate { get; set; }


    /// <summary>
    /// 产品对应的Flip信息 目前为 FlipX: 水平镜像，FlipY: 上下颠倒，FlipY_180: 上下颠倒, DefaultState: 普通状态
    /// </summary>
    public string FlipStatus { get; set; }

    /// <summary>
    /// 是否是垂迭  
    /// </summary>
    public bool isPendant { get; set; }

    /// <summary>
    /// 灯光照射角度    
    /// </summary>
    public double lightRange { get; set; }

    /// <summary>
    /// 灯光照射强度    
    /// </summary>
    public double lightness { get; set; }
    /// <summary>
    /// 是否材质
    /// </summary>
    public bool isMaterial { get; set; }
    /// <summary>
    /// 房间组中对应的角度   
    /// </summary>
    public double angle { get; set; }

    /// <summary>
    /// 相册背景高度   
    /// </summary>
    public double marginFloor { get; set; }

    /// <summary>
    /// 产品是否过期
    /// </summary>
    public bool productOverdue { get; set; }

    /// <summary>
    /// 产品Root商品ID
    /// </summary>
    public int productRootID { get; set; }

    /// <summary>
    /// 产品纹理URL   
    /// </summary>
    public string ProductDtoTextureURL { get; set; }

    /// <summary>
    /// Converted to a string in serviceDataToLocalData, so the default of 0 turns into "0".
    /// </summary>
    public int ModelID { get; set; }

    public int MakeupID { get; set; }

    public int PriceOptionDetailID { get; set; }

    public string PriceOptionalDetailGUID { get; set; }

    /// <summary>
    /// Copied as an int without conversion; the shown code puts no limit on its range.
    /// </summary>
    public int isUserCreate { get; set; }

    /// <summary>
    /// 收藏项目和心知地灯当前支持js相关联ID
    /// </summary>
    public int RelationProductID { get; set; }

    /// <summary>
    /// Converts one saved group product into a local RoomProductDto. Integer IDs become strings
    /// through ToString, and booleans become 1 or 0.
    /// </summary>
    public RoomProductDto serviceDataToLocalData() {
        RoomProductDto p = new RoomProductDto();
        // The int ID becomes its decimal string, so 0 becomes "0" and never null or empty. Code
        // that checks for empty needs to check for "0" as well.
        p.id = this.ID.ToString();
        p.gUID = this.GUID;
        p.productID = this.productID.ToString();
        p.categoryID = this.categoryID;
        p.productCompanyID = this.productCompanyID.ToString();
        p.productPriceID = this.productPriceID.ToString();
        p.price = this.price;
        p.originalSize = this.originalSize;
        p.realSize = this.realSize;
        p.coordinate = this.coordinate;
        p.FlipStatus = this.FlipStatus;
        // The local record keeps flags as integers: true maps to 1, false to 0. isMaterial and
        // productOverdue below follow the same rule.
        p.isPendant = this.isPendant ? 1:0;
        p.lightRange = this.lightRange;
        p.lightness = this.lightness;
        p.isMaterial = this.isMaterial ? 1 : 0;
        p.angle = this.angle;
        p.marginFloor = this.marginFloor;
        p.productOverdue = this.productOverdue ? 1 : 0;
        p.productRootID = this.productRootID.ToString();
        p.ProductDtoTextureURL = this.ProductDtoTextureURL; 
        // Every converted product starts as not deleted (0), whatever state it had on the service
        // side.
        p.DeleteStatus = 0;
        // A zero ModelID, MakeupID or PriceOptionDetailID becomes the string "0", so an absent
        // value cannot be told apart from a real zero after conversion.
        p.ModelID = this.ModelID.ToString();
        p.MakeupID = this.MakeupID.ToString();
        p.PriceOptionDetailID = this.PriceOptionDetailID.ToString();
        p.PriceOptionalDetailGUID = this.PriceOptionalDetailGUID;
        // This is passed through as an int, unlike the other IDs here, and no 1/0 conversion is
        // applied.
        p.isUserCreate = this.isUserCreate;
        p.RelationProductID = this.RelationProductID;
        // GroupGUID is what ties this product back to its RequestGroupsData.GUID. If it is not
        // copied, the product cannot be matched to its group.
        p.GroupGUID = this.GroupGUID;
        return p;
    }
}

/// <summary>
/// 收藏方案（确认可添加收藏记录）方案 返回参数结果
/// </summary>
public class FavoriteGroupsReponseResultData : defaultAddData
{
    /// <summary>
    /// Status pair from the favourite call; see FavrioutAllGroupsActionResult for the values it
    /// documents.
    /// </summary>
    public FavrioutAllGroupsActionResult ActionResult { get; set; }
    /// <summary>
    /// The relation record that a saved group produces; its RelationGUID is the key sent back in
    /// FavrioutGroupsDetailsRequestData.
    /// </summary>
    public FavoriteGroupsResultData GroupRelation { get; set; }
}

/// <summary>
/// 收藏方案返回收藏记录
/// </summary>
public class FavoriteGroupsResultData
{
    /// <summary>
    /// 方案GUID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 方案收藏GUID
    /// </summary>
    public string GroupGUID { get; set; }

    /// <summary>
    /// 方案关系表GUID
    /// </summary>
    public string RelationGUID { get; set; }

    /// <summary>
    /// 相册封面背景地址
    /// </summary>
    public string RelationImageUrl { get; set; }


}
/// <summary>
/// 收藏方案移除收藏返回
/// </summary>
public class RemoveFavoriteReponseResulteData : defaultAddData
{
    /// <summary>
    /// Only the status pair is returned on removal; no relation data comes back.
    /// </summary>
    public FavrioutAllGroupsActionResult ActionResult { get; set; }
}


#endregion

#region FavoriteGroups 获得收藏方案
public class GetFavoriteGroupsReponseResultData : defaultAddData
{
    /// <summary>
    /// One entry per saved group relation; the list may be empty when nothing has been saved.
    /// </summary>
    public List<FavoriteGroupsData> FavoriteGroupRelation { get; set; }

    /// <summary>
    /// Same status pair as the add and remove responses.
    /// </summary>
    public FavrioutAllGroupsActionResult ActionResult { get; set; }
}


/// <summary>
/// Shared status shape for the favourite add, remove and list responses.
/// </summary>
public class FavrioutAllGroupsActionResult
{
    /// <summary>
    /// 【固定success】
    /// </summary>
    public string Result { get; set; }

    /// <summary>
    /// 【OK】
    /// </summary>
    public string Message { get; set; }

}

/// <summary>
/// Summary of one saved group relation. The field set is the same as FavoriteGroupRelationData;
/// isDownloaded and allProIsDownloaded are ints, not bools.
/// </summary>
public class FavoriteGroupsData
{

    /// <summary>
    /// 组合收藏关系表 系统内本地ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 组合收藏关系本地ID ID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 收藏图片( 匠人系统门店app ) 组户方案快照数据
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int LoginCustomID { get; set; }

    /// <summary>
    /// 是否已经下载
    /// </summary>
    public int isDownloaded { get; set; }
    /// <summary>
    /// 收藏产品是否全部已经下载
    /// </summary>
    public int allProIsDownloaded { get; set; }

    /// <summary>
    /// 收藏方案名称
    /// </summary>
    public string GroupName { get; set; }

}

/// <summary>
/// Request keyed by customer and solution GUID for the favourite-group calls on a room solution.
/// </summary>
public class HouseLayoutSolutionRoomFavrioutRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 方案GUID
    /// </summary>
    public string SolutionGUID { get; set; }

    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region GetCompanyMiniLogos 获取设计方商户LOGO接口
/// <summary>
/// Request for the small logos of design companies, keyed by customer.
/// </summary>
public class GetCompanyMiniLogosRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 客户端操作系统类型：0未知 1 Web 2 H5 3 IOS 4 Android 5 Mac OS 6 WinPC 7 Win10 8 Win10Mobile 9 Win8 10 Android微信阅读器
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }

}

/// <summary>
/// 获取设计方商户LOGO URL  返回结果
/// </summary>
public class CompanyMiniLogosReponseResultData : defaultAddData
{
    /// <summary>
    /// One logo URL per company, keyed by CompanyID.
    /// </summary>
    public List<MiniLogosData> Result { get; set; }
}


/// <summary>
/// Pairs a company ID with its logo URL.
/// </summary>
public class MiniLogosData
{
    /// <summary>
    /// 商户ID
    /// </summary>
    public int CompanyID { get; set; }
    /// <summary>
    /// LOGO URL
    /// </summary>
    public string LogoUrl { get; set; }
}
#endregion

#region GetFavrioutGroupsDetails 获取方案详细信息
/// <summary>
/// 获取方案详细信息 请求数据结构
/// </summary>
public class FavrioutGroupsDetailsRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 方案关系表GUID
    /// </summary>
    public string RelationGUID { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// 获取方案详细信息 返回数据结构
/// </summary>
public class FavrioutGroupsDetailReponseData:defaultAddData
{
    /// <summary>
    /// 返回组合及方案数据结构
    /// </summary>
    public FavrioutGroupsDetailReponseResultData Result { get; set; }
}

/// <summary>
/// Full detail of a saved group. Groups, their products and the full product records come back as
/// separate flat lists. They are joined by GUID: a product's GroupGUID matches a group's GUID.
/// </summary>
public class FavrioutGroupsDetailReponseResultData
{
    /// <summary>
    /// 方案组合数据
    /// </summary>
    public List<RequestGroupsData> FavoriteGroups { get; set; }
    /// <summary>
    ///方案相册背景URL 
    /// </summary>
    public List<FavoriteGroupRelationData> FavoriteGroupRelations { get; set; }
    /// <summary>
    /// 方案组合产品数据(单纯的组合产品数据不包含组合。---需要)
    /// </summary>
    public List<RequestGroupsProductsData> FavoriteGroupProducts { get; set; }
    /// <summary>
    /// 方案组合产品完整信息数据
    /// </summary>
    public List<ServiceResponseProductData> CoreProducts { get; set; }
}

/// <summary>
/// The relation (album) record of a saved group, with its background image URL.
/// </summary>
public class FavoriteGroupRelationData
{

    /// <summary>
    /// 收藏方案关系表 系统内本地ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 收藏方案关系数据表GUID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 相册背景URL
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int LoginCustomID { get; set; }

    /// <summary>
    /// 是否已经下载
    /// </summary>
    public int isDownloaded { get; set; }
    /// <summary>
    /// 收藏产品是否全部已经下载
    /// </summary>
    public int allProIsDownloaded { get; set; }

    /// <summary>
    /// 收藏方案名称
    /// </summary>
    public string GroupName { get; set; }

}
#endregion

#region DWG处理API接口 API版本:2.4.99 PUT:scan/HouseLayoutDiagram 扫描方案户型图API接口
/// <summary>
/// 扫描方案户型图API接口请求数据
/// </summary>
public class ScanCoreHouseLayoutDiagramReqeustData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 上传DXF或者DWG后返回的文件名字记录
    /// </summary>
    public string TmpFileLocalPath { get; set; }
    /// <summary>
    /// 扫描方案类别 见匠人系统扫描方案类别  1是墙体检测；1000是Free文件分层,2000是Autocad行业文件分层； ，6000是Archicad行业文件分层 值为扫描方案类别与墙体宽度之和
    /// </summary>
    public int ScanType { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 比例放大倍数
    /// </summary>
    public double Scale { get; set; }
    /// <summary>
    /// 【0】
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// 扫描方案户型图API接口返回数据
/// </summary>
public class ScanCoreHouseLayoutDiagramReponseData : defaultAddData
{
    /// <summary>
    /// Scan outcome; an empty Json inside it means recognition failed.
    /// </summary>
    public ScanCoreHouseLayoutDiagramReponseResultData Result { get; set; }
}

/// <summary>
/// 扫描方案户型图API接口返回数据结果
/// </summary>
public class ScanCoreHouseLayoutDiagramReponseResultData
{
    /// <summary>
    /// 户型图URL(可为空)---若没有值，表示户型图识别失败
    /// </summary>
    public string Json { get; set; }
    /// <summary>
    /// 实际应用扫描类别
    /// </summary>
    public int AppliedScanType { get; set; }

    /// <summary>
    /// Image URL returned with the scan result.
    /// </summary>
    public string ImageUrl { get; set; }

    #endregion

    #region 单个文件上传API接口 API版本:2.4.66 POST:uploadFile?customerID={customerID}&clientOSType={clientOSType}&deviceType={deviceType} 单个文件上传API接口
}

/// <summary>
/// 单个文件上传API接口返回数据
/// </summary>
public class UploadFilesReponseData : defaultAddData
{
    /// <summary>
    /// One entry per uploaded file. ServerPathInfo is what later scan requests refer to.
    /// </summary>
    public List<UploadFilesResultData> Result { get; set; }
}

/// <summary>
/// 单个文件上传API接口返回数据结果
/// </summary>
public class UploadFilesResultData
{
    /// <summary>
    /// 客户端文件名
    /// </summary>
    public string ClientFileName { get; set; }
    /// <summary>
    /// 服务器端文件本地地址
    /// </summary>
    public string ServerPathInfo { get; set; }
    /// <summary>
    /// 文件URL
    /// </summary>
    public string FileUrl { get; set; }

    #endregion

    #region 上传DWG文件和行业设置到云端并返回转化后的DXF文件地址.该地址用在扫描方案户型图API的TmpFileLocalPath参数中
}

/// <summary>
/// 上传DWG文件和行业设置到云端并返回转化后的DXF文件地址
/// </summary>
public class IdentifyLayoutDwgToDxfReponseData : defaultAddData
{
    /// <summary>
    /// Holds the converted DXF address; that address goes into
    /// ScanCoreHouseLayoutDiagramReqeustData.TmpFileLocalPath.
    /// </summary>
    public IdentifyLayoutDwgToDxfResultData Result { get; set; }
}

/// <summary>
/// 上传DWG文件和行业设置到云端并返回转化后的DXF文件地址结果
/// </summary>
public class IdentifyLayoutDwgToDxfResultData
{
    /// <summary>
    /// 转化后的DXF文件地址
    /// </summary>
    public string dxfFileURL { get; set; }

    #endregion

    #region 更新用户身份API接口

}
/// <summary>
/// 请求参数
/// </summary>
public class UpdateCustomeIdentityTypeRequetData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 用户身份 见匠人系统企业C端客户身份
    /// </summary>
    public int? IdentityType { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region 更新用户详细地址的API接口
/// <summary>
/// 请求参数
/// </summary>
public class UpdateIdentityAddress
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 客户地址详细
    /// </summary>
    public string CustomerAddressDetail { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region 更新用户名字API接口
/// <summary>
/// 请求参数
/// </summary>
public class UpdateIdentityName
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 客户详细姓名
    /// </summary>
    public string CustomerBasicInfoName { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
#endregion

#region VR全景图获取单个文件上传返回URL
/// <summary>
/// VR全景图返回URL请求参数
/// </summary>
public class RenderHousePanoramaRequestData
{
    /// <summary>
    /// 用户ID 1,
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 方案唯一GUID标识622d6e9f-6373-4d1e-9688-ef01ac3322ca, 
    /// </summary>
    public string SolutionGUID { get; set; }
    /// <summary>
    /// 房间绑定唯一GUID标识65835d01-142e-4c79-9562-07e98053dc09
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 房间VR背景唯一GUID标识65835d01-142e-4c80-9562-07e98053dc09
    /// </summary>
    public string ImageGUID { get; set; }
    /// <summary>
    /// 图片URL地址
    /// </summary>
    public string ImageURL { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
/// <summary>
/// VR全景图返回URL返回参数
/// </summary>
public class RenderHousePanoramaReponseData : defaultAddData
{
    /// <summary>
    /// 图片URL地址
    /// </summary>
    public string Result { get; set; }
}
#endregion

#region GenerateKrPanoNavUrl API接口 API版本:2.4.36 生成KRPano导航URL
// GenerateKrPanoNavUrl API接口 API版本:2.4.36 生成KRPano导航URL 请求实体
/// <summary>
/// GenerateKrPanoNavUrl API接口 API版本:2.4.36 生成KRPano导航URL 请求实体
/// </summary>
public class GenerateKrPanoNavUrlRequestData
{
    /// <summary>
    /// 导航风格
    /// </summary>
    public string PanoNavStyle { get; set; }
    /// <summary>
    /// 导航名称
    /// </summary>
    public string PanoNavName { get; set; }
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 方案GUID
    /// </summary>
    public string SolutionGUID { get; set; }
    /// <summary>
    /// Cover image shown at the start of the generated panorama navigation.
    /// </summary>
    public string FrontCoverImageUrl { get; set; }
    /// <summary>
    /// Numeric ID of the background music track.
    /// </summary>
    public int BackGroundMusicID { get; set; }
    /// <summary>
    /// One entry per panorama scene in the navigation. The order of the list is the order it is
    /// sent in.
    /// </summary>
    public List<PanoImagesList> PanoImages { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
/// <summary>
/// One scene of the panorama navigation. For linked spaces, RoomTypeName holds several
/// name=category pairs joined by a Western comma.
/// </summary>
public class PanoImagesList
{
    /// <summary>
    /// 缩略图URL
    /// </summary>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 云端图片记录ID
    /// </summary>
    public int CloudRenderID { get; set; }
    /// <summary>
    /// 如果类型是房间场景，此字段填房间名；如果类型是空间联动，此字段填房间名=空间大类,多个房间间用西文逗号连接
    /// </summary>
    public string RoomTypeName { get; set; }
}
/// <summary>
/// GenerateKrPanoNavUrl API接口 API版本:2.4.36 生成KRPano导航URL 返回实体
/// </summary>
public class GenerateKrPanoNavUrlResultData : defaultData
{
    /// <summary>
    /// The generated navigation URL.
    /// </summary>
    public string Result { get; set; }
}
#endregion

#region 导出图纸
/// <summary>
/// 导出CAD图纸   发送http请求参数
/// </summary>
public class CAD_RequestData
{
    ///<summary>
    /// 是否绘制墙体透明度
    /// </summary>
    public bool WallAllethicMap { get; set; }
    /// <summary>
    /// 是否绘制家具尺寸图层
    /// </summary>
    public bool FurnitureDimensionMap { get; set; }
    /// <summary>
    /// 下载文件格式'PDF','DWG'
    /// </summary>
    public string Format { get; set; }
    /// <summary>
    /// 收件人电子邮箱
    /// </summary>
    public string Email { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// exportCAD请求参数
/// </summary>
public class ExportCADRequestData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 方案唯一GUID标识
    /// </summary>
    public string SolutionGUID { get; set; }
    /// <summary>
    /// 邮箱地址
    /// </summary>
    public string EmailAddress { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 导出格式
    /// </summary>
    public string Format { get; set; }
    /// <summary>
    /// 方案JSON JSON格式字符串
    /// </summary>
    public string SolutionJsonContent { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }


}
/// <summary>
/// exportCAD返回参数
/// </summary>
public class ExportCADResponseData : defaultData
{
    /// <summary>
    /// On success this holds the export task ID. It is later sent in
    /// GetCADImageRequestData.ExportDWGIDs and GetURLsForDwgGeneratedRequestData.DwgID.
    /// </summary>
    public int Result { get; set; }
}

/// <summary>
/// unity和Native约定错误信息
/// </summary>
public class ExportCADUnityCallStatus
{
    /// <summary>
    /// 返回结果true.成功返回任务ID false失败返回错误码
    /// </summary>
    public bool status { get; set; }
    /// <summary>
    /// 提示信息
    /// </summary>
    public string ErrorMessage { get; set; }
}

#region 导出CAD相关类
/// <summary>
/// Drawing data for a CAD export. Walls, dimension lines, openings, products and room labels are
/// kept as separate lists. CommentsLineList groups dimension lines under a string key.
/// </summary>
public class CAD_ExporttData
{
    /// <summary>
    /// 比例尺大小  为0时表示等比输出
    /// </summary>
    public int Scale { get; set; }
    /// <summary>
    /// 信息角点
    /// </summary>
    public double infoPointX { get; set; }
    /// <summary>
    /// 信息角点Y
    /// </summary>
    public double infoPointY { get; set; }
    /// <summary>
    /// 户型图长
    /// </summary>
    public double houseMaxLength { get; set; }
    /// <summary>
    /// 户型图宽
    /// </summary>
    public double houseMaxWidth { get; set; }
    /// <summary>
    /// 是否绘制墙体透明度
    /// </summary>
    public bool WallAllethicMap { get; set; }
    /// <summary>
    /// 是否绘制家具尺寸图层
    /// </summary>
    public bool FurnitureDimensionMap { get; set; }
    /// <summary>
    /// 墙体线条集合
    /// </summary>
    public List<CAD_LineData> WallLineList { get; set; }
    /// <summary>
    /// 标注线条集合
    /// </summary>
    public Dictionary<string, List<CAD_LineData>> CommentsLineList { get; set; }
    /// <summary>
    /// 房间内标注线条
    /// </summary>
    public List<CAD_LineData> CommentsLineInRoomList { get; set; }
    /// <summary>
    /// 房间内标注线条切割点
    /// </summary>
    public List<CAD_LineData> CommentsLineInRoomHandle { get; set; }
    /// <summary>
    /// 门窗洞集合
    /// </summary>
    public List<CAD_DoorWinHole> DoorWinHoleList { get; set; }
    /// <summary>
    /// CAD产品实体集合
    /// </summary>
    public List<CAD_Product> ProductsList { get; set; }
    /// <summary>
    /// 房间信息集合
    /// </summary>
    public List<CAD_RoomInfo> RoominfoList { get; set; }
}

/// <summary>
/// 线段数据
/// </summary>
public class CAD_LineData
{
    /// <summary>
    /// 起点X
    /// </summary>
    public double StartPointX { get; set; }
    /// <summary>
    /// 起点Y
    /// </summary>
    public double StartPointY { get; set; }
    /// <summary>
    /// 终点X
    /// </summary>
    public double EndPointX { get; set; }
    /// <summary>
    /// 终点Y
    /// </summary>
    public double EndPointY { get; set; }
    /// <summary>
    /// 标注文字中心点-X
    /// </summary>
    public double CenterPointX { get; set; }
    /// <summary>
    /// 标注文字中心点-Y
    /// </summary>
    public double CenterPointY { get; set; }
}

/// <summary>
/// 门窗洞数据
/// </summary>
public class CAD_DoorWinHole
{
    /// <summary>
    /// 门窗在世界坐标系中的中心点X
    /// </summary> 
    public double PointX { get; set; }
    /// <summary>
    /// 门窗在世界坐标系中的中心点Z值
    /// </summary>
    public double PointY { get; set; }
    /// <summary>
    /// 门窗开始点X
    /// </summary>
    public double StartPointX { get; set; }
    /// <summary>
    /// 门窗开始点Y
    /// </summary>
    public double StartPointY { get; set; }
    /// <summary>
    /// 门窗结束点X
    /// </summary>
    public double EndPointX { get; set; }
    /// <summary>
    /// 门窗结束点Y
    /// </summary>
    public double EndPointY { get; set; }
    /// <summary>
    /// 长度（X坐标方向）
    /// </summary>
    public double Length { get; set; }
    /// <summary>
    /// 宽度（Z坐标方向）
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 高度（Y坐标方向）
    /// </summary>
    public double Height { get; set; }
    /// <summary>
    /// 离地高度
    /// </summary>
    public double FloorHeight { get; set; }
    /// <summary>
    /// 离顶高度
    /// </summary>
    public double CeilHeight { get; set; }
    /// <summary>
    /// 三维坐标下X轴是否发生镜像
    /// </summary>
    public double MirrorX { get; set; }
    /// <summary>
    /// 三维坐标下Z轴是否发生镜像
    /// </summary>
    public double MirrorZ { get; set; }
    /// <summary>
    /// 三维坐标的旋转角（0-360°）
    /// </summary>
    public double Angle { get; set; }
    /// <summary>
    /// 门窗元素类型
    /// </summary>
    public CAD_DoorWinHoleType Type { get; set; }
    /// <summary>
    /// 是否外墙
    /// </summary>
    public bool isOutWall { get; set; }
}

/// <summary>
/// 产品其他信息(产品编号、大小、中心点)数据
/// </summary>
public class CAD_Product
{
    /// <summary>
    /// 产品X中心点
    /// </summary>
    public double PointX { get; set; }
    /// <summary>
    /// 产品Y中心点
    /// </summary>
    public double PointY { get; set; }
    /// <summary>
    /// 一条线起点X
    /// </summary>
    public double Line1BeginX { get; set; }
    /// <summary>
    /// 一条线起点Y
    /// </summary>
    public double Line1BeginY { get; set; }
    /// <summary>
    /// 一条线终点X
    /// </summary>
    public double Line1EndX { get; set; }
    /// <summary>
    /// 一条线终点Y
    /// </summary>
    public double Line1EndY { get; set; }
    /// <summary>
    /// 辅助线中心-X
    /// </summary>
    public double Line1CenterX { get; set; }
    /// <summary>
    /// 辅助线中心-Y
    /// </summary>
    public double Line1CenterY { get; set; }
    /// <summary>
    /// 二条线起点X
    /// </summary>
    public double Line2BeginX { get; set; }
    /// <summary>
    /// 二条线起点Y
    /// </summary>
    public double Line2BeginY { get; set; }
    /// <summary>
    /// 二条线终点X
    /// </summary>
    public double Line2EndX { get; set; }
    /// <summary>
    /// 二条线终点Y
    /// </summary>
    public double Line2EndY { get; set; }
    /// <summary>
    /// 辅助线中心-X
    /// </summary>
    public double Line2CenterX { get; set; }
    /// <summary>
    /// 辅助线中心-Y
    /// </summary>
    public double Line2CenterY { get; set; }
    /// <summary>
    /// 产品长-lengh(以产品正向为标准，正对产品的分辨率为)
    /// </summary>
    public double Length { get; set; }
    /// <summary>
    /// 产品宽-width
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 产品高-height
    /// </summary>
    public double Height { get; set; }
    /// <summary>
    /// 产品大小设计值
    /// </summary>
    public double defLength { get; set; }
    /// <summary>
    /// 产品大小设计值
    /// </summary>
    public double defWidth { get; set; }
    /// <summary>
    /// 三维坐标下X轴是否发生镜像
    /// </summary>
    public double MirrorX { get; set; }
    /// <summary>
    /// 三维坐标下Z轴是否发生镜像
    /// </summary>
    public double MirrorZ { get; set; }
    /// <summary>
    /// 三维坐标的旋转角（0-360°）
    /// </summary>
    public double Angle { get; set; }
    /// <summary>
    /// 产品编号
    /// </summary>
    public string ProductID { get; set; }
    /// <summary>
    /// 产品贴图
    /// </summary>
    public string textureID { get; set; }
    /// <summary>
    /// 是否是软装
    /// </summary>
    public bool isMiniPro { get; set; }
    /// <summary>
    /// 产品是否是柱子产品
    /// </summary>
    public bool isPillars { get; set; }
    /// <summary>
    /// 是否可能是阴影卡位产品 -- 1常规卡位 移动和旋转时卡位 2 移动时卡位 3 不卡位
    /// </summary>
    public int categoryID { get; set; }
    /// <summary>
    /// 是否是饰品
    /// </summary>
    public bool isShiPin { get; set; }
}
/// <summary>
/// 房间信息
/// </summary>
public class CAD_RoomInfo
{
    /// <summary>
    /// 房间信息
    /// </summary>
    public double PointX { get; set; }
    /// <summary>
    /// 房间Y
    /// </summary>
    public double PointY { get; set; }
    /// <summary>
    /// 面积
    /// </summary>
    public double Area { get; set; }
    /// <summary>
    /// 房间名称
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 周长
    /// </summary>
    public int Circumference { get; set; }
}

#endregion

#region 根据客户ID和请求的dwgIDs，返回这些dwg已生成的图片下载URL和生成时间（request）
/// <summary>
/// 获取CAD导出图片请求参数
/// </summary>
public class GetCADImageRequestData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 客户端CAD导出任务ID集合
    /// </summary>
    public List<int> ExportDWGIDs { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 设备类型（2017-03-08更新。以前1=IOS，2=Android）
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
/// <summary>
/// 获取cad导出任务URL返回参数
/// </summary>
public class GetCADImageResponseData : defaultData
{
    /// <summary>
    /// One status entry per requested export ID. Check status is 3 before using the image URLs.
    /// </summary>
    public List<GetCADImageResponseResult> Result { get; set; }
}   
/// <summary>
/// 获取cad导出任务URL返回参数
/// </summary>
public class GetCADImageResponseResult
{
    /// <summary>
    /// CAD导出任务ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 导出状态(-1-标识失败;1-标识队列中;2-标识执行中;3-标识成功)
    /// </summary>
    public int status { get; set; }
    /// <summary>
    /// 导出图片URL地址
    /// </summary>
    public string ExportImageUrl { get; set; }
    /// <summary>
    /// 导出小图URL
    /// </summary>
    public string ExportSmallImageUrl { get; set; }
    /// <summary>
    /// 导出创建时间
    /// </summary>
    public string CreatedOn { get; set; }
    ///<summary>
    /// 错误信息
    /// </summary>
    public string ErrorMessage { get; set; }
    /// <summary>
    /// 邮件发送错误信息
    /// </summary>
    public string EmailSentErrorMessage { get; set; }
}
#endregion

#region 根据用户ID和CAD导出ID获取CAD的下载URL请求参数
/// <summary>
/// 获取CAD导出URL请求参数
/// </summary>
public class GetURLsForDwgGeneratedRequestData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// CAD导出任务ID
    /// </summary>
    public int DwgID { get; set; }
    /// <summary>
    /// 客户端操作系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// :设备类型（2017-03-08更新。以前1=IOS，2=Android）
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 语言类型代码  支持简体中文zh-CN，  英语en-US
    /// </summary>
    public string LanguageCode { get; set; }
}
/// <summary>
/// 获取cad下载任务URL返回参数
/// </summary>
public class GetURLsForDwgGeneratedResponseData : defaultData
{
    /// <summary>
    /// Download URLs for one export task; only the URL matching the requested Format can be
    /// expected to be filled.
    /// </summary>
    public List<GetURLsForDwgGeneratedResultData> Result { get; set; }
}
/// <summary>
/// 获取cad下载任务URL返回参数内容
/// </summary>
public class GetURLsForDwgGeneratedResultData
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    ///  导出任务ID
    /// </summary>
    public int DwgID { get; set; }
    /// <summary>
    /// 小图下载URL
    /// </summary>
    public string SmallImageDownloadURL { get; set; }
    /// <summary>
    /// 大图下载URL
    /// </summary>
    public string ImageDownloadURL { get; set; }
    /// <summary>
    /// DWG文件下载URL
    /// </summary>
    public string DwgDownloadURL { get; set; }
    /// <summary>
    /// PDF文件下载URL
    /// </summary>
    public string PDFDownloadURL { get; set; }
}
#endregion
    
#region 椅子矩阵布局
/// <summary>
/// 椅子矩阵合法取值范围
/// </summary>
public class ChairArrayRangeMessage{
    /// <summary>
    /// 环形分布or条形分布
    /// </summary>
    public bool SetCircle{ get; set; }
    /// <summary>
    /// 最小环数
    /// </summary>
    public int ArcNumMin{ get; set; }
    /// <summary>
    /// 最大环数
    /// </summary>
    public int ArcNumMax{ get; set; }

    /// <summary>
    /// 最小环间距
    /// </summary>
    public int ArcSpaceMin{ get; set; }
    /// <summary>
    /// 最大环间距
    /// </summary>
    public int ArcSpaceMax{ get; set; }
        
    /// <summary>
    /// 最小半径
    /// </summary>
    public int ArcRadianMin{ get; set; }
    /// <summary>
    /// 最大半径
    /// </summary>
    public int ArcRadianMax{ get; set; }

    /// <summary>
    /// 最小条数
    /// </summary>
    public int CircleNumMin{ get; set; }
    /// <summary>
    /// 最大条数
    /// </summary>
    public int CircleNumMax{ get; set; }

    /// <summary>
    /// 最小条间距
    /// </summary>
    public int CircleSpaceMin{ get; set; }
    /// <summary>
    /// 最大条间距
    /// </summary>
    public int CircleSpaceMax{ get; set; }
        
    /// <summary>
    /// 最小直径
    /// </summary>
    public int CircleDiamMin{ get; set; }
    /// <summary>
    /// 最大直径
    /// </summary>
    public int CircleDiamMax{ get; set; }

    /// <summary>
    /// 描述信息
    /// </summary>
    public ChairArrayMessage msg{ get; set; }
}
#endregion
#endregion
