using UnityEngine;
using UnityEngine.UI;

/// <summary>A light in the render light-settings list that can be dragged into the scene: its picture and name.</summary>
public class RenderDragLightPrefabNode : MonoBehaviour
{
    /// <summary>The list item (set by RenderImageLightSettingPanel).</summary>
    [HideInInspector]
    public GameObject item;

    public Image image;

    public Text text;
}
