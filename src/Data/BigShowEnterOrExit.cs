using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BigShowEnterOrExit
{
    public bool EnterIn { get; set; }
    public bool EnterInTip { get; set; }
}
