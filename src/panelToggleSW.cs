/*
 * Slides an underline, GreenLine, beneath whichever tab toggle is on, tweening its local x over
 * 0.3 seconds. Start hooks each toggle. reloadGreenLineLocal moves the line to the toggle that is
 * currently on.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class panelToggleSW :MonoBehaviour
 {
    /// <summary>
    /// 左侧页签Toggle（全屋计价/非全屋计价）
    /// </summary>
    public List<Toggle> toggles;
    public Transform GreenLine;//滑动条
    public int allWidth;//整体长度
    public int btnWidth;//按钮长度
    public bool userNew;//新的方式！

    public void Start()
    {
        // Zero counts as unset. The defaults give two 175-wide buttons across 350.
        if (allWidth == 0) { allWidth = 350; }
        if (btnWidth == 0) { btnWidth = 175; }

        foreach (Toggle toggle in toggles)
        {

            // A null entry ends the loop, so toggles after it get no listener.
            if (toggle == null) { return; }

            int i = toggles.IndexOf(toggle);

            toggle.onValueChanged.AddListener((a) =>
            {
                if (toggle.isOn)
                {
                    if (userNew)
                    {
                        // Centres the button row. With allWidth 400, btnWidth 100 and 3 toggles
                        // the offset is 50, so toggle 1 goes to 50 + 150 = 200.
                        float allWidthTemp = btnWidth*toggles.Count;
                        float zhou = (allWidth- allWidthTemp) / 2;

                        GreenLine.DOLocalMoveX(zhou + btnWidth * (i + 0.5f), 0.3f);
                    }
                    else
                    {
                        // Uses a fixed 350 and 175, not allWidth or btnWidth, with integer
                        // division. With 3 toggles, 350/3 is 116, so toggle 0 lands at 58 - 175 =
                        // -117.
                        GreenLine.DOLocalMoveX(350 / toggles.Count * (i + 0.5f) - 175f, 0.3f);
                    }
                                       
                }
            });
        }
    }

    //刷新
    public void reloadGreenLineLocal()
    {
        if (allWidth == 0) { allWidth = 350; }
        if (btnWidth == 0) { btnWidth = 175; }
        Debug.Log("reloadGreenLineLocal toggles = " + toggles.Count.ToString() + " allWidth = " + allWidth.ToString() + " btnWidth = " + btnWidth.ToString());

        foreach (Toggle toggle in toggles)
        {

            if (toggle == null) { return; }

            // IndexOf gives the first position of this toggle in the list.
            int i = toggles.IndexOf(toggle);

            // Only the toggle that is on moves the line; with none on, the line stays put.
            if (toggle.isOn)
            {
                if (userNew)
                {
                    float allWidthTemp = btnWidth * toggles.Count;
                    float zhou = (allWidth - allWidthTemp) / 2;

                    Debug.Log("reloadGreenLineLocal 111 = " + (zhou + btnWidth * (i + 0.5f), 0.3f));
                    GreenLine.DOLocalMoveX(zhou + btnWidth * (i + 0.5f), 0.3f);

                }
                else
                {
                    Debug.Log("reloadGreenLineLocal 222 = ");
                    GreenLine.DOLocalMoveX(350 / toggles.Count * (i + 0.5f) - 175f, 0.3f);
                }
            }
        }
    }
}
