/*
 * Shows the product photos held by CreateProductPanel as a strip of thumbnails with one enlarged
 * view, and lets the user page through them, enlarge, delete or set a main photo. OpenPhotoDetail
 * builds one toggle node per photo under ContTrans and selects the requested one. Each toggle's
 * callback is the one place that updates PageIndex, curClickPhoto, PhotoTexture and the large
 * image. The Left, Right and Delete buttons change the selection by turning another toggle on, and
 * the callback does the rest. Close clears the nodes and textures and asks CreateProductPanel to
 * refresh its photo indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static CreateProductPanel;

public class ShowImagesPanel : UIView
{
   

    public Button CloseBtn; //关闭或取消

    public Button BiggerBtn; //放大

    public Button DeleteBtn; //删除

    public Button SetMainBtn; //设为主图

    public Button LeftBtn;//左一页

    public Button RightBtn;//右一页

    public RawImage Image;

    [HideInInspector]public Texture2D PhotoTexture;   //当前显示图片

    public Transform ContTrans;

    public GameObject RightImagePrefab;

    #region 当前被选中图片信息

    /// <summary>
    /// Node whose toggle is on; it is set in the toggle callback and its object is destroyed by
    /// Delete.
    /// </summary>
    private rightPhotoNode curClickPhoto;

    /// <summary>
    /// Thumbnail nodes in the same order as CreateProductPanel.Photos, so a list index is also the
    /// photo index passed to DeletePhoto and SetMainPhoto.
    /// </summary>
    List<rightPhotoNode> rightPhotoNodes=new List<rightPhotoNode>();

    private int pageIndex;

    /// <summary>
    /// Setting the index also enables or disables the paging buttons, and it reads
    /// rightPhotoNodes.Count, so the list must be filled first. Values past the end are clamped to
    /// the last index: 5 with 3 nodes becomes 2. At 0, Right is enabled only when there are at
    /// least two nodes.
    /// </summary>
    public int PageIndex{
        get => pageIndex;
        set {
            pageIndex = value;
            if(PageIndex == 0)
            {  
                LeftBtn.interactable = false;
                if(rightPhotoNodes.Count <= 1)
                {
                 
                    RightBtn.interactable = false;
                }
                else
                {
              
                    RightBtn.interactable = true;
                }
            }
            else if(PageIndex>=rightPhotoNodes.Count-1)
            {
               
                pageIndex =rightPhotoNodes.Count-1;
                RightBtn.interactable = false;
                LeftBtn.interactable = true;
            }
            else
            {
            
                LeftBtn.interactable = true;
                RightBtn.interactable = true;
            }
        }
    }

    #endregion

    #region 图片放大框的缩放
    /// <summary>
    /// Target box for thumbnails; the large view fits LeftSize the same way.
    /// </summary>
    Vector2 RightSize = new Vector2(280, 210.92f);

    Vector2 LeftSize = new Vector2(1100, 825);
    #endregion

    public override void Init()
    {   
        



        CloseBtn.onClick.AddListener(()=> Close());

        BiggerBtn.onClick.AddListener(() =>
        {
            if(PhotoTexture != null)
            {
                ChangePhotoBigShowPanel.Instance.ShowImage(PhotoTexture, -1, "");
            }
            else
            {
                // With no texture shown, a tip appears only when there are no nodes; otherwise the
                // click does nothing.
                if(rightPhotoNodes.Count == 0)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("无可放大图片"), 2.5f);
                }
              
            }
        });

        LeftBtn.onClick.AddListener(()=> {

            // Turning the toggle on fires its callback, which updates PageIndex before the next
            // line, so the strip moves to the new index times 218. Left is disabled at index 0, so
            // PageIndex - 1 stays in range.
            rightPhotoNodes[PageIndex - 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0, PageIndex * 218, 0);
        });

        RightBtn.onClick.AddListener(() =>
        {
            // Right is disabled at the last index by the PageIndex setter, so PageIndex + 1 stays
            // in range.
            rightPhotoNodes[PageIndex + 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0, PageIndex * 218, 0);
        });

        DeleteBtn.onClick.AddListener(() => {

            Destroy(curClickPhoto.obj);
 
            // Removing the node here keeps the list indices in step with Photos, because Unity's
            // Destroy only takes effect at the end of the frame.
            rightPhotoNodes.RemoveAt(PageIndex);

            // Removes the same index from CreateProductPanel so both lists keep the same order.
            UIManger.Instance.OpenPanel<CreateProductPanel>().DeletePhoto(PageIndex);

            if(rightPhotoNodes.Count > 0)
            {
                // This writes the field, so the buttons are not updated yet. Selecting the node
                // next runs the callback, which sets PageIndex through the setter. Deleting the
                // last of three photos at index 2 leaves index 1 selected.
                if(pageIndex >= rightPhotoNodes.Count)
                {
                    pageIndex = rightPhotoNodes.Count - 1;
                }

                rightPhotoNodes[PageIndex].SelectToggle.isOn = true;
               
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("产品图已清空"), 2.5f);
                Close();
            }

           
        });

        SetMainBtn.onClick.AddListener(() => {

            UIManger.Instance.OpenPanel<CreateProductPanel>().SetMainPhoto(PageIndex);
 
        });
    }

    /// <summary>
    /// index must be a valid index into Photos. Nodes are appended, so the list is expected to be
    /// empty after a previous Close.
    /// </summary>
    public void OpenPhotoDetail(int index)
    {
        Open();

  

        foreach (var photo in UIManger.Instance.OpenPanel<CreateProductPanel>().Photos)
        {
          
            GameObject photoObj = GameObject.Instantiate(RightImagePrefab, ContTrans);
            rightPhotoNode node = new rightPhotoNode();
            node.obj = photoObj;
            node.SelectToggle = photoObj.GetComponent<Toggle>();
            node.image = photoObj.transform.Find("Image").GetComponent<Image>();

            // The sprite covers the whole texture and has a centred pivot.
            node.image.sprite = Sprite.Create(photo.texture, new Rect(0, 0, photo.texture.width, photo.texture.height), new Vector2(0.5f, 0.5f));
           

            RectTransform rectTransform = node.image.transform.GetComponent<RectTransform>();
            float Width = (float)photo.texture.width / (float)photo.texture.height;
            Vector2 rightSize = Vector2.zero;

            //缩短边与目标相等，长边小于目标
            if (photo.texture.width > photo.texture.height)
            {
                // The longer side takes the box size and the other side is scaled by the aspect
                // ratio and capped. An 800x600 photo gives (280, 210); a 1000x1000 photo takes the
                // else branch and gives (210.92, 210.92).
                rightSize = new Vector2(RightSize.x, Mathf.Min(photo.texture.height * RightSize.x / photo.texture.width, RightSize.y));
            }
            else
            {
                rightSize = new Vector2(Mathf.Min(photo.texture.width * RightSize.y / photo.texture.height, RightSize.x), RightSize.y);
            }

            // When a landscape height hits the cap, the width is recomputed from the height so the
            // image fits the box: 281x212 first gives (280, 210.92), then width 281*210.92/212 ≈
            // 279.56.
            if (Width > 1 && rightSize.y == RightSize.y)
            {
                rightSize = new Vector2(photo.texture.width * RightSize.y / photo.texture.height, RightSize.y);
            }
            else if (Width <= 1 && rightSize.x == RightSize.x)
            {
                rightSize = new Vector2(RightSize.x, photo.texture.height * RightSize.x / photo.texture.width);
            }

            rectTransform.sizeDelta = rightSize;

            // Sharing the ToggleGroup on ContTrans keeps one thumbnail on at a time.
            node.SelectToggle.group = ContTrans.GetComponent<ToggleGroup>();
            node.SelectToggle.onValueChanged.AddListener((a) => {

                // onValueChanged also fires when a toggle turns off; only the newly selected node
                // acts.
                if (node.SelectToggle.isOn)
                {
                    // The index is looked up at selection time, so it stays correct after earlier
                    // nodes are removed.
                    PageIndex = rightPhotoNodes.IndexOf(node);
                    curClickPhoto = node;

                    PhotoTexture = photo.texture;

                    Image.texture = node.image.sprite.texture;

                    RectTransform rectTransform2 = Image.transform.GetComponent<RectTransform>();
                    float Width2 = (float)photo.texture.width / (float)photo.texture.height;
                    Vector2 leftSize = Vector2.zero;

                    //缩短边与目标相等，长边小于目标
                    if (photo.texture.width > photo.texture.height)
                    {
                        // Same fit as the thumbnail, against the 1100x825 box: an 800x600 photo
                        // gives (1100, 825).
                        leftSize = new Vector2(LeftSize.x, Mathf.Min(photo.texture.height * LeftSize.x / photo.texture.width, LeftSize.y));
                    }
                    else
                    {
                        leftSize = new Vector2(Mathf.Min(photo.texture.width * LeftSize.y / photo.texture.height, LeftSize.x), LeftSize.y);
                    }

                    if (Width2 > 1 && leftSize.y == LeftSize.y)
                    {
                        leftSize = new Vector2(photo.texture.width * LeftSize.y / photo.texture.height, LeftSize.y);
                    }
                    else if (Width2 <= 1 && leftSize.x == LeftSize.x)
                    {
                        leftSize = new Vector2(LeftSize.x, photo.texture.height * LeftSize.x / photo.texture.width);
                    }

                    rectTransform2.sizeDelta = leftSize;
                }
            });

            rightPhotoNodes.Add(node);

        }

        // Turning the chosen toggle on runs its callback, which fills the large view and sets
        // PageIndex.
        rightPhotoNodes[index].SelectToggle.isOn = true;
    }

    public override void Close()
    {   
        PhotoTexture = null;
        Image.texture = null;

        for (int i = ContTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ContTrans.GetChild(i).gameObject);
        }

        rightPhotoNodes.Clear();

        // Set after clearing, so with zero nodes both paging buttons end up disabled.
        PageIndex = 0;

        UIManger.Instance.OpenPanel<CreateProductPanel>().RefreshPhotoIndex();

        base.Close();
    }

 



    /// <summary>
    /// One thumbnail entry: its instance, its toggle and the Image that shows its sprite.
    /// </summary>
    class rightPhotoNode
    {
        public GameObject obj;
        public Toggle SelectToggle;
        public Image image;
    }
}
