/*
 * Popup for a selected furniture group. Open deserializes the JSON given to base.Open into a
 * DoubleClickProduct, registers as a popup, records 2D or 3D mode, seeds the mirror index and
 * floor distance, and sets the favorite icon. Delete, copy, mirror and fine tuning go through
 * CombineMethod, which appends _3DProduct or _2DProduct and sends JSON to fnModifyProduce3D or
 * fnModifyProduce2D. Sure builds its own _3DGroup or _2DGroup name instead. Favorite clicks are
 * gated by isOper until the previous server callback returns, and the order and move toggles swap
 * two sub-panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickFurnitureGroupPanel : UIBase
{

    public Button closeBtn;
    public Button sureBtn;
    public Toggle OrderToggle;
    public Toggle moveToggle;

    public GameObject orderUnselectGObj;
    public GameObject moveUnselectGObj;

    public Button copyBtn;

    public Button favroiteBtn;

    public Button delBtn;
    public Button mirrorBtn;
    public Button UndoGroupBtn;
    public Button ChairArrayBtn;
    public Button EditChairArrayBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public GameObject finePanel;
    public GameObject orderpanel;
    public InputField disLandInput;


    public int EnumIndex { get; private set; }

    const string exterion = "_3DProduct";
    const string exterion2d = "_2DProduct";

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    /// <summary>
    /// Captured from ShareMethods.is3D at Open, so a mode change while the panel is open is not
    /// seen. It picks both the method suffix and the send function.
    /// </summary>
    public bool Is3D { get; set; }

    /// <summary>
    /// 改变收藏状态的Sprite
    /// </summary>
    private Image favSprtie;
    /// <summary>
    /// GUID returned by a favorite made in this session. It is cleared at Open and preferred over
    /// the stored GUID when unfavoriting.
    /// </summary>
    private string combineGUID = "";
    /// <summary>
    /// 改变收藏的状态
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
                return null;

            if (favSprtie == null)
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();

            return favSprtie;
        }
    }
    /// <summary>
    /// 收藏状态
    /// </summary>
    private bool favrioutSate;

    /// <summary>
    /// 改变收藏的状态
    /// </summary>
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // There is no equal-value guard: every call sends a request, and the backing field
            // flips at once, before any callback runs.
            if (value)
            {
                ZFTools.FavrioutGroups(UnityToPC.unityToPC.GroupsData, (n, guid) =>
                {
                    // Favorite clicks are reopened whatever the outcome; the GUID and sprite
                    // change only on success with a returned group.
                    isOper = true;
                    if (guid != null && n) {
                        combineGUID = guid.GroupGUID;
                        if (ChangeFavrioutSprite != null)
                            ChangeFavrioutSprite.sprite = n ? favrioutSprite : unFavrioutSprite;
                    }
                });
            }
            else
            {
                // The GUID to remove is FavoriteGroupGUID when present, otherwise empty. It is
                // replaced by combineGUID when a favorite was made since Open.
                string realtionGuid = "";
                if (!String.IsNullOrEmpty(DCPType.FavoriteGroupGUID)) {
                    if (DCPType.FavoriteGroupGUID == DCPType.RoomProduct.GroupGUID) {
                       realtionGuid =  DCPType.RoomProduct.GroupGUID;

                    }
                    else {
                        realtionGuid = DCPType.FavoriteGroupGUID;
                    }
                }

                realtionGuid = string.IsNullOrEmpty(combineGUID) ? realtionGuid : combineGUID;

                ZFTools.CancleFavrioutGroup(realtionGuid, (n) => {
                    // Reopens favorite clicks. Success shows the unfavorited icon and removes the
                    // GUID from PCDatabase; failure shows the favorited icon again.
                    isOper = true;
                    if (ChangeFavrioutSprite != null)
                        ChangeFavrioutSprite.sprite = n ? unFavrioutSprite : favrioutSprite;
                    if (n) 
                        PCDatabase.pcDatabase.DeleteFavrioutGroupGUID(realtionGuid);
                });
            }

            favrioutSate = value;
        }
    }

    private void AddFaviroutCallBack(bool state, defaultData data)
    {
        if (data.IsOperationSuccess)
        {

        }
    }

    private void DelFaviroutCallBack(bool state, DelFavoriteResponeData data)
    {
        if (data.ActionResult.Result.Equals("Success"))
        {

        }
    }



    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        sureBtn.onClick.AddListener(delegate ()
        {
            ChangeType changeType = new ChangeType();
            double margin = 0;
            // An unparsable distance leaves margin at 0, so "abc" sends 0. Only the margin is
            // filled in.
            double.TryParse(disLandInput.text, out margin);
            changeType.paramsAry.margin = margin;
            changeType.methodType = string.Format("{0}{1}", "sure", Is3D ? "_3DGroup" : "_2DGroup");
            string temp = Newtonsoft.Json.JsonConvert.SerializeObject(changeType);
            if (Is3D)
                CUserInterface.userInterface.fnModifyProduce3D(temp);
            else
                CUserInterface.userInterface.fnModifyProduce2D(temp);
            Close();
        });

        upBtn.onClick.AddListener(delegate ()
        {
            FineTurning("up");
        });

        downBtn.onClick.AddListener(delegate ()
        {
            FineTurning("down");
        });

        leftBtn.onClick.AddListener(delegate ()
        {
            FineTurning("left");
        });

        rightBtn.onClick.AddListener(delegate ()
        {
            FineTurning("right");
        });

        delBtn.onClick.AddListener(delegate ()
        {
            // Delete and copy send an empty ChangeType with only the method name set.
            CombineMethod("delete", new ChangeType());
            Close();
        });

        copyBtn.onClick.AddListener(delegate ()
        {
            CombineMethod("copy", new ChangeType());
        });

        mirrorBtn.onClick.AddListener(delegate ()
        {
            EnumIndex++;
            // Steps through four values: index 3 becomes 4, and 4 % 4 selects member 0. The first
            // character is cut, which is the prefix added before parsing.
            string tempMirrorEnum = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string qMirrorEnum = tempMirrorEnum.Substring(1, tempMirrorEnum.Length - 1);
            Mirror(qMirrorEnum);
        });

        favroiteBtn.onClick.AddListener(delegate ()
        {
            // Ignores clicks while a favorite request is pending; the callback sets isOper back to
            // true.
            if (!isOper) return;
            isOper = false;
            // The key is chosen from the state before the flip below.
            string tempString = FavrioutState ? "取消收藏组合" : "收藏组合";
            CUserInterface.userInterface.fnFavoriteGroup(tempString);
            FavrioutState = !FavrioutState;
        });
        //撤消组合

        UndoGroupBtn.onClick.AddListener(delegate () {
            CSencesController.Instance.fnSplitGroupAlert();
            Close();
        });

        //添加椅子阵列
        ChairArrayBtn.onClick.AddListener(delegate ()
        {
            UIBaseManger.GetWindow<ChairArrayPanel>().Open("");
            Close();
        });

        //编辑椅子阵列
        EditChairArrayBtn.onClick.AddListener(delegate () 
        {
            // Edit passes this panel's JSON on to ChairArrayPanel, while add opens it with an
            // empty string.
            UIBaseManger.GetWindow<ChairArrayPanel>().Open(JsonValue);
            Close();
        });

        OrderToggle.onValueChanged.AddListener(delegate (bool n) {
            // Acts only when the toggle turns on. The unselect markers show the opposite of the
            // visible sub-panel.
            if (n) {
                orderpanel.SetActive(true);
                finePanel.SetActive(false);

                orderUnselectGObj.SetActive(false);
                moveUnselectGObj.SetActive(true);
            }
        });
        moveToggle.onValueChanged.AddListener(delegate (bool n) {
            if (n) {
                orderpanel.SetActive(false);
                finePanel.SetActive(true);

                orderUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(false);
            }
        });

        // This initial state matches the order toggle being selected.
        finePanel.SetActive(false);
        orderpanel.SetActive(true);

        orderUnselectGObj.SetActive(false);
        moveUnselectGObj.SetActive(true);
    }

    private void FineTurning(string dir)
    {
        ChangeType changeType = new ChangeType();
        // For example, "up" in 2D sends finetuning_2DProduct with "up" as its only parameter.
        changeType.paramsAry.changeType = dir;
        CombineMethod("finetuning", changeType);
    }

    /// <summary>
    /// 镜像调用
    /// </summary>
    void Mirror(string value)
    {
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.MirrorValue = value;
        CombineMethod("mirror", changeType);
    }

    public override void Open(string str)
    {
        base.Open(str);
        combineGUID = "";
        Initialized();
        isOper = true;
        // The group counts as favorited only when isFavoriteGroup is "1" and a favorite GUID is
        // present. The backing field is written directly to avoid a server request.
        bool state = (DCPType.isFavoriteGroup.Equals("1") && !string.IsNullOrEmpty(DCPType.FavoriteGroupGUID))  ? true : false;
        if (ChangeFavrioutSprite != null)
            ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
        favrioutSate = state;

        // A group with chair-array data offers editing the array and hides mirroring; otherwise
        // the reverse.
        EditChairArrayBtn.gameObject.SetActive(DCPType.ChairArraymsg != null);
        mirrorBtn.gameObject.SetActive(DCPType.ChairArraymsg == null);

        // Started by name, so it depends on the method keeping this name.
        StartCoroutine("changeToggleValue");
    }
    IEnumerator changeToggleValue() {
        // After 0.3 seconds the order toggle is turned on. If it is already on, onValueChanged
        // does not fire and the sub-panels stay as they are.
        yield return new WaitForSeconds(0.3f);
        OrderToggle.isOn = true;
    }

    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        Is3D = ShareMethods.is3D;
        // Follows the same "a" prefix rule as the mirror click; Enum.Parse throws when the flip
        // status names no member.
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a"+DCPType.RoomProduct.FlipStatus);

        HouseGroupProduct CuntentFather = null;
        HouseGroupProduct first = null;
        // Looks up the first-level group holding this product. Its floor margin is shown times
        // ten, so 12.34 shows as "123"; when none is found, the field keeps its previous text.
        GroupController.Instance.GetProductInGroupAndLevel1Group(DCPType.RoomProduct.gUID, out CuntentFather, out first);
        if (first != null) {
            disLandInput.text = string.Format("{0:F0}", (first.marginFloor * 10));
        }
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="angle"></param>
    private void RotationHandle(float angle)
    {
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.angle = angle;
        CombineMethod("rotation", changeType);
    }
    private void CombineMethod(string method, ChangeType ctype)
    {
        // For example, "copy" in 3D becomes "copy_3DProduct" and goes to fnModifyProduce3D.
        ctype.methodType = string.Format("{0}{1}", method, Is3D ? exterion : exterion2d);
        string temp = Newtonsoft.Json.JsonConvert.SerializeObject(ctype);
        if (Is3D) CUserInterface.userInterface.fnModifyProduce3D(temp);
        else CUserInterface.userInterface.fnModifyProduce2D(temp);
    }

    private DoubleClickProduct DCPType
    {
        get { 
             // Deserializes JsonValue on each read, so every access returns a fresh object.
             return Newtonsoft.Json.JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue);
        }
    }
    bool isOper = true;
}
