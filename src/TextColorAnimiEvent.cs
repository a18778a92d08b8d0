/*
 * Tints an optional Image and Text toward ChangeColor over 0.1 s while the pointer is over this
 * element, and back to OrginColor when it leaves. ResetColor applies the same restore from code.
 * Unset targets are skipped, so either field may be left empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextColorAnimiEvent : MonoBehaviour
    , IPointerEnterHandler
    , IPointerExitHandler

{
    public Text text;

    public Image image;

    public Color OrginColor;

    public Color ChangeColor;
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (image != null)
        {

            image.DOColor(ChangeColor, 0.1f);
        }
        if (text != null)
        {
            text.DOColor(ChangeColor, 0.1f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (image != null)
        {

            image.DOColor(OrginColor, 0.1f);
        }
        if (text != null)
        {
            text.DOColor(OrginColor, 0.1f);
        }
    }
    public void ResetColor()
    {
        if (image != null)
        {
            image.DOColor(OrginColor, 0.1f);
        }
        if (text != null)
        {
            text.DOColor(OrginColor, 0.1f);
        }
    }

}
