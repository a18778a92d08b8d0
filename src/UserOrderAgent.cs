/*
 * Shapes for listing quotation orders page by page, generating Excel files for an order and
 * fetching their URLs, deleting an order, and loading note and bank information. OrdersData
 * repeats most quotation fields of QuotationBasicData rather than inheriting them. It also adds
 * seller, display-category, cover-image and soft-delete data.
 */
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 获取报价单请求数据类
/// </summary>
public class GetQuotationOrdere2sRequestData
{
	public int CustomerID { get; set; }
	public string ClientGUID { get; set; }
	/// <summary>
	/// The audit status filter is a string, not a bool or int.
	/// </summary>
	public string HasSubmitToFinanceAuditingFlag { get; set; }	//报价单审核状态
	public int PageIndex { get; set; }
	public int PageSize { get; set; }
	public string LanguageCode { get; set; }
}
/// <summary>
/// 获取报价单返回数据类
/// </summary>
public class GetQuotationOrderReponseData : defaultAddData
{
	public GetQuotationOrderReponseResultData Result { get; set; }
}
public class GetQuotationOrderReponseResultData
{
	/// <summary>
	/// If RecordCount is the total across pages, the page count is its ceiling over PageSize. For
	/// example, 45 records at PageSize 20 give 3 pages.
	/// </summary>
	public int RecordCount { get; set; }
	public List<OrdersData> Orders { get; set; }
}
public class OrdersData
{
	public int ID { get; set; }				//报价单id
	public string CompanyName { get; set; }	//品牌公司名称
	public string PriceDiscountDescripiton { get; set; }	//折扣描述
	public double OrderAmount { get; set; }					//报价总金额
	public string CreatedByCustomerName { get; set; }		//报价单创建者name
	public string CoverImageLocalPath { get; set; }//封面图本地路径
	public string RunningNumber { get; set; }       //报价单编号
	public string SolutionGUID { get; set; }       // 设计方案guid
	public bool IsDeleted { get; set; }       // 是否被软删除  true-删除，false-未删除
	public PartnerData PartnerData { get; set; }         //合作伙伴选项信息
	public Client Client { get; set; }
	public Payment Payment { get; set; }
	public Delivery Delivery { get; set; }
	/// <summary>
	/// Details holds the flat row list, while DisplayCategories holds rows grouped under
	/// categories; both use DetailsData.
	/// </summary>
	public List<DetailsData> Details { get; set; }
	public List<DisplayCategoriesData> DisplayCategories { get; set; } // 页面后端传回 为选择类型则为list 长度为0
	public Seller Seller { get; set; }
	public int CustomerID { get; set; }                     //客户ID
	public string GUID { get; set; }                        //报价单Guid:空字符串时代表新建，非空时代表修改
	public double? FormulaTotalAmount { get; set; }         //渠道折前金额
	public double? PriceDiscount { get; set; }              //报价折扣比例（只有为品牌定制时才有）
	public double? FinalTotalAmount { get; set; }           //最终产品总金额
	public int ProductTotalCount { get; set; }              //产品总数量
	public string CreatedTime { get; set; }                 //创建时间
	public string Note { get; set; }                        //备注信息
	public string CoverImageUrl { get; set; }               //封面图网络地址
	public int DepositPercent { get; set; }                 //定金比例
	public string DisplayName { get; set; }                 //报价单名
}

/// <summary>
/// 生成Excel请求数据
/// </summary>
public class ExportExcelRequestData
{
	public int CustomerID { get; set; }
	public string GUID { get; set; }		//报价单Guid
	public int ClientOSType { get; set; }
	public string LanguageCode { get; set; }
}
public class ExportExcelResponsetData : defaultAddData
{
	/// <summary>
	/// Result is a bare int here rather than an object, so this response has no nested payload.
	/// </summary>
	public int Result { get; set; }				//返回 excelId 值
}

/// <summary>
/// 获取所有已生成Excel的URLS
/// </summary>
public class GetURLsForExcelGeneratedRequestData
{
	public int CustomerID { get; set; }
	/// <summary>
	/// Identifies the export by ExcelID and the order by QuotationOrderGUID; the export response's
	/// Result is an int id, the same type as ExcelID.
	/// </summary>
	public int ExcelID { get; set; }
	public int ClientOSType { get; set; }
	public int DeviceType { get; set; }
	public string QuotationOrderGUID { get; set; }
	public string LanguageCode { get; set; }
}
public class GetURLsForExcelGeneratedResponseData : defaultAddData
{
	/// <summary>
	/// A list, so several generated results can come back for one request, each with its own
	/// Status, ResultFormat and ResultURL.
	/// </summary>
	public List<GetURLsForExcelGeneratedResultData> Result { get; set; }
}
public class GetURLsForExcelGeneratedResultData
{
	public int ID { get; set; }                 //结果id
	public int CompanyID { get; set; }          //公司id
	public int OrderID { get; set; }            //订单id
	public string TemplateLocalPath { get; set; }   //模板本地路径
	public string ResultFormat { get; set; }        //导出结果格式
	public string ReceiverEmailAddress { get; set; } //接收者email地址
	public string ResultLocalPath { get; set; }       //本地文件路径
	public string ErrorMessage { get; set; }        //错误信息
	/// <summary>
	/// Status is a bare int with no values defined in these classes.
	/// </summary>
	public int Status { get; set; }                //状态
	public string CreatedBy { get; set; }           //创建者
	/// <summary>
	/// Created and updated times are strings, not DateTime values.
	/// </summary>
	public string CreatedOn { get; set; }           //创建时间
	public string UpdatedBy { get; set; }           //更新者
	public string UpdatedOn { get; set; }           //更新时间
	public string ResultURL { get; set; }           //文件URL
	public string DisplayName { get; set; }         //报价单名称
}

/// <summary>
/// 删除报价单请求数据
/// </summary>
public class DeleteQuotationOrdeRequest
{
	public int CustomerID { get; set; }
	/// <summary>
	/// The order to delete is named by its GUID, the same kind of string held in OrdersData.GUID.
	/// </summary>
	public string GUID { get; set; }
	public string LanguageCode { get; set; }
}

/// <summary>
/// Derives from defaultRequestData, unlike the other request classes in this file.
/// </summary>
public class GetQuotationOrderNoteAndBankInfoRequestData : defaultRequestData
{
	public int CustomerID { get; set; }
	public string LanguageCode { get; set; }
}
public class GetQuotationOrderNoteAndBankInfoResponseData : defaultData
{
	public GetQuotationOrderNoteAndBankInfoResult Result { get; set; }
}
public class GetQuotationOrderNoteAndBankInfoResult
{
	/// <summary>
	/// Notes are plain strings, while each bank entry is an OrderNoteAndBankInfoBanks holding
	/// names, an account number and a note as strings.
	/// </summary>
	public List<string> Notes { get; set; }
	public List<OrderNoteAndBankInfoBanks> Banks { get; set; }
}
public class OrderNoteAndBankInfoBanks
{
	public string CustomerName { get; set; }
	public string BankAccountNumber { get; set; }
	public string BankName { get; set; }
	public string BankBranchName { get; set; }
	public string BankNote { get; set; }
}
