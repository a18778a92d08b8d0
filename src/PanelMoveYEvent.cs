using DG.Tweening;
using UnityEngine;

// Token: 0x0200235D RID: 9053
public class PanelMoveYEvent : MonoBehaviour
{
	public float moveY;

	public float Y;

	private bool IsOpen;

	public float time = 0.2f;

	// Token: 0x06011196 RID: 70038 RVA: 0x00099554 File Offset: 0x00097754
	public void OnEnable()
	{
		this.IsOpen = true;
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.Y, base.transform.localPosition.z);
		base.transform.DOLocalMoveY(this.moveY, this.time, false).SetEase(Ease.Flash);
	}

	// Token: 0x06011197 RID: 70039 RVA: 0x000995CC File Offset: 0x000977CC
	public void CloseWithAnmi()
	{
		this.IsOpen = false;
		// A tween on an inactive object would never deactivate it, so it is turned off directly.
		if (base.gameObject.activeSelf)
		{
			base.gameObject.transform.DOLocalMoveY(this.Y, this.time, false).SetEase(Ease.OutCubic).OnComplete(delegate
			{
				// OnEnable during the slide sets IsOpen to true, and the panel then stays visible.
				if (!this.IsOpen)
				{
					base.gameObject.SetActive(false);
				}
			});
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}
}
