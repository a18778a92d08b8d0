using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AppMode
{
    public static AppMode HomeMode { get; set; }
    public static AppMode RoomMode { get; set; }
    public static AppMode StylingMode { get; set; }
}
