using System;
using System.Collections.Generic;
using UnityEngine;

public enum ProviderVersionType
{
    // the values are the plans' ProviderVersion: 1 anchor drawing (desktop), 2 precise drawing
    Anchor = 1,
    Sense = 2,
}
