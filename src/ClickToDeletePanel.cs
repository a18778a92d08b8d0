/*
 * Asks a yes-or-no question about deleting and reports the answer to the callback set by Open or
 * SetContent: cancel passes false, delete passes true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickToDeletePanel : UIBase
{
    public System.Action<bool> CallBack;

    public Button cancleBtn, delBtn;
    public Text text;

    public override void Init()
    {
        cancleBtn.onClick.AddListener(() =>
        {
            // With no callback set, neither button does anything, not even close the panel.
            if (CallBack != null)
            {
                CallBack(false);
                Close();
            }
        });

        delBtn.onClick.AddListener(() =>
        {
            if (CallBack != null)
            {
                CallBack(true);
                Close();
            }
        });
    }

    public void Open(System.Action<bool> callback)
    {
        base.Open("");
        CallBack = callback;
    }

    public void SetContent(string value, System.Action<bool> callback)
    {
        base.Open("");
        text.text = value;
        CallBack = callback;
    }
}
