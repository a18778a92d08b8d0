using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The province / city picker of the floor-plan search panels. The choice is kept as
/// "province-city" text (LocalPos); SetSelectPos shows a given choice, BackPos returns to the last
/// confirmed one. The two dropdowns list the provinces and the chosen province's cities of the
/// program's region data (RoomStyleAndType.proviceDic), as YeZhuSolutionPanel's region picker does.
/// </summary>
public class OptionSelector : MonoBehaviour
{
    public Dropdown provinceDropdown;

    public Dropdown cityDropdown;

    string confirmed = "";

    string province = "";

    string city = "";

    /// <summary>The chosen "province-city".</summary>
    public string LocalPos
    {
        get
        {
            if (provinceDropdown != null && provinceDropdown.options.Count > 0)
            {
                province = provinceDropdown.options[provinceDropdown.value].text;
            }
            if (cityDropdown != null && cityDropdown.options.Count > 0)
            {
                city = cityDropdown.options[cityDropdown.value].text;
            }
            confirmed = string.IsNullOrEmpty(city) ? province : province + "-" + city;
            return confirmed;
        }
    }

    public void Init()
    {
        Dictionary<string, Dictionary<string, List<string>>> proviceDic = RoomStyleAndType.Instance.proviceDic;
        provinceDropdown.ClearOptions();
        provinceDropdown.AddOptions(proviceDic.Keys.ToList());
        provinceDropdown.onValueChanged.AddListener(index => RefreshCities());
        RefreshCities();
        confirmed = ZFTools.GetLocateInfo ?? "";
        SetSelectPos(confirmed);
    }

    /// <summary>The city list of the chosen province.</summary>
    void RefreshCities()
    {
        Dictionary<string, Dictionary<string, List<string>>> proviceDic = RoomStyleAndType.Instance.proviceDic;
        cityDropdown.ClearOptions();
        if (provinceDropdown.options.Count > 0)
        {
            cityDropdown.AddOptions(proviceDic[provinceDropdown.options[provinceDropdown.value].text].Keys.ToList());
        }
    }

    /// <summary>Shows the choice written as "province-city".</summary>
    public void SetSelectPos(string provinceCity)
    {
        province = "";
        city = "";
        if (!string.IsNullOrEmpty(provinceCity))
        {
            string[] parts = provinceCity.Split('-');
            province = parts[0];
            city = parts.Length > 1 ? parts[1] : "";
        }
        Select(provinceDropdown, province);
        Select(cityDropdown, city);
    }

    /// <summary>Returns to the last confirmed choice.</summary>
    public void BackPos()
    {
        SetSelectPos(confirmed);
    }

    static void Select(Dropdown dropdown, string text)
    {
        if (dropdown == null || string.IsNullOrEmpty(text))
        {
            return;
        }
        for (int i = 0; i < dropdown.options.Count; i++)
        {
            if (dropdown.options[i].text == text)
            {
                dropdown.value = i;
                return;
            }
        }
    }
}
