using UnityEngine;

/// <summary>
/// The ceiling-partition drawing tool of the 3D view: whether it is on (isDrawCeilingState, which
/// CHouse3D checks before handling taps) and which ceiling piece is chosen. The host's panel
/// starts, fine-tunes and ends drawing through CSencesController.
/// </summary>
public class DrawCeilingPartition : MonoBehaviour
{
    public static DrawCeilingPartition current;

    /// <summary>True while the ceiling-drawing tool is on.</summary>
    [HideInInspector]
    public bool isDrawCeilingState;

    /// <summary>The ceiling piece last tapped (a mesh object) or null.</summary>
    [HideInInspector]
    public GameObject currentChooseCeilingObj;

    void Awake()
    {
        current = this;
    }

    /// <summary>Turns the ceiling-drawing tool on or off; turning it off drops the chosen piece.</summary>
    public void setCeilingOpenDrawState(bool isOpen)
    {
        isDrawCeilingState = isOpen;
        if (!isOpen)
        {
            currentChooseCeilingObj = null;
        }
    }

    // The members below draw, tune and delete ceiling pieces. Their work is done by code that is
    // not in the sources; each logs the request.

    public void BeingDrawCeilingPartition(string value)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawCeilingPartition.BeingDrawCeilingPartition " + value, false);
    }

    public void FineTuningCeiling(string value)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawCeilingPartition.FineTuningCeiling " + value, false);
    }

    public void DeleteCeilingPartition(GameObject ceilingObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawCeilingPartition.DeleteCeilingPartition " + (ceilingObj != null ? ceilingObj.name : ""), false);
    }

    public void ExitCeilingPartitionDelete()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawCeilingPartition.ExitCeilingPartitionDelete", false);
    }

    public void ExitCeilingDrawFeedbackInformation()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawCeilingPartition.ExitCeilingDrawFeedbackInformation", false);
    }
}
