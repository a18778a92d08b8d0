using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Scene definitions of the program's root.</summary>
public class Root
{
    /// <summary>Scene build indexes (see SceneNames).</summary>
    public static class ScenesType
    {
        public const int Main = 0;
    }
}
