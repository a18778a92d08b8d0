/*
 * Wraps GetPermissionCtl: CheckOpen shows the panel, installs the caller's callback and sets up a
 * new puzzle, Refresh sets up another puzzle, and Cancel or Close drops the callback and plays the
 * closing animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GetPermissionPanel : UIView
{
    public Button CancelBtn;
    public Button RefreshBtn;
    public GetPermissionCtl ctr;

    public override void Init()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });

        RefreshBtn.onClick.AddListener(() =>
        {
            ctr.SetValue();
        });
    }

    public override void Open()
    {
        base.Open();
    }

    public void CheckOpen(Action<bool> completeAction)
    {
        Open();
        ctr.CompleteAction = completeAction;
        ctr.SetValue();
    }

    public override void Close()
    {
        // Clearing the callback means a later success cannot reach a caller that has already
        // closed the panel.
        ctr.CompleteAction = null;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
