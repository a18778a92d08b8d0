/*
 * Province, city and area names form a three-level tree, built from public fields on
 * [Serializable] classes, the form Unity's JsonUtility reads.
 */
using Library.HttpClient;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;

[Serializable]
public class ProviceList
{
    public List<Province> inforList;
}
[Serializable]
public class City
{
    public string name;
    public List<string> area;
}
[Serializable]
public class Province
{
    public string name;
    public List<City> city;
}
