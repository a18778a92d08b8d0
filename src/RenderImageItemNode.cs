using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One choice in the render panels' lists (light packages, outside images): its toggle, picture,
/// name, the light package it stands for, and a "suggested" tip.
/// </summary>
public class RenderImageItemNode : MonoBehaviour
{
    public Toggle Toggle;

    public Image Image;

    public Text Text;

    /// <summary>Shown on the package suggested for the current view.</summary>
    public GameObject SuggestTip;

    /// <summary>The light package this choice stands for.</summary>
    [HideInInspector]
    public RenderLightPackage renderlighType;
}
