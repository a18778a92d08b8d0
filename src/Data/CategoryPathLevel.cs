using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The purpose argument of PCController.personCategoryMeta (0 asks for the style/brand metadata, as PutTheChairPanel does).</summary>
public static class CategoryPathLevel
{
    public const int BRAND = 0;
}
