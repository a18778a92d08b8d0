using System;
using System.Collections.Generic;
using UnityEngine;

public enum SceneType
{
    /// <summary>
    /// SignInScene, AddCustomScene and Main all equal 0 and so compare equal; xypan is 1.
    /// </summary>
    SignInScene = 0,
    AddCustomScene = 0,
    Main = 0,
    xypan = 1,
}
