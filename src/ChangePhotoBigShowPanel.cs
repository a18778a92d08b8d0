/*
 * Full-screen viewer for one image, with wheel or button zoom, QR-code sharing and saving or CAD
 * download. ShowImage either displays a given texture or downloads it from a URL with
 * GetRenderImage and then calls itself with the result. The image is fitted into a 1600x1000 box,
 * and zoom stays between 10% and 500% of the image's pixel width. renderType and imageURL, set in
 * ShowImage and reset in Close, decide what the share and download buttons do. Textures this panel
 * downloads are destroyed when another image replaces them or the panel closes.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ChangePhotoBigShowPanel : MonoBehaviour
{
    /// <summary>
    /// Lazily created singleton; the Instance property creates it again if the stored object is
    /// gone.
    /// </summary>
    static ChangePhotoBigShowPanel instance;
    public Button CloseBtn;

    [Space]
    public Button BiggerBtn;
    public Button SmallerBtn;
    public Button ShareBtn;
    public Button DownloadBtn;

    public RawImage ImageShow;
    public Texture2D DefaultImage;

    [Space]
    public RectTransform imageTrans;
    public RectTransform ContentTrans;

    int imageWidth = 0;
    int imageHeight = 0;
    Vector2 imageScale = Vector2.zero;
    /// <summary>
    /// The box the fitted image must fill on its longer side.
    /// </summary>
    Vector2 ContentVec = new Vector2(1600, 1000);
    /// <summary>
    /// Minimum displayed width, a tenth of the image's pixel width. The maximum is fifty times this
    /// value.
    /// </summary>
    float CompareValue = 0;

    public int CadID = 0;
    public string CadGUID = "";

    [HideInInspector]
    public string imageURL = "";
    /// <summary>
    /// A value of -1 blocks sharing. A value of 6 switches Download to the CAD flow.
    /// </summary>
    private int renderType;
    /// <summary>
    /// Texture created by GetRenderImage. It is tracked so it can be destroyed later, which is not
    /// done for textures that callers pass in.
    /// </summary>
    private Texture2D downloadedTexture;

    /// <summary>
    /// Instantiates the BigShowPanel prefab under "PCCanvas" when ZFTools.IsCurrentScene(1) is
    /// true, otherwise under "Canvas". If that canvas is not found it returns null.
    /// </summary>
    public static ChangePhotoBigShowPanel Instance {
        get {
            if (instance == null || instance.gameObject == null) {
                if (ZFTools.IsCurrentScene(1)) {
                    if (GameObject.Find("PCCanvas") != null)
                        instance = Instantiate(Resources.Load<GameObject>(@"PC/3D/BigShowPanel"), GameObject.Find("PCCanvas").transform).GetComponent<ChangePhotoBigShowPanel>();
                } else {
                    if (GameObject.Find("Canvas") != null)
                        instance = Instantiate(Resources.Load<GameObject>(@"PC/3D/BigShowPanel"), GameObject.Find("Canvas").transform).GetComponent<ChangePhotoBigShowPanel>();
                }
            }
            return instance;
        }
    }

    public void Awake() {
        CloseBtn.onClick.AddListener(delegate () {
            Close();
        });

        BiggerBtn.onClick.AddListener(delegate () {
            BiggerImage();
        });

        SmallerBtn.onClick.AddListener(delegate () {
            SmallerImage();
        });

        ShareBtn.onClick.AddListener(delegate () {
            // Share does nothing after Close and before an image is shown with a URL and a render
            // type other than -1.
            if (renderType <= -1) return;

            if(!string.IsNullOrEmpty(imageURL)) {
                QrCodeManger.Instance.InitializeQC(imageURL);
            }
        });

        DownloadBtn.onClick.AddListener(delegate () {
            // Type 6 downloads a CAD file. When ZFTools.IsCurrentScene(0) is true it uses the
            // numeric CadID taken from the URL, otherwise the CadGUID field.
            if (renderType == 6) {
                if (ZFTools.IsCurrentScene(0)) {
                    UIManger.Instance.OpenPanel<CadDownloadPanel>().Open();
                    UIManger.Instance.OpenPanel<CadDownloadPanel>().downloadID = CadID;
                } else {
                    RoomImage imgInfo = new RoomImage();
                    imgInfo.imageID = CadGUID;
                    UIBaseManger.GetWindow<CADCommitAndDownloadPanel>().OpenWithType(imgInfo);
                }
                return;
            }

            // The displayed texture is copied into a new readable Texture2D before it is saved,
            // since the source may not be readable from script.
            SelectPicturePanel.Instance.SaveProject(CopyT2DToWrite(ImageShow.mainTexture as Texture2D));
        });
    }

    /// <summary>
    /// Copies the source through a temporary RenderTexture into a new texture and returns it
    /// encoded as PNG or JPG.
    /// </summary>
    byte[] duplicateTexture(Texture2D source, bool isPNG) {
        RenderTexture renderTex = RenderTexture.GetTemporary(
                    source.width,
                    source.height,
                    0,
                    RenderTextureFormat.Default,
                    RenderTextureReadWrite.Linear);

        Graphics.Blit(source, renderTex);
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTex;
        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();
        if (isPNG)
            return readableText.EncodeToPNG();
        return readableText.EncodeToJPG();
    }

    /// <summary>
    /// Makes a CPU-readable copy of a texture by blitting it to a temporary RenderTexture and
    /// reading the pixels back. The active target is restored and the temporary texture is
    /// released.
    /// </summary>
    Texture2D CopyT2DToWrite(Texture2D source) {
        RenderTexture renderTex = RenderTexture.GetTemporary(
                    source.width,
                    source.height,
                    0,
                    RenderTextureFormat.Default,
                    RenderTextureReadWrite.Linear);

        Graphics.Blit(source, renderTex);
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTex;
        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(renderTex);
        return readableText;
    }

    /// <summary>
    /// Each wheel step zooms by one 10% step in that frame.
    /// </summary>
    public void Update() {
        if (Input.GetAxis("Mouse ScrollWheel") < 0) {
            //缩小
            SmallerImage();
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0) {
            //放大
            BiggerImage();
        }
    }

    /// <summary>
    /// Name of the topmost UI object under the mouse, falling back to the selected object, or null
    /// if there is neither.
    /// </summary>
    public string ClickUIname {
        get {
            //创建一个点击事件
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            //设置点击事件的位置,也就是鼠标的位置
            pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            //创建一个投射结果的集合，用来记录投射的结果
            System.Collections.Generic.List<RaycastResult> list = new System.Collections.Generic.List<RaycastResult>();
            //基于点击事件位置进行投射获取结果
            EventSystem.current.RaycastAll(pointerEventData, list);
            //判断如果list的长度大于0就证明一定点击到了UI
            if (list.Count > 0) {
                if (list[0].gameObject != null) {
                    return list[0].gameObject.name;
                }
            }
            if (EventSystem.current.currentSelectedGameObject != null) {
                return EventSystem.current.currentSelectedGameObject.name;
            }
            return null;
        }
    }

    public void BiggerImage() {
        // Each step grows both sides by 10%, so the aspect ratio holds: 1600x800 becomes 1760x880.
        // Growth stops once the width reaches CompareValue*50.
        if (imageTrans.sizeDelta.x < CompareValue * 50) {
            imageScale = imageScale + imageScale * 0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            CheckEnable();
        }
    }

    public void SmallerImage() {
        if (imageTrans.sizeDelta.x > CompareValue) {
            imageScale = imageScale - imageScale * 0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            CheckEnable();
        }
    }

    /// <summary>
    /// Greys out a zoom button once its limit is reached. For a 3200-pixel-wide image the bounds
    /// are 320 and 16000.
    /// </summary>
    public void CheckEnable() {
        if (imageTrans.sizeDelta.x >= CompareValue * 50) {
            BiggerBtn.interactable = false;
        } else {
            BiggerBtn.interactable = true;
        }

        if (imageTrans.sizeDelta.x <= CompareValue) {
            SmallerBtn.interactable = false;
        } else {
            SmallerBtn.interactable = true;
        }
    }

    /// <summary>
    /// A null texture with a URL opens the panel first and starts a download. A null texture with
    /// no URL does nothing.
    /// </summary>
    public void ShowImage(Texture2D texture, int rendertype, string ImageURL = "") {
        if (texture != null) {
            ImageShow.texture = texture;
            // Destroys an earlier downloaded texture when a different one replaces it.
            if (downloadedTexture != null && downloadedTexture != texture) {
                Destroy(downloadedTexture);
                downloadedTexture = null;
            }
            imageWidth = texture.width;
            imageHeight = texture.height;
            imageScale = new Vector2(imageWidth, imageHeight);
            // Limits come from the pixel width, not the fitted width.
            CompareValue = imageWidth * 0.1f;
            // Fits the longer side to the box: 3200x1600 shows as 1600x800, and 1000x2000 shows as
            // 500x1000.
            if (imageWidth > imageHeight) {
                imageScale = new Vector2(ContentVec.x, imageHeight * ContentVec.x / imageWidth);
            } else {
                imageScale = new Vector2(imageWidth * ContentVec.y / imageHeight, ContentVec.y);
            }
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;

            // Without a URL, or with type -1, the share and download buttons keep whatever state
            // and values they already had.
            if(!string.IsNullOrEmpty(ImageURL) && rendertype != -1) {
                imageURL = ImageURL;
                renderType = rendertype;
                ShareBtn.gameObject.SetActive(true);
                DownloadBtn.gameObject.SetActive(true);

                if (rendertype == 6) {
                    // Takes the digits after "houselayoutsolution2cadfiles/", so
                    // ".../houselayoutsolution2cadfiles/123/..." gives CadID 123. Without a match,
                    // CadID keeps its previous value.
                    string pattern = @"houselayoutsolution2cadfiles/(\d+)/";
                    Match match = Regex.Match(ImageURL, pattern);

                    if (match.Success) {
                        CadID = int.Parse(match.Groups[1].Value);
                    } 
                }
            }
            // drawn over the panel that opens it (made before it, as ClickPhotoPanel, or after, as ChangePhotoPanel)
            this.transform.SetAsLastSibling();
            this.gameObject.SetActive(true);
        } else {
            if(string.IsNullOrEmpty(ImageURL)) return;

            this.gameObject.SetActive(true);
            StartCoroutine(GetRenderImage(ImageURL, rendertype));
        }
    }

    /// <summary>
    /// Downloads the image, decodes its bytes into a new texture and displays the texture returned
    /// by ZFTools.SetTextureUseMipMap. On failure it shows a tip and closes.
    /// </summary>
    IEnumerator GetRenderImage(string str, int rendertype) {
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(str)) {
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.Success) {
                Texture2D myTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                myTexture.LoadImage(www.downloadHandler.data);
                myTexture.Apply();
                var RenderTexture = ZFTools.SetTextureUseMipMap(myTexture);
                if (RenderTexture != null) {
                    ShowImage(RenderTexture, rendertype, str);
                    // Recorded after ShowImage so that call still sees the previous download as
                    // different and destroys it.
                    downloadedTexture = RenderTexture;
                }
            } else {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片加载失败,请重试"), 2f);
                this.Close();
            }
        }
    }

    /// <summary>
    /// Shows the default image before destroying the downloaded texture. It then clears the sharing
    /// state so the buttons stay hidden until the next ShowImage with a URL.
    /// </summary>
    public void Close() {
        ImageShow.texture = DefaultImage;
        if (downloadedTexture != null) {
            Destroy(downloadedTexture);
            downloadedTexture = null;
        }
        imageTrans.sizeDelta = new Vector2(1280, 800);
        imageURL = "";
        renderType = -1;
        ShareBtn.gameObject.SetActive(false);
        DownloadBtn.gameObject.SetActive(false);
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}
