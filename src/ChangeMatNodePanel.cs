using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts (material nodes) of the mini model whose materials are being changed, listed beside
/// ChangeMatPanel. CSencesController and ChangeMatPanel hand it the model's current materials
/// (MiniMaterialData); one list item is shown per part and a tap chooses that part.
/// </summary>
public class ChangeMatNodePanel : UIBase
{
    /// <summary>Prefab of one list item (a Button with a Text).</summary>
    public GameObject nodePrefab;

    public Transform content;

    readonly List<GameObject> items = new List<GameObject>();

    List<MiniModelMaterialData> miniMaterialData;

    /// <summary>Index of the chosen part, or -1.</summary>
    public int SelectedIndex { get; private set; } = -1;

    /// <summary>The model's parts with their current materials; setting it rebuilds the list.</summary>
    public List<MiniModelMaterialData> MiniMaterialData
    {
        get { return miniMaterialData; }
        set
        {
            miniMaterialData = value;
            SelectedIndex = -1;
            Rebuild();
        }
    }

    void Rebuild()
    {
        ClearItems();
        if (miniMaterialData == null || nodePrefab == null || content == null)
        {
            return;
        }
        for (int i = 0; i < miniMaterialData.Count; i++)
        {
            GameObject item = Instantiate(nodePrefab, content);
            item.SetActive(true);
            int index = i;
            Text text = item.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = (i + 1).ToString();
            }
            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => SelectedIndex = index);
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

    /// <summary>Forgets the chosen part and empties the list.</summary>
    public void CleanState()
    {
        SelectedIndex = -1;
        miniMaterialData = null;
        ClearItems();
    }
}
