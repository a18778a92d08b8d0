/*
 * Extension that sets a button's Image sprite from a Resources path, or to null when no sprite is
 * found.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TopButton
{
    public static void setImg(this Button button, string imagePath)
    {
        button.GetComponent<Image>().sprite = LoadSprite(imagePath);
    }

    static Sprite LoadSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
