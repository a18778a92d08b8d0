/*
 * Nine product types numbered 0 (diaodingType1) to 8 (loutishigaoxian) in declared order, so
 * reordering changes each member's number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ProductTypes
{
    diaodingType1,
    commonModelType,
    liqiangType1,
    shigaoxian,
    furnitureHardcloth,
    wudingType,
    chuanchuang,
    peijianlan,
    loutishigaoxian,
}
