/*
 * Four states, a00 to a11, with the values 0 to 3 in declaration order; a00 is the default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MirrorEnum
{
    a00,
    a01,
    a10,
    a11,
}
