/*
 * Turns raw JSON replies from account, product, layout, license, image, reminder and category
 * requests into typed results delivered through delegates. Each public entry method records the
 * caller's delegate (in a per-request field, or for coin history in a dictionary entry) and then
 * asks UnityToService.unityToService to run the request, handing it a private success handler and
 * a private failure handler. The handlers deserialize the reply string with Newtonsoft.Json into
 * the request's result type and invoke the recorded delegate with true from the success handler
 * and false from the failure handler. A handler reads its field only when the reply arrives, so a
 * second call of the same kind replaces the listener for any reply that lands after it. Some
 * product handlers also prefix ErrorMessage with a request name and copy userInfoStr onto the
 * result before passing it on.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game.Account;
using Game.EnableCoinCost;
using Game.EventTracking;
using Game.Inventory;
using Game.New;
using Game.ProductCatalog;
using Game.ProductDesign;
using Game.Run;
using Game.ToolBarCharacter;
using Newtonsoft.Json;
using Service;
using UI;
using UI.AppHomePage;
using UI.HomePage;
using UI.MyCompany.Reminder;
using UI.MyCompany.Reminder.ReminderItem;
using UI.SimpleHomePage;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Failure handler for the customer mini-products request, reporting false to whatever delegate
    /// mypersonGetCustomerMiniProductsCallback holds; if that field is null the reply is dropped
    /// without being parsed.
    /// </summary>
    private void PersonalGetCustomerMiniProductsFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerMiniProductsCallback != null)
        {
            // The mini-products reply shares GetProductDetailsResponseData with the other product
            // queries, so callers can handle all of them with one result type.
            GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            // A non-empty message is prefixed so the caller can see which request failed, for
            // example "not found" becomes "GetCustomerMiniProductsOnline :not found"; a null or
            // empty message is left as is, so an IsNullOrEmpty test on it still works.
            if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage))
            {
                productDetailsResponseData.ErrorMessage = "GetCustomerMiniProductsOnline :" + productDetailsResponseData.ErrorMessage;
            }
            // The service layer's userInfoStr travels back on the result object; when the service
            // passes none it is the empty-string default.
            productDetailsResponseData.userInfoStr = userInfoStr;
            mypersonGetCustomerMiniProductsCallback(false, productDetailsResponseData);
        }
    }
    #region 获取Products


    /// <summary>
    /// success is true only when the service invoked the success handler, while data is the parsed
    /// body on both paths, so a failed call can still carry the server's ErrorMessage.
    /// </summary>
    public delegate void personGetProductsCallback(bool success, GetProductDetailsResponseData data);
    /// <summary>
    /// Only one products listener exists at a time: this assignment overwrites the previous one, so
    /// an earlier product query whose reply arrives after this point reports to this callback
    /// instead.
    /// </summary>
    public void personGetProducts(GetProductsRequestData data, personGetProductsCallback callback)
    {
        mypersonGetProductsCallback = callback;
        UnityToService.unityToService.personGetProductsOnlineService(data, PersonalGeProductsSuccessCallback, PersonalGeProductsFailedCallback);
    }

    /// <summary>
    /// str is the raw JSON reply body; the handler does nothing when no listener is registered.
    /// </summary>
    private void PersonalGeProductsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsCallback != null)
        {
            GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            // A reply routed to the success path can still contain an ErrorMessage, which gets the
            // same prefix as on failure, e.g. "timeout" becomes "GetProducts :timeout".
            if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage))
            {
                productDetailsResponseData.ErrorMessage = "GetProducts :" + productDetailsResponseData.ErrorMessage;
            }
            // Copying userInfoStr here lets the caller read it from the data it already receives,
            // since the delegate has no separate parameter for it.
            productDetailsResponseData.userInfoStr = userInfoStr;
            mypersonGetProductsCallback(true, productDetailsResponseData);
        }
    }

    /// <summary>
    /// Mirror of the success handler, differing only in passing false to the listener.
    /// </summary>
    private void PersonalGeProductsFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsCallback != null)
        {
            GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage))
            {
                productDetailsResponseData.ErrorMessage = "GetProducts :" + productDetailsResponseData.ErrorMessage;
            }
            productDetailsResponseData.userInfoStr = userInfoStr;
            mypersonGetProductsCallback(false, productDetailsResponseData);
        }
    }
    #endregion

    #region ExecutionLog

    /// <summary>
    /// Execution-log start and end each have their own delegate type and callback field, so a
    /// pending start and a pending end do not overwrite each other's listener.
    /// </summary>
    public delegate void personExecutionLogStartCallback(bool success, ExecutionLogStartResponseResultData data);
    /// <summary>
    /// Takes no request payload, only the listener; a second start call before the first reply
    /// replaces the registered listener.
    /// </summary>
    public void personExecutionLogStart(personExecutionLogStartCallback callback)
    {
        mypersonExecutionLogStartCallback = callback;
        UnityToService.unityToService.ExecutionLogStartService(PersonalExecutionLogStartSuccessCallback, PersonalExecutionLogStartFailedCallback);
    }
    /// <summary>
    /// Unlike the product handlers, this pair adds no ErrorMessage prefix and ignores userInfoStr,
    /// passing the parsed body straight to the listener.
    /// </summary>
    private void PersonalExecutionLogStartSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogStartCallback != null)
        {
            ExecutionLogStartResponseResultData executionLogStartResponseResultData = JsonConvert.DeserializeObject<ExecutionLogStartResponseResultData>(str);
            mypersonExecutionLogStartCallback(true, executionLogStartResponseResultData);
        }
    }

    /// <summary>
    /// Same parsing as the success path; a reply body of JSON null reaches the listener as null
    /// data.
    /// </summary>
    private void PersonalExecutionLogStartFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogStartCallback != null)
        {
            ExecutionLogStartResponseResultData executionLogStartResponseResultData = JsonConvert.DeserializeObject<ExecutionLogStartResponseResultData>(str);
            mypersonExecutionLogStartCallback(false, executionLogStartResponseResultData);
        }
    }
    public delegate void personExecutionLogEndCallback(bool success, ExecutionLogEndResponseResultData data);
    /// <summary>
    /// ID is forwarded unchanged to ExecutionLogEndService; this method does not check it against
    /// any earlier start reply.
    /// </summary>
    public void personExecutionLogEnd(int ID, personExecutionLogEndCallback callback)
    {
        mypersonExecutionLogEndCallback = callback;
        UnityToService.unityToService.ExecutionLogEndService(ID, PersonalExecutionLogEndSuccessCallback, PersonalExecutionLogEndFailedCallback);
    }
    /// <summary>
    /// The parsed value is ExecutionLogEndResponseResultData despite its local name; userInfoStr is
    /// accepted to match the service's handler shape but not used.
    /// </summary>
    private void PersonalExecutionLogEndSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogEndCallback != null)
        {
            ExecutionLogEndResponseResultData executionLogStartResponseResultData = JsonConvert.DeserializeObject<ExecutionLogEndResponseResultData>(str);
            mypersonExecutionLogEndCallback(true, executionLogStartResponseResultData);
        }
    }

    /// <summary>
    /// Failure path of the end request, reporting false with whatever body the service returned.
    /// </summary>
    private void PersonalExecutionLogEndFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogEndCallback != null)
        {
            ExecutionLogEndResponseResultData executionLogStartResponseResultData = JsonConvert.DeserializeObject<ExecutionLogEndResponseResultData>(str);
            mypersonExecutionLogEndCallback(false, executionLogStartResponseResultData);
        }
    }

    #endregion
    // 获取GetProuductByImage
    #region GetProductsByImage


    public delegate void personGetProductsByImageCallback(bool success, GetProductDetailsResponseData data);
    /// <summary>
    /// Image-based product search; the listener field is separate from the plain products one, so
    /// both searches can be pending with their own callbacks.
    /// </summary>
    public void personGetProductsByImage(GetProductsByImageRequestData data, personGetProductsByImageCallback callback)
    {
        mypersonGetProductsByImageCallback = callback;
        UnityToService.unityToService.personGetProductsByImageOnlineService(data, this.personGetProductsByImageSuccessCallback, this.personGetProductsByImageFailedCallback);
    }

    /// <summary>
    /// This pair uses the same "GetProducts :" prefix as personGetProducts, so a prefixed message
    /// alone does not show which of the two searches produced it.
    /// </summary>
    private void personGetProductsByImageSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsByImageCallback != null)
        {
            GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage))
            {
                productDetailsResponseData.ErrorMessage = "GetProducts :" + productDetailsResponseData.ErrorMessage;
            }
            // As with the other product queries, the service's userInfoStr is stored on the result
            // before the listener sees it.
            productDetailsResponseData.userInfoStr = userInfoStr;
            mypersonGetProductsByImageCallback(true, productDetailsResponseData);
        }
    }

    /// <summary>
    /// Failure counterpart, identical apart from passing false.
    /// </summary>
    private void personGetProductsByImageFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsByImageCallback != null)
        {
            GetProductDetailsResponseData productDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(productDetailsResponseData.ErrorMessage))
            {
                productDetailsResponseData.ErrorMessage = "GetProducts :" + productDetailsResponseData.ErrorMessage;
            }
            productDetailsResponseData.userInfoStr = userInfoStr;
            mypersonGetProductsByImageCallback(false, productDetailsResponseData);
        }
    }

    #endregion

    #region personProductModelQCTestSuccess


    /// <summary>
    /// Passing and failing a product model's QC are separate requests with separate delegates and
    /// fields, so a pass and a fail report can be in flight together.
    /// </summary>
    public delegate void personProductModelQCTestSuccessCallback(bool success, ProductModelQCTestSuccessResponseData data);
    /// <summary>
    /// productID is forwarded unchanged; the listener registered here is replaced by the next call
    /// of this method.
    /// </summary>
    public void personProductModelQCTestSuccess(int productID, personProductModelQCTestSuccessCallback callback)
    {
        mypersonProductModelQCTestSuccessCallback = callback;
        UnityToService.unityToService.personProductModelQCTestSuccessService(productID, this.personProductModelQCTestSuccessSuccessCallback, this.personProductModelQCTestSuccessFailCallback);
    }

    /// <summary>
    /// The QC handlers pass the reply through without touching ErrorMessage or userInfoStr.
    /// </summary>
    private void personProductModelQCTestSuccessSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestSuccessCallback != null)
        {
            ProductModelQCTestSuccessResponseData productModelQCTestSuccessResponseData = JsonConvert.DeserializeObject<ProductModelQCTestSuccessResponseData>(str);
            mypersonProductModelQCTestSuccessCallback(true, productModelQCTestSuccessResponseData);
        }
    }

    /// <summary>
    /// Reports false with the parsed body so the caller can still inspect any server detail.
    /// </summary>
    private void personProductModelQCTestSuccessFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestSuccessCallback != null)
        {
            ProductModelQCTestSuccessResponseData productModelQCTestSuccessResponseData = JsonConvert.DeserializeObject<ProductModelQCTestSuccessResponseData>(str);
            mypersonProductModelQCTestSuccessCallback(false, productModelQCTestSuccessResponseData);
        }
    }
    #endregion

    #region personProductModelQCTestFailed


    public delegate void personProductModelQCTestFailedCallback(bool success, ProductModelQCTestFailedResponseData data);
    /// <summary>
    /// Unlike the passing report, this one also sends a note string along with productID; an empty
    /// or null note is forwarded as given.
    /// </summary>
    public void personProductModelQCTestFailed(int productID, string note, personProductModelQCTestFailedCallback callback)
    {
        mypersonProductModelQCTestFailedCallback = callback;
        UnityToService.unityToService.personProductModelQCTestFailedService(productID, note, this.personProductModelQCTestFailedSuccessCallback, this.personProductModelQCTestFailedFailCallback);
    }

    /// <summary>
    /// Success path of the failing-QC report; the result type is
    /// ProductModelQCTestFailedResponseData on both paths.
    /// </summary>
    private void personProductModelQCTestFailedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestFailedCallback != null)
        {
            ProductModelQCTestFailedResponseData productModelQCTestFailedResponseData = JsonConvert.DeserializeObject<ProductModelQCTestFailedResponseData>(str);
            mypersonProductModelQCTestFailedCallback(true, productModelQCTestFailedResponseData);
        }
    }

    /// <summary>
    /// The bool tells the caller whether the report itself went through, independent of the QC
    /// outcome it records.
    /// </summary>
    private void personProductModelQCTestFailedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestFailedCallback != null)
        {
            ProductModelQCTestFailedResponseData productModelQCTestFailedResponseData = JsonConvert.DeserializeObject<ProductModelQCTestFailedResponseData>(str);
            mypersonProductModelQCTestFailedCallback(false, productModelQCTestFailedResponseData);
        }
    }
    #endregion


    #region 获取预设
    /// <summary>
    /// Layout solution details are identified by a customer ID plus a GUID-style string, both
    /// forwarded without checks.
    /// </summary>
    public delegate void personGetHouseLayoutSolutionDetailsCallback(bool success, GetHouseLayoutSolutionDetailReponseResultData data);
    /// <summary>
    /// Registers the single details listener; overlapping detail requests share it, so a reply
    /// arriving after a newer call goes to the newer caller.
    /// </summary>
    public void personGetHouseLayoutSolutionDetails(int customerID, string guiID, personGetHouseLayoutSolutionDetailsCallback callback)
    {
        mypersonGetHouseLayoutSolutionDetailsCallback = callback;
        UnityToService.unityToService.personGetHouseLayoutSolutionDetailOnlineService(customerID, guiID, PersonalGetHouSoutionDetailSuccessCallback, PersonalGetHouSoutionDetailFailCallback);
    }

    /// <summary>
    /// Parses into GetHouseLayoutSolutionDetailReponseResultData and hands it over unchanged.
    /// </summary>
    private void PersonalGetHouSoutionDetailSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetHouseLayoutSolutionDetailsCallback != null)
        {
            GetHouseLayoutSolutionDetailReponseResultData getHouseLayoutSolutionDetailReponseResultData = JsonConvert.DeserializeObject<GetHouseLayoutSolutionDetailReponseResultData>(str);
            mypersonGetHouseLayoutSolutionDetailsCallback(true, getHouseLayoutSolutionDetailReponseResultData);
        }
    }

    /// <summary>
    /// Failure path; the listener gets false plus whatever the body parses to.
    /// </summary>
    private void PersonalGetHouSoutionDetailFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetHouseLayoutSolutionDetailsCallback != null)
        {
            GetHouseLayoutSolutionDetailReponseResultData getHouseLayoutSolutionDetailReponseResultData = JsonConvert.DeserializeObject<GetHouseLayoutSolutionDetailReponseResultData>(str);
            mypersonGetHouseLayoutSolutionDetailsCallback(false, getHouseLayoutSolutionDetailReponseResultData);
        }
    }
    #endregion

    #region 删除预设
    public delegate void personDeleteHouseLayoutSolutionCallback(bool success, DeleteHouseLayoutSolutionReponseResultData data);
    /// <summary>
    /// Deletion uses its own listener field, so it does not disturb a pending details request for
    /// the same solution.
    /// </summary>
    public void personDeleteHouseLayoutSolution(int customerId, string guiId, personDeleteHouseLayoutSolutionCallback callback)
    {
        mypersonDeleteHouseLayoutSolutionCallback = callback;
        UnityToService.unityToService.personDeleteHouseLayoutSolutionService(customerId, guiId, PersonalDeleteHouSoutionSuccessCallback, PersonalDeleteHouSoutionFailCallback);
    }

    /// <summary>
    /// The delete reply is passed through as DeleteHouseLayoutSolutionReponseResultData without any
    /// ErrorMessage prefix.
    /// </summary>
    private void PersonalDeleteHouSoutionSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteHouseLayoutSolutionCallback != null)
        {
            DeleteHouseLayoutSolutionReponseResultData deleteHouseLayoutSolutionReponseResultData = JsonConvert.DeserializeObject<DeleteHouseLayoutSolutionReponseResultData>(str);
            mypersonDeleteHouseLayoutSolutionCallback(true, deleteHouseLayoutSolutionReponseResultData);
        }
    }

    /// <summary>
    /// Failure counterpart of the delete reply handler.
    /// </summary>
    private void PersonalDeleteHouSoutionFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteHouseLayoutSolutionCallback != null)
        {
            DeleteHouseLayoutSolutionReponseResultData deleteHouseLayoutSolutionReponseResultData = JsonConvert.DeserializeObject<DeleteHouseLayoutSolutionReponseResultData>(str);
            mypersonDeleteHouseLayoutSolutionCallback(false, deleteHouseLayoutSolutionReponseResultData);
        }
    }

    #endregion

    #region personGetRenderImage


    public delegate void personGetRenderImageCallback(bool success, GetRenderImageResponseResultData data);

    /// <summary>
    /// All six arguments go to the service in the order given; nothing here checks them, so a zero
    /// pageSize or a null renderIDs list reaches the service as is.
    /// </summary>
    public void personGetRenderImage(
        int customId,
        int clientId,
        int pageIndex,
        int pageSize,
        List<int> renderIDs,
        personGetRenderImageCallback callback
    )
    {
        mypersonGetRenderImageCallback = callback;
        UnityToService.unityToService.personGetRenderImageService(customId, clientId, pageIndex, pageSize, renderIDs, PersonalGetRenderImageSuccessCallback, PersonalGetRenderImageFailCallback);
    }

    private void PersonalGetRenderImageSuccessCallback(string str, string userInfoStr = "")
    {

        // Logs the whole reply body before the listener check, so it shows up in the console even
        // when no listener is registered.
        Debug.Log("RequestGetRenderImageSuccessCallback11 str = " + str);
        if (mypersonGetRenderImageCallback != null)
        {
            // The log happens first, so a reply that fails to parse is still visible in the
            // console for diagnosis.
            GetRenderImageResponseResultData getRenderImageResponseResultData = JsonConvert.DeserializeObject<GetRenderImageResponseResultData>(str);
            mypersonGetRenderImageCallback(true, getRenderImageResponseResultData);
        }

    }

    private void PersonalGetRenderImageFailCallback(string str, string userInfoStr = "")
    {
        // Failure-side log of the full body, again written before the null check on the listener.
        Debug.Log("PersonalGetRenderImageFailCallback22 str = " + str);
        if (mypersonGetRenderImageCallback != null)
        {
            GetRenderImageResponseResultData getRenderImageResponseResultData = JsonConvert.DeserializeObject<GetRenderImageResponseResultData>(str);
            mypersonGetRenderImageCallback(false, getRenderImageResponseResultData);
        }
    }
    #endregion


    #region personUpdateImageWithFilter


    public delegate void personUpdateImageWithFilterCallback(bool success, UpdateImageWithFilterResponseData data);

    /// <summary>
    /// Sends the image GUIDs, both stream names and the url list to the service unchanged; the
    /// listener replaces any earlier one for this request.
    /// </summary>
    public void personUpdateImageWithFilter(string guid, string imageGUID, string ImageStreamName, string SmallImageStreamName,
        List<string> url, personUpdateImageWithFilterCallback callback
    )
    {
        mypersonUpdateImageWithFilterCallback = callback;
        UnityToService.unityToService.personUpdateImageWithFilterService(guid, imageGUID, ImageStreamName, SmallImageStreamName, url, personUpdateImageWithFilterSuccessCallback, personUpdateImageWithFilterFailCallback);
    }

    /// <summary>
    /// Parses into UpdateImageWithFilterResponseData regardless of the local variable's name.
    /// </summary>
    private void personUpdateImageWithFilterSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateImageWithFilterCallback != null)
        {
            UpdateImageWithFilterResponseData updateCustomerInfoReponseData = JsonConvert.DeserializeObject<UpdateImageWithFilterResponseData>(str);
            mypersonUpdateImageWithFilterCallback(true, updateCustomerInfoReponseData);
        }
    }

    /// <summary>
    /// Failure path; the body is parsed with the same type so the caller sees the server's answer
    /// on both outcomes.
    /// </summary>
    private void personUpdateImageWithFilterFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateImageWithFilterCallback != null)
        {
            UpdateImageWithFilterResponseData updateCustomerInfoReponseData = JsonConvert.DeserializeObject<UpdateImageWithFilterResponseData>(str);
            mypersonUpdateImageWithFilterCallback(false, updateCustomerInfoReponseData);
        }
    }
    #endregion


    #region personGetCustomerInfo


    public delegate void personGetCustomerInfoCallback(bool success, GetCustomerInfoReponseData data);

    /// <summary>
    /// Single-slot listener for customer info lookups; a lookup for another customerId issued
    /// before this reply arrives takes over the listener.
    /// </summary>
    public void personGetCustomerInfo(
        int customerId,
        personGetCustomerInfoCallback callback
    )
    {
        mypersonGetCustomerInfoCallback = callback;
        // The service method is personGetCutomerInfoService, spelled as shown.
        UnityToService.unityToService.personGetCutomerInfoService(customerId, PersonalGetCustomerInfoSuccessCallback, PersonalGetCustomerInfoFailCallback);
    }

    private void PersonalGetCustomerInfoSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerInfoCallback != null)
        {
            // The result type GetCustomerInfoReponseData is passed through untouched.
            GetCustomerInfoReponseData getCustomerInfoReponseData = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(str);
            mypersonGetCustomerInfoCallback(true, getCustomerInfoReponseData);
        }
    }

    private void PersonalGetCustomerInfoFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerInfoCallback != null)
        {
            // Failure path mirrors success, differing only in the false flag.
            GetCustomerInfoReponseData getCustomerInfoReponseData = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(str);
            mypersonGetCustomerInfoCallback(false, getCustomerInfoReponseData);
        }
    }
    #endregion

    #region personUpdateCustomerInfo


    public delegate void personUpdateCustomerInfoCallback(bool success, defaultData data);

    /// <summary>
    /// paths is a separate list handed to UpdateCustomerInfoService next to the request data; the
    /// reply is the shared defaultData type rather than a customer-specific one.
    /// </summary>
    public void personUpdateCustomerInfo(
        UpdateCustomerInfoRequestData data,
        List<string> paths,
        personUpdateCustomerInfoCallback callback
    )
    {
        mypersonUpdateCustomerInfoCallback = callback;
        UnityToService.unityToService.UpdateCustomerInfoService(data, paths, PersonalUpdateCustomerInfoSuccessCallback, PersonalUpdateCustomerInfoFailCallback);
    }

    private void PersonalUpdateCustomerInfoSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerInfoCallback != null)
        {
            // defaultData is also the reply type for license-code and brand-series changes, so the
            // same caller code can read all of them.
            defaultData updateCustomerInfoReponseData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerInfoCallback(true, updateCustomerInfoReponseData);
        }
    }

    private void PersonalUpdateCustomerInfoFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerInfoCallback != null)
        {
            // Failure path returns the same defaultData shape with false.
            defaultData updateCustomerInfoReponseData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerInfoCallback(false, updateCustomerInfoReponseData);
        }
    }
    #endregion


    #region personResetAndAgainBindLicense


    public delegate void personResetAndAgainBindLicenseCallback(bool success, ResetAndAgainBindLicenseReponseData data);

    /// <summary>
    /// Sends the old license, the new license code and the customer ID together as one request.
    /// </summary>
    public void personResetAndAgainBindLicense(string oldLicense,string licenseCode,int customerID, personResetAndAgainBindLicenseCallback callback
    )
    {
        mypersonResetAndAgainBindLicenseCallback = callback;
        UnityToService.unityToService.personResetAndAgainBindLicenseService(oldLicense,licenseCode,customerID,personResetAndAgainBindLicenseSuccessCallback, personResetAndAgainBindLicenseFailCallback);
    }

    private void personResetAndAgainBindLicenseSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonResetAndAgainBindLicenseCallback != null)
        {
            // ResetAndAgainBindLicenseReponseData is passed on without changes.
            ResetAndAgainBindLicenseReponseData resetAndAgainBindLicenseReponseData = JsonConvert.DeserializeObject<ResetAndAgainBindLicenseReponseData>(str);
            mypersonResetAndAgainBindLicenseCallback(true, resetAndAgainBindLicenseReponseData);
        }
    }

    private void personResetAndAgainBindLicenseFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonResetAndAgainBindLicenseCallback != null)
        {
            // Failure counterpart, delivering false plus the parsed body.
            ResetAndAgainBindLicenseReponseData resetAndAgainBindLicenseReponseData = JsonConvert.DeserializeObject<ResetAndAgainBindLicenseReponseData>(str);
            mypersonResetAndAgainBindLicenseCallback(false, resetAndAgainBindLicenseReponseData);
        }
    }
    #endregion

    #region personCustomerAddCompanyLicenseCode


    public delegate void personCustomerAddCompanyLicenseCodeCallback(bool success, defaultData data);

    /// <summary>
    /// Adding and deleting a company license code use separate listener fields, so an add and a
    /// delete can be pending together.
    /// </summary>
    public void personCustomerAddCompanyLicenseCode(string licenseCode, int customerID, personCustomerAddCompanyLicenseCodeCallback callback
    )
    {
        mypersonCustomerAddCompanyLicenseCodeCallback = callback;
        UnityToService.unityToService.personCustomerAddCompanyLicenseCodeService(licenseCode, customerID, personCustomerAddCompanyLicenseSuccessCallback, personCustomerAddCompanyLicenseFailCallback);
    }

    private void personCustomerAddCompanyLicenseSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerAddCompanyLicenseCodeCallback != null)
        {
            // Parsed into the generic defaultData reply.
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonCustomerAddCompanyLicenseCodeCallback(true, resultData);
        }
    }

    private void personCustomerAddCompanyLicenseFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerAddCompanyLicenseCodeCallback != null)
        {
            // Failure path of the add request, same shape with false.
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonCustomerAddCompanyLicenseCodeCallback(false, resultData);
        }
    }
    #endregion


    #region personCustomerDeleteCompanyLicenseCode


    /// <summary>
    /// The only delegate in this section with userInfoStr as its own third parameter; the product
    /// queries instead place it on the result object.
    /// </summary>
    public delegate void personCustomerDeleteCompanyLicenseCodeCallback(bool success, defaultData data,string userInfoStr);

    /// <summary>
    /// licenseCode and customerID go to the service unchanged; the listener replaces any earlier
    /// delete listener.
    /// </summary>
    public void personCustomerDeleteCompanyLicenseCode(string licenseCode, int customerID, personCustomerDeleteCompanyLicenseCodeCallback callback
    )
    {
        mypersonCustomerDeleteCompanyLicenseCodeCallback = callback;
        UnityToService.unityToService.personCustomerDeleteCompanyLicenseCodeService(licenseCode, customerID, personCustomerDeleteCompanyLicenseCodeSuccessCallback, personCustomerDeleteCompanyLicenseCodeFailCallback);
    }

    private void personCustomerDeleteCompanyLicenseCodeSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerDeleteCompanyLicenseCodeCallback != null)
        {
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
            // userInfoStr is forwarded as received, so it is the empty string when the service
            // passes none.
            mypersonCustomerDeleteCompanyLicenseCodeCallback(true, resultData, userInfoStr);
        }
    }

    private void personCustomerDeleteCompanyLicenseCodeFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerDeleteCompanyLicenseCodeCallback != null)
        {
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
            // Failure path forwards userInfoStr as well, giving the caller the same context on
            // both outcomes.
            mypersonCustomerDeleteCompanyLicenseCodeCallback(false, resultData, userInfoStr);
        }
    }
    #endregion

    #region personGetCoinHistory

    /// <summary>
    /// Coin history is the one request here that can have several listeners at once, each keyed by
    /// a caller-chosen ID.
    /// </summary>
    public delegate void personGetCoinHistoryCallback(bool success, GetCoinCostHistoryReponseResultData data);

    /// <summary>
    /// Maps each DicID to its listener; nothing in this section removes entries, so every distinct
    /// DicID used stays in the map.
    /// </summary>
    Dictionary<string, personGetCoinHistoryCallback> mypersonGetCoinHistoryCallbacks = new Dictionary<string, personGetCoinHistoryCallback>();
    public void personGetCoinHistory(
        GetCustomerCoinHistoryRequestData data,
        string DicID,
        personGetCoinHistoryCallback callback
    )
    {
        // Checking first avoids the ArgumentException that Add throws on a duplicate key;
        // repeating a DicID replaces that ID's listener, while other IDs keep theirs. A null DicID
        // makes the dictionary throw ArgumentNullException.
        if (mypersonGetCoinHistoryCallbacks.ContainsKey(DicID))
        {
            mypersonGetCoinHistoryCallbacks[DicID] = callback;
        }
        else
        {
            mypersonGetCoinHistoryCallbacks.Add(DicID, callback);
        }
        // DicID is sent along with the request; the handlers below look the listener up by
        // userInfoStr, so routing depends on the service returning DicID as userInfoStr.
        UnityToService.unityToService.personGetCoinHistroyService(data, DicID, PersonalGetCoinHistorySuccessCallback, PersonalGetCoinHistoryFailCallback);
    }

    private void PersonalGetCoinHistorySuccessCallback(string str, string userInfoStr = "")
    {
        // A reply is dropped without parsing when userInfoStr is empty, is not a known ID, or maps
        // to a null listener. Example: a call with DicID "panelA" stores its listener under
        // "panelA", and a reply carrying userInfoStr "panelA" reaches it.
        if (!string.IsNullOrEmpty(userInfoStr) && mypersonGetCoinHistoryCallbacks.ContainsKey(userInfoStr) && mypersonGetCoinHistoryCallbacks[userInfoStr] != null)
        {
            GetCoinCostHistoryReponseResultData getCoinCostHistoryReponseResultData = JsonConvert.DeserializeObject<GetCoinCostHistoryReponseResultData>(str);
            // The entry is kept after use, so a later reply with the same ID would reach the same
            // listener again.
            mypersonGetCoinHistoryCallbacks[userInfoStr](true, getCoinCostHistoryReponseResultData);
        }
    }

    private void PersonalGetCoinHistoryFailCallback(string str, string userInfoStr = "")
    {
        // Same three-part guard as the success path, with false reported to the matched listener.
        if (!string.IsNullOrEmpty(userInfoStr) && mypersonGetCoinHistoryCallbacks.ContainsKey(userInfoStr) && mypersonGetCoinHistoryCallbacks[userInfoStr] != null)
        {
            GetCoinCostHistoryReponseResultData getCoinCostHistoryReponseResultData = JsonConvert.DeserializeObject<GetCoinCostHistoryReponseResultData>(str);
            mypersonGetCoinHistoryCallbacks[userInfoStr](false, getCoinCostHistoryReponseResultData);
        }
    }
    #endregion

    #region personGetReminder
    public delegate void personGetRemindersCallback(bool success, GetReminderReponseResultData data);

    /// <summary>
    /// pageindex is passed alongside data as a separate argument; the listener slot is shared, so
    /// paging quickly means earlier pages arriving late go to the newest caller.
    /// </summary>
    public void personGetReminder(
        GetReminderRequestData data,
        int pageindex,
        personGetRemindersCallback callback
    )
    {
        mypersonGetRemindersCallback = callback;
        UnityToService.unityToService.personGetRemindersService(data, pageindex, PersonalGetRemindersSuccessCallback, PersonalGetRemindersFailCallback);
    }

    private void PersonalGetRemindersSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRemindersCallback != null)
        {
            // The reminder reply is parsed into GetReminderReponseResultData and passed on
            // unchanged.
            GetReminderReponseResultData getReminderReponseResultData = JsonConvert.DeserializeObject<GetReminderReponseResultData>(str);
            mypersonGetRemindersCallback(true, getReminderReponseResultData);
        }
    }

    private void PersonalGetRemindersFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRemindersCallback != null)
        {
            // Failure counterpart, false with the parsed body.
            GetReminderReponseResultData getReminderReponseResultData = JsonConvert.DeserializeObject<GetReminderReponseResultData>(str);
            mypersonGetRemindersCallback(false, getReminderReponseResultData);
        }
    }
    #endregion 

    #region personProductGetRoomTypes


    public delegate void personProductGetRoomTypesCallback(bool success, GetRoomTypesResponseData data);

    /// <summary>
    /// id and type are forwarded to personGetRoomTypes as they are; a new call replaces the
    /// room-type listener.
    /// </summary>
    public void personProductGetRoomTypes(int id,int type,
        personProductGetRoomTypesCallback callback
    )
    {
        mypersonProductGetRoomTypesCallback = callback;
        UnityToService.unityToService.personGetRoomTypes(id, type, personProductGetRoomTypesSuccessCallback, personProductGetRoomTypesFailCallback);
    }

    private void personProductGetRoomTypesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductGetRoomTypesCallback != null)
        {
            // Parsed into GetRoomTypesResponseData with no extra handling.
            GetRoomTypesResponseData getRoomTypesResponseData = JsonConvert.DeserializeObject<GetRoomTypesResponseData>(str);
            mypersonProductGetRoomTypesCallback(true, getRoomTypesResponseData);
        }
    }

    private void personProductGetRoomTypesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductGetRoomTypesCallback != null)
        {
            // Failure path mirrors success.
            GetRoomTypesResponseData getRoomTypesResponseData = JsonConvert.DeserializeObject<GetRoomTypesResponseData>(str);
            mypersonProductGetRoomTypesCallback(false, getRoomTypesResponseData);
        }
    }
    #endregion

    #region personGetMenuRelationalProperty

    public delegate void personGetMenuRelationalPropertyCallback(bool success, GetMenuRelationalPropertyReponseData data);
    /// <summary>
    /// customerID and ID are passed in that order; the registered listener is replaced on the next
    /// call.
    /// </summary>
    public void personGetMenuRelationalProperty(int customerID, int ID, personGetMenuRelationalPropertyCallback callback)
    {
        mypersonGetMenuRelationalPropertyCallback = callback;
        UnityToService.unityToService.personGetMenuRelationalPropertyService(customerID,ID, personGetMenuRelationalPropertySuccessCallback, personGetMenuRelationalPropertyFailCallback);
    }

    private void personGetMenuRelationalPropertySuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetMenuRelationalPropertyCallback != null)
        {
            // The menu relational property reply is handed to the listener without changes.
            GetMenuRelationalPropertyReponseData getMenuRelationalPropertyReponseData = JsonConvert.DeserializeObject<GetMenuRelationalPropertyReponseData>(str);
            mypersonGetMenuRelationalPropertyCallback(true, getMenuRelationalPropertyReponseData);
        }
    }

    private void personGetMenuRelationalPropertyFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetMenuRelationalPropertyCallback != null)
        {
            // Failure counterpart with false.
            GetMenuRelationalPropertyReponseData getMenuRelationalPropertyReponseData = JsonConvert.DeserializeObject<GetMenuRelationalPropertyReponseData>(str);
            mypersonGetMenuRelationalPropertyCallback(false, getMenuRelationalPropertyReponseData);
        }
    }
    #endregion

    #region personCreateBrandSeries

    public delegate void personCreateBrandSeriesCallback(bool success, CategoryMetaReponseData data);
    /// <summary>
    /// Creating a brand series replies with CategoryMetaReponseData rather than defaultData, so the
    /// caller receives category metadata back.
    /// </summary>
    public void personCreateBrandSeries(int customerID,string brand, string Series, personCreateBrandSeriesCallback callback)
    {
        mypersonCreateBrandSeriesCallback = callback;
        UnityToService.unityToService.personCreateBrandSeriesService(customerID,brand, Series, personCreateBrandSeriesSuccessCallback, personCreateBrandSeriesFailCallback);
    }

    private void personCreateBrandSeriesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonCreateBrandSeriesCallback != null)
        {
            // The parsed category data is passed through as is.
            CategoryMetaReponseData brandSeriesReponseData = JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersonCreateBrandSeriesCallback(true, brandSeriesReponseData);
        }
    }

    private void personCreateBrandSeriesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonCreateBrandSeriesCallback != null)
        {
            // Failure path, same type with false.
            CategoryMetaReponseData brandSeriesReponseData = JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersonCreateBrandSeriesCallback(false, brandSeriesReponseData);
        }
    }
    #endregion

    #region 删除BrandSeries

    public delegate void personDeleteCustomerBrandSeriesCallback(bool success, defaultData data);
    /// <summary>
    /// Deletion names the brand by string and the series by numeric ID, both forwarded without
    /// checks.
    /// </summary>
    public void personDeleteCustomerBrandSeries(int customerID,string BrandName,int SeriesID, personDeleteCustomerBrandSeriesCallback callback)
    {
        mypersonDeleteCustomerBrandSeriesCallback = callback;
        UnityToService.unityToService.personDeleteCustomerBrandSeries(customerID , BrandName,SeriesID, personDeleteCustomerBrandSeriesSuccessCallback, personDeleteCustomerBrandSeriesFailCallback);
    }

    private void personDeleteCustomerBrandSeriesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerBrandSeriesCallback != null)
        {
            // The reply is the generic defaultData type.
            defaultData result = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerBrandSeriesCallback(true, result);
        }
    }

    private void personDeleteCustomerBrandSeriesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerBrandSeriesCallback != null)
        {
            // Failure counterpart of the brand-series deletion.
            defaultData result = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerBrandSeriesCallback(false, result);
        }
    }
    #endregion

    #region 删除系列下产品

    public delegate void personDeleteCustomerSeriesAndProductCallback(bool success, defaultData data);
    /// <summary>
    /// deleteSeries is sent as a flag along with the list of series IDs; an empty or null SeriesIDs
    /// list is forwarded as given.
    /// </summary>
    public void personDeleteCustomerSeriesAndProduct(int customerID, List<int> SeriesIDs, bool deleteSeries, personDeleteCustomerSeriesAndProductCallback callback)
    {
        mypersonDeleteCustomerSeriesAndProductCallback = callback;
        UnityToService.unityToService.personDeleteCustomerSeriesAndProduct(customerID,SeriesIDs, deleteSeries, personDeleteCustomerSeriesAndProductSuccessCallback, personDeleteCustomerSeriesAndProductFailCallback);
    }

    private void personDeleteCustomerSeriesAndProductSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerSeriesAndProductCallback != null)
        {
            // Parsed into defaultData like the other delete requests.
            defaultData result = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerSeriesAndProductCallback(true, result);
        }
    }

    private void personDeleteCustomerSeriesAndProductFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerSeriesAndProductCallback != null)
        {
            // Failure path, false with the parsed body.
            defaultData result = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerSeriesAndProductCallback(false, result);
        }
    }

    #endregion

    #region 获取所有系列下所有产品

    public delegate void personGetAllCustomerProduceBySeriesIDsCallback(bool success, ProductSummariesReponseData data);
    /// <summary>
    /// Fetches product summaries for several series in one request; the listener slot is shared by
    /// all calls of this method.
    /// </summary>
    public void personGetAllCustomerProduceBySeriesIDs(int customerID,List<int> SeriesIDs, personGetAllCustomerProduceBySeriesIDsCallback callback)
    {
        mypersonGetAllCustomerProduceBySeriesIDsCallback = callback;
        UnityToService.unityToService.personGetAllCustomerProduceBySeriesIDs(customerID,SeriesIDs, personGetAllCustomerProduceBySeriesIDsSuccessCallback, personGetAllCustomerProduceBySeriesIDsFailCallback);
    }

    private void personGetAllCustomerProduceBySeriesIDsSuccessCallback(string str, string userInfoStr = "")
    {
        // Logs the full reply body before the listener check, so large product lists end up in the
        // console in full.
        Debug.Log("personGetAllCustomerProduceBySeriesIDsSuccessCallback str = "+ str);
        if (mypersonGetAllCustomerProduceBySeriesIDsCallback != null)
        {
            // ProductSummariesReponseData is passed on unchanged.
            ProductSummariesReponseData result = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            mypersonGetAllCustomerProduceBySeriesIDsCallback(true, result);
        }
    }

    private void personGetAllCustomerProduceBySeriesIDsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAllCustomerProduceBySeriesIDsCallback != null)
        {
            // Failure path parses the same type, without the log line the success path writes.
            ProductSummariesReponseData result = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            mypersonGetAllCustomerProduceBySeriesIDsCallback(false, result);
        }
    }
    #endregion

    #region ABC分类

    public delegate void personProductCategoryABCsCallback(bool success,ProductCategoryABCsReposneData data);
    /// <summary>
    /// purpose is an int while ismaterial is passed as a string; both reach
    /// persontProductCategoryABCsService unchanged together with customerID.
    /// </summary>
    public void personProductCategoryABCs(int customerID,int purpose,string ismaterial,personProductCategoryABCsCallback callback)
    {
        mypersonProductCategoryABCsCallback = callback;
        UnityToService.unityToService.persontProductCategoryABCsService(customerID, purpose, ismaterial, PersonalProductCategoryABCsSuccessCallback, PersonalProductCategoryABCsFailCallback);
    }

    /// <summary>
    /// Success handler for the ABC category request, parsing into ProductCategoryABCsReposneData
    /// and reporting true when a listener is registered.
    /// </summary>
    private void PersonalProductCategoryABCsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductCategoryABCsCallback != null)
        {
            ProductCategoryABCsReposneData productCategoryABCsResponseData = JsonConvert.DeserializeObject<ProductCategoryABCsReposneData>(str);
            mypersonProductCategoryABCsCallback(true,productCategoryABCsResponseData);
        }
    }
    #endregion
}
