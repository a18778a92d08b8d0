using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChangeType
{
    public ShowMenuControllerPointDto MenuLocation { get; set; }
    public string methodType { get; set; }
    /// <summary>Made with the message: the senders write its fields straight after new ChangeType().</summary>
    public Params paramsAry { get; set; } = new Params();
}
