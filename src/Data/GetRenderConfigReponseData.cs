/*
 * Response holding a RenderConfigResultData Result, with nested types for render image scales and
 * outside images. Each RenderImageScale groups its resolutions under a display name and a Type.
 * Each resolution carries Height and Width, a Coin value, FreeImageNum and ImageType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderConfigReponseData : defaultData
{
    public RenderConfigResultData Result { get; set; }

    [Serializable]
    public class RenderImageScale
    {
        public string DisplayName { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so a scale can be enumerated before anything
        /// fills it.
        /// </summary>
        public List<RenderImageResolution> Resolution = new List<RenderImageResolution>();
        public int Type { get; set; }

        [Serializable]
        public class RenderImageResolution
        {
            public int Height { get; set; }
            public int ID { get; set; }
            public int Width { get; set; }
            public int Coin { get; set; }
            public string DisplayName { get; set; }
            public int FreeImageNum { get; set; }
            public int ImageType { get; set; }
        }
    }

    [Serializable]
    public class RenderOutsideImage
    {
        public string ButtonImageURL { get; set; }
        public int DefaultBrightness { get; set; }
        public string DisplayName { get; set; }
        public int ID { get; set; }
    }
}
