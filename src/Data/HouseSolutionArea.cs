/*
 * Location and type details of a design: province, city, county, community name, house type, and
 * the GUID of the solution they belong to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HouseSolutionArea
{
    public string City { get; set; }
    public string CommunityName { get; set; }
    public string County { get; set; }
    public string HouseType { get; set; }
    public string Province { get; set; }
    public string SolutionGUID { get; set; }
}
