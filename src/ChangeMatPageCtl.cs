using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One paged material list of ChangeMatPanel (by category, favourites, mine, or search): it asks
/// the service for a page of materials (PCController.personGetMaterials) and shows one item per
/// material under its content, with a PageController for the pages. A tap on an item puts that
/// material on the part chosen in ChangeMatNodePanel.
/// </summary>
public class ChangeMatPageCtl : MonoBehaviour
{
    /// <summary>Prefab of one material item.</summary>
    public GameObject itemPrefab;

    public Transform content;

    /// <summary>Optional pager; its ChangePage asks for that page.</summary>
    public PageController pageController;

    /// <summary>What the list shows: category, page size, list type (0 category, 6 favourites, 7 mine) and search text.</summary>
    public int CategoryID { get; private set; }
    public int PageSize { get; private set; } = 12;
    public int ListType { get; private set; }
    public string SearchText { get; private set; } = "";
    public int PageIndex { get; private set; } = 1;

    /// <summary>Materials of the page shown.</summary>
    public List<MaterialLibraryData> Materials { get; private set; } = new List<MaterialLibraryData>();

    public int RecordCount { get; private set; }

    readonly List<GameObject> items = new List<GameObject>();

    /// <summary>Shows the first page of a list.</summary>
    public void SetPageState(int categoryID, int pageSize, int type, string searchText = "")
    {
        CategoryID = categoryID;
        PageSize = pageSize > 0 ? pageSize : 12;
        ListType = type;
        SearchText = searchText ?? "";
        LoadPage(1);
    }

    /// <summary>Asks for a page of the current list.</summary>
    void LoadPage(int pageIndex)
    {
        PageIndex = pageIndex;
        int requested = pageIndex;
        PCController.pcController.personGetMaterials(CategoryID, pageIndex, PageSize, ListType, SearchText, (ok, data) =>
        {
            // A reply for a page no longer wanted is dropped.
            if (requested != PageIndex || this == null)
            {
                return;
            }
            ClearItems();
            Materials = new List<MaterialLibraryData>();
            RecordCount = 0;
            if (ok && data != null && data.IsOperationSuccess && data.Result != null)
            {
                RecordCount = data.Result.RecordCount;
                if (data.Result.Materials != null)
                {
                    Materials = data.Result.Materials;
                }
            }
            ShowItems();
            if (pageController != null)
            {
                int pages = Mathf.Max(1, (RecordCount + PageSize - 1) / PageSize);
                pageController.setMaxPageCount(pages, PageIndex);
            }
        });
    }

    void ShowItems()
    {
        if (itemPrefab == null || content == null)
        {
            return;
        }
        foreach (MaterialLibraryData m in Materials)
        {
            GameObject item = Instantiate(itemPrefab, content);
            item.SetActive(true);
            MaterialLibraryData mat = m;
            Text text = item.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = mat.Name;
            }
            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() =>
                {
                    ChangeMatNodePanel nodes = UIBaseManger.GetWindow<ChangeMatNodePanel>();
                    if (nodes.SelectedIndex >= 0)
                    {
                        ShareMethods.shareMethods.miniModelChangMaterial.changeMiniModelMat(nodes.SelectedIndex, mat);
                    }
                });
            }
            items.Add(item);
        }
    }

    void ClearItems()
    {
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
        items.Clear();
    }

    /// <summary>Empties the list and forgets its state.</summary>
    public void CloseRestPageCtl()
    {
        ClearItems();
        Materials = new List<MaterialLibraryData>();
        RecordCount = 0;
        PageIndex = 1;
        SearchText = "";
    }
}
