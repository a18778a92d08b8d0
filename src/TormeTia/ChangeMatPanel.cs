namespace TormeTia
{
    using LantaviaPCSDK;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class ChangeMatPanel : UIBase
    {
        #region 控件
        public Button CancelBtn;
        #region 顶部切换栏
        public Toggle MatsTog;
        public Toggle FavTog;
        public Toggle MineTog;
        public Toggle SearchTog;
        #endregion
        #region 分类面板
        public GameObject MatsCatePanel;
        public GameObject MatCateSubPanel;
        public Transform MatCateContentTrans;
        public Transform MatCateSubContentTrans;
        public GameObject CatePrefabs;
        #endregion
        #region 材质面板
        public GameObject MatsPanel;
        public Text MatsTitleText;
        public Button MatsaCancelBtn;
        public InputField SearchInput;
        public Button SearchBtn;
        public Button CloseBtn;
        public ScrollRect CateView;
        public Button CateLeftBtn;
        public Button CateRightBtn;
        public Transform MatsContentTrans;
        public ChangeMatPageCtl MatPageCtl;
        #endregion
        #region  常用面板
        public GameObject FavPanel;
        public Transform FavContentTrans;
        public ChangeMatPageCtl FavPageCrl;
        #endregion
        #region 自有面板面板
        public GameObject MinePanel;
        public Transform MineContentTrans;
        public ChangeMatPageCtl MinePageCrl;
        #endregion
        #region 搜索面板
        public GameObject SearchPanel;
        public Transform SearchContentTrans;
        public ChangeMatPageCtl SearchPageCtl;
        #endregion
        #region 底部按钮
        public Button completeBtn;
        public Button ResetBtn;
        #endregion
        #endregion
        /// <summary>
        /// 产品ID
        /// </summary>
        [HideInInspector]
        public long? productID;
        /// <summary>
        /// 公司ID
        /// </summary>
        [HideInInspector]
        public int CompanyID = 0;
        /// <summary>
        /// 是否可售
        /// </summary>
        private bool CanSell = false;
        /// <summary>
        /// 当前材质分类ID
        /// </summary>
        private int CurMateCateID = 0;
        private Color TextBlack = new Color(0.5137255f, 0.5137255f, 0.5137255f);
        private Color CateBlack = new Color(0.2f, 0.2f, 0.2f);
        public override void Init()
        {
            CancelBtn.onClick.AddListener(() =>
            {
                if (ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified())
                {
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存修改?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) =>
                    {
                        ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(n);
                        EndMiniMaterialsChange();
                    });
                    return;
                }
                EndMiniMaterialsChange();
            });
            #region 选项绑定事件
            MatsTog.onValueChanged.AddListener((bool n) =>
            {
                if (n && MatsCatePanel.activeSelf == false && MatCateSubPanel.activeSelf == false && MatsPanel.activeSelf == false)
                {
                    FavPageCrl.CloseRestPageCtl();
                    MinePageCrl.CloseRestPageCtl();
                    SearchPageCtl.CloseRestPageCtl();
                    MatsCatePanel.SetActive(true);
                    FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
#if UNITY_EDITOR || UNITY_STANDALONE
                    PCController.pcController.personGetMaterialCategories(productID, -1, MaterialCategorysCallBack);
#elif UNITY_IPHONE && !FORMOBILE
                    MobileController.Instance.personGetMaterialCategories(productID, -1, MaterialCategorysCallBack);
#endif
                }
            });
            MatsaCancelBtn.onClick.AddListener(() =>
            {
                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.SetActive(true);
                MatCateSubPanel.SetActive(true);
            });
            FavTog.onValueChanged.AddListener((bool n) =>
            {
                if (n)
                {
                    MatPageCtl.CloseRestPageCtl();
                    MinePageCrl.CloseRestPageCtl();
                    SearchPageCtl.CloseRestPageCtl();
                    MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    FavPanel.SetActive(true);
                    FavPageCrl.SetPageState(0, 12, 6, "");
                }
            });
            MineTog.onValueChanged.AddListener((bool n) =>
            {
                if (n)
                {
                    MatPageCtl.CloseRestPageCtl();
                    FavPageCrl.CloseRestPageCtl();
                    SearchPageCtl.CloseRestPageCtl();
                    MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MinePanel.SetActive(true);
                    MinePageCrl.SetPageState(0, 12, 7, "");
                }
            });
            SearchTog.onValueChanged.AddListener((bool n) =>
            {
                if (n)
                {
                    MatPageCtl.CloseRestPageCtl();
                    FavPageCrl.CloseRestPageCtl();
                    MinePageCrl.CloseRestPageCtl();
                    MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                    SearchPanel.SetActive(true);
                    SearchPageCtl.CloseRestPageCtl();
                }
            });
            SearchBtn.onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(SearchInput.text))
                {
                    SearchPageCtl.SetPageState(0, 12, 0, SearchInput.text);
                }
            });
            SearchInput.onValueChanged.AddListener((string a) =>
            {
                if (SearchInput.isFocused)
                {
                    if (!string.IsNullOrEmpty(SearchInput.text))
                    {
                        CloseBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        CloseBtn.gameObject.SetActive(false);
                    }
                }
            });
            CloseBtn.onClick.AddListener(() =>
            {
                SearchInput.text = null;
                CloseBtn.gameObject.SetActive(false);
            });
            #endregion
            completeBtn.onClick.AddListener(() =>
            {
                EndMiniMaterialsChange();
            });
            ResetBtn.onClick.AddListener(() =>
            {
                ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
                UIBaseManger.GetWindow<ChangeMatNodePanel>().MiniMaterialData = ShareMethods.shareMethods.miniModelChangMaterial.ReturnNowMaterials(CHouse3D.cHouse3D.currentChooseProduct);
            });
        }
        public void ProductData()
        {
            Dictionary<int, Products> rtnProducts;
            Products rtnProduct = null;
            if (CHouse3D.cHouse3D.currentChooseProduct != null)
            {
                var productGUID = CHouse3D.cHouse3D.currentChooseProduct.name;
                RoomProductDto container_BidProductJsonModel = ShareMethods.GetProductDataByGUID(productGUID);
                if (container_BidProductJsonModel != null)
                {
                    string prodId = container_BidProductJsonModel.productID;
                    CSencesController.Instance.GetProductInfoByProducts(prodId, out rtnProducts);
                    if (rtnProducts.Count > 0)
                    {
                        rtnProduct = rtnProducts[int.Parse(prodId)];
                        productID = long.Parse(rtnProduct.ID);
                        CompanyID = rtnProduct.ProductCompanyID;
                        CanSell = rtnProduct.CanSell;
                    }
                }
            }
        }
        public override void Open(string data)
        {
            ProductData();
            UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
            base.Open("");
            // the model's parts beside it, one of which a material goes on (Close closes them too)
            UIBaseManger.GetWindow<ChangeMatNodePanel>().Open("");
            MatsTog.isOn = true;
            MatsTog.onValueChanged.Invoke(true);
        }
        private void MaterialCategorysCallBackold(bool state, MaterialCategoryReponseResultData data)
        {
            if (state && data.IsOperationSuccess)
            {
                DestroyTransPrefab(MatCateContentTrans);
                foreach (var _cate in data.Result)
                {
                    GameObject Go = Instantiate(CatePrefabs, MatCateContentTrans);
                    Text _cateText = Go.GetComponentInChildren<Text>();
                    if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
                    {
                        _cateText.text = _cate.LanguageValue;
                    }
                    else
                    {
                        _cateText.text = _cate.Name;
                    }
                    Go.GetComponent<Toggle>().@group = MatCateContentTrans.GetComponent<ToggleGroup>();
                    Go.GetComponent<Toggle>().onValueChanged.AddListener((bool n) =>
                    {
                        _cateText.color = n ? Color.white : CateBlack;
                        if (n)
                        {
                            MatPageCtl.SetPageState(_cate.ID, 12, 0, "");
                        }
                    });
                }
                if (MatCateContentTrans.GetChild(0) != null && MatCateContentTrans.GetChild(0).GetComponent<Toggle>() != null)
                {
                    MatCateContentTrans.GetChild(0).GetComponent<Toggle>().isOn = true;
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
        private void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data)
        {
            if (state && data.IsOperationSuccess)
            {
                CreateCaterogyBtnList(data.Result);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
        private void MaterialSubCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
        {
            if (state && data.IsOperationSuccess)
            {
                CreateCaterogyBtnList(data.Result, true);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
        /// <summary>
        /// 创建材质分类按钮
        /// </summary>
        /// <param name="cateroys"></param>
        private void CreateCaterogyBtnList(List<MaterialCategoriesData> cateroys, bool isSub = false)
        {
            //获取设备并缓存材质
            if (ZFTools.IsConnectInternet() && ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                CSencesController.Instance.insertMaterialCategoriesData(cateroys);
            }
            Transform contrTran = MatCateContentTrans;
            if (isSub)
            {
                contrTran = MatCateSubContentTrans;
            }
            DestroyTransPrefab(contrTran);
            foreach (var _cate in cateroys)
            {
                GameObject Go = Instantiate(CatePrefabs, contrTran);
                Toggle toggle = Go.GetComponent<Toggle>();
                toggle.@group = contrTran.GetComponent<ToggleGroup>();
                Text _cateText = Go.GetComponentInChildren<Text>();
                Image _arrow = Go.transform.Find("arrow").GetComponent<Image>();
                if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
                {
                    _cateText.text = _cate.LanguageValue;
                }
                else
                {
                    _cateText.text = _cate.Name;
                }
                if (isSub)
                {
                    toggle.onValueChanged.AddListener((bool a) =>
                    {
                        if (toggle.isOn)
                        {
                            toggle.isOn = false;
                            MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                            MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                            if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
                            {
                                MatsTitleText.text = _cate.LanguageValue;
                            }
                            else
                            {
                                MatsTitleText.text = _cate.Name;
                            }
                            MatsPanel.SetActive(true);
                            if (_cate.ID != 0)
                            {
                                MatPageCtl.SetPageState(_cate.ID, 12, 0, "");
                            }
                            else
                            {
                                MatPageCtl.SetPageState(CurMateCateID, 12, 0, "");
                            }
                        }
                    });
                }
                else
                {
                    toggle.onValueChanged.AddListener((bool a) =>
                    {
                        _cateText.color = toggle.isOn ? Color.white : CateBlack;

                        if (_arrow != null)
                        {
                            _arrow.color = toggle.isOn ? Color.white : CateBlack;
                        }

                        if (toggle.isOn)
                        {
                            CurMateCateID = _cate.ID;
                            MatCateSubPanel.SetActive(true);
                            MobileController.Instance.personGetMaterialCategories(productID, _cate.ID, MaterialSubCategorysCallBack);
                        }
                        else
                        {
                            if (!toggle.group.AnyTogglesOn())
                            {
                                MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                            }
                        }
                    });
                }
            }
        }
        /// <summary>
        /// 结束小模型材质修改
        /// </summary>
        private void EndMiniMaterialsChange()
        {
            EditSculptureFurredCeiling.Instance.saveCurClickEdit();

            ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
            CUserInterface.fnMiniModelMaterialComplete();
            Close();
        }
        public override void Close()
        {
            base.Close();
            SearchInput.text = null;
            MatPageCtl.CloseRestPageCtl();
            FavPageCrl.CloseRestPageCtl();
            MinePageCrl.CloseRestPageCtl();
            SearchPageCtl.CloseRestPageCtl();
            CloseBtn.gameObject.SetActive(false);

            MatCateSubPanel.gameObject.SetActive(false);
            MatsCatePanel.gameObject.SetActive(false);
            MatsPanel.gameObject.SetActive(false);
            UIBaseManger.GetWindow<ChangeMatNodePanel>().CleanState();
            UIBaseManger.GetWindow<ChangeMatNodePanel>().Close();
            DestroyExistPrefab();
            GC.Collect();
        }
        public void DestroyTransPrefab(Transform trans)
        {
            if (trans.childCount >= 0)
            {
                for (int i = trans.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(trans.GetChild(i).gameObject);
                }
            }
        }
        private void DestroyExistPrefab()
        {
            List<Transform> transs = new List<Transform>() { MatCateContentTrans, MatCateSubContentTrans, MatsContentTrans, FavContentTrans, MineContentTrans, SearchContentTrans };
            foreach (var trans in transs)
            {
                DestroyTransPrefab(trans);
            }
        }
        /// <summary>
        /// 基于缓存的D3用户登录信息
        /// </summary>
        public MutilDeviceLoginReponseResultData D3UserData
        {
            get
            {
                string jsonStr = ZFTools.GetLoginD3UserDataJsonStr();
                if (string.IsNullOrEmpty(jsonStr))
                {
                    return null;
                }
                else
                {
                    var model = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(jsonStr);
                    return model;
                }
            }
        }
        /// <summary>
        /// 是否加载自有产品材质
        /// </summary>
        public bool LoadProductOrMaterails
        {
            get
            {
                bool State = false;
                if (D3UserData == null)
                {
                    return State;
                }
                if (D3UserData.CompanyID == CompanyID && CanSell)
                {
                    State = true;
                }
                return State;
            }
        }
    }
}
