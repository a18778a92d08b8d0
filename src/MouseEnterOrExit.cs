/*
 * Shows a shared hover panel with a product's picture, logo and text while the pointer is over
 * this UI element. SetObj must run before any pointer event. It looks up the panel's child widgets
 * by fixed path names under ShowObject and stores the strings to show. OnPointerEnter then fills
 * and positions the panel and sets the listener's EnterInTip flag. OnPointerExit clears that flag
 * and starts waitClose, which hides the panel half a second later only if the pointer has not come
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class MouseEnterOrExit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject ShowObject;
    public BigShowEnterOrExit ShowObjectListener;

    public string imageUrl;
    private Image image;
    private RawImage logo;
    private Text NameText;
    private Text BrandText;
    private Text PriceText;
    private Text SizeText;
    private Text MatText;
    public RectTransform MatView;

    private string Namestring;
    private string Brandstring;
    private string Pricestring;
    private string SizeString;
    private string MatString;
    
    private string ID;

    GameObject Loading;

    public void SetObj(string id, string name, string brand, string price, string size, string mat)
    {

        ShowObjectListener = ShowObject.GetComponent<BigShowEnterOrExit>();
        // Every Find below assumes this exact child layout under ShowObject; a renamed node makes
        // Find return null and the chained call fail.
        Loading = ShowObject.transform.Find("BG").transform.Find("Image").Find("Loading").gameObject;

        image = ShowObject.transform.Find("BG").transform.Find("Image").GetComponent<Image>();
        logo = ShowObject.transform.Find("BG").transform.Find("Image").Find("logo").Find("logo").GetComponent<RawImage>();
        NameText = ShowObject.transform.Find("TextPar").Find("NameText").GetComponent<Text>();
        BrandText = ShowObject.transform.Find("TextPar").Find("BrandText").GetComponent<Text>();
        PriceText = ShowObject.transform.Find("PricePar").Find("PriceText").GetComponent<Text>();
        SizeText = ShowObject.transform.Find("TextPar").Find("SizeText").GetComponent<Text>();
        MatText = ShowObject.transform.Find("TextPar").Find("MatTextView").Find("Viewport").Find("Content").Find("MatText").GetComponent<Text>();
        MatView = ShowObject.transform.Find("TextPar").Find("MatTextView").GetComponent<RectTransform>();

        ID = id;

        // The id is prefixed to the displayed name, e.g. id "A12" and name "Chair" show as
        // "A12/Chair".
        Namestring = id + "/" + name;
        Brandstring = brand;
        Pricestring = price;
        SizeString = size;
        MatString = mat;

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ShowObject != null)
        {
            if (ShowObjectListener != null)
            {
                ShowObjectListener.EnterInTip = true;
            }

            if (image != null)
            {
                // With a URL, an ID and a Loading indicator, the picture is downloaded at 398×295
                // and the indicator is passed along with it; otherwise the sprite is copied from
                // the Image on the parent's first child.
                if (!string.IsNullOrEmpty(imageUrl) && !string.IsNullOrEmpty(ID) && Loading != null)
                {
                    Loading.SetActive(true);
                    DownLoadUIManger.Instance.DownLoadTexture(imageUrl, image, new Vector2(398, 295), ID, true,Loading);
                }
                else
                {
                    if (transform.parent.GetChild(0) != null && transform.parent.GetChild(0).GetComponent<Image>() != null)
                    {
                        image.sprite = transform.parent.GetChild(0).GetComponent<Image>().sprite;
                    }
                }
            }

            if (logo != null)
            {
                // The logo is taken from a "logo" RawImage under the parent's second child; its
                // container is hidden when no texture is there.
                if (transform.parent.GetChild(1) != null &&
                    transform.parent.GetChild(1).Find("logo") != null&&
                    transform.parent.GetChild(1).Find("logo").GetComponent<RawImage>() != null &&
                    transform.parent.GetChild(1).Find("logo").GetComponent<RawImage>().texture != null)
                {
                    logo.transform.parent.gameObject.SetActive(true);
                    logo.texture = transform.parent.GetChild(1).Find("logo").GetComponent<RawImage>().texture;
                    int w = logo.texture.width;
                    int h = logo.texture.height;
                    logo.texture.filterMode = FilterMode.Trilinear;
                    float max = 120;
                    float minH = 25;
                    // Scales the logo to fit a 120×25 box while keeping its aspect ratio. For
                    // 200×100, 120/200*100 = 60 > 25, so the height is pinned: (50, 25). For
                    // 600×100 the value is 20, so the width is pinned: (120, 20).
                    if (max / w * h > minH)
                    {
                        logo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(minH / h * w, minH);
                    }
                    else
                    {
                        logo.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(max, max / w * h);
                    }
                }
                else
                {
                    logo.transform.parent.gameObject.SetActive(false);
                }
            }
            NameText.text = Namestring;
            BrandText.text = Brandstring;
            PriceText.text = Pricestring;
            SizeText.text = SizeString;
            MatText.text = MatString;
            // The line count is the number of "\n" plus one, capped at 5, at 20 units per line:
            // "a\nb\nc" gives a 380×60 view.
            int num = Regex.Matches(MatString, @"\n").Count + 1;
            num = num < 5 ? num : 5;
            MatView.sizeDelta = new Vector2(380, 20 * num);
            ShowObject.SetActive(true);
            //暂时采用固定位置进行方形框定位
            ShowObject.transform.position = new Vector3(transform.GetChild(0).position.x, transform.GetChild(0).position.y, 0);//固定位置   
            // The text container is rebuilt before the panel root, so the root's layout uses the
            // text sizes set in this same frame.
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(ShowObject.transform.Find("TextPar").GetComponent<RectTransform>());
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(ShowObject.transform.GetComponent<RectTransform>());
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (ShowObjectListener != null)
        {
            ShowObjectListener.EnterInTip = false;
        }
        // The delay leaves time for the pointer to come back. Re-entering this element within 0.5
        // s sets EnterInTip to true again, and waitClose then leaves the panel open.
        StartCoroutine(waitClose());
    }

    public IEnumerator waitClose()
    {
        yield return new WaitForSeconds(0.5f);
        if (ShowObjectListener != null)
        {
            // The panel closes only when both listener flags are false after the wait. If there is
            // no listener, nothing is closed.
            if (!ShowObjectListener.EnterIn)
            {
                if (!ShowObjectListener.EnterInTip)
                {
                    if (ShowObject != null)
                    {
                        // An UiappearAnmiEvent component, if present, closes the panel with its
                        // animation; otherwise the panel is simply deactivated.
                        if (ShowObject.GetComponent<UiappearAnmiEvent>() != null)
                            ShowObject.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
						else
							ShowObject.SetActive(false);
                    }

                    if (Loading != null)
                    {
                        Loading.SetActive(false);
                    }                
                    if (image != null)
                    {
                        // Clearing the sprite means the next hover starts without the previous
                        // picture.
                        image.sprite = null;
                    }
                }
            }
        }
    }

}
