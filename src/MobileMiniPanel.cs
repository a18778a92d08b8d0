using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Phone panel for changing a mini model's materials (opened by CSencesController on iPhone and
/// Android): it holds the model's parts, the menu of move / rotate / resize actions that the
/// host's top bar triggers, and the chosen part.
/// </summary>
public class MobileMiniPanel : MonoBehaviour
{
    public static MobileMiniPanel Instance;

    public enum MiniAction
    {
        None,
        Move,
        Rotate,
        Size
    }

    /// <summary>The action menu shown over the model.</summary>
    public GameObject menu;

    /// <summary>The action chosen from the host's top bar.</summary>
    [HideInInspector]
    public MiniAction curAction = MiniAction.None;

    /// <summary>The model's parts with their current materials.</summary>
    [HideInInspector]
    public List<MiniModelMaterialData> MiniMaterialData;

    /// <summary>Index of the chosen part, or -1.</summary>
    [HideInInspector]
    public int selectedIndex = -1;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Shows the panel for a model's parts.</summary>
    public void Open(List<MiniModelMaterialData> data)
    {
        MiniMaterialData = data;
        selectedIndex = -1;
        curAction = MiniAction.None;
        gameObject.SetActive(true);
    }

    public void ShowMenu()
    {
        if (menu != null)
        {
            menu.SetActive(true);
        }
    }

    /// <summary>Drops the chosen part and hides the menu.</summary>
    public void unSelect()
    {
        selectedIndex = -1;
        curAction = MiniAction.None;
        if (menu != null)
        {
            menu.SetActive(false);
        }
    }

    // Moving, turning and resizing the model are done by code that is not in the sources; these
    // record the chosen action.

    public void TrimAct()
    {
        curAction = MiniAction.Move;
    }

    public void RotateAct()
    {
        curAction = MiniAction.Rotate;
    }

    public void SizeAct()
    {
        curAction = MiniAction.Size;
    }
}
