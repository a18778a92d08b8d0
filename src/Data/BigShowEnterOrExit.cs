using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on the catalogue's enlarged product card (LeftMenuManger.BiggerShow) and tells whether the
/// pointer is on the card (EnterIn) or on the catalogue tile that opened it (EnterInTip, set by
/// MouseEnterOrExit): the card closes only when the pointer has left both.
/// </summary>
public class BigShowEnterOrExit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool EnterIn { get; set; }
    public bool EnterInTip { get; set; }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EnterIn = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EnterIn = false;
    }
}
