/*
 * Lists the AI-designed rooms of a house layout solution as selectable cards and saves the
 * solution with the chosen rooms attached. Open deserializes the JSON into dto, picks the current
 * client (or makes one with a new GUID), groups solution screenshots by room and creates one
 * ShareAIRoomItem per non-deleted room that has AI data and screenshots. The share button walks
 * those cards, builds a fresh AIRoomS for each selected one, sets statusAuthority and passes dto
 * and clientData to PCController's save call. Open must run before sharing, since both dto and
 * clientData are only set there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using ALVETRO.Baking.AheadLight;


public class ShareHousePanel : UIBase
{
    public Button CloseBtn;
    public Button ShareBtn;

    /// <summary>
    /// Parent of the room cards; Open empties and refills it, and sharing reads its children.
    /// </summary>
    public Transform content;
    public GameObject imagePrefab;

    public Text noAIRoomAlertText;

    /// <summary>
    /// Set by Open from its JSON string, then changed and sent by the share action.
    /// </summary>
    HouseLayoutSolutionDto dto
    {
        get;
        set;
    }

    ClientsResponseData clientData
    {
        get;
        set;
    }
    /// <summary>
    /// Wires the buttons once; Close may play an animation rather than closing at once.
    /// </summary>
    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            Close();
        });

        ShareBtn.onClick.AddListener(() =>
        {
            shareHouseLayoutSolution();
        });
    }

    void shareHouseLayoutSolution()
    {
        PCController.isDesignBtnClick = false; //接口发起来源标识 非小助手
        LoadingPanel.loadingPanel.openLoading();
        // Default authority is 1; it becomes 2 only when the stored login data has CompanyID 1000.
        dto.statusAuthority = 1;
        string d3loginData = ZFTools.GetLoginD3UserDataJsonStr();
        if (!string.IsNullOrEmpty(d3loginData))
        {
            var res = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(d3loginData);
            if (res.CompanyID == 1000)
            {
                dto.statusAuthority = 2;
            }
        }
        // Only children carrying a ShareAIRoomItem with isSelected set contribute rooms.
        for (int i = 0; i < content.childCount; i++)
        {
            if (content.transform.GetChild(i) != null)
            {
                var sa = content.transform.GetChild(i).GetComponent<ShareAIRoomItem>();
                if (sa!=null && sa.isSelected)
                {
                    if (dto.houseAIRoomData != null && dto.houseAIRoomData.AIRoomS.Count>0)
                    {
                        // The first AIRoomS whose GUID matches the card is used; the break skips
                        // any later duplicates.
                        foreach (var air in dto.houseAIRoomData.AIRoomS)
                        {
                            if (air.GUID ==sa.roomDto.gUID)
                            {
                                //先把airoom加上

                                if (dto.AiRooms ==null)
                                {
                                    dto.AiRooms = new List<AIRoomS>();
                                }

                                // A new entry is built so Products and other source fields are not
                                // sent as they stand.
                                AIRoomS newAir = new AIRoomS();
                                newAir.ProRelationJson = air.ProRelationJson;
                                newAir.StyleID = air.StyleID;
                                newAir.RoomType = air.RoomType;
                                newAir.ProductIDs = new List<int>();
                                // Example: Products ["12","abc","12","0","7"] become ProductIDs
                                // [12, 7]; non-numeric, non-positive and repeated values are
                                // dropped.
                                foreach (string pgn in air.Products)
                                {
                                    int productgn = 0;
                                    if (int.TryParse(pgn, out productgn))
                                    {
                                        if (productgn >0 && !newAir.ProductIDs.Contains(productgn))
                                        {
                                            newAir.ProductIDs.Add(productgn);
                                        }
                                    }
                                }
                                
                                // The new list holds the same AIRoomImage objects, so the
                                // isMainPhoto changes below also show in dto.houseAIRoomData.
                                newAir.Images = new List<AIRoomImage>(air.Images);
                                bool hasMainPhoto = false;
                                // Every image whose SmallImageUrl equals the card's shown image is
                                // flagged "1"; if none match, the first image is flagged so one
                                // main photo is always set when images exist.
                                foreach(AIRoomImage aRoomImage in newAir.Images)
                                {
                                    aRoomImage.isMainPhoto = "0";
                                    if (aRoomImage.SmallImageUrl == sa.mainImageDto.SmallImageUrl)
                                    {
                                        hasMainPhoto = true;
                                        aRoomImage.isMainPhoto = "1";
                                    }
                                }
                                if (!hasMainPhoto && newAir.Images.Count>0)
                                {
                                    newAir.Images[0].isMainPhoto = "1";
                                }

                                // 这里需要赋值 GUID 和 SolutionGUID
                                newAir.GUID = air.GUID;
                                newAir.SolutionGUID = dto.gUID; 

                                // Removing before adding keeps one entry per GUID in dto.AiRooms.
                                dto.AiRooms.RemoveAll(x => x != null && x.GUID == newAir.GUID);
                                dto.AiRooms.Add(newAir);
                                break;
                            }
                        }

                    }
                }
            }
        }

        // Selected rooms are added to any entries dto.AiRooms already held from the opening JSON,
        // replacing an entry with the same GUID.
        PCController.pcController.saveHouseLayoutSolution(dto, clientData, null, dto.statusAuthority);
    }

    public override void Open(string str)
    {
        // Hiding the alert and clearing old cards runs before the new JSON is read, so a reopen
        // never shows stale cards.
        base.Open(str);
        noAIRoomAlertText.gameObject.SetActive(false);
        //先销毁原来的列表
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            if (content.transform.GetChild(i) != null)
            {
                DestroyImmediate(content.transform.GetChild(i).gameObject);
            }
        }
        dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);
        // Without a selected client a new one gets a fresh GUID so the save call still has client
        // data.
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData == null)
        {
            clientData = new ClientsResponseData();
            clientData.GUID =Guid.NewGuid().ToString();
        }

        Debug.Log("dto.airooms = " + (dto.houseAIRoomData != null ? dto.houseAIRoomData.AIRoomS.Count : 0));

        // Distinct GUIDs of rooms that have AI room data; only these rooms can get a card.
        List<string> airoomsNeedDisplay = new List<string>();
        if (dto.houseAIRoomData !=null && dto.houseAIRoomData.AIRoomS.Count>0)
        {
            foreach(var airS in dto.houseAIRoomData.AIRoomS)
            {
                if (!airoomsNeedDisplay.Contains(airS.GUID))
                {
                    airoomsNeedDisplay.Add(airS.GUID);
                }
            }
        }

        // With no AI rooms or no screenshots, no cards are created.
        if (airoomsNeedDisplay.Count >0 && dto.solutionTextures !=null && dto.solutionTextures.Count>0)
        {
            //把solutuiontextures 里面的东西进行组合
            Dictionary<string, List<D3ProductScreenshotRelationshipDto>> roomImageDict = new Dictionary<string, List<D3ProductScreenshotRelationshipDto>>();
            Dictionary<string, RoomDto> roomDtoDict = new Dictionary<string, RoomDto>();
            foreach (var img in dto.solutionTextures)
            {
                if (img != null)
                {
                    //看看是否需要
                    if (img.Type ==1 || img.Type ==2 || img.Type ==4)
                    {
                        //看看是否需展示
                        if (!string.IsNullOrEmpty(img.RoomGUID) && airoomsNeedDisplay.Contains(img.RoomGUID))
                        {
                           // Screenshots are grouped per room in the order they appear in
                           // solutionTextures, which becomes the card's paging order.
                           if (roomImageDict.ContainsKey(img.RoomGUID))
                            {
                                roomImageDict[img.RoomGUID].Add(img);
                            }
                            else
                            {
                                List<D3ProductScreenshotRelationshipDto> pilist = new List<D3ProductScreenshotRelationshipDto>();
                                pilist.Add(img);
                                roomImageDict.Add(img.RoomGUID, pilist);
                            }

                            // The room is looked up once per GUID; rooms with DeleteStatus 1 are
                            // skipped, so their screenshots make no card.
                            if (!roomDtoDict.ContainsKey(img.RoomGUID))
                            {
                                //找到roomGuid相等的room
                                foreach (var room in dto.RoomList)
                                {
                                    if (room != null && room.DeleteStatus !=1 && room.gUID == img.RoomGUID) 
                                    {
                                        roomDtoDict.Add(room.gUID, room);
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }

            if (roomDtoDict.Keys.Count >0 )
            {
                foreach(string hugid in roomDtoDict.Keys)
                {
                    RoomDto roomDtoByKey = roomDtoDict[hugid];
                    if (roomImageDict.ContainsKey(hugid))
                    {
                        //构建小的item panel
                        var itemFrame = GameObject.Instantiate(imagePrefab, content).GetComponent<ShareAIRoomItem>();
                        List<D3ProductScreenshotRelationshipDto> diRoomImage = roomImageDict[hugid];
                        itemFrame.displayItemByDat(roomDtoByKey, diRoomImage);
                    }
                }
            }


        }

    }

    public override void Close()
    {
        // While visible, closing goes through the animation component and base.Close is not called
        // here; base.Close runs only when the panel is already inactive.
        if (gameObject.activeSelf)
        {
            GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            return;
        }
        base.Close();
    }
}
