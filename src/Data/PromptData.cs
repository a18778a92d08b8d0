/*
 * A prompt: message text, an arrow direction string and an integer status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PromptData
{
    public string arrowDirection { get; set; }
    public string message { get; set; }
    public int status { get; set; }
}
