using System.Collections.Generic;

/// <summary>
/// API - 类别 - 获取所有类别下的相关类别对象
/// </summary>
public class ProductCategoryABCsReposneData : defaultData {

    /// <summary>
    /// API 数据
    /// </summary>
    public List<ProductCategoryABCs> Result { get; set; }
}


/// <summary>
/// API - 类别 - 获取所有类别下的相关类别
/// </summary>
public class ProductCategoryABCsRequestData {

    /// <summary>
    /// int
    /// 登陆用户CustomerID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// int
    /// 场景类型 1=页面展示，2=产品选择，3=方案介绍
    /// </summary>
    public int PurposeType { get; set; }

    /// <summary>
    /// bool
    /// 是否主材
    /// </summary>
    public string IsMaterial { get; set; }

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
    /// LanguageCode
    /// 语言代码（多语言支持）
    /// </summary>
    public string LanguageCode { get; set; }
}


/// <summary>
/// API - 类别 - 获取菜单关联属性
/// </summary>
public class GetMenuRelationalPropertyRequestData {

    /// <summary>
    /// int
    /// 整型，登录用户的ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// int
    /// 客户端菜单ID
    /// </summary>
    public int ClientMenuID { get; set; }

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
    /// 1=桌面PC，2=移动设备
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 语言类别代码
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// API - 类别 - 获取菜单关联属性
/// </summary>
public class GetMenuRelationalPropertyReponseData : defaultData {

    /// <summary>
    /// API 数据
    /// </summary>
    public List<GetMenuRelationalPropertyResultData> Result { get; set; }
}

/// <summary>
/// API - 类别 - 获取菜单关联属性
/// </summary>
public class GetMenuRelationalPropertyResultData {

    /// <summary>
    /// Same shape as ProductCategoryABCs, but ParentID is a non-null int and Sort is float rather
    /// than double.
    /// </summary>
    public int ID { get; set; }

    public string Value { get; set; }

    public string Type { get; set; }

    /// <summary>
    /// Non-nullable, so a missing parent comes through as 0.
    /// </summary>
    public int ParentID { get; set; }

    /// <summary>
    /// float instead of the double used by ProductCategoryABCs; large sort values may lose
    /// precision.
    /// </summary>
    public float Sort { get; set; }

    public string Code { get; set; }

    public string PathDescription { get; set; }

    public string LanguageValue { get; set; }

    public string LanguagePathDescription { get; set; }
}


/// <summary>
/// 添加或移除品牌系列
/// </summary>
public class CreateOrDeleteBrandSeriesRequestData : defaultRequestData {

    /// <summary>
    /// Request to add or remove a brand series; deleteSeries picks which one.
    /// </summary>
    public int CustomerID { get; set; }

    public string BrandName { get; set; }

    public string SerieName { get; set; }

    /// <summary>
    /// SeriesID names one series and SeriesIDs many; which one the server reads is up to the
    /// server.
    /// </summary>
    public int SeriesID { get; set; }

    public List<int> SeriesIDs { get; set; }

    public bool deleteSeries { get; set; }

    /// <summary>
    /// LanguageCode
    /// 语言代码（多语言支持）
    /// </summary>
    public string LanguageCode { get; set; }
}
