/*
 * Render configuration: image scales, outside images, and integer values for 480p, 720p and 1080p
 * video.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderConfigResultData
{
    /// <summary>
    /// Both lists start empty; their element types are nested in GetRenderConfigReponseData.
    /// </summary>
    public List<GetRenderConfigReponseData.RenderImageScale> ImageScale = new List<GetRenderConfigReponseData.RenderImageScale>();
    public List<GetRenderConfigReponseData.RenderOutsideImage> OutsideImage = new List<GetRenderConfigReponseData.RenderOutsideImage>();
    public int Video1080p { get; set; }
    public int Video480p { get; set; }
    public int Video720p { get; set; }
}
