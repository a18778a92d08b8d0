/*
 * Builds a PowerPoint deck with Aspose.Slides from a list of export records. CreatePPT starts one
 * download coroutine per image URL, which stores each texture in imagesDic by URL and lowers a
 * pending counter. FixedUpdate polls until that counter reaches zero, then WaitDownLoadEnd lays
 * out the slides. For each record it adds photo slides for images with no room, then photo slides
 * and product sheets of up to eight items for each room. It then drops the starting slide, asks
 * for a save path through StandaloneFileBrowser, writes the deck in the dialog callback, and Close
 * resets the shared state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;
using Aspose.Slides;
using SFB;

public class ExportPPTv2 : MonoBehaviour
{
    /// <summary>
    /// Singleton reference; whichever instance ran Awake last is the one other code reaches.
    /// </summary>
    public static ExportPPTv2 Instance;
    /// <summary>
    /// Deck under construction, created in CreatePPT and set to null by Close, so WaitDownLoadEnd
    /// must run between them.
    /// </summary>
    Presentation pres;
    Presentation TemplatePPT;
    private int InsertIndex;
    private int TemplatePPTpageCount;
    /// <summary>
    /// CreatePPT assigns the caller's list itself, not a copy, so the Clear in Close also empties
    /// the list the caller passed in.
    /// </summary>
    List<ExportPPTData> exportdatas = new List<ExportPPTData>();
    /// <summary>
    /// Downloaded textures keyed by their URL; SetPhotoPage skips any URL that has no entry here,
    /// such as one whose download failed.
    /// </summary>
    Dictionary<string, Texture2D> imagesDic = new Dictionary<string, Texture2D>();
    public string displayName;

    /// <summary>
    /// Number of image downloads still pending: raised once per started coroutine and lowered when
    /// each one ends.
    /// </summary>
    private int CorourineCount;
    /// <summary>
    /// Set once the downloads have been started so that FixedUpdate knows to wait for the counter
    /// and then build.
    /// </summary>
    private bool Createing;

    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// An empty list returns before any state changes; otherwise pres is replaced and the build
    /// runs now or after the downloads.
    /// </summary>
    public void CreatePPT(List<ExportPPTData> data, string TemplatePath, int insertIndex, bool openByCustomDetailsPanel = false)
    {
        if (data.Count == 0)
        {
            return;
        }
        TemplatePPT = null;
        exportdatas = data;
        if (TemplatePPT != null)
        {
            pres = TemplatePPT;
            TemplatePPTpageCount = TemplatePPT.Slides.Count; //获取导入ppt文稿的页数，用于插入文稿类型时完成读取
        }
        else
        {
            pres = new Presentation();
            // All layout coordinates below are in this 7680 by 4320 space, so 3840 is the
            // horizontal middle of a slide.
            pres.SlideSize = new System.Drawing.Size(7680, 4320);
        }

        if (openByCustomDetailsPanel)
        {
            // Skips the downloads and builds at once from whatever textures imagesDic already
            // holds.
            WaitDownLoadEnd();
            return;
        }

        CorourineCount = 0;
        foreach (var d in data)
        {
            if (d.ImageUrls != null && d.ImageUrls.Count > 0)
            {
                foreach (var p in d.ImageUrls)
                {
                    if (string.IsNullOrEmpty(p.ImageUrl)) continue;
                    // The counter is raised before the coroutine starts, so it already includes
                    // this download when the coroutine's first step runs.
                    CorourineCount++;
                    StartCoroutine(ExportPPTLoadImage(p.ImageUrl));
                }
            }
        }

        // With no URLs the counter is still zero, so the next FixedUpdate builds straight away.
        Createing = true;
    }

    public void FixedUpdate()
    {
        // The flag is cleared after the build, so each CreatePPT call produces one build.
        if (Createing && CorourineCount == 0)
        {
            WaitDownLoadEnd();
            Createing = false;
        }
    }
    // 生成产品清单
    public void WaitDownLoadEnd()
    {
        // Per record: images with an empty RoomGuid become photo slides titled with SolutionName;
        // then each room gets its own photos, titled with RoomName, and its product sheets.
        foreach (var d in exportdatas)
        {// 轮询每个户型
            List<string> housedetail = new List<string>();
            if (d.ImageUrls != null && d.ImageUrls.Count > 0)
            {
                foreach (var p in d.ImageUrls)
                {
                    if (string.IsNullOrEmpty(p.RoomGuid))
                    {
                        housedetail.Add(p.ImageUrl);
                    }
                }
            }

            if (housedetail.Count > 0)
            {
                SetPhotoPage(housedetail, d.SolutionName);
            }

            //循环当前户型内的房间
            foreach (var room in d.dicProducts)
            {
                // A room with an empty RoomGuid gets no photo slides, but its products still get
                // sheets below.
                if (!string.IsNullOrEmpty(room.RoomGuid))
                {
                    List<string> roomdetail = new List<string>();
                    if (d.ImageUrls != null && d.ImageUrls.Count > 0)
                    {
                        foreach (var p in d.ImageUrls)
                        {
                            if (string.IsNullOrEmpty(p.RoomGuid))
                            {
                                continue;
                            }

                            if (p.RoomGuid == room.RoomGuid)
                            {
                                roomdetail.Add(p.ImageUrl);
                            }
                        }
                    }

                    if (roomdetail.Count > 0)
                    {
                        SetPhotoPage(roomdetail, room.RoomName);
                    }
                }
                //处理每个房间的产品色板
                int needAddPageCount = Mathf.CeilToInt(room.products.Count / 8.0f);
                // Column x is row*800 + (row+1)*896, so columns start at 896, 2592, 4288 and 5984;
                // the last ends at 6784, leaving the same 896 margin to 7680.
                int add = 896;
                // One sheet per eight products, rounded up: nine products give ceil(9/8) = 2
                // sheets.
                for (int k = 0; k < needAddPageCount; k++)
                {
                    //每八个添加一个页面、每四个换一行
                    Slide slide = pres.AddEmptySlide();
                    Shape shap = slide.Shapes.AddRectangle(896, 300, 1000, 500);

                    shap.AddTextFrame(room.RoomName).FitTextToShape();
                    shap.LineFormat.ShowLines = false;
                    int index = 0;
                    // A null product, or one with no texture, ends this sheet's loop, so later
                    // items in the same group of eight are not placed; the next group still gets
                    // its own sheet.
                    for (int i = k * 8; i < (k + 1) * 8; i++)
                    {
                        if (i >= room.products.Count)
                        {
                            break;
                        }
                        if (room.products[i] == null)
                        {
                            break;
                        }
                        if (room.products[i].texture == null)
                        {
                            break;
                        }
                        //当前处理节点
                        TempNode node = room.products[i];
                        //产品主图
                        Stream stream = new MemoryStream(node.texture.EncodeToPNG());
                        Picture clsPicture = new Picture(pres, stream);
                        int id = pres.Pictures.Add(clsPicture);
                        // Items 0 to 3 form the top row at y 1000 and items 4 to 7 the lower row
                        // at y 2500; for example, item 5 goes in column 1 at y 2500.
                        int row = index >= 4 ? index - 4 : index;
                        int height = index >= 4 ? 2500 : 1000;
                        slide.Shapes.AddPictureFrame(id, row * 800 + (row + 1) * add, height, 800, 600);

                        //产品logo
                        Texture2D texture = node.LogoTexture;
                        Stream stream1 = new MemoryStream(texture.EncodeToPNG());
                        Picture clsPicture1 = new Picture(pres, stream1);
                        int id1 = pres.Pictures.Add(clsPicture1);
                        // The logo sits on the picture's top-left corner, 200 wide with its height
                        // keeping the aspect ratio: a 400 by 200 logo becomes 200 by 100.
                        slide.Shapes.AddPictureFrame(id1, row * 800 + (row + 1) * add, height, 200, (int)(200 * ((float)texture.height / texture.width)));

                        //产品名称
                        Shape shap1 = slide.Shapes.AddRectangle(row * 800 + (row + 1) * add, height + 650, 800, 160);
                        // Placed 650 below the picture top, just under the 600-high picture.
                        TextFrame tf = shap1.AddTextFrame(node.Name);
                        tf.FitTextToShape();
                        tf.FitShapeToText = true;
                        // FitShapeToText may shrink the shape, so it is moved right by half the
                        // leftover width to stay centred in the 800 column: a width of 500 shifts
                        // it by 150.
                        shap1.X = shap1.X + (800 - shap1.Width) / 2;
                        shap1.LineFormat.ShowLines = false;

                        //产品尺寸
                        Shape shap2 = slide.Shapes.AddRectangle(row * 800 + (row + 1) * add, height + 800, 800, 165);
                        // Underscores in the size text become asterisks, so "120_60" is shown as
                        // "120*60".
                        TextFrame tf2 = shap2.AddTextFrame(Regex.Replace(node.Size, "_", "*"));
                        tf2.FitTextToShape();
                        tf2.FitShapeToText = true;
                        shap2.X = shap2.X + (800 - shap2.Width) / 2;
                        shap2.LineFormat.ShowLines = false;

                        //产品数量
                        Shape shap3 = slide.Shapes.AddRectangle(row * 800 + (row + 1) * add, height + 950, 800, 160);
                        // The count is followed by the Chinese measure word 个.
                        TextFrame tf3 = shap3.AddTextFrame(node.Number + "个");
                        tf3.FitTextToShape();
                        tf3.FitShapeToText = true;
                        shap3.X = shap3.X + (800 - shap3.Width) / 2;
                        shap3.LineFormat.ShowLines = false;

                        index++;
                    }
                }
            }
        }

        // More than one slide means content was added beyond the slide the new Presentation starts
        // with; that first slide is then removed before saving.
        if (pres.Slides.Count > 1)
        {
            if (TemplatePPT == null)
            {
                pres.Slides.RemoveAt(0);
            }

            else if (InsertIndex > 0 && InsertIndex <= TemplatePPTpageCount)
            {
                //移除导入的ppt所有终点页面之后的页面
                for (int i = InsertIndex - 1; i < TemplatePPTpageCount; i++)
                {
                    TemplatePPT.CloneSlide(TemplatePPT.Slides[i], TemplatePPT.Slides.Count + 1);
                }

                // Originals are removed from the back, so removing one never shifts the index of a
                // slide still to be removed.
                for (int i = TemplatePPTpageCount - 1; i >= (InsertIndex - 1); i--)
                {
                    TemplatePPT.Slides.RemoveAt(i);
                }
            }
            try
            {
                var extensions = new[] { new ExtensionFilter("", "ppt") };
                Presentation deck = pres;

                StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", displayName, extensions, (string path) =>
                {
                    // An empty path means the dialog was cancelled, so nothing is written and no
                    // tip is shown.
                    if (!string.IsNullOrEmpty(path))
                    {
                        deck.Write(path);
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存ppt成功"), 1);
                    }
                });
            }
            catch (System.Exception)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存ppt失败，请确认替换保存的文件是否关闭"), 3);
            }
        }
        // Close runs right away, but a local reference to pres is captured by the save callback
        // above, so the write later uses the finished deck.
        Close();
    }
    /// <summary>
    /// Releases the deck, the cached textures and the export list, and closes the loading panel;
    /// after this, CreatePPT must run again before another build.
    /// </summary>
    public void Close()
    {
        pres = null;
        imagesDic.Clear();
        exportdatas.Clear();
        ZFTools.CloseLoadingPanel();
    }
    // 生成图片
    public void SetPhotoPage(List<string> images, string name)
    {
        // Images go two to a slide: an even index opens a new slide on the left and an odd index
        // goes on the right of the last slide. Index 0 also adds the title. Placement follows i,
        // so an image missing from imagesDic leaves its slot empty.
        for (int i = 0; i < images.Count; i++)
        {
            if (imagesDic.ContainsKey(images[i]))
            {
                Texture2D texture = imagesDic[images[i]];
                //确保给PPT的图片宽度在800以下
                if (texture.width > 800)
                {
                    // Height is set to 800 and width follows the aspect ratio: a 1600 by 900 image
                    // becomes 1422 by 800.
                    texture = ScaleTexture(texture, (int)((float)texture.width / (float)texture.height * 800), 800);
                }
                Stream stream = new MemoryStream(texture.EncodeToPNG());
                Picture clsPicture = new Picture(pres, stream);
                int id = pres.Pictures.Add(clsPicture);
                // On the slide the picture is 2000 high and as wide as its aspect ratio allows: a
                // 16:9 image gets a width of 3555.
                int width = (int)((float)texture.width / (float)texture.height * 2000);
                int height = 2000;
                if (i == 0)
                {
                    //空一张，为了多排板展示
                    int xAdd = 150;
                    // The picture normally ends 150 left of centre; a picture wider than 3690
                    // would start off the slide, so the gap drops to 50. With a width of 3555, x =
                    // 3840 - 3555 - 150 = 135.
                    if (3840 - width - 150 < 0)
                    {
                        xAdd = 50;
                    }
                    //居中对其图片，图片比ppt原来比例要小
                    Slide slide = pres.AddEmptySlide();
                    slide.Shapes.AddPictureFrame(id, 3840 - width - xAdd, 1700, width, height);
                    //图片标题
                    Shape shap = slide.Shapes.AddRectangle(3840 - width - xAdd, 700, 2000, 250);
                    TextFrame tf = shap.AddTextFrame(name);
                    tf.FitTextToShape();
                    tf.FitShapeToText = true;
                    // After the shape fits its text, it is centred on the slide's middle line.
                    shap.X = 3840 - shap.Width / 2;
                    shap.LineFormat.ShowLines = false;
                }
                else if (i % 2 == 0)
                {
                    pres.AddEmptySlide();
                    //新增页面
                    //左边
                    int xAdd = 150;
                    if (3840 - width - 150 < 0)
                    {
                        xAdd = 50;
                    }
                    // Added to the slide created just above, which is now the last one.
                    pres.Slides[pres.Slides.Count - 1].Shapes.AddPictureFrame(id, 3840 - width - xAdd, 1700, width, height);
                }
                else
                {
                    //右边
                    int xAdd = 150;
                    // The right picture starts 150 past centre; the gap becomes 50 when 3990 +
                    // width would pass the slide's right edge at 7680.
                    if (3990 + width > 7680)
                    {
                        xAdd = 50;
                    }
                    pres.Slides[pres.Slides.Count - 1].Shapes.AddPictureFrame(id, 3840 + xAdd, 1700, width, height);
                }
            }
        }
    }
    //图片缩放方法
    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        // Both factors simplify to 1/targetWidth and 1/targetHeight, giving the normalised
        // coordinates that GetPixelBilinear samples.
        float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
        float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // The flat pixel index is split into column px % targetWidth and row px / targetWidth:
            // with a width of 1422, px 1423 is column 1, row 1.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * ((float)Mathf.Floor(px / targetWidth)));
        }
        result.SetPixels(rpixels, 0);
        // Apply uploads the new pixels; the texture was created with mipmaps, so they are rebuilt
        // from level 0.
        result.Apply();
        return result;
    }

    /// <summary>
    /// On success the texture is stored under its URL. The counter is lowered whether or not the
    /// download worked, so a failed URL still lets the build start without that image.
    /// </summary>
    IEnumerator ExportPPTLoadImage(string str)
    {
        WWW w = new WWW(str);
        yield return w;
        if (w.isDone && string.IsNullOrEmpty(w.error))
        {
            var texture = w.texture;
            imagesDic[str] = texture;
        }
        CorourineCount--;
    }
}
