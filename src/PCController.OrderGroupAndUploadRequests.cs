/*
 * Sends requests to the service layer and returns each reply to the caller through a delegate. The
 * requests cover order export and deletion, Excel URLs, quotation notes and bank info, materials,
 * group favourites, uploads, layout scans and identity updates. Each public method stores the
 * caller's delegate in a field and then calls UnityToService.unityToService, passing a success
 * handler and a fail handler. When the service answers, the handler parses the JSON string with
 * Newtonsoft into that request's response type and calls the stored delegate with true or false. A
 * handler does nothing if its field is null, and a later call of the same kind replaces the
 * delegate.
 */
using LantaviaUnityShare;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Starts an export for the given order guid. The result is not returned; it reaches the
    /// delegate later through PersonaExportOrderSuccessCallback or PersonalExportOrderFailCallback.
    /// </summary>
    public void personExportOrder(string guid, personExportOrderCallback callback)
    {

        // The delegate is stored before the service call because both handlers read this field
        // when the reply comes. If personExportOrder is called again before then, the reply goes
        // to the newer delegate.
        mypersonExportOrderCallback = callback;

        UnityToService.unityToService.ExportOrder(guid, PersonaExportOrderSuccessCallback, PersonalExportOrderFailCallback);
    }
    /// <summary>
    /// Success path of the export. It parses str as ExportExcelResponsetData and passes it on with
    /// true. If no delegate is stored, nothing is parsed and the reply is dropped. userInfoStr is
    /// ignored here.
    /// </summary>
    void PersonaExportOrderSuccessCallback(string str, string userInfoStr = "")
    {

        if (mypersonExportOrderCallback != null)
        {

            ExportExcelResponsetData state = JsonConvert.DeserializeObject<ExportExcelResponsetData>(str);

            mypersonExportOrderCallback(true, state);
        }
    }
    /// <summary>
    /// Fail path of the export. The error body is parsed into the same ExportExcelResponsetData
    /// shape as a success, so the receiver can tell the two apart only by the false flag.
    /// </summary>
    void PersonalExportOrderFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportOrderCallback != null)
        {

            ExportExcelResponsetData state = JsonConvert.DeserializeObject<ExportExcelResponsetData>(str);

            mypersonExportOrderCallback(false, state);
        }
    }


    /// <summary>
    /// Asks the service for the URLs generated for the Excel order named by ExcelOrderGUID. Both
    /// outcomes arrive as GetURLsForExcelGeneratedResponseData through the two handlers below.
    /// </summary>
    public void personGetURLsForExcelGenerated(string ExcelOrderGUID, personGetURLsForExcelGeneratedCallback callback)
    {

        mypersonGetURLsForExcelGeneratedCallback = callback;

        UnityToService.unityToService.GetURLsForExcelGenerated(ExcelOrderGUID, PersonalGetURLsForExcelGeneratedSuccessCallback, PersonalGetURLsForExcelGeneratedFailCallback);
    }
    /// <summary>
    /// The success reply is parsed and forwarded with true. This handler and its fail twin are the
    /// only readers of mypersonGetURLsForExcelGeneratedCallback in this file.
    /// </summary>
    void PersonalGetURLsForExcelGeneratedSuccessCallback(string str, string userInfoStr = "")
    {

        if (mypersonGetURLsForExcelGeneratedCallback != null)
        {
            GetURLsForExcelGeneratedResponseData state = JsonConvert.DeserializeObject<GetURLsForExcelGeneratedResponseData>(str);

            mypersonGetURLsForExcelGeneratedCallback(true, state);
        }
    }
    /// <summary>
    /// The failure reply goes to the same delegate with false, so the caller writes one handler for
    /// both cases.
    /// </summary>
    void PersonalGetURLsForExcelGeneratedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForExcelGeneratedCallback != null)
        {
            GetURLsForExcelGeneratedResponseData state = JsonConvert.DeserializeObject<GetURLsForExcelGeneratedResponseData>(str);

            mypersonGetURLsForExcelGeneratedCallback(false, state);
        }
    }



    /// <summary>
    /// Deletes an order by guid. Both outcomes are reported as defaultAddData, the generic result
    /// type this file also uses for saving notes, favouriting a room solution and the identity
    /// updates.
    /// </summary>
    public void personDeleteOrder(string guid, personDeleteOrderCallback callback)
    {

        mypersonDeleteOrderCallback = callback;

        UnityToService.unityToService.DeleteOrder(guid, PersonaDeleteOrderSuccessCallback, PersonalDeleteOrderFailCallback);
    }
    /// <summary>
    /// Parses the delete reply and reports true. The bool reflects which service path fired, not
    /// any status field inside the body.
    /// </summary>
    void PersonaDeleteOrderSuccessCallback(string str, string userInfoStr = "")
    {

        if (mypersonDeleteOrderCallback != null)
        {

            defaultAddData state = JsonConvert.DeserializeObject<defaultAddData>(str);

            mypersonDeleteOrderCallback(true, state);
        }
    }
    /// <summary>
    /// Failure of the delete goes through the same parse as success, just with false.
    /// </summary>
    void PersonalDeleteOrderFailCallback(string str, string userInfoStr = "")
    {

        if (mypersonDeleteOrderCallback != null)
        {

            defaultAddData state = JsonConvert.DeserializeObject<defaultAddData>(str);

            mypersonDeleteOrderCallback(false, state);
        }
    }




    /// <summary>
    /// Takes no request data. Only the delegate is stored and the request is sent, so the result
    /// depends entirely on what the service returns for the current session.
    /// </summary>
    public void personGetQuotationOrderNoteAndBankInfo(personGetQuotationOrderNoteAndBankInfoCallback callback)
    {

        mypersonGetQuotationOrderNoteAndBankInfoCallback = callback;

        UnityToService.unityToService.GetQuotationOrderNoteAndBankInfo(PersonaGetQuotationOrderNoteAndBankInfoSuccessCallback, PersonalGetQuotationOrderNoteAndBankInfoFailCallback);
    }
    /// <summary>
    /// Parses the note and bank info reply as GetQuotationOrderNoteAndBankInfoResponseData and
    /// reports true.
    /// </summary>
    void PersonaGetQuotationOrderNoteAndBankInfoSuccessCallback(string str, string userInfoStr = "")
    {

        if (mypersonGetQuotationOrderNoteAndBankInfoCallback != null)
        {

            GetQuotationOrderNoteAndBankInfoResponseData state = JsonConvert.DeserializeObject<GetQuotationOrderNoteAndBankInfoResponseData>(str);

            mypersonGetQuotationOrderNoteAndBankInfoCallback(true, state);
        }
    }
    /// <summary>
    /// The failure body is parsed into the same response type and reported with false.
    /// </summary>
    void PersonalGetQuotationOrderNoteAndBankInfoFailCallback(string str, string userInfoStr = "")
    {

        if (mypersonGetQuotationOrderNoteAndBankInfoCallback != null)
        {

            GetQuotationOrderNoteAndBankInfoResponseData state = JsonConvert.DeserializeObject<GetQuotationOrderNoteAndBankInfoResponseData>(str);

            mypersonGetQuotationOrderNoteAndBankInfoCallback(false, state);
        }
    }


    /// <summary>
    /// Saves quotation notes and bank entries. updateCompany and both lists are handed straight to
    /// SaveQuotationOrderNoteAndBankInfo, and the outcome returns as defaultAddData.
    /// </summary>
    public void personSaveQuotationOrderNoteAndBankInfo(
        bool updateCompany, 
        List<string> Notes,
        List<OrderNoteAndBankInfoBanks> Banks,
        
        personSaveQuotationOrderNoteAndBankInfoCallback callback)
    {

        mypersonSaveQuotationOrderNoteAndBankInfoCallback = callback;

        UnityToService.unityToService.SaveQuotationOrderNoteAndBankInfo(
            updateCompany,
            Notes,
            Banks,
            PersonaSaveQuotationOrderNoteAndBankInfoSuccessCallback, PersonalSaveQuotationOrderNoteAndBankInfoFailCallback);
    }
    /// <summary>
    /// Success of the save is reported with true and the parsed defaultAddData.
    /// </summary>
    void PersonaSaveQuotationOrderNoteAndBankInfoSuccessCallback(string str, string userInfoStr = "")
    {

        if (mypersonSaveQuotationOrderNoteAndBankInfoCallback != null)
        {

            defaultAddData state = JsonConvert.DeserializeObject<defaultAddData>(str);

            mypersonSaveQuotationOrderNoteAndBankInfoCallback(true, state);
        }
    }
    /// <summary>
    /// Failure of the save is reported with false and the same result type.
    /// </summary>
    void PersonalSaveQuotationOrderNoteAndBankInfoFailCallback(string str, string userInfoStr = "")
    {

        if (mypersonSaveQuotationOrderNoteAndBankInfoCallback != null)
        {

            defaultAddData state = JsonConvert.DeserializeObject<defaultAddData>(str);

            mypersonSaveQuotationOrderNoteAndBankInfoCallback(false, state);
        }
    }

    /// <summary>
    /// Requests the customer order PPT template with no arguments. Unlike most pairs here, both
    /// handler names start with "Person".
    /// </summary>
    public void personGetCustomerOrderTemplatePPT(personGetCustomerOrderTemplatePPTCallback callback)
    {

        mypersonGetCustomerOrderTemplatePPTCallback = callback;

        UnityToService.unityToService.GetCustomerOrderTemplatePPT(PersonGetCustomerOrderTemplatePPTSuccessCallback, PersonGetCustomerOrderTemplatePPTFailCallback);
    }
    /// <summary>
    /// Parses the template reply as GetCustomerOrderTemplatePPTResultData and reports true.
    /// </summary>
    void PersonGetCustomerOrderTemplatePPTSuccessCallback(string str, string userInfoStr = "")
    {

        if (mypersonGetCustomerOrderTemplatePPTCallback != null)
        {

            GetCustomerOrderTemplatePPTResultData state = JsonConvert.DeserializeObject<GetCustomerOrderTemplatePPTResultData>(str);

            mypersonGetCustomerOrderTemplatePPTCallback(true, state);
        }
    }
    /// <summary>
    /// The failure body is parsed the same way and reported with false.
    /// </summary>
    void PersonGetCustomerOrderTemplatePPTFailCallback(string str, string userInfoStr = "")
    {

        if (mypersonGetCustomerOrderTemplatePPTCallback != null)
        {

            GetCustomerOrderTemplatePPTResultData state = JsonConvert.DeserializeObject<GetCustomerOrderTemplatePPTResultData>(str);

            mypersonGetCustomerOrderTemplatePPTCallback(false, state);
        }
    }


    public void GetClientMenuData()
    {

    }

    /// <summary>
    /// Decides success from data.IsOperationSuccess, not from the state flag. On success, the whole
    /// response object, status fields included, is serialized back to JSON and handed to
    /// ZFTools.SaveLeftMenuTxt. Otherwise the ErrorMessage is shown through AlertGlobalTipPanel and
    /// nothing is saved.
    /// </summary>
    private void Callback(bool state, GetClientMeunMateResponseData data)
    {

        if (data.IsOperationSuccess)
        {


            ZFTools.SaveLeftMenuTxt(JsonConvert.SerializeObject(data));
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            return;
        }




    }
    /// <summary>
    /// 获取小区名称
    /// </summary>
    /// <param name="names"></param>
    /// <param name="country"></param>
    /// <param name="callBack"></param>

    public void personalCommunityNames(string names, string country, PersonGetSELVELORCommunityCallBack callBack)
    {


        // names and country are forwarded to GetSELVELORCommunityNames, and the reply arrives as
        // GetCommunityReponseResultData.
        myPersonGetSELVELORCommunityCallBack = callBack;

        UnityToService.unityToService.GetSELVELORCommunityNames(names, country, PersonalGetSELVELORCommunitySuccessCallback, PersonalGetSELVELORCommunityFailCallback);
    }

    /// <summary>
    /// This handler is public, unlike most in this file. Other code can therefore call it with a
    /// JSON string and feed the stored delegate directly.
    /// </summary>
    public void PersonalGetSELVELORCommunitySuccessCallback(string str, string userInfoStr = "")
    {

        if (myPersonGetSELVELORCommunityCallBack != null)
        {
            GetCommunityReponseResultData data = JsonConvert.DeserializeObject<GetCommunityReponseResultData>(str);


            myPersonGetSELVELORCommunityCallBack(true, data);
        }
    }
    /// <summary>
    /// A public fail handler with the same parsing as the success one; it passes false.
    /// </summary>
    public void PersonalGetSELVELORCommunityFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSELVELORCommunityCallBack != null)
        {
            GetCommunityReponseResultData data = JsonConvert.DeserializeObject<GetCommunityReponseResultData>(str);


            myPersonGetSELVELORCommunityCallBack(false, data);
        }
    }
    /// <summary>
    /// 获取可匹配的JSon数据
    /// </summary>
    /// <param name="callBack"></param>
    public void personalSolutionJson(string names, string commitePos, int index, int pagesize, PersonGetSolutionCallBack callBack)
    {

        // names, commitePos, index and pagesize are forwarded unchanged. How paging is counted is
        // decided by GetSELVELORSolutionJsonData, not here.
        myPersonGetSolutionCallBack = callBack;

        UnityToService.unityToService.GetSELVELORSolutionJsonData(names, commitePos, index, pagesize, PersonalSolutionJsonSuccessCallback, PersonalSolutionJsonFailCallback);
    }

    /// <summary>
    /// Parses the reply as SolutionJsonsReponseResultData and reports true. It is public like the
    /// community handlers.
    /// </summary>
    public void PersonalSolutionJsonSuccessCallback(string str, string userInfoStr = "")
    {

        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData data = JsonConvert.DeserializeObject<SolutionJsonsReponseResultData>(str);


            myPersonGetSolutionCallBack(true, data);
        }



    }
    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    public void PersonalSolutionJsonFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData data = JsonConvert.DeserializeObject<SolutionJsonsReponseResultData>(str);


            myPersonGetSolutionCallBack(false, data);
        }
    }

    /// <summary>
    /// 获取搜索的结果
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callBack"></param>
    public void personGetProductSummaries(GetProductsRequestData data, PersonGetProdcutSummaCallBack callBack, string userInfoStr = "")
    {

        // The userInfoStr given here goes to the service as an extra argument. The handlers then
        // copy their own userInfoStr parameter onto the response, so the value that reaches the
        // delegate is whatever the service passes back.
        myPersonGetProdcutSummaCallBack = callBack;

        UnityToService.unityToService.GetProductSummaries(data, PersonalProuctSummaSuccessCallback, PersonalProductSummaFailCallback, userInfoStr);


    }

    /// <summary>
    /// Adds a prefix to any service error so the receiver knows which request failed. For example,
    /// an ErrorMessage of "timeout" becomes "GetProductSummaries :timeout".
    /// </summary>
    public void PersonalProuctSummaSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetProdcutSummaCallBack != null)
        {
            ProductSummariesReponseData data = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            // Only a non-empty message gets the prefix. A null or empty ErrorMessage stays as it
            // was, so receivers that test it with IsNullOrEmpty still see no error.
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductSummaries :" + data.ErrorMessage;
            }
            
            // This is set after parsing, so it overwrites any userInfoStr that came inside the
            // JSON body.
            data.userInfoStr = userInfoStr;
            myPersonGetProdcutSummaCallBack(true, data);
        }
    }
    /// <summary>
    /// The fail path applies the same prefix and the same userInfoStr copy as the success path, so
    /// both produce the same shape and differ only in the flag.
    /// </summary>
    public void PersonalProductSummaFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetProdcutSummaCallBack != null)
        {
            ProductSummariesReponseData data = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductSummaries :" + data.ErrorMessage;
            }

            data.userInfoStr = userInfoStr;
            myPersonGetProdcutSummaCallBack(false, data);
        }
    }

    /// <summary>
    /// //获取商品材质
    /// </summary>
    /// <param name="ProductID"></param>
    /// <param name="MaterialCategoryID"></param>
    /// <param name="callBack"></param>
    public void personGetMaterialCategories(long? ProductID, int MaterialCategoryID, PersonGetMaterialCategoriesCallBack callBack, bool displayall = false)
    {
        // ProductID may be null. It is forwarded with MaterialCategoryID and displayall, which
        // defaults to false when the caller leaves it out.
        myPersonGetMaterialCategoriesCallBack = callBack;
        UnityToService.unityToService.GetMaterialCategory(ProductID, MaterialCategoryID, PersonalGetMaterialCategorySuccessCallback, PersonalGetMaterialCategoryFailCallback, displayall);
    }

    /// <summary>
    /// Parses the reply as MaterialCategoryReponseResultData and reports true.
    /// </summary>
    void PersonalGetMaterialCategorySuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData data = JsonConvert.DeserializeObject<MaterialCategoryReponseResultData>(str);

            myPersonGetMaterialCategoriesCallBack(true, data);
        }
    }
    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void PersonalGetMaterialCategoryFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData data = JsonConvert.DeserializeObject<MaterialCategoryReponseResultData>(str);

            myPersonGetMaterialCategoriesCallBack(false, data);
        }
    }


    /// <summary>
    /// 根据MaterialCategoryID获取对应的材质
    /// </summary>
    /// <param name="categoryID"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <param name="callBack"></param>
    public void personGetMaterials(int categoryID, int pageIndex, int pageSize, int type, string searchchar, PersonMaterialCallBack callBack)
    {

        // categoryID, pageIndex, pageSize, type and searchchar go to GetMaterialByCategoryID in
        // this order. Nothing is checked or filtered on this side.
        myPersonMaterialCallBack = callBack;

        UnityToService.unityToService.GetMaterialByCategoryID(categoryID, pageIndex, pageSize, type, searchchar, PersonalMaterialsSuccessCallback, PersonalMaterialsFailCallback);
    }

    /// <summary>
    /// Parses the material page as MaterialsReponseResultData and reports true.
    /// </summary>
    void PersonalMaterialsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData data = JsonConvert.DeserializeObject<MaterialsReponseResultData>(str);

            myPersonMaterialCallBack(true, data);
        }
    }
    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void PersonalMaterialsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData data = JsonConvert.DeserializeObject<MaterialsReponseResultData>(str);

            myPersonMaterialCallBack(false, data);
        }
    }

    /// <summary>
    /// 获取方案集一级目录
    /// </summary>
    /// <param name="callBack"></param>
    public void GetGroupCategories(GetGroupCategoriesCallBack callBack)
    {

        // Needs no arguments. The delegate is stored, then the top-level category request is sent.
        myGetGroupCategoriesCallBack = callBack;

        UnityToService.unityToService.GetGroupCategories(GetGroupCategoriesSuccessCallback, GetGroupCategoriesFailCallback);
    }

    /// <summary>
    /// Parses the reply as GetGroupCategoriesReponseResultData and reports true.
    /// </summary>
    void GetGroupCategoriesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myGetGroupCategoriesCallBack != null)
        {
            GetGroupCategoriesReponseResultData data = JsonConvert.DeserializeObject<GetGroupCategoriesReponseResultData>(str);

            myGetGroupCategoriesCallBack(true, data);
        }
    }
    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void GetGroupCategoriesFailCallback(string str, string userInfoStr = "")
    {
        if (myGetGroupCategoriesCallBack != null)
        {
            GetGroupCategoriesReponseResultData data = JsonConvert.DeserializeObject<GetGroupCategoriesReponseResultData>(str);

            myGetGroupCategoriesCallBack(false, data);
        }
    }






    /// <summary>
    /// 添加收藏方案集
    /// </summary>
    /// <param name="data"></param>
    /// <param name="keys"></param>
    /// <param name="callBack"></param>
    public void personFavrioutGroups(RequestFavoriteGroupsData data, List<string> keys, PersonFavrioutGroupsCallBack callBack)
    {

        // The request object and the keys list are both passed to AddCustomerFavoriteGroup_iPad.
        // The reply comes back as FavoriteGroupsReponseResultData.
        myPersonFavrioutGroupsCallBack = callBack;

        UnityToService.unityToService.AddCustomerFavoriteGroup_iPad(data, keys, PersonalFavrioutGroupsSuccessCallback, PersonalFavrioutGroupsFailCallback);
    }

    /// <summary>
    /// Reports the parsed favourite result with true.
    /// </summary>
    void PersonalFavrioutGroupsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupsCallBack != null)
        {
            FavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<FavoriteGroupsReponseResultData>(str);

            myPersonFavrioutGroupsCallBack(true, data);
        }
    }
    /// <summary>
    /// Reports the parsed failure body with false.
    /// </summary>
    void PersonalFavrioutGroupsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupsCallBack != null)
        {
            FavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<FavoriteGroupsReponseResultData>(str);

            myPersonFavrioutGroupsCallBack(false, data);
        }
    }



    /// <summary>
    /// //移除方案集
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="callBack"></param>
    public void personRemoveFavrioutGroups(string guid, PersonRemoveFavrioutGroupsCallBack callBack)
    {

        // Removes a favourite group by guid. The reply type is RemoveFavoriteReponseResulteData,
        // not the generic defaultAddData.
        myPersonRemoveFavrioutGroupsCallBack = callBack;


        UnityToService.unityToService.RemoveFavrioutGroups(guid, PersonalRemoveFavrioutGroupsSuccessCallback, PersonalRemoveFavrioutGroupsFailCallback);
    }

    /// <summary>
    /// Parses the removal reply and reports true.
    /// </summary>
    void PersonalRemoveFavrioutGroupsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonRemoveFavrioutGroupsCallBack != null)
        {
            RemoveFavoriteReponseResulteData data = JsonConvert.DeserializeObject<RemoveFavoriteReponseResulteData>(str);

            myPersonRemoveFavrioutGroupsCallBack(true, data);
        }
    }
    /// <summary>
    /// The failure body goes through the same parse and is reported with false.
    /// </summary>
    void PersonalRemoveFavrioutGroupsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonRemoveFavrioutGroupsCallBack != null)
        {
            RemoveFavoriteReponseResulteData data = JsonConvert.DeserializeObject<RemoveFavoriteReponseResulteData>(str);

            myPersonRemoveFavrioutGroupsCallBack(false, data);
        }
    }

    /// <summary>
    /// 获取喜爱的所有方案集
    /// </summary>
    /// <param name="index"></param>
    /// <param name="callBack"></param>
    public void personFavriouAllGroups(int index, PersonFavrioutAllGroupsCallBack callBack)
    {

        // Only index is forwarded to GetMyFavoriteList. Any page size is left to the service.
        myPersonFavrioutAllGroupsCallBack = callBack;

        UnityToService.unityToService.GetMyFavoriteList(index, PersonalFavrioutAllGroupsSuccessCallback, PersonalFavrioutAllGroupsFailCallback);
    }

    /// <summary>
    /// Like the product summary handlers, it copies userInfoStr onto the parsed result before
    /// calling the delegate. It adds no error prefix.
    /// </summary>
    void PersonalFavrioutAllGroupsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutAllGroupsCallBack != null)
        {
            GetFavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<GetFavoriteGroupsReponseResultData>(str);
            data.userInfoStr = userInfoStr;
            myPersonFavrioutAllGroupsCallBack(true, data);
        }
    }
    /// <summary>
    /// The fail path also copies userInfoStr, so both outcomes carry the same tag.
    /// </summary>
    void PersonalFavrioutAllGroupsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutAllGroupsCallBack != null)
        {
            GetFavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<GetFavoriteGroupsReponseResultData>(str);
            data.userInfoStr = userInfoStr;
            myPersonFavrioutAllGroupsCallBack(false, data);
        }
    }


    /// <summary>
    /// 收藏方案
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="favrioutState"></param>
    /// <param name="callBack"></param>
    public void personFavrioutRoomSolution(string guid, bool favrioutState, PersonFavrioutRoomSolutionCallBack callBack)
    {

        // One service method handles both values of favrioutState. The bool is forwarded as given,
        // and the result comes back as defaultAddData either way.
        myPersonFavrioutRoomSolutionCallBack = callBack;

        UnityToService.unityToService.RoomSolutionFavriout(guid, favrioutState, PersonalFavrioutRoomSolutionSuccessCallback, PersonalFavrioutRoomSolutionFailCallback);
    }

    /// <summary>
    /// Reports the parsed defaultAddData with true.
    /// </summary>
    void PersonalFavrioutRoomSolutionSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutRoomSolutionCallBack != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonFavrioutRoomSolutionCallBack(true, data);
        }
    }
    /// <summary>
    /// Reports the parsed failure body with false.
    /// </summary>
    void PersonalFavrioutRoomSolutionFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutRoomSolutionCallBack != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonFavrioutRoomSolutionCallBack(false, data);
        }
    }


    /// <summary>
    /// 获取客户上传的图片
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="pageNum"></param>
    /// <param name="pageSize"></param>
    /// <param name="callBack"></param>
    public void getCustomerUploadImages(int customerID, int pageNum, int pageSize, PersonGetCustomerUploadImagesCallBack callBack)
    {

        // customerID, pageNum and pageSize are forwarded unchanged to GetCustomerUploadImages.
        myPersonGetCustomerUploadImagesCallBack = callBack;

        UnityToService.unityToService.GetCustomerUploadImages(customerID, pageNum, pageSize, GetCustomerUploadImagesSuccessCallback, GetCustomerUploadImagesFailCallback);
    }
    /// <summary>
    /// Parses the reply as GetCustomerUploadData and reports true.
    /// </summary>
    void GetCustomerUploadImagesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerUploadImagesCallBack != null)
        {
            GetCustomerUploadData data = JsonConvert.DeserializeObject<GetCustomerUploadData>(str);

            myPersonGetCustomerUploadImagesCallBack(true, data);
        }
    }

    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void GetCustomerUploadImagesFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerUploadImagesCallBack != null)
        {
            GetCustomerUploadData data = JsonConvert.DeserializeObject<GetCustomerUploadData>(str);

            myPersonGetCustomerUploadImagesCallBack(false, data);
        }
    }

    /// <summary>
    /// 获取配置清单的图片，logo数组
    /// </summary>
    /// <param name="callBack"></param>
    public void personCompanyLogos(PersonCompanyLogosCallBack callBack)
    {



        // Needs no request data. Only the delegate is kept, for the logo reply.
        myPersonCompanyLogosCallBack = callBack;

        UnityToService.unityToService.CompanyLogosService(PersonalCompanyLogosSuccessCallback, PersonalCompanyLogosFailCallback);
    }

    /// <summary>
    /// Parses the reply as CompanyMiniLogosReponseResultData and reports true.
    /// </summary>
    void PersonalCompanyLogosSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonCompanyLogosCallBack != null)
        {
            CompanyMiniLogosReponseResultData data = JsonConvert.DeserializeObject<CompanyMiniLogosReponseResultData>(str);

            myPersonCompanyLogosCallBack(true, data);
        }
    }
    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void PersonalCompanyLogosFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonCompanyLogosCallBack != null)
        {
            CompanyMiniLogosReponseResultData data = JsonConvert.DeserializeObject<CompanyMiniLogosReponseResultData>(str);

            myPersonCompanyLogosCallBack(false, data);
        }
    }

    /// <summary>
    /// /获取方案集的详情
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="callBack"></param>
    public void personGroupsDetail(string guid, PersonFavrioutGroupDetailCallBack callBack)
    {
        // personGroupsDetail and personGroupsDetailOnline write this same field and share one pair
        // of handlers. A call to either one replaces the delegate set by the other.
        myPersonFavrioutGroupDetailCallBack = callBack;

        UnityToService.unityToService.GroupDetailService(guid, PersonalGroupsDetailSuccessCallback, PersonalGroupsDetailFailCallback);
    }

    /// <summary>
    /// Differs from personGroupsDetail only in calling GroupDetailOnlineService. The reply type and
    /// handlers are the same.
    /// </summary>
    public void personGroupsDetailOnline(string guid, PersonFavrioutGroupDetailCallBack callBack)
    {
        myPersonFavrioutGroupDetailCallBack = callBack;

        UnityToService.unityToService.GroupDetailOnlineService(guid, PersonalGroupsDetailSuccessCallback, PersonalGroupsDetailFailCallback);
    }

    /// <summary>
    /// Serves both detail requests. Nothing in the parsed FavrioutGroupsDetailReponseData tells
    /// which of the two service calls produced it.
    /// </summary>
    void PersonalGroupsDetailSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupDetailCallBack != null)
        {
            FavrioutGroupsDetailReponseData data = JsonConvert.DeserializeObject<FavrioutGroupsDetailReponseData>(str);

            myPersonFavrioutGroupDetailCallBack(true, data);
        }
    }

    /// <summary>
    /// Failure of either detail request lands here and is reported with false.
    /// </summary>
    void PersonalGroupsDetailFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupDetailCallBack != null)
        {

            FavrioutGroupsDetailReponseData data = JsonConvert.DeserializeObject<FavrioutGroupsDetailReponseData>(str);

            myPersonFavrioutGroupDetailCallBack(false, data);
        }
    }



    /// <summary>
    ///  获取方案图解析操作
    /// </summary>
    /// <param name="path"></param>
    /// <param name="scanType"></param>
    /// <param name="callBack"></param>
    public void personScanHouseLayoutDiagram(string path, int scanType, PersonScanHouseLayoutDiagramCallBack callBack)
    {

        // path and scanType are forwarded to ScanHouseLayoutDiagramService. The result arrives as
        // ScanCoreHouseLayoutDiagramReponseData.
        myPersonScanHouseLayoutDiagramCallBack = callBack;

        UnityToService.unityToService.ScanHouseLayoutDiagramService(path, scanType, PersonalScanHouseLayoutDiagramSuccessCallback, PersonalScanHouseLayoutDiagramFailCallback);
    }

    /// <summary>
    /// Parses the scan result and reports true.
    /// </summary>
    void PersonalScanHouseLayoutDiagramSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonScanHouseLayoutDiagramCallBack != null)
        {
            ScanCoreHouseLayoutDiagramReponseData data = JsonConvert.DeserializeObject<ScanCoreHouseLayoutDiagramReponseData>(str);

            myPersonScanHouseLayoutDiagramCallBack(true, data);
        }
    }

    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void PersonalScanHouseLayoutDiagramFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonScanHouseLayoutDiagramCallBack != null)
        {
            ScanCoreHouseLayoutDiagramReponseData data = JsonConvert.DeserializeObject<ScanCoreHouseLayoutDiagramReponseData>(str);

            myPersonScanHouseLayoutDiagramCallBack(false, data);
        }
    }










    /// <summary>
    /// url and name go to UploadFiles. The reply, parsed as UploadFilesReponseData, is what the
    /// caller receives.
    /// </summary>
    public void personUploadFiles(string url, string name, PersonUploadFilesCallBack callBack)
    {

        myPersonUploadFilesCallBack = callBack;

        UnityToService.unityToService.UploadFiles(url, name, PersonalUploadFilesSuccessCallback, PersonalUploadFilesFailCallback);
    }


    /// <summary>
    /// Parses the upload reply and reports true.
    /// </summary>
    void PersonalUploadFilesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData data = JsonConvert.DeserializeObject<UploadFilesReponseData>(str);

            myPersonUploadFilesCallBack(true, data);
        }
    }
    /// <summary>
    /// The failure body is parsed into the same type and reported with false.
    /// </summary>
    void PersonalUploadFilesFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData data = JsonConvert.DeserializeObject<UploadFilesReponseData>(str);

            myPersonUploadFilesCallBack(false, data);
        }
    }


    /// <summary>
    /// Sends a DWG url for conversion through IdentifyLayoutDwgToDxf. The result is parsed as
    /// IdentifyLayoutDwgToDxfReponseData.
    /// </summary>
    public void personIdentifyLayoutDwgToDxf(string url, IdentifyLayoutDwgToDxfCallBack callBack)
    {
        myIdentifyLayoutDwgToDxfCallBack = callBack;

        UnityToService.unityToService.IdentifyLayoutDwgToDxf(url, PersonIdentifyLayoutDwgToDxfSuccessCallback, PersonIdentifyLayoutDwgToDxfFailCallback);
    }



    /// <summary>
    /// Reports the parsed conversion reply with true.
    /// </summary>
    void PersonIdentifyLayoutDwgToDxfSuccessCallback(string str, string userInfoStr = "")
    {
        if (myIdentifyLayoutDwgToDxfCallBack != null)
        {
            IdentifyLayoutDwgToDxfReponseData data = JsonConvert.DeserializeObject<IdentifyLayoutDwgToDxfReponseData>(str);

            myIdentifyLayoutDwgToDxfCallBack(true, data);
        }
    }
    /// <summary>
    /// Reports the parsed failure body with false.
    /// </summary>
    void PersonIdentifyLayoutDwgToDxfFailCallback(string str, string userInfoStr = "")
    {
        if (myIdentifyLayoutDwgToDxfCallBack != null)
        {

            IdentifyLayoutDwgToDxfReponseData data = JsonConvert.DeserializeObject<IdentifyLayoutDwgToDxfReponseData>(str);

            myIdentifyLayoutDwgToDxfCallBack(false, data);
        }
    }

    /// <summary>
    /// 选择客户的职能
    /// </summary>
    /// <param name="callBack"></param>
    public void personIdentityType(int type, PersonIdentityType callBack)
    {
        // The numeric type is forwarded to UpdateCustomerIdentity as given. No range is checked
        // here.
        myPersonIdentityType = callBack;

        UnityToService.unityToService.UpdateCustomerIdentity(type, PersonalIdentityTypeSuccessCallback, PersonalIdentityTypeFailCallback);
    }
    /// <summary>
    /// Parses the identity update reply as defaultAddData and reports true.
    /// </summary>
    void PersonalIdentityTypeSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityType != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonIdentityType(true, data);
        }
    }

    /// <summary>
    /// Reports a failed identity update with the same result type and false.
    /// </summary>
    void PersonalIdentityTypeFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityType != null)
        {

            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonIdentityType(false, data);
        }
    }


    /// <summary>
    /// Sends the address text to UpdateIndentityAddressDetail. It has its own delegate field,
    /// separate from the type and name updates.
    /// </summary>
    public void personIdentityAddress(string address, PersonIdentityTypeAddress callBack)
    {
        myPersonIdentityTypeAddress = callBack;

        UnityToService.unityToService.UpdateIndentityAddressDetail(address, PersonalIdentityAddressSuccessCallback, PersonalIdentityAddressFailCallback);
    }

    /// <summary>
    /// Reports a successful address update with the parsed defaultAddData.
    /// </summary>
    void PersonalIdentityAddressSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeAddress != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonIdentityTypeAddress(true, data);
        }
    }

    /// <summary>
    /// Reports a failed address update with false.
    /// </summary>
    void PersonalIdentityAddressFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeAddress != null)
        {

            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonIdentityTypeAddress(false, data);
        }
    }

    /// <summary>
    /// Sends the name to UpdateIndentityName. The three identity calls can run side by side without
    /// replacing each other's delegates.
    /// </summary>
    public void personIdentityName(string name, PersonIdentityTypeName callBack)
    {
        myPersonIdentityTypeName = callBack;

        UnityToService.unityToService.UpdateIndentityName(name, PersonalIdentityNameSuccessCallback, PersonalIdentityNameFailCallback);
    }

    /// <summary>
    /// Parses the name update reply as defaultAddData and reports true.
    /// </summary>
    void PersonalIdentityNameSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeName != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonIdentityTypeName(true, data);
        }
    }

    /// <summary>
    /// The failure body goes through the same parse and is reported with false.
    /// </summary>
    void PersonalIdentityNameFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeName != null)
        {

            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);

            myPersonIdentityTypeName(false, data);
        }
    }



}
