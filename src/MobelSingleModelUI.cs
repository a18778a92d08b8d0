/*
 * Shows one product model in a standalone view. OpenProduct reads the product ID from PlayerPrefs,
 * then either loads the product from the local database (iPad offline) or asks the service for
 * details, stores them and reloads from the database. Both paths start an asset download whose
 * callback runs CreateProductGobj, which instantiates the cached model under DrawRoomScript's
 * single-product holder, applies textures and frames the camera. The cancel button runs
 * closeClearAssect, which destroys the model, frees assets and hands control back to
 * DrawRoomScript. curDisplayGObj and displayMyView carry the state between opening and closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OfflineRoamingUtilities;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using System;

public class MobelSingleModelUI : MonoBehaviour
{
    public Button CancelBtn;

    public Text TitleText;

    public GameObject LoadingImage;

    public Text AlertText;

    public GameObject AlertBG;
    /// <summary>
    /// The instantiated model currently shown. closeClearAssect destroys it and sets it back to
    /// null.
    /// </summary>
    private GameObject curDisplayGObj;

    public SingleProductCamCtl singleProductCamCtl;
    /// <summary>
    /// True from the start of OpenProduct until the last step of closeClearAssect. It also stays
    /// true when OpenProduct stops early with an alert.
    /// </summary>
    public bool displayMyView = false;

    // Use this for initialization
    void Start()
    {
        CancelBtn.onClick.AddListener(delegate { CloseMyView(); });
    }

    public void OpenProduct()
    {
        displayMyView = true;
        AlertBG.SetActive(false);
        // An absent key yields an empty string. Both a missing ID and "0" therefore stop here,
        // before any download or camera change.
        string productID = PlayerPrefs.GetString("MobileDisplaySingleModelID");
        if (string.IsNullOrEmpty(productID) || productID=="0")
        {
            AlertText.text = MultilingualController.GetLocalizationStringByKey("模型ID为0,无法加载,请重新尝试");
            AlertBG.SetActive(true);
            return;
        }

        LoadingImage.SetActive(true);
        // The camera is turned on before loading and turned off again only at the end of
        // closeClearAssect.
        singleProductCamCtl.gameObject.GetComponent<Camera>().enabled = true;
        List<string> productIDList = new List<string>();
        productIDList.Add(productID);
        // Offline on iPad, the product must already be in the local database, and no service call
        // is made on this branch.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            // 离线情况下
            Products proDto = PCDatabase.pcDatabase.fnGetProducts(productID, null, null);
            TitleText.text = proDto.Name;
            // A new GUID is generated for each request, and completion goes to downloadAssetEnd.
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, Guid.NewGuid().ToString());
            return;
        }
        // The online path passes a single-item list and the customer ID. Results arrive in one of
        // the two callbacks below.
        UnityToService.unityToService.GetProductDetailsService(productIDList, ZFTools.GetCustomerID(), GetProductDetailsServiceSuccessCallback, GetProductDetailsServiceFailCallback, "");
    }
    void GetProductDetailsServiceSuccessCallback(string str, string userInfoStr = "")
    {
        GetProductDetailsResponseData getProductDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (getProductDetailsResponseData.IsOperationSuccess)
        {
            List<ServiceResponseProductModelData> serviceResponseProductModelDatas = null;
            // All returned products are passed to the local database insert, but only the first
            // product's models are used afterwards.
            if (getProductDetailsResponseData.Result.Products != null && getProductDetailsResponseData.Result.Products.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(getProductDetailsResponseData.Result.Products, false);
                serviceResponseProductModelDatas = getProductDetailsResponseData.Result.Products[0].Models;
            }
            // A download starts only if the first model of that product has a U3D file URL.
            // Otherwise the loading image is replaced by the load-failure alert.
            if (serviceResponseProductModelDatas != null && serviceResponseProductModelDatas.Count > 0 && !string.IsNullOrEmpty(serviceResponseProductModelDatas[0].U3DFileUrl))
            {
                // The product is re-read from the database by ID, giving the same Products object
                // the offline branch downloads.
                Products proDto = PCDatabase.pcDatabase.fnGetProducts(getProductDetailsResponseData.Result.Products[0].ID.ToString(), null, null);
                TitleText.text = proDto.Name;
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto,0, downloadAssetEnd, null, Guid.NewGuid().ToString());
            }
            else
            {
                LoadingImage.SetActive(false);
                AlertText.text = MultilingualController.GetLocalizationStringByKey("模型数据加载失败,请重新尝试");
                AlertBG.SetActive(true);
            }
        }
        else
        {
            LoadingImage.SetActive(false);
            AlertText.text = MultilingualController.GetLocalizationStringByKey("模型数据加载失败,请重新尝试");
            AlertBG.SetActive(true);
        }
    }

    void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        // Only the product is passed on. CreateProductGobj checks for itself whether the model
        // asset reached the cache.
        StartCoroutine(CreateProductGobj(proDto,  null));
    }
    /// <summary>
    /// 通过产品Dto创建产品游戏对象--下载成功后的回调  GUID标示
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="waitingGUID"></param>
    /// <returns></returns>
    IEnumerator CreateProductGobj(Products proDto,  string waitingGUID)
    {
        // The loading image is hidden first, so it disappears even when no model ends up being
        // shown.
        LoadingImage.SetActive(false);

        if (proDto != null)
        {
            string assetPath = null;
            // The asset key is the first model's U3D URL. The model is created only if the
            // downloader has put that key into loaderObjectDic.
            if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                assetPath = proDto.ModelList[0].U3DFileUrl;
            }
            if (assetPath != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(assetPath))
            {
                GameObject go = Instantiate(ShareMethods.shareMethods.loaderObjectDic[assetPath]) as GameObject;
                curDisplayGObj = go;
                if (go != null)
                {
                    ShareMethods.setModeTag(go);
                    ShareMethods.ModificationObjCollider(go, proDto.isMiniVersion);
                    // Mini versions get their materials set directly from the product's material
                    // and texture lists. Other versions start CHouse3D's texture download
                    // coroutine without waiting for it.
                    if (proDto.isMiniVersion)
                    {
                        SetMiniVersion3DProTexture(go, proDto);
                    }
                    else
                    {
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(go, proDto));
                    }


                    // Placed at the origin of DrawRoomScript's single-product holder and turned
                    // 180 degrees about Y.
                    go.transform.parent = DrawRoomScript.drawRoomScript.singleProductModelGObj.transform;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    go.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    // GetChild(0) needs the instance to have at least one child. The Furniture_XNT
                    // object under it is hidden, and its BoxCollider size is used to frame the
                    // camera.
                    Transform tranPro = go.transform.GetChild(0).Find("Furniture_XNT");

                    if (tranPro != null)
                    {
                        tranPro.gameObject.SetActive(false);
                        BoxCollider currentBoxCollider = tranPro.GetComponent<BoxCollider>();
                        // The camera move is awaited only while this view is active. In that case
                        // the iPad steps below run after the camera has finished moving.
                        if (currentBoxCollider != null && this.gameObject != null && this.gameObject.activeSelf)
                        {
                            yield return singleProductCamCtl.CamMove(currentBoxCollider.size);
                        }
                    }
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(proDto.ButtonImageUrl, proDto);
                        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                    }
                }
            }
            
            yield return 0;
        }
        yield return 0;
    }

    /// <summary>
    /// 设置小版本3D物品材质---MODE加载的物品
    /// </summary>
    /// <param name="furniture"></param>
    void SetMiniVersion3DProTexture(GameObject furniture, Products cProduct)
    {
        // Returns with no change for a null object or product, or when the product has no models.
        // Only ModelList[0] is consulted.
        if (furniture == null || cProduct == null)
        {
            return;
        }
        if (cProduct.ModelList != null && cProduct.ModelList.Count > 0)
        {
            Renderer[] rendList = furniture.GetComponentsInChildren<Renderer>(); ;
            foreach (Renderer rend in rendList)
            {
                // Renderers named with _xnt in any letter case, and children of GetMeshPar, keep
                // their materials as they are.
                if (rend.transform != null && rend.transform.name.ToLower().Contains("_xnt"))
                {
                    continue;
                }
                if (rend.transform != null && rend.transform.parent != null && rend.transform.parent.name == "GetMeshPar")
                {
                    continue;
                }
                // rend.materials returns per-renderer material instances, so the changes below
                // affect this object only.
                foreach (Material tempMat in rend.materials)
                {

                    if (tempMat.shader == Shader.Find("Custom/Glass"))
                    {
                        continue;
                    }
                    // Read before the shader swap and written back at the end, so the render queue
                    // stays what it was.
                    int lastRenderQueue = tempMat.renderQueue;
                    // Transparent colors switch to the alpha shader, with the alpha copied to
                    // _Alpha. Materials already on that shader with an opaque color are left
                    // entirely unchanged by the continue below. Everything else becomes Standard
                    // with metallic 0.3 and glossiness 0.2.
                    if (tempMat.HasProperty("_Color") && tempMat.color.a < 1)
                    {
                        tempMat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                        tempMat.SetFloat("_Alpha", tempMat.color.a);

                    }
                    else if (tempMat.shader != Shader.Find("Custom/RotateUVs_Alpha"))
                    {
                        tempMat.shader = Shader.Find("Standard");
                        tempMat.SetFloat("_Metallic", 0.3f);
                        tempMat.SetFloat("_Glossiness", 0.2f);
                    }
                    else
                    {
                        continue;
                    }
                    // Instanced names carry a suffix after a space. For example, "Wood (Instance)"
                    // gives "Wood", which is compared with the product material names.
                    string[] names = tempMat.name.Split(' ');
                    string productMatName = names[0];
                    bool isHaveFlag = false;
                    // First case: a product material has exactly this name. Its texture comes from
                    // the ModelMakeUPList entry whose ID equals its ModelTextureID as a string.
                    foreach (ProductMaterial proMat in cProduct.ModelList[0].ModelMaterialList)
                    {
                        if (productMatName == proMat.Name)
                        {
                            tempMat.mainTexture = null;
                            isHaveFlag = true;
                            bool isHaveTex = false;
                            foreach (ProductModelTextures proModelTex in cProduct.ModelList[0].ModelMakeUPList)
                            {
                                if (proModelTex.ID == proMat.ModelTextureID.ToString())
                                {
                                    // A texture is used only if it is already in textureAssetDic.
                                    // The color is then set to white, so the texture shows
                                    // untinted.
                                    if (!string.IsNullOrEmpty(proModelTex.ImageU3DUrl) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proModelTex.ImageU3DUrl))
                                    {
                                        tempMat.mainTexture = ShareMethods.shareMethods.textureAssetDic[proModelTex.ImageU3DUrl];
                                        isHaveTex = true;
                                    }
                                    if (!isHaveTex)
                                    {
                                        //颜色
                                        if (!string.IsNullOrEmpty(proMat.RGBAColor))
                                        {
                                            // RGBAColor is read as three 0-255 parts. For example,
                                            // "128,64,255" gives (0.50, 0.25, 1.0). Any other part
                                            // count leaves white, and a part that fails to parse
                                            // becomes 0.
                                            float redValue = 255.0f;
                                            float greenValue = 255.0f;
                                            float blueValue = 255.0f;
                                            string[] colors = proMat.RGBAColor.Split(',');
                                            if (colors.Length == 3)
                                            {
                                                float.TryParse(colors[0], out redValue);
                                                float.TryParse(colors[1], out greenValue);
                                                float.TryParse(colors[2], out blueValue);
                                            }
                                            tempMat.color = new Color(redValue / 255, greenValue / 255, blueValue / 255);
                                        }
                                    }
                                    else
                                    {
                                        tempMat.color = Color.white;
                                    }
                                    break;
                                }
                            }
                            // Runs after the texture search whether or not an entry matched the
                            // ID. A named material without a texture therefore still gets its RGB
                            // color.
                            if (!isHaveTex && !string.IsNullOrEmpty(proMat.RGBAColor))
                            {
                                float redValue = 255.0f;
                                float greenValue = 255.0f;
                                float blueValue = 255.0f;
                                string[] colors = proMat.RGBAColor.Split(',');
                                if (colors.Length == 3)
                                {
                                    float.TryParse(colors[0], out redValue);
                                    float.TryParse(colors[1], out greenValue);
                                    float.TryParse(colors[2], out blueValue);
                                }
                                tempMat.color = new Color(redValue / 255, greenValue / 255, blueValue / 255);
                            }
                            break;
                        }
                    }
                    // Second case: no product material has this name. The first texture whose URL
                    // contains the name is used, and the material is renamed after the product
                    // material that points to that texture.
                    if (!isHaveFlag)
                    {
                        bool isHaveTex = false;
                        foreach (ProductModelTextures proModelTex in cProduct.ModelList[0].ModelMakeUPList)
                        {
                            if (!string.IsNullOrEmpty(proModelTex.ImageU3DUrl) && proModelTex.ImageU3DUrl.Contains(productMatName))
                            {
                                if (!string.IsNullOrEmpty(proModelTex.ImageU3DUrl) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proModelTex.ImageU3DUrl))
                                {
                                    tempMat.mainTexture = ShareMethods.shareMethods.textureAssetDic[proModelTex.ImageU3DUrl];
                                    isHaveTex = true;
                                }
                                foreach (ProductMaterial proMat in cProduct.ModelList[0].ModelMaterialList)
                                {
                                    if (proModelTex.ID == proMat.ModelTextureID.ToString())
                                    {
                                        tempMat.name = proMat.Name;
                                        //颜色
                                        if (!string.IsNullOrEmpty(proMat.RGBAColor))
                                        {
                                            float redValue = 255.0f;
                                            float greenValue = 255.0f;
                                            float blueValue = 255.0f;
                                            string[] colors = proMat.RGBAColor.Split(',');
                                            if (colors.Length == 3)
                                            {
                                                float.TryParse(colors[0], out redValue);
                                                float.TryParse(colors[1], out greenValue);
                                                float.TryParse(colors[2], out blueValue);
                                            }
                                            tempMat.color = new Color(redValue / 255, greenValue / 255, blueValue / 255);
                                        }
                                        break;
                                    }
                                }
                                // Only the first texture with a matching URL is considered, even
                                // if that texture is not cached.
                                break;
                            }
                        }
                        // Without a cached texture the material ends up white, replacing any color
                        // set from RGBAColor above.
                        if (!isHaveTex)
                        {
                            //白色
                            float redValue = 255.0f;
                            float greenValue = 255.0f;
                            float blueValue = 255.0f;
                            tempMat.color = new Color(redValue / 255, greenValue / 255, blueValue / 255);
                        }
                    }
                    tempMat.renderQueue = lastRenderQueue;
                }
            }
        }
    }

    /// <summary>
    /// Runs when the service request itself fails, as opposed to a reply that reports failure.
    /// </summary>
    void GetProductDetailsServiceFailCallback(string str, string userInfoStr = "")
    {
        LoadingImage.SetActive(false);

        AlertText.text = MultilingualController.GetLocalizationStringByKey("获取模型数据失败,请重新尝试");
        AlertBG.SetActive(true);
    }

    #region ---- 关闭 窗口, 销毁对象 ---------------
    void CloseMyView()
    {
        StartCoroutine(closeClearAssect());
    }

    /// <summary>
    /// 关闭 并 销毁对象
    /// </summary>
    /// <returns></returns>
    IEnumerator closeClearAssect()
    {
        // Alerts and title are cleared at once. The camera returns to its start position before
        // the model is destroyed.
        AlertText.text = "";
        AlertBG.SetActive(false);
        TitleText.text = "";
        yield return singleProductCamCtl.CamMoveInitPos();
        // Destroyed before UnloadUnusedAssets, so its meshes, textures and material instances are
        // no longer referenced and can be unloaded.
        DestroyImmediate(curDisplayGObj);
        curDisplayGObj = null;

        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();

        yield return new WaitForEndOfFrame();
        // A managed garbage collection follows, one frame after the asset unload.
        System.GC.Collect();
        yield return new WaitForSeconds(0.1f);
        // The camera is disabled only after the cleanup waits. displayMyView turns false just
        // before DrawRoomScript is told to close the single-product view.
        singleProductCamCtl.gameObject.GetComponent<Camera>().enabled = false;
        yield return new WaitForEndOfFrame();
        displayMyView = false;
        DrawRoomScript.drawRoomScript.closeSingleProductModel();
    }
    #endregion
}
