/*
 * Names the menu item action that was clicked and the menu type it belongs to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShowMenuControllerCallbackDto
{
    public ActionTopButtonType MenuItemClickActionType { get; set; }
    public ActionTopViewType MenuType { get; set; }
}
