using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LightDto
{
    public string GUID { get; set; }
    public bool HideInEdit { get; set; }
    public double angle { get; set; }
    public double angleX { get; set; }
    public double angleZ { get; set; }
    public double brightness { get; set; }
    public bool closeAffectSpecualr { get; set; }
    public string color { get; set; }
    public string coordinate { get; set; }
    public List<string> excludeList = new List<string>();
    public string intensityType { get; set; }
    public bool isOff { get; set; }
    public double lightDistribution { get; set; }
    public string lightType { get; set; }
    public double marginFloor { get; set; }
    public bool openAffectReflections { get; set; }
    public string productGUID { get; set; }
    public string size { get; set; }
    public int temperature { get; set; }
    public bool userTemperature { get; set; }
    /// <summary>The defaults kept by saveDefJsonStr.</summary>
    public string defJsonStr { get; set; }

    public LightDto Clone()
    {
        LightDto copy = (LightDto)this.MemberwiseClone();
        copy.excludeList = excludeList == null ? null : new List<string>(excludeList);
        return copy;
    }

    /// <summary>
    /// Keeps the light's current settings as its defaults (JSON in defJsonStr, which is not itself
    /// part of the snapshot), so loadDefJsonStr can put them back.
    /// </summary>
    public void saveDefJsonStr()
    {
        string keep = defJsonStr;
        defJsonStr = null;
        defJsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(this);
        if (defJsonStr == null)
        {
            defJsonStr = keep;
        }
    }

    /// <summary>Restores the settings saved by saveDefJsonStr; nothing happens when none were saved.</summary>
    public void loadDefJsonStr()
    {
        if (string.IsNullOrEmpty(defJsonStr))
        {
            return;
        }
        string keep = defJsonStr;
        Newtonsoft.Json.JsonConvert.PopulateObject(keep, this, new Newtonsoft.Json.JsonSerializerSettings { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace });
        defJsonStr = keep;
    }

}
