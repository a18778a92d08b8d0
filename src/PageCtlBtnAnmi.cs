/*
 * Tints a button's label (or, when no label is set, an arrow image) and its background to hover
 * colours on pointer enter, and back to the original colours on exit, each over 0.1 seconds. A
 * click snaps the colours back at once, then a coroutine waits 0.1 seconds and reapplies the hover
 * tint if the mouse is still over the button. Disabling restores the original colours instantly.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Token: 0x02002328 RID: 8984
public class PageCtlBtnAnmi : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	public Text text;

	public Image Arrowimage;

	public Image BGimage;

	public Color BGOrginColor;

	public Color BGChangeColor;

	public Color TextOrginColor;

	public Color TextChangeColor;

	// Token: 0x06010DFC RID: 69116 RVA: 0x0009622C File Offset: 0x0009442C
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (this.text != null)
		{
			this.text.DOColor(this.TextChangeColor, 0.1f);
		}
		else if (this.Arrowimage != null)
		{
			// This runs only when text is null, and the arrow uses the text colour pair.
			this.Arrowimage.DOColor(this.TextChangeColor, 0.1f);
		}
		if (this.BGimage != null)
		{
			this.BGimage.DOColor(this.BGChangeColor, 0.1f);
		}
	}

	// Token: 0x06010DFD RID: 69117 RVA: 0x000962AC File Offset: 0x000944AC
	public void OnPointerExit(PointerEventData eventData)
	{
		if (this.text != null)
		{
			this.text.DOColor(this.TextOrginColor, 0.1f);
		}
		else if (this.Arrowimage != null)
		{
			this.Arrowimage.DOColor(this.TextOrginColor, 0.1f);
		}
		if (this.BGimage != null)
		{
			this.BGimage.DOColor(this.BGOrginColor, 0.1f);
		}
	}

	// Token: 0x06010DFE RID: 69118 RVA: 0x00096335 File Offset: 0x00094535
	public void OnPointerClick(PointerEventData eventData)
	{
		if (this.text != null)
		{
			this.text.color = this.TextOrginColor;
		}
		else if (this.Arrowimage != null)
		{
			this.Arrowimage.color = this.TextOrginColor;
		}
		if (this.BGimage != null)
		{
			this.BGimage.color = this.BGOrginColor;
		}
		// A coroutine cannot start on an inactive object, so the delayed hover check is skipped
		// then.
		if (base.gameObject != null && base.gameObject.activeSelf)
		{
			base.StartCoroutine(this.pointclickhold(eventData));
		}
	}

	// Token: 0x06010DFF RID: 69119 RVA: 0x000963D8 File Offset: 0x000945D8
	private IEnumerator pointclickhold(PointerEventData eventData)
	{
		if (base.gameObject != null && base.gameObject.activeSelf)
		{
			yield return new WaitForSeconds(0.1f);
			// The null camera treats the mouse position as screen-space overlay coordinates.
			if (RectTransformUtility.RectangleContainsScreenPoint(base.GetComponent<RectTransform>(), Input.mousePosition, null))
			{
				this.OnPointerEnter(eventData);
			}
		}
		yield break;
	}

	// Token: 0x06010E00 RID: 69120 RVA: 0x000963F8 File Offset: 0x000945F8
	public void OnDisable()
	{
		// Setting the colours directly, without a tween, lets the button reappear in its original
		// colours when it is re-enabled.
		if (this.text != null)
		{
			this.text.color = this.TextOrginColor;
		}
		else if (this.Arrowimage != null)
		{
			this.Arrowimage.color = this.TextOrginColor;
		}
		if (this.BGimage != null)
		{
			this.BGimage.color = this.BGOrginColor;
		}
	}
}
