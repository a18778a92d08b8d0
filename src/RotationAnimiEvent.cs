using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

// Token: 0x02002360 RID: 9056
public class RotationAnimiEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public RectTransform rect;

	public float angleX;

	public float angleY;

	public float angleZ;

	// Token: 0x0601119F RID: 70047 RVA: 0x00099990 File Offset: 0x00097B90
	public void OnPointerEnter(PointerEventData eventData)
	{
		// The offset is added to this transform's current angles, but rect is the one rotated, so
		// both must be the same object to get a fixed target.
		Quaternion qua = Quaternion.Euler(base.transform.localEulerAngles + new Vector3(this.angleX, this.angleY, this.angleZ));
		this.rect.DOLocalRotateQuaternion(qua, 0.3f);
	}

	// Token: 0x060111A0 RID: 70048 RVA: 0x000999E0 File Offset: 0x00097BE0
	public void OnPointerExit(PointerEventData eventData)
	{
		// Exit always goes back to zero rotation, not to the rotation the object had before the
		// hover.
		Quaternion qua = Quaternion.Euler(Vector3.zero);
		this.rect.DOLocalRotateQuaternion(qua, 0.3f);
	}
}
