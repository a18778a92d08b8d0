/*
 * Asks for a rejection reason in a popup created on first use from the PC/3D/NotPassCommit prefab.
 * Its CanvasScaler is set to scale from 1920×1080 with Expand matching. Open clears the field and
 * rebinds both buttons to the given callback. Confirm requires non-empty text and reports (true,
 * text); cancel reports (false, null); each then closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class NotPassCommitPanel : MonoBehaviour
{
    private static NotPassCommitPanel instance;
    public static NotPassCommitPanel Instance
    {
        get
        {
            if (instance == null)
            {
                var go = Instantiate(Resources.Load<GameObject>("PC/3D/NotPassCommit"));
                instance = go.GetComponent<NotPassCommitPanel>();
                DontDestroyOnLoad(instance);
                CanvasScaler csl = go.GetComponent<CanvasScaler>();
                csl.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                csl.referenceResolution = new Vector2(1920, 1080);
                csl.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            }
            return instance;
        }
    }

    public InputField inputField;
    public Button sureBtn;
    public Button cancelBtn;

    public void Open(Action<bool, string> callback)
    {
        inputField.text = null;
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasScaler>().scaleFactor = 1;
        // Clearing old listeners leaves only this call's callback; otherwise every earlier Open's
        // callback would fire too.
        sureBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();

        sureBtn.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(inputField.text))
            {
                callback(true, inputField.text);
                Close();
            }
            else
            {

                // Empty input leaves the panel open and shows a tip instead of calling back.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入否决原因"));
            }
        });
        cancelBtn.onClick.AddListener(() =>
        {
            callback(false, null);
            Close();
        });

    }

    public void Close()
    {
        gameObject.SetActive(false);

    }
}
