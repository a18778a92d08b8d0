/*
 * Lists finished panorama renders as selectable rows and turns the user's picks into a navigation
 * request. Open asks an external picture-library interface for the render list. createGObjByData
 * then receives that JSON, stores it in JsonValue and instantiates one KrPanoPrefab row under
 * parent per qualifying image, naming each row after its CloudRenderID. The Generate button walks
 * those rows, collects the ticked ones and the one marked as front cover, checks the choice and
 * hands the request to PictureLibraryPanel. Close destroys all rows, so each opening rebuilds the
 * list from fresh data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GenerateKrPanoNavUrlPanel : UIBase
{
    public UnityEngine.UI.Button CanelBtn;
    public UnityEngine.UI.Button GenerateBtn;
    public Transform parent;
    public GameObject PanoImageprefab;
    public override void Init()
    {
        CanelBtn.onClick.AddListener(() =>
        {
            Close();
        });
        GenerateBtn.onClick.AddListener(() =>
        {
            GenerateKrPanoNavUrlRequestData pano = new GenerateKrPanoNavUrlRequestData();
            pano.PanoImages = new List<PanoImagesList>();

            // Rows are read in child order, which is the order createGObjByData made them, so the
            // request keeps that order.
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).GetComponent<KrPanoPrefab>().SelectPano.isOn)
                {
                    PanoImagesList panoImages = new PanoImagesList();
                    panoImages.SmallImageUrl = parent.GetChild(i).GetComponent<KrPanoPrefab>().SmallImageUrl;
                    // createGObjByData names each row after its CloudRenderID, so parsing the name
                    // gets the ID back; a row renamed to a non-number would throw here.
                    panoImages.CloudRenderID = int.Parse(parent.GetChild(i).name);
                    panoImages.RoomTypeName = parent.GetChild(i).GetComponent<KrPanoPrefab>().RoomTypeSelect.captionText.text;
                    pano.PanoImages.Add(panoImages);
                    // The cover is only read from ticked rows, so a cover toggle on an unticked
                    // row is ignored. If several ticked rows have it on, the last one wins.
                    if (parent.GetChild(i).GetComponent<KrPanoPrefab>().SelectFront.isOn)
                    {
                        pano.FrontCoverImageUrl = parent.GetChild(i).GetComponent<KrPanoPrefab>().SmallImageUrl;
                        FrontCoverImageUrl = parent.GetChild(i).GetComponent<KrPanoPrefab>().SmallImageUrl;
                    }
                }
            }
            if (pano.PanoImages.Count == 0)
            {
                //至少选择一张全景图喔
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("至少选择一张全景图喔"), 2.5f);
                return;
            }
            if (pano.FrontCoverImageUrl == null)
            {
                //请选择一张主图喔
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请选择一张主图喔"), 2.5f);
                return;
            }
            // An unnamed solution gets a default name written back into the shared program data,
            // so later readers see the same name as this request.
            if (string.IsNullOrEmpty(ShareMethods.currentProgramData.name))
            {
                ShareMethods.currentProgramData.name = ShareMethods.GetHouseLayoutSolutionDefName();
            }
            pano.PanoNavName= ShareMethods.currentProgramData.name;

            // 设计方案GUID
            pano.SolutionGUID = ShareMethods.currentProgramData.gUID;
            // The cover URL is passed twice: inside the request and separately through the field
            // set above.
            UIBaseManger.GetWindow<PictureLibraryPanel>().GenerateKrPano(pano, FrontCoverImageUrl);
        });
    }
    /// <summary>
    /// Holds each image that got a row in createGObjByData.
    /// </summary>
    private List<RoomImage> PanoImage = new List<RoomImage>();

    public RoomImageLibrary RLibray
    {
        // Each read deserializes JsonValue again, and the loop below reads this several times per
        // image; the result is not cached.
        get { return Newtonsoft.Json.JsonConvert.DeserializeObject<RoomImageLibrary>(JsonValue); }
    }
    public override void Open(string str)
    {
        base.Open(str);

        UnityToPC.unityToPC.OpenEffectPictureLibraryType = 1;
        CUserInterface.userInterface.fnEffectPictureLibrary("RenderList");
    }
    public void createGObjByData(string str)
    {
        this.JsonValue = str;
        for (int i = 0; i < RLibray.RoomImages.Count; i++)
        {
            // Only entries with Type 3 and progress of exactly 100 get a row, so partial renders
            // are skipped.
            if (RLibray.RoomImages[i].Type == 3 && RLibray.RoomImages[i].CloudRenderProgress == 100)
            {
                PanoImage.Add(RLibray.RoomImages[i]);
                GameObject g = Instantiate(PanoImageprefab, parent);
                g.name = RLibray.RoomImages[i].CloudRenderID+"";
                if (!string.IsNullOrEmpty(RLibray.RoomImages[i].RoomGUID))
                {
                    // When a room is found by GUID, its name is shown; otherwise the image's own
                    // roomTypeName is used.
                    RoomDto roomData = ShareMethods.GetRoomDtoDataByGUID(RLibray.RoomImages[i].RoomGUID);//空间房间数据
                    if(roomData!=null)
                        g.GetComponent<KrPanoPrefab>().SetPanoData(RLibray.RoomImages[i].SmallImageUrl, roomData.name,
                            RLibray.RoomImages[i].RoomGUID, RLibray.RoomImages[i].CreatTime);
                    else
                        g.GetComponent<KrPanoPrefab>().SetPanoData(RLibray.RoomImages[i].SmallImageUrl, RLibray.RoomImages[i].roomTypeName,
                            RLibray.RoomImages[i].RoomGUID, RLibray.RoomImages[i].CreatTime);
                }
                else
                {
                    g.GetComponent<KrPanoPrefab>().SetPanoData(RLibray.RoomImages[i].SmallImageUrl, RLibray.RoomImages[i].roomTypeName, 
                        RLibray.RoomImages[i].RoomGUID, RLibray.RoomImages[i].CreatTime);
                }
            }
        }

        //如果没有生成，就提示用户并关闭页面
        if (parent.childCount == 0)
        {
            //请先在3D模式渲染全景图,再制作全屋漫游喔!
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("请先在3D模式渲染全景图,再制作全屋漫游喔!"), "",
                MultilingualController.GetLocalizationStringByKey("我知道了"),"", (a) => { }, false, null, null, false);
            // No rows exist in this branch, so the loop destroys nothing. The panel closes through
            // base.Close, skipping the animated close of the override.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
            base.Close();
            StopAllCoroutines();
        }
    }
    public override void Close()
    {
        // Going from the last child down keeps the indices of the remaining children valid while
        // rows are removed.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        StopAllCoroutines();
    }
    /// <summary>
    /// Keeps the last chosen cover URL between Generate clicks. It is overwritten only when a
    /// ticked row has the cover toggle on.
    /// </summary>
    string FrontCoverImageUrl;
}
