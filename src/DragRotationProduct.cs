/*
 * Provides a rotation dial: buttons set the local z angle to fixed values, and dragging rotates it
 * by the angle the pointer sweeps around the object's position. Each change reports the resulting
 * z angle through RotationAngleHandle. A drag measures from the direction captured on pointer down
 * or drag begin and reapplies the start rotation each frame, so rotation does not pile up.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragRotationProduct : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void Start()
    {
        _0Btn.onClick.AddListener(() =>
        {
            RotationHandle(0);
        });
        _45Btn.onClick.AddListener(() =>
        {
            RotationHandle(45);
        });
        _90Btn.onClick.AddListener(() =>
        {
            RotationHandle(90);
        });
        _135Btn.onClick.AddListener(() =>
        {
            RotationHandle(135);
        });
        _180Btn.onClick.AddListener(() =>
        {
            RotationHandle(180);
        });
        _Del45Btn.onClick.AddListener(() =>
        {
            RotationHandle(-45);
        });
        _Del90Btn.onClick.AddListener(() =>
        {
            RotationHandle(-90);
        });
        _Del135Btn.onClick.AddListener(() =>
        {
            RotationHandle(-135);
        });
    }


    /// <summary>
    /// 旋转到指定角度
    /// </summary>
    /// <param name="angle"></param>
    private void RotationHandle(float angle)
    {
        // Unity reads localEulerAngles back in 0–360, so -45 is reported as 315.
        // RotationAngleHandle is called here without a null check, so it must be assigned before
        // any button is clicked.
        transform.localEulerAngles = new Vector3(0, 0, angle);
        RotationAngleHandle(transform.localEulerAngles.z);
    }

    public Vector3 originalDirect, orginAngle;
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Compares the pointer's screen pixel position with transform.position, so the dial's
        // position must be in screen pixels for the direction to be correct.
        originalDirect = (Input.mousePosition - transform.position).normalized;
        orginAngle = transform.localEulerAngles;
    }

    public void OnDrag(PointerEventData eventData)
    {
        var currentDirect = (Input.mousePosition - transform.position).normalized;
        var Dot = Vector3.Dot(originalDirect, currentDirect);
        var cross = Vector3.Cross(originalDirect, currentDirect);
        // Acos gives only 0–180 degrees, and the sign of cross.z picks the direction. Example:
        // start (1, 0), current (0, 1) gives dot 0, 90 degrees and cross.z 1, so +90.
        var angle = Mathf.Acos(Dot);
        angle = angle * Mathf.Rad2Deg;
        // Acos returns NaN when rounding pushes dot outside [-1, 1]; such frames are skipped.
        if (!float.IsNaN(angle))
        {
            transform.localEulerAngles = orginAngle;//取初始角度，不然会转二维向量造成负面效果
            if (cross.z > 0)
            {
                transform.Rotate(new Vector3(0, 0, angle));
            }
            else
            {
                transform.Rotate(new Vector3(0, 0, -angle));
            }
            if (RotationAngleHandle != null)
            {
                RotationAngleHandle(transform.localEulerAngles.z);
            }
        }
    }

    //终止拖拽更新角度
    public void OnEndDrag(PointerEventData eventData)
    {
        // Only the direction is reset; OnBeginDrag captures both direction and angle again on the
        // next drag.
        originalDirect = (Input.mousePosition - transform.position).normalized;//重置初始角度
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        originalDirect = (Input.mousePosition - transform.position).normalized;
    }


    /// <summary>
    /// All eight must be assigned, because Start adds listeners to each without a check.
    /// </summary>
    public Button _0Btn, _45Btn, _90Btn, _135Btn, _180Btn, _Del45Btn, _Del90Btn, _Del135Btn;
    public Action<float> RotationAngleHandle;
}
