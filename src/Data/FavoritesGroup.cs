/*
 * Serializable favorites group: a list of group products and a list of room products, both
 * starting empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FavoritesGroup
{
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
}
