/*
 * A UIView that shows one product's 3D model. OpenShow3D sets the title, opens the view and its
 * camera controller, shows the camera image after 0.35 seconds and requests the product details.
 * DetailsCallBack runs only while the panel is still active. It stores the product locally and
 * downloads the first model's U3D file when the reply holds exactly one product with models. Close
 * stops that download, starts the camera reset, unloads unused assets and closes with animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityTools.Common;

public class ProductShow3DPanel : UIView
{
    public Transform TargetTransform;

    public Button CancelBtn;
    public Text TitleText;
    public GameObject LoadingImage;
    public GameObject CameraImage;
    public SingleProductDownload download;
    public SingleProductCamCtl CamCtl;
    public Camera productCamera;

    Coroutine downloadCoroutine;

    public override void Init()
    {
        // The product camera renders only the left 70% of the screen width.
        productCamera.rect = new Rect(0, 0, 0.7f, 1);
        CancelBtn.onClick.AddListener(() => {
            Close();
        });
    }
    
    public void OpenShow3D(string title, string BrandName, int id)
    {
        Debug.Log("OpenShow3D title = " + title + " brandName = " + BrandName);
        // The result is "[Brand]Title". An empty title leaves the text empty even when a brand is
        // given.
        TitleText.text = "";
        if (!string.IsNullOrEmpty(title))
        {
            if (!string.IsNullOrEmpty(BrandName))
            {
                TitleText.text = string.Format("[{0}]", BrandName);
            }
            TitleText.text += title;
        }
        Open();
        CamCtl.gameObject.SetActive(true);
        StartCoroutine(waitOpen());
        LoadingImage.SetActive(true);
        List<string> productIDs = new List<string>();
        productIDs.Add(id.ToString());
        PCController.pcController.GetProductDetailController(productIDs, DetailsCallBack);
    }

    IEnumerator waitOpen()
    {
        yield return new WaitForSeconds(0.35F);
        CameraImage.SetActive(true);
    }

    
    void DetailsCallBack(bool isSuceess, GetProductDetailsResponseData data)
    {
        // Replies that arrive after the panel is closed or destroyed are ignored.
        if (this != null && gameObject != null && gameObject.activeSelf) //如果当前点击是打开的话，就执行没有问题的。
        {
            if (isSuceess && data != null && data.Result != null && data.Result.Products != null && data.Result.Products.Count == 1)
            {
                List<ServiceResponseProductModelData> models = data.Result.Products[0].Models;
                if (models != null && models.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false);//第二次获取产品的信息，并存储到本地数据中。
                    if (!string.IsNullOrEmpty(models[0].U3DFileUrl))
                    {
                        // The coroutine is stored so that Close can stop an unfinished download.
                        downloadCoroutine = StartCoroutine(download._download_unityWebRequest(models[0].U3DFileUrl, 30, data.Result.Products[0].ID, null));
                    }
                }
            }
        }
    }

    public override void Close()
    {
        if (this != null && gameObject != null && gameObject.activeSelf) //如果当前点击是打开的话，就执行没有问题的。
        {
            download.Close();
            StartCoroutine(CamCtl.CamMoveInitPos());  // 摄像机回正，避免方案编辑场景中的让两个摄像机出现一个错位

            if (downloadCoroutine != null)
            {
                StopCoroutine(downloadCoroutine);
                downloadCoroutine = null;
            }
        }
        // Assets are unloaded and a GC runs on every close, even when the panel was not active.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        LoadingImage.SetActive(false);
        CameraImage.SetActive(false);
        CamCtl.gameObject.SetActive(false);
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
