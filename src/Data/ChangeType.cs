using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChangeType
{
    public ShowMenuControllerPointDto MenuLocation { get; set; }
    public string methodType { get; set; }
    public Params paramsAry { get; set; }
}
