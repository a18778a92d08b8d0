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
    /// Ends the open edit, keeping what was changed (the changes are already on the objects and
    /// in the plan data); how the original also stored the edited shape is not in the sources.
    /// </summary>
    public void saveCurClickEdit()
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.saveCurClickEdit " + curEditKind, false);
        closeCurClickEdit();
    }

    /// <summary>Ends a texture edit of the open view (the view itself stays open).</summary>
    public void textureEditClose()
    {
        isEditMiniModelMaterial = false;
    }

    // The members below act inside the edit view. Their work is done by code that is not in the
    // sources; each logs the request.

    public void textureEditEnd(string message)
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.textureEditEnd " + message, false);
    }

    public void editChoiceProduct(string message)
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.editChoiceProduct " + message, false);
    }

    public void deleteGuiZaoNi()
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.deleteGuiZaoNi", false);
    }

    public void guiZaoNiTuAnFull()
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.guiZaoNiTuAnFull", false);
    }

    public void onTapFurniture()
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.onTapFurniture", false);
    }

    public void onDoubleTapAndLongpressFurniture()
    {
        ShareMethods.shareMethods.AddLogStrMessage("EditSculptureFurredCeiling.onDoubleTapAndLongpressFurniture", false);
    }
}
