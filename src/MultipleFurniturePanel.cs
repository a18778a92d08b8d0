/*
 * Lists several furniture items in a popup so one can be picked. Child 0 of parent is a hidden
 * template, and Open clones it once per entry of the JSON list and loads each thumbnail. Clicking
 * a clone reports its GUID to CUserInterface and closes the panel. Both Close and each Open stop
 * pending loads and destroy the clones.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultipleFurniturePanel : UIBase
{
    public Transform parent;

    GameObject prefab;   //预设对象克隆
    Button closeBtn;

    public override void Init()
    {
        IsPopup = true;
        // The first child is the template; it stays in the hierarchy, inactive.
        prefab = parent.GetChild(0).gameObject;
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        prefab.SetActive(false);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Pending thumbnail loads are stopped before the clones go, so none writes into a removed
        // image.
        StopAllCoroutines();
        DestroyParentChild();

        List<DoubleClickRoomProData> list = JsonConvert.DeserializeObject<List<DoubleClickRoomProData>>(JsonValue);

        // An empty list closes the panel at once.
        if (list.Count <= 0) { Close(); return; }

        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(prefab);
            go.SetActive(true);
            // The clone's name carries the GUID that ClickGame sends.
            go.name = list[i].RoomProGUID;
            // Keeps world position on reparenting, then resets the scale to one.
            go.transform.SetParent(parent, true);
            go.transform.localScale = Vector3.one;
            go.transform.Find("BottomBg/idTxt").GetComponent<Text>().text = list[i].proData.ID;
            go.transform.Find("BottomBg/nameTxt").GetComponent<Text>().text = list[i].proData.Name;
            StartCoroutine(LoadSprite(list[i].proData.SmallImageURL, go.transform.Find("Content").GetComponent<Image>()));
            // go is declared inside the loop, so each listener captures its own clone.
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickGame(go);
            });
        }
    }

    void ClickGame(GameObject go)
    {
        CUserInterface.userInterface.fnSelectDoubleClickFurGUIDToU3D(go.name);

        Close();
    }

    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite sp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            image.sprite = sp;
        }
    }

    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        DestroyParentChild();
    }

    void DestroyParentChild()
    {
        // Walks down from the last child and stops at index 1, keeping the template at index 0.
        for (int i = parent.childCount - 1; i >= 1; i--)
        {
            DestroyObject(parent.GetChild(i).gameObject);
        }
    }
}
