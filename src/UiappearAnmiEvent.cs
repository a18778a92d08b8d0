/*
 * Plays an open animation each time the object is enabled and a reverse animation on request. On
 * enable, BG gets its own material copy, loaded once from Resources, and is tinted from white to
 * gray. Panel slides to moveY and the CanvasGroup fades from 0 to 1. CloseWithAnmi tints BG back
 * to white, slides Panel to Y and fades to 0. It then deactivates the object unless the object was
 * reopened meanwhile.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class UiappearAnmiEvent : MonoBehaviour
{
    public Image BG;
    public Transform Panel;
    public float moveY;

    public float time = 0.35f;

    /// <summary>
    /// Each channel is 91/255, about 0.357.
    /// </summary>
    Color gray = new Color(91 / 255.0f, 91 / 255.0f, 91 / 255.0f);

    public Ease inease = Ease.InFlash;

    public Ease outease = Ease.OutCubic;

    public float Y = -1080;

    bool firstIn = true;
    [HideInInspector]
    public bool IsOpen = false;

    public void OnEnable()
    {
        IsOpen = true;
        if (BG != null)
        {
            if (firstIn)
            {
                var mat = Resources.Load<Material>("Materials/GassShader");
                // The copy keeps the tint from changing the shared material asset.
                BG.material = Instantiate(mat);
                firstIn = false;
            }   
           
            BG.material.color = Color.white;
            BG.material.DOColor(gray, time + 0.1f);
        }
        if (Panel != null)
        {

            // With the default time of 0.35 s, the slide takes 0.25 s, the fade 0.35 s and the BG
            // tint 0.45 s.
            Panel.DOLocalMoveY(moveY, time - 0.1f).SetEase(inease);
        
      }
        // A CanvasGroup is required on this same object.
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1, time);
    }
    public void CloseWithAnmi()
    {
        IsOpen = false;
        if (BG != null)
        {
            BG.material.DOColor(Color.white, time + 0.1f);
        }
        if (Panel != null)
        {
            Panel.DOLocalMoveY(Y, time - 0.1f).SetEase(outease);
        }
        GetComponent<CanvasGroup>().DOFade(0, time).OnComplete(() =>
        {
            // IsOpen is true again if the object was re-enabled during the fade, and then it must
            // stay active.
            if (!IsOpen)
            {
                gameObject.SetActive(false);
            }
       
        });
    }
    public void FadeClose(float duration)
    {
        // Only alpha changes here; the object stays active and IsOpen is unchanged.
        GetComponent<CanvasGroup>().DOFade(0, duration);
    }
}
