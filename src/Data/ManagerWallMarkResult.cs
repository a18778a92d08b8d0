/*
 * Response that adds an IsSuccess flag, false by default, to the fields inherited from
 * defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ManagerWallMarkResult : defaultData
{
    public bool IsSuccess { get; set; }
}
