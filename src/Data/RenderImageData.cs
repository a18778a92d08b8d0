/*
 * One rendered image: its GUID and ID, type, creation date as a string, full, small and panorama
 * URLs, and a light package number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RenderImageData
{
    public string CreateDate { get; set; }
    public string ImageGUID { get; set; }
    public int ImageType { get; set; }
    public string ImageUrl { get; set; }
    public string Panourl { get; set; }
    public int RenderLightPackage { get; set; }
    public string SmallImageUrl { get; set; }
    public int ID { get; set; }
}
