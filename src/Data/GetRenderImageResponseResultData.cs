/*
 * Response that adds a RenderImageResultData Result to the fields inherited from defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderImageResponseResultData : defaultData
{
    public RenderImageResultData Result { get; set; }
}
