/*
 * Serializable result status of an action, with Result and Message both kept as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CategoryConfigResponseDataActionResult
{
    public string Result { get; set; }
    public string Message { get; set; }
}
