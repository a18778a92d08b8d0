/*
 * Shows a tip message by fading in a backdrop, a tip image and the text, then fades them out after
 * a delay. Close stops any pending timer and deactivates the object once the backdrop fade ends,
 * unless a new message reopened it during that fade.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertFailTipPanel : UIBase
{
    public Text text;
    public Image image;
    public Image TipImage;

    private Coroutine _coroutine;

    private bool isOpen = false;
    public void ShowTipsMessgae(string message, float timer = 2.5f)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        isOpen = true;
        gameObject.SetActive(true);
        image.DOFade(0.7f, 0.4f);
        TipImage.DOFade(1f, 0.4f);
        text.DOFade(1f, 0.4f);
        if (text != null)
        {
            text.text = message;
        }
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        // A timer of 0 starts no auto-close, so the tip stays up until Close is called.
        if (timer != 0)
        {
            _coroutine = StartCoroutine(WaitTimer(timer));
        }
    }

    private IEnumerator WaitTimer(float timer)
    {
        yield return new WaitForSeconds(timer);
        Close();
    }
    public override void Close()
    {
        isOpen = false;
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        text.DOFade(0f, 0.5f);
        image.DOFade(0f, 0.5f).OnComplete(() =>
        {
            // isOpen is true again if ShowTipsMessgae ran during the 0.5 s fade-out, and then the
            // object must stay active.
            if (!isOpen)
            {
                gameObject.SetActive(false);
            }
        });
        TipImage.DOFade(0f, 0.5f);
    }

}
