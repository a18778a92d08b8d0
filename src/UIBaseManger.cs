/*
 * A singleton that owns every UIBase panel under its transform, plus NewBulidTipPanel, indexed by
 * concrete type so that the static GetWindow<T> can fetch them. Start registers and initializes
 * each panel, closes them all, then opens the main panels. AddPop records pop-up panels, and
 * ClosePopPanel closes them along with the right-hand pop-up. Quitting the application is
 * intercepted so the user is asked to confirm or offered a save.
 */
using System.Collections.Generic;
using UnityEngine;
using SelectImage;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using DG.Tweening;

public class UIBaseManger : MonoBehaviour {

    #region 属性

    /// <summary>
    /// UI管理器
    /// </summary>
    private UIBase[] uIBases;

    /// <summary>
    /// Set in Awake. Any static call made before that dereferences null and throws.
    /// </summary>
    private static UIBaseManger _instance;
    public static UIBaseManger Instance
    {
        get
        {
            return _instance;
        }
    }

    public UIBase NewBulidTipPanel;/*搬到管理器处实例*/

    private Dictionary<Type, UIBase> dict = new Dictionary<Type, UIBase>();

    private List<UIBase> _listPop = new List<UIBase>();

    #endregion


    #region 方法

    private void Awake()
    {
        // A second manager destroys its own GameObject immediately, so the first instance stays in
        // charge.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        _instance = this;
    }
    //初始化UI
    public void Start()
    {
        // Passing true also collects inactive panels, so panels disabled in the scene are still
        // registered.
        uIBases = transform.GetComponentsInChildren<UIBase>(true);

        //所有子物体（包括自身）的AllPanel类型脚本加进dict里面
        for (int i = 0; i < uIBases.Length; i++)
        {
            // Dictionary.Add throws on a duplicate type, so each panel type may appear only once,
            // and NewBulidTipPanel's type must not also occur among the children.
            dict.Add(uIBases[i].GetType(), uIBases[i]);
            uIBases[i].Init();
        }
        dict.Add(NewBulidTipPanel.GetType(), NewBulidTipPanel);/*额外实例化控制类*/
        NewBulidTipPanel.Init();

        // CloseAll walks uIBases only, so NewBulidTipPanel is not closed here.
        CloseAll();

        Open();

        UIBaseManger.GetWindow<SetCameraScalePanel>().Open("");
        UIBaseManger.GetWindow<TopOpratePanel>().SetCameraScale();
    }

    /// <summary>
    /// 通过类型找物体(得到面板)
    /// </summary>
    /// <typeparam name="T">所有面板的父类</typeparam>
    /// <returns>面板</returns>
    public static T GetWindow<T>() where T : UIBase
    {
        // Throws KeyNotFoundException when T was never registered. The lookup is by exact type, so
        // a subclass registers only under its own type.
        return _instance.dict[typeof(T)] as T;
    }
    /// <summary>
    /// //一级界面(主界面)
    /// 
    /// </summary>
    public void Open()
    {
        GetWindow<SetCameraScalePanel>().Open("");

        // In HomeMode the left menu and the right bottom panel stay closed, and only the
        // camera-scale and top panels open.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
        {
            GetWindow<LeftMenuManger>().Open("");
            GetWindow<RightBottomPanel>().Open("");
        }

        GetWindow<TopOpratePanel>().Open("");

    }

    /// <summary>
    /// 关闭打开的面板
    /// </summary>
    public static void CloseOpenPane()
    {
        GetWindow<LeftMenuManger>().Close();
        GetWindow<TopOpratePanel>().Close();
        GetWindow<RightBottomPanel>().Close();
    }

    /// <summary>
    /// 加入弹出的PopPanel
    /// </summary>
    /// <param name="bases"></param>
    public static void AddPop(UIBase bases)
    {
        // Contains keeps each panel in the list at most once. ClosePopPanel closes the entries but
        // leaves them in the list.
        if (!_instance._listPop.Contains(bases))
        {
            _instance._listPop.Add(bases);
        }
    }
    /// <summary>
    /// 移除已经关闭的PopPanel
    /// </summary>
    public static void ClosePopPanel()
    {
        for (int i = 0; i < _instance._listPop.Count; i++)
        {
            _instance._listPop[i].Close();
        }
        UIBaseManger.GetWindow<RightBottomPanel>().CloseRightPop();
    }

    /// <summary>
    /// 关闭所有的AllPanel类型的脚本
    /// </summary>
    public void CloseAll()
    {
        for (int i = 0; i < uIBases.Length; i++)
        {
            uIBases[i].Close();
        }
    }
    #endregion

    public bool ExitSystem { get; set; }//是否可以在外层退出

    private void OnApplicationQuit()
    {
        // CancelQuit stops the normal quit. The process ends only through Kill in the confirmation
        // callback, or through whatever NewBuildPanel does once IsExitPCApp is set.
        Application.CancelQuit();
        if (CHouse2D_UndoAndRedo.isRecordHave2D ||  CHous3D_UndoAndRedo.isRecordHave3D)
        {
            CUserInterface.fnSetLoading("0");
            GetWindow<NewBuildPanel>().IsExitPCApp = true;
            GetWindow<NewBuildPanel>().SetContent(MultilingualController.GetLocalizationStringByKey("是否保存当前样板方案"));
           
        }
        else
        {
            GlobalAlterPanel.Instance.Open(
              MultilingualController.GetLocalizationStringByKey("确定要关闭喜云软件吗"),
              MultilingualController.GetLocalizationStringByKey("取消"),
              MultilingualController.GetLocalizationStringByKey("确定"),
              MultilingualController.GetLocalizationStringByKey("退出喜云"),
             (n) =>
             {
                 if (n)
                 {
                     System.Diagnostics.Process.GetCurrentProcess().Kill();
                 }
             }, false);
        }
    }

}
