/*
 * Serializable event message made of an id, a label, a counter and string attributes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UMEventMessageDto
{
    /// <summary>
    /// Starts as an empty dictionary, so attributes can be added without creating one first.
    /// </summary>
    public Dictionary<string, string> attributes = new Dictionary<string, string>();
    public int counter { get; set; }
    public string eventId { get; set; }
    public string label { get; set; }
}
