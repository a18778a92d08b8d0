/*
 * Lists the video templates saved on the currently clicked room and lets the user edit, delete,
 * copy or add them. When the room has no templates, Open goes straight to RenderVideoPanel with an
 * empty argument and this panel does not open. Otherwise it creates one row per template and
 * starts a thumbnail download for each template that has an image URL. Close stops those downloads
 * and destroys every row, so each Open builds the list again. Both adding and copying are refused
 * once the room holds ten or more templates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectVideoRecordPanel : UIBase
{
    public Button CloseBtn;

    public Button AddBtn;

    public Transform VideoRecord_content;

    public GameObject VideoRecord_prefab;

    /// <summary>
    /// Thumbnail download coroutines, kept so that Close can stop them.
    /// </summary>
    private List<IEnumerator> LoadTextures = new List<IEnumerator>();

    /// <summary>
    /// The room being shown. Close resets it to null.
    /// </summary>
    private RoomDto _room;

    public override void Init()
    {
        AddBtn.onClick.AddListener(delegate
        {
            // At ten or more templates, a localized toast is shown instead of opening the editor.
            if (_room != null && _room.videoModelList.Count >= 10 )
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("已经超过保存的视频模板限制了，请删除一些多余的视频模板"), 0);
                return;
            }
            UIBaseManger.GetWindow<RenderVideoPanel>().Open("");
            Close();
        });

        CloseBtn.onClick.AddListener(delegate
        {
            Close();
        });
    }

    public override void Open(string str)
    {
        _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (_room.videoModelList != null && _room.videoModelList.Count > 0)
        {
            base.Open(str);
            foreach (var videoDto in _room.videoModelList)
            {
                GameObject videoObj = GameObject.Instantiate(VideoRecord_prefab, VideoRecord_content);
                // Each row is named after its template GUID. The handlers below capture this
                // iteration's template and row, so every row's buttons act only on their own
                // template.
                videoObj.name = videoDto.GUID;

                VideoRecordNode node = videoObj.GetComponent<VideoRecordNode>();
                if (node != null)
                {
                    if (!string.IsNullOrEmpty(videoDto.ImgUrl))
                    {
                        IEnumerator c = LoadTexture(videoDto.ImgUrl, node.image);
                        LoadTextures.Add(c);
                        StartCoroutine(c);
                    }
                    node.NameText.text = videoDto.Name;
                    node.EditBtn.onClick.AddListener(delegate
                    {
                        UIBaseManger.GetWindow<RenderVideoPanel>().Open(videoDto.GUID);
                        Close();
                    });
                    node.DeleteBtn.onClick.AddListener(()=>
                    {
                        // Only a confirmed dialog removes the template from the room list and
                        // destroys its row. Cancelling changes nothing.
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定删除视频模板?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
                        {
                            if (n)
                            {
                                _room.videoModelList.Remove(videoDto);
                                DestroyImmediate(videoObj);
                            }
                        }); 
                    });

                    node.CopyBtn.onClick.AddListener(delegate 
                    {
                        if (_room != null && _room.videoModelList.Count >= 10 )
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("已经超过保存的视频模板限制了，请删除一些多余的视频模板"), 0);
                            return;
                        }
                        // The copy gets a localized suffix on its name and a new GUID. It receives
                        // each of the source's VideoLocusList entries in order, is inserted at the
                        // front of the room list, and is then opened in the editor.
                        VideoModelDto CopyvideoDto = new VideoModelDto();
                        CopyvideoDto.Name = videoDto.Name + MultilingualController.GetLocalizationStringByKey("的副本");
                        CopyvideoDto.GUID = Guid.NewGuid().ToString();
                        videoDto.VideoLocusList.ForEach(i => {
                            CopyvideoDto.VideoLocusList.Add(i);
                        });

                        _room.videoModelList.Insert(0, CopyvideoDto);
                        UIBaseManger.GetWindow<RenderVideoPanel>().Open(CopyvideoDto.GUID);
                        Close();
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("副本创建完成"), 1f);
                    });
                }
            }
        }
        else
        {
            UIBaseManger.GetWindow<RenderVideoPanel>().Open("");
        }
    }

    public override void Close()
    {
        base.Close();
        _room = null;
        foreach (IEnumerator item in LoadTextures)
        {
            StopCoroutine(item);
        }
        LoadTextures.Clear();

        // Rows are destroyed from the last child to the first, so removing a child does not shift
        // the indices that are still to be visited.
        for (int i = VideoRecord_content.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(VideoRecord_content.GetChild(i).gameObject);
        }
    }

    IEnumerator LoadTexture(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // Results that arrive after the panel is destroyed or hidden are dropped without touching
        // the image.
        if (this != null && gameObject.activeSelf)
        {
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                // LoadImage resizes the 1x1 placeholder texture to the decoded image's size. The
                // scaling below then fits it into a 194-pixel box by its longer side. For example,
                // a 388x194 image becomes 194 by (194/388)*194 = 97.
                texture.LoadImage(www.bytes);
                texture.Apply();
                if (texture.width > texture.height)
                {
                    texture = ZFTools.ScaleTexture(texture, 194, (int)(194f / texture.width * texture.height));
                }
                else 
                {
                    texture = ZFTools.ScaleTexture(texture, (int)(194f / texture.height * texture.width), 194);
                }
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
            }
            // Runs after every finished download while the panel is active, whether or not the
            // download succeeded.
            Resources.UnloadUnusedAssets();
        }
    }
}
