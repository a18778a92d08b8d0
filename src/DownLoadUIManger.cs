/*
 * Loads remote images into UI Image components and caches each download on disk, so later requests
 * read the local copy. DownLoadTexture picks one of two caches. Without a productID, files go into
 * ClientMenu under persistentDataPath, keyed by file name. With a productID, the path comes from
 * ShareMethods.ReturnChoosePath. A cache hit is read synchronously through DisplaySprite and
 * ReadTexture. A miss starts the LoadTexture coroutine, which saves the bytes and assigns the
 * sprite. Product images are then sized to imageSize, or fitted to the texture's aspect ratio in
 * big-show mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DownLoadUIManger : MonoBehaviour
{
     
    /// <summary>
    /// This is the root of the ClientMenu cache; ClientMenuCreatePath adds the trailing slash and
    /// creates the folder when needed.
    /// </summary>
    public string ClientMenuPath
    {
        get => Application.persistentDataPath + "/APP/ClientMenu";
    }
    
     
     public delegate void LoadCallBack(Texture2D texture);

    #region 下载 ClientMenu 资源
    private const string exterion = "/ClientMenu";

    private static DownLoadUIManger instance;

    /// <summary>
    /// The first access creates a GameObject that persists across scene loads and hosts this
    /// component and its coroutines.
    /// </summary>
    public static DownLoadUIManger Instance
    {
        get
        {
            if (instance == null)
            {
                var obj = new GameObject("DownLoadUIManger");
                instance = obj.AddComponent<DownLoadUIManger>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public LoadCallBack loadCallBack;

    public Dictionary<string, Texture2D> allUITexture2D = new Dictionary<string, Texture2D>();

    List<string> wiatLoading = new List<string>();

    List<string> loading = new List<string>();
    public void DownLoadTexture(string url, Image image, Vector2 imageSize, string productID = "", bool isBigShow = false, GameObject BigShowLoading = null)
    {
        // Calls made while IsCurrentScene(1) is false return without loading or assigning
        // anything.
        if (!ZFTools.IsCurrentScene(1))
        {
            return;
        }
        // URLs shorter than 5 characters are ignored.
        if (string.IsNullOrEmpty(url) || url.Length < 5)
        {
            return;
        }
        // ClientMenu images are cached by file name alone, so two URLs ending in the same file
        // name share one cached file. This branch never changes the image's size.
        if (string.IsNullOrEmpty(productID))
        {
            string path = ClientMenuCreatePath;
            string name = Path.GetFileName(url);
            FileInfo info = new FileInfo(path + name);
            if (info.Exists)
            {
                image.sprite = DisplaySprite(path + name);
                if (BigShowLoading != null)
                {
                    BigShowLoading.SetActive(false);
                }
                return;
            }
            StartCoroutine(LoadTexture(url, productID, image, imageSize, isBigShow, BigShowLoading));
            return;
        }
        if (isContain(url, productID))
        {
            string path = localUrl(url, productID);
            path = path.Replace("file://", "");
            image.sprite = DisplaySprite(path);
            if (!isBigShow)
            {
                image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                image.GetComponent<RectTransform>().sizeDelta = imageSize;
            }
            else
            {
                var newSize = imageSize;
                // Big-show example: with imageSize (400,300) and an 800x400 texture, the wide
                // branch keeps width 400 and height becomes (int)(400/800*400)=200. Square
                // textures take the else branch and are fitted to imageSize.y.
                if (image.sprite.texture.width > image.sprite.texture.height)
                {
                    newSize = new Vector2(imageSize.x, (int)(imageSize.x / image.sprite.texture.width * image.sprite.texture.height));
                }
                else
                {
                    newSize = new Vector2((int)(imageSize.y / image.sprite.texture.height * image.sprite.texture.width), imageSize.y);
                }
                image.GetComponent<RectTransform>().sizeDelta = newSize;
            }
            if (BigShowLoading != null)
            {
                BigShowLoading.SetActive(false);
            }
            return;
        }
        StartCoroutine(LoadTexture(url, productID, image, imageSize, isBigShow, BigShowLoading));
    }

    /// <summary>
    /// Returns null when the file is missing; otherwise returns a sprite covering the whole texture
    /// with a centered pivot.
    /// </summary>
    private Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;
        Texture2D texture = ReadTexture(url);
        if (texture != null)
        {
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }

    private Texture2D ReadTexture(string url)
    {
        if (!File.Exists(url))
        {
            return null;
        }
        // The whole file is read into memory, and LoadImage then replaces the 2x2 placeholder with
        // the decoded image at its real size.
        FileStream files = new FileStream(url, FileMode.Open);
        files.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[files.Length];
        files.Read(bytes, 0, bytes.Length);
        files.Close();
        files.Dispose();
        Texture2D map = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        map.LoadImage(bytes);
        map.Apply();

        return map;
    }

    private void SaveImage(Texture2D texture, string url)
    {
        byte[] Grab = texture.EncodeToPNG();
        ZFTools.FileWrite(url, Grab);
    }

    IEnumerator LoadTexture(string url, string productID, Image image, Vector2 imageSize, bool isBigShow = false, GameObject BigShowLoading = null)
    {
        // The coroutine waits for the request to finish. On an error nothing is saved or assigned,
        // and BigShowLoading is left active.
        WWW www = new WWW(url);

        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            if (string.IsNullOrEmpty(productID))
            {
                string name = Path.GetFileName(url);
                // The raw downloaded bytes are written unchanged, so the cached file keeps the
                // server's image format.
                ZFTools.FileWrite(ClientMenuCreatePath + name, www.bytes);
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                texture.LoadImage(www.bytes);
                texture.Apply();
                // The image may be gone by the time the download ends; the file is still cached
                // for the next call.
                if (image != null)
                {
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
            else
            {
                var newPath = ShareMethods.ReturnChoosePath(url, productID);
                ShareMethods.CreateAssetsFile(newPath.Replace("file://", ""), www.bytes, www.bytes.Length);
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                texture.LoadImage(www.bytes);
                texture.Apply();
                if (image != null)
                {
                    image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    if (!isBigShow)
                    {
                        image.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                        image.GetComponent<RectTransform>().sizeDelta = imageSize;
                    }
                    else
                    {
                        var newSize = imageSize;
                        if (image.sprite.texture.width > image.sprite.texture.height)
                        {
                            newSize = new Vector2(imageSize.x, (int)(imageSize.x / image.sprite.texture.width * image.sprite.texture.height));
                        }
                        else
                        {
                            newSize = new Vector2((int)(imageSize.y / image.sprite.texture.height * image.sprite.texture.width), imageSize.y);
                        }
                        image.GetComponent<RectTransform>().sizeDelta = newSize;
                    }
                }
            }
            if (BigShowLoading != null)
            {
                BigShowLoading.SetActive(false);
            }
        }
    }

    public string localUrl(string url, string productID) => ShareMethods.ReturnChoosePath(url, productID);
    /// <summary>
    /// This reports whether the product image already exists at its local path, which decides
    /// between a disk read and a download.
    /// </summary>
    private bool isContain(string url, string id)
    {
        FileInfo info = new FileInfo(localUrl(url, id).Replace("file://", ""));
        return info.Exists;
    }

    /// <summary>
    /// Each access creates the ClientMenu folder if it is absent, so callers can write into it
    /// directly.
    /// </summary>
    private string ClientMenuCreatePath
    {
        get
        {
            if (!Directory.Exists(ClientMenuPath))
            {
                Directory.CreateDirectory(ClientMenuPath);
            }
            return ClientMenuPath + "/";
        }
    }

    #endregion

}
