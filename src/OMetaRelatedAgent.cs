/*
 * Shapes for the app version check and for a customer enquiry. The check request sends
 * AppInternalVersion as an int. The response says through HasFound whether an entry was found and
 * gives its InternalVersion, download link and forced-upgrade flag in LatestAppVersionInfo.
 */
using System;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class CheckVersionReposneData : defaultData
{
	public CheckVersionReposneResultData Result { get; set; }
}

public class CheckVersionReposneResultData
{
	public bool HasFound { get; set; }
	public CheckVersionReposneResultInfoData LatestAppVersionInfo { get; set; }
}

public class CheckVersionReposneResultInfoData
{
	public string AppName { get; set; }
	public string AppId { get; set; }
	public bool IsFocedUpgrade { get; set; }
	public string Version { get; set; }
	public string Introduction { get; set; }
	public string DownloadUrl { get; set; }
	public int InternalVersion { get; set; }
}

public class CheckVersionRequestData
{
	public string AppId { get; set; }
	public int AppInternalVersion { get; set; }
	public int ClientType { get; set; }
	/// <summary>
	/// Nullable, so the check can be sent without a customer id.
	/// </summary>
	public int? CustomerID { get; set; }
	public string LanguageCode { get; set; }
}

public class OMCustomerEnquiryRequestData
{
	public string PhoneNumber { get; set; }
	public int? CustomerID { get; set; }
	public string Name { get; set; }
	public int ClientType { get; set; }
	public int DeviceType { get; set; }
	public string LanguageCode { get; set; }
}
