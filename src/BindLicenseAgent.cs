/*
 * Request and response shapes for phone verification, license binding and membership upgrade
 * payment. The verification code that SendPhoneRequestData asks for is sent back through the
 * VerifyCode field of BindLicenseRequestData. Fee options returned for
 * GetUpgradeFeeConfsRequestData carry a PeriodType, the same field MemberShipGetQCUrlRequestData
 * sends, and QCReponseResultData reads a payment outcome. Most responses wrap their payload in a
 * typed Result property on top of the defaultData base.
 */
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class BindLicenseRequestData
{
	public string PhoneNumber { get; set; }
	public string LicenseCode { get; set; }
	public string DeviceID { get; set; }
	public string VerifyCode { get; set; }
	public int DeviceType { get; set; }
	public int AppID { get; set; }
	public string LanguageCode { get; set; }
}

/// <summary>
/// The bound-license result reuses the DeviceAutoLoginResponseResultData shape instead of defining
/// its own.
/// </summary>
public class BindLicenseReponseReultData : defaultData
{
	public DeviceAutoLoginResponseResultData Result { get; set; }
}

public class SendPhoneRequestData
{
	public string PhoneNumber { get; set; }
	public int AppID { get; set; }
	public string LanguageCode { get; set; }
}

public class SendPhoneReponseResultData : defaultData
{
	public SendPhoneCodeReponseData Result { get; set; }
}

public class SendPhoneCodeReponseData
{
	public bool IsFake { get; set; }
	public string VerificationCode { get; set; }
}

public class GetUpgradeFeeConfsRequestData
{
	public int CustomerID { get; set; }
	public int ClientOSType { get; set; }
	public int DeviceType { get; set; }
	public bool ReturnNotOnlyOneYear { get; set; }
	/// <summary>
	/// Unlike ClientOSType this is nullable, so with default Json.NET settings an unset value goes
	/// out as null rather than 0.
	/// </summary>
	public int? OSType { get; set; }
	public string LanguageCode { get; set; }
}

public class GetUpgradeFeeConfsReponseResultData : defaultData
{
	public List<GetUpgradeFeeConfsReponseData> Result { get; set; }
}

public class GetUpgradeFeeConfsReponseData
{
	public string Title { get; set; }
	public int PeriodType { get; set; }
	public string TitleImageUrl { get; set; }
	public int FreeRenderAmount { get; set; }
	public double FeeAmount { get; set; }
	public int DeviceType { get; set; }
	public List<GetUpgradeFeeConfsPromotions> Promotions { get; set; }
}

public class GetUpgradeFeeConfsPromotions
{
	public int DeviceType { get; set; }
	public bool IsSamePeriodAsFeeConf { get; set; }
	/// <summary>
	/// Nullable, so a promotion may come back with no day count.
	/// </summary>
	public int? MemberShipCountDay { get; set; }
}

public class MemberShipGetQCUrlRequestData
{
	public int CustomerID { get; set; }
	public string LicenseCode { get; set; }
	public int PeriodType { get; set; }
	public int ClientOSType { get; set; }
	public int DeviceType { get; set; }
	public string LanguageCode { get; set; }
}

public class MemberShipGetQCUrlReponseResultData : defaultData
{
	public MemberShipGetQCUrlReponseData Result { get; set; }
}

public class MemberShipGetQCUrlReponseData
{
	public string QCUrl { get; set; }
	public string ProcessQueryUrl { get; set; }
	public string ProcessManualQueryUrl { get; set; }
}

/// <summary>
/// Does not derive from defaultData; success and error text sit in their own fields, and the
/// payload is under JsonResult, not Result.
/// </summary>
public class QCReponseResultData
{
	public bool IsSuccess { get; set; }
	public string ErrorMessage { get; set; }
	public QCReponseData JsonResult { get; set; }
}

public class QCReponseData
{
	public int Status { get; set; }
	public string StatusDescription { get; set; }
	public TransResultData TransResult { get; set; }
}

public class TransResultData
{
	public int OrderID { get; set; }
	public string PaidTime { get; set; }
	public string MemberShipExpriedOn { get; set; }
	public double RenderCoinAccountBalance { get; set; }
	public string PaymentVendor { get; set; }
	public string PaymentVendorTransRef { get; set; }
}
