using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
    /// API - 方案 - 本客户所有方案查询
    /// </summary>
    public class GetHouseLayoutSolutionsRequestData {

        /// <summary>
        /// Search filter by name; null or empty presumably means no name filter.
        /// </summary>
        public string SolutionName { get; set; }

        /// <summary>
        /// int
        /// 整型，登录用户的ID
        /// </summary>
        public int LoginCustomerID { get; set; }

        /// <summary>
        /// Nullable so the query can leave out the owner filter.
        /// </summary>
        public int? SolutionCustomerID { get; set; }

        /// <summary>
        /// Arrays of authority types and statuses filter the results; null sends no filter.
        /// </summary>
        public int[] SolutionAuthorityTypes { get; set; }

        public int[] Status { get; set; }

        /// <summary>
        /// OrderBy is a numeric code whose meanings are set by the server.
        /// </summary>
        public int OrderBy { get; set; }

        public bool IsOrderByDescending { get; set; }

        /// <summary>
        /// The spelling IsOlnyCustomerFavorite must match the server field name.
        /// </summary>
        public bool IsOlnyCustomerFavorite { get; set; }

        public bool IsListCustomerAllSolutions { get; set; }

        /// <summary>
        /// Paging values; RecordCount in the response gives the total for working out the page
        /// count, e.g. 45 records at 10 per page is 5 pages.
        /// </summary>
        public int PageSize { get; set; }
        public int PageIndex { get; set; }

        /// <summary>
        /// 0 表示查询自己的 1 表示查询供应商方案点击
        /// </summary>
        public int? ProviderType { get; set; }

        /// <summary>
        /// int
        /// 终端类型
        /// 1=Win客户端
        /// 2=android客户端
        /// 3=ios客户端
        /// 4=WindowsPhone客户端
        /// 5=云渲染客户端
        /// 6=视云通客户端_PC端
        /// 7=视云通客户端_Android端
        /// 8=视云通客户端_iOS端
        /// </summary>
        public int ClientOSType { get; set; }

        /// <summary>
        /// 请求终端的类型，桌面PC，移动设备，微信，
        /// 1=桌面PC，2=移动设备，
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// 是否获取发布到工厂模式方案
        /// </summary>
        public bool GetDisplayToFactory { get; set; }

        /// <summary>
        /// LanguageCode
        /// 语言代码（多语言支持）
        /// </summary>
        public string LanguageCode { get; set; }
    }

    /// <summary>
    /// API - 方案 - 本客户所有方案查询
    /// </summary>
    public class GetHouseAuditingRequestData {

        /// <summary>
        /// 查询的关键词
        /// </summary>
        public string SearchKey { get; set; }

        /// <summary>
        /// int
        /// 整型，登录用户的ID
        /// </summary>
        public int LoginCustomerID { get; set; }

        /// <summary>
        /// Nullable owner filter, as in GetHouseLayoutSolutionsRequestData.
        /// </summary>
        public int? SolutionCustomerID { get; set; }

        /// <summary>
        /// 查询条件：每页数量
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 查询条件：页索引
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// int
        /// 终端类型
        /// 1=Win客户端
        /// 2=android客户端
        /// 3=ios客户端
        /// 4=WindowsPhone客户端
        /// 5=云渲染客户端
        /// 6=视云通客户端_PC端
        /// 7=视云通客户端_Android端
        /// 8=视云通客户端_iOS端
        /// </summary>
        public int ClientOSType { get; set; }

        /// <summary>
        /// 请求终端的类型，桌面PC，移动设备，微信，
        /// 1=桌面PC，2=移动设备，
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// LanguageCode
        /// 语言代码（多语言支持）
        /// </summary>
        public string LanguageCode { get; set; }
    }

    /// <summary>
    /// API - 方案 - 本客户所有方案查询
    /// </summary>
    public class GetHouseLayoutSolutionResponseData {

        /// <summary>
        /// 总共有多少记录数
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// API 数据
        /// </summary>
        public List<GetHouseLayoutMutiData> Solutions { get; set; }

    }
    /// <summary>
    /// API - 方案 - 本客户所有方案查询
    /// </summary>
    public class GetHouseLayoutSolutionResponseResultData : defaultData {

        /// <summary>
        /// Wraps the solution page; Solutions may be null when nothing is returned.
        /// </summary>
        public GetHouseLayoutSolutionResponseData Result { get; set; }
    }

    /// <summary>
    /// API - 方案 HouseLayout 方案数据类 - 对象
    /// </summary>
    public class GetHouseLayoutMutiData {

        /// <summary>
        /// 服务器端返回的购买方案到期时间
        /// </summary>
        public int TimeRemaining { get; set; }

        /// <summary>
        /// SolutionID is the numeric key and SolutionGUID is the string key used by the detail
        /// request.
        /// </summary>
        public int SolutionID { get; set; }

        public string SolutionGUID { get; set; }

        public int SolutionCustomerID { get; set; }

        public int CompanyID { get; set; }

        public string CompanyName { get; set; }

        public string SolutionName { get; set; }

        public string FactorySolutionName { get; set; }

        /// <summary>
        /// Times are strings in whatever format the server sends.
        /// </summary>
        public string CreatedOn { get; set; }

        public string UpdatedOn { get; set; }

        public string CreatedTime { get; set; }

        /// <summary>
        /// 方案设计好之后 提取出来的截图 作为列表显示的图
        /// 大图
        /// </summary>
        public string MainImageFullName { get; set; }

        /// <summary>
        /// 方案设计好之后 提取出来的截图 作为列表显示的图
        /// 偏小的图
        /// </summary>
        public string SmallImageFullName { get; set; }

        /// <summary>
        /// 方案的灯光方案ID
        /// </summary>
        public string DefaultLightID { get; set; }

        /// <summary>
        /// 创造这个方案的用户
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID { get; set; }

        /// <summary>
        /// 方案的户性类别
        /// 1=单户，2=联排
        /// </summary>
        public int SolutionLayoutType { get; set; }

        /// <summary>
        /// 户型 方案的类别名称类 
        /// 单户，联排
        /// </summary>
        public string SolutionLayoutTypeName { get; set; }

        /// <summary>
        /// 方案的装修风格
        /// </summary>
        public int DecorationStyle { get; set; }

        /// <summary>
        /// 装修风格的风格名称类
        /// </summary>
        public string HouseLayoutDecorationStyleName { get; set; }

        /// <summary>
        /// Amounts are nullable; null means no price, not zero.
        /// </summary>
        public double? Amount { get; set; }

        /// <summary>
        /// 家具金额
        /// </summary>
        public double? FurnitureAmount { get; set; }

        /// <summary>
        /// The spelling Corssed must match the server name.
        /// </summary>
        public double? CorssedFurnitureAmount { get; set; }

        public double? CrossedAmount { get; set; }

        /// <summary>
        /// 方案生成状态
        /// HouseLayoutType  sln 
        /// 101 未开始
        /// 102 已生成
        /// 103 目录创建完成
        /// 104 贴图生成完成
        /// 105 房间生成完成
        /// 106 全部生成完成
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 方案生成状态
        /// HouseLayoutType  sln 详细内容
        /// HouseLayoutType.NotStarted     
        /// HouseLayoutType.Finished       
        /// HouseLayoutType.DirLoaded       
        /// HouseLayoutType.TextureLoaded   
        /// HouseLayoutType.RoomDone       
        /// HouseLayoutType.AllFinished     
        /// </summary>
        public string StatusName { get; set; }

        /// <summary>
        /// Free text from the server.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 好评次数
        /// </summary>
        public int FavoriteCount { get; set; }

        /// <summary>
        /// 公司所有者授权类型
        /// 1=只有本公司客户可以看到
        /// 2=公司发一次之后就无法修改了，自己客户方案也无法修改
        /// 3=完全公开，所有用户可以看到，包括本公司客户，本公司客户也仅限于查看，自己无法修改
        /// </summary>
        public int Authority { get; set; }

        /// <summary>
        /// 是否是收藏方案
        /// </summary>
        public bool IsCustomerFavorite { get; set; }

        /// <summary>
        /// Separate from ClientGUID further down; which one a caller needs depends on the server.
        /// </summary>
        public string SolutionCustomerGUID { get; set; }

        /// <summary>
        /// 方案介绍
        /// </summary>
        public string Introduction { get; set; }
        /// <summary>
        /// 是否热销
        /// </summary>
        public bool IsHotSale { get; set; }

        /// <summary>
        /// 热销图片URL 用作热销展示
        /// </summary>
        public string HotSaleImageURL { get; set; }

        /// <summary>
        /// Same range codes as GetRoomTypesResponseDetailData: 1 for the order designer, 2 for the
        /// user designer.
        /// </summary>
        public int SolutionRangeType { get; set; }

        /// <summary>
        /// 当前方案的设计师 输入安排的描述
        /// </summary>
        public int? YZ2cSharingNotes { get; set; }

        /// <summary>
        /// 方案提供者类型 0 表示工厂设计 1 表示用户设计
        /// </summary>
        public int ProviderType { get; set; }

        /// <summary>
        /// 方案提供者版本 0 表示老版 1 表示新版
        /// </summary>
        public int ProviderVersion { get; set; }

        /// <summary>
        /// 方案的ZIP包版本 对应于fullpackageapi的VERSION
        /// </summary>
        public int? PackageVersion { get; set; }

        /// <summary>
        /// 方案的ZIP包状态 0 此方案无zip  1 zip生成中  2 zip完成  -1 失败
        /// </summary>
        public int? PackageStatus { get; set; }

        /// <summary>
        /// 方案ZIP包的错误信息 当packagestatus为-1时 有效
        /// </summary>
        public string PackageErrorMessage { get; set; }

        /// <summary>
        /// 方案ZIP包的总大小 包括一些其他的信息
        /// </summary>
        public int? PackageTotalSizeByte { get; set; }

        /// <summary>
        /// 方案 切换装修风格 自动搭建房间时 使用的标准
        /// </summary>
        public string CADJsonUrl { get; set; }
        /// <summary>
        /// 方案客户姓名 26号使用
        /// </summary>
        public string ClientName { get; set; }
        /// <summary>
        /// 方案客户电话 26号使用
        /// </summary>
        public string ClientPhoneNumber { get; set; }
        /// <summary>
        /// 方案客户GUID 26号使用
        /// </summary>
        public string ClientGUID { get; set; }
        /// <summary>
        /// 方案客户编号 用于显示编号  26号使用
        /// </summary>
        public int? ClientID { get; set; }

    }

    /// <summary>
    /// API - 方案 - 获取方案详情
    /// </summary>
    public class GetHouseLayoutSolutionDetailRequestData {

        /// <summary>
        /// int
        /// 整型，登录用户的ID
        /// </summary>
        public int CustomerID { get; set; }


        /// <summary>
        /// The solution's GUID, as returned in GetHouseLayoutMutiData.SolutionGUID.
        /// </summary>
        public string SolutionGUID { get; set; }

        /// <summary>
        /// int
        /// 终端类型
        /// 1=Win客户端
        /// 2=android客户端
        /// 3=ios客户端
        /// 4=WindowsPhone客户端
        /// 5=云渲染客户端
        /// 6=视云通客户端_PC端
        /// 7=视云通客户端_Android端
        /// 8=视云通客户端_iOS端
        /// </summary>
        public int ClientOSType { get; set; }

        /// <summary>
        /// 请求终端的类型，桌面PC，移动设备，微信，
        /// 1=桌面PC，2=移动设备，
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// LanguageCode
        /// 语言代码（多语言支持）
        /// </summary>
        public string LanguageCode { get; set; }
    }

    /// <summary>
    /// API - 方案 - 获取方案详情
    /// </summary>
    public class GetHouseLayoutSolutionDetailReponseResultData : defaultData {

        /// <summary>
        /// Wraps the detail payload; Result may be null on failure.
        /// </summary>
        public GetHouseLayoutSolutionDetailReponseData Result { get; set; }
    }

    /// <summary>
    /// API - 方案 - 获取方案详情
    /// </summary>
    public class GetHouseLayoutSolutionDetailReponseData {

        /// <summary>
        /// 服务器端返回的购买方案到期时间
        /// </summary>
        public int TimeRemaining { get; set; }

        /// <summary>
        /// Detail keys: ID is numeric and GUID is the string key.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// The spelling CutomerID must match the server name.
        /// </summary>
        public int CutomerID { get; set; }

        public string GUID { get; set; }

        public string Name { get; set; }

        public string FactorySolutionName { get; set; }

        public int SolutionLayoutType { get; set; }

        public string SolutionLayoutTypeCode { get; set; }

        public int DecorationStyle { get; set; }

        public string DecorationStyleCode { get; set; }

        /// <summary>
        /// RoomStyleID, FocusRoomGuid and JsonUrl are kept as delivered; nothing here reads them.
        /// </summary>
        public int RoomStyleID { get; set; }

        public string SolutionUserGUID { get; set; }

        public string FocusRoomGuid { get; set; }

        public string DefaultLightID { get; set; }

        /// <summary>
        /// JsonUrl gives the solution layout, CADJsonUrl the standard used for automatic room
        /// building.
        /// </summary>
        public string JsonUrl { get; set; }

        public int SolutionRangeType { get; set; }

        public string CADJsonUrl { get; set; }

        public bool IsVisibleToWeiXin { get; set; }

        /// <summary>
        /// Panorama URL, passed on as received.
        /// </summary>
        public string KrPanoUrl { get; set; }

        /// <summary>
        /// 方案的房间数组类
        /// </summary>
        public List<BuildingdRooms> Rooms { get; set; }

        /// <summary>
        /// 方案的产品信息类
        /// </summary>
        public List<BuildingProducts> Products { get; set; }

        /// <summary>
        /// 方案的图片列表对象类
        /// </summary>
        public List<BuildingImages> Images { get; set; }

        /// <summary>
        /// 公司所有者授权类型
        /// 1=只有本公司客户可以看到
        /// 2=公司发一次之后就无法修改了，自己客户方案也无法修改
        /// 3=完全公开，所有用户可以看到，包括本公司客户，本公司客户也仅限于查看，自己无法修改
        /// </summary>
        public int Authority { get; set; }

        /// <summary>
        /// 方案描述 看原来的方案
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Introduction is free text kept apart from Description.
        /// </summary>
        public string Introduction { get; set; }

        /// <summary>
        /// 收藏状态
        /// </summary>
        public bool IsCustomerFavourite { get; set; }

        /// <summary>
        /// 收藏的总数
        /// </summary>
        public int FavouriteCount { get; set; }

        /// <summary>
        /// SummaryItem repeats list-level fields such as the package status and price amounts.
        /// </summary>
        public GetHouseLayoutMutiData SummaryItem { get; set; }

        /// <summary>
        /// 方案提供者类型 0 表示工厂设计 1 表示用户设计
        /// </summary>
        public int ProviderType { get; set; }

        /// <summary>
        /// 方案提供者版本 0 表示老版 1 表示新版
        /// </summary>
        public int ProviderVersion { get; set; }

        /// <summary>
        /// Area data for the solution.
        /// </summary>
        public BuildingAddress SolutionArea { get; set; }
    }

    /// <summary>
    /// API - 方案 - 获取方案详情
    /// 用于临时存储方案室内 房间的数据结构
    /// </summary>
    public class BuildingdRooms {

        /// <summary>
        /// Rooms are keyed by GUID; BuildingProducts and BuildingImages point to them through
        /// RoomGUID.
        /// </summary>
        public string GUID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// RoomType is numeric and RomeTypeCode is its string code, spelled as the server sends it.
        /// </summary>
        public int RoomType { get; set; }

        /// <summary>
        /// The room's JSON is kept as a raw string.
        /// </summary>
        public string RoomJson { get; set; }

        /// <summary>
        /// The spelling RomeTypeCode must match the server field name.
        /// </summary>
        public string RomeTypeCode { get; set; }

        /// <summary>
        /// 服务器端射灯效果替换信息
        /// </summary>
        public List<BuildingTextureColorReplacementResults> TextureColorReplacementResults;

        /// <summary>
        /// 房间产品组配置集合
        /// </summary>
        public List<BuildingProductGroups> ProductGroups { get; set; }
    }

    /// <summary>
    /// One product group configuration in a room; the file keys point to the group's JSON and
    /// image.
    /// </summary>
    public class BuildingProductGroups {

        /// <summary>
        /// Public fields; the spelling GruopImageFileKey must match the server name.
        /// </summary>
        public string GUID;

        public string GroupJsonFileKey;

        /// <summary>
        /// Key for the group's image file, alongside GroupJsonFileKey.
        /// </summary>
        public string GruopImageFileKey;
    }

/// <summary>
/// 贴图细致描述 射灯部分数据
/// </summary>
public class BuildingTextureColorReplacementResults
{
    /// <summary>
    /// TargetGUIDs is a single string and may hold several GUIDs in a server-defined format.
    /// </summary>
    public int ID;

    public string GUID;

    public int TextureID;

    /// <summary>
    /// Not split anywhere in the code shown.
    /// </summary>
    public string TargetGUIDs;

    public string ImageURL;

    /// <summary>
    /// ImageLocalPath is a client-side field the server does not fill.
    /// </summary>
    public string ImageLocalPath;

    /// <summary>
    /// long, unlike the int sizes used elsewhere, so large images do not overflow.
    /// </summary>
    public long ImageFileSizeByte;
}

    /// <summary>
    /// 方案 - 方案结果 - 建筑图片类
    /// </summary>
    public class BuildingImages {

        /// <summary>
        /// Image GUID; RoomGUID ties the image to a room in Rooms.
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        /// 房间ID
        /// </summary>
        public string RoomGUID { get; set; }

        /// <summary>
        /// 1=图片，2=截图
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Marks the main image; nothing here makes sure only one is set.
        /// </summary>
        public bool IsMainImage { get; set; }

        /// <summary>
        /// Full-size and small URLs are both kept.
        /// </summary>
        public string ImageURL { get; set; }

        public string SmallImageURL { get; set; }

        /// <summary>
        /// 关联云渲染ID
        /// 为下一版本功能准备
        /// </summary>
        public int? CloudRenderID { get; set; }

        /// <summary>
        /// 设置或移除灯光方案类型
        /// 0=移除，1=设置
        /// </summary>
        public int RenderLightPackage { get; set; }
    }

    /// <summary>
    /// 方案 - 服务器相关产品 API 数据格式定义
    /// </summary>
    public class BuildingProducts {

        /// <summary>
        /// 该产品与方案当前的唯一ID
        ///  -1 表示该产品为材料
        /// </summary>
        public string GUID { get; set; }

        /// <summary>
        ///  -1 该产品是 房间材料
        /// </summary>
        public string RoomGUID { get; set; }

        /// <summary>
        /// 方案产品选中的价格ID
        /// </summary>
        public int? PriceID { get; set; }

        /// <summary>
        /// 方案产品 产品ID
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// 方案产品 数量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 方案产品 具体产品描述 - API产品数据类
        /// </summary>
        public ServiceResponseProductData Product { get; set; }
    }
