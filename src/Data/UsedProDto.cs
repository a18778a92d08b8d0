/*
 * Serializable class that declares no members of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UsedProDto
{
}
