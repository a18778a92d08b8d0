/*
 * Serializable beam record that carries only its GUID string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Beam
{
    public string GUID { get; set; }
}
