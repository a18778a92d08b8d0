using UnityEngine;

/// <summary>
/// The edit view for the chosen 3D product: a user-made sculpture, a furred ceiling, a plaster
/// (GuiZaoNi) product, or a mini model's materials. It keeps which edit is open and for which
/// object, so CHouse3D, DragEndCreateLoadingBox and the host know taps and drops belong to the
/// edit view.
/// </summary>
public class EditSculptureFurredCeiling : MonoBehaviour
{
    public static EditSculptureFurredCeiling Instance;

    public enum EditKind
    {
        None,
        Sculpture,
        FurredCeiling,
        GuiZaoNiShangPin
    }

    /// <summary>Which edit view is open (None when closed).</summary>
    [HideInInspector]
    public EditKind curEditKind = EditKind.None;

    /// <summary>The product being edited.</summary>
    [HideInInspector]
    public GameObject curEditObj;

    /// <summary>True while a mini model's materials are being changed.</summary>
    [HideInInspector]
    public bool isEditMiniModelMaterial;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Whether a sculpture, furred-ceiling or plaster-product edit view is open.</summary>
    public bool GetCurIsEditView()
    {
        return curEditKind != EditKind.None;
    }

    void OpenEdit(EditKind kind)
    {
        curEditKind = kind;
        curEditObj = CHouse3D.cHouse3D != null ? CHouse3D.cHouse3D.currentChooseProduct : null;
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling open " + kind + " " + (curEditObj != null ? curEditObj.name : ""), false);
    }

    public void editCurClickSculpture()
    {
        OpenEdit(EditKind.Sculpture);
    }

    public void editCurClickFurredCeiling()
    {
        OpenEdit(EditKind.FurredCeiling);
    }

    public void editCurClickGuiZaoNiShangPin()
    {
        OpenEdit(EditKind.GuiZaoNiShangPin);
    }

    /// <summary>Starts changing the chosen mini model's materials.</summary>
    public void editCurClickMiniModelMaterial()
    {
        isEditMiniModelMaterial = true;
        curEditObj = CHouse3D.cHouse3D != null ? CHouse3D.cHouse3D.currentChooseProduct : null;
    }

    /// <summary>Leaves whichever edit is open, without saving.</summary>
    public void closeCurClickEdit()
    {
        curEditKind = EditKind.None;
        isEditMiniModelMaterial = false;
        curEditObj = null;
    }

    /// <summary>
    /// Ends the open edit, keeping what was changed: a mini model's materials go into its record
    /// (closeMiniModelChangeMat with save); the other changes are already on the objects and in
    /// the plan data (how the original also stored the edited shape is not in the sources).
    /// </summary>
    public void saveCurClickEdit()
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.saveCurClickEdit " + curEditKind, false);
        if (isEditMiniModelMaterial)
        {
            ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(true);
        }
        closeCurClickEdit();
    }

    /// <summary>Ends a texture edit of the open view (the view itself stays open).</summary>
    public void textureEditClose()
    {
        isEditMiniModelMaterial = false;
    }

    // The members below act inside the edit view. textureEditEnd and editChoiceProduct take a
    // message of the host whose form the sources do not show; each logs the request.

    public void textureEditEnd(string message)
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.textureEditEnd " + message, false);
    }

    public void editChoiceProduct(string message)
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.editChoiceProduct " + message, false);
    }

    /// <summary>
    /// Deletes the plaster (or pattern) chosen in the edit view, else the edited one, with undo, as
    /// fnDeleteGuiZaoNiToU3D deletes one outside the view; the view closes when its own product goes.
    /// </summary>
    public void deleteGuiZaoNi()
    {
        GameObject chosen = CHouse3D.cHouse3D.currentChooseProduct != null ? CHouse3D.cHouse3D.currentChooseProduct : curEditObj;
        if (chosen == null)
        {
            return;
        }
        ChangeProduct.Instance.DeleteFurniture(chosen, true, true);
        if (chosen == curEditObj)
        {
            closeCurClickEdit();
        }
    }

    /// <summary>
    /// The plaster (or pattern) chosen in the edit view, else the edited one, spreads over its wall
    /// (ChangeProduct.BespreadGuiZaoNi, which returns its new size); the host is then told the
    /// spread ended, with the product's record.
    /// </summary>
    public void guiZaoNiTuAnFull()
    {
        if (CHouse3D.cHouse3D.currentChooseProduct == null)
        {
            CHouse3D.cHouse3D.currentChooseProduct = curEditObj;
        }
        FurnitureInfo3D info = GuiZaoNiInfo(CHouse3D.cHouse3D.currentChooseProduct);
        if (info == null)
        {
            return;
        }
        ChangeProduct.Instance.BespreadGuiZaoNi();
        RoomProductDto product = info.GetMyProductDto();
        CSencesController.Instance.fnGuiZaoNiTuAnFullEnd(product != null ? Newtonsoft.Json.JsonConvert.SerializeObject(product) : "");
    }

    /// <summary>A tap in the edit view chooses the plaster or pattern under the pointer, or none.</summary>
    public void onTapFurniture()
    {
        FurnitureInfo3D info = GuiZaoNiUnderPointer();
        CHouse3D.cHouse3D.currentChooseProduct = info != null ? info.furniture : null;
    }

    /// <summary>
    /// A double tap (or long press) in the edit view on a plaster or pattern chooses it and sends its
    /// click to the host, as a double tap outside the view does (CHouse3D.TwoClickGuiZaoNi…).
    /// </summary>
    public void onDoubleTapAndLongpressFurniture()
    {
        FurnitureInfo3D info = GuiZaoNiUnderPointer();
        RoomProductDto product = info != null ? info.GetMyProductDto() : null;
        if (product == null)
        {
            return;
        }
        CHouse3D.cHouse3D.currentChooseProduct = info.furniture;
        if (info.myProSort == ProduceSortList.defaultGuiZaoNiSuCai)
        {
            CHouse3D.cHouse3D.TwoClickGuiZaoNiSuCai(product);
        }
        else
        {
            CHouse3D.cHouse3D.TwoClickGuiZaoNiShangPin(product);
        }
    }

    /// <summary>The plaster or pattern under the pointer in the 3D view (its FurnitureInfo3D), or null.</summary>
    FurnitureInfo3D GuiZaoNiUnderPointer()
    {
        GameObject hit;
        Vector3 point;
        OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hit, out point);
        return GuiZaoNiInfo(hit);
    }

    static FurnitureInfo3D GuiZaoNiInfo(GameObject obj)
    {
        GameObject xnt = CHouse3D_Drag.getXNT(obj);
        FurnitureInfo3D info = xnt != null ? xnt.GetComponent<FurnitureInfo3D>() : null;
        return info != null && (info.myProSort == ProduceSortList.defaultGuiZaoNiChanPin || info.myProSort == ProduceSortList.defaultGuiZaoNiSuCai) ? info : null;
    }
}
