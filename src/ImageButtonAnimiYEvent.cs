using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

// Token: 0x02002355 RID: 9045
public class ImageButtonAnimiYEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public Transform LeftObj;

	private float Leftx;

	public float limit = 1f;

	public float Scale = 1.1f;

	public float duration = 0.1f;

	private Vector3 firstScale = Vector3.one;

	private bool firstin = true;

	// Token: 0x06011162 RID: 70018 RVA: 0x00098EFC File Offset: 0x000970FC
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (this.LeftObj != null)
		{
			// The rest y and scale are recorded once, so repeated hovers always return to the
			// original state.
			if (this.firstin)
			{
				this.Leftx = this.LeftObj.localPosition.y;
				this.firstScale = this.LeftObj.localScale;
				this.firstin = false;
			}
			this.LeftObj.DOLocalMoveY(this.Leftx + this.limit, this.duration, false).SetEase(Ease.InOutFlash);
			// Scale is uniform on all three axes, so it replaces any scale other than 1 set in the
			// editor, not multiplies it.
			this.LeftObj.DOScale(new Vector3(this.Scale, this.Scale, this.Scale), this.duration);
		}
	}

	// Token: 0x06011163 RID: 70019 RVA: 0x00098FB7 File Offset: 0x000971B7
	public void OnPointerExit(PointerEventData eventData)
	{
		this.Exit();
	}

	// Token: 0x06011164 RID: 70020 RVA: 0x00098FC0 File Offset: 0x000971C0
	public void Exit()
	{
		// Checks LeftObj for null only when recording, so a null LeftObj still throws on the
		// tweens below.
		if (this.LeftObj != null && this.firstin)
		{
			this.Leftx = this.LeftObj.localPosition.y;
			this.firstScale = this.LeftObj.localScale;
			this.firstin = false;
		}
		this.LeftObj.DOLocalMoveY(this.Leftx, this.duration, false).SetEase(Ease.InOutFlash);
		this.LeftObj.DOScale(this.firstScale, this.duration);
	}
}
