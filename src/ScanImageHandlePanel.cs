using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editing view of the picture chosen in ScanImagePanel (its "handle" button): it shows the picture full
/// size. Cropping or marking it is done by code that is not in the sources.
/// </summary>
public class ScanImageHandlePanel : MonoBehaviour
{
    /// <summary>Shows the picture.</summary>
    public RawImage image;

    public Button closeBtn;

    /// <summary>The picture shown.</summary>
    public Texture2D Texture { get; private set; }

    void Awake()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Close);
        }
    }

    public void Open(Texture2D texture)
    {
        Texture = texture;
        if (image != null)
        {
            image.texture = texture;
        }
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
