/*
 * Looks up localized strings and sprites by key in Unity Localization tables. On an empty key, or
 * when the lookup throws, strings fall back to the key itself and sprites to null. Two static
 * dictionaries are filled by add-if-absent helpers, which keep the first value given for each key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MultilingualController
{	
	/// <summary>
	//初始化各语言字典
	/// </summary> 
	static void initMultilingualDic()
	{
	}

	static void initMultilingualDic_CN(string keyStr, string valueStr)
	{ 
		// A duplicate key is ignored, so the first value stays.
		if (cnDic.ContainsKey(keyStr) == false) 
		{
			cnDic.Add(keyStr, valueStr);
		} 
	}

	static void initMultilingualDic_EN(string keyStr, string valueStr)
	{
		if (enDic.ContainsKey(keyStr) == false) 
		{
			enDic.Add(keyStr, valueStr);
		}
	}

	/// <summary>
	//根据传入的string值获取该值在当前语言环境下的字符串
	/// </summary>
	public static string getMultilingualByKey(string keyStr) 
	{
		// Same result as GetLocalizationStringByKey.
		return GetLocalizationStringByKey(keyStr);
    }

    public static string GetLocalizationStringByKey(string keyStr)
    {
        if (string.IsNullOrEmpty(keyStr))
        {
            return keyStr;
        }
        try
        {
            // Entries come from the "SettingsLocalizationTable" string table.
            var entry = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetTableEntry("SettingsLocalizationTable", keyStr);
            return entry.Entry.GetLocalizedString();
        }
        catch
        {
            return keyStr;
        }
    }

    public static UnityEngine.Sprite GetLocalizationSpriteByKey(string keyStr)
    {
        if (string.IsNullOrEmpty(keyStr))
        {
            return null;
        }

        try
        {
            // Sprites come from the "SettingsLocalizationImageTable" asset table; a lookup that
            // throws yields null.
            return UnityEngine.Localization.Settings.LocalizationSettings.AssetDatabase.GetLocalizedAsset<Sprite>("SettingsLocalizationImageTable", keyStr);
        }
        catch
        {
            return null;
        }
    }


    static Dictionary<string, string> cnDic = new Dictionary<string, string>();
	static Dictionary<string, string> enDic = new Dictionary<string, string>();
	static bool isInit = false;

}
