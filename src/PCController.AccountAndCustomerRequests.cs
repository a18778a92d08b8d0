using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

using Ookii.Dialogs;
using System.Diagnostics;
using System;
using System.Windows.Forms;
#if UNITY_TA || UNITY_ANDROID

using Evnoren.RTVWrapperAndroid;
using Evnoren.RTVDefine;
#endif

#if UNITY_STANDALONE
using AOT;
using FenriDor.CommonRTVWrapper;
#endif
using Aspose.Slides.Export;
using System.Diagnostics.Eventing.Reader;
using Debug = UnityEngine.Debug;

/// <summary>
/// 所有和pc服务器的交互都走这里
/// </summary>
public partial class PCController :MonoBehaviour
{


	#region 获取需要下载的商品详情

	/// <summary>
	/// 检查哪些商品需要下载商品详情
	/// </summary>
	/// <param name="proIDs"></param>
	/// <returns></returns>
	private List<string> checkNeedToDownLoadProductIDs(List<string> proIDs)
	{
		List<string> needDownProIDs = new List<string>();
		if (proIDs.Count > 0)
		{
			List<string> haveProductIDs = PCDatabase.pcDatabase.getProModelIDByProIDs(proIDs);

			foreach (string proID in proIDs)
			{
				if (!haveProductIDs.Contains(proID))
				{
					needDownProIDs.Add(proID);
				}
			}
		}
		return needDownProIDs;
	}
	#endregion

	#region 个人版登录接口

	public void personalLogin(string phoneNum, string verifyCode, personalLoginCallback callBack)
	{
		mypersonalLoginCallback = callBack;
		UnityToService.unityToService.personalLoginToService(phoneNum, verifyCode, PersonalLoginSuccessCallback, PersonalLoginFailCallback);
	}

	public void PersonalLoginSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonalLoginCallback != null)
		{
			PersonalLoginResponseData data = JsonConvert.DeserializeObject<PersonalLoginResponseData>(str);
			mypersonalLoginCallback(true, data);
		}
	}

	public void PersonalLoginFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonalLoginCallback != null)
		{
			PersonalLoginResponseData data = JsonConvert.DeserializeObject<PersonalLoginResponseData>(str);
			mypersonalLoginCallback(false, data);
		}
	}

	public static void SetCurrentRangeType(MutilDeviceLoginReponseResultData data)
	{
		OpenVideoRender = data.OpenVideoRender;

		CurrentRangeType = data.CustomerCurrentRangeType;
		CurrentRangeTypes = data.CustomerSupportRangeTypes;

		DisplayLogoOnBrochure = data.DisplayLogoOnBrochure;
		DisplayLogoOnDesign = data.DisplayLogoOnDesign;
		DisplayLogoOnQuotation = data.DisplayLogoOnQuotation;
		dontDisplayProductPrice = data.dontDisplayProductPrice;
		ZFTools.SetYZAppMemberShipState(data.YZAppMemberShipExpiredOn, data.IsYZAppMemberShipExpired);
	}


	//老的自动登录系统可以已经用多设备登录替换
	[System.Obsolete("使用新的登录数据")]
	public static void SetCurrentRangeType(DeviceAutoLoginResponseResultData data)
	{
		CurrentRangeType = data.CustomerCurrentRangeType;
		CurrentRangeTypes = data.CustomerSupportRangeTypes;


	}

	#endregion

	#region 个人版注册接口

	public void personalRegister(string phoneNum, string verifyCode, string inventationCodev, personalRegisterCallback callBack)
	{
		myPersonalRegisterCallback = callBack;
		UnityToService.unityToService.personalregistToService(phoneNum, verifyCode, inventationCodev, PersonalRegisterSuccessCallback, PersonalRegisterFailCallback);
	}

	public void PersonalRegisterSuccessCallback(string str, string userInfoStr = "")
	{
		if (myPersonalRegisterCallback != null)
		{
			PersonalRegisterResponseData data = JsonConvert.DeserializeObject<PersonalRegisterResponseData>(str);
			myPersonalRegisterCallback(true, data);
		}
	}

	public void PersonalRegisterFailCallback(string str, string userInfoStr = "")
	{
		if (myPersonalRegisterCallback != null)
		{
			PersonalRegisterResponseData data = JsonConvert.DeserializeObject<PersonalRegisterResponseData>(str);
			myPersonalRegisterCallback(false, data);
		}
	}

	#endregion

	#region 个人版（新登录方式）发送验证码给服务器
	public void personDeviceSendVerifyCodeByEmail(string email, SendCodeType codeType, AppIDType idType, personDeviceSendVerifyCallback callback)
	{
		mypersonDeviceSendVerifyCallback = callback;
		UnityToService.unityToService.personDeviceSendVerifyCodeByEMailService(email, codeType, idType, PersonalDeviceSendVerifySuccessCallback, PersonalDeviceSendVerifyFailCallback);
	}

	public void personDeviceSendVerifyCode(string phoneNum, SendCodeType codeType, AppIDType idType, personDeviceSendVerifyCallback callback)
	{
		mypersonDeviceSendVerifyCallback = callback;
		UnityToService.unityToService.personDeviceSendVerifyCodeService(phoneNum, codeType, idType, PersonalDeviceSendVerifySuccessCallback, PersonalDeviceSendVerifyFailCallback);
	}

	private void PersonalDeviceSendVerifySuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceSendVerifyCallback != null)
		{
			DeviceSendPhoneVerifyCodeReposneData data = JsonConvert.DeserializeObject<DeviceSendPhoneVerifyCodeReposneData>(str);
			mypersonDeviceSendVerifyCallback(true, data);
		}
	}

	private void PersonalDeviceSendVerifyFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceSendVerifyCallback != null)
		{
			DeviceSendPhoneVerifyCodeReposneData data = JsonConvert.DeserializeObject<DeviceSendPhoneVerifyCodeReposneData>(str);
			mypersonDeviceSendVerifyCallback(false, data);
		}
	}

	#endregion

	#region 个人版（新登录方式）注册

	public void personDeviceRegister(AppIDType idType, string phoneNum, string verifyCode, string invetCode, personDeviceRegisterCallback callback)
	{
		mypersonDeviceRegisterCallback = callback;
		UnityToService.unityToService.PersonDeviceRegisterService(idType, phoneNum, verifyCode, invetCode, PersonalDeviceRegisterSuccessCallback, PersonalDeviceRegisterFailCallback);
	}

	private void PersonalDeviceRegisterSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceRegisterCallback != null)
		{
			defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
			mypersonDeviceRegisterCallback(true, data);
		}
	}

	private void PersonalDeviceRegisterFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceRegisterCallback != null)
		{
			defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
			mypersonDeviceRegisterCallback(false, data);
		}
	}

	#endregion

	#region 个人版（新登录方式） 自动智能登录 多设备登录同一账号

	public void personMultiDeviceAutoLogin(
		int loginType,
		string phoneNum,
		string verifyCode,
		AppIDType idType,
		string licecode,
		personMultiDeviceAutoLoginCallback callback
		)
	{
		mypersonMultiDeviceAutoLoginCallback = callback;
		UnityToService.unityToService.PersonMulitDeviceLoginService(loginType, phoneNum, verifyCode, idType, licecode, PersonalMultiDeviceAutoLoginSuccessCallback, PersonalMultiDeviceAutoLoginFailCallback);
	}

	private void PersonalMultiDeviceAutoLoginSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonMultiDeviceAutoLoginCallback != null)
		{
			MutilDeviceLoginReponseData reponse = JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
			mypersonMultiDeviceAutoLoginCallback(true, reponse);
		}
	}

	private void PersonalMultiDeviceAutoLoginFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonMultiDeviceAutoLoginCallback != null)
		{
			MutilDeviceLoginReponseData reponse = JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
			mypersonMultiDeviceAutoLoginCallback(false, reponse);
		}


	}



	#endregion


	#region 个人版（新登录方式） 自动判断注册并登录设备登录同一账号

	public void PersonDeviceLoginAndRegister(
		string phoneNum,
		string verifyCode,
		PersonDeviceLoginAndRegisterCallback callback
	)
	{
		myPersonDeviceLoginAndRegisterCallback = callback;
		UnityToService.unityToService.PersonDeviceLoginAndRegisterService(phoneNum, verifyCode, PersonDeviceLoginAndRegisterSuccessCallback, PersonDeviceLoginAndRegisterFailCallback);
	}

	private void PersonDeviceLoginAndRegisterSuccessCallback(string str, string userInfoStr = "")
	{
		Debug.Log("1111 PersonDeviceLoginAndRegisterSuccessCallback str = " + str);
		if (myPersonDeviceLoginAndRegisterCallback != null)
		{
			MutilDeviceLoginReponseData reponse = JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
			myPersonDeviceLoginAndRegisterCallback(true, reponse);
		}
	}

	private void PersonDeviceLoginAndRegisterFailCallback(string str, string userInfoStr = "")
	{
		Debug.Log("2222 PersonDeviceLoginAndRegisterFailCallback str = " + str);
		if (myPersonDeviceLoginAndRegisterCallback != null)
		{
			MutilDeviceLoginReponseData reponse = JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
			myPersonDeviceLoginAndRegisterCallback(false, reponse);
		}
	}


	#endregion

	#region 个人版（新登录方式） 自动智能登录
	public void personNewDeviceAutoLogin(personDeviceAutoLogin2Callback callback)
	{
		mypersonDeviceAutoLogin2Callback = callback;
		UnityToService.unityToService.PerosnNewDeviceAutoLogService(PersonalDeviceAutoLogin2SuccessCallback, PersonalDeviceAutoLogin2FailCallback);
	}

	private void PersonalDeviceAutoLogin2SuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceAutoLogin2Callback != null)
		{
			MutilDeviceLoginReponseData reponse = JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);

			mypersonDeviceAutoLogin2Callback(true, reponse);
		}


	}

	private void PersonalDeviceAutoLogin2FailCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceAutoLogin2Callback != null)
		{
			MutilDeviceLoginReponseData reponse = JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
			mypersonDeviceAutoLogin2Callback(false, reponse);
		}


	}
	#endregion

	#region 个人版（新登录方式）登出

	public void PersonNewDeviceLogoff(AppIDType idType, personDeviceLogoff2Callback callback)
	{
		mypersonDeviceLogoff2Callback = callback;
		UnityToService.unityToService.PersonDeviceLogoffNewService(idType, PersonalDeviceLogoff2SuccessCallback, PersonalDeviceLogoff2FailCallback);
	}

	private void PersonalDeviceLogoff2SuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceLogoff2Callback != null)
		{
			defaultAddData reponse = JsonConvert.DeserializeObject<defaultAddData>(str);
			mypersonDeviceLogoff2Callback(true, reponse);
		}


	}

	private void PersonalDeviceLogoff2FailCallback(string str, string userInfoStr = "")
	{
		if (mypersonDeviceLogoff2Callback != null)
		{
			defaultAddData reponse = JsonConvert.DeserializeObject<defaultAddData>(str);
			mypersonDeviceLogoff2Callback(false, reponse);
		}


	}
	#endregion

	#region 个人版（新登录方式）与服务器交互

	#region 获取语言缩写接口
	public void personGetLanguageCode(personGetLanguageCodeServeiceCallBack callback)
	{
		myPersonGetLanguageCodeServeiceCallBack = callback;
		UnityToService.unityToService.personGetLanguageCodeServeice(personGetLanguageCodeSuccessCallBack, personGetLanguageCodeFailCallBack);
	}


	private void personGetLanguageCodeSuccessCallBack(string str, string userInfoStr = "")
	{
		if (myPersonGetLanguageCodeServeiceCallBack != null)
		{
			GetLanguageCodeResultData getLanguageCodeResult = JsonConvert.DeserializeObject<GetLanguageCodeResultData>(str);
			myPersonGetLanguageCodeServeiceCallBack(true, getLanguageCodeResult);
		}
	}

	private void personGetLanguageCodeFailCallBack(string str, string userInfoStr = "")
	{
		if (myPersonGetLanguageCodeServeiceCallBack != null)
		{
			GetLanguageCodeResultData getLanguageCodeResult = JsonConvert.DeserializeObject<GetLanguageCodeResultData>(str);
			myPersonGetLanguageCodeServeiceCallBack(false, getLanguageCodeResult);
		}
	}

	#endregion

	#region 设置注册添加礼包状态接口
	public void personSetIsReadRegisterCylelixGiftPack(int CustomerID, personSetIsReadRegisterCylelixGiftPackCallBack callback)
	{
		mypersonSetIsReadRegisterCylelixGiftPackCallBack = callback;
		UnityToService.unityToService.personSetIsReadRegisterCylelixGiftPackServeice(CustomerID, SetIsReadRegisterCylelixGiftPackSuccessCallBack, SetIsReadRegisterCylelixGiftPackFailCallBack);
	}

	private void SetIsReadRegisterCylelixGiftPackSuccessCallBack(string str, string userInfoStr = "")
	{
		if (mypersonSetIsReadRegisterCylelixGiftPackCallBack != null)
		{
			SetIsReadRegisterCylelixGiftPackResultData setIsReadResult = JsonConvert.DeserializeObject<SetIsReadRegisterCylelixGiftPackResultData>(str);
			mypersonSetIsReadRegisterCylelixGiftPackCallBack(true, setIsReadResult);
		}
	}

	private void SetIsReadRegisterCylelixGiftPackFailCallBack(string str, string userInfoStr = "")
	{
		if (mypersonSetIsReadRegisterCylelixGiftPackCallBack != null)
		{
			SetIsReadRegisterCylelixGiftPackResultData setIsReadResult = JsonConvert.DeserializeObject<SetIsReadRegisterCylelixGiftPackResultData>(str);

			mypersonSetIsReadRegisterCylelixGiftPackCallBack(false, setIsReadResult);
		}
	}

	#endregion

	#region 获取注册添加礼包接口
	public void personGetRegisterCylelixGiftPack(int CustomerID, personGetRegisterCylelixGiftPackCallBack callback)
	{
		mypersonGetRegisterCylelixGiftPackCallBack = callback;
		UnityToService.unityToService.personGetRegisterCylelixGiftPackServeice(CustomerID, personGetRegisterCylelixGiftPackSuccessCallBack, personGetRegisterCylelixGiftPackFailCallBack);
	}

	private void personGetRegisterCylelixGiftPackSuccessCallBack(string str, string userInfoStr = "")
	{
		if (mypersonGetRegisterCylelixGiftPackCallBack != null)
		{
			GetRegisterCylelixGiftPackResultData getAddResult = JsonConvert.DeserializeObject<GetRegisterCylelixGiftPackResultData>(str);
			mypersonGetRegisterCylelixGiftPackCallBack(true, getAddResult);
		}
	}

	private void personGetRegisterCylelixGiftPackFailCallBack(string str, string userInfoStr = "")
	{
		if (mypersonGetRegisterCylelixGiftPackCallBack != null)
		{
			GetRegisterCylelixGiftPackResultData getAddResult = JsonConvert.DeserializeObject<GetRegisterCylelixGiftPackResultData>(str);
			mypersonGetRegisterCylelixGiftPackCallBack(false, getAddResult);
		}
	}
	#endregion

	#region 获取个人版客户的菜单元数据
	//获取所有客户类型菜单
	public void personGetClientMenuMataData(int customerID, personalGetClientMenuMateDataCallback callBack)
	{
		mypersonalGetClientMenuMateDataCallback = callBack;
		UnityToService.unityToService.personGetClientMenuMataDataToService(customerID, PersonalGetClientMenuMataDataSuccessCallback, PersonalGetClientMenuMataDataFailCallback);
	}

	private void PersonalGetClientMenuMataDataSuccessCallback(string str, string userInfoStr = "")
	{
		if (mypersonalGetClientMenuMateDataCallback != null)
		{
			GetClientMeunMateResponseData reponse = JsonConvert.DeserializeObject<GetClientMeunMateResponseData>(str);
			mypersonalGetClientMenuMateDataCallback(true, reponse);
		}
	}

	private void PersonalGetClientMenuMataDataFailCallback(string str, string userInfoStr = "")
	{
		if (mypersonalGetClientMenuMateDataCallback != null)
		{
			GetClientMeunMateResponseData reponse = JsonConvert.DeserializeObject<GetClientMeunMateResponseData>(str);
			mypersonalGetClientMenuMateDataCallback(false, reponse);
		}
	}

	#endregion

	#region 获取筛选条件数据
	public void getFilterData(int ClientMenuID, getFilterDataCallback callBack)
	{
		myGetFilterDataCallback = callBack;
		UnityToService.unityToService.GetFilterDataToService(ClientMenuID, getFilterDataSuccessCallback, getFilterDataFailCallback);
	}

	private void getFilterDataSuccessCallback(string str, string userInfoStr = "")
	{
		if (myGetFilterDataCallback != null)
		{
			GetFilterDataResponseData reponse = JsonConvert.DeserializeObject<GetFilterDataResponseData>(str);
			myGetFilterDataCallback(true, reponse);
		}
	}

	private void getFilterDataFailCallback(string str, string userInfoStr = "")
	{
		if (myGetFilterDataCallback != null)
		{
			GetFilterDataResponseData reponse = JsonConvert.DeserializeObject<GetFilterDataResponseData>(str);
			myGetFilterDataCallback(false, reponse);
		}
	}
	#endregion

	#region 获取客户列表

	public void personalGetCustomerClients(int customerID, string DicID, string key, personGetCustomerClientsBack callback, int pageSize = 10, int pageIndex = 1, string clientGUID = "")
	{
		if (myPersonGetCustomerClientbacks.ContainsKey(DicID))
		{
			myPersonGetCustomerClientbacks[DicID] = callback;
		}
		else
		{
			myPersonGetCustomerClientbacks.Add(DicID, callback);
		}
		UnityToService.unityToService.personGetCustomerClientsService(clientGUID,customerID, DicID, key, pageSize, pageIndex, PersonalGetClientSuccessCallback, PersonalGetClientFailCallback);
	}

	private void PersonalGetClientSuccessCallback(string str, string userInfoStr = "")
	{
		if (!string.IsNullOrEmpty(userInfoStr) && myPersonGetCustomerClientbacks.ContainsKey(userInfoStr) && myPersonGetCustomerClientbacks[userInfoStr] != null)
		{
			GetCustomerClientsData data = JsonConvert.DeserializeObject<GetCustomerClientsData>(str);
			myPersonGetCustomerClientbacks[userInfoStr](true, data);
		}
	}

	private void PersonalGetClientFailCallback(string str, string userInfoStr = "")
	{
		if (!string.IsNullOrEmpty(userInfoStr) && myPersonGetCustomerClientbacks.ContainsKey(userInfoStr) && myPersonGetCustomerClientbacks[userInfoStr] != null)
		{
			GetCustomerClientsData data = JsonConvert.DeserializeObject<GetCustomerClientsData>(str);
			myPersonGetCustomerClientbacks[userInfoStr](false, data);
		}
	}
	#endregion

	#region 创建客户信息
	/// <summary>
	/// 创建客户信息
	/// </summary>
	/// <param name="customerID"></param>
	/// <param name="data"></param>
	/// <param name="callBack"></param>
	public void personCreateCustomer(int customerID, ClientData data, perosnalCreateCustomerCallback callBack)
	{
		myPersonCreateCustomerCallback = callBack;
		UnityToService.unityToService.personCreateCustomerService(customerID, data, PersonalCreateCustomerSuccessCallback, PersonalCreateCustomerFailCallback);
	}

	private void PersonalCreateCustomerSuccessCallback(string str, string userInfoStr = "")
	{
		ZFTools.DebugInfo("PersonalCreateCustomerSuccessCallback:" + str);
		if (myPersonCreateCustomerCallback != null)
		{
			CreateCustomResponseData data = JsonConvert.DeserializeObject<CreateCustomResponseData>(str);
			myPersonCreateCustomerCallback(true, data);
		}
	}

	private void PersonalCreateCustomerFailCallback(string str, string userInfoStr = "")
	{
		ZFTools.DebugInfo("PersonalCreateCustomerFailCallback:" + str);
		if (myPersonCreateCustomerCallback != null)
		{
			CreateCustomResponseData data = JsonConvert.DeserializeObject<CreateCustomResponseData>(str);
			myPersonCreateCustomerCallback(false, data);
		}
	}


	#endregion

	#region 删除客户信息
	/// <summary>
	/// 删除客户信息
	/// </summary>
	/// <param name="customerID"></param>
	/// <param name="clientID"></param>
	/// <param name="callBack"></param>
	public void personDeleteCustomer(int customerID, int clientID, perosnalDeleteCustomerCallback callBack)
	{
		myPersonDeleteCustomerCallback = callBack;
		UnityToService.unityToService.personDeleteCustomerClientService(customerID, clientID, PersonalDeleteCustomerSuccessCallback, PersonalDeleteCustomerFailCallback);
	}

	private void PersonalDeleteCustomerSuccessCallback(string str, string userInfoStr = "")
	{
		ZFTools.DebugInfo("PersonalDeleteCustomerSuccessCallback:" + str);
		if (myPersonDeleteCustomerCallback != null)
		{
			DeleteCustomerResponseData data = JsonConvert.DeserializeObject<DeleteCustomerResponseData>(str);
			myPersonDeleteCustomerCallback(true, data);
		}
	}

	private void PersonalDeleteCustomerFailCallback(string str, string userInfoStr = "")
	{
		ZFTools.DebugInfo("PersonalDeleteCustomerFailCallback:" + str);
		if (myPersonDeleteCustomerCallback != null)
		{
			DeleteCustomerResponseData data = JsonConvert.DeserializeObject<DeleteCustomerResponseData>(str);
			myPersonDeleteCustomerCallback(false, data);
		}
	}
	#endregion

	#region 获取客户的方案列表

	public void personGetHouseLayoutSolutions(GetHouseLayoutSolutionsRequestData data, string DicID, personGetHouseLayoutSolutionsCallback callback)
	{

		if (myPersonGetHouseLayoutSolutionsCallbacks.ContainsKey(DicID))
		{
			myPersonGetHouseLayoutSolutionsCallbacks[DicID] = callback;
		}
		else
		{
			myPersonGetHouseLayoutSolutionsCallbacks.Add(DicID, callback);
		}
		UnityToService.unityToService.personGetHouseLayoutSolutionService(data, PersonalGetHouSoutionSuccessCallback, PersonalGetHouSoutionFailCallback,DicID);
	}

	private void PersonalGetHouSoutionSuccessCallback(string str, string userInfoStr = "")
	{
		if (!ZFTools.IsCurrentScene(Root.ScenesType.Main))
		{
			return;
		}

		if (!string.IsNullOrEmpty(userInfoStr) && myPersonGetHouseLayoutSolutionsCallbacks.ContainsKey(userInfoStr) && myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr] != null)
		{

			GetHouseLayoutSolutionResponseResultData solutionData = JsonConvert.DeserializeObject<GetHouseLayoutSolutionResponseResultData>(str);


			myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr](true, solutionData);
		}
		

	}

	private void PersonalGetHouSoutionFailCallback(string str, string userInfoStr = "")
	{
		if (!ZFTools.IsCurrentScene(Root.ScenesType.Main))
		{
			return;
		}

		if (!string.IsNullOrEmpty(userInfoStr) && myPersonGetHouseLayoutSolutionsCallbacks.ContainsKey(userInfoStr) && myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr] != null)
		{

			GetHouseLayoutSolutionResponseResultData solutionData = JsonConvert.DeserializeObject<GetHouseLayoutSolutionResponseResultData>(str);


			//这里的回调不能删除，要继续保留着
			myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr](false, solutionData);
		}
		
	}


	#endregion

	#region 获取方案批注列表

	public void personGetHouseAuditing(string searchKey, int pageIndex, int pageSize, personGetHouseAuditingCallback callback)
	{
		myPersonGetHouseAuditingCallback = callback;
		UnityToService.unityToService.personGetHouseAuditingService(searchKey, pageIndex, pageSize, personGetHouseAuditingSuccessCallback, personGetHouseAuditingFailCallback);
	}

	private void personGetHouseAuditingSuccessCallback(string str, string userInfoStr = "")
	{
		Debug.Log("personGetHouseAuditingSuccessCallback str = " + str);
		if (myPersonGetHouseAuditingCallback != null)
		{

			GetHouseLayoutSolutionResponseResultData solutionData = JsonConvert.DeserializeObject<GetHouseLayoutSolutionResponseResultData>(str);


			myPersonGetHouseAuditingCallback(true, solutionData);
		}
	}

	private void personGetHouseAuditingFailCallback(string str, string userInfoStr = "")
	{
		Debug.Log("personGetHouseAuditingFailCallback str = " + str);
		if (myPersonGetHouseAuditingCallback != null)
		{

			GetHouseLayoutSolutionResponseResultData solutionData = JsonConvert.DeserializeObject<GetHouseLayoutSolutionResponseResultData>(str);

			//这里的回调不能删除，要继续保留着
			myPersonGetHouseAuditingCallback(false, solutionData);
		}
	}


	#endregion

	#region -----自定义商品（新增首次上传和更新下载文件） 2016年8月24日 -----
	/// <summary>
	/// 客户自定义商品（首次上传和更新下载文件 V2 ）
	/// </summary>
	/// <param name="data">数据实体</param>
	/// <param name="imagePaths">图片路径集合</param>
	/// <param name="callBack">回调</param>
	public void CreateOrEditCustomerProduct(CreateOrEditCustomerProductRequestData data, List<string> imagePaths, CreateOrEditCustomerProductCallback callBack)
	{
		createOrEditCustomerProductCallback = callBack;
		UnityToService.unityToService.CreateOrEditCustomerProductToServer(data, imagePaths, CreateOrEditCustomerProductSuccessCallback, CreateOrEditCustomerProductFailCallback);
	}


	public void CreateOrEditCustomerProductSuccessCallback(string str, string userInfoStr = "")
	{
		Debug.Log("CreateOrEditCustomerProductSuccessCallback = " + str);
		defaultData reponse = JsonConvert.DeserializeObject<defaultData>(str);
		if (createOrEditCustomerProductCallback != null)
		{
			createOrEditCustomerProductCallback(true, reponse);
		}
	}

	public void CreateOrEditCustomerProductFailCallback(string str, string userInfoStr = "")
	{
		Debug.Log("CreateOrEditCustomerProductFailCallback = " + str);
		defaultData reponse = JsonConvert.DeserializeObject<defaultData>(str);
		if (createOrEditCustomerProductCallback != null)
		{
			createOrEditCustomerProductCallback(false, reponse);
		}
	}
	#endregion

	#region ----- 删除自定义商品（新） 2016年8月24日 -----
	/// <summary>
	/// 删除自定义商品（新）
	/// </summary>
	/// <param name="customerID">客户ID</param>
	/// <param name="productID">商品ID</param>
	/// <param name="callBack">回调</param>
	public void DeleteCustomerProduct(int customerID, int productID, DeleteCustomerProductCallback callBack)
	{
		myDeleteCustomerProductCallback = callBack;
		UnityToService.unityToService.DeleteCustomerProductToServer(customerID, productID, DeleteCustomerProductSuccessCallback, DeleteCustomerProductFailCallback);
	}


	public void DeleteCustomerProductSuccessCallback(string str, string userInfoStr = "")
	{
		Debug.Log("DeleteCustomerProductSuccessCallback = " + str);
		defaultData reponse = JsonConvert.DeserializeObject<defaultData>(str);
		if (myDeleteCustomerProductCallback != null)
		{
			myDeleteCustomerProductCallback(true, reponse);
		}
	}

	public void DeleteCustomerProductFailCallback(string str, string userInfoStr = "")
	{
		Debug.Log("DeleteCustomerProductFailCallback = " + str);
		defaultData reponse = JsonConvert.DeserializeObject<defaultData>(str);
		if (myDeleteCustomerProductCallback != null)
		{
			myDeleteCustomerProductCallback(false, reponse);
		}
	}
	#endregion


	#region ---- 保存方案（新） 2016年8月24日 -----

	public void SaveHouse(SaveHouseSolutionRequestData data, List<string> imagePaths, SaveRoomCallback callBack)
	{
		mysaveRoomCallback = callBack;
		UnityToService.unityToService.SaveHouseToServer(data, imagePaths, SaveRoomSuccessCallback, SaveRoomFailCallback);
	}

	public void SaveRoomSuccessCallback(string str, string userInfoStr = "")
	{


		SaveRoomSolutionResponseData data = JsonConvert.DeserializeObject<SaveRoomSolutionResponseData>(str);
		if (mysaveRoomCallback != null)
		{
			if (!string.IsNullOrEmpty (data.ErrorMessage)) {
				data.ErrorMessage = "SaveHouseLayoutSolution :" + data.ErrorMessage;
			}
			mysaveRoomCallback(true, data);
		}
		else
		{
				if(AutoSave.autoSaving){
						AutoSave.autoSaving = false;
				}
		}

	}

	public void SaveRoomFailCallback(string str, string userInfoStr = "")
	{
		if (mysaveRoomCallback != null)
		{
			SaveRoomSolutionResponseData reponse = JsonConvert.DeserializeObject<SaveRoomSolutionResponseData>(str);
			if (!string.IsNullOrEmpty (reponse.ErrorMessage)) {
				reponse.ErrorMessage = "SaveHouseLayoutSolution :" + reponse.ErrorMessage;
			}
			mysaveRoomCallback(false, reponse);
		}
		else
		{
				if(AutoSave.autoSaving){
						AutoSave.autoSaving = false;
				}
		}
	}
	#endregion


	#region 获取柜体最小商品信息
	public void personGetCustomerMiniProducts(GetCustomerMiniProductsRequestData data, personGetCustomerMiniProductsCallback callback)
	{
		mypersonGetCustomerMiniProductsCallback = callback;
		UnityToService.unityToService.personGetCustomerMiniProductsOnlineService(data, PersonalGetCustomerMiniProductsCallback, PersonalGetCustomerMiniProductsFailedCallback);
	}

	private void PersonalGetCustomerMiniProductsCallback(string str, string userInfoStr = "")
	{
		if (mypersonGetCustomerMiniProductsCallback != null)
		{
			GetProductDetailsResponseData repones = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);

			if (!string.IsNullOrEmpty (repones.ErrorMessage)) {
				repones.ErrorMessage = "GetCustomerMiniProductsOnline :" + repones.ErrorMessage;
			}

			//用与附加命令处理返回数据
			repones.userInfoStr = userInfoStr;
			mypersonGetCustomerMiniProductsCallback(true, repones);
		}


	}
	#endregion



	#endregion
}
