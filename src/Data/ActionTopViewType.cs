/*
 * Which top-bar view applies: wall editing, a clicked split point, or a clicked mini model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ActionTopViewType
{
    WallEditType,
    ClickSplitPointType,
    MiniModelClickType,
}
