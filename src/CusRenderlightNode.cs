using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the user's own light set-ups in the render panels: its toggle and name, the light
/// package it is based on, and edit / copy / delete buttons (wired by the panels).
/// </summary>
public class CusRenderlightNode : MonoBehaviour
{
    public Toggle Toggle;

    public Text Text;

    public Button EditBtn;

    public Button CopyBtn;

    public Button DeleteBtn;

    /// <summary>Parent of the edit / copy / delete buttons, hidden while the node is not being edited.</summary>
    public GameObject BtnPar;

    [HideInInspector]
    public RenderLightPackage renderlighType;
}
