/*
 * Shapes for reading and updating customer display preferences and for listing AI room types. The
 * update request sends each display option as an int, while the preference response reads the same
 * options back as bool.
 */
using System.Collections.Generic;
using Library.HttpClient;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
public class UpdateCustomerPreferenceRequestData
{
	public int CustomerID { get; set; }
	public int DisplayLogoOnBrochure { get; set; }
	public int DisplayLogoOnDesign { get; set; }
	public int DisplayLogoOnQuotation { get; set; }
	public int dontDisplayProductPrice { get; set; }
	public int DeviceType { get; set; }
	public int ClientOSType { get; set; }
	public string LanguageCode { get; set; }
}

/// <summary>
/// Unlike the update request, this one derives from defaultRequestData.
/// </summary>
public class GetCustomerPreferenceRequestData : defaultRequestData
{
	public int CustomerID { get; set; }
	public string LanguageCode { get; set; }
}

public class GetCustomerPreferenceResponseData : defaultData
{
	public GetCustomerPreferenceResponseRessultData Result { get; set; }
}

public class GetCustomerPreferenceResponseRessultData
{
	public int CustomerID { get; set; }
	public bool DisplayLogoOnBrochure { get; set; }
	public bool DisplayLogoOnDesign { get; set; }
	public bool DisplayLogoOnQuotation { get; set; }
	public bool dontDisplayProductPrice { get; set; }
	public int DeviceType { get; set; }
	public int ClientOSType { get; set; }
}

public class AIRoomTypeRequestData
{
	public int CutomerID { get; set; }
	public string LanguageCode { get; set; }
}
/// <summary>
/// Built on defaultAddData rather than defaultData; Result is a list of room type codes with
/// descriptions.
/// </summary>
public class AIRoomTypeReponseResultData : defaultAddData
{
	public List<AIRoomTypeReponseListData> Result { get; set; }
}
public class AIRoomTypeReponseListData
{
	/// <summary>
	/// The room type is an int code paired with its readable Description.
	/// </summary>
	public int RoomType { get; set; }
	public string Description { get; set; }
}
