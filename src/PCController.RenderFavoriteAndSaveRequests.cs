/*
 * Sends requests from the PC controller to the shared UnityToService service object and turns each
 * JSON reply back into a typed result for the caller. It also saves a house layout solution and
 * updates the UI from the save or share outcome. Each request has a public entry method and a
 * success and a failure handler: the entry method stores the caller's delegate in its own field
 * and passes both handlers to the service, and whichever handler the service calls parses the
 * reply string and calls that delegate with true or false. Each request kind keeps only one
 * delegate field, so a second call of the same kind before the first reply arrives replaces the
 * delegate, and the first reply then goes to the second caller. The save path builds the request,
 * timestamps a log record held in a field, picks one of three completion callbacks from the
 * Authority value and the current scene, and sends any local exception to a callback as a failed
 * result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using Newtonsoft.Json;
using DradeLia.Define;
using DesignPlatform;
using UnityEngine.Events;
using UnityEngine.UI;
using DilitechShare;
using WXAlipayManagement;
using System.Windows.Forms;
using DesignPlatform.Controller;
using zxing;
using DilitechShare.Util;
using UnityEngine.Networking;
using DradeLia;
using DesignPlatform.DesignPlatform;
using DesignPlatform.Utils;

public partial class PCController : MonoBehaviour
{

    #region 执行父窗口回调

    #region 获取商品列表
    //获取商品列表回调
    private void PersonalProductCategoryABCsFailCallback(string str, string userInfoStr = "")
    {
        // Reports the parsed reply with false; when no delegate is stored the reply is dropped
        // without being parsed. The userInfoStr argument is ignored here, as it is in every
        // handler in this file.
        if (mypersonProductCategoryABCsCallback != null)
        {
            ProductCategoryABCsReposneData data = JsonConvert.DeserializeObject<ProductCategoryABCsReposneData>(str);
            mypersonProductCategoryABCsCallback(false, data);
        }
    }
    #endregion

    #region 获取AI软装列表
    //获取AI软装列表回调
    public void personGetAIRooms(int customerID, int? styleID, int roomType, int pageIndex, personGetAIRoomsCallback callback)
    {
        // The delegate must be stored before the service call, because the handlers read the field
        // only when the reply arrives; styleID may be null and is passed on unchanged with the
        // room type and page index.
        mypersonGetAIRoomsCallback = callback;
        UnityToService.unityToService.personGetAIRoomsService(customerID, styleID, roomType, pageIndex, PersonalGetAIRoomsSuccessCallback, PersonalGetAIRoomsFailCallback);
    }

    /// <summary>
    /// Success path: the whole reply string is parsed as GetAIRoomsReponseResultData and passed on
    /// with true.
    /// </summary>
    private void PersonalGetAIRoomsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomsCallback != null)
        {
            GetAIRoomsReponseResultData data = JsonConvert.DeserializeObject<GetAIRoomsReponseResultData>(str);
            mypersonGetAIRoomsCallback(true, data);
        }
    }

    /// <summary>
    /// The failure reply is parsed as the same type as the success reply, so the caller gets any
    /// error fields the service put in that JSON; a reply that is not valid JSON makes JsonConvert
    /// throw here, and the delegate is not called.
    /// </summary>
    private void PersonalGetAIRoomsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomsCallback != null)
        {
            GetAIRoomsReponseResultData data = JsonConvert.DeserializeObject<GetAIRoomsReponseResultData>(str);
            mypersonGetAIRoomsCallback(false, data);
        }
    }
    #endregion

    #region 获取款式列表
    public void personGetCategory(personGetCategoryConfigCallback callback)
    {
        // Takes no filter arguments; only the delegate is stored before the category configuration
        // request is sent.
        mypersonGetCategoryConfigCallback = callback;
        UnityToService.unityToService.personGetCategoryConfigServie(PersonalGetCategoryConfigSuccessCallback, PersonalGetCategoryConfigFailCallback);
    }

    /// <summary>
    /// Both handlers parse CategoryConfigResponseData, so only the boolean tells the caller which
    /// path the service took.
    /// </summary>
    private void PersonalGetCategoryConfigSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCategoryConfigCallback != null)
        {
            CategoryConfigResponseData data = JsonConvert.DeserializeObject<CategoryConfigResponseData>(str);
            mypersonGetCategoryConfigCallback(true, data);
        }
    }

    private void PersonalGetCategoryConfigFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCategoryConfigCallback != null)
        {
            CategoryConfigResponseData data = JsonConvert.DeserializeObject<CategoryConfigResponseData>(str);
            mypersonGetCategoryConfigCallback(false, data);
        }
    }
    #endregion

    #region 解除授权同时登录
    public void DeviceLogoff( deviceLogoffCallback callback)
    {
        // Logoff is always sent with the fixed AppIDType.YZAapp value; this entry has no way to
        // request logoff for another app type.
        mydeviceLogoffCallback = callback;
        UnityToService.unityToService.persontDeviceLogoffService(AppIDType.YZAapp, deviceLogoffSuccessCallback, deviceLogoffFailCallback);
    }

    private void deviceLogoffSuccessCallback(string str, string userInfoStr = "")
    {
        if (mydeviceLogoffCallback != null)
        {
            DeviceLogoffResponseData data = JsonConvert.DeserializeObject<DeviceLogoffResponseData>(str);
            mydeviceLogoffCallback(true, data);
        }
    }

    private void deviceLogoffFailCallback(string str, string userInfoStr = "")
    {
        if (mydeviceLogoffCallback != null)
        {
            DeviceLogoffResponseData data = JsonConvert.DeserializeObject<DeviceLogoffResponseData>(str);
            mydeviceLogoffCallback(false, data);
        }
    }
    #endregion

    #region 设备自动登录
    public void DeviceAutoLogin(deviceAutoLoginCallback callback)
    {
        // Auto login uses the same fixed AppIDType.YZAapp value as DeviceLogoff but has its own
        // delegate field, so a logoff and an auto login can be in flight together without
        // replacing each other's delegate.
        mydeviceAutoLoginCallback = callback;
        UnityToService.unityToService.persontDeviceAutoLoginService(AppIDType.YZAapp, deviceAutoLoginSuccessCallback, deviceAutoLoginFailCallback);
    }

    private void deviceAutoLoginSuccessCallback(string str, string userInfoStr = "")
    {
        if (mydeviceAutoLoginCallback != null)
        {
            DeviceAutoLoginResponseData data = JsonConvert.DeserializeObject<DeviceAutoLoginResponseData>(str);
            mydeviceAutoLoginCallback(true, data);
        }
    }

    private void deviceAutoLoginFailCallback(string str, string userInfoStr = "")
    {
        if (mydeviceAutoLoginCallback != null)
        {
            DeviceAutoLoginResponseData data = JsonConvert.DeserializeObject<DeviceAutoLoginResponseData>(str);
            mydeviceAutoLoginCallback(false, data);
        }
    }
    #endregion

    #region 20200807 - Add recommended Callback 推荐单品父窗口回调

    //推荐商品回调
    public void GetRecommedProducts(int customerId, int prouductid, int seriesID, int pageIndex, persongetRecommedingCallback callback)
    {
        // Customer, product, series and page index are passed on unchanged; pageIndex is not
        // checked here, so any range rule is up to the service.
        mypersongetRecommedingCallbackk = callback;
        UnityToService.unityToService.personGetRecommedingProductsServie(customerId, prouductid, seriesID, pageIndex, getRecommedSuccessCallback, getRecommedFailCallback);
    }

    private void getRecommedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersongetRecommedingCallbackk != null)
        {
            GetRecommedProductResulstData data = JsonConvert.DeserializeObject<GetRecommedProductResulstData>(str);
            mypersongetRecommedingCallbackk(true, data);
        }
    }

    private void getRecommedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersongetRecommedingCallbackk != null)
        {
            GetRecommedProductResulstData data = JsonConvert.DeserializeObject<GetRecommedProductResulstData>(str);
            mypersongetRecommedingCallbackk(false, data);
        }
    }
    #endregion

    #region 20200903 添加，收藏单品
    public void personAddFavorite(int customerID, int type, int objectID, personAddFavoriteCallback callback)
    {
        // type and objectID together name the item to favorite and are passed on unchanged; the
        // reply is parsed as the generic defaultData type on both paths.
        mypersonAddFavoriteCallback = callback;
        UnityToService.unityToService.personAddFavoriteSerivice(customerID, type, objectID, AddFavoriteSuccessCallback, AddFavoriteFailCallback);
    }

    private void AddFavoriteSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonAddFavoriteCallback != null)
        {
            defaultData data = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonAddFavoriteCallback(true, data);
        }
    }

    private void AddFavoriteFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonAddFavoriteCallback != null)
        {
            defaultData data = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonAddFavoriteCallback(false, data);
        }
    }

    #endregion
    #region 20200903 删除，收藏单品
    public void personDelFavorite(int customerID, int type, int objectID, personDelFavoriteCallback callback)
    {
        // Removal takes the same customerID, type and objectID as personAddFavorite, but its reply
        // type is DelFavoriteResponeData and it has a separate delegate field, so an add and a
        // delete can be pending at the same time.
        mypersonDelFavoriteCallback = callback;
        UnityToService.unityToService.personDelFavoriteSerivice(customerID, type, objectID, DelFavoriteSuccessCallback, DelFavoriteFailCallback);
    }

    private void DelFavoriteSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDelFavoriteCallback != null)
        {
            DelFavoriteResponeData data = JsonConvert.DeserializeObject<DelFavoriteResponeData>(str);
            mypersonDelFavoriteCallback(true, data);
        }
    }

    private void DelFavoriteFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDelFavoriteCallback != null)
        {
            DelFavoriteResponeData data = JsonConvert.DeserializeObject<DelFavoriteResponeData>(str);
            mypersonDelFavoriteCallback(false, data);
        }
    }

    #endregion


    #region 20200930 修改 获取渲染资源类型
    public void personnGetRenderType(int customerID, personGetRenderFeesCallback callback)
    {
        // Whatever the method name says, this stores the render-fees delegate and calls
        // personGetRenderFeesService, so the reply arrives as GetRenderFeeReponseResultData.
        mypersonGetRenderFeesCallback = callback;
        UnityToService.unityToService.personGetRenderFeesService(customerID, GetRenderFeesSuccessCallback, GetRenderFeesFailCallback);
    }

    private void GetRenderFeesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderFeesCallback != null)
        {
            GetRenderFeeReponseResultData data = JsonConvert.DeserializeObject<GetRenderFeeReponseResultData>(str);
            mypersonGetRenderFeesCallback(true, data);
        }
    }

    private void GetRenderFeesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderFeesCallback != null)
        {
            GetRenderFeeReponseResultData data = JsonConvert.DeserializeObject<GetRenderFeeReponseResultData>(str);
            mypersonGetRenderFeesCallback(false, data);
        }
    }


    #endregion
    #region 20200916 添加，获取渲染页面配置
    public void personGetRenderConfig(int customerID, personGetRenderConfigCallback callback)
    {
        // Render page configuration is fetched per customer, and GetRenderConfigReponseData is the
        // reply type on both paths.
        mypersonGetRenderConfigCallback = callback;
        UnityToService.unityToService.personGetRenderConfigService(customerID, GetRenderConfigSuccessCallback, GetRenderConfigFailCallback);
    }

    private void GetRenderConfigSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderConfigCallback != null)
        {
            GetRenderConfigReponseData data = JsonConvert.DeserializeObject<GetRenderConfigReponseData>(str);
            mypersonGetRenderConfigCallback(true, data);
        }
    }

    private void GetRenderConfigFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderConfigCallback != null)
        {
            GetRenderConfigReponseData data = JsonConvert.DeserializeObject<GetRenderConfigReponseData>(str);
            mypersonGetRenderConfigCallback(false, data);
        }
    }
    #endregion


    #region 20200904 添加，上传意见反馈
    public void personUploadFeedBack(string content, int Type, personUploadFeedBackCallback callback)
    {
        // The feedback text and its Type number go to the service as given; there is no length or
        // empty-text check here.
        mypersonUploadFeedBackCallback = callback;
        UnityToService.unityToService.personUploadFeedBackSerivice(content, Type, personUploadFeedBackSuccessCallback, personUploadFeedBackFailCallback);
    }

    private void personUploadFeedBackSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUploadFeedBackCallback != null)
        {
            UploadFeedBackResponsetData data = JsonConvert.DeserializeObject<UploadFeedBackResponsetData>(str);
            mypersonUploadFeedBackCallback(true, data);
        }
    }

    private void personUploadFeedBackFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUploadFeedBackCallback != null)
        {
            UploadFeedBackResponsetData data = JsonConvert.DeserializeObject<UploadFeedBackResponsetData>(str);
            mypersonUploadFeedBackCallback(false, data);
        }
    }
    #endregion


    #region 20200917 添加, 更具选择的渲染资源去获取可选的渲染规格
    public void personGetValidResolutionForRenderID(int customerID, List<int> renderIDs, personGetValidResolutionForRenderIDCallback callback)
    {
        mypersonGetValidResolutionForRenderIDCallback = callback;
        // The whole renderIDs list is sent in one request, and the reply for all of them comes
        // back as one GetValidResolutionForRenderIDReponseData.
        UnityToService.unityToService.personGetValidResolutionForRenderIDService(customerID, renderIDs, personGetValidResolutionForRenderIDSuccessCallback, personGetValidResolutionForRenderIDFailCallback);
    }

    private void personGetValidResolutionForRenderIDSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetValidResolutionForRenderIDCallback != null)
        {
            GetValidResolutionForRenderIDReponseData data = JsonConvert.DeserializeObject<GetValidResolutionForRenderIDReponseData>(str);
            mypersonGetValidResolutionForRenderIDCallback(true, data);
        }
    }

    private void personGetValidResolutionForRenderIDFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetValidResolutionForRenderIDCallback != null)
        {
            GetValidResolutionForRenderIDReponseData data = JsonConvert.DeserializeObject<GetValidResolutionForRenderIDReponseData>(str);
            mypersonGetValidResolutionForRenderIDCallback(false, data);
        }
    }


    #endregion

    #region 20200917 添加, 选取不同渲染规格进行渲染
    public void personRenderWithNewResolution(int customerID, int renderID, int resolutionID, personRenderWithNewResolutionCallback callback)
    {
        mypersonRenderWithNewResolutionCallback = callback;
        // Each call pairs one renderID with one resolutionID. To request several resolutions, make
        // each new call only after the previous reply, because a new call replaces the stored
        // delegate.
        UnityToService.unityToService.personRenderWithNewResolutionService(customerID, renderID, resolutionID, personRenderWithNewResolutionSuccessCallback, personRenderWithNewResolutionFailCallback);
    }

    private void personRenderWithNewResolutionSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonRenderWithNewResolutionCallback != null)
        {
            RenderWithNewResolutionReponseData data = JsonConvert.DeserializeObject<RenderWithNewResolutionReponseData>(str);
            mypersonRenderWithNewResolutionCallback(true, data);
        }
    }

    private void personRenderWithNewResolutionFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonRenderWithNewResolutionCallback != null)
        {
            RenderWithNewResolutionReponseData data = JsonConvert.DeserializeObject<RenderWithNewResolutionReponseData>(str);
            mypersonRenderWithNewResolutionCallback(false, data);
        }
    }

    #endregion

    #region 20200923 添加 获取商品父对象
    public Coroutine GetProductParentController(long idNum, personGetProductParentCallback callback)
    {
        mypersonGetProductParentCallback = callback;
        // Unlike most entries here, this returns the service's Coroutine so a caller can yield on
        // it; the customer ID comes from ZFTools.GetCustomerID at call time and is not passed in.
        return UnityToService.unityToService.GetProductParentService(idNum, ZFTools.GetCustomerID(), GetProductParentSuccessCallback, GetProductParentFailCallback);

    }
    private void GetProductParentSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductParentCallback != null)
        {
            GetProductParentResponseData data = JsonConvert.DeserializeObject<GetProductParentResponseData>(str);
            // When the reply has an error message it gets the "GetProductDetails :" prefix, the
            // same text the product detail handlers use; a null or empty message is left as it is.
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductDetails :" + data.ErrorMessage;
            }
            mypersonGetProductParentCallback(true, data);
        }
    }

    private void GetProductParentFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductParentCallback != null)
        {
            GetProductParentResponseData data = JsonConvert.DeserializeObject<GetProductParentResponseData>(str);
            // The failure path adds the same prefix before reporting false, so callers see one
            // message format on both paths.
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductDetails :" + data.ErrorMessage;
            }
            mypersonGetProductParentCallback(false, data);
        }
    }
    #endregion

    #region 获取商品详情
    public Coroutine GetProductDetailController(List<string> ids, personGetProducctDetailsCallback callback)
    {
        mypersonGetProducctDetailsCallback = callback;
        // Both detail entries store into the same delegate field and share the two handlers below,
        // so a regular and an online detail request must not overlap, or the earlier caller loses
        // its reply.
        return UnityToService.unityToService.GetProductDetailsService(ids, ZFTools.GetCustomerID(), ProductDetailsSuccessCallback, ProductDetailsFailCallback);
    }
    public Coroutine GetProductDetailOnlineController(List<string> ids, personGetProducctDetailsCallback callback)
    {
        mypersonGetProducctDetailsCallback = callback;
        // Works like GetProductDetailController except that it calls
        // GetProductDetailsOnlineService; the ids list and the current customer ID are passed on.
        return UnityToService.unityToService.GetProductDetailsOnlineService(ids, ZFTools.GetCustomerID(), ProductDetailsSuccessCallback, ProductDetailsFailCallback);
    }
    private void ProductDetailsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProducctDetailsCallback != null)
        {
            GetProductDetailsResponseData data = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            // Example: a reply with ErrorMessage "timeout" reaches the delegate as
            // "GetProductDetails :timeout", with no space added after the colon.
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductDetails :" + data.ErrorMessage;
            }
            mypersonGetProducctDetailsCallback(true, data);
        }
    }

    private void ProductDetailsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProducctDetailsCallback != null)
        {
            GetProductDetailsResponseData data = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductDetails :" + data.ErrorMessage;
            }
            mypersonGetProducctDetailsCallback(false, data);
        }
    }

    #endregion

    #region 20201027 添加 获取渲染券个数规则
    public void personGetRenderCoin(int customerID, personGetRenderCoinCallback callback)
    {
        mypersonGetRenderCoinCallback = callback;
        // The request goes to personGetCoinCountService, and both of its handlers report to
        // mypersonGetRenderCoinCallback.
        UnityToService.unityToService.personGetCoinCountService(customerID, PersonalGetCoinCountSuccessCallback, PersonalGetCoinCountFailCallback);

    }
    private void PersonalGetCoinCountSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderCoinCallback != null)
        {
            GetRenderCoinReponseData data = JsonConvert.DeserializeObject<GetRenderCoinReponseData>(str);
            mypersonGetRenderCoinCallback(true, data);
        }
    }

    private void PersonalGetCoinCountFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderCoinCallback != null)
        {
            GetRenderCoinReponseData data = JsonConvert.DeserializeObject<GetRenderCoinReponseData>(str);
            mypersonGetRenderCoinCallback(false, data);
        }
    }
    #endregion

    #region 20201106 添加, 授权码绑定登录
    public void personBindLogin(string phoneNum, string code, string verify, personBindLoginCallback callback)
    {
        mypersonBindLoginCallback = callback;
        // phoneNum, code and verify are passed on in that order, and BindLicenseReponseReultData
        // is the reply type on both paths.
        UnityToService.unityToService.personBindLoginService(phoneNum, code, verify, PersonalBindLoginSuccessCallback, PersonalBindLoginFailCallback);
    }

    private void PersonalBindLoginSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonBindLoginCallback != null)
        {
            BindLicenseReponseReultData data = JsonConvert.DeserializeObject<BindLicenseReponseReultData>(str);
            mypersonBindLoginCallback(true, data);
        }
    }

    private void PersonalBindLoginFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonBindLoginCallback != null)
        {
            BindLicenseReponseReultData data = JsonConvert.DeserializeObject<BindLicenseReponseReultData>(str);
            mypersonBindLoginCallback(false, data);
        }
    }


    #endregion

    #region 20201123 添加，    发送授权码短信
    public void personSendCode(string phoneNum, personSendCodeCallback callback)
    {
        mypersonSendCodeCallback = callback;
        // Only the phone number is passed on; the request goes to SendPhoneVerifyCodeForPadBind
        // and the number's format is not checked here.
        UnityToService.unityToService.SendPhoneVerifyCodeForPadBind(phoneNum, PersonalSendCodeSuccessCallback, PersonalSendCodeFailCallback);
    }

    private void PersonalSendCodeSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonSendCodeCallback != null)
        {
            SendPhoneReponseResultData data = JsonConvert.DeserializeObject<SendPhoneReponseResultData>(str);
            mypersonSendCodeCallback(true, data);
        }
    }

    private void PersonalSendCodeFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonSendCodeCallback != null)
        {
            SendPhoneReponseResultData data = JsonConvert.DeserializeObject<SendPhoneReponseResultData>(str);
            mypersonSendCodeCallback(false, data);
        }
    }



    #endregion

    #region 20200903 添加，获取会员费用计费规则
    public void personGetFeeConfs(int customerID, personGetFeeConfsCallback callback)
    {
        mypersonGetFeeConfsCallback = callback;
        // Fee rules are parsed as GetUpgradeFeeConfsReponseResultData on both paths; the customer
        // ID is the only input.
        UnityToService.unityToService.personGetFeeConfsService(customerID, PersonalGetFeeConfsSuccessCallback, PersonalGetFeeConfsFailCallback);
    }

    private void PersonalGetFeeConfsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetFeeConfsCallback != null)
        {
            GetUpgradeFeeConfsReponseResultData data = JsonConvert.DeserializeObject<GetUpgradeFeeConfsReponseResultData>(str);
            mypersonGetFeeConfsCallback(true, data);
        }
    }

    private void PersonalGetFeeConfsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetFeeConfsCallback != null)
        {
            GetUpgradeFeeConfsReponseResultData data = JsonConvert.DeserializeObject<GetUpgradeFeeConfsReponseResultData>(str);
            mypersonGetFeeConfsCallback(false, data);
        }
    }

    #endregion

    #region 20200903 添加，会员费用计费规则
    public void personMemberShipQCUrl(int customerID, string licenseCode, int periodType, personMemberShipQCUrlCallback callback)
    {
        mypersonMemberShipQCUrlCallback = callback;
        // licenseCode and periodType are passed on with the customer ID, and the reply is parsed
        // as MemberShipGetQCUrlReponseResultData.
        UnityToService.unityToService.personMemberShipGetQCUrlService(customerID, licenseCode, periodType, PersonalMemberShipQCUrlSuccessCallback, PersonalMemberShipQCUrlFailCallback);
    }

    private void PersonalMemberShipQCUrlSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonMemberShipQCUrlCallback != null)
        {
            MemberShipGetQCUrlReponseResultData data = JsonConvert.DeserializeObject<MemberShipGetQCUrlReponseResultData>(str);
            mypersonMemberShipQCUrlCallback(true, data);
        }
    }

    private void PersonalMemberShipQCUrlFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonMemberShipQCUrlCallback != null)
        {
            MemberShipGetQCUrlReponseResultData data = JsonConvert.DeserializeObject<MemberShipGetQCUrlReponseResultData>(str);
            mypersonMemberShipQCUrlCallback(false, data);
        }
    }



    #endregion

    #region 20200903 添加，提交渲染
    public void personSubmitRender(SubmitRenderRequestData data, personSubmitRenderCallback callback)
    {
        mypersonSubmitRenderCallback = callback;
        // The prepared SubmitRenderRequestData object is passed through unchanged; the caller must
        // fill it in before this call.
        UnityToService.unityToService.SubmitRenderService(data, PersonalSubmitRenderSuccessCallback, PersonalSubmitRenderFailCallback);
    }

    private void PersonalSubmitRenderSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonSubmitRenderCallback != null)
        {
            SubmitRenderReponseResultData data = JsonConvert.DeserializeObject<SubmitRenderReponseResultData>(str);
            mypersonSubmitRenderCallback(true, data);
        }
    }

    private void PersonalSubmitRenderFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonSubmitRenderCallback != null)
        {
            SubmitRenderReponseResultData data = JsonConvert.DeserializeObject<SubmitRenderReponseResultData>(str);
            mypersonSubmitRenderCallback(false, data);
        }
    }

    #endregion

    #region 20200903 添加，获取渲染进程
    public void personRenderStatus(int customerID, List<int> renderIDs, personRenderStatusCallback callback)
    {
        mypersonRenderStatusCallback = callback;
        // Status for several renders is requested in one call through
        // MultipleRenderProejctStatusService, and the caller gets one combined result.
        UnityToService.unityToService.MultipleRenderProejctStatusService(customerID, renderIDs, PersonalRenderStatusSuccessCallback, PersonalRenderStatusFailCallback);
    }

    private void PersonalRenderStatusSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonRenderStatusCallback != null)
        {
            GetRenderProejctStatusReponseResultData data = JsonConvert.DeserializeObject<GetRenderProejctStatusReponseResultData>(str);
            mypersonRenderStatusCallback(true, data);
        }
    }

    private void PersonalRenderStatusFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonRenderStatusCallback != null)
        {
            GetRenderProejctStatusReponseResultData data = JsonConvert.DeserializeObject<GetRenderProejctStatusReponseResultData>(str);
            mypersonRenderStatusCallback(false, data);
        }
    }

    #endregion

    #endregion

    #region 20191230 添加 个人户型方案保存
    /// <summary>
    /// 保存软装方案
    /// </summary>
    /// <param name="dto"></param> 当前软装方案
    /// <param name="clientData"></param> 客户信息
    public void saveHouseLayoutSolution(HouseLayoutSolutionDto dto, ClientsResponseData clientData, List<string> scene1ImagePaths = null, int Authority = 0)
    {
        // The auto-save flag and its elapsed timer are cleared before anything else, so they are
        // reset even if building the request below throws.
        AutoSave.beginAutoSaveTime = false;
        AutoSave.autoSaveCurTimer = 0;

        // Each save puts a new log record in the shared field, replacing the old one;
        // CallerStartTime and StartTime get the same moment, and the Check fields set later mark
        // each stage.
        saveHouseLogToServerRequest = new SendLogToServerRequest();
        saveHouseLogToServerRequest.MethodName = "SaveHouseLayoutSolution";
        saveHouseLogToServerRequest.CallerStartTime = DateTime.Now;
        saveHouseLogToServerRequest.StartTime = DateTime.Now;
        try
        {
            // GetSaveRoomSolutionData builds the request from the solution and client data; if it
            // throws, everything below is skipped and the catch block runs.
            SaveHouseSolutionRequestData saveParam = GetSaveRoomSolutionData(dto,clientData);
            // Example: Authority 2 sets saveParam.Authority to 2 and IntentStatus to 2; Authority
            // 0 or below leaves both as GetSaveRoomSolutionData set them.
            if (Authority > 0)
            {
                saveParam.Authority = Authority;
                saveParam.IntentStatus = 2;
            }
            saveHouseLogToServerRequest.CheckOne = DateTime.Now;
            // The serialized request is only added to the log parameters; SaveHouse gets the
            // saveParam object, not this string.
            string s = JsonConvert.SerializeObject(saveParam);
            saveHouseLogToServerRequest.Parameters = saveHouseLogToServerRequest.Parameters + " SaveHouseSolutionRequestData json : " + s;
            saveHouseLogToServerRequest.CheckTwo = DateTime.Now;

            // CheckThree is set right after CheckTwo, with no work between them.
            saveHouseLogToServerRequest.CheckThree = DateTime.Now;
            // Authority above zero selects the share path: scene images are uploaded from dto and
            // the result goes to shareHouseCallBack, whatever the current scene.
            if(Authority > 0)
            {
                //step4:上传软装 场景图片
                List<string> soulutionThumbPath = uploadSolutionFilesBySolution(dto);
                // The freshly uploaded thumbnail paths are used here, and scene1ImagePaths is
                // ignored on this path.
                SaveHouse(saveParam, soulutionThumbPath, shareHouseCallBack);
            }
            else
            {
                // Without Authority, scene 1 uploads images from dto and reports to
                // SaveSolutionCallBack; any other scene uses the caller's scene1ImagePaths, which
                // may be null by default, and reports to SaveSolutionPersonCallBack.
                if (ZFTools.IsCurrentScene(1))
                {
                    //step4:上传软装 场景图片
                    List<string> soulutionThumbPath = uploadSolutionFilesBySolution(dto);
                    SaveHouse(saveParam, soulutionThumbPath, SaveSolutionCallBack);
                }
                else
                {
                    // No upload happens on this path; the paths the caller gave are handed to
                    // SaveHouse as they are.
                    SaveHouse(saveParam, scene1ImagePaths, SaveSolutionPersonCallBack);
                }
            }
        }
        catch(Exception e)
        {
            // On an exception all three check times are set to the moment of failure, so the log
            // record shows no split between stages.
            saveHouseLogToServerRequest.CheckOne = DateTime.Now;
            saveHouseLogToServerRequest.CheckTwo = DateTime.Now;
            saveHouseLogToServerRequest.CheckThree = DateTime.Now;
            saveHouseLogToServerRequest.Parameters = saveHouseLogToServerRequest.Parameters + " SaveHouseSolutionRequestData json error : " + e.Message;
            // The local error is reported as a failed SaveRoomSolutionResponseData with the
            // "LocalCatchError : " prefix, so the callbacks handle it the same way as a rejected
            // save.
            SaveRoomSolutionResponseData errorData = new SaveRoomSolutionResponseData();
            errorData.ErrorMessage = "LocalCatchError : " + e.Message;
            errorData.IsOperationSuccess = false;
            // The callback is chosen by scene alone; even when Authority was above zero, a local
            // error goes to SaveSolutionCallBack or SaveSolutionPersonCallBack, not to
            // shareHouseCallBack.
            if (ZFTools.IsCurrentScene(1))
            {
                SaveSolutionCallBack(false, errorData);
            }
            else
            {
                SaveSolutionPersonCallBack(false, errorData);
            }
        }
    }

    /// <summary>
    /// Completion handler for saves made outside scene 1 without Authority, and for local errors
    /// raised outside scene 1.
    /// </summary>
    private void SaveSolutionPersonCallBack(bool state, SaveRoomSolutionResponseData data)
    {
        // Both the transport flag and the server's IsOperationSuccess must be true. Otherwise
        // only the error message is shown and none of the refreshes run.
        if (state && data.IsOperationSuccess == true)
        {
            // The success tip is shown for one second before the refresh steps, so it appears even
            // if a refresh below throws.
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("保存成功"), 1f);

            // Any exception in the refresh steps is swallowed: the steps after the one that threw
            // are skipped and nothing is reported.
            try
            {
                //刷新样板间
                if (UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>() != null)
                {
                    UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().CloseWithActive();
                }

                // When the save panel holds a Result, its solution details are requested again by
                // GUID, and GetCallBack uses them to set up the details view again.
                if (UIManger.Instance.OpenPanel<SaveWithSolutionPanel>() != null && UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result != null)
                {
                    pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result.GUID, GetCallBack);
                }

                //刷新个人方案
                //20200711 add
                if ((UIManger.Instance.OpenPanel<CustomDetailsPanel>() != null) && (UIManger.Instance.OpenPanel<CustomDetailsPanel>().gameObject != null) && UIManger.Instance.OpenPanel<CustomDetailsPanel>().gameObject.activeSelf == true)
                {
                    // The custom details panel is refreshed only when its object exists and is
                    // active itself; an inactive panel is not refreshed.
                    UIManger.Instance.OpenPanel<CustomDetailsPanel>().RefreshHouseLayout();
                }
                //20200520 add
                if(UIManger.Instance.OpenPanel<PersonHomePanel>() != null && UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject != null && UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>() != null)
                {
                    // The personal solution list refreshes its current page only when the home
                    // panel's solution object has a PersonSoluionPanel component.
                    UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().RefreshCurrentPage();
                }
            }
            catch (Exception)
            {

            }
        }
        else
        {
            // On failure the server or local error message is shown for three seconds, and no
            // panel is refreshed or closed.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
    }

    /// <summary>
    /// Handles the details request made after a save; state is ignored and only
    /// data.IsOperationSuccess decides the path.
    /// </summary>
    private void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            // A successful reply with no Result closes the loading panel and returns early, so the
            // close call at the end does not run a second time.
            if (data.Result == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"),2f);
                ZFTools.CloseLoadingPanel();
                return;
            }

            // The details view is set up with the fetched solution and with the ID from the save
            // panel's Result, which is read again at reply time rather than when the request was
            // made.
            UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result.ID, true);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
        // Runs on both the success-with-Result path and the failure path, so the loading panel
        // closes either way.
        ZFTools.CloseLoadingPanel();
    }


    /// <summary>
    /// 保存软装方案 回调
    /// </summary>
    /// <param name="data"></param>
    private void shareHouseCallBack(bool state, SaveRoomSolutionResponseData data)
    {
        // The loading panel is closed first, before the outcome is checked, so it closes on
        // success and on failure.
        ZFTools.CloseLoadingPanel();
        if (state && data.IsOperationSuccess == true)
        {
            // On success the share window is closed and a localized success tip is shown for three
            // seconds.
            UIBaseManger.GetWindow<ShareHousePanel>().Close();
            showAlertMessage(MultilingualController.GetLocalizationStringByKey("分享成功"),3f);
        }
        else
        {
            // On failure the share window stays open, and the tip joins the localized failure
            // text, a colon and the server's ErrorMessage.
            showAlertMessage(MultilingualController.GetLocalizationStringByKey("分享失败") + ":" + data.ErrorMessage , 3f);
        }
    }

    #endregion

}
