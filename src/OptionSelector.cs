using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The province / city picker of the floor-plan search panels. The choice is kept as
/// "province-city" text (LocalPos); SetSelectPos shows a given choice, BackPos returns to the last
/// confirmed one. The picker's lists of provinces and cities are not in the sources; the two
/// dropdowns show whatever options the view holds.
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
        confirmed = ZFTools.GetLocateInfo ?? "";
        SetSelectPos(confirmed);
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
