/*
 * One reminder: a title and a URL, both strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RemindersData
{
    public string Title { get; set; }
    public string Url { get; set; }
}
