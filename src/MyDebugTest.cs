/*
 * Builds a scrollable column of buttons, one per apiData entry, by cloning a template button under
 * the scroll content. Clicking a button loads that entry's default request and response text into
 * the two input fields. It also gives the clicked button the selected colors and returns the
 * previous one to the default colors. Buttons and entries are linked only by name: each button's
 * GameObject name is the entry's apiName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DilitechUnityShare;
using DG.Tweening;
using UnityEngine.Networking;
using Aspose.Slides;
using UnityEngine.Events;
using Newtonsoft.Json;

public class MyDebugTest : MonoBehaviour
{
    public InputField inputJson;
    public InputField returnJson;
    public Button postJson;
    public Button resetJson;
    public ScrollRect scrollView;
    public Transform scrollContent;
    public GameObject scrollContentBtn;

    /// <summary>
    /// Entries that drive the button list. Lookups match by apiName, so with duplicate names the
    /// first matching entry wins.
    /// </summary>
    List<apiData> apiList = new List<apiData>();
    /// <summary>
    /// Color blocks for unselected buttons (defCB) and the one selected button (selCB).
    /// </summary>
    ColorBlock defCB;
    ColorBlock selCB;
    /// <summary>
    /// Button currently highlighted, or null before the first click.
    /// </summary>
    GameObject lastBtn;

    public void createAPIListData(){
    }

    void createAPIUI(){
        if (apiList != null) {
            // 删除所有按钮
            foreach(apiData ad in apiList)
            {
                // GameObject.Find searches the whole scene for an active object with this name. So
                // any active object sharing an apiName is removed, and only one match per name is
                // removed per pass.
                GameObject exitObj = GameObject.Find(ad.apiName);
                if (exitObj != null)
                {
                    // DestroyImmediate removes the old button at once, so it is gone before the
                    // new buttons with the same names are created below.
                    DestroyImmediate(exitObj);
                }
            }

            // 生成按钮
            foreach (apiData ad in apiList)
            {
                // Clone the template into the content; it is activated next in case the template
                // itself is kept inactive.
                GameObject go = Instantiate(scrollContentBtn,scrollContent);
                go.SetActive(true);
                go.name = ad.apiName;
                // go is declared inside the loop, so each listener captures its own button rather
                // than the last one created.
                go.GetComponent<Button>().onClick.AddListener(()=>{
                    ClickMaterialBg(go);
                });
                go.GetComponent<Button>().colors = defCB;
                go.GetComponentInChildren<Text>().text = ad.apiName; 
            }                
        }
    }

    void ClickMaterialBg(GameObject go){

        if (lastBtn != null) {
            lastBtn.GetComponent<Button>().colors = defCB;
        }

        // Find the first entry whose apiName equals the clicked button's name; if none matches,
        // the fields keep their text.
        foreach(apiData ad in apiList)
        {
            if (go.name == ad.apiName) {
                inputJson.text = ad.defInputJson;
                returnJson.text = ad.defReturnAPIAndJson;
                break;
            }
        }
        // Remember this button so the next click can restore its default colors.
        lastBtn = go;
        lastBtn.GetComponent<Button>().colors = selCB;
    }

    public void callAPI(string name , string jsonValue){
        
    }

    public void unityCallHost(string apiName , string json){
    }

    apiData curApiData;
    string curunityCallHostStr;
    string curunityCallHostAPIStr;

}

/// <summary>
/// One API entry: apiName is both the button label and the button's GameObject name, and the two
/// strings fill the input fields when it is selected.
/// </summary>
class apiData{
    public string apiName;
    public string defInputJson;
    public string defReturnAPIAndJson;
}
