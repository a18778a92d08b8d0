/*
 * Fetches an encrypted product model, instantiates it under TargetTransform and then dresses its
 * materials. _download_unityWebRequest does the fetching for both cases. Without a material it
 * decrypts the data as a model bundle and hands the instance to Set3DModel, which frames the
 * camera and may start SetMiniVersion3DProTexture. That coroutine walks every material and matches
 * it against the product's material and texture records, calling the same download method with a
 * material. Texture bundles are decrypted off the main thread and loaded by AESFile, which caches
 * them by URL. Close stops tracked coroutines, clears both caches and destroys the model.
 */
using DilitechUnityShare;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SingleProductDownload : MonoBehaviour
{
    /// <summary>
    /// Coroutines started here with StartCoroutine are kept so Close can stop them. Downloads run
    /// through a nested yield return are not added.
    /// </summary>
    List<Coroutine> downloadCorutines = new List<Coroutine>();
    [HideInInspector] public MathD shareMathD;
    public Transform TargetTransform;
    /// <summary>
    /// Caches textures by URL. loadingBundleUrls marks URLs whose bundle is still loading, so a
    /// concurrent AESFile for the same URL waits.
    /// </summary>
    Dictionary<string, Texture2D> textureDic = new Dictionary<string, Texture2D>();
    HashSet<string> loadingBundleUrls = new HashSet<string>();

    GameObject _3DGObj;

    public void Start()
    {
        // The decryption key comes from shareMathD.key_3D, so Start must run before any download.
        shareMathD = new MathD();
        shareMathD.startMathD();
    }
    public IEnumerator _download_unityWebRequest(string url, int timeoutSeconds, int id = 0, Material material = null)
    {
        // If the component is destroyed, inactive or disabled, the coroutine yields once and ends
        // without loading.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
            yield break;
        }
        string tempUrl = "";
        if (url.ToLower().StartsWith("http://") || url.ToLower().StartsWith("https://"))
        {
            tempUrl = url;
        }
        else
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.WebGL)
            {
                tempUrl = "file://" + url;
                tempUrl = tempUrl.Replace("\\", "/");
            }
        }

        UnityWebRequest www = UnityWebRequest.Get(tempUrl);

        DownloadHandlerTexture texDl = null;
        // Image extensions get a readable DownloadHandlerTexture. Any other URL keeps the default
        // buffer and is treated as an encrypted bundle.
        if (url.ToLower().EndsWith(".jpg") ||
           url.ToLower().EndsWith(".jpeg") ||
           url.ToLower().EndsWith(".png") ||
           url.ToLower().EndsWith(".bmp") ||
           url.ToLower().EndsWith(".tif") ||
           url.ToLower().EndsWith(".tga") ||
           url.ToLower().EndsWith(".psd"))
        {
            texDl = new DownloadHandlerTexture(true);
            www.downloadHandler = texDl;
        }
        www.timeout = timeoutSeconds;
        yield return www.SendWebRequest();

        // Only connection and protocol errors are rejected here; other non-success results still
        // reach the decoding steps.
        if (www.result != UnityWebRequest.Result.ConnectionError &&
            www.result != UnityWebRequest.Result.ProtocolError &&
            www.isDone)
        {
            if (material != null)
            {
                if (texDl != null)
                {
                    material.mainTexture = texDl.texture;
                }
                else
                {
                    // Decryption runs on a worker thread through Loom. Starting the coroutine and
                    // touching Unity objects are then queued back onto the main thread. This
                    // branch returns without waiting, so a caller that yields on this method
                    // resumes before the texture is applied.
                    var encryptedData = www.downloadHandler.data;
                    Loom.RunAsync(() =>
                    {
                        byte[] decryptedData = null;
                        decryptedData = AESEncryption.AESDecrypt(encryptedData, shareMathD.key_3D);
                        Loom.QueueOnMainThread(() =>
                        {
                            if (decryptedData != null)
                            {
                                if (this.gameObject != null && this.gameObject.activeSelf)
                                {
                                    downloadCorutines.Add(StartCoroutine(AESFile(url, material, decryptedData)));
                                }
                            }
                        });
                    });
                }
            }
            else
            {
                // Model bundles are decrypted on the main thread before loading from memory.
                byte[] data = www.downloadHandler.data;
                byte[] decryptedData = null;
                decryptedData = AESEncryption.AESDecrypt(data, shareMathD.key_3D);
                if (decryptedData != null)
                {
                    AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
                    yield return request;
                    try
                    {
                        AssetBundle bundle = request.assetBundle;
                        _3DGObj = Instantiate(bundle.mainAsset as GameObject, TargetTransform);
                        if (_3DGObj != null)
                        {
                            Set3DModel(id, _3DGObj);
                        }
                        // Unload(false) releases the bundle but keeps the instantiated model and
                        // the assets already loaded from it.
                        bundle.Unload(false);
                        bundle = null;
                    }
                    catch (System.Exception e)
                    {
                        // On a failed load the error is logged and the loading image is hidden, so
                        // the panel is not left waiting.
                        Debug.LogException(e);
                        UIManger.Instance.OpenPanel<ProductShow3DPanel>().LoadingImage.SetActive(false);
                    }
                }
            }
        }
    }

    IEnumerator AESFile(string url, Material material, byte[] decryptedData)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
        }
        // Waiting here means a second request for a URL whose bundle is still loading reuses the
        // cached texture instead of loading the same bundle again.
        while (loadingBundleUrls.Contains(url))
        {
            yield return null;
        }
        if (textureDic.ContainsKey(url))
        {
            material.mainTexture = textureDic[url];
            yield break;
        }
        loadingBundleUrls.Add(url);
        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
        yield return request;
        try
        {
            AssetBundle bundle = request.assetBundle;
            Texture2D bt = bundle.mainAsset as Texture2D;
            material.mainTexture = bt;
            if (!textureDic.ContainsKey(url))
            {
                textureDic.Add(url, bt);
            }
            bundle.Unload(false);
        }
        catch (System.Exception e) { }
        // The URL is released after the try block, so waiting coroutines continue even if the load
        // threw.
        loadingBundleUrls.Remove(url);
    }

    void Set3DModel(int id, GameObject _3DGObj)
    {
        // The marker object is searched for under the model's first child, so the model needs at
        // least one child. The marker is hidden, and its BoxCollider size is what CamMove frames.
        Transform tempTargetTransform = _3DGObj.transform.GetChild(0).Find("Furniture_XNT");
        if (tempTargetTransform != null)
        {
            tempTargetTransform.gameObject.SetActive(false);
            BoxCollider tempTargetBox = tempTargetTransform.GetComponent<BoxCollider>();
            if (tempTargetBox != null)
            {
                if (this.gameObject != null && this.gameObject.activeSelf)
                {
                    downloadCorutines.Add(StartCoroutine(UIManger.Instance.OpenPanel<ProductShow3DPanel>().CamCtl.CamMove(tempTargetBox.size)));
                }
            }
        }
        // rotTarget is set even when no marker box is found, but in that case no framing or camera
        // unlock is started from here.
        UIManger.Instance.OpenPanel<ProductShow3DPanel>().CamCtl.rotTarget = _3DGObj.transform;
        UIManger.Instance.OpenPanel<ProductShow3DPanel>().LoadingImage.SetActive(false);

        _3DGObj.transform.localPosition = Vector3.zero;
        _3DGObj.transform.localRotation = new Quaternion(0, 180f, 0, 1);

        // The product is looked up by the id as a string. Materials are restyled only for
        // mini-version products.
        Products cPro = PCDatabase.pcDatabase.fnGetProducts(id.ToString());
        if (cPro != null)
        {
            if (cPro.isMiniVersion)
            {
                if (this.gameObject != null && this.gameObject.activeSelf)
                {
                    downloadCorutines.Add(StartCoroutine(SetMiniVersion3DProTexture(_3DGObj, cPro)));
                }
            }
        }
    }

    public IEnumerator SetMiniVersion3DProTexture(GameObject furniture, Products cProduct)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
        }
        if (furniture == null)
        {
            yield return null;
        }
        if (cProduct == null)
        {
            yield return null;
        }
        if (cProduct.ModelList != null && cProduct.ModelList.Count > 0)
        {
            Renderer[] _renderers = furniture.GetComponentsInChildren<Renderer>();
            for (int j = 0; j < _renderers.Length; j++)
            {
                Renderer _render = _renderers[j];

                // Renderers whose object name contains "_xnt", in any case, are left untouched.
                if (_render.transform == null || !_render.transform.name.ToLower().Contains("_xnt"))
                {



                    foreach (Material mat in _render.materials)
                    {
                        // Assigning a shader resets the render queue, so it is saved here and
                        // restored after styling.
                        int RenderQueue = mat.renderQueue;

                        // Semi-transparent materials move to the alpha shader, carrying their
                        // alpha. Opaque materials already on that shader are skipped entirely,
                        // including texture matching and the queue restore.
                        if (mat.HasProperty("_Color") && mat.color.a < 1)
                        {
                            mat.shader = Shader.Find("Custom/RotateUVs_Alpha");
                            mat.SetFloat("_Alpha", mat.color.a);
                        }
                        else
                        {
                            if (mat.shader == Shader.Find("Custom/RotateUVs_Alpha"))
                            {
                                continue;
                            }
                            mat.shader = Shader.Find("Standard");
                            mat.SetFloat("_Metallic", 0.3f);
                            mat.SetFloat("_Glossiness", 0.2f);
                        }

                        // Only the first space-separated token of the material name is matched, so
                        // "Wood (Instance)" is compared as "Wood".
                        string matName = mat.name.Split(' ')[0];
                        bool matNameIsSure = false;
                        // First pass: match by material name. The texture is cleared, then the
                        // texture record whose ID equals the material's ModelTextureID is searched
                        // for.
                        foreach (var _proMat in cProduct.ModelList[0].ModelMaterialList)
                        {
                            if (matName == _proMat.Name)
                            {
                                mat.mainTexture = null; // 置空当前材质之前的贴图

                                matNameIsSure = true;
                                bool isHaveTex = false;
                                foreach (var _proTex in cProduct.ModelList[0].ModelMakeUPList)
                                {
                                    if (_proTex.ID == _proMat.ModelTextureID.ToString())
                                    {
                                        if (_proTex.ImageU3DUrl != "" &&
                                            !string.IsNullOrEmpty(_proTex.ImageU3DUrl))
                                        {
                                            if (textureDic.ContainsKey(_proTex.ImageU3DUrl))
                                            {
                                                Debug.Log("textureDic.ContainsKey");
                                                mat.mainTexture = textureDic[_proTex.ImageU3DUrl];
                                            }

                                            else
                                            {
                                                Debug.Log("_download_unityWebRequest");

                                                // The download is awaited in place, so materials are
                                                // processed one after another.
                                                yield return _download_unityWebRequest(_proTex.ImageU3DUrl,
                                                30, 0, mat);
                                            }
                                            isHaveTex = true;
                                        }
                                        // Without a texture URL, the colour comes from "R,G,B" on
                                        // a 0–255 scale. For example "255,128,0" gives (1, 0.502,
                                        // 0). Any part count other than three gives white, and an
                                        // unparsable part becomes 0.
                                        if (!isHaveTex)
                                        {
                                            if (string.IsNullOrEmpty(_proMat.RGBAColor))
                                            {
                                                break;
                                            }

                                            var tempR = 255f;
                                            var tempG = 255f;
                                            var tempB = 255f;

                                            string[] rgbaTemp = _proMat.RGBAColor.Split(',');
                                            if (rgbaTemp.Length == 3)
                                            {
                                                float.TryParse(rgbaTemp[0], out tempR);
                                                float.TryParse(rgbaTemp[1], out tempG);
                                                float.TryParse(rgbaTemp[2], out tempB);
                                            }

                                            mat.color = new Color(tempR / 255f, tempG / 255f, tempB / 255f);
                                        }
                                        else
                                        {
                                            // Textured materials are tinted white so the texture
                                            // shows unchanged.
                                            mat.color = Color.white;
                                        }
                                        break;
                                    }
                                }
                                // This also runs when no texture record matched the ID, so the
                                // colour still comes from the material record.
                                if (!isHaveTex)
                                {
                                    if (string.IsNullOrEmpty(_proMat.RGBAColor))
                                    {
                                        break;
                                    }

                                    var tempR = 255f;
                                    var tempG = 255f;
                                    var tempB = 255f;

                                    string[] rgbaTemp = _proMat.RGBAColor.Split(',');
                                    if (rgbaTemp.Length == 3)
                                    {
                                        float.TryParse(rgbaTemp[0], out tempR);
                                        float.TryParse(rgbaTemp[1], out tempG);
                                        float.TryParse(rgbaTemp[2], out tempB);
                                    }

                                    mat.color = new Color(tempR / 255f, tempG / 255f, tempB / 255f);
                                }
                                break;
                            }
                        }

                        // Fallback when no record has this material's name: the first texture
                        // record whose URL contains the name is used. The material is then renamed
                        // after the material record linked to that texture and takes its colour.
                        if (!matNameIsSure)
                        {
                            bool isHaveTex = false;
                            foreach (var _proTex in cProduct.ModelList[0].ModelMakeUPList)
                            {
                                if (string.IsNullOrEmpty(_proTex.ImageU3DUrl)) continue;

                                if (_proTex.ImageU3DUrl.Contains(matName))
                                {
                                    if (_proTex.ImageU3DUrl != "" &&
                                            !string.IsNullOrEmpty(_proTex.ImageU3DUrl))
                                    {
                                        if (textureDic.ContainsKey(_proTex.ImageU3DUrl))
                                        {
                                            mat.mainTexture = textureDic[_proTex.ImageU3DUrl];
                                        }

                                        else
                                        {
                                            yield return _download_unityWebRequest(_proTex.ImageU3DUrl,
                                                30, 0, mat);
                                        }
                                        isHaveTex = true;
                                    }
                                    foreach (var _proMat in cProduct.ModelList[0].ModelMaterialList)
                                    {
                                        if (_proTex.ID == _proMat.ModelTextureID.ToString())
                                        {
                                            mat.name = _proMat.Name;
                                            var tempR = 255f;
                                            var tempG = 255f;
                                            var tempB = 255f;

                                            if (string.IsNullOrEmpty(_proMat.RGBAColor))
                                            { break; }

                                            string[] rgbaTemp = _proMat.RGBAColor.Split(',');
                                            if (rgbaTemp.Length == 3)
                                            {
                                                float.TryParse(rgbaTemp[0], out tempR);
                                                float.TryParse(rgbaTemp[1], out tempG);
                                                float.TryParse(rgbaTemp[2], out tempB);
                                            }

                                            mat.color = new Color(tempR / 255f, tempG / 255f, tempB / 255f);
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            // With no matching texture URL, the material is set to plain white.
                            if (!isHaveTex)
                            {
                                var tempR = 255f;
                                var tempG = 255f;
                                var tempB = 255f;

                                mat.color = new Color(tempR / 255f, tempG / 255f, tempB / 255f);
                            }
                        }

                        mat.renderQueue = RenderQueue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops tracked downloads and clears both caches before destroying the model. Unused assets
    /// are then unloaded and a garbage collection is forced, so textures dropped from textureDic
    /// can be freed.
    /// </summary>
    public void Close()
    {
        foreach (var item in downloadCorutines)
        {
            if (item != null)
            {
                StopCoroutine(item);
            }
        }
        downloadCorutines.Clear();
        textureDic.Clear();
        loadingBundleUrls.Clear();

        if (_3DGObj != null)
        {
            Destroy(_3DGObj);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
