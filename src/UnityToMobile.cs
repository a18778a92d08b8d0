/*
 * Holds an empty static hook for reporting a newly drawn room to the mobile side; here it does
 * nothing.
 */
using System;
using UnityEngine;

public class UnityToMobile
{
    #region
    /// <summary>
    /// 画点添加新房间，通知手机模式选择(3:随便画,2:空白图纸,1:户型自定义)
    /// </summary>
    /// <param name="str">模式类型</param>
    public static void _UserDrawPointAddedNewRoom(String str)
    {
    }

    #endregion
}
