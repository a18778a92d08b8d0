/*
 * Two explicit codes, 201 and 203; zero is not a member, so a default value matches neither.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LightTpye
{
    Mianguang = 201,
    Qiuguang = 203,
}
