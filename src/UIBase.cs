/*
 * Base class for panels that open and close with an optional animation component. Open hides the
 * wall size labels, stores the passed string and shows the panel. Close shows the wall size labels
 * again, resets 3D editing state when in 3D, and hides the panel through PanelMoveXEvent,
 * UiappearAnmiEvent or SetActive, in that order of preference. Update lets popup panels close on a
 * left click outside any UI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using LuaFramework;

public class UIBase : MonoBehaviour
{
    //是否弹窗状态
    public bool IsPopup { get; set; }

    //传入的值
    public string JsonValue { get; set; }

    // Use this for initialization
    protected virtual void Start()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public virtual void Open(string str)
    {
        DrawLineTo2D.current.showWallSize = false;
        DrawWallSizeInfo.showWallSize = false;
        // When an animation component marks the panel as not open, it is deactivated first so the
        // SetActive(true) below is a fresh activation, even if the object was still active.
        if (gameObject.GetComponent<PanelMoveXEvent>() != null)
        {
            if (!gameObject.GetComponent<PanelMoveXEvent>().IsOpen)
            {
                gameObject.SetActive(false);
            }
            gameObject.GetComponent<PanelMoveXEvent>().IsOpen = true;
        }
        else if (gameObject.GetComponent<UiappearAnmiEvent>() != null)
        {
            if (!gameObject.GetComponent<UiappearAnmiEvent>().IsOpen)
            {
                gameObject.SetActive(false);
            }
            gameObject.GetComponent<UiappearAnmiEvent>().IsOpen = true;
        }
        gameObject.SetActive(true);
        JsonValue = str;
        if (ChangeProduct.Instance != null)
        {
            ChangeProduct.Instance.clearLastCopyGUID();
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public virtual void Close()
    {
        DrawLineTo2D.current.showWallSize = true;
        DrawWallSizeInfo.showWallSize = true;
        // Drag and the distance lines are only restored while in 3D mode.
        if (ShareMethods.is3D)
        {
            CUserInterface.userInterface.fnCancelDragEnabled_True();
            CUserInterface.userInterface.fnCloseBianJuLine();
        }
        if (gameObject.GetComponent<PanelMoveXEvent>() != null)
        {
            gameObject.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else if (gameObject.GetComponent<UiappearAnmiEvent>() != null)
        {
            gameObject.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
        {
            gameObject.SetActive(false);
        }
        ZFTools.CleanCursStatus();
    }

    public virtual void Update()
    {
        // Popups close on a left click that is not over any UI element, and only when the screen
        // resolution's height is no greater than its width.
        if (IsPopup && Input.GetMouseButtonDown(0))
        {
            if (this.gameObject.activeSelf && !EventSystem.current.IsPointerOverGameObject())
            {
                var sR = Screen.currentResolution;
                if (sR.height <= sR.width)
                {
                    Close();
                }
            }
        }
    }

    /// <summary>
    /// 刷新协议框
    /// </summary>
    /// <param name="trans"></param>
    public void refreshAgreement(RectTransform trans)
    {
        // Rebuilds the layout at once instead of waiting for the next layout pass, so sizes are
        // right in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(trans);
    }
}
