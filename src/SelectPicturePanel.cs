/*
 * Opens native file dialogs through StandaloneFileBrowser for three jobs: loading a PNG or JPG
 * image into a Texture2D, saving a texture or passing a chosen save path to a caller, and picking
 * a PDF export path. Every dialog is asynchronous, so results arrive through lambdas that run when
 * the user closes the panel. Image loading first stores the caller's callback in a shared field
 * and then reports (texture, path, success) through it, showing a localized tip on failure. Image
 * bytes and size come from FileUtility.FileInfo, and any image wider or taller than 4096 pixels is
 * rejected.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SFB;
using System;
using System.IO;

public class SelectPicturePanel
{
    /// <summary>
    /// Lazily created single instance returned by Instance.
    /// </summary>
    private static SelectPicturePanel _instance;


    /// <summary>
    /// Receives the source url passed to SaveProject and the path the user chose in the save
    /// dialog.
    /// </summary>
    public delegate void SaveProjectCallback(string url,string savePath);
    
    /// <summary>
    /// Set by OpenDiaogBack and read only inside the dialog's completion lambda, so if a second
    /// request starts before the first dialog closes, both results go to the most recently stored
    /// callback.
    /// </summary>
    private Action<Texture2D, string, bool> CallBack;

    public static SelectPicturePanel Instance
    {
        get
        {
            // Created on first access and reused afterwards; nothing else assigns _instance.
            if (_instance == null)
                _instance = new SelectPicturePanel();
            return _instance;
        }
    }


    /// <summary>
    /// The callback must be stored before OpenDialog runs, because the asynchronous completion
    /// reads it from the field rather than from a parameter.
    /// </summary>
    public void OpenDiaogBack(Action<Texture2D, string, bool> callback)
    {
        this.CallBack = callback;
        OpenDialog();
    }


    private void OpenDialog()
    {
        // These stay null unless an image loads, so the cancel branch reports (null, null, false).
        Texture2D texturestr = null;
        string savepath = null;
        ExtensionFilter[] extensions = new[]{
            new ExtensionFilter("Image Files", "png", "jpg"),
        };
        // The last argument false disables multi-select, so paths holds at most one entry; an
        // empty array means the user cancelled.
        StandaloneFileBrowser.OpenFilePanelAsync(MultilingualController.GetLocalizationStringByKey("打开文件"), "", extensions, false, (string[] paths) => {

            string _url = string.Empty;

            if (paths.Length == 0)
            {
                if (CallBack != null)
                {
                    CallBack(texturestr, savepath, false);
                }
                return;
            }
            // Matching paths are joined with a trailing newline; with a single selection, the Trim
            // below strips that newline and leaves just the path.
            foreach (var itempath in paths)
            {
                // The extension check ignores case, so ".PNG" or ".JPG" is accepted as well.
                if (itempath.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || itempath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                {
                    _url += (itempath + "\n");
                }
            }

            if (!string.IsNullOrEmpty(_url))
            {
                // Backslashes become forward slashes, so a Windows path like C:\img\a.png is
                // passed on as C:/img/a.png.
                _url = _url.Replace("\\", "/").Trim();

                byte[] bytes = null;
                Vector2 imgsize = Vector2.zero;
                string errorStr = "";

                try
                {
                    // FileUtility.FileInfo supplies the file bytes and pixel size; a thrown
                    // exception becomes a localized message instead of escaping the lambda.
                    FileUtility.FileInfo(_url, out bytes, out imgsize);
                }
                catch (UnauthorizedAccessException)
                {
                    errorStr = MultilingualController.GetLocalizationStringByKey("没有权限读取该文件,请确认系统权限后重试.");
                }
                catch (Exception exception)
                {
                    errorStr = MultilingualController.GetLocalizationStringByKey("读取文件失败,请确认文件没有被占用后重试.") + "msg : " + exception.Message;
                }


                // A null bytes value is treated as a read failure, and errorStr is shown.
                if (bytes != null)
                {
                    // The limit is inclusive: a 4096×4096 image loads, while 4097×100 is rejected
                    // because either axis over 4096 is enough.
                    if (imgsize.x > 4096f || imgsize.y > 4096f)
                    {
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片宽度和高度最大不能超过4096像素,当前图片宽") + ":" +
                          imgsize.x + " " + MultilingualController.GetLocalizationStringByKey("高") + ":" +
                          imgsize.y, 3f);
                        if (CallBack != null)
                        {
                            CallBack(null, null, false);
                            return;
                        }
                    }
                    else
                    {

                        // LoadImage replaces the 2×2 placeholder size with the decoded image's
                        // size.
                        Texture2D img = new Texture2D(2, 2);
                        img.LoadImage(bytes);
                        img.Apply();

                        img.EncodeToPNG();

                        texturestr = img;
                        // The normalized path is returned with the texture so the caller knows
                        // which file it came from.
                        savepath = _url;

                        if (CallBack != null)
                        {
                            CallBack(texturestr, savepath, true);
                        }
                    }
                }
                else
                {
                    ZFTools.AlertTips(errorStr, 3f);

                    if (CallBack != null)
                    {
                        CallBack(null, null, false);
                    }
                }
            }
            else
            {
                // Reached when the picked path ends in neither .png nor .jpg.
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("文件格式有误,请确认后重试"), 3f);

                if (CallBack != null)
                {
                    CallBack(null, null, false);
                }
            }
        });
    }

    /// <summary>
    /// 保存某个图片
    /// </summary>
    /// <param name="texture"></param>
    public void SaveProject(Texture2D texture)
    {
        // A null texture opens no dialog and saves nothing.
        if (texture != null)
        {
            var extensions = new[] {
                new ExtensionFilter("", "png"),
                new ExtensionFilter("", "jpg")
            };
            // The default file name is a 12-digit timestamp: two-digit year, month, day, 24-hour
            // hour, minute and second.
            string _t = System.DateTime.Now.ToString("yyMMddHHmmss");
            StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", _t, extensions, (string path) =>
            {
                if (!string.IsNullOrEmpty(path))
                {
                    string protectpath = path;
                    // The pixels are copied into a new uncompressed RGBA32 texture before
                    // encoding; GetPixels requires the source texture to be readable.
                    Texture2D img = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
                    img.SetPixels(0, 0, texture.width, texture.height, texture.GetPixels());
                    img.Apply();

                    string exname = Path.GetExtension(protectpath);

                    byte[] pictureByte = null;
                    // The comparison is exact and case-sensitive, so only ".png" gets PNG bytes;
                    // any other extension, including ".PNG", is written as JPG.
                    if (exname.Equals(".png"))
                    {
                        pictureByte = img.EncodeToPNG();
                    }
                    else
                    {
                        pictureByte = img.EncodeToJPG();
                    }
                    if (pictureByte != null)
                        ZFTools.FileWrite(protectpath, pictureByte);

                    // The temporary copy is destroyed after writing, and the caller's texture is
                    // left as it is.
                    GameObject.Destroy(img);

                    // 提示保存成功
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存图片"), 1);
                }
            });
        }
    }

    /// <summary>
    /// Writes nothing itself: it only asks for a save path and passes the unchanged url and that
    /// path to callback. It does nothing when url is empty, when callback is null, or when the
    /// dialog is cancelled.
    /// </summary>
    public void SaveProject(string url, SaveProjectCallback callback)
    {
        if (!string.IsNullOrEmpty(url) &&callback!=null)
        {
            var extensions = new[] {
                new ExtensionFilter("", "png"),
                new ExtensionFilter("", "jpg")
            };
            string _t = System.DateTime.Now.ToString("yyMMddHHmmss");
            StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", _t, extensions, (string path) =>
            {
                if (!string.IsNullOrEmpty(path))
                {

                    callback(url, path);

                }
            });
        }
    }


    /// <summary>
    /// Asks for a .pdf path, suggesting displayName as the file name (or an empty name when
    /// displayName is empty), then hands data and the path to GeneratingPdf.
    /// </summary>
    public void SavePdf(ExportData data)
    {
        var extensions = new[] {
                new ExtensionFilter("", "pdf")
            };

        string _t = "";

        string strDate = DateTime.Now.ToString("yyMMddHHmmss");
        
        if (!string.IsNullOrEmpty(data.displayName))
        {
            _t = data.displayName+"";
        }

        Debug.Log("name = " + _t);

        StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", _t, extensions, (string path) =>
        {
            if (!string.IsNullOrEmpty(path))
            {
                // The success tip is shown right after Open returns; a cancelled dialog produces
                // neither the PDF nor the tip.
                GeneratingPdf.Instance.Open(data,path);
                
                // 提示保存成功
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存pdf成功"), 1);
               
            }
        });
    }
}
