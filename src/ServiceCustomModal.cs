/*
 * Declares the request and response shapes for a client's calls to a remote service: verification
 * codes, phone login and registration, automatic device login, saving house solutions, customer
 * client lists, menu and filter data, product search and details, product QC results and execution
 * logging. Every type is a plain data holder with no behaviour. A caller fills a request object,
 * serializes it, and reads the reply into the matching response type. Most responses inherit the
 * status envelope from defaultData and put their payload in a typed Result member, while a few
 * repeat the status members inline instead. Under a name-based format such as JSON the member
 * names are the keys, so renaming any member changes what is sent and what can be read back.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Shared status envelope for service replies. IsOperationSuccess reports whether the call worked,
/// and ErrorMessage and Trace carry details when it did not. Subclasses add their own Result
/// member, so a helper typed on defaultData can inspect the status of any derived reply without
/// knowing its payload type.
/// </summary>
[Serializable]
public class defaultData
{
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string Trace { get; set; }
    public string userInfoStr { get; set; }
}


/// <summary>
/// Adds ErrorCode beside the message. The phone verify-code reply and the multi-device login reply
/// derive from this type rather than from defaultData directly, so code that needs ErrorCode must
/// be typed on defaultAddData.
/// </summary>
[Serializable]
public class defaultAddData : defaultData
{
    public string ErrorCode { get; set; }
}

/// <summary>
/// Base for request bodies that identify the calling client. GetCustomerMiniProductsRequestData,
/// GetProductParentRequestData and GetProductDetailsRequestData inherit ClientOSType and DeviceType
/// from here. Other requests that need these values declare them as their own members.
/// </summary>
[Serializable]
public class defaultRequestData
{
    
    public int ClientOSType { get; set; }

    public int DeviceType { get; set; }
}

#region 获取定制图库
/// <summary>
/// 获取臻选图库POST内容
/// </summary>

[Serializable]
public class GetCustomerUploadData
{
    /// <summary>
    /// Has no initializer, so it stays null unless the reply fills it; check for null before
    /// iterating.
    /// </summary>
    public List<GetCustomerUploadImageData> UserImages { get; set; }
    public CategoryConfigResponseDataActionResult ActionResult { get; set; }
}

/// <summary>
/// One uploaded image. DefaultWidth and DefaultHeight are doubles, so an aspect ratio can be taken
/// without casting, e.g. 1920 / 1080 ≈ 1.78.
/// </summary>
[Serializable]
public class GetCustomerUploadImageData
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string DownloadUrl { get; set; }
    public double DefaultWidth { get; set; }
    public double DefaultHeight { get; set; }
    /// <summary>
    /// Creation time is kept as text, and any date parsing is left to the caller. CategoryID below
    /// is also a string, unlike the int IDs elsewhere in this file, so compare it as text.
    /// </summary>
    public string CreateOn { get; set; }
    public string CategoryID { get; set; }
    public string Style { get; set; }
    public string DownloadUrlThumb { get; set; }
    public string Name { get; set; }
}
#endregion



#region 用户登录
/// <summary>
/// 用户登录
/// </summary>
[Serializable]
public class PersonalLoginRequestData
{
    /*手机号码*/
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }

    /// <summary>
    /// 设备唯一值
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }
    
    /// <summary>
    /// App类型枚举
    /// </summary>
    public int AppID { get; set; }

    /// <summary>
    /// 语言种类
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// Shares its payload type with PersonalRegisterResponseData, so one handler can process the
/// account data returned by either call.
/// </summary>
[Serializable]
public class PersonalLoginResponseData: defaultData
{
    public DeviceAutoLoginResponseResultData Result { get; set; }
}

#endregion


#region 保存方案

/// <summary>
/// Request body for saving a whole house solution, with rooms, AI rooms and images nested inside.
/// It mixes public fields with properties. Serializers differ in whether they read fields,
/// properties or both, so keep each member in its current form, or it may drop out of the payload.
/// </summary>
[Serializable]
public class SaveHouseSolutionRequestData
{
    /// <summary>
    /// OSType and DeviceType are nullable, unlike the int members below, so an unset value stays
    /// distinct from 0.
    /// </summary>
    public int? OSType { get; set; }
    public int? DeviceType { get; set; }
    public int ProviderType;
    public string Description;
    public int SolutionRangeType;
    public string Name;
    public int SolutionLayoutType;
    public int DecorationStyle;
    public string GUID;
    public string CADJsonFileKey;
    public int CutomerID;
    public int Authority;
    public string Introduction;
    //日后需要几个房间可以在这改
    public List<SaveRoomRequestRoomsData> Rooms;
    public string JsonFileKey;
    public List<SaveRoomRequesImagesData> Images;
    public List<SaveRoomRequestAIRoomsData> AIRooms;
    public string SolutionUserGUID;
    public int IntentStatus;
    public int ProviderVersion;
    public string LanguageCode { get; set; }
    //HouseLayoutType
    public int SolutionUploadType;
    /// <summary>
    /// Embeds the same ClientsResponseData record that the client-list reply returns, so a client
    /// read from GetCustomerClientsData can be attached here as it is.
    /// </summary>
    public ClientsResponseData SolutionUser;
}
/// <summary>
/// Image entry used at two levels: SaveHouseSolutionRequestData.Images and
/// SaveRoomRequestRoomsData.Images both hold this type. Each entry carries a full and a small
/// variant, each as a file-key and URL pair.
/// </summary>
[Serializable]
public class SaveRoomRequesImagesData
{

    public int CloudRenderProgress;
    public string GUID;
    public string ImageFileKey;
    public string ImageUrl;
    public bool IsMainImage;
    public string SmallImageFileKey;
    public string SmallImageUrl;
    public int Type;
    /// <summary>
    /// CloudRenderID is the only property in this type; the rest are fields, which matters to
    /// serializers that read only one kind.
    /// </summary>
    public int CloudRenderID { get; set; }
}
/// <summary>
/// One room inside a saved solution. Like those of the parent request, its list members are null
/// until assigned.
/// </summary>
[Serializable]
public class SaveRoomRequestRoomsData
{
    public int StyleID;
    public int RoomType;
    public List<SaveRoomRequestProductGroupsData> ProductGroups;
    public List<SaveRoomRequesImagesData> Images;
    public List<SaveRoomRequesTextrueResultData> UploadTextureColorsReplacementResults;
    public List<SaveRoomRequestProductsData> Products;
    public string Name;
    public string GUID;
    public string JsonFileKey;
    public string ProductIDs { get; set; }
}
/// <summary>
/// Group entry pairing a GUID with an image file key and a JSON file key.
/// </summary>
[Serializable]
public class SaveRoomRequestProductGroupsData
{
    public string GUID;
    public string GroupImageFileKey;
    public string GroupJsonFileKey;
}
/// <summary>
/// One product line in a room. PriceID is nullable, so it can be left unset, while Count and
/// ProductID are plain ints and read as 0 when unset.
/// </summary>
[Serializable]
public class SaveRoomRequestProductsData
{
    public int Count;
    public string GUID;
    public int? PriceID;
    public int ProductID;
}
/// <summary>
/// TargetGUIDs is a single string rather than a list, and TextureID is an int.
/// </summary>
[Serializable]
public class SaveRoomRequesTextrueResultData
{
    public string GUID;
    public string TargetGUIDs;
    public int TextureID;
}
//AI设计的案
[Serializable]
public class SaveRoomRequestAIRoomsData
{
    /// <summary>
    /// Products is the only list in this file that is created up front, so Add works on a new
    /// instance without a null check.
    /// </summary>
    public List<int> Products = new List<int>();
    public string ProRelationJson { get; set; }
    public int StyleID { get; set; }
    /// <summary>
    /// RoomType is a string here but an int in SaveRoomRequestRoomsData, so values cannot be copied
    /// between the two types without conversion.
    /// </summary>
    public string RoomType { get; set; }
    public string GUID { get; set; }
    public string SolutionGUID { get; set; }
    public string ImageUrl { get; set; }
    public string SmallImageUrl { get; set; }
}
#endregion

#region 保存方案的接口返回内容
/// <summary>
/// 保存方案的开头
/// </summary>
[Serializable]
public class SaveRoomSolutionResponseData: defaultData
{
    /// <summary>
    /// Read Result only after IsOperationSuccess is true; as a reference it stays null whenever the
    /// reply leaves it out.
    /// </summary>
    public SaveRoomSolutionResponseResultData Result { get; set; }
}
/// <summary>
/// 保存方案的第一部分
/// </summary>
[Serializable]
public class SaveRoomSolutionResponseResultData
{
    /// <summary>
    /// Each entry pairs a Key with a Url. Finding a URL by key needs a scan of this list or a
    /// dictionary built from it, and a repeated Key would make a second Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public List<SaveRoomSolutionFileUrlsData> UploadedFileUrls { get; set; }
    /// <summary>
    /// The reply's SolutionUser is the small SaveRoomSolutionUserData with an ID and a GUID, not
    /// the ClientsResponseData sent in the request.
    /// </summary>
    public SaveRoomSolutionUserData SolutionUser { get; set; }
    public int SolutionID { get; set; }
}
/// <summary>
/// 保存方案的文件连接
/// </summary>
[Serializable]
public class SaveRoomSolutionFileUrlsData
{
    public string Key { get; set; }
    public string Url { get; set; }
}
/// <summary>
/// 保存方案的返回内容的user
/// </summary>
[Serializable]
public class SaveRoomSolutionUserData
{
    public int SolutionUserID { get; set; }
    public string GUID { get; set; }
}
#endregion
#region 设备注册

/// <summary>
/// 设备手机号注册
/// </summary>
[Serializable]
public class PersonalRegisterRequestData
{
    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }
    
    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }
    
    /// <summary>
    ///  邀请码
    /// </summary>
    public string InventationCode { get; set; }
    
    /// <summary>
    ///  设备唯一值
    /// </summary>
    public string DeviceID { get; set; }
    
    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 公司ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    /// 使用语言种类
    /// </summary>
    public string LanguageCode { get; set; }
}

/// <summary>
/// 设备手机号注册
/// </summary>
[Serializable]
public class PersonalRegisterResponseData: defaultData
{
    /// <summary>
    /// Same payload type as PersonalLoginResponseData.Result.
    /// </summary>
    public DeviceAutoLoginResponseResultData Result { get; set; }
}


#endregion



#region 获取顾客客户清单
/// <summary>
/// 获取顾客客户清单
/// </summary>

[Serializable]
public class GetCustomerClientsResponseData
{
    /// <summary>
    /// If RecordCount is a total across all pages, the page count is found by ceiling division,
    /// e.g. RecordCount 45 with PageSize 20 gives (45 + 20 - 1) / 20 = 3 pages.
    /// </summary>
    public int RecordCount { get; set; }
    public List<ClientsResponseData> Items { get; set; }
}
/// <summary>
/// Reply wrapper for the client list. Its payload is the paged GetCustomerClientsResponseData.
/// </summary>
[Serializable]
public class GetCustomerClientsData: defaultData
{
    public GetCustomerClientsResponseData Result { get; set; }
}

/// <summary>
/// One customer client record, also reused as SolutionUser in SaveHouseSolutionRequestData.
/// HouseAreaSquareMeter is nullable, so an unknown area stays distinct from 0, and the time members
/// are plain strings left for callers to parse.
/// </summary>
[Serializable]
public class ClientsResponseData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string GUID { get; set; }
    public string Category { get; set; }
    public string HouseName { get; set; }
    public string HouseAddress { get; set; }
    public string HouseType { get; set; }
    public int? HouseAreaSquareMeter { get; set; }
    public string WeiXin { get; set; }
    public string PhoneNumber { get; set; }
    public string ReminderTime { get; set; }
    public string ReminderContent { get; set; }
    public string CreatedOn { get; set; }
    public string UpdatedOn { get; set; }
    public string Country { get; set; }
    public string Provience { get; set; }
    public string City { get; set; }
    public string ContactName { get; set; }
    public string PartnerCode { get; set; }
    public int CustomerID { get; set; }

}

/// <summary>
/// Client-list query. PageSize and PageIndex are plain ints that default to 0 when not set, so set
/// both explicitly when building a request.
/// </summary>
[Serializable]
public class ClientsRequestData
{
    //筛选
    public int CustomerID { get; set; }
    public string Key { get; set; }
    public int PageSize { get; set; }
    public int PageIndex { get; set; }
    public int ClientOSType { get; set; }
    public string ClientGUID { get; set; }
    public string LanguageCode { get; set; }
}

#endregion


#region  获取筛选条件
//获取筛选条件返回数据
[Serializable]
public class GetFilterDataResponseData : defaultData
{
    /// <summary>
    /// Result is a public field here, not a property as in most other replies.
    /// </summary>
    public ClientMeunFilterData Result;
}

//获取ClientMeun返回数据
[Serializable]
public class GetClientMeunMateResponseData : defaultData
{
    /// <summary>
    /// Result holds the top-level menu nodes, and each node may contain nested nodes of the same
    /// type.
    /// </summary>
    public List<ClientMeunData> Result;
}

/// <summary>
/// Menu node in a tree: SubMenus and SubCategorys hold children of the same type. Walking the tree
/// is therefore recursive, and each level must handle a null child list. Depth is bounded only by
/// the data returned.
/// </summary>
[Serializable]
public class ClientMeunData
{
    public int ID { get; set; }
    public string Title { get; set; }
    public string LanguageValue { get; set; }
    public int TitleDisplayType { get; set; }
    public string TitleImageUrl { get; set; }

    public string TitleSelectedImageUrl { get; set; }
    public bool IsForZXQ { get; set; }
    public bool IsShowFactoryFilter { get; set; }

    //Scope、Type、ProcessType、Level、TitleDisplayType都是枚举类型，返回的是int值
    public int Scope { get; set; }
    public int Type { get; set; }
    public int ProcessType { get; set; }
    public int Level { get; set; }
    public int Sequence { get; set; }
    public List<ClientMeunData> SubMenus { get; set; }
    public List<ClientMeunData> SubCategorys { get; set; }
}

// 筛选条件
[Serializable]
public class ClientMeunFilterData
{
    /// <summary>
    /// Every member of this type is a field with no initializer, so any option list that the reply
    /// lacks stays null.
    /// </summary>
    public List<string> BrandNames;
    public List<string> Materials;
    public List<string> ProductTags;
    public List<string> Styles;
    public List<ClientMeunFilterBrandSequencesData> BrandSequences;
    /// <summary>
    /// Each price range has two nullable bounds, so either side can be missing.
    /// </summary>
    public List<ClientMeunFilterPriceRangesData> PriceRanges;
    public List<ClientMeunFilterProductExtraData> ProductExtraData;
    /// <summary>
    /// Brands with their series nested one level below; both levels carry a Sequence value.
    /// </summary>
    public List<ClientMeunFilterBrandAndSeriesData> BrandSeries;
}

[Serializable]
public class ClientMeunFilterBrandSequencesData
{
    public string Name { get; set; }
    public int Sequence { get; set; }
}

/// <summary>
/// FromPrice and ToPrice are both nullable. Check HasValue on each before use, since reading .Value
/// on a null bound throws InvalidOperationException.
/// </summary>
[Serializable]
public class ClientMeunFilterPriceRangesData
{
    public string Description { get; set; }
    public double? FromPrice { get; set; }
    public double? ToPrice { get; set; }
}

/// <summary>
/// ConfID and ConfDescription identify an attribute, and Value holds one option for it.
/// </summary>
[Serializable]
public class ClientMeunFilterProductExtraData
{
    public int ConfID { get; set; }
    public string ConfDescription { get; set; }
    public string Value { get; set; }
}

[Serializable]
public class ClientMeunFilterBrandAndSeriesData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int Sequence { get; set; }
    public List<ClientMeunFilterSeriesData> Series { get; set; }
}

[Serializable]
public class ClientMeunFilterSeriesData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int Sequence { get; set; }
}
#endregion

#region 发送验证码

/// <summary>
/// 发送验证码请求类
/// </summary>
[Serializable]
public class PersonVerifyCodeRequestData
{
    /// <summary>
    /// The other requests in this file call the same value PhoneNumber, so map it to
    /// MobilePhoneNumber by hand when building this request from them.
    /// </summary>
    public string MobilePhoneNumber { get; set; }

    public int AppID { get; set; }

    public string LanguageCode { get; set; }
}

/// <summary>
/// 发送验证码返回结果
/// </summary>
[Serializable]
public class PersonVerifyCodeResponseResultData
{
    public bool IsFake { get; set; }

    public string VerificationCode { get; set; }
}
/// <summary>
/// 发送验证码返回结果接口
/// </summary>
[Serializable]
public class PersonVerifyCodeResponseData:defaultData
{
    /// <summary>
    /// Result reuses PersonVerifyCodeResponseResultData, the same payload that
    /// DeviceSendPhoneVerifyCodeReposneData carries.
    /// </summary>
    public PersonVerifyCodeResponseResultData Result { get; set; }
}

#endregion

#region 设备注册

/// <summary>
/// Registration request. Unlike PersonalRegisterRequestData, it carries AppID but no CompanyID.
/// </summary>
[Serializable]
public class DeviceRegisterRequestData
{
    //appType枚举
    public int AppID { get; set; }

    /*手机号码*/
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }

    //inventation code
    public string InventationCode { get; set; }

    /// <summary>
    /// 设备唯一值（IMEI号/IOS唯一）
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }

    public string LanguageCode { get; set; }

}
#endregion

#region 获取验证码
/// <summary>
/// 获取验证码请求类
/// </summary>
[Serializable]
public class DeviceSendPhoneVerifyCodeRequestData
{
    //手机号
    public string PhoneNumber { get; set; }

    /// <summary>
    /// PhoneNumber and EmailAddress can both be set on one instance; this type does not enforce
    /// that only one is filled.
    /// </summary>
    public string EmailAddress { get; set; }

    public string BusinessCaseCode { get; set; }

    //appType枚举
    public int AppID { get; set; }

    public int DeviceType { get; set; }//枚举
    public int ClientOSType { get; set; }//枚举
    public string DeviceID { get; set; }
    public string IPAddress { get; set; }

    //语言种类
    public string LanguageCode { get; set; }
}

/// <summary>
/// 获取验证码请求类
/// </summary>
[Serializable]
public class DeviceSendPhoneVerifyCodeReposneData:defaultAddData
{

    /// <summary>
    /// Same payload as PersonVerifyCodeResponseData.Result, but this reply also carries ErrorCode
    /// through defaultAddData.
    /// </summary>
    public PersonVerifyCodeResponseResultData Result { get; set; }

}
#endregion



#region 手机号登陆


/// <summary>
/// 设备手机号登陆
/// </summary>
[Serializable]
public class DeviceLogoffReqestData
{
    /// <summary>
    /// 设备类型(1:安卓手机；2：IOS手机；3：PC)%
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 设备唯一ID（安卓手机和PC为IMEI，IOS手机为硬件ID）￥
    /// </summary>
    public string DeviceID { get; set; }

    //app类型枚举
    public int AppID { get; set; }

    public string LanguageCode { get; set; }

}

/// <summary>
/// 设备手机号登陆
/// </summary>
[Serializable]
public class DeviceLoginPersonRequestData
{
    //登录类型  1 手机号密码登录  2手机号验证码登录
    public int LoginType { get; set; }

    /*手机号码*/
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }

    //appType枚举
    public int AppID { get; set; }

    /// <summary>
    /// 设备类型(1:安卓手机；2：IOS手机；3：PC)
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 设备唯一ID（安卓手机和PC为IMEI，IOS手机为硬件ID）
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// 操作系统类型(1：Android；15：IOS；14：WIN7；6：WIN8.1X64；4：WIN8.1X32)%
    /// </summary>
    public int OsType { get; set; }

    ///授权码
    public string LicenseCode { get; set; }

    /// <summary>
    /// Version is text and InternalVersion is an int, so only InternalVersion supports numeric
    /// comparison, e.g. an ordinal string compare puts "10" before "9".
    /// </summary>
    public string Version { get; set; }
    public int InternalVersion { get; set; }
    public string LanguageCode { get; set; }

}

/// <summary>
/// 设备手机号登陆
/// </summary>
[Serializable]
public class MutilDeviceLoginReponseData:defaultAddData
{

    /// <summary>
    /// Account payload for the multi-device login, with ErrorCode inherited from defaultAddData.
    /// </summary>
    public MutilDeviceLoginReponseResultData Result { get; set; }

}

/// <summary>
/// Account, company and licence details returned after login. IdentityType and MinSalePriceDiscount
/// are nullable, so absent values stay distinct from 0, and expiry times such as LicenseExpireDate
/// arrive as strings.
/// </summary>
[Serializable]
public class MutilDeviceLoginReponseResultData
{
    /// <summary>
    /// 顾客ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 账号
    /// </summary>
    public string Username { get; set; }

    /// <summary>
    /// 地址详情
    /// </summary>
    public string AddressDetail { get; set; }

    /// <summary>
    /// 头像地址
    /// </summary>
    public string ImageUrl { get; set; }

    /// <summary>
    /// 身份类型
    /// </summary>
    public int? IdentityType { get; set; }

    /// <summary>
    /// 昵称
    /// </summary>
    public string NickName { get; set; }

    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 授权码
    /// </summary>
    public string LicenseCode { get; set; }

    /// <summary>
    /// 授权码到期期限
    /// </summary>
    public string LicenseExpireDate { get; set; }

    /// <summary>
    /// 企业ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    /// 企业名称
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    /// 公司类型
    /// </summary>
    public int CompanyType { get; set; }

    /// <summary>
    /// 介绍语
    /// </summary>
    public string CompanyIntroduction { get; set; }

    /// <summary>
    /// 头像
    /// </summary>
    public string CompanyLogo { get; set; }

    public string CompanyIpadLogoUrl { get; set; }

    /// <summary>
    /// boolean：公司简介是否启用
    /// </summary>
    public bool IsCompanyIntroductionEnabled { get; set; }

    /// <summary>
    ///公司简介标题
    /// </summary>
    public string CompanyIntroductioinTitle { get; set; }

    /// <summary>
    ///最低折扣是否启用
    /// </summary>
    public bool IsEnableMinSalePriceDiscount { get; set; }

    /// <summary>
    ///最低折扣
    /// </summary>
    public double? MinSalePriceDiscount { get; set; }

    /// <summary>
    /// 分销商伙伴编码
    /// </summary>
    public string PartnerCode { get; set; }

    /// <summary>
    /// 分销商公司名字
    /// </summary>
    public string DistributorCompanyName { get; set; }

    /// <summary>
    /// 是否是产品接入资料检测人员
    /// </summary>
    public bool IsProductModelQCTester { get; set; }


    /// <summary>
    /// 会员到期时间
    /// </summary>
    public string YZAppMemberShipExpiredOn { get; set; }

    //会员是否到期
    public bool IsYZAppMemberShipExpired { get; set; }

    //customerCurrentRange
    public int CustomerCurrentRangeType { get; set; }

    /// <summary>
    /// 是否显示公司Logo在图册
    /// </summary>
    public bool DisplayLogoOnBrochure { get; set; }
    /// <summary>
    /// 是否显示公司Logo在方案
    /// </summary>
    public bool DisplayLogoOnDesign { get; set; }
    /// <summary>
    /// 是否显示公司Logo在报价
    /// </summary>
    public bool DisplayLogoOnQuotation { get; set; }

    /// <summary>
    /// 是否不显示产品价格
    /// </summary>
    public bool dontDisplayProductPrice { get; set; }

    /// <summary>
    /// 权限
    /// </summary>
    public int[] CustomerSupportRangeTypes { get; set; }

    /// <summary>
    /// 是否查看过档案授权码奖励档案
    /// </summary>
    public bool IsReadRegisterCylelixGiftPack { get; set; }

    public bool OpenVideoRender { get; set; }

    /// <summary>
    /// 注册来源类型
    /// </summary>
    public CustomerRegisterFromSourceType RegisterfromSource { get; set; }

    /// <summary>
    /// Nested enum, so code outside this class refers to it as
    /// MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType. In C# an int outside 0, 1
    /// and 2 still converts to the enum without error, so a switch over it needs a default branch.
    /// </summary>
    public enum CustomerRegisterFromSourceType
    {
        /// <summary>
        /// PC端
        /// </summary>
        App_PC = 0,

        /// <summary>
        /// web
        /// </summary>
        Web = 1,
        /// <summary>
        /// The numbers are explicit, so appending new members after this one keeps the existing
        /// values unchanged.
        /// </summary>
        ClientVisitor = 2
    }
}

#endregion
#region 本机登陆或者注册请求

/// <summary>
/// Combined login-or-register request carrying the phone, code, device and version data together.
/// </summary>
[Serializable]
public class DeviceLoginAndRegisterRequest
{
    /*手机号码*/
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }

    /// <summary>
    /// 操作系统类型(1：Android；15：IOS；14：WIN7；6：WIN8.1X64；4：WIN8.1X32)%
    /// </summary>
    public int DeviceType { get; set; }
    public int OsType { get; set;  }

    /// <summary>
    /// 设备唯一ID（安卓手机和PC为IMEI，IOS手机为硬件ID）
    /// </summary>
    public string DeviceID { get; set; }

    //new  
    public string Version { get; set;  }
    public int InternalVersion { get; set; }
    /// <summary>
    /// InventationCode is an int here, while the other register requests use a string. A code with
    /// leading zeros or letters cannot be carried in this type, e.g. "0123" would arrive as 123.
    /// </summary>
    public int InventationCode { get; set; }
    public string LanguageCode { get; set;  }
}

#endregion

#region 自动登陆请求

/// <summary>
/// 设备自动登陆请求
/// </summary>
[Serializable]
public class DeviceAutoLoginRequestData
{
    /// <summary>
    /// 设备类型(1：安卓手机；2：IOS手机；3：PC)
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 设备唯一Id（安卓手机和PC为IMEI）
    /// </summary>
    public string DeviceID { get; set; }

    //appType枚举
    public int AppID { get; set; }

    public string LanguageCode { get; set; }
}

/// <summary>
/// Automatic login request that also sends oldDeviceID and SystemInfoString alongside the current
/// DeviceID.
/// </summary>
[Serializable]
public class DeviceAutoLoginNewRequest
{
    /// <summary>
    /// appTyoe,default is 1
    /// </summary>
    public int AppID { get; set; }

    /// <summary>
    /// 设备类型(1：安卓手机；2：IOS手机；3：PC)
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 设备唯一Id（安卓手机和PC为IMEI）
    /// </summary>
    public string DeviceID { get; set; }
    public string oldDeviceID { get; set; }

    /// <summary>
    /// 操作系统类型(1：Android；15：IOS；14：WIN7；6：WIN8.1X64；4：WIN8.1X32)%
    /// </summary>
    public int OsType { get; set; }

    //new
    public string Version { get; set; }
    public int InternalVersion { get; set; }

    /// <summary>
    /// 设备系统信息
    /// </summary>
    public string SystemInfoString { get; set; }

    public string LanguageCode { get; set; }

}


#endregion

#region 获取注册奖励档案
/// <summary>
/// 获取注册臻云礼包
/// </summary>
[Serializable]
public class GetRegisterCylelixGiftPackRequestData
{
    /// <summary>
    /// SetIsReadRegisterCylelixGiftPackRequestData below has the same two members, but the types
    /// are unrelated, so one cannot be passed where the other is expected.
    /// </summary>
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
}
/// <summary>
/// 设置已读注册臻云礼包
/// </summary>
[Serializable]
public class SetIsReadRegisterCylelixGiftPackRequestData
{
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
}

/// <summary>
///  获取语言种类接口
/// </summary>
[Serializable]
public class GetLanguageCodeData
{
    /// <summary>
    /// Sends the current LanguageCode with the client and device types; the reply returns a
    /// LanguageCode in GetLanguageCodeResultDataResult.
    /// </summary>
    public string LanguageCode { get; set; }
    public int ClientOSType { get; set; }
    public int DeviceType { get; set; }
}

/// <summary>
/// 获取语言种类接口返回数据
/// </summary>
[Serializable]
public class GetLanguageCodeResultData
{
    /// <summary>
    /// Repeats the status members of defaultAddData instead of inheriting them, so helpers typed on
    /// defaultData or defaultAddData cannot accept this reply. Result is a field, not a property.
    /// </summary>
    public GetLanguageCodeResultDataResult Result;
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorCode { get; set; }
    public string Trace { get; set; }
}

/// <summary>
/// 获取语言种类接口返回数据-Result
/// </summary>
[Serializable]
public class GetLanguageCodeResultDataResult
{
    public string LanguageCode { get; set; }
}
#endregion

#region 获取注册奖励档案成功返回
/// <summary>
/// 获取注册臻云礼包
/// </summary>
[Serializable]
public class GetRegisterCylelixGiftPackResultData
{
    /// <summary>
    /// Status-only reply with the same four members as defaultAddData, declared inline, so it does
    /// not convert to that type.
    /// </summary>
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorCode { get; set; }
    public string Trace { get; set; }
}
/// <summary>
/// 设置已读注册臻云礼包
/// </summary>
[Serializable]
public class SetIsReadRegisterCylelixGiftPackResultData
{
    /// <summary>
    /// Same shape as GetRegisterCylelixGiftPackResultData, but a separate type.
    /// </summary>
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorCode { get; set; }
    public string Trace { get; set; }
}
#endregion

#region 获取筛选条件
// 获取ClientMeun请求
[Serializable]
public class GetClientMenuMateRequestData
{
    /// <summary>
    /// 当前访根据ID
    /// </summary>
    public int CustomerID { get; set; }

    public int PurposeType { get; set; }

    public int ClientOSType { get; set; }

    /// <summary>
    /// DeviceType and ClientOSType are declared here directly rather than inherited from
    /// defaultRequestData.
    /// </summary>
    public int DeviceType { get; set; }
    public string LanguageCode { get; set; }
}

#endregion

#region 产品认证通过或失败提交
//发送产品认证通过的请求
[Serializable]
public class ProductModelQCTestSuccessRequestData
{
    //员工ID
    public int CustomerID { get; set; }

    //产品ID
    public int ProductID { get; set; }

    /// <summary>
    /// Request for a product that passed the model QC test. The failed variant below has the same
    /// members plus Note.
    /// </summary>
    public int ClientOSType { get; set; }
    public string LanguageCode { get; set; }
}

//发送产品认证通过的请求返回的数据
[Serializable]
public class ProductModelQCTestSuccessResponseData
{
    /// <summary>
    /// Status members are declared inline here as well. Result is a plain int, so it reads 0 when
    /// the reply omits it.
    /// </summary>
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorCode { get; set; }
    public string Trace { get; set; }

    public int Result { get; set; }
}
#endregion

#region 产品认证失败提交
//发送产品认证失败的请求
[Serializable]
public class ProductModelQCTestFailedRequestData
{
    //员工ID
    public int CustomerID { get; set; }

    //产品ID
    public int ProductID { get; set; }

    //备注
    public string Note { get; set; }

    public int ClientOSType { get; set; }
    public string LanguageCode { get; set; }
}

//发送产品认证失败的请求返回的数据
[Serializable]
public class ProductModelQCTestFailedResponseData
{
    /// <summary>
    /// Same shape as ProductModelQCTestSuccessResponseData, but a separate type.
    /// </summary>
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorCode { get; set; }
    public string Trace { get; set; }

    public int Result { get; set; }
}
#endregion

#region 获取产品数据
// 获取获取筛选条件请求
[Serializable]
public class GetFilterRequestData
{
    /// <summary>
    /// 当前访根据ID
    /// </summary>
    public int CustomerID { get; set; }

    //筛选参数：屏幕分辨率类型
    public int PurposeType { get; set; }
    public int ClientOSType { get; set; }
    public int DeviceType { get; set; }

    //筛选参数
    public int ClientMenuID { get; set; }

    //筛选参数：是否3D加载
    public bool IsShowIn3D { get; set; }

    //筛选参数：排序
    public int OrderByType { get; set; }

    public string LanguageCode { get; set; }
}
/// <summary>
/// Inherits ClientOSType and DeviceType from defaultRequestData. CategoryBID and CategoryCID are
/// plain ints, so an unset category is sent as 0.
/// </summary>
[Serializable]
public class GetCustomerMiniProductsRequestData : defaultRequestData
{
    public int CustomerID { get; set; }
    public int PageIndex { get; set; }
    public int CategoryBID { get; set; }
    public int CategoryCID { get; set; }
    public int PageSize { get; set; }
    public string LanguageCode { get; set; }
}




//获取产品
[Serializable]
public class GetProductsRequestData
{
    /// <summary>
    /// 当前访客ID(非必传)
    /// </summary>
    public int CustomerID { get; set; }

    //strat新增
    public bool IsProductPortal { get; set; }
    public int PurposeType { get; set; }

    /// <summary>
    /// 搜索关键字(非必传)
    /// </summary>
    public string SearchKey { get; set; }

    /// <summary>
    /// 第几页(非必传)
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// 页内数据量(非必传)
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// 筛选产品分类(Category_C)
    /// </summary>
    public List<int> ProductCategoryCIDs { get; set; }

    /// <summary>
    ///排序0-上架时间1-产品价格2-销售量 
    /// </summary>
    public int OrderByType { get; set; }

    /// <summary>
    /// 排序规则true-逆序
    /// </summary>
    public bool IsDescending { get; set; }

    /// <summary>
    /// 材质筛选
    /// </summary>
    public string Meterial { get; set; }

    /// <summary>
    /// 品牌筛选
    /// </summary>
    public string BrandName { get; set; }

    /// <summary>
    /// 风格筛选
    /// </summary>
    public string Style { get; set; }

    /// <summary>
    /// 颜色筛选
    /// </summary>
    public string ColorName { get; set; }

    ///<summary>
    ///是否需要加载3D用假数据测试
    ///</summary>
    public bool isShowIn3D { get; set; }

    //筛选
    public string CustomCategory { get; set; }
    /// <summary>
    /// IsOlnyCustomerFavorite is a plain bool, while IsOnlyPendingProductModelTest is nullable, so
    /// only the latter can be left unset instead of defaulting to false.
    /// </summary>
    public bool IsOlnyCustomerFavorite { get; set; }
    public bool? IsOnlyPendingProductModelTest { get; set; }
    /// <summary>
    /// Each ExtraValue entry names an attribute by ExtraConfID and lists the accepted values for
    /// it.
    /// </summary>
    public List<ExtraValue> ProdutExtraValues { get; set; }

    /// <summary>
    /// ClientMenuID, BrandID and SeriesID are nullable and stay null unless set, while SeriesName
    /// is a separate string filter.
    /// </summary>
    public int? ClientMenuID { get; set; }
    public int ClientOSType { get; set; }
    public int? BrandID { get; set; }
    public string SeriesName { get; set; }
    public int? SeriesID { get; set; }
    public int DeviceType { get; set; }
    /// <summary>
    /// ExecutionLogID is a long, while the execution-log types below use int, so an int assigns
    /// here implicitly but the reverse needs an explicit cast.
    /// </summary>
    public long ExecutionLogID { get; set; }
    public bool IsOnlyCustomerCreate { get; set; }
    public string LanguageCode { get; set; }
}

/// <summary>
/// Image search request that inherits every filter of GetProductsRequestData and adds the path of
/// the image to search with.
/// </summary>
[Serializable]
public class GetProductsByImageRequestData: GetProductsRequestData
{
    /// <summary>
    /// 搜图的图片路径
    /// </summary>
    public string SearchImagePath { get; set; }

    public string LanguageCode { get; set; }
}

[Serializable]
public class ExtraValue
{
    /// <summary>
    /// Values is an array, so it cannot grow after creation; build a new array to add a value.
    /// </summary>
    public string[]Values;
    public int ExtraConfID;
}


#endregion

#region 获取产品父级ID数据


/// <summary>
/// 产品父级信息请求
/// </summary>
public class GetProductParentRequestData : defaultRequestData
{
    /// <summary>
    /// CustomerID and ProductID are fields while LanguageCode is a property. ProductID is a long,
    /// whereas product IDs elsewhere in this file are int or string.
    /// </summary>
    public int CustomerID;

    //产品ids
    public long ProductID;
    public string LanguageCode { get; set; }
}

/// <summary>
/// 产品详细请求返回
/// </summary>
[Serializable]
public class GetProductParentResponseData:defaultData
{
    //实际数据
    public GetProductParentResponseResultData Result { get; set; }
}

/// <summary>
/// 产品详细请求返回内容
/// </summary>
public class GetProductParentResponseResultData
{

    //父级信息
    public int ParentProductID { get; set; }


}
#endregion

#region 获取产品详细信息


/// <summary>
/// 产品详细信息请求
/// </summary>
public class GetProductDetailsRequestData : defaultRequestData
{
    //产品ids
    public List<string> ProductIDs;
    /// <summary>
    /// ProductIDs just above is a list of strings, so numeric IDs must be turned into text before
    /// adding, e.g. 1024 becomes "1024".
    /// </summary>
    public int CustomerID { get; set; }
    public string LanguageCode { get; set; }
}

/// <summary>
/// 产品详细请求返回
/// </summary>
[Serializable]
public class GetProductDetailsResponseData:defaultData
{
    //实际数据
    public GetProductDetailsResponseResultData Result { get; set; }
}

/// <summary>
/// 产品详细请求返回内容
/// </summary>
public class GetProductDetailsResponseResultData
{
    //存储产品信息、筛选条件
    public List<ServiceResponseProductData> Products;

    //产品总数量
    public int RecordCount { get; set; }
    //搜图撞上的产品
    public List<long> allProductIDsByImage;
}

#endregion

#region 日志统计相关

/// <summary>
/// Carries only the API name in APIName and a language code.
/// </summary>
public class ExecutionLogStartRequestData
{
    public string APIName { get; set; }
    public string LanguageCode { get; set; }
}

/// <summary>
/// Result is an int, the same type as executionLogID in ExecutionLogEndRequestData, so the value
/// moves between the two without conversion.
/// </summary>
public class ExecutionLogStartResponseResultData : defaultData
{
    public int Result { get; set; }
}

public class ExecutionLogEndRequestData
{
    /// <summary>
    /// Lower-case first letter, unlike the other members; under a case-sensitive name-based format
    /// this spelling is the key sent.
    /// </summary>
    public int executionLogID { get; set; }
    public string LanguageCode { get; set; }
}

/// <summary>
/// Adds nothing to defaultData, so this reply is status only.
/// </summary>
public class ExecutionLogEndResponseResultData : defaultData
{
}
#endregion
