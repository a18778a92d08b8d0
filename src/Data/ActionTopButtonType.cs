/*
 * Names the top-bar actions for walls (delete, thickness, size, add door, add window) and for
 * moving, rotating or scaling mini models.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ActionTopButtonType
{
    DeleteAction,
    ThicknessAction,
    ChaiFenAction,
    SizeAction,
    WallAddDoorAction,
    WallAddWindowAction,
    MiniModelMoveAction,
    MiniModelRotationAction,
    MiniModelScaleAction,
}
