/*
 * Holds an ImageURL and a SmallImageURL pair for one image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ImageWithFilterResultData
{
    public string ImageURL { get; set; }
    public string SmallImageURL { get; set; }
}
