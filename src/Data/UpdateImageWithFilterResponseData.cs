/*
 * Response that adds an image-with-filter result to the fields inherited from defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpdateImageWithFilterResponseData : defaultData
{
    public ImageWithFilterResultData Result { get; set; }
}
