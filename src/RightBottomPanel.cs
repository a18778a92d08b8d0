/*
 * Drives the bottom-right menu toggle, which shows either a 2D or a 3D button panel depending on
 * ShareMethods.is3D. Init registers the toggle listener, runs SetButton to choose visible buttons
 * and compute slide distances, then hides both panels. Turning the toggle on closes pop panels; in
 * 2D it also cancels drawing or clears selections before showing the 2D panel. Turning it off, or
 * closing this window, plays each active panel's close animation through UiappearAnmiEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBottomPanel : UIBase
{
    public Toggle menuTog;//menu栏打开按钮
    public Image menuImage;//menu栏图片
    public Text menuText;//menu栏文字
    public GameObject menu2dPanel;
    public GameObject menu3dPanel;
    public override void Init()
    {
        menuTog.onValueChanged.AddListener((a) =>//开关
        {
            if (menuTog.isOn)
            {
                UIBaseManger.ClosePopPanel();
                if (ShareMethods.is3D)//切换为3D菜单
                {
                    menu2dPanel.SetActive(false);
                    menu3dPanel.SetActive(true);
                }
                else//切换为2D菜单
                {
                    CloseOtherState2D();//关闭其它状态

                    menu2dPanel.SetActive(true);
                    // RightBottomBase.Init runs on every opening of the 2D menu, after the panel
                    // is activated.
                    menu2dPanel.GetComponent<RightBottomBase>().Init();
                    menu3dPanel.SetActive(false);

                }
            }
            else
            {
                //防止按钮按下时，直接被其它状态切换为3D菜单状态，导致动画无法关闭!
                if (menu2dPanel.activeSelf || menu3dPanel.activeSelf)
                {
                    // Only panels that are currently active get a close animation.
                    CloseRightPop();
                }
            }
        });
        SetButton();
        //不需要默认开启菜单
        menu2dPanel.SetActive(false);
        menu3dPanel.SetActive(false);
    }

    public void SetButton()//设置菜单Btunton
    {
        var rbp = menu2dPanel.GetComponent<RightBottomBase>();
        var rb3P = menu3dPanel.GetComponent<RightBottom3DPanel>();
        // SetButton changes nothing unless both panels carry their expected components.
        if (rbp != null && rb3P != null)
        {
            rbp.shoppingBtn.gameObject.SetActive(false);
            rb3P.ShoppingOrderBtn.gameObject.SetActive(false);
            // The vector-export button is shown when the solution diagram has a download URL and
            // loading did not fail. Only otherwise is the CAD reverse button shown, when a DXF URL
            // exists. This method only activates these two buttons and never deactivates them.
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null && !DrawRoomScript.drawRoomScript.FailedLoadFas)//可导出矢量图
            {
                rbp.facsiBtn.gameObject.SetActive(true);
            }
            else if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.dxfFileURL))//可反向获取
            {
                rbp.CADbackBtn.gameObject.SetActive(true);
            }
            rbp.shareHouseBtn.gameObject.SetActive(false);
            rb3P.shareHouseBtn.gameObject.SetActive(false);
            // Both share buttons stay hidden except in product tester mode.
            if (ZFTools.IsProductModerTester)//测试模式所有功能都显示
            {
                rbp.shareHouseBtn.gameObject.SetActive(true);
                rb3P.shareHouseBtn.gameObject.SetActive(true);
            }

            // Slide distance is 90 plus 63 for each active child. For example, 5 visible children
            // give 90 + 5 × 63 = 405. Any active child counts, not only buttons.
            float y = 90f;
            for (int i = 0; i < menu2dPanel.transform.childCount; i++)
            {
                if (menu2dPanel.transform.GetChild(i).gameObject.activeSelf)
                {
                    y += 63f;
                }
            }
            rbp.moveYEvent.moveY = y;

            y = 90f;
            for (int i = 0; i < menu3dPanel.transform.childCount; i++)
            {
                if (menu3dPanel.transform.GetChild(i).gameObject.activeSelf)
                {
                    y += 63f;
                }
            }
            rb3P.moveYEvent.moveY = y;
        }
    }

    /// <summary>
    /// 关闭其它状态
    /// </summary>
    public void CloseOtherState2D()
    {
        // If a floor drag-draw is in progress, it is cancelled and the top panel's draw sprite is
        // switched. Otherwise, wall, point, room and 2D product selections are cleared and any
        // drag move is ended.
        if (DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom)//地面拖拽绘制状态
        {
            WallCenterLineDrawScript.current.OnTapCancel();
            UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
        }
        else
        {
            WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

            DrawRoomScript.drawRoomScript.clearCurChooseWall();
            DrawRoomScript.drawRoomScript.clearCurChosePoint();
            DrawRoomScript.drawRoomScript.UnselectedRoom();
            DrawRoomScript.drawRoomScript.ontapGObj = null;

            DrawLineTo2D.current.OnDragMoveEnd();
            DrawLineTo2D.current.clearCurDrawLine2DProduct();
        }
    }

    public override void Open(string str)
    {
        // While the solution library is open, Open returns early, so base.Open is skipped and the
        // toggle is not reset.
        if (ShareMethods.isOpenSolutionLibrary)//方案库不关
        {
            return;
        }

        base.Open(str);
        // If the toggle was on, clearing it fires the listener, which animates the active menu
        // panel closed.
        menuTog.isOn = false;
    }


    public override void Close()
    {
        // Close animations start before the base window closes.
        CloseRightPop();

        base.Close();
    }


    /// <summary>
    /// 关闭菜单状态
    /// </summary>
    public void CloseRightPop()
    {
        if (menu2dPanel.activeSelf)
        {
            menu2dPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        if (menu3dPanel.activeSelf)
        {
            menu3dPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
    }

}
