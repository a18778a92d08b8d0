/*
 * Turns string callbacks into UI actions; each string is a numeric code, a flag or a JSON payload.
 * Most methods deserialize or compare the string, then open, close or update a window fetched
 * through UIBaseManger.GetWindow, or send a choice back through CUserInterface. The instance is
 * exposed through the static unityToPC field and kept alive across scene loads. Some state is held
 * between calls: OpenEffectPictureLibraryType and UpdateResolutionRenderID choose where the next
 * picture-library result goes, isSaveData changes the next loading message, and AI room and group
 * data are cached for other code to read. The facsimile image flow runs FileDialogResult,
 * LoadLocalImageData, UploadFacCallback, then the load-end and real-scale callbacks that drive
 * FacsimilePanel.
 */
using Dto;
using DTO.Paging;
using Syleria.Welvatra.Tool.GifPPM;
using Newtonsoft.Json;
using Serve2020;
using System;
using System.Collections;
using System.Collections.Generic;
using UIframe;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using static Syleria.Welvatra.Tools.Tools;
using System.Net.NetworkInformation;
using Internal.Mono;
using Random = UnityEngine.Random;
using SyleriaUI.Manger;
using UIWidgets;
using UnityEngine.UI;

public class UnityToPC : MonoBehaviour {
    [HideInInspector]
    public static UnityToPC unityToPC = null;
    //素材库类型 0.效果图库 1.全景图导航库 2.ppt导出图片
    [HideInInspector]
    public int OpenEffectPictureLibraryType = 0;
    /// <summary>
    /// When non-zero, the next _UserOpenEffectPictureLibrary call passes its result and this ID to
    /// RenderImagePanel.DeleteUpPhoto instead of a library window. It is then reset to 0, so it
    /// applies to one callback only.
    /// </summary>
    public int UpdateResolutionRenderID = 0;
    /// <summary>
    /// One-shot flag for _UserSetLoadingView: when set, the next open request shows the loading
    /// panel without the default loading text and clears the flag.
    /// </summary>
    public static bool isSaveData = false;
    /// <summary>
    /// Holds the last value parsed by _UserDragProDontAddLocal; only this class can set it.
    /// </summary>
    public bool m_SpriteState { get; private set; } = false;
    void Awake()
    {
        unityToPC = this;
    }
    void Start()
    {
        // Keeps this object, and so the unityToPC reference, valid across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    #region P_C 

    //变更状态时 banner菜单栏  返回首页，退出程序 确定弹窗 0退出 1改动过 2渲染完成
    public void _ModifyRecordMessageIOS(string str)
    {
        // int.Parse throws on a non-numeric string. Codes other than 0, 1 or 2 skip the switch and
        // only refresh the top panel below.
        switch (int.Parse(str))
        {
            case 0:
                // With backExitDesign set, code 0 clears program data, resets the new-build and
                // design click flags, closes any open render and loads the scene. The early return
                // skips the DrawSpriteChange call at the end.
                if (PCController.backExitDesign)
                {
                    CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    if (RenderImageAndVideoController.renderImageAndVideoController != null)
                    {
                        RenderImageAndVideoController.renderImageAndVideoController.CloseRender(0);
                    }

                    UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
                    return;
                }
                else
                {
                    // Without an exit request, a design that is not in facsimile mode asks whether
                    // to save the sample plan; facsimile mode clears the view directly.
                    if (!UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
                    {
                        UIBaseManger.GetWindow<NewBuildPanel>().SetContent(MultilingualController.GetLocalizationStringByKey("是否保存当前样板方案"));
                    }
                    else
                    {
                        CSencesController.Instance.fnClearCurrentProgramDataEmd("ClearView");

                    }
                }
                break;
            case 1:
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent(MultilingualController.GetLocalizationStringByKey("是否保存当前样板方案"));
                break;
            case 2:
                // Code 2 adds a warning about unfinished renders to the save prompt when
                // RoomStyleAndType reports a render in progress.
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent(RoomStyleAndType.Instance.IsRender ? MultilingualController.GetLocalizationStringByKey("有渲染图未完成，是否保存当前样板方案") : MultilingualController.GetLocalizationStringByKey("是否保存当前样板方案"));
                break;
        }

        // Every path reaches this line except the exit branch of code 0.
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }
    /// <summary>
    /// 拍照完成
    /// </summary>
    public void _UserCaptureEffectPictureEnd()
    {
        // Shows the localized capture-complete alert for three seconds.
        PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("拍照完成"), 3f);
    }
    /// <summary>
    /// 云端渲染结果图片 字符串路径以逗号分隔
    /// </summary>
    /// <param name="str"></param>
    public void _UserCreateCloudRenderResultEnd(string str)
    {
        // The string holds result image paths separated by commas and is passed on unchanged;
        // renderImageAndVideoController is not null-checked here.
        RenderImageAndVideoController.renderImageAndVideoController.CommitRender(str);
    }
    public void _UserCreateSmallByLocalPath(string str)
    {

    }
    //IOS提示当前共计多少个房间
    public void _UserInformCurrentHaveSomeRoom(string str)
    {
    }
    //生成效果图加入数据库 无异步情况
    public void _UserCreateEffectPictureEndAddDB(string str)
    {
        // Null or empty input is ignored. Otherwise the JSON is deserialized into a screenshot
        // relationship record and inserted through PCDatabase.
        if(!string.IsNullOrEmpty(str))
        {
            D3ProductScreenshotRelationshipDto d3ProductScreenshotRelationshipDto = Newtonsoft.Json.JsonConvert.DeserializeObject<D3ProductScreenshotRelationshipDto>(str);
            PCDatabase.pcDatabase.insertD3ProductScreenshotRelationshipDto(d3ProductScreenshotRelationshipDto);
        }
    }
    //这些是从效果图界面点击出来的
    public void _UserPanoImgDisplayEnd()
    {
        ZFTools.CloseLoadingPanel();
    }
    //打开PC素材库返回数据生成界面 OpenEffectPictureLibraryType 个界面识别
    public void _UserOpenEffectPictureLibrary(string str)
    {
        // A pending resolution-update ID takes priority over the routing by library type.
        if (UpdateResolutionRenderID != 0)
        {
            // The ID is cleared even when RenderImagePanel is missing, and in that case the result
            // goes nowhere.
            if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
            {
                UIBaseManger.GetWindow<RenderImagePanel>().DeleteUpPhoto(str, UpdateResolutionRenderID);
            }
            UpdateResolutionRenderID = 0;
        }
        else
        {
            if (OpenEffectPictureLibraryType == 2)
            {
                // The PPT image panel receives the images only when it exists and its GameObject
                // is active; otherwise the result goes nowhere.
                if (QuotationOrderPanel.Instance.pptImagePanel != null && QuotationOrderPanel.Instance.pptImagePanel.gameObject != null && QuotationOrderPanel.Instance.pptImagePanel.gameObject.activeSelf)
                {
                    QuotationOrderPanel.Instance.pptImagePanel.CreateImages(str);
                }
            }
            else if (OpenEffectPictureLibraryType == 1)
            {
                //全景navURl
                UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>().createGObjByData(str);
            }
            else if (OpenEffectPictureLibraryType == 0)
            {
                //效果图库
                UIBaseManger.GetWindow<PictureLibraryPanel>().createGObjByData(str);
            }
        }
    }
    /// <summary>
    /// 设置ios渲染按钮点击状态
    /// </summary>
    /// <param name="str">0不能点击2 提示退出纹理视图 </param>
    public void _UserSetCloudRenderBtnStatus(string str)
    {
        // Codes "0" and "2", and any unknown string, leave the render button disabled; only "1"
        // enables it. Example: "2" disables rendering and sets the tip text to
        // RenderCameraTip2Key, while "0" uses RenderCameraTipKey.
        bool m_IsRenderState = false;
        switch (str)
        {
            case "0":
                m_IsRenderState = false;
                break;
            case "1":
                m_IsRenderState = true;
                break;
            case "2":
                m_IsRenderState = false;
                break;
        }
        UIBaseManger.GetWindow<RenderImagePanel>().RenderState = m_IsRenderState;

        // The tip panel opens only if it is not already visible, so repeated disabling calls
        // neither reopen it nor change its text. Enabling closes it only if it is visible.
        if (!m_IsRenderState)
        {
            //当前是渲染状态打开提示	
            if (!UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<RenderTipImagePanel>().Open(str);
                string tipsKey = "RenderCameraTipKey";
                if (str == "2")
                {
                    tipsKey = "RenderCameraTip2Key";
                }
                UIBaseManger.GetWindow<RenderTipImagePanel>().changeAlertText(tipsKey);
            }

        }
        else
        {
            if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
            }
        }
    }
    /// <summary>
    /// 双击太阳获得太阳操作数据
    /// </summary>
    /// <param name="str"></param>
    public void _UserClickSun(string str)
    {
        UIBaseManger.GetWindow<ClickSunPanel>().Open(str);
    }
    /// <summary>
    /// 双击辅助光
    /// </summary>
    /// <param name="str"></param>
    public void _UserClickLight(string str)
    {
        if(!string.IsNullOrEmpty(str))
        {
            // Null or empty input is skipped. The light setting panel opens only when the JSON
            // yields a clickLight, and it is identified by that light's GUID.
            DoubleTapLightDto result = JsonConvert.DeserializeObject<DoubleTapLightDto>(str);
            if (result != null && result.clickLight != null)
            {
                UIBaseManger.GetWindow<RenderImageLightSettingPanel>().OpenLightSetting(result.clickLight.GUID);
            }
        }
    }
    //当前3D视图下房间GUID
    public void _UserCurrentHouseLayoutGUID(string str)
    {
    }
    //2d绘制结束
    public void _UserDrawRectRoomEnd(string str)
    {
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }
    public void _ClickMapGoto2D()
    {
    }
    public void _ClickMapGoto3D()
    {
        UIBaseManger.GetWindow<TopOpratePanel>().goto3DReloadView();
    }
    //接收到C#提示信息
    public void _newAlertCommonToast(string json)
    {
        PromptData promptDto = Newtonsoft.Json.JsonConvert.DeserializeObject<PromptData>(json);
        // The "MoreYaoXian" code is swapped for a localized message before display. Other messages
        // are shown as sent, for 1.5 seconds.
        if (promptDto != null && promptDto.message != null && promptDto.message.Equals("MoreYaoXian"))
        {
            promptDto.message = MultilingualController.GetLocalizationStringByKey("一面墙不允许放置超过两条腰线");
        }
        // Nothing is shown when the JSON deserializes to null or no global tip panel exists.
        if (AlertGlobalTipPanel.Instance != null && promptDto != null)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(promptDto.message, 1.5f);
        }
    }
    public void _UserDrawPointAddedNewRoom()
    {
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }
    public void _UserDrawSingleWallEnd(string str)
    {
        UIBaseManger.GetWindow<ClickSingleWallEndPanel>().Open(str);
    }
    public void _UserUndoRedoDisplayStatus(string str)
    {
        // Sets the 2D undo/redo pair; _3DUserUndoRedoDisplayStatus sets the separate 3D pair on
        // the same panel from the same payload shape.
        UndoRedoDisplayStatusData statusData = Newtonsoft.Json.JsonConvert.DeserializeObject<UndoRedoDisplayStatusData>(str);
        TopOpratePanel topOpratePanel = UIBaseManger.GetWindow<TopOpratePanel>();
        topOpratePanel.CanUnDo = statusData.canUndo;
        topOpratePanel.CanReDo = statusData.canRedo;
    }
    public void _3DUserUndoRedoDisplayStatus(string str)
    {
        UndoRedoDisplayStatusData statusData = Newtonsoft.Json.JsonConvert.DeserializeObject<UndoRedoDisplayStatusData>(str);
        TopOpratePanel topOpratePanel = UIBaseManger.GetWindow<TopOpratePanel>();
        topOpratePanel._3DCanUnDo = statusData.canUndo;
        topOpratePanel._3DCanReDo = statusData.canRedo;
    }
    /// <summary>
    /// 设置组合按钮显示与隐藏
    /// </summary>
    /// <param name="str">1:显示, 0:隐藏 </param>
    public void _UserSetZuHeBtnShowOrHidden(string str)
    {
        // Any string other than "1" hides the combine button. Nothing happens if the top panel is
        // missing.
        if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
        {
            if (str.Equals("1"))
            {
                UIBaseManger.GetWindow<TopOpratePanel>().CombineState = true;
            }
            else
            {
                UIBaseManger.GetWindow<TopOpratePanel>().CombineState = false;
            }
        }
    }
    public void _UserSplitGroupAlert()
    {
        // The split is sent through CSencesController only when the user confirms; cancelling does
        // nothing.
        System.Action<bool> action = (bool n) =>
        {
            if (n)
            {
                CSencesController.Instance.ConfirmSplitGroupToU3d();
            }
        };
        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定拆分组合?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", action);
    }
    /// <summary>
    /// 检测当前户型里面是否存在墙体,如果没有则不能切3D
    /// </summary>
    /// <param name="str">0 没有 1 有</param>
    public void _UserReturnCurrentHouseIsHaveWall(string str)
    {
        // Only "1" allows switching to 3D; "0" or any other string blocks it.
        if (str.Equals("1"))
        {
            UIBaseManger.GetWindow<TopOpratePanel>().isCanGoTo3D = true;
        }
        else
        {
            UIBaseManger.GetWindow<TopOpratePanel>().isCanGoTo3D = false;
        }
    }

    //房间被点击回调
    public void _UserRoomChickMessage2D(string str)
    {
        // The click is ignored while the pointer is over a UI GameObject, so clicks on open UI
        // don't also open the room panel.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<RoomChickMessage2DPanel>().Open(str);
        }
    }
    //墙面被点击
    public void _UserWindowAndDoorChickMessage2D(string jsonValue)
    {
        ChangeType changeType = JsonConvert.DeserializeObject<ChangeType>(jsonValue);

        // A methodType of "ClickWall" opens the wall panel; every other methodType is handled as a
        // door or window click. The raw JSON, not the parsed object, is passed on.
        if (changeType.methodType.Equals("ClickWall"))
        {
            UIBaseManger.GetWindow<Click2dWallpanel>().Open(jsonValue);
            return;
        }
        UIBaseManger.GetWindow<ClickDoorPanel>().Open(jsonValue);
    }
    //商品双击事件,墙体双击事件
    public void _UserHouseChickMessage2D(string str)
    {
        // Routing: isGroup 1 with Type 0 or 1 opens the furniture group panel, isGroup 0 opens the
        // single item panel, and isGroup 1 with Type 2 opens the chair group panel. Other
        // combinations, such as isGroup 1 with Type 3, open nothing.
        DoubleClickProduct doubleClickProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<DoubleClickProduct>(str);
        //家具组
        if (doubleClickProduct.isGroup == 1)
        {
            //电器和家具
            if (doubleClickProduct.Type == 1 || doubleClickProduct.Type == 0)
            {
                UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
            }
        }
        if (doubleClickProduct.isGroup == 0)
        {
            UIBaseManger.GetWindow<HouseClickMessagePanel>().Open(str);
        }
        else if (doubleClickProduct.isGroup == 1 && doubleClickProduct.Type == 2)
        {
            // Is3D is set before Open; the 3D handler sets it to true on the same panel.
            UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = false;
            UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
        }
    }
    /// <summary>
    /// 家具双击事件  
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseDoubleClickProsMessage2D(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            UIBaseManger.GetWindow<MultipleFurniturePanel>().Open(str);
        }
    }
    //墙面长按事件(无意义) 
    public void _UserLongpressDeleteWall()
    {
    }
    // 房间长按事件(无意义)
    public void _UserLongpressDeleteRoom()
    {
    }
    //产品双击事件
    public void _UserHouseChickEvent3D(string str)
    {
        // Unlike the 2D handler, grouped furniture returns early here. Any non-zero isGroup not
        // handled above goes to the chair group panel: isGroup 1 with Type 3 opens
        // PutChairGroupPanel here but nothing in 2D. Each window is null-checked before use.
        DoubleClickProduct doubleClickProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<DoubleClickProduct>(str);
        //家具组
        if (doubleClickProduct.isGroup == 1)
        {
            //电器和家具
            if (doubleClickProduct.Type == 1 || doubleClickProduct.Type == 0)
            {
                if (UIBaseManger.GetWindow<ClickFurnitureGroupPanel>() != null)
                {
                    UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
                }
                return;
            }
        }
        if (doubleClickProduct.isGroup == 0)
        {
            if (UIBaseManger.GetWindow<HouseChick3DEventPanel>() != null)
            {
                UIBaseManger.GetWindow<HouseChick3DEventPanel>().Open(str);
            }
        }
        else
        {
            if (UIBaseManger.GetWindow<PutChairGroupPanel>() != null)
            {
                UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = true;
                UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
            }
        }
    }
    //3D情况下点击门窗回调
    public void _UserHouseChickHoleMessage3D(string json)
    {
        UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().Open(json);
    }
    //3D情况下点击墙饰
    public void _UserHouseChickWallDecorMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>().Open(str);
        }
    }
    /// <summary>
    /// 硅藻泥点击
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseClickGuiZaoni3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseClickGuiZaoNi3Dpanel>().Open(str);
        }
    }

    /// <summary>
    /// 3D情况下当前拼花
    /// </summary>
    /// <param name="str"></param>
    public void _UserDoubleClickPinHua(string str)
    {
        // Pattern editing only shows a localized tip saying the PC client does not support it; the
        // payload is not used.
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("电脑端暂时不支持编辑拼花,请使用iPad端编辑拼花."),1);
    }

    /// <summary>
    /// 3D情况下点击地面材料
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseChickFurrMessage(string str)
    {
        UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Open(str);
    }
    /// <summary>
    /// 3D提交线脚  
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseChickTiJiaoXianAndDingXian(string str)
    {
        UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().Open(str);
    }
    //线面点击
    public void _UserWindowAndDoorChickMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().Open(str);
        }
    }
    //当前刺绣图片
    public void _UserCiZhuanViewMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<CiZhuanViewMessagePanel>().Open(str);
        }
    }
    //吊顶灯光点击事件
    public void _UserHouseChickCeilingLightMessage3D(string str)
    {
        UIBaseManger.GetWindow<ClickCeilLightPanel>().Open(str);
    }
    //雕像点击消息
    public void _UserHouseChickSculptureMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChickScuplature3DPanel>().Open(str);
        }
    }
    //3D腰线点击消息
    public void _UserYaoXianMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().Open(str);
        }        
    }

    //创建波打线UI
    public void _UserCreateBoDaXianMessageToiOS()
    {
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Open("");
    }

    //波打线被点击 0 整体点击 其他为当前image的名称;绘制完毕点击回调
    public void _UserBoDaXianMessageToiOS(string str)
    {
        // "0" means the whole line was clicked. After confirmation, a ChangeType with methodType
        // "deleteBoDaXian" is serialized and sent through fnModifyProduce3D. Any other string is
        // treated as a point image name and passed to the point panel.
        if (str.Equals("0"))
        {
            System.Action<bool> action = (bool n) =>
            {
                if (n)
                {
                    string jsonValue = Newtonsoft.Json.JsonConvert.SerializeObject(new ChangeType() { methodType = "deleteBoDaXian" });
                    CUserInterface.userInterface.fnModifyProduce3D(jsonValue);
                }
            };
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除整条波打线?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", action);
        }
        else
        {
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Open(str);
        }
    }
    public void _UserHandBoDaXianComplete(string str)
    {
        //手动绘制预留点被点击完成
        if (str.Equals("1"))
        {
            // Only "1" restores the main layout: the left menu and top panel reopen, both
            // edge-line panels close and the right bottom panel is reactivated.
            UIBaseManger.GetWindow<LeftMenuManger>().Open("");


            UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Close();
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Close();
            UIBaseManger.GetWindow<TopOpratePanel>().Open("");
            UIBaseManger.GetWindow<RightBottomPanel>().gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// 双击回调创建
    /// </summary>
    public void _UserDoubleCeilingPartition()
    {
        // The main panels close first, so only the ceiling drawing panel is left open.
        UIBaseManger.GetWindow<TopOpratePanel>().Close();
        UIBaseManger.GetWindow<LeftMenuManger>().Close();
        UIBaseManger.GetWindow<RightBottomPanel>().Close();
        //绘制吊顶
        UIBaseManger.GetWindow<ClickDrawCeilPanel>().Open("");
    }
    public bool IsShowTips { get; private set; } = false;
    //绘制过程中的回调
    public void _UserExitCeilingDrawFeedbackInformation(string str)
    {
        // "0" clears the flag; any other string sets it.
        IsShowTips = str.Equals("0") ? false : true;
    }
    //关闭绘制
    public void _UserCloseCeilingDrawView()
    {

    }
    /// <summary>
    /// 修改吊顶立面尺寸回调
    /// </summary>
    /// <param name="str"></param>
    public void _UserDoubleCeilingPartitionModify(string str)
    {
        UIBaseManger.GetWindow<ClickCeilModifyPanel>().Open(str);
    }
    public void _UserDrawCeilingPartitionEnd()
    {
        // Marks the ceiling draw panel as no longer drawing.
        UIBaseManger.GetWindow<ClickDrawCeilPanel>().DrawState = false;
    }




    public OntapRoomJson OntapRoomJson { get; private set; } = null;
    /// <summary>
    /// AI摆场 获取当前区域类型
    /// </summary>
    /// <param name="str"></param>
    public void _UserReturnRoomStyleAndTypeID(string str)
    {
        // Cached for other code to read; a later call replaces the previous value.
        OntapRoomJson onTapRoomJson = Newtonsoft.Json.JsonConvert.DeserializeObject<OntapRoomJson>(str);
        OntapRoomJson = onTapRoomJson;
    }

    //AI摆场可用商品数据
    public returnUnuserdProducts ReturnData { get; private set; } = null;
    public void _UserReturnUnuserdProducts(string str)
    {

        // The data is stored before the AI room panel is refreshed, so ReturnData is already set
        // when ShowUsedPanel runs. The loading state is cleared on every path.
        returnUnuserdProducts returnUnusedProducts = Newtonsoft.Json.JsonConvert.DeserializeObject<returnUnuserdProducts>(str);
        ReturnData = returnUnusedProducts;


        if (UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>().ShowUsedPanel();
        }

        CUserInterface.fnSetLoading("0");
    }

    public void _UserReturniOSAiRoomHaveDataIsContinue(string str)
    {
        // The loading state is cleared before any prompt. Codes "1" and "2"/"3" differ only in the
        // warning text. Confirming sets the loading cancel type to AI room and answers "1";
        // cancelling answers "0". Other codes show nothing.
        CUserInterface.fnSetLoading("0");
        if (str == "1")
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("该操作会清空房间中除门,窗,垭口外的所有家具,是否继续?"),
            MultilingualController.GetLocalizationStringByKey("取消"),
            MultilingualController.GetLocalizationStringByKey("继续"), "", (bool n) =>
            {
                if (n)
                {
                    LoadingPanel.loadingPanel.cancelType = LoadingCancelType.AIRoomCancle;

                    CUserInterface.userInterface.fnAiRoomIsContinue("1");
                }
                else
                {
                    CUserInterface.userInterface.fnAiRoomIsContinue("0");
                }
            });
        }
        else if (str == "2" || str == "3")
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("该操作会清空房间中除门,窗,垭口外的所有家具并且修改房间内功能及风格,是否继续?"),
            MultilingualController.GetLocalizationStringByKey("取消"),
            MultilingualController.GetLocalizationStringByKey("继续"), "", (bool n) =>
            {
                if (n)
                {
                    LoadingPanel.loadingPanel.cancelType = LoadingCancelType.AIRoomCancle;

                    CUserInterface.userInterface.fnAiRoomIsContinue("1");
                }
                else
                {
                    CUserInterface.userInterface.fnAiRoomIsContinue("0");
                }
            });
        }
    }


    public void _UserReturnIsApplyNoopsuchePut(string str)
    {
        CUserInterface.fnSetLoading("0");
        if (str == "0")
        {
            // "0" and "2" show a single-button notice with an empty callback. "1", "3" and any
            // other code only clear the loading state.
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("当前房间内未创建“门窗”,无法进行智能摆放,请返回创建"), "", MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) => { });
        }
        else if (str == "1")
        { }
        else if (str == "2")
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("请拖动到房间中"), "", MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) => { });
        }
        else if (str == "3")
        { }
    }
    public void _UserReturnSaveAsNewHouse(string str)
    {
        CUserInterface.fnSetLoading("0");
        // The payload is passed unchanged to the share panel after loading is cleared.
        UIBaseManger.GetWindow<ShareHousePanel>().Open(str);
    }
    /// <summary>
    /// AI摆场完成
    /// </summary>
    public void _UserReturnAiRoomComplete()
    {
        CUserInterface.fnSetLoading("0");
        ZFTools.CloseLoadingPanel();
    }
    /// <summary>
    /// 加载框控制
    /// </summary>
    /// <param name="str">0 关闭 1打开
    /// </param>
    public void _UserSetLoadingView(string str)
    {
        // Nothing happens when no loading panel exists. "1" opens it; any other string closes it.
        if (LoadingPanel.loadingPanel != null)
        {
            if (str.Equals("1"))
            {
                //保存的时候
                if (isSaveData)
                {
                    // The flag is cleared as soon as it is used, so only the next open after a
                    // save skips the default loading text.
                    isSaveData = false;
                    LoadingPanel.loadingPanel.openLoading();

                }
                else
                {
                    LoadingPanel.loadingPanel.openLoading(MultilingualController.GetLocalizationStringByKey("正在加载，请稍候..."));
                }
            }
            else
            {
                // In scene 1, while DrawRoomScript is switching between 2D and 3D, the close
                // request is ignored and the loading panel stays up.
                if (ZFTools.IsCurrentScene(1) && DrawRoomScript.drawRoomScript != null)
                {
                    if (DrawRoomScript.drawRoomScript.load2DOrGo3DScene)
                    {
                        return;
                    }
                }
                LoadingPanel.loadingPanel.closeLoading();
            }
        }
        
    }
    /// <summary>
    /// 效果图双击线面回调
    /// </summary>
    public void _UserTwoClickCloseToIOSUI(string str)
    {
    }
    /// <summary>
    /// 删除是打开是删除弹出框
    /// </summary>
    public void _UserDeleteLoadingBoxMessage()
    {
        UIBaseManger.GetWindow<DeleteLoadingBoxPanel>().Open("");
    }


    //围绕摆放物体
    public void _UserCurrentAroundData(string json)
    {
        AroundData aroundData = Newtonsoft.Json.JsonConvert.DeserializeObject<AroundData>(json);
        // Stores the deserialized arrangement data on the chair panel without opening it.
        UIBaseManger.GetWindow<PutTheChairPanel>().Dto = aroundData;
    }
    public void _return2D3DCancleFinsih()//2D/3D 返回成功
    {

        // Shows a two-second cancel tip and closes loading before clearing the top panel's
        // go-and-return state.
        AlertGlobalTipPanel.Instance.ShowTipsMessgae( MultilingualController.GetLocalizationStringByKey("取消成功"),2);

        ZFTools.CloseLoadingPanel();
        UIBaseManger.GetWindow<TopOpratePanel>().GoandReturnState = false;
    }


    public void _UserHouseSaveToDataBase(string str)
    {


        //关闭可能打开的录像界面



        if (UIBaseManger.GetWindow<RenderVideoPanel>() != null && UIBaseManger.GetWindow<RenderVideoPanel>().isActiveAndEnabled && UIBaseManger.GetWindow<RenderVideoPanel>().quitUI == true)
        {
            // Closes the video panel only when it exists, is active and enabled, and has its
            // quitUI flag set.
            UIBaseManger.GetWindow<RenderVideoPanel>().CloseState();
        }






        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();


        // With saveStatus 1, loading closes and the save-with-edit panel opens unless the design
        // is being exited. Otherwise the plan is saved with the selected client. With no client
        // selected, saveStatus becomes 1 and the save-with-edit panel opens instead.
        if (PCController.saveStatus == 1)
        {
            ZFTools.CloseLoadingPanel();

            if (!PCController.backExitDesign)
            {
                UIBaseManger.GetWindow<SaveWithEditPanel>().Open(str);
            }
        }
        else
        {
            //上传到内网
            ClientsResponseData curselectClientData = ZFTools.GetCurSelectClientDataJsonStr();



            if (curselectClientData != null)
            {
                HouseLayoutSolutionDto dto = Newtonsoft.Json.JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);
                PCController.pcController.saveHouseLayoutSolution(dto, curselectClientData, null, 0);
            }
            else
            {
                PCController.saveStatus = 1;
                ZFTools.CloseLoadingPanel();
                UIBaseManger.GetWindow<SaveWithEditPanel>().Open(str);
            }
        }

    }
  
    #region Quotation
    public void _UserFnGetPrintData(string jsonValue)
    {
        QuotationOrderPanel.Instance.Open(jsonValue);
    }

    /// <summary>
    /// 测量结果修改回调
    /// </summary>
    /// <param name="jsonValue"></param>
    public void _UserFnMeasureMentData(string jsonValue)
    {
        HouseUIManger.Instance.MeaasurePanel.Open(jsonValue);
    }
    #endregion

    #region PC
    /// <summary>
    /// 拖拽商品不加入本地
    /// </summary>
    /// <param name="str">false</param>
    public void _UserDragProDontAddLocal(string str)
    {
        // bool.Parse accepts "true" or "false" in any letter case and throws otherwise. The same
        // value updates m_SpriteState and the drag image hide call.
        m_SpriteState = bool.Parse(str);
        DragImage.Instance.DragEndHide(bool.Parse(str));
    }


    public void _DesignHouseLayoutInfoToPC(string jsonValue)//从ios接收方案数据开始交互
    {
        PCController.pcController.BeginDesignByDesignHouseLayoutInfoData(jsonValue);
    }

    public void __BackToIosView()
    {
        SceneSwitchEventHandler.CallSwitchScenes(0, false);
    }

    public void ShowProgress(string value)
    {
        // Progress text is forwarded only while the loading panel exists and is active.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.ShowProgress(value);
        }
    }
    public void _UserMiniModelMaterialComplete()
    {
        UIBaseManger.Instance.Open();
    }
    public string GroupsData { get; set; } = null;
    public void __UserCurrentGroupData(string jsonValue)
    {
        // Stored as received; a later call replaces it.
        GroupsData = jsonValue;
    }
    #endregion PC

    #region AvatarEditorPanel
    public void _UserClearCurrentProgramDataEnd(string clearEndStrMessage)
    {
        // The file dialog opens only in facsimile mode, with the top panel and picture selection
        // available, and UploadFacCallback receives its result.
        if (UIBaseManger.GetWindow<TopOpratePanel>() != null && UIBaseManger.GetWindow<TopOpratePanel>().fascimlie && SelectPicturePanel.Instance != null)
        {
                SelectPicturePanel.Instance.OpenDiaogBack(UploadFacCallback);
            
        }
    }
    public void FileDialogResult(string JsFileInfoStr)
    {
        // Deserializes the dialog's file info and loads its Path as a texture on a coroutine.
        JSFileInfo JsFinfo = Newtonsoft.Json.JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
        StartCoroutine(LoadLocalImageData(JsFinfo));
    }


    private IEnumerator LoadLocalImageData(JSFileInfo jsFileInfo)
    {
        // The local file path is loaded as a texture through UnityWebRequest. The same path is
        // then handed on with the texture.
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(jsFileInfo.Path);
        yield return request.SendWebRequest();
        // On failure only the request error is logged, and UploadFacCallback is not called.
        if (request.result == UnityWebRequest.Result.Success)
        {
            Texture2D texture = UnityEngine.Networking.DownloadHandlerTexture.GetContent(request);
            string path = jsFileInfo.Path;
            // The true flag marks a successful load for UploadFacCallback.
            UploadFacCallback(texture, path, true);
        }
        else
        {
            Debug.Log(request.error);
        }
    }

    /// <summary>
    /// Accepts a texture no larger than 4096 pixels on each side. Its path, with backslashes turned
    /// into forward slashes, goes to facsimileImageFilePath, and the draw way panel closes; for
    /// example "C:\img\a.png" becomes "C:/img/a.png". A larger texture shows a size tip. A larger
    /// or null texture, or a false flag, turns facsimile mode off on the top panel.
    /// </summary>
    private void UploadFacCallback(Texture2D texture,string path, bool flag)
    {

        if (flag)
        {
            if (texture != null && texture.width <= 4096 && texture.height <= 4096)
            {
                if (CUserInterface.userInterface != null)
                {
                    CUserInterface.userInterface.facsimileImageFilePath(path.Replace("\\", "/"));
                }
                if (HouseUIManger.Instance != null && HouseUIManger.Instance.DrawWay != null)
                {
                    HouseUIManger.Instance.DrawWay.Close();
                }
            }
            else
            {
                if (texture != null && AlertGlobalTipPanel.Instance != null)
                {
                    if (texture.width > 4096 || texture.height > 4096)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("图片宽度和高度最大不能超过4096像素"), 3f);
                    }
                }
                if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
                {
                    UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
                }
            }
        }
        else
        {
            if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
            {
                UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
            }
        }
    }

    public void _UserLoadFacsimileImageEnd()
    {
        // Closes open panes before the facsimile panel is shown.
        UIBaseManger.CloseOpenPane();
        UIBaseManger.GetWindow<FacsimilePanel>().Open("");
    }

    public void _UserFacsimileRealScaleEnd(string json)
    {
        UIBaseManger.GetWindow<FacsimilePanel>().UploadImage(json);
    }
    #endregion



    public void _returnRenderCameraListToiOS(string json)
    {
    }


    public void _ExitReplaceProductMessage(string json)
    {
        // "1" shows the exit alert for product replacement; any other value closes the replace
        // view with false.
        if (json == "1")
        {
            UIBaseManger.GetWindow<LeftMenuManger>().showExitAlert();
        }
        else
        {
            UIBaseManger.GetWindow<LeftMenuManger>().closeReplaceView(false);
        }

    }
}
#endregion
