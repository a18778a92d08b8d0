using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Left-menu page of AI rooms (menu entries of type 2), opened by LeftMenuManger.OpenSinglePanel.
/// After an AI room was placed, the engine reports which of its products could be loaded
/// (UnityToPC.ReturnData: Load / NoLoad) and ShowUsedPanel shows that report. On opening it lists
/// the service's AI rooms (GetAIRooms), each a tile (DragAIRoomImage) to drag onto a room.
/// </summary>
public class AIRoomPanel : LeftSingleBase
{
    /// <summary>The report of used and unused products.</summary>
    public GameObject usedPanel;

    /// <summary>Text of the report: products placed and products that could not be loaded.</summary>
    public Text usedText;

    public Button usedCloseBtn;

    /// <summary>A tile of the list: DragAIRoomImage with its picture "Image".</summary>
    public GameObject itemPrefab;

    /// <summary>Where the tiles are laid out.</summary>
    public Transform content;

    List<GameObject> items = new List<GameObject>();

    public override void Init()
    {
        if (usedCloseBtn != null)
        {
            usedCloseBtn.onClick.AddListener(() =>
            {
                if (usedPanel != null)
                {
                    usedPanel.SetActive(false);
                }
            });
        }
        if (usedPanel != null)
        {
            usedPanel.SetActive(false);
        }
    }

    public override void Open()
    {
        base.Open();
        PCController.pcController.personGetAIRooms(ZFTools.GetCustomerID(), null, 0, 1, GetAIRoomsCallback);
    }

    /// <summary>The AI rooms go into the local store (DragAIRoomImage and AIRoomManager read them by GUID) and each gets a tile.</summary>
    void GetAIRoomsCallback(bool state, GetAIRoomsReponseResultData data)
    {
        if (!state || data == null || !data.IsOperationSuccess || data.Result == null)
        {
            return;
        }
        PCDatabase.pcDatabase.insertAIRooms(data.Result.AIRooms);
        foreach (GameObject item in items)
        {
            Destroy(item);
        }
        items.Clear();
        foreach (AIRoomsData room in data.Result.AIRooms)
        {
            GameObject item = Instantiate(itemPrefab, content != null ? content : transform);
            item.name = room.GUID;
            item.SetActive(true);
            item.GetComponent<DragAIRoomImage>().guid = room.GUID;
            items.Add(item);
        }
    }

    /// <summary>Shows how many products of the placed AI room were loaded and how many were not.</summary>
    public void ShowUsedPanel()
    {
        returnUnuserdProducts data = UnityToPC.unityToPC != null ? UnityToPC.unityToPC.ReturnData : null;
        if (data == null)
        {
            return;
        }
        if (usedText != null)
        {
            usedText.text = string.Format("{0}: {1}  {2}: {3}",
                MultilingualController.GetLocalizationStringByKey("已使用"), data.Load != null ? data.Load.Count : 0,
                MultilingualController.GetLocalizationStringByKey("未加载"), data.NoLoad != null ? data.NoLoad.Count : 0);
        }
        if (usedPanel != null)
        {
            usedPanel.SetActive(true);
        }
    }
}
