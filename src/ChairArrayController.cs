using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Batch placement of chairs (the chair array): the host asks for the allowed ranges of the chosen
/// product (GetChairArray), previews counts and spacing (SetChairArray), and confirms or cancels.
/// The 2D undo history also rebuilds an array from its stored ChairArrayMessage.
/// </summary>
public class ChairArrayController : MonoBehaviour
{
    public static ChairArrayController Instance;

    /// <summary>The array settings being edited (the last message given).</summary>
    [HideInInspector]
    public ChairArrayMessage curChairArrayMsg;

    void Awake()
    {
        Instance = this;
    }

    // Computing and placing the array is done by code that is not in the sources. Each member
    // keeps the request and logs it; GetChairArray answers its callback with no new groups.

    public void GetChairArray(string json, ChairArrayMessage chairArrayMsg = null, HouseGroupProduct group = null, Action<List<HouseGroupProduct>> callback = null)
    {
        if (chairArrayMsg != null)
        {
            curChairArrayMsg = chairArrayMsg;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.GetChairArray " + json, false);
        if (callback != null)
        {
            callback(new List<HouseGroupProduct>());
        }
    }

    public void SetChairArray(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.SetChairArray " + json, false);
    }

    public IEnumerator SureChairArray(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.SureChairArray " + json, false);
        curChairArrayMsg = null;
        yield break;
    }

    public void CancelChairArray()
    {
        curChairArrayMsg = null;
        ShareMethods.shareMethods.AddLogStrMessage("ChairArrayController.CancelChairArray", false);
    }
}
