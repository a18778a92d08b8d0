using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up for a single product double-clicked in the 3D view (UnityToPC._UserHouseChickEvent3D
/// with isGroup 0): it shows the product's name and closes on its button or a click outside. The
/// actions it offered are not in the sources.
/// </summary>
public class HouseChick3DEventPanel : UIBase
{
    public Button closeBtn;

    public Text nameText;

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Close);
        }
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        DoubleClickProduct dcp = string.IsNullOrEmpty(str) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<DoubleClickProduct>(str);
        if (nameText != null && dcp != null && dcp.RoomProduct != null && !string.IsNullOrEmpty(dcp.RoomProduct.productID))
        {
            Products product = CSencesController.Instance.fnGetProducts(dcp.RoomProduct.productID);
            nameText.text = product != null ? product.Name : "";
        }
    }
}
