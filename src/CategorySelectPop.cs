/*
 * An inline form of the category menu. It is built from toggles instead of buttons, in a single
 * pass instead of over frames. Open deletes old items, except the first child, when the range type
 * changed or Content is empty, then requests the menu. When the server reports success, the reply
 * is saved through ZFTools.SaveLeftMenuTxt, and the tree is built only while scene 0 is current.
 * Every toggle joins the ToggleGroup on Content when one is found. Turning a toggle on sends (ID,
 * label) to SelectAction and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class CategorySelectPop : MonoBehaviour
{
    public Transform Content;
    public GameObject TitleContentPrefab;
    public GameObject Level1ContentPrefab;
    public GameObject Level2ContentPrefab;
    public GameObject TitlecategoryPrefab;
    public GameObject categoryPrefab;
    public GameObject Line;
    public GameObject loadingGObj;
    /// <summary>
    /// -1 matches no range type, so the first Open always fetches.
    /// </summary>
    int CurShowRangeType = -1;

    public Action<int, string> SelectAction;


    public void Open(Action<int, string> action)
    {
        if (CurShowRangeType != PCController.CurrentRangeType || Content.childCount == 0)
        {
            loadingGObj.SetActive(true);
            CurShowRangeType = PCController.CurrentRangeType;
          
            // The loop stops at index 1, so the first child of Content survives every clear.
            for (int i = Content.childCount - 1; i >= 1; i--)
            {
                Destroy(Content.GetChild(i).gameObject);
            }
            PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
        }


        if (action != null)
        {
            SelectAction = action;
        }

    }

    public void Callback(bool isSucess, GetClientMeunMateResponseData data)
    {
        // The JSON copy is saved whenever IsOperationSuccess is true, even if isSucess is false or
        // another scene is current.
        if (data.IsOperationSuccess)
        {
            ZFTools.SaveLeftMenuTxt(Newtonsoft.Json.JsonConvert.SerializeObject(data));

        }

        if (isSucess && data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {

            CreateCategroys(data.Result);

        }
        else
        {
            // On failure, or outside scene 0, the range is reset so the next Open fetches again,
            // and the loading object is hidden.
            CurShowRangeType = -1;
            if (loadingGObj != null)
            {
                loadingGObj.SetActive(false);
            }
        }

    }


    public void CreateCategroys(List<ClientMeunData> clientMenuData)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            // Range type 0 selects the entry titled "办 公"; any other value selects "家 具".
            string ShowName = PCController.CurrentRangeType == 0 ? "办 公" : "家 具";

            for (int i = 0; i < clientMenuData.Count; i++)
            {

                if (clientMenuData[i].Title == ShowName)
                {
                    CreateLevel1(clientMenuData[i].SubMenus);

                }
            }
            if (loadingGObj != null)
            {
                loadingGObj.SetActive(false);
            }

        }
    }

    public void CreateLevel1(List<ClientMeunData> clientMenuData)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            foreach (var data in clientMenuData)
            {
                GameObject titlelevel1 = Instantiate(Level1ContentPrefab, Content);

                VerticalLayoutGroup verticalLayoutGroup = titlelevel1.transform.GetComponent<VerticalLayoutGroup>();
                // Puts 15 units between the rows of each top-level block.
                verticalLayoutGroup.spacing = 15;
                // An exception in one section is swallowed so the remaining sections still build.
                // The failing section may be left half built.
                try
                {
                    CreateLevel2(data, titlelevel1.transform);

                }
                catch
                {

                }
            }
        }
    }

    public void CreateLevel2(ClientMeunData clientMenuData, Transform level1Content)
    {
    
        GameObject titleView = Instantiate(Level2ContentPrefab, level1Content);
        if (titleView != null && ZFTools.IsCurrentScene(0))
        {

            Transform titleLevel2 = titleView.transform;
            if (titleLevel2 != null)
            {
                // Unlike the panel, the section title sits inside the first row, which is sized
                // 1100 by 20.
                titleLevel2.GetComponent<RectTransform>().sizeDelta = new Vector2(1100, 20);
                GameObject TitleTextView = Instantiate(TitlecategoryPrefab, titleLevel2);
                Text Titletext = TitleTextView.GetComponentInChildren<Text>();
                if (Titletext != null)
                {
                    Titletext.text = !string.IsNullOrEmpty(clientMenuData.LanguageValue) ? clientMenuData.LanguageValue : clientMenuData.Title;
                }

                if (clientMenuData.SubMenus.Count > 0)
                {

                    foreach (var data in clientMenuData.SubMenus)
                    {
                        GameObject categoryTitleView = Instantiate(categoryPrefab, titleLevel2);
                        if (categoryTitleView != null)
                        {
                            Text text = categoryTitleView.GetComponentInChildren<Text>();
                            Toggle toggle = categoryTitleView.GetComponent<Toggle>();
                            if (text != null && toggle != null)
                            {
                                if (Content != null)
                                {
                                    // Joining the group means turning one toggle on turns the
                                    // others off. The listener acts only when isOn is true, so
                                    // those off events do nothing.
                                    toggle.group = Content.GetComponent<ToggleGroup>();
                                }

                                text.text = !string.IsNullOrEmpty(data.LanguageValue) ? data.LanguageValue : data.Title;
                                toggle.onValueChanged.AddListener((bool a) =>
                                {
                                    if (toggle.isOn && SelectAction != null)
                                    {
                                        // The label is the section title and item text joined by
                                        // '-'.
                                        string titlestr = Titletext.text + "-" + text.text;

                                        SelectAction(data.ID, titlestr);
                                        Close();
                                    }
                                });

                            }
                            if (Content != null)
                            {
                                LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
                            }
                            // Same wrap rule as the panel: once a toggle's x passes 350,
                            // reassigning titleLevel2 sends later toggles into a new row.
                            if (categoryTitleView.transform.localPosition.x > 350)
                            {
                                GameObject row = Instantiate(Level2ContentPrefab, level1Content);
                                titleLevel2 = row.transform;
                            }
                        }


                    }
                }
                else
                {
                    // A section with no submenus becomes one toggle labelled with its own title,
                    // reporting the section's ID.
                    GameObject categoryTitleView = Instantiate(categoryPrefab, titleLevel2);
                    if (categoryTitleView != null)
                    {
                        Text text = categoryTitleView.GetComponentInChildren<Text>();
                        Toggle toggle = categoryTitleView.GetComponent<Toggle>();
                        if (text != null && toggle != null)
                        {
                            text.text = Titletext.text;
                            toggle.interactable = true;
                            toggle.group = Content.GetComponent<ToggleGroup>();
                            toggle.onValueChanged.AddListener((bool a) =>
                            {
                                if (toggle.isOn && SelectAction != null)
                                {
                                    SelectAction(clientMenuData.ID, !string.IsNullOrEmpty(clientMenuData.LanguageValue) ? clientMenuData.LanguageValue : clientMenuData.Title);
                                    Close();
                                }
                            });
                        }
                    }
                }
                if (Content != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
                }
            }
        }
    }

    public void Close()
    {
        StopAllCoroutines();
        ZFTools.CleanCursStatus();
        // Only hides the object; the built toggles remain and are reused by the next Open if the
        // range type is unchanged.
        gameObject.SetActive(false);
    }
}
