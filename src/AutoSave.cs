/*
 * Turns a house layout JSON string into a HouseLayoutSolutionDto and passes it to the PC
 * controller's save call. When no client is selected, it first creates a default client record and
 * stores it as the current selection.
 */
using ProductModel;
using System;
using TestScene;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoSave : MonoBehaviour
{
    public static int autoSaveTimer = 600;
    public static int autoSaveCurTimer = 0;
    public static bool autoSaving = false;
    public static bool beginAutoSaveTime = false;

    public static void autoSave(string json)
    {
        HouseLayoutSolutionDto dto = Newtonsoft.Json.JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(json);
        ClientsResponseData CurSelectClientData = ZFTools.GetCurSelectClientDataJsonStr();
        // A missing selection gets a new record with ID 0, a fresh GUID, the current customer ID,
        // and a default name and category. It is stored through ZFTools before saving, so the save
        // always receives a non-null client.
        if (CurSelectClientData == null)
        {
            CurSelectClientData = new ClientsResponseData();
            CurSelectClientData.ID = 0;
            CurSelectClientData.GUID = System.Guid.NewGuid().ToString();
            CurSelectClientData.Name = "未命名";
            CurSelectClientData.CustomerID = ZFTools.GetCustomerID();
            CurSelectClientData.Category = "潜在客户";
            ZFTools.SetCurSelectClientDataJsonStr(CurSelectClientData);
        }


        PCController.pcController.saveHouseLayoutSolution(dto, CurSelectClientData, null, 0);
    }
}
