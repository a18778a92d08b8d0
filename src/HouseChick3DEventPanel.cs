using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up for a single product double-clicked in the 3D view (UnityToPC._UserHouseChickEvent3D
/// with isGroup 0): it shows the product's name, offers the material editor of a mini-version
/// model (editMatBtn → CUI.fnEditMiniModelMaterial, as the other 3D click panels) and closes on its
/// button or a click outside. Its other actions are not in the sources.
/// </summary>
public class HouseChick3DEventPanel : UIBase
{
    public Button closeBtn;

    public Text nameText;

    public Button editMatBtn;

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Close);
        }
        if (editMatBtn != null)
        {
            editMatBtn.onClick.AddListener(() =>
            {
                CUserInterface.userInterface.fnEditMiniModelMaterial();
                Close();
            });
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
        if (editMatBtn != null)
        {
            editMatBtn.gameObject.SetActive(dcp != null && dcp.RoomProduct != null && dcp.RoomProduct.isMiniVersion);
        }
    }
}
