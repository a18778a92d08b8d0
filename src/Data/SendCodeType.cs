/*
 * Three code-sending types, numbered 0 to 2 in declared order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SendCodeType
{
    YZAPP_DesignerLogin,
    YZAPP_PlayerRegister,
    ZXB_SendPhoneCode,
}
