/*
 * Shows one room's group of quotation product rows, using a pool of QuotationButtonNode rows built
 * from a prefab. Assigning SortData stops pending image loads and calls CreatePool, which fills
 * the rows from the incoming data, from saved WriteData entries and from server orders, starts
 * image downloads and routes each row's callbacks through this node. Amount changes reach
 * TotalCount through CountBack; TotalCount passes the difference to CallBack and refreshes the
 * total text. The edit, toggle, move and select states are pushed down to every active row.
 * Details, TempData and WriteData read the rows back by index, relying on node[i] holding
 * sortData[i].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class QuotationProductNode : MonoBehaviour
{
    /// <summary>
    /// Holds the enumerators of the image loads that were started, so the same instances can be
    /// passed to StopCoroutine on reassignment, Close and destroy.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    public string titleStr;

    public Image BGImg;
    public GameObject shoppingCartAlertGObj;

    public Text title;

    public Button DeleteBtn;

    public InputField titlefield;

    public Text totalText;

    public GameObject productPrefab;

    public Transform productParent;

    public GameObject item;

    public GameObject callCompanyGObj;

    public string solutionGUID;

    public string RoomGuid;

    public string RoomName;

    public Action<string> DeleteCallBack;

    public Action<bool> ChangedCallback;

    /// <summary>
    /// Row pool; node[i] shows sortData[i] after CreatePool. CreateProduct only appends, so the
    /// pool never shrinks below its largest list.
    /// </summary>
    public List<QuotationButtonNode> node;

    /// <summary>
    /// Row whose image button was last clicked; the upload reply looks for it and then clears it.
    /// </summary>
    public QuotationButtonNode ChangeImageNode;

    /// <summary>
    /// Server orders; while set, CreatePool takes descriptions from their Details instead of the
    /// price database.
    /// </summary>
    public OrdersData tempOrders { get; set; }

    /// <summary>
    /// Saved entries searched by GetReadInfo to restore the edited name, size, count and
    /// description of a row.
    /// </summary>
    public WriteData _writeData { get; set; }

    /// <summary>
    /// Backing list for SortData; Details, TempData and WriteData index it in step with node.
    /// </summary>
    private List<PrintDataproductlist> sortData ;

    public List<PrintDataproductlist> SortData
    {
        get
        {
            return sortData;
        }
        set
        {
            //先停止所有协程 防止报错
            foreach (IEnumerator co in Coroutines)
            {
                StopCoroutine(co);
            }
            Coroutines.Clear();
            CoroutinesCount = 0;
            // An empty list skips CreatePool, so rows filled by an earlier list stay visible.
            if(value.Count > 0)
            {
                CreatePool(value);
            }
            sortData = value;
        }
    }
    /// <summary>
    /// Incremented for each image load CreatePool starts and decremented when a load finishes. A
    /// stopped coroutine never reaches its decrement, so every stop path resets the count to 0.
    /// </summary>
    public int CoroutinesCount = 0;
    /// <summary>
    /// Sums the counts of active rows only; hidden pooled rows are skipped.
    /// </summary>
    public int NumberCount
    {
        get
        {
            int totalCount = 0;
            if (node != null)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i].gameObject.activeSelf)
                    {
                        totalCount += node[i].NumberCount;
                    }
                }
            }
            return totalCount;
        }
    }
    /// <summary>
    /// Sum of count × original price over active rows, e.g. 2 × 10.5 plus 3 × 4 gives 33.
    /// </summary>
    public double TotalOriginalAmount
    {
        get
        {
            double originAmount = 0;
            if (node != null)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i].gameObject.activeSelf)
                    {
                        originAmount += node[i].NumberCount * node[i].originPrice ;
                    }
                }
            }
            return originAmount;
        }
    }


    /// <summary>
    /// Receives the change in the total (new minus old), not the new total.
    /// </summary>
    public Action<double> CallBack;

    private bool editorState;

    /// <summary>
    /// Pushes edit mode to active rows and shows the title input field while editing.
    /// </summary>
    public bool EditorState
    {
        get
        {
            return editorState;
        }
        set
        {
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].EditorState = value;
                }
            }
            titlefield.gameObject.SetActive(value);
            editorState = value;
        }
    }

    private bool toggleState;
    public bool ToggleState
    {
        get
        {
            return toggleState;
        }
        set
        {
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].ToggleState = value;
                }
            }
            toggleState = value;
        }
    }

    private bool moveState;

    /// <summary>
    /// Shows the drag handles on active rows; leaving move mode renumbers the rows, since dragging
    /// may have changed their order.
    /// </summary>
    public bool MoveState
    {
        get
        {
            return moveState;
        }
        set
        {
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].DragObj.SetActive(value);
                }
            }
            if (!value)
            {
                ResetOrder();
            }
            moveState = value;
        }
    }

    private bool setToggleState;

    /// <summary>
    /// Sets each active row's select toggle, so any handler on that toggle runs for each row.
    /// </summary>
    public bool SetToggleState
    {
        get
        {
            return setToggleState;
        }
        set
        {
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].SelectToggle.isOn = value;
                }
            }
            setToggleState = value;
        }
    }

    private double totalCount;

    public double TotalCount
    {
        get
        {
            return totalCount;
        }
        // Negative totals are clamped to 0 before the difference is reported. From 100, setting 80
        // reports −20, and setting −5 stores 0 and reports −100.
        set
        {
            if (value <= 0)
            {
                value = 0;
            }
            if (CallBack != null)
            {
                CallBack(value - totalCount);
            }
            totalCount = value;
            // The shown total is the value text wrapped in a red color tag with a yen sign.
            TotalContent = value.ToString();
        }
    }

    public string TotalContent
    {
        get
        {
            return totalText.text;
        }

        set
        {
            totalText.text = String.Format("<color=red>￥{0:F2}</color>", value);
        }
    }
    /// <summary>
    /// Needs the pool ready through CreateProduct, which hides every row; only the first data.Count
    /// rows are shown again and filled, so leftover rows stay hidden.
    /// </summary>
    public void CreatePool(List<PrintDataproductlist> data)
    {
        if (data != null && data.Count > 0)
        {
            if (CreateProduct(data.Count))
            {
                for (int i = 0; i < data.Count; i++)
                {
                    node[i].item.SetActive(true);
                    node[i].item.name = data[i].ID;
                    node[i].orderText.text = (i + 1).ToString();
                    node[i].originPrice = data[i].price;
                    // The row ID must be an integer string, or int.Parse throws.
                    node[i].productID = int.Parse(data[i].ID);
                    // Removing before adding keeps a reused pooled row at exactly one subscription
                    // per handler, however often the pool is refilled.
                    node[i].deleteCallBack -= DeleteBack;
                    node[i].deleteCallBack += DeleteBack;
                    node[i].ChangedCallback -= ChangeBack;
                    node[i].ChangedCallback += ChangeBack;
                    node[i].priceID = data[i].PriceID;

                    DetailsInfo info = GetReadInfo(data[i].RoomGUID, data[i].ID, data[i].PriceID);
                    bool queryID = info == null || string.IsNullOrEmpty(info.ID);
                    // Without a matching saved entry (none saved, or no ID) the name and size
                    // come from the incoming row; otherwise they come from the saved entry.
                    node[i].nameInput.text = queryID ? data[i].Name : info.Name;
                    node[i].sizeInput.text = queryID ? data[i].GuiGe : info.GuiGe;
                    if (!string.IsNullOrEmpty(data[i].imageurl))
                    {
                        Coroutines.Add(QuotationProductNodeLoadSprite(data[i].imageurl, node[i].image));
                        StartCoroutine(Coroutines[Coroutines.Count - 1]);
                        CoroutinesCount++;
                    }
                    // A pooled row drops the logo of the product it showed before.
                    node[i].Logoimage.texture = null;
                    node[i].Logoimage.gameObject.SetActive(false);
                    if (data[i].CompanyID != 0)
                    {
                        // The contact button's final visibility is set by the company check below,
                        // whatever happens here.
                        if(!PCController.DisplayLogoOnQuotation)
                        {
                            node[i].ContactButton.gameObject.SetActive(false);
                        }
                        else
                        {
                            string LogoPath = ZFTools.GetLogoPath(data[i].CompanyID.ToString());
                            if (!string.IsNullOrEmpty(LogoPath) && ZFTools.isExit(LogoPath))
                            {
                                node[i].Logoimage.gameObject.SetActive(true);

                                // The logo box is 50 on its longer side and 25 for square logos;
                                // the other side keeps the aspect ratio.
                                Texture2D texture = ZFTools.ReadTexture(LogoPath);
                                if (texture != null)
                                {
                                    texture.filterMode = FilterMode.Trilinear;
                                    int _width = texture.width;
                                    int _height = texture.height;
                                    node[i].Logoimage.texture = texture;

                                    float x = 50;
                                    if (_width == _height)
                                    {
                                        x = 25;
                                        node[i].Logoimage.GetComponent<RectTransform>().sizeDelta = new Vector2(x, x);
                                    }
                                    else if (_width > _height)
                                    {
                                        if (_height / _width > 0.8f)
                                        {
                                            x = 25;
                                        }
                                        // A 200 × 100 logo gets 50 × 25 here, since x stays 50 and
                                        // 50 / 200 × 100 is 25.
                                        node[i].Logoimage.GetComponent<RectTransform>().sizeDelta = new Vector2(x, x / _width * _height);
                                    }
                                    else
                                    {
                                        if (_width / _height > 0.8f)
                                        {
                                            x = 25;
                                        }
                                        node[i].Logoimage.GetComponent<RectTransform>().sizeDelta = new Vector2(x / _height * _width, x);
                                    }
                                }
                            }
                        }
                        // Rows from the four listed company IDs, or with no company name, get no
                        // contact button.
                        if (data[i].CompanyID != 21740 && data[i].CompanyID != 21746 && data[i].CompanyID != 21811 && data[i].CompanyID != 1000 && !string.IsNullOrEmpty(data[i].CompanyName))
                        {
                            // Copies into locals so the listener opens the panel with this row's
                            // values, not whatever the loop holds when the click comes.
                            string companyname = data[i].CompanyName;
                            string name = data[i].ID.ToString();
                            int id = data[i].CompanyID;
                            node[i].ContactButton.gameObject.SetActive(true);
                            node[i].ContactButton.onClick.RemoveAllListeners();
                            node[i].ContactButton.onClick.AddListener(() =>
                            {
                                ProductContactPanel.Instance.OpenPanel(companyname, name, id);
                            });
                        }
                        else
                        {
                            node[i].ContactButton.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        node[i].ContactButton.gameObject.SetActive(false);
                    }
                    node[i].unitText.text = data[i].unit;
                    // The count comes from the saved entry when one matched; the price below
                    // always comes from the incoming row.
                    node[i].numberInput.text = queryID ? data[i].count.ToString() : info.count.ToString();
                    node[i].priceInput.text = data[i].price.ToString("F2");
                    node[i].amountText.text = (data[i].price * data[i].count).ToString("F2");
                    // Adds to the backing field directly, so CallBack is not raised and the total
                    // text is not refreshed while the pool is filled; the amount added is the
                    // two-decimal text, parsed back.
                    totalCount += double.Parse(node[i].amountText.text);
                    if (tempOrders == null)
                    {
                        // With no server orders, a numeric PriceID takes the row's material
                        // description, else the price database entry, else the saved description.
                        // A non-numeric or empty PriceID gives an empty description.
                        if (int.TryParse(data[i].PriceID, out int result))
                        {
                            string descriptionContent = string.IsNullOrEmpty(data[i].MaterialDescription) ? PCDatabase.pcDatabase.GetPriceDescription(result) : data[i].MaterialDescription ;
                            if (string.IsNullOrEmpty(descriptionContent) && !queryID) {
                                descriptionContent = info.Description;
                            }
                            node[i].describInput.text = descriptionContent;
                        }
                        else
                        {
                            node[i].describInput.text = "";
                        }
                    }
                    else
                    {
                        // An empty PriceID matches the 0 that Details sends for it.
                        node[i].describInput.text = GetDescription(int.Parse(data[i].ID), string.IsNullOrEmpty(data[i].PriceID) ? 0 : int.Parse(data[i].PriceID));
                    }
                    // Wires amount changes to CountBack, which feeds TotalCount; the -= first
                    // keeps one subscription per row.
                    node[i].AmountCallBack -= CountBack;
                    node[i].AmountCallBack += CountBack;
                    node[i].totalCount = double.Parse(node[i].amountText.text);
                    node[i].imageUrl = data[i].imageurl;
                    node[i].SolutionGuid = data[i].SolutionGuid;
                    node[i].RoomGuid = data[i].RoomGUID;
                    node[i].RoomName = data[i].RoomName;
                    node[i].CompanyID = data[i].CompanyID;
                    node[i].CompanyName = data[i].CompanyName;
                    // Only when MineState is false can the row image be replaced; otherwise the
                    // image button is disabled.
                    if (!QuotationOrderPanel.Instance.MineState)
                    {
                        // Holds this row's node for the click handler, so the upload targets the
                        // clicked row.
                        QuotationButtonNode nodesave = node[i];
                        node[i].parentNode = this;
                        node[i].ImageBtn.onClick.RemoveAllListeners();
                        node[i].ImageBtn.onClick.AddListener(() =>
                        {
                            ChangeImageNode = nodesave;
                            Debug.Log("ChangeImageNode = "+ChangeImageNode+" node i = "+ i);
                            SelectPicturePanel.Instance.OpenDiaogBack(UploadImageCallback);
                        });
                    }
                    else
                    {
                        node[i].ImageBtn.interactable = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds a row's amount change to the total, e.g. a row going from 30 to 50 passes 20 and the
    /// total grows by 20.
    /// </summary>
    public void CountBack(double value)
    {
        TotalCount += value;
    }

    /// <summary>
    /// Forwards a row's delete request to DeleteCallBack; nothing happens when no handler is set.
    /// </summary>
    private void DeleteBack(string value)
    {
        if (DeleteCallBack != null)
        {
            DeleteCallBack(value);
        }
    }

    private void ChangeBack(bool value)
    {
        if (ChangedCallback != null)
        {
            ChangedCallback(value);
        }
    }


    /// <summary>
    /// A false flag does nothing. Otherwise the picked file is uploaded under this component's
    /// GameObject name, and on success the first returned URL is loaded into ChangeImageNode's
    /// image and stored as its imageUrl.
    /// </summary>
    public void UploadImageCallback(Texture2D texture, string ImagePath, bool flag)
    {
        Debug.Log("texture = "+texture+" ImagePath = "+ ImagePath+" flag = "+flag);
        if (flag)
        {
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在上传..."));
            PCController.pcController.personUploadFiles(ImagePath,name, new PCController.PersonUploadFilesCallBack(
                (n, tempData) =>
                {
                    // Any failure shows the localized upload-failed alert with the server's error
                    // message when there is one.
                    if (n && tempData != null && tempData.IsOperationSuccess)
                    {
                        if (tempData.Result != null && tempData.Result.Count > 0 && tempData.Result[0] != null)
                        {
                            string imageurl = tempData.Result[0].FileUrl;
                            for (int i = 0; i < node.Count; i++)
                            {
                                if (node[i] != null && node[i] == ChangeImageNode)
                                {
                                    if (string.IsNullOrEmpty(imageurl))
                                    {
                                        break;
                                    }
                                    Coroutines.Add(QuotationProductNodeLoadSprite(imageurl, node[i].image));
                                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                                    node[i].imageUrl = imageurl;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            ZFTools.AlertTips( MultilingualController.GetLocalizationStringByKey("图片上传失败.请重新尝试.") + tempData.ErrorMessage, 1);
                        }
                    }
                    else
                    {
                        ZFTools.AlertTips( MultilingualController.GetLocalizationStringByKey("图片上传失败.请重新尝试.") + (tempData != null ? tempData.ErrorMessage : "") , 1);
                    }
                    // Runs on every reply, so the loading panel closes and the pending row is
                    // cleared on success and on failure.
                    ChangeImageNode = null;
                    ZFTools.CloseLoadingPanel();
                }
                ));
        }
    }

    /// <summary>
    /// Numbers active rows from 1 in pool order, skipping hidden ones, so active, hidden, active
    /// gets labels 1 and 2.
    /// </summary>
    public void ResetOrder()
    {
        int index = 1;
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].item.activeSelf)
            {
                node[i].orderText.text = index.ToString();
                index++;
            }
        }
    }

    /// <summary>
    /// Returns false without a prefab, and CreatePool then fills nothing. New instances get 1-based
    /// names and their pool index.
    /// </summary>
    private bool CreateProduct(int count)
    {
        if (productPrefab == null)
        {
            return false;
        }
        if (node == null)
        {
            node = new List<QuotationButtonNode>();
        }
        for (int i = node.Count; i < count; i++)
        {
            GameObject obj = Instantiate(productPrefab);
            obj.name = (i + 1).ToString();
            // SetParent keeps the world transform, so scale and rotation are reset to keep the
            // prefab's own size and angle under the parent.
            obj.transform.SetParent(productParent);
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            QuotationButtonNode quotationButtonNode = obj.GetComponent<QuotationButtonNode>();
            if (quotationButtonNode != null)
            {
                quotationButtonNode.item = obj;
                quotationButtonNode.index = i;
            }
            node.Add(quotationButtonNode);
        }
        // Hides every pooled row, old and new, so the caller decides which ones show.
        for (int i = 0; i < node.Count; i++)
        {
            node[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Downloads the image and sets it as a sprite with a centered pivot. Wide images get width 110
    /// (220 × 110 gives 110 × 55); others get height 100 (50 × 100 gives 50 × 100).
    /// </summary>
    private IEnumerator QuotationProductNodeLoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D texture = www.texture;
            Sprite mySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = mySprite;
            if (texture.width > texture.height)
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 110f / texture.width * texture.height);
            }
            else
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(100f / texture.height * texture.width, 100);
            }
        }
        // Runs after both success and error, so the count drops once for each finished load.
        CoroutinesCount--;
    }

    /// <summary>
    /// Stops image loads, unhooks the amount and delete handlers, clears row images and hides all
    /// rows. It also clears the server orders and the total field, without raising CallBack or
    /// refreshing the total text.
    /// </summary>
    public void Close()
    {
        foreach (IEnumerator co in Coroutines)
        {
            StopCoroutine(co);
        }
        Coroutines.Clear();
        CoroutinesCount = 0;
        if (node != null)
        {
            for (int i = 0; i < node.Count; i++)
            {
                node[i].AmountCallBack -= CountBack;
                node[i].deleteCallBack -= DeleteBack;
                node[i].image.sprite = null;
                node[i].item.SetActive(false);
            }
        }
        tempOrders = null;
        totalCount = 0;
    }

    /// <summary>
    /// Sets AmountCallBack to null on active rows, dropping every subscriber including CountBack,
    /// so later row changes no longer move the total.
    /// </summary>
    public void DeleteAmmountCallback()
    {
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].item.activeSelf)
            {
                node[i].AmountCallBack = null;
            }
        }
    }

    /// <summary>
    /// Returns null when there are no saved entries, else the first entry matching room, ID and
    /// PriceID. When none matches it returns a new empty DetailsInfo, which callers tell apart by
    /// its empty ID.
    /// </summary>
    private DetailsInfo GetReadInfo(string roomGUID,string id,string priceID)
    {
        if (_writeData != null && _writeData.info.Count > 0)
        {
            DetailsInfo querydetails = new DetailsInfo();
            foreach (DetailsInfo item in _writeData.info)
            {
                if (item.RoomGUID == roomGUID && item.ID == id && item.PriceID == priceID)
                {
                    querydetails = item;
                    break;
                }
            }
            return querydetails;
        }
        return null;
    }

    /// <summary>
    /// 查找服务端返回数据
    /// </summary>
    private string GetDescription(int id, int priceID)
    {
        // A linear search over the server details for matching product and price IDs; the result
        // is empty when there are no orders or no match.
        string description = string.Empty;
        if (tempOrders != null)
        {
            foreach (var itemDetails in tempOrders.Details)
            {
                if (itemDetails.ProductID == id && itemDetails.PriceID == priceID)
                {
                    description = itemDetails.ProductMaterialDescription;
                    break;
                }
            }
        }
        return description;
    }

    /// <summary>
    /// Builds the server detail records for rows not marked deleted; it reads node[i] by the same
    /// index, so the pool must have been filled from this list.
    /// </summary>
    public List<DetailsData> Details
    {
        get
        {
            List<DetailsData> tempDetails = new List<DetailsData>();
            if (SortData == null)
            {
                return null;
            }
            for (int i = 0; i < sortData.Count; i++)
            {
                if (!sortData[i].IsDeleted)
                {
                    DetailsData details = new DetailsData();
                    details.RoomGUID = sortData[i].RoomGUID;
                    details.SolutionGUID = solutionGUID;
                    details.IsCustomizedImage = false;
                    // An empty PriceID is sent as 0, the same mapping CreatePool uses with
                    // GetDescription.
                    details.PriceID = string.IsNullOrEmpty(sortData[i].PriceID) ? 0 : int.Parse(sortData[i].PriceID);
                    details.ProductID = int.Parse(sortData[i].ID);
                    details.ProductName = node[i].nameInput.text;
                    details.ProductSpecification = node[i].sizeInput.text;
                    details.ProductMaterialDescription = node[i].describInput.text;
                    details.ProductUnit = node[i].unitText.text;
                    details.ProductCount = node[i].NumberCount;
                    details.Price = node[i].originPrice;
                    details.ModifiedPrice = double.Parse(node[i].priceInput.text);
                    // A zero original price gives discount 0 and avoids dividing by zero.
                    if (node[i].originPrice == 0)
                    {
                        details.PriceDiscount = 0;
                    }
                    else
                    {
                        // Discount is modified / original price rounded to six decimals, e.g. 90 /
                        // 120 gives 0.75.
                        details.PriceDiscount = double.Parse(string.Format("{0:F6}", double.Parse(node[i].priceInput.text) / node[i].originPrice));
                    }
                    details.FormulaModifiledAmount = node[i].totalCount;
                    details.ProductImageUrl = node[i].imageUrl;
                    details.RoomName = this.title.text;
                    tempDetails.Add(details);
                }
            }
            return tempDetails;
        }
    }

    public List<TempNode> CustomDetailsPanelTempData { get; set; }

    /// <summary>
    /// Takes a snapshot of active rows with their texts, images and logo, checking each UI part
    /// before reading it; returns null when no list was assigned.
    /// </summary>
    public List<TempNode> TempData
    {
        get
        {
            List<TempNode> tempNodes = new List<TempNode>();
            if (sortData == null)
            {
                return null;
            }
            for (int i = 0; i < sortData.Count; i++)
            {
                if (node[i] != null && node[i].item != null && node[i].item.activeSelf && sortData[i] != null)
                {
                    TempNode temp = new TempNode();
                    temp.ID = sortData[i].ID;
                    temp.CompanyID = sortData[i].CompanyID;
                    temp.CompanyName = sortData[i].CompanyName;
                    temp.RoomName = title.text;
                    if (node[i].nameInput != null)
                    {
                        temp.Name = node[i].nameInput.text;
                    }
                    if (node[i].sizeInput)
                    {
                        temp.Size = node[i].sizeInput.text;
                    }
                    if (node[i].unitText)
                    {
                        temp.Unit = node[i].unitText.text;
                    }
                    if (node[i].image != null && node[i].image.sprite!=null)
                    {
                        temp.texture = node[i].image.sprite.texture;
                    }
                    if (node[i].Logoimage != null && node[i].Logoimage.mainTexture != null)
                    {
                        temp.LogoTexture = node[i].Logoimage.mainTexture as Texture2D;
                    }
                    temp.Number = node[i].NumberCount.ToString();
                    temp.Price = node[i].originPrice.ToString();
                    temp.modifyPrice = node[i].Price.ToString();
                    temp.Count = node[i].totalCount.ToString();
                    if (node[i].describInput != null)
                    {
                        temp.Description = node[i].describInput.text;
                    }
                    tempNodes.Add(temp);
                }
            }
            return tempNodes;
        }
    }

    public List<DetailsInfo> WriteData
    {
        get
        {
            List<DetailsInfo> tempDetails = new List<DetailsInfo>();
            if (sortData == null)
            {
                return null;
            }
            // Returns null when the pool size differs from the list size, which happens whenever
            // an earlier list was longer, since the pool never shrinks.
            if (node == null || SortData.Count == 0 || SortData.Count != node.Count)
            {
                return null;
            }
            for (int i = 0; i < SortData.Count; i++)
            {
                // Only shown rows not marked deleted are saved; GetReadInfo later matches them by
                // room, ID and PriceID.
                if (node[i].gameObject.activeSelf && !SortData[i].IsDeleted)
                {
                    DetailsInfo details = new DetailsInfo();
                    details.ID = node[i].productID.ToString();
                    details.Name = node[i].nameInput.text;
                    details.GuiGe = node[i].sizeInput.text;
                    details.imageurl = node[i].imageUrl;
                    details.count = node[i].NumberCount;
                    details.modifyPrice = node[i].Price;
                    details.price = node[i].originPrice;
                    details.Description = node[i].describInput.text;
                    details.RoomName = node[i].RoomName;
                    details.unit = node[i].unitText.text;
                    details.RoomGUID = SortData[i].RoomGUID;
                    details.SolutionGuid = SortData[i].SolutionGuid;
                    details.PriceID = SortData[i].PriceID;
                    details.CompanyID = SortData[i].CompanyID;
                    details.CompanyName = SortData[i].CompanyName;
                    tempDetails.Add(details);
                }
            }
            return tempDetails;
        }
    }

    /// <summary>
    /// Stops pending image loads so none of them writes to images after this component is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        //先停止所有协程 防止报错
        foreach (IEnumerator co in Coroutines)
        {
            StopCoroutine(co);
        }
        Coroutines.Clear();
        CoroutinesCount = 0;
    }
}
