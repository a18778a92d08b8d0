using System.IO;
using UnityEngine;

/// <summary>
/// The phone and iPad panels' way to the web service. Each request is handed to PCController's
/// request of the same name (the same service calls); the iPad material panel gets, as its third
/// callback argument, the material category it asked for.
/// </summary>
public class MobileController : MonoBehaviour
{
    static MobileController _instance;

    /// <summary>The scene's controller, or one made on first use and kept across scenes.</summary>
    public static MobileController Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("MobileController");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<MobileController>();
            }
            return _instance;
        }
    }

    /// <summary>Material categories reply with the requested parent category ID (as text).</summary>
    public delegate void MobileGetMaterialCategoriesCallBack(bool isSuccess, MaterialCategoryReponseResultData resultData, string userInfo);

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void personCreateCustomer(int customerID, ClientData data, PCController.perosnalCreateCustomerCallback callBack)
    {
        PCController.pcController.personCreateCustomer(customerID, data, callBack);
    }

    public void personalCommunityNames(string proAndCity, string names, PCController.PersonGetSELVELORCommunityCallBack callBack)
    {
        PCController.pcController.personalCommunityNames(proAndCity, names, callBack);
    }

    public void personGetMaterialCategories(long? productID, int materialCategoryID, PCController.PersonGetMaterialCategoriesCallBack callBack)
    {
        PCController.pcController.personGetMaterialCategories(productID, materialCategoryID, callBack);
    }

    public void personGetMaterialCategories(long? productID, int materialCategoryID, MobileGetMaterialCategoriesCallBack callBack)
    {
        string userInfo = materialCategoryID.ToString();
        PCController.pcController.personGetMaterialCategories(productID, materialCategoryID, (ok, data) =>
        {
            if (callBack != null)
            {
                callBack(ok, data, userInfo);
            }
        });
    }

    /// <summary>
    /// Uploads a local image chosen on the phone. A failure is told to the user; what the
    /// original did with the stored file afterwards is not in the sources, so its server path is
    /// logged.
    /// </summary>
    public void UploadImage(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        PCController.pcController.personUploadFiles(path, Path.GetFileNameWithoutExtension(path), (ok, data) =>
        {
            if (ok && data != null && data.IsOperationSuccess && data.Result != null && data.Result.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MobileController.UploadImage " + data.Result[0].ServerPathInfo, false);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("上传失败"), 0);
            }
        });
    }
}
