/// <summary>
/// 请求房间类型
/// </summary>
public class GetRoomTypesRequestData
{
    /// <summary>
    /// int
    /// 整型，登录用户的ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// int
    /// 范围类型 ， 1= 订单设计师 ， 2 = 用户设计师
    /// </summary>
	public int RangeType { get; set; }

    /// <summary>
    /// LanguageCode
    /// 语言代码（多语言支持）
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// 请求房间类型反参 
/// </summary>
public class GetRoomTypesResponseData : defaultData
{
    /// <summary>
    /// 房间类型数据类数组
    /// </summary>
    public GetRoomTypesResponseDetailData[] Result { get; set; }
}

/// <summary>
/// 房间类型数据类
/// </summary>
public class GetRoomTypesResponseDetailData
{

    /// <summary>
    /// ID 主键 唯一 索引
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 客户CustomerID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 公司端点ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    /// 代码值
    /// 参考RoomType类型的房间类型
    /// </summary>
    public int Code { get; set; }

    /// <summary>
    /// 房间名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 方案商标可创建的范围类型 1=订单设计师 ， 2 = 用户设计师
    /// 1为订单设计师  三个房间
    /// 2为用户设计师  投影 墙面 拼花 八个房间
    /// </summary>
    public int SolutionRangeType { get; set; }

    /// <summary>
    /// 是否可以使用AI 设计
    /// </summary>
    public bool CanUseAI { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public int status { get; set; }

    /// <summary>
    /// 创建用户
    /// </summary>
    public string CreatedBy { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public string CreatedOn { get; set; }

    /// <summary>
    /// 修改用户
    /// </summary>
    public string UpdateBy { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    public string UpdateOn { get; set; }

    /// <summary>
    /// 数据上下文
    /// </summary>
    public string DataContext { get; set; }
}
