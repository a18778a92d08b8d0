/*
 * Base class for the panels UIManger registers. While enabled it listens for changes to a
 * localization string table. It opens and closes itself through an optional slide or appear
 * animation component, and it turns application quit into a confirmation dialog.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Localization;

public class UIView : MonoBehaviour
{
    /// <summary>
    /// LoadStrings is the override hook that runs whenever this table changes.
    /// </summary>
    public LocalizedStringTable startTable = new LocalizedStringTable()
    {
        TableReference = "SettingsLocalizationTable"
    }; //声明Table;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    void OnEnable()
    {
        // Attached while enabled and removed in OnDisable, so a closed panel stops receiving table
        // changes.
        startTable.TableChanged += LoadStrings; //监听Table的变化
    }

    void OnDisable()
    {
        startTable.TableChanged -= LoadStrings;
    }

    public virtual void LoadStrings(UnityEngine.Localization.Tables.StringTable stringTable)
    {
    }

    /// <summary>
    /// The key must exist in the table passed in.
    /// </summary>
    public string GetLocalizedStringByKey(UnityEngine.Localization.Tables.StringTable table, string keyStr)
    {
        return table.GetEntry(keyStr).GetLocalizedString();
    }

    /// <summary>
    /// When either animation component is present and not yet marked open, the object is
    /// deactivated first, so the final SetActive(true) runs OnEnable again; IsOpen is then set.
    /// Without either component the object is simply activated.
    /// </summary>
    public virtual void Open()
    {
        if (gameObject != null)
        {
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
        }
    }

    public virtual void Init()
    {
    }

    /// <summary>
    /// Closes through the first animation component found, otherwise deactivates directly.
    /// ZFTools.CleanCursStatus runs whenever the object exists.
    /// </summary>
    public virtual void Close()
    {
        if (this != null && gameObject != null)
        {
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
    }

    /// <summary>
    /// Unity sends this message to active UIViews. The quit is cancelled and a confirmation opens,
    /// and confirming kills the current process.
    /// </summary>
    void OnApplicationQuit()
    {
            Application.CancelQuit();
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定要关闭喜云软件吗?"),
                MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"),
                MultilingualController.GetLocalizationStringByKey("退出喜云"), ((n) =>
                {
                    if (n) //确定退出应用程序
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                }), true);
    }
}
