/*
 * A material category: its numeric ID, its Name and its LanguageValue text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MaterialCategoriesData
{
    public int ID { get; set; }
    public string LanguageValue { get; set; }
    public string Name { get; set; }
}
