/*
 * Lets the user drag a marker over the 2D render image to move the 3D orbit camera's target. It
 * converts the marker's UI position into render-texture pixels, then into world space, then into
 * the house anchor's local space, and writes the result to the target's x and z while keeping its
 * height.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RenderCamera2dAncDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform rect;
    public RenderImagePanel panel;
    public RenderCamera2DCtl CameraCtrl;
    public void OnBeginDrag(PointerEventData eventData)
    {
      
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drags only count while the pointer is over the zoomable image.
        if (CameraCtrl.isEnter == false)
            return;
        rect.position = Input.mousePosition;
        CalV2ToV3();
    }
    public void OnEndDrag(PointerEventData eventData)
    {
      
    }
    public void CalV2ToV3()
    {
        // Shifts the anchored position by half the image size, divides by the image width and
        // multiplies by the texture width, e.g. (0,0) on a 492×277 image with a 1024-wide texture
        // gives (512, 288.3).
        Vector2 _vec2 = (rect.anchoredPosition + CameraCtrl.imageTrans.sizeDelta / 2) / CameraCtrl.imageTrans.sizeDelta.x * UIBaseManger.GetWindow<RenderImagePanel>().Show2DCamera.targetTexture.width;
        Vector3 _vec3 =  UIBaseManger.GetWindow<RenderImagePanel>().Show2DCamera.ScreenToWorldPoint(_vec2);
        _vec3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(_vec3) / ShareMethods.exceptNum;
        Transform target3D = GlobalObject.camera3D.transform.GetComponent<TBOrbit>().target;
        // The local y value becomes the target's z, and the target's y is kept.
        target3D.position = new Vector3(_vec3.x, target3D.position.y,_vec3.y);
    }
}
