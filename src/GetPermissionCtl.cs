/*
 * Runs a slider puzzle check. SetValue picks a random sprite for both the full photo and the
 * piece, places the target square at a random spot, and puts the piece at the left edge on the
 * same row. Dragging the slider moves the piece along x. On release, a piece within 3 units of the
 * target plays the success sequence and calls CompleteAction with true; otherwise everything
 * resets for another try.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;

public class GetPermissionCtl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Slider DragSlider;
    public Transform SliderTextTip;
    public Transform FailTipTrans;
    public Transform SucessTipTrans;
    public Transform SuceessPanelTrans;

    public Transform PhotoTrans;
    public Transform PhotoSquare;
    //MaskImage
    public Transform MaskParent;
    public Transform MaskTrans;
    public Transform MaskSquareTrans;
    public Transform MaskPhotoTrans;

    //不重叠区域大小
    private Vector3 ImageSize = new Vector3(430, 270);
    private float SquareSize = 100;
    //滑块图片
    public List<Sprite> images = new List<Sprite>();

    /// <summary>
    /// Target x as a percentage, 30 to 99 because the upper bound of Next is exclusive; the target
    /// never sits near the piece's starting edge.
    /// </summary>
    private int SameValue;

    public Action<bool> CompleteAction;
    public void SetValue()
    {// 随机设置样式
        var ran = new System.Random();
        DragSlider.value = 0;

        //随机tu 
        var index = ran.Next(0, images.Count);
        PhotoTrans.GetComponent<Image>().sprite= images[index];
        MaskPhotoTrans.GetComponent<Image>().sprite = images[index];

        SameValue = ran.Next(30, 100);
        var randomY = ran.Next(0, 100);

        // Positions are measured from the image centre. SameValue 50 and randomY 0 give x =
        // 330*0.5 - 215 = -50 and y = 0 - 135 = -135.
        var pos = new Vector3((ImageSize.x - SquareSize) * (SameValue / 100f), (ImageSize.y - SquareSize) * (randomY / 100f), 0) - ImageSize / 2;
        PhotoSquare.localPosition = pos;

        //确保后裁剪位置正确
        MaskPhotoTrans.SetParent(MaskParent);
        MaskPhotoTrans.localPosition = Vector3.zero;
        MaskTrans.localPosition = pos;

        MaskPhotoTrans.SetParent(MaskSquareTrans);
        // The piece then starts at the image's left edge, x = -215, on the target's row.
        MaskTrans.localPosition = new Vector3(-ImageSize.x / 2, pos.y, pos.z);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        SliderTextTip.gameObject.SetActive(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The slider's 0 to 1 value maps to a travel of 0 to 330, so a value of 0.5 gives x = -50,
        // which matches the target in the example above.
        float newX = DragSlider.value * (ImageSize.x - SquareSize);

        MaskTrans.localPosition = new Vector3(newX - ImageSize.x / 2, MaskTrans.localPosition.y, MaskTrans.localPosition.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The match allows less than 3 units either side of the target's x and ignores y, because
        // the piece shares the target's row.
        if (MaskTrans.localPosition.x > (PhotoSquare.localPosition.x - 3) && MaskTrans.localPosition.x < (PhotoSquare.localPosition.x + 3))
        {//匹配成功
            StartCoroutine(ShowTip(true));
        }
        else
        {
            //匹配失败
            StartCoroutine(ShowTip(false));
            // On failure the slider, the piece and the hint text return to their starting state.
            DragSlider.value = 0;
            MaskTrans.localPosition = new Vector3(-ImageSize.x / 2, MaskTrans.localPosition.y, MaskTrans.localPosition.z);
            SliderTextTip.gameObject.SetActive(true);
        }
    }

    IEnumerator ShowTip(bool success)
    {
        if (success)
        {
            SucessTipTrans.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            SucessTipTrans.gameObject.SetActive(false);

            SuceessPanelTrans.gameObject.SetActive(true);
            // The success tip shows for 1.5 s, the callback runs while the success panel is up,
            // and the panel closes one second later.
            if (CompleteAction != null)
            {
                CompleteAction(true);
            }

            yield return new WaitForSeconds(1f);
            SuceessPanelTrans.gameObject.SetActive(false);
            // Closing the panel also clears CompleteAction through GetPermissionPanel.Close.
            UIManger.Instance.OpenPanel<GetPermissionPanel>().Close();
        }
        else
        {
            FailTipTrans.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            FailTipTrans.gameObject.SetActive(false);
        }
    }
}
