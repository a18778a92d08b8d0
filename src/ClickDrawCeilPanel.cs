/*
 * Controls drawing of a ceiling partition. The toggle starts or stops drawing, complete finishes
 * it, and close exits drawing; when UnityToPC reports tips enabled, close first asks for
 * confirmation before deleting the partition in progress. Every exit path ends in BackToPanel,
 * which reopens the left menu, top panel and bottom-right panel, closes popups, then closes this
 * panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClickDrawCeilPanel : UIBase
{
    public Button closeBtn;
    public Toggle drawToggle;
    public Text drawToggleText;
    public Button completeBtn;

    public GameObject tipGObj;


    bool drawState = false;
    public bool DrawState
    {
        get
        {
            return drawState;
        }
        set
        {
            // Equal values return early. This also ends the loop where setting drawToggle.isOn
            // fires onValueChanged, which sets DrawState again.
            if (drawState == value) {
                return;
            }
            drawToggle.isOn = value;
            drawState = value;
            if (value) {
                drawToggleText.color = new Color(0.95686275f, 0.95686275f, 0.95686275f);
            }
            else {
                drawToggleText.color = new Color(0.2f, 0.2f,0.2f);
            }
        }   
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate ()
        {
            CUserInterface.userInterface.fnExitCeilingDrawRequest();
            // Without tips, the partition is deleted and completed at once; with tips, the alert
            // decides through CallBack.
            if (!UnityToPC.unityToPC.IsShowTips)
            {
                CUserInterface.userInterface.fnExitCeilingPartitionDelete();
                CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
                BackToPanel();
            }
            else
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("返回之后您本次画的吊顶区域就会删除"),
                MultilingualController.GetLocalizationStringByKey("返回"),
                MultilingualController.GetLocalizationStringByKey("继续绘制"), "", CallBack);
            }


        });

        drawToggle.onValueChanged.AddListener(delegate (bool n) {
            DrawState = n;
            // Sends "true" or "false" in lower case.
            CUserInterface.userInterface.fnBeginOrEndDrawCeilingPartition(n.ToString().ToLower());
        });

        completeBtn.onClick.AddListener(delegate () {
            CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
            BackToPanel();
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Rebuilds the tip layout immediately so its size is correct when the panel appears.
        LayoutRebuilder.ForceRebuildLayoutImmediate(tipGObj.transform.GetComponent<RectTransform>());
    }

    void CallBack(bool state)
    {
        // Only a false alert result discards the partition and leaves; true keeps drawing.
        if (!state)
        {
            CUserInterface.userInterface.fnExitCeilingPartitionDelete();
            CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
            BackToPanel();
        }
    }

    void BackToPanel() {
        UIBaseManger.GetWindow<LeftMenuManger>().Open("");
        UIBaseManger.GetWindow<TopOpratePanel>().Open("");
        UIBaseManger.GetWindow<RightBottomPanel>().Open("");
        UIBaseManger.ClosePopPanel();
        Close();
    }

}
