/*
 * Shows a price chooser. Each of four toggles, when turned on, writes its amount into three text
 * fields. The buy button shows a sub-panel that closePanel hides, and Open resets the selection to
 * the first toggle.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuyRenderPanel : UIView
{
    public Button closeBtn;
    public Text totalText;
    public Text totalText1;
    public Text totalText2;
    public Toggle toggle1;
    public Toggle toggle2;
    public Toggle toggle3;
    public Toggle toggle4;
    public Button buyBtn;
    public GameObject panle;
    public Button closePanel;
    /// <summary>
    /// Currency prefix placed before the amount in the two formatted totals.
    /// </summary>
    string tex = "￥";
    private string temp;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { this.Close(); });

        toggle1.onValueChanged.AddListener((bool n) => { if (n) { UpdateText("50"); }; });
        toggle2.onValueChanged.AddListener((bool n) => { if (n) { UpdateText("300"); }; });
        toggle3.onValueChanged.AddListener((bool n) => { if (n) { UpdateText("3000"); }; });
        toggle4.onValueChanged.AddListener((bool n) => { if (n) { UpdateText("5000"); }; });

        buyBtn.onClick.AddListener(()=> { panle.SetActive(true); });

        closePanel.onClick.AddListener(() => { panle.SetActive(false); });

        panle.SetActive(false);

        toggle1.onValueChanged.Invoke(true);
    }
    /// <summary>
    /// For example, UpdateText("300") writes "￥300.00" to totalText and totalText1 and the bare
    /// "300" to totalText2.
    /// </summary>
    private void UpdateText(string str)
    {
        totalText.text = tex + str + ".00";
        totalText1.text = tex + str + ".00";
        totalText2.text = str;
    }

    public override void Open()
    {
        base.Open();
        toggle1.isOn = true;
        toggle2.isOn = false;
        toggle3.isOn = false;
        toggle4.isOn = false;
        // Invoking the event directly refreshes the texts even when toggle1 was already on. In
        // that case setting isOn would not fire the event.
        toggle1.onValueChanged.Invoke(true);
    }
}
