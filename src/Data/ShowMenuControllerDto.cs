/*
 * A menu to show: its type, a message string and an X/Y location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShowMenuControllerDto
{
    public ShowMenuControllerPointDto MenuLocation { get; set; }
    public string MenuMsg { get; set; }
    public ActionTopViewType MenuType { get; set; }
}
