/*
 * Slides a panel horizontally. Enabling snaps its local x to X and tweens it to moveX, and
 * CloseWithAnmi tweens it back to X and then deactivates it.
 */
using DG.Tweening;
using UnityEngine;

// Token: 0x0200235C RID: 9052
public class PanelMoveXEvent : MonoBehaviour
{
	public float moveX;

	public float X;

	[HideInInspector]
	public bool IsOpen;

	public float time = 0.35f;

	public Ease inease = Ease.InCubic;

	public Ease outease = Ease.OutCubic;

	// Token: 0x06011193 RID: 70035 RVA: 0x0009951E File Offset: 0x0009771E
	public void OnEnable()
	{
		this.IsOpen = true;
		base.transform.localPosition = new Vector3(this.X, base.transform.localPosition.y, base.transform.localPosition.z);
		base.transform.DOLocalMoveX(this.moveX, this.time, false).SetEase(this.inease);
	}

	// Token: 0x06011194 RID: 70036 RVA: 0x000B34A8 File Offset: 0x000B16A8
	public void CloseWithAnmi()
	{
		this.IsOpen = false;
		if (base.GetComponent<UiappearAnmiEvent>() != null)
		{
			base.GetComponent<UiappearAnmiEvent>().FadeClose(this.time + 0.1f);
		}
		base.gameObject.transform.DOLocalMoveX(this.X, this.time, false).SetEase(this.outease).OnComplete(delegate
		{
			// If the panel is re-enabled before the close tween ends, OnEnable sets IsOpen to
			// true, and this check keeps the panel active.
			if (!this.IsOpen)
			{
				base.gameObject.SetActive(false);
			}
		});
	}
}
