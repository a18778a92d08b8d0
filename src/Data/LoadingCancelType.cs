/*
 * Five loading-cancel modes; BackTo2D has the value 0 and is therefore the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LoadingCancelType
{
    BackTo2D,
    ShowCancle,
    AIRoomCancle,
    krPano,
    none,
}
