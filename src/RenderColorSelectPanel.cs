using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colour picker of the render light settings: it shows the colour being edited and hands the
/// chosen one to renderImageLightSaveColor.
/// </summary>
public class RenderColorSelectPanel : MonoBehaviour
{
    /// <summary>Swatch showing the colour being edited.</summary>
    public Image previewImage;

    public Button sureBtn;

    /// <summary>Called with the colour the user confirms.</summary>
    public Action<Color> renderImageLightSaveColor;

    /// <summary>The colour being edited.</summary>
    public Color CurrentColor { get; private set; } = Color.white;

    void Awake()
    {
        if (sureBtn != null)
        {
            sureBtn.onClick.AddListener(() =>
            {
                if (renderImageLightSaveColor != null)
                {
                    renderImageLightSaveColor(CurrentColor);
                }
            });
        }
    }

    /// <summary>Shows color as the colour being edited (after it was typed in elsewhere).</summary>
    public void EndEditRefreshColor(Color color)
    {
        CurrentColor = color;
        if (previewImage != null)
        {
            previewImage.color = color;
        }
    }
}
