/*
 * Serializable request carrying an image and a smaller version as strings, identified by an image
 * GUID and a solution GUID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpdateImageWithFilterRequestData
{
    public string ImageGUID { get; set; }
    public string ImageStream { get; set; }
    public string LanguageCode { get; set; }
    public string SmallImageStream { get; set; }
    public string SolutionGUID { get; set; }
}
