/*
 * While the button is held, ChangePhotoPanel's Photo shows the original PhotoTexture, and
 * releasing it puts back the texture shown at press time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangePhotoComppareBtn : MonoBehaviour,
IPointerDownHandler,IPointerUpHandler
{
    //是否按下
    bool isPointDown = false;
    //定义时间间隔
    float interval = 0.1f;
    //定义上一次执行的时间
    float lastInvokeTime;


    Texture oldTexture;
    Texture newTexture;

    /// <summary>
    /// During a hold, the original texture is put back at most every 0.1 s, so any other change to
    /// Photo is overwritten.
    /// </summary>
    void Update()
    {
        if (isPointDown) {
            if (Time.time - lastInvokeTime > interval) {
                //记录此时的时间
                lastInvokeTime = Time.time;
                ChangePhotoPanel.Instance.Photo.texture = oldTexture;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        this.isPointDown = true;
        lastInvokeTime = Time.time;
        oldTexture = ChangePhotoPanel.Instance.PhotoTexture;
        newTexture = ChangePhotoPanel.Instance.Photo.texture;
        ChangePhotoPanel.Instance.Photo.texture = oldTexture;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Restores the texture captured in OnPointerDown, not the panel's current one.
        ChangePhotoPanel.Instance.Photo.texture = newTexture;
        isPointDown = false;
    }
}
