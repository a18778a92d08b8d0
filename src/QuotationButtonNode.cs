using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product row of the quotation (QuotationProductNode's pool, QuotationOrderPanel): name,
/// size, unit, count, list price (originPrice) and the price typed in, the row amount, picture and
/// brand logo. Editing the count or price recomputes the amount and reports the change of amount
/// (AmountCallBack) and that the list changed (ChangedCallback); deleting the row hides it and
/// reports it (deleteCallBack).
/// </summary>
public class QuotationButtonNode : MonoBehaviour
{
    /// <summary>The row's object (set by the pool).</summary>
    [HideInInspector]
    public GameObject item;

    /// <summary>Position in the pool.</summary>
    [HideInInspector]
    public int index;

    [HideInInspector]
    public QuotationProductNode parentNode;

    public Text orderText;
    public InputField nameInput;
    public InputField sizeInput;
    public Text unitText;
    public InputField numberInput;
    public InputField priceInput;
    public Text amountText;
    public InputField describInput;
    public Image image;
    public RawImage Logoimage;
    public Button ImageBtn;
    public Button ContactButton;
    public Button deleteBtn;
    public Toggle SelectToggle;
    /// <summary>Handle shown while rows can be dragged into another order.</summary>
    public GameObject DragObj;

    [HideInInspector] public int productID;
    [HideInInspector] public string priceID;
    [HideInInspector] public double originPrice;
    [HideInInspector] public double totalCount;
    [HideInInspector] public string imageUrl;
    [HideInInspector] public string SolutionGuid;
    [HideInInspector] public string RoomGuid;
    [HideInInspector] public string RoomName;
    [HideInInspector] public int CompanyID;
    [HideInInspector] public string CompanyName;

    /// <summary>Change of the row amount (new minus old).</summary>
    public Action<double> AmountCallBack;

    /// <summary>The row was deleted (its product ID).</summary>
    public Action<string> deleteCallBack;

    /// <summary>Something in the row was edited.</summary>
    public Action<bool> ChangedCallback;

    /// <summary>Count typed in the row (0 when it is not a number).</summary>
    public int NumberCount
    {
        get
        {
            int n;
            return numberInput != null && int.TryParse(numberInput.text, out n) ? n : 0;
        }
    }

    /// <summary>Unit price typed in the row (the list price when nothing valid is typed).</summary>
    public double Price
    {
        get
        {
            double p;
            return priceInput != null && double.TryParse(priceInput.text, out p) ? p : originPrice;
        }
    }

    bool editorState;

    /// <summary>Whether the row's fields can be edited.</summary>
    public bool EditorState
    {
        get { return editorState; }
        set
        {
            editorState = value;
            foreach (InputField f in new[] { nameInput, sizeInput, numberInput, priceInput, describInput })
            {
                if (f != null)
                {
                    f.interactable = value;
                }
            }
            if (deleteBtn != null)
            {
                deleteBtn.gameObject.SetActive(value);
            }
        }
    }

    bool toggleState;

    /// <summary>Whether the row's select toggle is shown (choosing rows for the shopping order).</summary>
    public bool ToggleState
    {
        get { return toggleState; }
        set
        {
            toggleState = value;
            if (SelectToggle != null)
            {
                SelectToggle.gameObject.SetActive(value);
            }
        }
    }

    void Awake()
    {
        if (item == null)
        {
            item = gameObject;
        }
        if (numberInput != null)
        {
            numberInput.onEndEdit.AddListener(s => RefreshAmount());
        }
        if (priceInput != null)
        {
            priceInput.onEndEdit.AddListener(s => RefreshAmount());
        }
        foreach (InputField f in new[] { nameInput, sizeInput, describInput })
        {
            if (f != null)
            {
                f.onEndEdit.AddListener(s => Changed());
            }
        }
        if (deleteBtn != null)
        {
            deleteBtn.onClick.AddListener(Delete);
        }
    }

    void Changed()
    {
        if (ChangedCallback != null)
        {
            ChangedCallback(true);
        }
    }

    /// <summary>Recomputes the row amount (price × count) and reports the change.</summary>
    void RefreshAmount()
    {
        double newTotal = Price * NumberCount;
        double delta = newTotal - totalCount;
        totalCount = newTotal;
        if (amountText != null)
        {
            amountText.text = newTotal.ToString("F2");
        }
        if (AmountCallBack != null && delta != 0)
        {
            AmountCallBack(delta);
        }
        Changed();
    }

    /// <summary>Removes the row from the quotation: its amount leaves the total and the row is hidden.</summary>
    public void Delete()
    {
        if (AmountCallBack != null && totalCount != 0)
        {
            AmountCallBack(-totalCount);
        }
        totalCount = 0;
        if (item != null)
        {
            item.SetActive(false);
        }
        if (deleteCallBack != null)
        {
            deleteCallBack(productID.ToString());
        }
        Changed();
    }

    /// <summary>Adds the row's product to a shopping order (its product list).</summary>
    public void AddShoppingOrder(ref WriteData data)
    {
        if (data == null)
        {
            return;
        }
        if (data.info == null)
        {
            data.info = new List<DetailsInfo>();
        }
        DetailsInfo details = new DetailsInfo();
        details.ID = productID.ToString();
        details.Name = nameInput != null ? nameInput.text : "";
        details.GuiGe = sizeInput != null ? sizeInput.text : "";
        details.imageurl = imageUrl;
        details.count = NumberCount;
        details.unit = unitText != null ? unitText.text : "";
        details.price = originPrice;
        details.modifyPrice = Price;
        details.Description = describInput != null ? describInput.text : "";
        details.RoomName = RoomName;
        data.info.Add(details);
    }
}
