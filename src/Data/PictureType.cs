using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Picture kinds of a design's picture list that code names: a CAD drawing is type 6 (PictureLibraryPanel, DrawRoomScript).</summary>
public enum PictureType
{
    Dwg = 6,
}
