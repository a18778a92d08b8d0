/*
 * Shows a popup for one placed product, driven by a JsonValue of the form "length_width_x_id". Its
 * buttons, inputs and drag rotation send commands to CUserInterface.userInterface.CiZhuanGuiGe as
 * "type_a_b": type 0 for the ±0.5 arrow steps, 1 for a validated size, and 2 for a rotation angle.
 * Open parses JsonValue through Initialized, which fills the inputs and puts the product id in
 * text. When an id is present, Open then reads the favourite state. The text field doubles as
 * state: an empty text hides the favourite button and blocks favourite changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CiZhuanViewMessagePanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public DragRotationProduct dragRotation;

    public Toggle rotationTog, funTog, orderTog;
    public GameObject orderUnselectGObj, rotationUnselectGObj, moveUnselectGObj;
    public Button upBtn, downBtn, leftBtn, rightBtn;

    public InputField lengthInput, widthInput;

    public GameObject TitleText;

    public GameObject rotationPanel, funPanel, orderPanel;
    public Button favroiteBtn;
    public Sprite unFavrioutSprite, favrioutSprite;
    public panelToggleSW myToggle;

    const string exterion = "_3DProduct";

    private bool favrioutSate = false;

    private Image favSprtie;
    Coroutine returnDetial;
     
    public bool FavrioutState
    {
        get { return favrioutSate; }
        // Skips the change when the value is unchanged or when there is no product id. Text must
        // hold an integer, because int.Parse throws otherwise. The backing field is updated at
        // once, while the sprite changes only when the callback reports success.
        private set
        {
            if (value == favrioutSate)
            {
                return;
            }
            if (string.IsNullOrEmpty(text.text))
            {
                return;
            }
            ZFTools.SetFavrioutState(
                int.Parse(text.text),
                value,
                (n) =>
                {
                    if (n)
                    {
                        if (ChangeFavrioutSprite != null)
                        {
                            ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                        }
                    }
                    else
                    {
                        return;
                    }
                },
                1);
            favrioutSate = value;
        }
    }

    /// <summary>
    /// Looks up the child "Image" of the favourite button once and caches it. It returns null when
    /// no button is assigned.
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

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            text.text = "";
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // ZFTools.JudgeInput receives 25 and 10000000 for the length and 25 and 1000000 for
            // the width. If either check fails, the method returns and the panel stays open. For
            // inputs 600 and 300, the message sent is "1_600_300".
            if (!ZFTools.JudgeInput(lengthInput, 25, 10000000, MultilingualController.GetLocalizationStringByKey("长")))
                return;
            if (!ZFTools.JudgeInput(widthInput, 25, 1000000, MultilingualController.GetLocalizationStringByKey("宽")))
                return;
            int type = 1;
            string temp = string.Format("{0}_{1}_{2}", type, double.Parse(lengthInput.text), double.Parse(widthInput.text));
            CiZhuanValueChange(temp);
            text.text = "";
            Close();
        });

        // This overwrites any inspector reference with the first DragRotationProduct among the
        // children. Each reported angle becomes a type 2 message through RotationHandle.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }
        // Up and down change the second field by ±0.5, while left and right change the third
        // field. For example, up sends "0_0.5_0".
        upBtn.onClick.AddListener(() =>
        {
            int type = 0;
            string temp = string.Format("{0}_{1}_{2}", type, 0.5f, 0);
            CiZhuanValueChange(temp);
        });

        downBtn.onClick.AddListener(() =>
        {
            int type = 0;
            string temp = string.Format("{0}_{1}_{2}", type, -0.5f, 0);
            CiZhuanValueChange(temp);
        });

        leftBtn.onClick.AddListener(() =>
        {
            int type = 0;
            string temp = string.Format("{0}_{1}_{2}", type, 0, 0.5f);
            CiZhuanValueChange(temp);
        });

        rightBtn.onClick.AddListener(() =>
        {
            int type = 0;
            string temp = string.Format("{0}_{1}_{2}", type, 0, -0.5f);
            CiZhuanValueChange(temp);
        });

        // Each tab shows only its own panel and hides only its own "unselect" overlay, leaving the
        // other two overlays visible. The fun tab pairs with moveUnselectGObj. Only the switch to
        // on is handled here.
        rotationTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotationPanel.SetActive(true);
                funPanel.SetActive(false);
                orderPanel.SetActive(false);
                rotationTog.isOn = true;

                orderUnselectGObj.SetActive(true);
                rotationUnselectGObj.SetActive(false);
                moveUnselectGObj.SetActive(true);
            }
        });

        funTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotationPanel.SetActive(false);
                funPanel.SetActive(true);
                orderPanel.SetActive(false);
                funTog.isOn = true;

                orderUnselectGObj.SetActive(true);
                rotationUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(false);
            }
        });

        orderTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotationPanel.SetActive(false);
                funPanel.SetActive(false);
                orderPanel.SetActive(true);
                orderTog.isOn = true;

                orderUnselectGObj.SetActive(false);
                rotationUnselectGObj.SetActive(true);
                moveUnselectGObj.SetActive(true);
            }
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

        rotationPanel.SetActive(true);
        funPanel.SetActive(false);
        orderPanel.SetActive(false);
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

        if (!string.IsNullOrEmpty(text.text))
        {
            favroiteBtn.gameObject.SetActive(true);
            // The callback maps state 0 to favourite and 1 to not favourite, and returns on 2
            // without changing anything. Any other code falls through as not favourite. It writes
            // the backing field directly so that the FavrioutState setter does not send a change
            // back.
            returnDetial = ZFTools.GetProductFavrioutState(text.text, (n) =>
            {
                bool temp = false;
                switch (n)
                {
                    case 0:
                        temp = true;
                        break;
                    case 1:
                        temp = false;
                        break;
                    case 2:
                        return;
                }
                if (ChangeFavrioutSprite != null)
                {
                    ChangeFavrioutSprite.sprite = temp ? favrioutSprite : unFavrioutSprite;
                }
                favrioutSate = temp;
            });
        }
        else
        {
            favroiteBtn.gameObject.SetActive(false);
        }
        StartCoroutine(changeToggleValue());
    }

    IEnumerator changeToggleValue()
    {
        // After a 0.3 second delay, the rotation tab is selected.
        yield return new WaitForSeconds(0.3f);
        rotationTog.isOn = true;
    }

    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);

        // Splitting "600_300_x_1234" yields four parts: index 0 is the length, 1 the width and 3
        // the product id, while index 2 is not read.
        string[] temp = JsonValue.Split(new char[] { '_' });
        // A hidden order tab means a previous open was for category 2330. In that case the
        // three-tab layout, with button width 76, is restored before the new data is applied.
        if (!orderTog.gameObject.activeSelf)
        {
            lengthInput.gameObject.SetActive(true);
            widthInput.gameObject.SetActive(true);
            TitleText.SetActive(true);
            orderTog.gameObject.SetActive(true);
            myToggle.btnWidth = 76;
            myToggle.toggles.Clear();
            myToggle.toggles.Add(rotationTog);
            myToggle.toggles.Add(funTog);
            myToggle.toggles.Add(orderTog);
            myToggle.reloadGreenLineLocal();
        }
        if (temp.Length >= 4)
        {
            text.text = temp[3];
            lengthInput.text = temp[0];
            widthInput.text = temp[1];
            var pro = CSencesController.Instance.fnGetProducts(temp[3]);
            if (pro != null)
            {
                // Category 2330 hides the size inputs, the title and the order tab, and uses two
                // tabs at width 114. Other categories keep three tabs at width 76.
                lengthInput.gameObject.SetActive(pro.CategoryID != 2330);
                widthInput.gameObject.SetActive(pro.CategoryID != 2330);
                TitleText.SetActive(pro.CategoryID != 2330);
                orderTog.gameObject.SetActive(pro.CategoryID != 2330);
                if (pro.CategoryID == 2330)
                {
                    myToggle.btnWidth = 114;
                    myToggle.toggles.Clear();
                    myToggle.toggles.Add(rotationTog);
                    myToggle.toggles.Add(funTog);
                }
                else
                {
                    myToggle.btnWidth = 76;
                    myToggle.toggles.Clear();
                    myToggle.toggles.Add(rotationTog);
                    myToggle.toggles.Add(funTog);
                    myToggle.toggles.Add(orderTog);
                }
                myToggle.reloadGreenLineLocal();
            }
        }
        else if (temp.Length == 2)//，不需要名称或编号，所以可以不传。
        {
            text.text = "";
            lengthInput.text = temp[0];
            widthInput.text = temp[1];
        }
        else
        {
            text.text = "";
            lengthInput.text = "";
            widthInput.text = "";
        }
    }

    void RotationHandle(float angle)
    {
        string temp = string.Format("{0}_{1}", 2, angle);
        CiZhuanValueChange(temp);
    }

    void CiZhuanValueChange(string temp)
    {
        CUserInterface.userInterface.CiZhuanGuiGe(temp);
    }

    public override void Close()
    {
        // Selects the rotation tab before closing, so the next open starts there.
        rotationTog.isOn = true;
        base.Close();
    }
}
