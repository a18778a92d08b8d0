/*
 * Shows one room as a selectable card with style and type labels, and lets the user page through
 * the room's screenshots one at a time. displayItemByDat fills the card and starts at the first
 * image. The paging buttons move curSelect and call displayImageByIndex, which sets which buttons
 * show and starts a coroutine that loads the image's SmallImageUrl into mainImage, fitted inside a
 * 250 by 190 box. The loadingImg flag makes paging clicks wait until the coroutine finishes. The
 * owning panel reads roomDto, isSelected and mainImageDto when it shares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareAIRoomItem : MonoBehaviour
{
    /// <summary>
    /// Room shown on this card; the panel matches its gUID against AI room GUIDs when sharing.
    /// </summary>
    public RoomDto roomDto;
    public Button lastBtn;
    public Button nextBtn;
    public Button selectBtn;
    public Image selectImg;
    public Text roomStyleText;
    public Text roomCategoryText;
    public Image mainImage;
    /// <summary>
    /// Placeholder sprite shown while an image is loading or after a failed download.
    /// </summary>
    public Sprite picLoad;
    
    /// <summary>
    /// Screenshots being paged; displayItemByDat stores the caller's list itself, not a copy.
    /// </summary>
    public List<D3ProductScreenshotRelationshipDto> curRoomImage = new List<D3ProductScreenshotRelationshipDto>();
    public int curSelect;

    /// <summary>
    /// Set true by a paging click before a load starts and cleared at the end of
    /// SaveWithEditPanelLoadSprite, so only one paging load runs at a time.
    /// </summary>
    private bool loadingImg;

    /// <summary>
    /// Toggled by selectBtn and read by ShareHousePanel to decide which rooms to share.
    /// </summary>
    public bool isSelected;
    /// <summary>
    /// Image currently on display; the panel uses its SmallImageUrl to pick the main photo.
    /// </summary>
    public D3ProductScreenshotRelationshipDto mainImageDto;

    private Dictionary<string, Texture2D> myTexDic = new Dictionary<string,Texture2D>();

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once in Start, so each button fires its action once per click.
        lastBtn.onClick.AddListener(() => { lastBtnAction(); });
        nextBtn.onClick.AddListener(() => { nextBtnAction(); });
        selectBtn.onClick.AddListener(() => { selectBtnAction(); });
    }

    private void lastBtnAction()
    {
        // Clicks that arrive while an image is loading are dropped, not queued.
        if (!loadingImg)
        {
            loadingImg = true;
            curSelect--;
            // Clamped at the first image; pressing at index 0 keeps 0 and reloads the same image.
            if (curSelect < 0)
            {
                curSelect = 0;
            }
            displayImageByIndex();
        }
    }
    private void nextBtnAction()
    {
        if (!loadingImg)
        {
            loadingImg = true;
            curSelect++;
            // With 3 images at index 2, the increment gives 3, which is clamped back to 2.
            if (curSelect >= curRoomImage.Count)
            {
                curSelect = curRoomImage.Count - 1;
            }
            displayImageByIndex();
        }
    }
    private void selectBtnAction()
    {
        isSelected = !isSelected;
        selectImg.gameObject.SetActive(isSelected);
    }

    void displayImageByIndex()
    {
        // Button states for 3 images: index 0 shows only next, index 2 only last, index 1 both; a
        // single image hides both.
        if (curRoomImage.Count == 1)
        {
            lastBtn.gameObject.SetActive(false);
            nextBtn.gameObject.SetActive(false);
        }
        else if (curSelect == 0)
        {
            lastBtn.gameObject.SetActive(false);
            nextBtn.gameObject.SetActive(true);
        }
        else if (curSelect == curRoomImage.Count - 1)
        {
            lastBtn.gameObject.SetActive(true);
            nextBtn.gameObject.SetActive(false);
        }
        else
        {
            lastBtn.gameObject.SetActive(true);
            nextBtn.gameObject.SetActive(true);
        }

        var imgDto = curRoomImage[curSelect];
        // Recorded before loading so the selection reflects the chosen image even if the download
        // fails.
        mainImageDto = imgDto;
        StartCoroutine(SaveWithEditPanelLoadSprite(imgDto.SmallImageUrl, mainImage));

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void displayItemByDat(RoomDto room,List<D3ProductScreenshotRelationshipDto> imgList)
    {
        // Each fill starts unselected, with the tick image hidden.
        isSelected = false;
        selectImg.gameObject.SetActive(isSelected);
        roomDto = room;
        curRoomImage = imgList;

        roomStyleText.text = RoomStyleAndType.Instance.FindRoomStyleByCode(roomDto.roomStyleID);

        // TryParse leaves 0 when the code is not numeric, so text such as "abc", "0" or "-2" all
        // get the fixed placeholder label; "3" is looked up.
        int romeTypeCode = 0;
        int.TryParse(roomDto.romeTypeCode, out romeTypeCode);
        if (romeTypeCode<=0)
        {
            roomCategoryText.text = "未命名";
        }
        else
        {
            roomCategoryText.text = RoomStyleAndType.Instance.FindRoomTypeByCode(romeTypeCode);
        }


        // Preset for the first image; displayImageByIndex then sets the final state.
        lastBtn.gameObject.SetActive(false);
        nextBtn.gameObject.SetActive(false);
        if (imgList.Count > 1)
        {
            nextBtn.gameObject.SetActive(true);
        }

        
        curSelect = 0;
        displayImageByIndex();
    }


    IEnumerator SaveWithEditPanelLoadSprite(string url, Image image)
    {
        // With an empty url or no image, nothing loads but loadingImg is still cleared below.
        if (!string.IsNullOrEmpty(url) && image != null)
        {
            var width = 250f;
            var height = 190f;
            image.sprite = picLoad;


            if (myTexDic.ContainsKey(url))
            {
                var texture = myTexDic[url];
                var sprite1 = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = sprite1;
                Vector2 rectsize = new Vector2(width, height);
                // Fit example: a 500x250 texture becomes 250x125; a 200x400 one becomes 95x190; a
                // square 300x300 takes the else branch and becomes 190x190.
                if (texture.width > texture.height)
                {
                    rectsize = new Vector2(width, (int)(width / texture.width * texture.height));
                }
                else
                {
                    rectsize = new Vector2((int)(height / texture.height * texture.width), height);
                }
                image.rectTransform.sizeDelta = rectsize;
            }
            else
            {
                WWW www = new WWW(url);
                // Suspends the coroutine until the download finishes.
                yield return www;
                // On an error the placeholder sprite stays and the size is unchanged.
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    var texture = www.texture;
                    var sprite1 = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    image.sprite = sprite1;
                    Vector2 rectsize = new Vector2(width, height);
                    if (texture.width > texture.height)
                    {
                        rectsize = new Vector2(width, (int)(width / texture.width * texture.height));
                    }
                    else
                    {
                        rectsize = new Vector2((int)(height / texture.height * texture.width), height);
                    }
                    image.rectTransform.sizeDelta = rectsize;
                }
                www.Dispose();
            }
        }

        // Waits one more frame before paging clicks are accepted again.
        yield return 0;
        loadingImg = false;
    }


}
