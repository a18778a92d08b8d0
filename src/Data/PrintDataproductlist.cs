/*
 * One product row: company ID and name, product name, GuiGe, material description, price ID and
 * price, count and unit, image URL, the room and solution it belongs to, and deleted and
 * shopping-cart flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PrintDataproductlist
{
    public int CompanyID { get; set; }
    public string CompanyName { get; set; }
    public string GuiGe { get; set; }
    public string ID { get; set; }
    public bool IsDeleted { get; set; }
    public string MaterialDescription { get; set; }
    public string Name { get; set; }
    public string PriceID { get; set; }
    public string RoomGUID { get; set; }
    public string RoomName { get; set; }
    public string SolutionGuid { get; set; }
    public int count { get; set; }
    public string imageurl { get; set; }
    public bool isShoppingCart { get; set; }
    public double price { get; set; }
    public string unit { get; set; }
}
