/*
 * Starts the design scene from a button with an empty layout. A click serializes a fresh
 * PlayU3DData into PCController.curHouseLayoutJson, then requests a scene switch. The object
 * outlives scene loads, so it can react when level 1 arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using OfflineRoamingUtilities;

public class EnterDesign : MonoBehaviour
{
    public Button designBtn;
    private PlayU3DData playU3DData;
    // Use this for initialization
    void Start()
    {
        // Kept across scene loads, so OnLevelWasLoaded still runs on this component after the
        // switch it triggers.
        DontDestroyOnLoad(this.gameObject);
        designBtn.onClick.AddListener(LoadToDesign);
    }

    void LoadToDesign()
    {
        playU3DData = new PlayU3DData();
        // No layout ID, layout data or room is set. Only the provider version and the company
        // range carry values.
        playU3DData.houseLayoutSolutionID = -1;
        playU3DData.houseLayoutSolutionData = null;
        playU3DData.ProviderVersion = 1;
        playU3DData.RoomGUID = null;
        playU3DData.UserCompanyRange = PCController.getCurrentRangeTypeString();
        // The JSON is written before the switch is requested.
        PCController.curHouseLayoutJson = Newtonsoft.Json.JsonConvert.SerializeObject(playU3DData);

        SceneSwitchEventHandler.CallSwitchScenes(1, false);
    }

    void OnLevelWasLoaded(int level)
    {
        // Only the mobile UI path on level 1 starts the one-second wait.
        if (level == 1 && DrawRoomScript.drawRoomScript.isUnityMobileUI)
        {
            StartCoroutine(MobileLoadScene());
        }
    }

    IEnumerator MobileLoadScene()
    {
        yield return new WaitForSeconds(1);
    }
}
