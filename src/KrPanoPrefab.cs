/*
 * Drives one row of a panorama list. SetPanoData shows a thumbnail loaded from a URL, the date and
 * a room-type dropdown, and records the room GUID. Start ties the row's two toggles together, with
 * the front toggle sharing a ToggleGroup across rows. It also sends a room-type change as JSON,
 * with the row's GUID, to CUserInterface.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KrPanoPrefab : MonoBehaviour
{
    public Image SmallImage;//小图
    public Toggle SelectPano;//选择全景图   SelectPano
    public Toggle SelectFront;//选择全景图的首选全景图   SelectFront
    public Text Date;//全景图的时间  Date
    public Dropdown RoomTypeSelect;
    public string SmallImageUrl { get; private set; }

    public string RoomGUID { get; private set; }

    PanoRoomType panoroomType = new PanoRoomType();
    public ToggleGroup FirstLookGroup;
    public void Start()
    {
        // Looked up under the row's grandparent, so the row must sit two levels below the object
        // holding "FirstLookGrouop".
        FirstLookGroup = transform.gameObject.transform.parent.parent.Find("FirstLookGrouop").GetComponent<ToggleGroup>();
        SelectFront.group = FirstLookGroup;
        // Unchecking the pano also unchecks its front. Checking it makes it the front when no
        // toggle in the group is on yet.
        SelectPano.onValueChanged.AddListener((a) =>
        {
            if (!SelectPano.isOn && SelectFront.isOn)
            {
                SelectFront.isOn = false;
            }
            if (SelectPano.isOn)
            {
                if (!FirstLookGroup.AnyTogglesOn())
                {
                    SelectFront.isOn = true;
                }
            }
        });
        SelectFront.onValueChanged.AddListener((a) =>
        {
            // A front pano must be selected, so checking front also checks the pano.
            if (!SelectPano.isOn && SelectFront.isOn)
            {
                SelectPano.isOn = true;
            }
        });

        RoomTypeSelect.onValueChanged.AddListener((a) =>
        {
            // Maps the shown caption back to an ID; 0 is treated as no match and nothing is sent.
            ShareMethods.shareMethods.ReturnRoomTypeID(RoomTypeSelect.captionText.text, out int typeId);
            if (typeId != 0)
            {
                panoroomType.RoomGUID = RoomGUID;
                panoroomType.RoomTypeId = typeId;
                string temp = JsonConvert.SerializeObject(panoroomType);
                CUserInterface.userInterface.fnSetPanoramRoomType(temp);
            }
        });
    }
    public void SetPanoData(string smallImageUrl, string roomType, string roomGUID, string date)
    {
        this.SmallImageUrl = smallImageUrl;
        if (!string.IsNullOrEmpty(SmallImageUrl))
        {
            StartCoroutine(LoadSprite(SmallImageUrl, SmallImage));
        }
        List<string> dataList = new List<string>();
        // Options are cleared only when a room type is given. With an empty one, the placeholder
        // and range types are appended to the existing options.
        if (!string.IsNullOrEmpty(roomType))
        {
            RoomTypeSelect.ClearOptions();
            if (!dataList.Contains(roomType))
            {
                dataList.Add(roomType);
            }
        }
        else
        {
            dataList.Add(MultilingualController.GetLocalizationStringByKey("未命名"));
        }                        
        // The given type or placeholder comes first, then each type of the current range,
        // localized.
        foreach (var item in RoomStyleAndType.Instance.CurrentRangeType)
        {          
            dataList.Add(MultilingualController.GetLocalizationStringByKey(item));
        }
        RoomTypeSelect.AddOptions(dataList);
        RoomTypeSelect.value = 0;
        // A non-empty roomType is option 0 and matches at once. With an empty roomType nothing
        // matches, and the placeholder at index 0 stays selected.
        for (int i = 0; i < RoomTypeSelect.options.Count; i++)
        {
            if (!string.IsNullOrEmpty(RoomTypeSelect.options[i].text) && RoomTypeSelect.options[i].text.Equals(roomType))
            {
                RoomTypeSelect.value = i;
                break;
            }
        }
        this.RoomGUID = roomGUID;
        this.Date.text = date;
    }
    IEnumerator LoadSprite(string str, Image image)
    {
        WWW www = new WWW(str);
        yield return www;
        // On success the whole texture becomes a sprite with a centred pivot. On error the image
        // keeps its current sprite.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite sp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            if (string.IsNullOrEmpty(str)) image.sprite = null;
            else image.sprite = sp;
        }
    }
}
