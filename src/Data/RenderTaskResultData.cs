/*
 * Carries the ID of a render task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderTaskResultData
{
    public int RenderTaskID { get; set; }
}
