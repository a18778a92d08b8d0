using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Quotation record for one solution: its images, room and the list of line items shown in the
/// quote.
/// </summary>
public class WriteData
{
    /// <summary>
    /// 解决方案GUID
    /// </summary>
    public string soulutionGUID { get; set; }
    /// <summary>
    /// 作品GUID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 作品图片
    /// </summary>
    public string ImageUrl { get; set; }
    /// <summary>
    /// 作品小图
    /// </summary>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 记录商品信息
    /// </summary>
    public List<DetailsInfo> info { get; set; }
    /// <summary>
    /// 方案折扣
    /// </summary>
    public string disCount { get; set; }
    /// <summary>
    /// 房间GUID
    /// </summary>
    public string DefaultRoomGuid { get; set; }

}
/// <summary>
/// One quoted product line. Prices are doubles; modifyPrice holds the per-item price after editing,
/// kept apart from the list price.
/// </summary>
public class DetailsInfo
{
    /// <summary>
    /// 方案ID
    /// </summary>
    public string ID { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 规格
    /// </summary>
    public string GuiGe { get; set; }
    /// <summary>
    /// 图片地址
    /// </summary>
    public string imageurl { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public int count { get; set; }
    /// <summary>
    /// 单位
    /// </summary>
    public string unit { get; set; }
    /// <summary>
    /// 价格
    /// </summary>
    public double price { get; set; }
    /// <summary>
    /// 修改后单品价格
    /// </summary>
    public double modifyPrice { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 房间名称
    /// </summary>
    public string RoomName { get; set; }
    /// <summary>
    /// 渲染价格ID
    /// </summary>
    public string PriceID { get; set; }
    /// <summary>
    /// 方案GUID
    /// </summary>
    public string SolutionGuid { get; set; }
    /// <summary>
    /// 厂家ID
    /// </summary>
    public int CompanyID { get; set; }
    /// <summary>
    /// 厂家名称
    /// </summary>
    public string CompanyName { get; set; }
}
/// <summary>
/// Flat export model for an order: totals and discount arrive as preformatted strings, not numbers.
/// </summary>
public class ExportData
{
    public string displayName;//订单名称
    public string companyName;//公司名称
    public string userName;//用户名称
    public string userPhone;//用户电话
    public string clientName;//客户名称
    public string clientContanctName;//客户名称
    public string clientPhone;//客户电话
    /// <summary>
    /// totalCount is the sum with the discount (dis) applied; disCount is its deposit and
    /// remindCount its balance (as QuotationOrderPanel and CustomDetailsPanel fill them).
    /// </summary>
    public string totalCount;//产品原价总和
    public string remindCount;//产品最终总和
    public string disCount;//产品最终总和
    public string dis;//折扣
    /// <summary>
    /// Deposit share stored as a whole-number percentage.
    /// </summary>
    public int DepositPercent;//定制比例
    public List<string> Notes;//订单说明

    public List<OrderNoteAndBankInfoBanks> Banks;//银行信息
    /// <summary>
    /// 全部类型的存储
    /// 0：窗帘、沙发，X：厂家
    /// </summary>
    public Dictionary<string, List<TempNode>> dicProducts = new Dictionary<string, List<TempNode>>();
}

/// <summary>
/// Display-ready product row for export; number and price fields are strings so they can be written
/// out as given.
/// </summary>
public class TempNode
{
    public string ID;
    public int CompanyID;
    public string CompanyName;
    /// <summary>The room the row is listed under (the dicProducts key is this name plus an index).</summary>
    public string RoomName;
    public string Name;
    public string Size;
    public Texture2D LogoTexture;
    public Texture2D texture;
    public string Unit;
    public string Number;
    public string Price;
    public string modifyPrice;
    public string Count;
    public string Description;
}
