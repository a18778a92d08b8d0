/*
 * Pairs a render ID with its ResolutionValid integer list, which starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetValidResolutionForRenderID
{
    public int ID { get; set; }
    public List<int> ResolutionValid = new List<int>();
}
