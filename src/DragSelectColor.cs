/*
 * Moves a colour-picker handle over a texture shown in its parent RawImage and copies the pixel
 * under it into image.color. On enable it moves the handle to a pixel matching image.color. Awake
 * caches the sizes; the pixel mapping assumes raw's rect is the size of the texture in pixels and
 * centred on its pivot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DragSelectColor : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform raw;
    public Texture2D texture;
    public Image image;

    private float paretnHeight;
    private float parentWidth;
    private float width;
    private float height;
    private Vector3 _offset;
    void Awake()
    {
        // The parent's texture must be a Texture2D with read access enabled, because GetPixel and
        // GetPixels32 read it.
        texture = (Texture2D)transform.parent.GetComponent<RawImage>().mainTexture;
        width = GetComponent<RectTransform>().rect.width;
        height = GetComponent<RectTransform>().rect.height;
        parentWidth = raw.GetComponent<RectTransform>().rect.width;
        paretnHeight = raw.GetComponent<RectTransform>().rect.height;
    }

    void OnEnable()
    {
        SetPostionByVector();
    }



    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        // Samples before moving, so the colour matches the handle's position from the previous
        // drag event.
        GetColor();

        // Maps the pointer onto the plane of the handle's own rect and moves the handle there.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out Vector3 worldMousePosition))
        {
            transform.position = worldMousePosition;
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {

    }



    private void GetColor()
    {
        Vector3 localPosition = raw.InverseTransformPoint(transform.position);

        // Turns the centred local position into pixel coords, assuming the rect size equals the
        // texture size. The y offset is added, mirroring the x
        // mapping.
        Vector2 coord = new Vector2(localPosition.x + parentWidth / 2, localPosition.y + paretnHeight / 2);

        // Casting truncates. Example: a 256x256 rect with local (-28.6, 40.2) gives pixel (99,
        // 168); coordinates off the texture are clamped or repeated according to its wrap mode.
        Color pickcolor = texture.GetPixel((int)coord.x, (int)coord.y);

        // Alpha is copied too, so picking a transparent pixel makes image transparent.
        image.color = new Color(pickcolor.r, pickcolor.g, pickcolor.b, pickcolor.a);
    }

    private void SetPostionByVector()
    {
        // The reverse mapping subtracts half the texture size rather than half the rect size.
        // Pixel (100, 168) in a 256x256 texture gives local (-28, 40).
        Vector3 vectorByColor = GetVectorByColor(image.color);

        transform.localPosition = new Vector3(vectorByColor.x - texture.width / 2, vectorByColor.y - texture.height / 2);
    }

    /// <summary>
    /// Compares RGB as rounded 0–255 strings and skips fully transparent pixels. break leaves only
    /// the inner loop, so the result is the first match in the last column that has one. With no
    /// match it returns (0, 0), which puts the handle at the bottom-left corner.
    /// </summary>
    private Vector3 GetVectorByColor(Color color)
    {
        Vector3 result = Vector3.zero;
        Color32[] colors = texture.GetPixels32();

        for (int i = 0; i < texture.width; i++)
        {
            for (int j = 0; j < texture.height; j++)
            {
                // GetPixels32 stores rows from the bottom up, so pixel (i, j) is at width*j + i,
                // e.g. (3, 2) in a 256-wide texture is index 515.
                Color32 curColor = colors[texture.width * j + i];
                if (curColor.a > 0)
                {
                    string s1 = string.Format("{0},{1},{2}", curColor.r, curColor.g, curColor.b);
                    string s2 = string.Format("{0:F0},{1:F0},{2:F0}", color.r * 255f, color.g * 255f, color.b * 255f);
                    if (s1.Equals(s2))
                    {
                        result = new Vector3(i, j, 0);
                        break;
                    }
                }
            }
        }

        return result;
    }
}
