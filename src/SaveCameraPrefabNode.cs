/*
 * Shows this list item's delete button only while the pointer is over the item, by turning it on
 * when the pointer enters and off when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SaveCameraPrefabNode : MonoBehaviour , IPointerEnterHandler , IPointerExitHandler
{
    public Button Button;
    public Button DeleteBtn;

    public Image Image;

    public void OnPointerEnter(PointerEventData eventData){
        DeleteBtn.gameObject.SetActive(true);
    }
    public void OnPointerExit(PointerEventData eventData){
        DeleteBtn.gameObject.SetActive(false);
    }

}
