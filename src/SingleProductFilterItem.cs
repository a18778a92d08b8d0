/*
 * One selectable entry in a filter dropdown: a toggle with a label, an optional swatch and hidden
 * IDs that SingleProductFilter reads when it is picked. Setting ColorHEX tints the swatch and the
 * toggle colours by checking the label text, so tex.text has to be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleProductFilterItem : MonoBehaviour {
    public Toggle tog;
    public Text tex;
    public Button deleteBtn;

    public Image colorimage;
    public Sprite OtherColor;



    [HideInInspector]
    public int brandID;

    [HideInInspector]
    public int SeriesID;

    [HideInInspector]
    public int abcID;

    [HideInInspector]
    public string colorHEX;
    [HideInInspector]
    public string ColorHEX {
        get {
            return colorHEX;
        }
        set {
            colorHEX = value;
            // This compares fixed literal labels instead of localized lookups; the 其他 branch
            // returns before the toggle colours are set.
            if (tex.text == "其他")
            {
                colorimage.sprite = OtherColor;
                return;
            }
            else if (tex.text == "白色" || tex.text == "全部")
            {
                colorimage.color = new Color(0.8f,0.8f,0.8f);
            }
            else {
                colorimage.color = ZFTools.HexToColor(value);
            }
           
            ColorBlock cb = tog.colors;
            cb.normalColor = new Color(94.0f / 255.0f, 94.0f / 255.0f, 94.0f / 255.0f);
            cb.highlightedColor = colorimage.color;
            cb.pressedColor = colorimage.color;
            cb.colorMultiplier = 1;
            tog.colors = cb;
        }
    }
}
