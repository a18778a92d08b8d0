using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

// Token: 0x02002359 RID: 9049
public class ButtonFadeAnimiEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[HideInInspector]
	public bool IsOpen;

	public float fade = 0.85f;

	public float closefade = 1f;

	public float duration = 0.25f;

	// Token: 0x06011180 RID: 70016 RVA: 0x00098E30 File Offset: 0x00097030
	public void OnPointerEnter(PointerEventData eventData)
	{
		// Set even without a CanvasGroup, so CloseWithAnmi's completion check still sees a hover
		// that came after it.
		this.IsOpen = true;
		if (base.transform.GetComponent<CanvasGroup>() != null)
		{
			base.transform.GetComponent<CanvasGroup>().DOFade(this.fade, this.duration);
		}
	}

	// Token: 0x06011181 RID: 70017 RVA: 0x00030607 File Offset: 0x0002E807
	public void OnPointerExit(PointerEventData eventData)
	{
	}

	// Token: 0x06011182 RID: 70018 RVA: 0x00098E6C File Offset: 0x0009706C
	public void CloseWithAnmi()
	{
		this.IsOpen = false;
		// Unlike OnPointerEnter, this has no null check and throws if there is no CanvasGroup.
		base.transform.GetComponent<CanvasGroup>().DOFade(this.closefade, this.duration).OnComplete(delegate
		{
			// If the pointer entered again during the fade, the object stays active.
			if (!this.IsOpen)
			{
				base.gameObject.SetActive(false);
			}
		});
	}
}
