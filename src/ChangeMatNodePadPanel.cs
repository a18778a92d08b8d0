using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// iPad form of ChangeMatNodePanel, made by HouseUIManger from its prefab beside ChangeMatPadPanel:
/// the parts of the mini model being recoloured, one list item per part.
/// </summary>
public class ChangeMatNodePadPanel : MonoBehaviour
{
    /// <summary>Prefab of one list item (a Button with a Text).</summary>
    public GameObject nodePrefab;

    public Transform content;

    readonly List<GameObject> items = new List<GameObject>();

    List<MiniModelMaterialData> miniMaterialData;

    /// <summary>Index of the chosen part, or -1.</summary>
    public int SelectedIndex { get; private set; } = -1;

    /// <summary>The model's parts with their current materials; setting it rebuilds the list and shows the panel.</summary>
    public List<MiniModelMaterialData> MiniMaterialData
    {
        get { return miniMaterialData; }
        set
        {
            miniMaterialData = value;
            SelectedIndex = -1;
            Rebuild();
            gameObject.SetActive(value != null);
        }
    }

    /// <summary>Runs once after HouseUIManger instantiates the panel; it starts hidden.</summary>
    public void Initialize()
    {
        gameObject.SetActive(false);
    }

    /// <summary>Hides the panel and forgets the chosen part.</summary>
    public void Close()
    {
        SelectedIndex = -1;
        gameObject.SetActive(false);
    }

    void Rebuild()
    {
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
        items.Clear();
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
}
