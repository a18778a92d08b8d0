/*
 * Loads bundled JSON resources for room styles, lights, colour temperatures and provinces when the
 * lazily created singleton wakes, and answers lookups from them. Room types instead come from a
 * server request started by GetRoomType, whose callback refills RoomTypeList and refreshes an open
 * room panel. Name and code lookups compare against localized names, and return fallback values
 * rather than throwing when nothing matches. The same object also runs per-frame callbacks
 * registered through AddOnUpdate, and it can download an image into a UI Image as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using DestMath;
using UnityEngine.EventSystems;

public class RoomStyleAndType : MonoBehaviour
{
    /// <summary>
    /// 房间风格json
    /// </summary>
    public List<RoomStyleAndTypeData> RoomStyleList { get; private set; }

    /// <summary>
    /// 房间类型
    /// </summary>
    public List<RoomStyleAndTypeData> RoomTypeList { get;  private set; }
    /// <summary>
    /// 射灯json
    /// </summary>
    public List<LightTypeData> SpotLightList { get; private set; }

    /// <summary>
    /// 面光源json
    /// </summary>
    public List<LightTypeData> MianGuagnList { get; private set; }

    /// <summary>
    /// 色温列表json
    /// </summary>
    public List<ColorTempNode> ColorTempList { get; private set; }

    /// <summary>
    /// 省份数据json
    /// </summary>
    public Dictionary<string, Dictionary<string, List<string>>> proviceDic { get; private set; }

    /// <summary>
    /// Called from Update with the frame's delta time; subscribers are added and removed through
    /// AddOnUpdate and RemoveUpdate.
    /// </summary>
    public Action<float> OnUpdate;

    private static RoomStyleAndType _instance;
    public static RoomStyleAndType Instance
    {
        get
        {
            // Created on first access: AddComponent runs Awake at once, so the lists are filled
            // before the instance is returned, and DontDestroyOnLoad keeps it alive across scene
            // loads.
            if (_instance == null)
            {
                GameObject obj = new GameObject("Load");
                _instance = obj.AddComponent<RoomStyleAndType>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    public bool IsRender { get; private set; }

    private void Awake()
    {
        // Empty collections are set first. RoomStyleList and the two light lists are then replaced
        // by the deserialized lists, proviceDic is filled in place, and RoomTypeList stays empty
        // until GetRoomType's callback succeeds.
        RoomStyleList = new List<RoomStyleAndTypeData>(); ;
        RoomTypeList = new List<RoomStyleAndTypeData>();
        SpotLightList = new List<LightTypeData>();
        MianGuagnList = new List<LightTypeData>();
        proviceDic = new Dictionary<string, Dictionary<string, List<string>>>();

        string style_Json = Resources.Load<TextAsset>("Share/RoomStyle").text;
        string light_Json = Resources.Load<TextAsset>("Share/LightJson").text;
        string arearoorm_Json= Resources.Load<TextAsset>("Share/arejson").text;
        string ColorTemp_Json = Resources.Load<TextAsset>("Share/ColorTempJson").text;

        // Provinces are parsed with JsonUtility, while the other files are read with Newtonsoft.
        ParseText(arearoorm_Json);

        RoomStyle RoomTypeObj = JsonConvert.DeserializeObject<RoomStyle>(style_Json);
        RoomStyleList = RoomTypeObj.RoomStyles;

        LightTypeList lampTypeObj = JsonConvert.DeserializeObject<LightTypeList>(light_Json);
        ColorTemList ColorTempObj = JsonConvert.DeserializeObject<ColorTemList>(ColorTemp_Json);

        ColorTempList = ColorTempObj.TempList;

        SpotLightList = lampTypeObj.SheDengList;
        MianGuagnList = lampTypeObj.MianGuangList;
    }

    /// <summary>
    /// 获取房间类型
    /// </summary>
    public void GetRoomType()
    {
        int customerId = ZFTools.GetCustomerID();
        // The request is scoped by the customer and PCController's current range type; the result
        // arrives in the callback below.
        int type = PCController.CurrentRangeType;
        PCController.pcController.personProductGetRoomTypes(customerId, type, personProductGetRoomTypesCallback);
    }

    private void personProductGetRoomTypesCallback(bool IsSuccess, GetRoomTypesResponseData data)
    {
        // Unity's overloaded equality makes this true once the component has been destroyed, so a
        // response that arrives late does nothing.
        if(this == null || gameObject == null)
        {
            return;
        }
        if (IsSuccess)
        {  if (RoomTypeList != null)
        {
            // The list is rebuilt from scratch on each success, copying name, code, ID, range type
            // and sort from every result entry.
            RoomTypeList.Clear();
            for (int i = 0; i < data.Result.Length; i++)
            {
                RoomStyleAndTypeData roomType = new RoomStyleAndTypeData();
                roomType.Name = data.Result[i].Name;
                roomType.Code = data.Result[i].Code;
                roomType.ID = data.Result[i].ID;
                roomType.SolutionRangeType = data.Result[i].SolutionRangeType;
                roomType.Sort = data.Result[i].Sort;
                RoomTypeList.Add(roomType);
            }
        }
        // Only an open and active room panel is asked to refresh its type choices.
        if (UIBaseManger.GetWindow<RoomChickMessage2DPanel>()!= null && UIBaseManger.GetWindow<RoomChickMessage2DPanel>().gameObject!=null && UIBaseManger.GetWindow<RoomChickMessage2DPanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<RoomChickMessage2DPanel>().setType();
        }
        }
        else if (AlertGlobalTipPanel.Instance != null)
        {
                // On failure the existing RoomTypeList is left unchanged and only a tip is shown.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae( MultilingualController.GetLocalizationStringByKey("房间功能获取失败"), 2.5f);
                
        }

        // Loading is closed after both success and failure, except while DrawRoomScript reports a
        // 2D or 3D scene load in progress, which leaves the loading panel open.
        if (LoadingPanel.loadingPanel != null) {
            if (LoadingPanel.loadingPanel != null && (DrawRoomScript.drawRoomScript == null || DrawRoomScript.drawRoomScript.load2DOrGo3DScene == false))
            {
                if (LoadingPanel.loadingPanel.gameObject != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
                {
                    LoadingPanel.loadingPanel.closeLoading();
                }
            }
        }
    }

    /// <summary>
    /// 解析地址
    /// </summary>
    /// <param name="text"></param>
    private void ParseText(string text)
    {
        // Each province name maps to a dictionary from city name to that city's area list;
        // Dictionary.Add throws if a province name, or a city name within one province, repeats.
        ProviceList province = JsonUtility.FromJson<ProviceList>(text);
        for (int i = 0; i < province.inforList.Count; i++)
        {//遍历省份
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach (var city in province.inforList[i].city)
            {//遍历市
                dic.Add(city.name, city.area);
            }
            proviceDic.Add(province.inforList[i].name, dic);
        }
    }

    #region//查找灯光属性信息，与灯具json绑定
    public LightTypeData this[string lihgtType]
    {
        get
        {
            // Spot lights are searched before area lights, so a type found in both returns the
            // spot entry; null is returned when neither list matches.
            foreach (var sp in SpotLightList)
            {
                if (sp.LightType.Equals(lihgtType))
                {
                    return sp;
                }
            }
            foreach (var sp in MianGuagnList)
            {
                if (sp.LightType.Equals(lihgtType))
                {
                    return sp;
                }
            }
            return null;
        }
            
    }
    public LightTypeData GetSpotData(int index)
    {
        // Out-of-range indexes, negatives included, give null instead of throwing.
        if (index >= 0 && index < SpotLightList.Count)
        {
            return SpotLightList[index];
        }
        return null;
    }
    public LightTypeData GetAreaData(int index)
    {
        if (index >= 0 && index < MianGuagnList.Count)
        {
            return MianGuagnList[index];
        }
        return null;
    }
    public string GetLightTypeBrightName(int brightNumebr,string lightType)
    {
        string name = string.Empty;
        // The loop has no break, so when a number repeats the last matching name wins; the result
        // stays empty when no brightness matches.
        foreach (var bright in Instance[lightType].Brightness)
        {
            if (bright.Number == brightNumebr)
            {
                name = bright.Name;
            }
        }

        return name;

    }
    public int GetLightBrightNumberByName(string brightName, string lightType)
    {
        int brightNumber = 0;
        // Same scan in reverse: the last entry with a matching name gives the number, and 0 is
        // returned when none matches.
        foreach (var bright in Instance[lightType].Brightness)
        {
            if (bright.Name == brightName)
            {
                brightNumber = bright.Number;
            }
        }

        return brightNumber;
    }
    #endregion

    /// <summary>
    /// 根据款式类型id  返回类型名称
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public string FindRoomTypeByCode(int code)
    {
        // A negative code gives an empty string, while an empty list, code 0 or an unmatched code
        // all give the localized "全部" string; for example, code 0 returns that string even when
        // the list has entries.
        if (RoomTypeList.Count < 0 ||code<0)
            return "";
        if (RoomTypeList.Count==0)
        {
            return MultilingualController.GetLocalizationStringByKey("全部");
        }
        if (code == 0)
        {
            return MultilingualController.GetLocalizationStringByKey("全部");
        }
        if (RoomTypeList.Find(n => n.Code == code) == null)
        {   return MultilingualController.GetLocalizationStringByKey("全部"); }

        // Unlike FindRoomStyleByCode, the matched type name is returned without localization.
        return RoomTypeList.Find(n => n.Code == code).Name;
    }
    /// <summary>
    /// 根据款式编号  返回款式名称
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public string FindRoomStyleByCode(int code)
    {
        // An empty list or a negative code returns an empty string before any search.
        if (RoomStyleList.Count <= 0 || code < 0)
            return "";
        // Returns empty if no style has this code.
        RoomStyleAndTypeData style = RoomStyleList.Find(n => n.Code == code);
        if (style == null)
            return "";
        return MultilingualController.GetLocalizationStringByKey(style.Name);
    }

    /// <summary>
    /// 根据名称查找类型ID
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int FindRTypeCodeByName(string name)
    {
       
        // Empty names and the localized "未命名" and "全部" strings map to 0, the same code
        // FindRoomTypeByCode turns back into "全部".
        if (RoomTypeList.Count <= 0 || string.IsNullOrEmpty(name) || name.Equals(MultilingualController.GetLocalizationStringByKey("未命名"))|| name.Equals(MultilingualController.GetLocalizationStringByKey("全部")))

        {   return 0; }

        RoomStyleAndTypeData sad = null;
        foreach (var a in RoomTypeList)
        {
            // Each stored name is localized before comparing, because callers pass display text.
            if (name == MultilingualController.GetLocalizationStringByKey(a.Name))
            {
                sad = a;
                break;

            }
        }

        // Returns 0 when no localized name matches, since sad stays null.
        return sad == null ? 0 : sad.Code;
    }
    /// <summary>
    /// 根据名称字符串查找对应的壳子款式id
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int FindRStyleCodeByName(string name)
    {
        if (RoomStyleList.Count <= 0 || string.IsNullOrEmpty(name))
            return -1;
        // -1 is returned for an empty list or name, or when no style matches.
        RoomStyleAndTypeData style = RoomStyleList.Find(n => MultilingualController.GetLocalizationStringByKey(n.Name) == name);
        return style == null ? -1 : style.Code;
    }
    /// <summary>
    /// 当前使用的范围类型
    /// </summary>
    public List<string> CurrentRangeType
    {
        // Raw names of all loaded room types in list order, as a new list on each read.
        get { return RoomTypeList.Select(m => m.Name).ToList(); }
    }

    /// <summary>
    /// 当前使用的风格类型
    /// </summary>
    public List<string> CurrentRangeStyle
    {
        get
        {
            var tempType = PCController.CurrentRangeType;
            // Styles whose SolutionRangeType is 2 are kept for any range, together with styles
            // matching PCController's current range type.
            return RoomStyleList.Where(m => m.SolutionRangeType == 2 || m.SolutionRangeType == tempType).Select(m => m.Name).ToList();
        }
    }

    private void Update()
    {
       
        // Each subscriber receives Time.deltaTime once per frame while this object is active.
        if (OnUpdate != null)
        {
            OnUpdate(Time.deltaTime);
        }
    }

    public void AddOnUpdate(Action<float> callback)
    {
        OnUpdate += callback;
        // IsRender reflects only the latest call: any add sets it true and any remove sets it
        // false, regardless of remaining subscribers.
        IsRender = true;
    }

    public void RemoveUpdate(Action<float> callback)
    {
        OnUpdate -= callback;
        IsRender = false;
    }

#region//加载图片
    /// <summary>
    /// Downloads url and, only when no error is reported, builds a sprite covering the whole
    /// texture with a centred pivot.
    /// </summary>
    public IEnumerator LoasSprite(string url,Image image)
    {
        WWW www = new WWW(url);//加载图片
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // The image may have been destroyed during the download, so it is checked only after
            // the request finishes.
            if (image != null)
            {
                image.sprite = sprite;
            }
        }
    }
#endregion

    private void OnDestroy()
    {
        // Clears IsRender when the singleton object is destroyed.
        IsRender = false;
    }
}
