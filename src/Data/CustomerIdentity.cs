/*
 * Enum with None explicitly 0, after which YeZhu, Home, Factory and Dealer take 1 through 4.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CustomerIdentity
{
    None = 0,
    YeZhu,
    Home,
    Factory,
    Dealer,
}
