/*
 * Shows a two-step popup. The first panel offers cancel, automatic creation or manual creation.
 * Choosing automatic hides that panel and shows a second one that asks for a wall distance. Manual
 * creation works only in 3D mode: it hides the bottom-right panel, starts manual drawing through
 * CSencesController, closes this panel and the top and left menus, and opens
 * ClickShowBoDaXianPanel. Outside 3D it shows a toast instead. Open always returns to the first
 * panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClickCreateBoDaXianPanel : UIBase
{
    public GameObject createPanel;
    public Button cancleBtn;
    public Button autoBtn;
    public Button handBtn;
    public Button enterCancleBtn;
    public Button enterSureBtn;
    public InputField disInput;
    public GameObject enterPanel;


    public override void Init()
    {
        cancleBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        autoBtn.onClick.AddListener(delegate ()
        {
            createPanel.SetActive(false);
            enterPanel.SetActive(true);
        });

        handBtn.onClick.AddListener(delegate ()
        {
            if (ShareMethods.is3D) {
                UIBaseManger.GetWindow<RightBottomPanel>().gameObject.SetActive(false);
                CSencesController.Instance.CreateBoDaXianByStrToU3D("Hand");
                Close();
                UIBaseManger.GetWindow<TopOpratePanel>().Close();
                UIBaseManger.GetWindow<LeftMenuManger>().Close();
                UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Open("");
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先进入3D,再进行手动绘制波打线", 0);
            }
        });

        enterCancleBtn.onClick.AddListener(delegate ()
        {
            createPanel.SetActive(true);
            enterPanel.SetActive(false);
        });

        enterSureBtn.onClick.AddListener(delegate ()
        {
            if (!ZFTools.JudgeInput(disInput, 0, MultilingualController.GetLocalizationStringByKey("离墙距离"))) return;
            // This runs only after the input check passes. A non-positive distance is sent as
            // "100_0", so "-5" gives "100_0" and "120" gives "100_120".
            CSencesController.Instance.AutoCreateBoDaXianToU3D(double.Parse(disInput.text) <= 0 ? "100_0" : "100_" + disInput.text);
            Close();
        });
        enterPanel.SetActive(false);
    }


    public override void Open(string str)
    {
        base.Open(str);
        createPanel.SetActive(true);
        enterPanel.SetActive(false);
    }
}
