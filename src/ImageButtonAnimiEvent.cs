using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

// Token: 0x02002354 RID: 9044
public class ImageButtonAnimiEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public Transform LeftObj;

	public Transform RightObj;

	private float Leftx;

	private float rightx;

	public float limit = 1f;

	public float speed = 0.3f;

	private bool firstin = true;

	// Token: 0x0601115F RID: 70015 RVA: 0x00098CD8 File Offset: 0x00096ED8
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (this.LeftObj != null)
		{
			// Rest positions are read once, on the first hover, so later moves are always relative
			// to the original layout.
			if (this.firstin)
			{
				this.Leftx = this.LeftObj.localPosition.x;
			}
			// Enter spreads the two objects apart by limit; exit moves them back to their rest
			// positions.
			this.LeftObj.DOLocalMoveX(this.Leftx - this.limit, this.speed, false).SetEase(Ease.InOutFlash);
		}
		if (this.RightObj != null)
		{
			if (this.firstin)
			{
				this.rightx = this.RightObj.localPosition.x;
			}
			this.RightObj.DOLocalMoveX(this.rightx + this.limit, this.speed, false).SetEase(Ease.InOutFlash);
		}
		if (this.firstin)
		{
			this.firstin = false;
		}
	}

	// Token: 0x06011160 RID: 70016 RVA: 0x00098DB0 File Offset: 0x00096FB0
	public void OnPointerExit(PointerEventData eventData)
	{
		if (this.LeftObj != null)
		{
			if (this.firstin)
			{
				this.Leftx = this.LeftObj.localPosition.x;
			}
			// The exit targets are Leftx and rightx. With limit 1 and rest x 0 for
			// both, enter moves Left to −1 and Right to 1, and exit moves both back to
			// 0.
			this.LeftObj.DOLocalMoveX(this.Leftx, this.speed, false).SetEase(Ease.InOutFlash);
		}
		if (this.RightObj != null)
		{
			if (this.firstin)
			{
				this.rightx = this.RightObj.localPosition.x;
			}
			this.RightObj.DOLocalMoveX(this.rightx, this.speed, false).SetEase(Ease.InOutFlash);
		}
		if (this.firstin)
		{
			this.firstin = false;
		}
	}
}
