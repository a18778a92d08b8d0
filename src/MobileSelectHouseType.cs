/*
 * Panel with five floor-plan buttons, each of which closes the panel and starts a design through
 * PanelManger.CombineInfo with a plan index. When the language is not simplified Chinese, Open
 * relabels the buttons and title from localized text. The close button returns to the
 * MobileDrawWay window.
 */
using UnityEngine;
using UnityEngine.UI;


public class MobileSelectHouseType : MobileUIBase
{
    /// <summary>
    /// 退出界面
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// 户型1
    /// </summary>
    public Button btn1;

    /// <summary>
    /// 户型2
    /// </summary>
    public Button btn2;

    /// <summary>
    /// 户型3
    /// </summary>
    public Button btn3;

    /// <summary>
    /// 户型4
    /// </summary>
    public Button btn4;

    /// <summary>
    /// 户型5
    /// </summary>
    public Button btn5;

    /// <summary>
    /// 设计
    /// </summary>
    public Button desingBtn;

    public Text titleText;
    public override void Open()
    {
        base.Open();
        if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            // Buttons are labelled in order 1 to 5, regardless of the index each one passes.
            btn1.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "1";
            btn2.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "2";
            btn3.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "3";
            btn4.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "4";
            btn5.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "5";
            titleText.text = MultilingualController.getMultilingualByKey("选择户型");
        }
    }

    public override void Init()
    {
        btn1.onClick.AddListener(() => { HouseDesign(1); });
        btn2.onClick.AddListener(() => { HouseDesign(2); });
        // btn3 passes 4 and btn4 passes 3, so for these two the label number and the design index
        // differ.
        btn3.onClick.AddListener(() => { HouseDesign(4); });
        btn4.onClick.AddListener(() => { HouseDesign(3); });
        btn5.onClick.AddListener(() => { HouseDesign(5); });
        closeBtn.onClick.AddListener(() =>
        {
            MobileUIManager.GetWindow<MobileDrawWay>().Open();
            Close();
        });
    }

    private void HouseDesign(int index)
    {
        //绘制第一个小区直接为"手绘创建"开启。
        Close();
        // Only on Android and iOS is the choice reported as an event and the first-design status
        // reset.
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.IOS)
        {
            ShareMethods.callUMEventByData("SelectDesignGraphics", index.ToString());
            // Index 0 opens wall-drawing mode. None of the five buttons passes 0, so from this
            // panel the type is always set to Normal.
            if (index == 0)
            {
                MobileUIManager.GetWindow<MobileTopBtnPanel>().OpenWithType(OpenType.DrawWall);
            }
            else
            {
                MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType = OpenType.Normal;
            }
            ZFTools.setFirstDesignStatus(0);
        }

        // The design starts on every device type, after the panel has closed.
        PanelManger.CombineInfo(1, null, index);
    }

    public override void Close()
    {
        base.Close();
    }
}
