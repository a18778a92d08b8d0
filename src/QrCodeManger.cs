/*
 * Shows a QR code panel for a share link and lets the user save a screenshot of it. Instance
 * lazily instantiates the prefab from Resources, wires the close and download buttons, keeps it
 * across scenes and sets a 1920x1080 expand-mode scaler. InitializeQC rejects non-http links,
 * encodes the URL into a 256x256 texture with ZXing and sets the title. The download button runs
 * MixTexture, which reads the BG area of the screen after the frame ends and passes it to
 * SelectPicturePanel. Two further helpers place a QR texture onto a base image and build a QR
 * texture of any size.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class QrCodeManger : MonoBehaviour {
    private static QrCodeManger instance;
    public static QrCodeManger Instance
    {
        get{
            // The first access creates and initializes the panel; later calls return the same
            // instance.
            if (instance == null)
            {
                GameObject UIRoot = GameObject.Instantiate(Resources.Load<GameObject>("PC/3D/QrCodeManger"));
                instance = UIRoot.GetComponent<QrCodeManger>();
                instance.Initialize();
                DontDestroyOnLoad(instance);
                CanvasScaler scaler = UIRoot.GetComponent<CanvasScaler>();
                scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                scaler.referenceResolution = new Vector2(1920, 1080);
                scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            }
            return instance;
        }
    }
    public Image image;
    public Text TitleText;
    public Transform BG;
    public Button closeBtn;
    public Button downLoadBtn;
    private void Initialize()
    {
        closeBtn.onClick.AddListener(() => {
            // Closing clears the sprite, and the next InitializeQC sets a new one.
            this.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            image.sprite = null;
        });
        downLoadBtn.onClick.AddListener(()=> {
            StartCoroutine(MixTexture());
        });
    }
    /// <summary>
    /// 截屏方法
    /// </summary>
    /// <returns></returns>
    public IEnumerator MixTexture()
    {
        RectTransform bgRect = BG.GetComponent<RectTransform>();
        if(bgRect!=null)
        {
            float scale = GetComponent<Canvas>().scaleFactor;
            // Texture size is the BG rect in canvas units times the canvas scale factor, which
            // gives screen pixels.
            Texture2D screenShot = new Texture2D( (int)(bgRect.rect.width * scale), (int)(bgRect.rect.height * scale), TextureFormat.RGB24, true);
            // ReadPixels needs the frame to be fully rendered, so the read waits for the end of
            // the frame.
            yield return new WaitForEndOfFrame();
                    
            // Converts BG's local position into its lower-left screen corner. For a 1920 wide
            // screen, BG width 800, scale 1 and x 0, this gives (1920-800)/2 = 560.
            float sacreenWidth = (BG.localPosition.x * scale + (Screen.width - bgRect.rect.width * scale) / 2);
            float screenHeight = (BG.localPosition.y * scale + (Screen.height - bgRect.rect.height * scale) / 2);
            screenShot.ReadPixels(new Rect(sacreenWidth, screenHeight, (int)(bgRect.rect.width * scale), (int)(bgRect.rect.height * scale)), 0, 0, true);
            screenShot.Apply();
            SelectPicturePanel.Instance.SaveProject(screenShot);
        }

    }
   

    /// <summary>
    /// 初始化二维码图片
    /// </summary>
    public void InitializeQC(string url,string Text="")
    {
        // Only links starting with http, in any case, are encoded. Any other link shows a tip and
        // leaves the panel unchanged.
        if (String.IsNullOrEmpty(url) || !url.ToLower().StartsWith("http"))
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("当前分享图片暂无网络路径，请保存后分享"), 3f);
            return;
        }
        Texture2D texUser = QcTex(url);
        gameObject.SetActive(true);
        if (texUser != null)
        {
            image.sprite = Sprite.Create(texUser, new Rect(0, 0, texUser.width, texUser.height), new Vector2(0.5f, 0.5f));
        }
        // Title priority: the explicit text first, then the open house name in SmallHouse, then a
        // localized default.
        if (!String.IsNullOrEmpty(Text))
        {
            TitleText.text = Text;
        }
        else
        {
            if(ZFTools.IsCurrentScene((int)ZFSceneType.SmallHouse))
            {
                TitleText.text =ShareMethods.currentProgramData.name;
            }
            else
            {
                TitleText.text = MultilingualController.GetLocalizationStringByKey("喜云-装修设计很简单");
            }
        }
    }

    /// <summary>
    /// 使用二维码的第三方
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    Texture2D QcTex(string url)
    {
        // The QR size comes from this texture, so Encode is asked for 256x256 pixels.
        Texture2D myQR = new Texture2D(256, 256, TextureFormat.RGBA32, false);
        
        Color32[] color32 = Encode(url, myQR.width, myQR.height);
        myQR.SetPixels32(color32);
        myQR.Apply();
        return myQR;
    }

    /// <summary>
    /// 绘制二维码的方法
    /// </summary>
    /// <param name="textForEncoding"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    Color32[] Encode(string textForEncoding, int width, int height)
    {
        // BarcodeWriter renders the QR code straight to Color32 pixels at the requested width and
        // height.
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,//指定格式   
            Options = new ZXing.QrCode.QrCodeEncodingOptions()
            {
                Height = height,
                Width = width,
            }
        };
        return writer.Write(textForEncoding);
    }

    /// <summary>
    /// 制作二维码图片，并且添加到现与图片背景上
    /// </summary>
    /// <param name="tex_base"></param>
    /// <param name="tex_code"></param>
    /// <returns></returns>
    public Texture2D MixImagAndQRCode(Texture2D tex_base, Texture2D tex_code)
    {
        // 复制底图，生成新的Texture2D对象  

        Texture2D tex_copy = GameObject.Instantiate(tex_base);

        // 计算二维码在底图上的偏移位置  

        Vector2 offset = new Vector2((float)(tex_base.width - tex_code.width) / tex_base.width, (float)(tex_base.height - tex_code.height) / tex_base.height);

        // 宽w，高h  

        for (int w = 0; w < tex_code.width; w++)

        {

            for (int h = 0; h < tex_code.height; h++)

            {

                // 计算二维码像素对应在底图上的位置坐标

                int pixel_x = (int)(offset.x * tex_base.width + w);

                // The offset is stored as a fraction and multiplied back, so the code lands in the
                // base image's top-right corner. A base of 512 and a code of 256 give 0.5 and a
                // start pixel of 256.
                int pixel_y = (int)(offset.y * tex_base.height + h);

                // 直接取二维码的颜色  

                Color color_p = tex_code.GetPixel(w, h);

                // Only the instantiated copy is written, so tex_base is left as it was.
                tex_copy.SetPixel(pixel_x, pixel_y, color_p);

            }

        }
        tex_copy.Apply();
        return tex_copy;
    }

    /// <summary>
    /// Builds a black-and-white QR code of any width and height, using UTF-8, margin 1 and error
    /// level M. The texture takes the matrix's actual width and height.
    /// </summary>
    public static Texture2D GenerateQRImageFreeSize(string content, int width, int height)
    {
        MultiFormatWriter writer = new MultiFormatWriter();
        var hints = new System.Collections.Generic.Dictionary<EncodeHintType, object> { { EncodeHintType.CHARACTER_SET, "UTF-8" }, { EncodeHintType.MARGIN, 1 }, { EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.M } };
        // MARGIN 值越小，二维码边缘空白越小
        var result = writer.encode(content, ZXing.BarcodeFormat.QR_CODE, width, height, hints); //在这里调节宽和高 这样直接生成宽和高非等比的二维码
        var w = result.Width;
        var h = result.Height;
        print(string.Format("w={0},h={1}", w, h));
        var texture = new Texture2D(w, h);
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++) 
            {

                // Set modules become black and the others white, filled row by row from the
                // texture's bottom-left origin.
                if (result[x, y])      //如果y轴有数据，就会显示黑色补全             
                { texture.SetPixel(x, y, Color.black); }     //前x,y第一个参数区域为图片坐标所在显示范围的设定，正常说法是像素（从左往右，从下到上） right，top
                else{ texture.SetPixel(x, y, Color.white); }
            }
        }
        texture.Apply();

        return texture;
    }
    IEnumerator CliQrCode(string url)
    {
        string apiUrl= string.Format("https://cli.im/api/qrcode/code?text={0}&mhid=YOUR_MHID", url);
        WWW www = new WWW(apiUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // The image URL is cut from the page text starting 12 characters past the first "<img
            // src=" and ending at the next double quote.
            string img = www.text.Substring(www.text.IndexOf("<img src=") + 12, www.text.Length - (www.text.IndexOf("<img src=") + 12));
            string imgurl = img.Substring(0, img.IndexOf("\""));
        }
    }
}
