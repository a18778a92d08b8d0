/*
 * A modal picker that lists client menu categories for the current range type and reports a choice
 * through SelectAction as (ID, label). Open fetches the menu only when the range type has changed
 * or nothing has been built yet, deleting old items first. The reply starts a coroutine that
 * builds the tree over several frames while loadingGObj is shown. Only the top-level entry whose
 * Title matches the range name is used. Each of its children becomes a section with a title, rows
 * of buttons and a divider line, and clicking a button calls SelectAction and closes the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CategorySelectPanel : UIView
{
    public Button CancelBtn;
    public Transform Content;
    public GameObject TitleContentPrefab;
    public GameObject Level1ContentPrefab;
    public GameObject Level2ContentPrefab;
    public GameObject TitlecategoryPrefab;
    public GameObject categoryPrefab;
    public GameObject Line;
    public GameObject loadingGObj;
    public System.Action<int, string> SelectAction;

    /// <summary>
    /// -1 matches no range type, which forces a fetch on the first Open and after an interrupted
    /// build.
    /// </summary>
    int CurShowRangeType = -1;


    public override void Init()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });


    }

    public void Open(System.Action<int, string> action)
    {
        base.Open();
        // The built menu is reused when the range type is unchanged and Content already has
        // children.
        if (CurShowRangeType != PCController.CurrentRangeType || Content.childCount == 0)
        {
            loadingGObj.SetActive(true);
            CurShowRangeType = PCController.CurrentRangeType;
            for (int i = Content.childCount - 1; i >= 0; i--)
            {
                Destroy(Content.GetChild(i).gameObject);
            }
            PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
        }


        // A null action keeps the previous SelectAction. Close clears it, though, so after a close
        // a null action leaves none and clicks do nothing.
        if (action != null)
        {
            SelectAction = action;
        }

    }

    public void Callback(bool isSucess, GetClientMeunMateResponseData data)
    {

        // The reply is ignored if the panel is inactive, because StartCoroutine cannot run on an
        // inactive object.
        if (isSucess && data.IsOperationSuccess && gameObject != null && gameObject.activeSelf)
        {

            StartCoroutine(CreateCategroys(data.Result));

        }

    }

    public IEnumerator CreateCategroys(List<ClientMeunData> clientMenuData)
    {
        Debug.Log("CreateCategroys 1111");
        // yield return 0 waits one frame before building.
        yield return 0;
        // Range type 0 selects the entry titled "办 公"; any other value selects "家 具".
        string ShowName = PCController.CurrentRangeType == 0 ? "办 公" : "家 具";

        for (int i = 0; i < clientMenuData.Count; i++)
        {

            if (clientMenuData[i].Title == ShowName)
            {
                // Yielding a nested IEnumerator runs it to the end before the loop moves on.
                yield return CreateLevel1(clientMenuData[i].SubMenus);

            }
        }

        yield return new WaitForEndOfFrame();
        loadingGObj.SetActive(false);
    }

    public IEnumerator CreateLevel1(List<ClientMeunData> clientMenuData)
    {

        yield return 0;
        foreach (var data in clientMenuData)
        {
            GameObject titlelevel1 = Instantiate(Level1ContentPrefab, Content);

            yield return CreateLevel2(data, titlelevel1.transform);
        }
    }


    public IEnumerator CreateLevel2(ClientMeunData clientMenuData, Transform level1Content)
    {
        yield return 0;
        GameObject titleLevel2 = Instantiate(TitlecategoryPrefab, level1Content);
        Text Titletext = titleLevel2.GetComponentInChildren<Text>();
        if (Titletext != null)
        {
            // LanguageValue is shown when non-empty; otherwise Title is used.
            Titletext.text = !string.IsNullOrEmpty(clientMenuData.LanguageValue) ? clientMenuData.LanguageValue : clientMenuData.Title;
        }
        GameObject scope = Instantiate(Level2ContentPrefab, level1Content);
        Transform content = scope.transform;

        if (clientMenuData.SubMenus.Count > 0)
        {

            foreach (var data in clientMenuData.SubMenus)
            {
                GameObject categoryTitle = Instantiate(categoryPrefab, content);
                Text text = categoryTitle.GetComponentInChildren<Text>();
                Button button = categoryTitle.GetComponent<Button>();
                if (text != null && button != null)
                {
                    text.text = !string.IsNullOrEmpty(data.LanguageValue) ? data.LanguageValue : data.Title;
                    button.onClick.AddListener(() =>
                    {
                        if (SelectAction != null)
                        {
                            // The label joins the section title and the item text with '-', both
                            // read from the Text components at click time.
                            string titlestr = Titletext.text + "-" + text.text;


                            SelectAction(data.ID, titlestr);


                            Close();

                        }


                    });
                }


                // The layout is rebuilt so the new button's localPosition is up to date. Once a
                // button's x passes 350, later buttons go into a new row. For example, with
                // buttons at x 100, 250 and 400, the third stays in the first row and the fourth
                // starts the second.
                LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
                if (categoryTitle.transform.localPosition.x > 350)
                {
                    GameObject row = Instantiate(Level2ContentPrefab, level1Content);
                    content = row.transform;

                }
                // Adds one button per frame, so the list grows visibly while loading shows.
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // A section with no submenus gets one button of its own. It carries the section title
            // and reports the section's ID and name.
            GameObject categoryTitle = Instantiate(categoryPrefab, content);
            Text text = categoryTitle.GetComponentInChildren<Text>();
            Button button = categoryTitle.GetComponent<Button>();
            if (text != null && button != null)
            {
                text.text = Titletext.text;
                button.interactable = true;

                button.onClick.AddListener(() =>
                {
                    if (SelectAction != null)
                    {
                        SelectAction(clientMenuData.ID, !string.IsNullOrEmpty(clientMenuData.LanguageValue) ? clientMenuData.LanguageValue : clientMenuData.Title);
                        Close();
                    }

                });
            }
        }
        Instantiate(Line, level1Content);
        LayoutRebuilder.ForceRebuildLayoutImmediate(Content.GetComponent<RectTransform>());
    }


    /// <summary>
    /// Stopping coroutines prevents a half-built menu from continuing after close; the next Open
    /// rebuilds it because an unfinished build resets the shown range.
    /// </summary>
    public override void Close()
    {
        StopAllCoroutines();
        // The build counts as unfinished while the loading object is still active.
        if (loadingGObj.activeSelf)
        {
            CurShowRangeType = -1;
        }
        ZFTools.CleanCursStatus();
        // Clearing the action keeps a later opener from receiving choices meant for an earlier
        // one.
        SelectAction = null;
        base.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }





}
