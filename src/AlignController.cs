using UnityEngine;

/// <summary>
/// The furniture-align mode of the plan: on ("0") or off ("1"), the alignment chosen, and its
/// confirmation (AlignPanel). While it is on, the furniture to line up is picked as for a new
/// group (taps and the plan's rectangle add to ShareMethods.currentGroupObjs); the confirmation
/// lines it up (CHouse2D.SetFurnitureAlignLocation). A scene object sets Instance in Awake;
/// without one it is made on first use.
/// </summary>
public class AlignController : MonoBehaviour
{
    static AlignController _instance;

    public static AlignController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AlignController").AddComponent<AlignController>();
            }
            return _instance;
        }
    }

    /// <summary>True while the align mode is on.</summary>
    [HideInInspector]
    public bool isOpenSetAlign;

    /// <summary>The alignment chosen last.</summary>
    [HideInInspector]
    public SetAlignType curAlignType;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Turns the align mode on ("0", from TopOpratePanel) or off ("1"): the plan's picking of
    /// furniture is on while it is; turning it off forgets the picks and the alignment chosen.
    /// </summary>
    public void openOrCloseSetAlign(string value)
    {
        isOpenSetAlign = value == "0";
        ShareMethods.shareMethods.isAddProductGroup = isOpenSetAlign;
        if (!isOpenSetAlign)
        {
            curAlignType = null;
            ShareMethods.shareMethods.currentGroupObjs.Clear();
            ShareMethods.shareMethods.currentGroupObjs3D.Clear();
            ShareMethods.shareMethods.currentGroupInRoomGUID = "";
        }
    }

    /// <summary>The alignment the picked furniture will be lined up by (AlignPanel's choice).</summary>
    public void SetAlign(SetAlignType alignType)
    {
        curAlignType = alignType;
    }

    /// <summary>Confirms the alignment: the picked furniture is lined up, and the mode ends.</summary>
    public void confirmSetAlign()
    {
        ShareMethods.shareMethods.AddLogStrMessage("AlignController.confirmSetAlign", false);
        CHouse2D.cHouse2D.SetFurnitureAlignLocation();
        openOrCloseSetAlign("1");
    }
}
