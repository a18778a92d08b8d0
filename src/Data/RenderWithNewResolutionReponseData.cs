/*
 * Extends defaultData with a Result holding the render task ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderWithNewResolutionReponseData : defaultData
{
    public RenderTaskResultData Result { get; set; }
}
