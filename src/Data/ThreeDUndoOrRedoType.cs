/*
 * Thirty-two 3D undo or redo kinds, numbered 0 (AddSuDa) to 31 (Replace_YaoXianTexture) in
 * declared order, so inserting a member renumbers every later one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ThreeDUndoOrRedoType
{
    AddSuDa,
    ChangeTiJiaoXian,
    ChangeDingXian,
    ChangeCustomerImage,
    ChangeFloorTexture,
    ChangeWallTexture,
    ChangeYaoXian,
    ChangeYaoXianWallTexture,
    SetMatRefreshPro,
    AddAroundChair,
    ChangeGroup,
    ChangeFurniture,
    AddFurniture,
    ChangeBoDaXian,
    ChangeAroundChair,
    /// <summary>
    /// Replace_ and PCReplace_ members are separate values for the same four targets: Door, Win,
    /// Hole and Product.
    /// </summary>
    Replace_Door,
    Replace_Win,
    Replace_Hole,
    Replace_Product,
    PCReplace_Product,
    PCReplace_Door,
    PCReplace_Win,
    PCReplace_Hole,
    AddFloorTexture,
    AddBoDaXianFloorTexture,
    AddDingQiOrKouBan,
    AddWallTexture,
    Replace_ChangeYaoXianWallTexture,
    AddTiJiaoXian,
    AddDingXian,
    Replace_ChangeBoDaXianTexture,
    Replace_YaoXianTexture,
}
