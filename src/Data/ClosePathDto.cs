using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClosePathDto
{
    public string closeBtnGUID { get; set; }
}
