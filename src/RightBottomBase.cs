using DralanoUnity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
#if UNITY_EDITOR
using UnityEditor;

#endif

public class RightBottomBase : MonoBehaviour
{
    public bool DisplayWallWithin
    {
        get { return displayWallWithin; }
        private set
        {
            if (value)
            {
                CSencesController.Instance.fnWallsWithin();
            }
            else
            {
                CSencesController.Instance.fnWallsMidline();
            }

            Text text = wallRulerBtn.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = value
                    ? MultilingualController.GetLocalizationStringByKey("显示墙中线")
                    : MultilingualController.GetLocalizationStringByKey("显示内墙线");
            }

            displayWallWithin = value;
        }
    }

    private bool displayWallWithin = false;

    public bool RulerState
    {
        get { return rulerState; }
        private set
        {
            CUserInterface.userInterface.fnCommonFromIOS(value ? "HideFurnitureSize" : "ShowFurnitureSize");
            RulerText.text = value
                ? MultilingualController.GetLocalizationStringByKey("显示家具尺寸")
                : MultilingualController.GetLocalizationStringByKey("隐藏家具尺寸");
            rulerImage.sprite = value ? defaultRulerSprite : showRulerSprite;
            string message = value
                ? MultilingualController.GetLocalizationStringByKey("已隐藏家具尺寸")
                : MultilingualController.GetLocalizationStringByKey("已显示家具尺寸");
            PCController.pcController.showAlertMessage(message, 3);

            rulerState = value;
        }
    }

    private bool rulerState = false;

    public bool AreaState
    {
        get { return areaState; }
        private set
        {
            CUserInterface.userInterface.fnShowHideAreaLabel(value ? "show" : "hide");

            AreaText.text = value
                ? MultilingualController.GetLocalizationStringByKey("隐藏面积")
                : MultilingualController.GetLocalizationStringByKey("显示面积");
            AreaImage.sprite = value ? defaultAreaSprite : showAreaSprite;
            string message = value
                ? MultilingualController.GetLocalizationStringByKey("已显示面积")
                : MultilingualController.GetLocalizationStringByKey("已隐藏面积");
            PCController.pcController.showAlertMessage(message, 3);

            areaState = value;
        }
    }

    private bool areaState = false;

    private Text rulerText;

    private Text RulerText
    {
        get
        {
            if (rulerText == null)
            {
                rulerText = rulerBtn.GetComponentInChildren<Text>();
            }

            return rulerText;
        }
    }

    private Text areaText;

    public Text AreaText
    {
        get
        {
            if (areaText == null)
                areaText = areaBtn.GetComponentInChildren<Text>();
            return areaText;
        }
    }

    /// <summary>
    /// 临摹图是否显示
    /// </summary>
    public bool FacsiState
    {
        get { return facsiState; }
        private set
        {
            CUserInterface.userInterface.fnShowHideFloor(value ? "show" : "hide");
            FacsiTxt.text = value
                ? MultilingualController.GetLocalizationStringByKey("隐藏临摹图")
                : MultilingualController.GetLocalizationStringByKey("显示临摹图");
            FasImage.sprite = value ? defaultFasSprite : showAreaSprite;
            string message = value
                ? MultilingualController.GetLocalizationStringByKey("已显示临摹图")
                : MultilingualController.GetLocalizationStringByKey("已隐藏临摹图");
            PCController.pcController.showAlertMessage(message, 3);

            facsiState = value;
        }
    }

    private bool facsiState = false;

    public bool CADiState
    {
        get { return CadState; }

        private set
        {
            DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.SetActive(value);
            CADTxt.text = value
                ? MultilingualController.GetLocalizationStringByKey("隐藏CAD底图")
                : MultilingualController.GetLocalizationStringByKey("显示CAD底图");
            CADbackImage.sprite = value ? defaultFasSprite : showAreaSprite;
            string message = value
                ? MultilingualController.GetLocalizationStringByKey("已显示CAD底图")
                : MultilingualController.GetLocalizationStringByKey("已隐藏CAD底图");
            PCController.pcController.showAlertMessage(message, 3);
            CadState = value;
        }
    }

    private bool CadState = true;
    private Text CadTxt;

    /// <summary>
    /// 控制CAD 按钮上的文本
    /// </summary>
    private Text CADTxt
    {
        get
        {
            if (CadTxt == null)
                CadTxt = CADbackBtn.GetComponentInChildren<Text>();
            return CadTxt;
        }
    }

    private Text facsiTxt;

    private Text FacsiTxt
    {
        get
        {
            if (facsiTxt == null)
            {
                facsiTxt = facsiBtn.GetComponentInChildren<Text>();
            }

            return facsiTxt;
        }
    }

    public Button newBuildBtn,
        facsiBtn,
        CADbackBtn,
        rulerBtn,
        areaBtn,
        wallRulerBtn,
        captureBtn,
        libraryBtn,
        CADBtn,
        GeneratePanoBtn,
        saveBtn,
        quotationBtn,
        shoppingBtn,
        birdeyeviveBtn,
        shareHouseBtn;

    public Image rulerImage,
        FasImage,
        CADbackImage,
        AreaImage;

    public Sprite defaultRulerSprite,
        showRulerSprite,
        defaultFasSprite,
        showFasSprite,
        defaultAreaSprite,
        showAreaSprite;

    public Toggle MenuTog;
    public UiappearAnmiEvent moveYEvent;

    private void Start()
    {
        newBuildBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            CreateNewBuild();
        });

        facsiBtn.onClick.AddListener(() => { FacsiState = FacsiState == false; });

        CADbackBtn.onClick.AddListener(() => { CADiState = CADiState == false; });

        rulerBtn.onClick.AddListener(() => { RulerState = RulerState == false; });

        areaBtn.onClick.AddListener(() => { AreaState = AreaState == false; });

        wallRulerBtn.onClick.AddListener(() => { DisplayWallWithin = DisplayWallWithin == false; });

        CADBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<CADCommitAndDownloadPanel>().OpenWithType(null);
        });

        quotationBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            ZFTools.HideMarkLine();
            CUserInterface.userInterface.fnGetPrintData();
        });
        shoppingBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            ZFTools.HideMarkLine();
            QuotationOrderPanel.Instance.Open();
        });

        captureBtn.onClick.AddListener(() =>
        {
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture("");
        });
        GeneratePanoBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>().Open("");
        });
        libraryBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });
        saveBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            PCController.saveStatus = 1;
            PCController.backExitDesign = false;

            SaveDataBaseDto saveTemp = new SaveDataBaseDto(1, 1);

            CUserInterface.userInterface.fnModifySaveDataBase(saveTemp.toJsonStr());
        });
        shareHouseBtn.onClick.AddListener(() =>
        {
            if (ClickPhotoPanel.Instance.renderTaskIDs.Count > 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("正在渲染中,请渲染完成后再分享."), 2.5f);
                return;
            }

            MenuTog.isOn = false;
            CUserInterface.fnSetLoading("1");
            StartCoroutine(DrawRoomScript.drawRoomScript.saveAsNewHouse());
        });
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            newBuildBtn.gameObject.SetActive(false);
        }

        birdeyeviveBtn.onClick.AddListener(() =>
        {
            MenuTog.isOn = false;
            CUserInterface.userInterface.fnFreeDrawBirdEyeView();
        });
    }

    public void CreateNewBuild()
    {
        AutoSave.autoSaveCurTimer = 0;
        LoadingPanel.loadingPanel.openLoading();
        PCController.saveStatus = 0;
        UnityToPC.isSaveData = true;

        SaveDataBaseDto save = new SaveDataBaseDto(0, 1);
        CUserInterface.userInterface.fnModifySaveDataBase(save.toJsonStr());
        UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
        SceneSwitchEventHandler.CallSwitchScenes(0);
        PCController.pcController.BeginNewDesign();
    }

    //第二次进入布局，临摹图显示状态应与r-1状态一致
    public void Init()
    {   
        bool facsiState = GlobalObject.facsimileTexture.activeSelf;
        this.facsiState = facsiState;
        FacsiTxt.text = facsiState
            ? MultilingualController.GetLocalizationStringByKey("隐藏临摹图")
            : MultilingualController.GetLocalizationStringByKey("显示临摹图");
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (gameObject.activeSelf)
            {
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    MenuTog.isOn = false;
                }
            }
        }
    }
}
