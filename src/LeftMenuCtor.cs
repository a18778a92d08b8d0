/*
 * Holds the look of one entry in a left-hand menu. selectState shows or hides the marker image.
 * Level switches between a highlighted style (dark mask, white icon and label) and a plain one
 * (white mask, translucent grey icon, dark label).
 */
using UnityEngine;
using UnityEngine.UI;
public class LeftMenuCtor : MonoBehaviour
{

    public Sprite spriteYes;
    public Sprite spriteNo;
    public Image image;
    public Text BtnText;
    public ClientMeunData data;
    public Image SelectMask;

    private bool state = false;

    private bool level = false;
    private Color TextColor = new Color(78 / 255f, 78 / 255f, 78 / 255f);
    /// <summary>
    /// Same grey as the text colour, at alpha 135/255, about 53% opacity.
    /// </summary>
    private Color BtnColor = new Color(78 / 255f, 78 / 255f, 78 / 255f, 135 / 255f);

    private Color selectcolor = new Color(51 / 255f, 51 / 255f, 51 / 255f);

    public bool selectState
    {
        get
        {
            return state;
        }
        set
        {
            if (value)
            {
                image.gameObject.SetActive(true);
            }
            else
            {
                image.gameObject.SetActive(false);

            }
            state = value;
        }
    }
    public bool Level
    {
        get
        {
            return level;
        }
        set
        {
            if (value)
            {

                SelectMask.color = selectcolor;
                image.color = Color.white;
                BtnText.color = Color.white;
            }
            else
            {
                SelectMask.color = Color.white;
                image.color = BtnColor;
                BtnText.color = selectcolor;
            }

        }
    }


    public void Close()
    {
    }
}
