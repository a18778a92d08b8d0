/*
 * Tracks which wall-length label is selected for editing and applies a submitted length to the
 * wall drawing. Instance is a lazily created singleton whose myLabel holds the one selected label.
 * InitLabelCompent deselects any previous label, then selects the new one, saving its text and
 * rotation in oldValue and oldQua. A value typed elsewhere arrives through ExternalWallSize, which
 * writes the label and submits it to WallCenterLineDrawScript.current. Deselecting restores the
 * saved text and rotation, and UnSelect clears the selection and closes an open wall-change input
 * panel.
 */
using DestMath;
using UnityEngine;
using UnityEngine.UI;

public class WallSizeController
{
    static WallSizeController instance;

    /// <summary>
    /// The selected label, or null when nothing is selected; ExternalWallSize does nothing while it
    /// is null.
    /// </summary>
    public UILabel myLabel { get; set; }

    /// <summary>
    /// Label text saved at selection and after each successful submit. Deselecting writes it back,
    /// so an unsubmitted edit is discarded.
    /// </summary>
    private string oldValue { get; set; }

    /// <summary>
    /// Rotation saved at selection, since selecting may counter-rotate the label; both submit and
    /// deselect restore it.
    /// </summary>
    private Quaternion oldQua { get; set; }

    private bool selectState;


    public static WallSizeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WallSizeController();
            }
            return instance;
        }
    }

    /// <summary>
    /// Private so that Instance is the only way to get the object.
    /// </summary>
    private WallSizeController()
    {

    }

    public bool SelectState
    {
        get { return selectState; }
    }

    public void ExternalWallSize(string value)
    {
        if (myLabel != null)
        {
            myLabel.text = value;
            WallInputFiledSubmit();
        }
    }

    /// <summary>
    /// Switches a label between its selected and normal look. Selecting saves the text and
    /// rotation, enlarges the font, sizes the bg child to the text, brings the label forward, and
    /// forwards its text to ZFTools._UserSetWallSize and CUserInterface.fnExternalWallSize.
    /// Deselecting closes an input panel that is not in wall-change mode, then restores the saved
    /// rotation, text, colour, font size and board sprite.
    /// </summary>
    void WallLabelSelect(UILabel label, bool value, bool isDrawRoomSelectWall,bool openInputNumberPanel=true)
    {
        if (label == null)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 11", false);
        UITexture curNumberInputTexture = label.GetComponentInChildren<UITexture>();
        ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 22", false);
        if (value)
        {
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 33", false);
            selectState = value;

            oldValue = label.text;
            oldQua = label.gameObject.transform.localRotation;
            label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;

            GameObject does = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 44", false);
            if (does != null)
            {
                does.transform.localScale = new Vector3(1f, 1f, 1f);
                // Background width follows the text length, e.g. "3600" has 4 characters, giving 4
                // times wallLabelwidth.
                does.GetComponent<UIWidget>().width = label.text.Length * PlatformDefaultValue.wallLabelwidth;
                does.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
                GameObject boardObj = ShareMethods.GetSubGameObjectBySubName(does, "Board");
                if (boardObj != null)
                {
                    var boardSprite = boardObj.GetComponent<UISprite>();
                    if (boardSprite != null)
                    {
                        boardSprite.spriteName = "WallInput_Select";
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 55", false);
            if (ShareMethods.curDeviceType == MyDeviceType.Win7 || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                float newZ = label.gameObject.transform.parent.localEulerAngles.z;
                // Maps the parent angle from 0..360 into -269..91, e.g. 270 becomes -90. The test
                // below holds whenever the magnitude is under 90.1; the label then gets the
                // opposite z angle, e.g. parent 30 gives label -30, which cancels the parent's
                // tilt.
                newZ = (newZ > 91) ? (newZ - 360) : newZ;
                if ((Mathf.Abs(newZ) - 90) < 0.1f)
                {
                    label.gameObject.transform.localEulerAngles = new Vector3(0, 0, -newZ);
                }
            }
            else
            {
                // On other devices, a label selected from the room-drawing view only gets the
                // larger font. Otherwise the same counter-rotation is applied, but only when a
                // parent exists.
                if (isDrawRoomSelectWall)
                {
                    label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
                }
                else
                {
                    //标签的z轴角度设置
                    if (label.gameObject.transform.parent != null)
                    {
                        float newZ = label.gameObject.transform.parent.localEulerAngles.z;
                        newZ = (newZ > 91) ? (newZ - 360) : newZ;
                        if ((Mathf.Abs(newZ) - 90) < 0.1f)
                        {
                            label.gameObject.transform.localEulerAngles = new Vector3(0, 0, -newZ);
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 66", false);
            if (curNumberInputTexture != null)
            {
                curNumberInputTexture.color = new Color(1, 1, 1, 1);
            }
            // The tag marks the label being changed. The z offset of -30 and depth 19 over its
            // texture's 18 draw it in front.
            label.transform.tag = "ChangeWallLabel";
            label.transform.localPosition = new Vector3(0, 0, -30);
            label.depth = 19;
            if (curNumberInputTexture != null)
            {
                curNumberInputTexture.depth = 18;
            }
            if (label.GetComponent<BoxCollider>() != null)
            {
                label.GetComponent<BoxCollider>().enabled = true;
            }
            
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 77", false);
            ZFTools._UserSetWallSize(label.text, openInputNumberPanel);

            /// 外部墙尺寸改变时，刷新Text面板显示的墙数值

            CUserInterface.fnExternalWallSize(label.text);

            label.color = ShareMethods.shareMethods.BrandGreen;
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect 88", false);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect aa", false);
            selectState = value;
            // The panel is closed here only when it is not in wall-change mode.
            if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf)
            {
                
                if (!InputNumberPanel.Instance.IsChangeWall)
                {
                    InputNumberPanel.Instance.Close(false);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect bb", false);
            if (curNumberInputTexture != null)
            {
                curNumberInputTexture.color = new Color(0, 0, 0, 0);
            }
            label.gameObject.transform.localRotation = oldQua;
            // Restores the text saved at selection or at the last submit.
            label.text = oldValue;
            label.color = PlatformDefaultValue.wallLabelDefaultFontColor;
            label.fontSize = PlatformDefaultValue.wallLabelFontSize;

            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect cc", false);
            GameObject does = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
            if (does != null)
            {
                GameObject boardObj = ShareMethods.GetSubGameObjectBySubName(does, "Board");
                if (boardObj != null)
                {
                    var boardSprite = boardObj.GetComponent<UISprite>();
                    if (boardSprite != null)
                    {
                        boardSprite.spriteName = "WallInput_Def";
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("WallLabelSelect dd", false);
        }
    }

    /// <summary>
    /// Applies the selected label's text as the new wall length only when it parses as an int;
    /// other text is ignored. Afterwards oldValue holds the new text, so a later deselect keeps it.
    /// </summary>
    void WallInputFiledSubmit()
    {
        int wallNumber = 0;
        if (this != null && myLabel != null)
        {
            if (int.TryParse(myLabel.text, out wallNumber))
            {
                UILabel changeLabel = myLabel;
                // 提交输入的距离值

                // 改变墙体
                string wallStr = myLabel.text;
                int oldWall = 0;
                // If oldValue is not numeric, the old length falls back to the new one, e.g. new
                // "3000" with old "" calls changeWallSize(3000, 3000).
                if (!int.TryParse(oldValue, out oldWall))
                {
                    oldWall = int.Parse(wallStr);
                }
                // This child texture is recoloured and resized below. Its width covers at least
                // three characters, e.g. "45" gives 3 and "3600" gives 4 times wallLabelwidth.
                UITexture theChild = changeLabel.gameObject.transform.GetComponentInChildren<UITexture>();

                oldValue = wallStr;
                changeLabel.gameObject.transform.localRotation = oldQua;

                // 影响视图中的墙体的大小
                WallCenterLineDrawScript.current.changeWallSize(int.Parse(wallStr), oldWall);
                WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
                changeLabel.color = Color.black;
                //如果是白色就设置成黑色
                if (theChild != null)
                {
                    if (theChild.color == Color.white)
                    {
                        theChild.color = new Color(0, 0, 0, 1);
                    }
                    //改变UITexure
                    theChild.width = (wallStr.Length > 2 ? wallStr.Length : 3) * PlatformDefaultValue.wallLabelwidth;
                }
                changeLabel.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public void InitLabelCompent(UILabel label, bool isDrawRoomSelectWall, int num = 0, bool openInputNumberPanel=true)
    {
        //是否能改变点 编号
        changePointWallMaxNum = num;
        //如果有墙体上的输入框处于选中状态
        if (myLabel != null)
        {
            // Passing the currently selected label again deselects it first, restoring its saved
            // text, and then reselects it.
            WallLabelSelect(myLabel, false, isDrawRoomSelectWall, openInputNumberPanel);
            if (isDrawRoomSelectWall)
            {
                Instance.SetUITextureColor(myLabel, 0);
            }
            else
            {
                Instance.SetUITextureColor(myLabel, 1);
            }
        }

        string curValue = label.text;

        myLabel = label;

        // Reset so that empty or non-numeric text leaves 0; otherwise it holds the parsed long,
        // e.g. "2750" gives 2750.
        currentValue = 0;

        if (!string.IsNullOrEmpty(myLabel.text))
        {
            long value = 0;
            if (long.TryParse(myLabel.text, out value))
            {
                currentValue = value;
            }
        }

        WallLabelSelect(myLabel, true, isDrawRoomSelectWall, openInputNumberPanel);
    }

    /// <summary>
    /// Write-only. Assigning false restores the selected label's normal look before clearing it;
    /// assigning true clears it without restoring. In both cases an open wall-change input panel is
    /// closed.
    /// </summary>
    public bool UnSelect
    {
        set
        {
            if (myLabel != null)
            {
                if (!value)
                {
                    WallLabelSelect(myLabel, false, false,false);
                }

                myLabel = null;
            }

            ///点击空白处，关闭墙上长度调整窗口

            if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf)
            {
                if (InputNumberPanel.Instance.IsChangeWall)
                {
                    InputNumberPanel.Instance.Close(false);
                }
            }
        }
    }

    /// <summary>
    /// Sets the label's child texture to transparent white for 0 or opaque black for 1; any other
    /// value leaves it unchanged.
    /// </summary>
    public void SetUITextureColor(UILabel label, int a)
    {
        UITexture curIcon = label.GetComponentInChildren<UITexture>();
        switch (a)
        {
            case 0:
                curIcon.color = new Color(1, 1, 1, a);
                break;
            case 1:
                curIcon.color = new Color(0, 0, 0, a);
                break;
        }
    }

    /// <summary>
    /// Numeric value of the selected label's text; written only by InitLabelCompent.
    /// </summary>
    private long currentValue = 0;
    /// <summary>
    /// Holds the num argument of InitLabelCompent; this class only stores it.
    /// </summary>
    [HideInInspector]
    public int changePointWallMaxNum = 0;
}
