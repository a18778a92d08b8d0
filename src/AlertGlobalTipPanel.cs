/*
 * Keeps a single tip overlay that survives scene loads and shows one message at a time. The
 * Instance getter builds it from a Resources prefab on first access and sets its CanvasScaler to
 * scale against 1920x1080. ShowTipsMessgae activates the Tip child, fades it in and restarts the
 * auto-close timer. Close fades it out and deactivates Tip when the fade ends, unless a newer
 * message arrived.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertGlobalTipPanel : MonoBehaviour
{

    private static AlertGlobalTipPanel _instance;

    public static AlertGlobalTipPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                var prefabs = Resources.Load<GameObject>("PC/2D/AlertGlobalTipPanel");
                var go = Instantiate(prefabs);
                _instance = go.GetComponent<AlertGlobalTipPanel>();
                DontDestroyOnLoad(_instance);
                var cs = go.GetComponent<CanvasScaler>();
                cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                cs.referenceResolution = new Vector2(1920, 1080);
                // Expand grows the canvas horizontally or vertically so it is never smaller than
                // 1920x1080, keeping the whole reference area on screen at any aspect ratio.
                cs.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            }
            return _instance;
        }
    }

    public Text text;
    public Image image;
    public GameObject Tip;

    private Coroutine _coroutine;

    private bool isOpen = false;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // A message shown right after Instance creates the panel runs before Start, and this check
        // keeps that message visible instead of hiding Tip.
        if (!isOpen)
        {
            Tip.SetActive(false);
        }
    }
    public void ShowTipsMessgae(string message, float timer = 2.5f)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        if (Tip != null)
        {
            isOpen = true;
            Tip.SetActive(true);
            image.DOFade(0.9f, 0.4f);
            text.DOFade(1f, 0.4f);
        }
        if (text != null)
        {
            text.text = message;
        }
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        // The timer always starts here, so timer 0 closes the tip almost at once rather than
        // keeping it open.
        _coroutine = StartCoroutine(WaitTimer(timer));
    }

    private IEnumerator WaitTimer(float timer)
    {
        yield return new WaitForSeconds(timer);
        Close();
    }
    public void Close()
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
            if (!isOpen)
            {
                // Only the Tip child is hidden; the panel object itself stays alive for the next
                // message.
                Tip.SetActive(false);
            }
        });
    }
}
