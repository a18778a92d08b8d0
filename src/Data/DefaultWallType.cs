/*
 * Enum with seven members whose implicit values run from ZuiChangQiang 0 through
 * LinMenQiang_LiMenYuan 6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum DefaultWallType
{
    ZuiChangQiang,
    LinChuangQiang_LiChuangJin,
    LinChuangQiang_LiChuangYuan,
    MenQiang,
    ChuangQiang,
    LinMenQiang_LiMenJin,
    LinMenQiang_LiMenYuan,
}
