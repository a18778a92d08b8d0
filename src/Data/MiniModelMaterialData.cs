using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MiniModelMaterialData
{
    /// <summary>The name of the part's material, as RoomProductMiniModelChangeMat keeps it.</summary>
    public string subModelMatName { get; set; }
}
