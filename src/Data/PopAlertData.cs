/*
 * Content of a popup alert: its alertType, the title, the message, and the confirm and cancel
 * texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PopAlertData
{
    public PopAlertType alertType { get; set; }
    public string cancelText { get; set; }
    public string confirmText { get; set; }
    public string message { get; set; }
    public string titleText { get; set; }
}
