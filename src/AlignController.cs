using UnityEngine;

/// <summary>
/// The furniture-align mode of the plan: on ("0") or off ("1"), the alignment chosen, and its
/// confirmation (AlignPanel). Moving the chosen furniture into line is done by code that is not in
/// the sources. A scene object sets Instance in Awake; without one it is made on first use.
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

    public void openOrCloseSetAlign(string value)
    {
        isOpenSetAlign = value == "0";
        if (!isOpenSetAlign)
        {
            curAlignType = null;
        }
    }

    public void SetAlign(SetAlignType alignType)
    {
        curAlignType = alignType;
    }

    /// <summary>Confirms the alignment; the mode ends.</summary>
    public void confirmSetAlign()
    {
        ShareMethods.shareMethods.AddLogStrMessage("AlignController.confirmSetAlign", false);
        openOrCloseSetAlign("1");
    }
}
