/*
 * Drives the editor's top toolbar. Init wires each button and toggle to calls on CUserInterface,
 * CSencesController and other windows, and properties push each change to the scene before
 * mirroring it onto icons, labels and interactability. The lock, base-image and view-switch
 * setters return early when the value is unchanged. Switching views is split in two: the
 * GoandReturnState setter starts entering 3D, while goto3DReloadView flips the stored state and
 * swaps the 2D, 3D, bird-view and solution-library groups. Returning to 2D happens entirely in the
 * setter. Start resyncs the draw toggles at the end of the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TormeTia;

public class TopOpratePanel : UIBase
{
    /// <summary>
    /// Invoked from the Is3DState setter with the new value before the backing field changes, so a
    /// handler that reads Is3DState still sees the old value.
    /// </summary>
    public Action<bool> StateChangeHandle;

    public Toggle drawRoomBtn;
    public Toggle drawWallBtn;
    //绘制相关
    public GameObject DrawGroup;
    public Button lastBtn;
    public Button nextBtn;
    public Button planeSaveBtn;
    public Button planeLockBtn;
    public Toggle planedisBtn;
    public Button planeCombineBtn;
    public Button planeAlignBtn;
    public Button worldSaveBtn;
    public Button worldLockBtn;
    public Button worldRenderBtn;
    public Button worldRenderVideoBtn;
    public Button worldPhotoBtn;
    public Button worldCombineBtn;
    public Button _3dLastBtn;
    public Button _3dNextBtn;

    public GameObject planGame;
    public GameObject worldGame;
    public GameObject OpenGame;
    public GameObject birdGame;
    public Button planAndWorldBtn;

    public GameObject BirdPhotoParent;
    public Button captureBtn; // 截图
    public Button libraryBtn; // 图库
    public Button setwallBtn; // 墙体

    public GameObject selectwallpanel;
    /// <summary>
    /// Tracks whether the wall-height chooser is meant to be open. setwallBtn flips it, and each
    /// height button resets it to false so that the next press opens the chooser again.
    /// </summary>
    bool ShowWallMode = false;
    public Button fullwallBtn;
    public Button halfwallBtn;
    public Button nonewallBtn;

    public Button renderBtn; // 渲染出图
    public Button ShowFasBtn; // 显示底图
    public Text ShowFasText;
    public Button SaveAsBtn; // 另存为...
    public Button BirdViewBtn; // 鸟瞰

    public Text selectEnterText;
    public Text select2DLockText;
    public Text select3DLockText;
    public Sprite LockedSprite;
    public Sprite UnLockSprite;
    public Sprite ShowFas;
    public Sprite HideFas;

    public Sprite To3dSprite;
    public Sprite To2dSprite;

    public GameObject facHardTip;

    /// <summary>
    /// Backing field of Is3DState. In this class it is written only by the return branch of
    /// GoandReturnState and by goto3DReloadView.
    /// </summary>
    bool is3DState;

    /// <summary>
    /// Has no equality check, so every assignment fires StateChangeHandle even when the value stays
    /// the same.
    /// </summary>
    public bool Is3DState
    {
        get { return is3DState; }
        private set
        {
            if (StateChangeHandle != null)
            {
                StateChangeHandle.Invoke(value);
            }
            is3DState = value;
        }
    }

    private bool canUndo;
    /// <summary>
    /// Keeps the 2D undo button's interactability and look in step, showing a disabled button at
    /// 30% opacity. The button needs a CanvasGroup, because GetComponent returns null without one.
    /// </summary>
    public bool CanUnDo
    {
        get { return canUndo; }
        set
        {
            lastBtn.interactable = value;
            lastBtn.transform.GetComponent<CanvasGroup>().alpha = value ? 1 : 0.3f;
            canUndo = value;
        }
    }

    private bool canRedo;
    /// <summary>
    /// Same pattern as CanUnDo for nextBtn. _3DCanUnDo and _3DCanReDo below repeat it for the 3D
    /// buttons.
    /// </summary>
    public bool CanReDo
    {
        get { return canRedo; }
        set
        {
            nextBtn.interactable = value;
            nextBtn.transform.GetComponent<CanvasGroup>().alpha = value ? 1 : 0.3f;
            canRedo = value;
        }
    }

    private bool _3DcanUndo;
    public bool _3DCanUnDo
    {
        get { return _3DcanUndo; }
        set
        {
            _3dLastBtn.interactable = value;
            _3dLastBtn.transform.GetComponent<CanvasGroup>().alpha = value ? 1 : 0.3f;
            _3DcanUndo = value;
        }
    }

    private bool _3DcanRedo;
    public bool _3DCanReDo
    {
        get { return _3DcanRedo; }
        set
        {
            _3dNextBtn.interactable = value;
            _3dNextBtn.transform.GetComponent<CanvasGroup>().alpha = value ? 1 : 0.3f;
            _3DcanRedo = value;
        }
    }

    /// <summary>
    /// Gray used for the labels of unselected toggles in ChangeToggleState. The icon gray there is
    /// the same value, written inline.
    /// </summary>
    private Color TextGray = new Color(0.2f, 0.2f, 0.2f);

    private bool combineState = false;
    /// <summary>
    /// Enables or disables both combine buttons and the align button together. There is no early
    /// return, so each set rewrites all three.
    /// </summary>
    public bool CombineState
    {
        get { return combineState; }
        set
        {
            planeCombineBtn.interactable = value;
            worldCombineBtn.interactable = value;
            planeAlignBtn.interactable = value;

            combineState = value;
        }
    }
    private bool planeLockState = false;
    /// <summary>
    /// Because unchanged values are skipped, the scene only hears about real transitions. The flag
    /// is sent as lowercase "true" or "false". Locking also hides DrawGroup, so no drawing tool can
    /// be picked while walls and points are locked.
    /// </summary>
    public bool PlaneLockState
    {
        get { return planeLockState; }
        set
        {
            if (value == planeLockState) return;
            CUserInterface.userInterface.fnLockWallAndPoint(value.ToString().ToLower());
            planeLockState = value;
            PlaneLockImage.sprite = value ? LockedSprite : UnLockSprite;
            PlaneLockText.text = value ? MultilingualController.GetLocalizationStringByKey("已锁定") : MultilingualController.GetLocalizationStringByKey("锁定");
            DrawGroup.SetActive(!value);
        }
    }

    /// <summary>
    /// Found by the child name "Image" under planeLockBtn on first use, then cached. The other lazy
    /// getters below follow the same pattern for their own buttons.
    /// </summary>
    public Image PlaneLockImage
    {
        get
        {
            if (planeLockImage == null)
            {
                planeLockImage = planeLockBtn.transform.Find("Image").GetComponent<Image>();
            }
            return planeLockImage;
        }

    }

    public Text PlaneLockText
    {
        get
        {
            if (planeLockText == null)
            {
                planeLockText = planeLockBtn.transform.Find("Text").GetComponent<Text>();
            }
            return planeLockText;
        }

    }

    private bool worldLockState = false;
    /// <summary>
    /// Unlike the 2D lock, the bool is passed through bool.ToString() without lowercasing, so the
    /// scene receives "True" or "False". No tool group is hidden here.
    /// </summary>
    public bool WorldLockState
    {
        get { return worldLockState; }
        set
        {
            if (value == worldLockState) return;
            CUserInterface.userInterface.fnLock3D(value.ToString());
            worldLockState = value;
            WorldLockImage.sprite = value ? LockedSprite : UnLockSprite;
            WorldLockText.text = value ? MultilingualController.GetLocalizationStringByKey("已锁定") : MultilingualController.GetLocalizationStringByKey("锁定");
        }
    }

    public Image WorldLockImage
    {
        get
        {
            if (worldLockImage == null)
            {
                worldLockImage = worldLockBtn.transform.Find("Image").GetComponent<Image>();
            }
            return worldLockImage;
        }

    }

    public Text WorldLockText
    {
        get
        {
            if (worldLockText == null)
            {
                worldLockText = worldLockBtn.transform.Find("Text").GetComponent<Text>();
            }
            return worldLockText;
        }

    }

    private bool showFasState = false;

    /// <summary>
    /// Sends "open" or "close" to the scene's base-image switch, then swaps the icon and label.
    /// Because of the early return, assigning the current value does nothing and sends nothing to
    /// the scene.
    /// </summary>
    public bool ShowFasState
    {
        get { return showFasState; }
        set
        {
            if (value == showFasState) return;
            string front = value ? "open" : "close";
            CUserInterface.userInterface.fnSetfacsimile3D(front);
            showFasState = value;
            ShowFasStateImage.sprite = value ? ShowFas : HideFas;
            ShowFasStateText.text = value ? MultilingualController.GetLocalizationStringByKey("显示底图") : MultilingualController.GetLocalizationStringByKey("隐藏底图");
        }
    }

    public Image ShowFasStateImage
    {
        get
        {
            if (showFasStateImage == null)
            {
                showFasStateImage = ShowFasBtn.transform.Find("Image").GetComponent<Image>();
            }
            return showFasStateImage;
        }

    }

    public Text ShowFasStateText
    {
        get
        {
            if (showFasStateText == null)
            {
                showFasStateText = ShowFasBtn.transform.Find("Text").GetComponent<Text>();
            }
            return showFasStateText;
        }

    }

    private bool goandReturnState = false;
    /// <summary>
    /// The true branch only asks the scene to enter 3D and tidies the 2D tools; it leaves
    /// goandReturnState false. goto3DReloadView is what sets the field to true and swaps the
    /// panels. The false branch performs the whole return to 2D right here.
    /// </summary>
    public bool GoandReturnState
    {
        get { return goandReturnState; }
        set
        {
            if (value == goandReturnState) return;
            DragImage.Instance.DragEndHide(false);
            if (value)
            {
                CUserInterface.userInterface.fnGo3D();
                if (!ShareMethods.isOpenSolutionLibrary)
                {
                    // This goes through PlaneLockState, so a locked plane is unlocked and the
                    // lock icon and text are refreshed. Setting
                    // planedisBtn.isOn to false fires its listener, which ends distance measuring.
                    PlaneLockState = false;
                    planedisBtn.isOn = false;
                }
                SetCameraScale();
            }
            else
            {
                // On the way back to 2D the scene is told first. Then Is3DState fires
                // StateChangeHandle with false, and the groups switch back to the plan toolbar, or
                // to OpenGame inside the solution library.
                CUserInterface.userInterface.fnCommonFromIOS("Return_3D");
                Is3DState = value;
                if (ShareMethods.isOpenSolutionLibrary)
                {
                    OpenGame.SetActive(!value);
                }
                else
                {
                    planGame.SetActive(!value);
                    worldGame.SetActive(value);
                }
                birdGame.SetActive(value);
                goandReturnState = value;
                UIBaseManger.GetWindow<LeftMenuManger>().change2D3DViewReloadMenu(false);
                // Leaving 3D always clears the 3D lock through its setter, which notifies the
                // scene only if it was locked.
                WorldLockState = false;
                // SetCameraScale picks its range from ShareMethods.is3D, not from this panel's
                // state.
                SetCameraScale();
                selectEnterText.text = MultilingualController.GetLocalizationStringByKey("进入3D");
                GoAndReturenImage.sprite = To3dSprite;
            }
        }
    }
    /// <summary>
    /// 立即生效
    /// </summary>
    public void  goto3DReloadView()
    {
        // dovalue is the opposite of the stored state. Called while in 2D (false), it is true: the
        // bird or world group is shown and the plan or library group hidden. The stored field is
        // written only at the end.
        bool dovalue = !GoandReturnState;
        Is3DState = dovalue;
        selectEnterText.text = MultilingualController.GetLocalizationStringByKey("进入2D");
        GoAndReturenImage.sprite = To2dSprite;
        // In HomeMode the bird-view group stands in for the 3D world toolbar, and worldGame is not
        // touched on this path.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            birdGame.SetActive(dovalue);
            // Inside the solution library, renderBtn and BirdPhotoParent follow OpenGame, so with
            // dovalue true all three are hidden.
            if (ShareMethods.isOpenSolutionLibrary)
            {
                OpenGame.SetActive(!dovalue);
                renderBtn.gameObject.SetActive(!dovalue);
                BirdPhotoParent.gameObject.SetActive(!dovalue);
            }
            else
            {
                planGame.SetActive(!dovalue);
            }
            // Both the left menu and the right bottom panel are closed here; planAndWorldBtn's
            // handler is what opens them.
            UIBaseManger.GetWindow<LeftMenuManger>().Close();
            UIBaseManger.GetWindow<RightBottomPanel>().Close();
            // The base-image button appears only when the current solution names a base image and
            // the draw script did not fail to load it. Setting ShowFasState to true is a no-op if
            // it is already true, so the scene is not told again.
            if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename)
                && !DrawRoomScript.drawRoomScript.FailedLoadFas)
            {
                ShowFasState = true;
                ShowFasBtn.gameObject.SetActive(true);
            }
            else
            {
                ShowFasBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ShareMethods.isOpenSolutionLibrary)
            {
                OpenGame.SetActive(!dovalue);
            }
            else
            {
                planGame.SetActive(!dovalue);
                worldGame.SetActive(dovalue);
            }

        }
        // Written directly rather than through GoandReturnState, so the setter's scene calls are
        // not repeated.
        goandReturnState = dovalue;
        // Passes true to the left menu, while the return path in GoandReturnState passes false.
        UIBaseManger.GetWindow<LeftMenuManger>().change2D3DViewReloadMenu(true);
    }
    /// <summary>
    /// 设置缩放控制条数据
    /// </summary>
    public void SetCameraScale()
    {
        float value;
        // In 3D the slider shows the orbit camera's ideal distance on a fixed 1 to 20 range. In 2D
        // it shows the draw script's scale between the platform limits.
        if (ShareMethods.is3D)
        {
            value = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
            UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(value, 1, 20);
        }
        else
        {
            value = DrawRoomScript.drawRoomScript.curScaleSize;
            UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(value, PlatformDefaultValue.minScaleSize, PlatformDefaultValue.maxScaleSize);
        }
    }

    public bool isCanGoTo3D { get; set; }
    /// <summary>
    /// Setting Toggle.isOn fires onValueChanged when the value differs, so this can run the Init
    /// listeners. For example, turning drawRoomBtn on sends "DrawRoom" and switches drawWallBtn
    /// off.
    /// </summary>
    public void DrawSpriteChange()
    {
        drawRoomBtn.isOn = DrawRoomScript.drawRoomScript.isDrawRectRoom;
        drawWallBtn.isOn = DrawRoomScript.drawRoomScript.isDrawRoom;
    }
    Image planeLockImage;
    Text planeLockText;
    Image worldLockImage;
    Text worldLockText;
    Image showFasStateImage;
    Text showFasStateText;
    Image goAndReturenImage;
    public Image GoAndReturenImage
    {
        get
        {
            if (goAndReturenImage == null)
            {
                goAndReturenImage = planAndWorldBtn.transform.Find("Image").GetComponent<Image>();
            }
            return goAndReturenImage;
        }

    }
    /// <summary>
    /// Each call adds every listener again, so a second call would make each click act twice.
    /// </summary>
    public override void Init()
    {
        // The room and wall toggles exclude each other. Switching one on sends its drawing command
        // and turns the other off, which runs the other's listener. Switching one off while its
        // drawing mode is still active leaves that mode through fnFullScreenBack.
        drawRoomBtn.onValueChanged.AddListener((a) =>
        {
            if (!drawRoomBtn.isOn && DrawRoomScript.drawRoomScript.isDrawRectRoom)
            {
                CUserInterface.userInterface.fnFullScreenBack();
            }
            else if (drawRoomBtn.isOn)
            {
                CUserInterface.userInterface.fnCommonFromIOS("DrawRoom");
                drawWallBtn.isOn = false;
            }
            ClearPopUI();
            ChangeToggleState(drawRoomBtn);
        });
        drawWallBtn.onValueChanged.AddListener((a) =>
        {
            if (!drawWallBtn.isOn && DrawRoomScript.drawRoomScript.isDrawRoom)
            {
                CUserInterface.userInterface.fnFullScreenBack();
            }
            else if (drawWallBtn.isOn)
            {
                CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
                drawRoomBtn.isOn = false;
            }
            ChangeToggleState(drawWallBtn);
            ClearPopUI();
        });
        // 上一步
        lastBtn.onClick.AddListener(() =>
        {
            // After an undo the draw toggles are resynced with the draw script's flags, except
            // while isDrawRoom is set. Redo below does the same.
            CUserInterface.userInterface.fnUndoOrRedoOperation_Undo();
            if (!DrawRoomScript.drawRoomScript.isDrawRoom)
            {
                DrawSpriteChange();
            }
            ClearPopUI();
        });

        // 下一步
        nextBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnUndoOrRedoOperation_Redo();
            if (!DrawRoomScript.drawRoomScript.isDrawRoom)
            {
                DrawSpriteChange();
            }
            ClearPopUI();
        });

        planeAlignBtn.onClick.AddListener(() =>
        {
            // A running distance measurement is stopped by turning planedisBtn off; its listener
            // calls fnEndProductDistance and grays the toggle.
            if (ShareMethods.shareMethods.isMeasuringDistance)
            {
                planedisBtn.isOn = false;
            }
            CSencesController.Instance.fnOpenOrCloseSetAlign("0");
            ClearPopUI();
            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            // The hover animation component is optional, so it is only reset when present.
            if (planeAlignBtn.transform.GetComponent<ImageButtonAnimiYEvent>() != null)
            {
                planeAlignBtn.transform.GetComponent<ImageButtonAnimiYEvent>().Exit();
            }
            UIBaseManger.GetWindow<AlignPanel>().Open("");
        });

        // 合单
        planeCombineBtn.onClick.AddListener(() =>
        {
            // Combine runs the same steps as alignment, except that CombinePanel opens before the
            // scene's add-group switch is sent. worldCombineBtn below repeats the sequence for the
            // 3D toolbar.
            if (ShareMethods.shareMethods.isMeasuringDistance)
            {
                planedisBtn.isOn = false;
            }
            ClearPopUI();
            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            if (planeCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>() != null)
            {
                planeCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>().Exit();
            }
            UIBaseManger.GetWindow<CombinePanel>().Open("");
            CSencesController.Instance.fnOpenOrCloseAddGroup("0");
        });

        worldCombineBtn.onClick.AddListener(() =>
        {
            if (ShareMethods.shareMethods.isMeasuringDistance)
            {
                planedisBtn.isOn = false;
            }
            ClearPopUI();
            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            if (worldCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>() != null)
            {
                worldCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>().Exit();
            }
            UIBaseManger.GetWindow<CombinePanel>().Open("");
            CSencesController.Instance.fnOpenOrCloseAddGroup("0");
        });

        // 保存
        planeSaveBtn.onClick.AddListener(() =>
        {
            saveBtnAction();
        });


        /* 2D 锁定 */
        planeLockBtn.onClick.AddListener(() =>
        {
            PlaneLockState = !PlaneLockState;
            ClearPopUI();
        });


        /* 3D 上一步 */
        _3dLastBtn.onClick.AddListener(() =>
        {
            UIBaseManger.ClosePopPanel();
            CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.UndoStatus);
        });
        /* 3D 下一步 */
        _3dNextBtn.onClick.AddListener(() =>
        {
            UIBaseManger.ClosePopPanel();
            CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.RedoStatus);
        });

        worldLockBtn.onClick.AddListener(() =>
        {
            WorldLockState = !WorldLockState;
            ClearPopUI();
        });

        // 保存
        worldSaveBtn.onClick.AddListener(() =>
        {
            saveBtnAction();
        });

        // 渲染一张图片，支持VIP
        worldRenderBtn.onClick.AddListener(() =>
        {
            // Rendering first needs a connection. VIP members and the YeZhu identity may then
            // render; anyone else gets the VIP request panel plus a 2.5-second tip.
            if (ZFTools.IsConnectInternet())
            {
                if (ZFTools.IsVip || ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                {
                    UIBaseManger.GetWindow<RenderImagePanel>().Open("Normal");
                }
                else
                {
                    VipRequestPanel.Instance.Open();
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请先续费会员"), 2.5f);
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有检查到网络，请检查网络"), 2.5f);
            }
        });

        // 渲染视频视频
        worldRenderVideoBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsConnectInternet())
            {
                // Video rendering accepts only VIP members, not the YeZhu identity. Open also
                // hides this button for YeZhu.
                if (ZFTools.IsVip)
                {
                    UIBaseManger.GetWindow<SelectVideoRecordPanel>().Open("");
                }
                else
                {
                    VipRequestPanel.Instance.Open();
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请先续费会员"), 2.5f);
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有检查到网络，请检查网络"), 2.5f);
            }
        });

        worldPhotoBtn.onClick.AddListener(() =>
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        // Drives distance measuring from the toggle's state, which lets other handlers stop
        // measuring just by setting isOn to false.
        planedisBtn.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                CUserInterface.userInterface.fnStartProductDistance();
            }
            else
            {
                CUserInterface.userInterface.fnEndProductDistance();
            }
            ChangeToggleState(planedisBtn);
        });

        planAndWorldBtn.onClick.AddListener(() =>
        {
            GoandReturnState = !goandReturnState;
            ClearPopUI();
            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            UIBaseManger.GetWindow<LeftMenuManger>().Open("");
            UIBaseManger.GetWindow<RightBottomPanel>().Open("");
        });


        // Hides any alert before asking the scene for the capture.
        captureBtn.onClick.AddListener(() =>
        {
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture("");
        });

        libraryBtn.onClick.AddListener(() =>
        {

            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        setwallBtn.onClick.AddListener(() =>
        {
            ShowWallMode = !ShowWallMode;
            if (ShowWallMode)
            {
                selectwallpanel.SetActive(true);
            }
            else
            {
                selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            }

        });

        renderBtn.onClick.AddListener(() =>
        {
            // Uses the same network and VIP-or-YeZhu check as worldRenderBtn. A refused user only
            // sees the VIP request panel, with no tip. Pop panels close before RenderImagePanel
            // opens in "BirdView" mode.
            if (ZFTools.IsConnectInternet())
            {
                if (ZFTools.IsVip || ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                {
                    UIBaseManger.ClosePopPanel();
                    UIBaseManger.GetWindow<RenderImagePanel>().Open("BirdView");
                }
                else
                {
                    VipRequestPanel.Instance.Open();
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有检查到网络，请检查网络"), 2.5f);
            }
        });
        ShowFasBtn.onClick.AddListener(() =>
        {
            ShowFasState = !ShowFasState;

        });

        // Each height button closes the chooser, resets ShowWallMode, and sends "full", "half" or
        // "none" to the scene.
        fullwallBtn.onClick.AddListener(() =>
        {
            ShowWallMode = false;
            selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            CUserInterface.userInterface.fnHomeModeWallHeight("full");
        });
        halfwallBtn.onClick.AddListener(() =>
        {
            ShowWallMode = false;
            selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            CUserInterface.userInterface.fnHomeModeWallHeight("half");
        });
        nonewallBtn.onClick.AddListener(() =>
        {
            ShowWallMode = false;
            selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            CUserInterface.userInterface.fnHomeModeWallHeight("none");
        });
        SaveAsBtn.onClick.AddListener(() =>
        {
            // Non-VIP YeZhu users get a normal save instead of the save-as dialog while they have
            // fewer than 10 solutions: with 9 it saves, with 10 or more NoPermissionPanel(0)
            // opens. Other non-VIP identities get NoPermissionPanel(3), and VIP members open
            // SaveSolutionPanel with true.
            if (!ZFTools.IsVip)
            {
                if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                {
                    if (ZFTools.getSolutionNum() >= 10)
                    {
                        NoPermissionPanel.Instance.Open(0);
                    }
                    else
                    {
                        saveBtnAction();
                    }
                }
                else
                {
                    NoPermissionPanel.Instance.Open(3);
                }
            }
            else
            {
                SaveSolutionPanel.Instance.Open(true);
            }
        });
        BirdViewBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnFreeDrawBirdEyeView();
        });
    }

    public override void Open(string str)
    {
        // The video render button is hidden for YeZhu and otherwise follows
        // PCController.OpenVideoRender.
        base.Open(str);
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            worldRenderVideoBtn.gameObject.SetActive(false);
        }
        else
        {
            worldRenderVideoBtn.gameObject.SetActive(PCController.OpenVideoRender);
        }
        // In 3D HomeMode worldGame is left as it is; in that mode goto3DReloadView uses birdGame
        // instead. Elsewhere the current view's toolbar shows unless the solution library is open,
        // in which case only OpenGame shows.
        if (ShareMethods.is3D)
        {
            if (AppMode.HomeMode != DrawRoomScript.drawRoomScript.AppCurrentMode)
            {
                worldGame.SetActive(!ShareMethods.isOpenSolutionLibrary);
            }
        }
        else
        {
            planGame.SetActive(!ShareMethods.isOpenSolutionLibrary);
        }
        OpenGame.SetActive(ShareMethods.isOpenSolutionLibrary);
    }

    /// <summary>
    /// Expects "Image" and "Text" children on the toggle. When on, both are white; when off, both
    /// are dark gray.
    /// </summary>
    private void ChangeToggleState(Toggle toggle)
    {
        toggle.transform.Find("Image").GetComponent<Image>().color = toggle.isOn ? Color.white : new Color(0.2f, 0.2f, 0.2f); //置灰显示
        toggle.transform.Find("Text").GetComponent<Text>().color = toggle.isOn ? Color.white : TextGray;
    }

    /// <summary>
    /// Cached client data. A null result is not cached, so the lookup is retried on the next save.
    /// </summary>
    private ClientsResponseData clientData { get; set; }

    public void saveBtnAction()
    {
        // facHardTip is hidden first and shown again at the end only when the draw script's
        // isSaveAsFacHard is set.
        facHardTip.SetActive(false);
        // Saving from the solution library leaves it: the flag and the scene's 2D/3D lock are
        // cleared, and UIBaseManger.Instance.Open() is called.
        if (ShareMethods.isOpenSolutionLibrary)
        {
            ShareMethods.isOpenSolutionLibrary = false;
            CSencesController.Instance.IsLock2Dand3D = false;
            UIBaseManger.Instance.Open();
        }
        // Restarts the autosave countdown and disables both save buttons. In this class
        // setSaveBtnStatus is called only with false.
        AutoSave.autoSaveCurTimer = 0;
        setSaveBtnStatus(false);
        LoadingPanel.loadingPanel.openLoading();
        PCController.saveStatus = 0;
        UnityToPC.isSaveData = true;
        // The save request is built from SaveDataBaseDto(0, 1) and sent to the scene as JSON,
        // after the loading panel opens and the PC-side save flags are set.
        SaveDataBaseDto SaveData = new SaveDataBaseDto(0, 1);
        CUserInterface.userInterface.fnModifySaveDataBase(SaveData.toJsonStr());
        if (clientData == null)
        {
            clientData = ZFTools.GetCurSelectClientDataJsonStr();
        }
        // The client GUID is copied only when both the program data and a client are available;
        // otherwise it is left unchanged.
        if (ShareMethods.currentProgramData != null && clientData != null)
            ShareMethods.currentProgramData.ClientGUID = clientData.GUID;
        ClearPopUI();
        if (DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.isSaveAsFacHard)
        {
            facHardTip.SetActive(true);
        }
    }

    public IEnumerator closeFacHardTip(int closeTime)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 keeps the tip up. The null check
        // also covers a destroyed tip object, because Unity's == treats a destroyed object as
        // null.
        yield return new WaitForSeconds(closeTime);
        if (facHardTip != null)
        {
            facHardTip.SetActive(false);
        }
    }

    public void setSaveBtnStatus(bool isEnable)
    {
        planeSaveBtn.GetComponent<Button>().interactable = isEnable;
        worldSaveBtn.GetComponent<Button>().interactable = isEnable;
    }


    protected override void Start()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        // Waiting until the end of the first frame means the draw script's flags are read after
        // every Start and Update in that frame has run.
        yield return new WaitForEndOfFrame();
        DrawSpriteChange();
    }

    /// <summary>
    /// 清除其他弹框
    /// </summary>
    void ClearPopUI()
    {
        UIBaseManger.ClosePopPanel();
    }

    public bool fascimlie;
}
