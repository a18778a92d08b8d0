/*
 * Zooms a UI image with the mouse wheel while the pointer is over it. Each wheel step resizes the
 * image and its content rect by 10%, scales the drag marker's local position by the same factor
 * and rescales the sun icon from the content height. Growing is allowed only while the width is
 * under four times StandScale.x, shrinking only while it is above StandScale.x. ResetImage
 * switches between the two base sizes and restores the image to that size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RenderCamera2DCtl : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform imageTrans;
    public RectTransform ContentTrans;
    public RenderImagePanel renderImage;
    [HideInInspector]
    public Vector2 imageScale;
    [HideInInspector]
    public Vector2 StandScale = new Vector2(492, 277);
    public Transform Dragtrans;
    public Transform SunTrans;
    public Transform Sun;
    [HideInInspector]
    public Vector2 littleScale = new Vector2(492, 277);
    /// <summary>
    /// Base size used by ResetImage(true); littleScale is used for ResetImage(false).
    /// </summary>
    private Vector2 CenterScale = new Vector2(1400, 787.5f);
    /// <summary>
    /// 渲染图滚轮放大
    /// </summary>
    [HideInInspector]
    public bool isEnter;
    public void Update()
    {
        if (isEnter)
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                SmallerImage();
            }
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                BiggerImage();
            }
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
     
        isEnter = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
       
        isEnter = false;
    }

    /// <summary>
    /// 图片放大
    /// </summary>
    public void BiggerImage()
    {
        if (imageTrans.sizeDelta.x < StandScale.x * 4)
        {
            // Steps are compounding: 492 becomes 541.2, and one step up then one step down leaves
            // 0.99 of the start (487.08).
            imageScale += imageScale * 0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            // Scales the marker's offset from its parent's origin by the same 10%, so it keeps its
            // place relative to the grown image.
            Dragtrans.localPosition += Dragtrans.localPosition * 0.1f;
            RefreshSunTrans();
        }
    }
    /// <summary>
    /// 图片缩小
    /// </summary>
    public void SmallerImage()
    {
          if (imageTrans.sizeDelta.x > StandScale.x)
        {
            imageScale -= imageScale * 0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            Dragtrans.localPosition -= Dragtrans.localPosition * 0.1f;
            RefreshSunTrans();
        }
    }
    /// <summary>
    /// 刷新太阳大小
    /// </summary>
    public void RefreshSunTrans()
    {
        // The sun scale is proportional to the content height, e.g. a height of 277 gives 0.9 ×
        // 277 / 190 ≈ 1.31.
        float num = 0.9f * ContentTrans.sizeDelta.y / 190;
        SunTrans.localScale = new Vector3(num, num, 1);
    }
    /// <summary>
    /// 恢复原始大小
    /// </summary>
    public void ResetImage(bool IsCenter)
    {
        // Only changes the base size and restores it; Dragtrans is not moved here.
        StandScale = IsCenter ? CenterScale : littleScale;
        imageScale = StandScale;
        imageTrans.sizeDelta = imageScale;
        ContentTrans.sizeDelta = imageTrans.sizeDelta;
        if(renderImage != null)
        {
            renderImage.CalV3ToV2();
        }
        RefreshSunTrans();
    }
}
