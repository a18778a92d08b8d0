using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Status codes of the toast sent to the mobile host (0 plain, 1 success).</summary>
public static class AlertUICommonType
{
    public const int Error = 0;
}
