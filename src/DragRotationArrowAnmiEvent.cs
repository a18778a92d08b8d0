/*
 * Tweens an arrow between a larger drag pose and a smaller rest pose when a drag begins and ends,
 * doing nothing if the arrow is unset or inactive, and choosing scale-only values or 2D
 * position-and-scale values from ShareMethods.is3D.
 */
using DG.Tweening;
using UnityEngine;

// Token: 0x02002353 RID: 9043
public class DragRotationArrowAnmiEvent : MonoBehaviour
{
	public GameObject arrow;

	// Token: 0x0601115C RID: 70012 RVA: 0x00098B40 File Offset: 0x00096D40
	public void OnBeginDrag()
	{
		if (this.arrow != null && this.arrow.activeSelf)
		{
			if (ShareMethods.is3D)
			{
				this.arrow.transform.DOScale(new Vector3(0.012f, 0.012f, 0.002f), 0.2f).SetEase(Ease.Flash);
			}
			else
			{
				this.arrow.transform.DOLocalMove(Vector3.zero, 0.2f, false).SetEase(Ease.Flash);
				this.arrow.transform.DOScale(new Vector3(3.8f, 3.8f, 1f), 0.2f).SetEase(Ease.Flash);
			}
		}
	}

	// Token: 0x0601115D RID: 70013 RVA: 0x00098C0C File Offset: 0x00096E0C
	public void OnEndDrag()
	{
		if (this.arrow != null && this.arrow.activeSelf)
		{
			if (ShareMethods.is3D)
			{
				this.arrow.transform.DOScale(new Vector3(0.008f, 0.008f, 0.002f), 0.2f).SetEase(Ease.Flash);
			}
			else
			{
				// The 2D rest pose offsets the arrow to local (40, 40) and scales it to 2.5.
				// OnBeginDrag undoes this by recentring it and scaling it to 3.8.
				this.arrow.transform.DOLocalMove(new Vector3(40f, 40f, 0f), 0.2f, false).SetEase(Ease.Flash);
				this.arrow.transform.DOScale(new Vector3(2.5f, 2.5f, 1f), 0.2f).SetEase(Ease.Flash);
			}
		}
	}
}
