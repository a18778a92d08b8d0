/*
 * Swaps the mouse cursor to CursorTex while the pointer is over this UI element and lets ZFTools
 * reset it on exit. SetCurs and refreshBtn are helpers for setting a cursor and forcing a layout
 * rebuild from code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CurseSetManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Texture2D CursorTex;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (CursorTex != null)
        {
            // The hotspot sits 5 pixels right of the texture's top-left corner.
            Cursor.SetCursor(CursorTex, new Vector2(5, 0), CursorMode.Auto);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ZFTools.CleanCursStatus();
    }

    public void SetCurs(Texture2D texture)
    {
        Cursor.SetCursor(texture, new Vector2(5, 0), CursorMode.Auto);
    }
    public void refreshBtn(RectTransform trans)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(trans);
    }
}
