/*
 * Pages a picture library by sliding Content vertically. ChangePage counts the active children,
 * derives the page count, clamps the requested page and moves Content to (page - 1) * PerScorll.
 * The previous and next buttons and the page input all route through ChangePage, which hides the
 * whole pager when there is at most one page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PictureLibraryPage : MonoBehaviour {
    /// <summary>
    /// 上一页
    /// </summary>
    public Button PreBtn;
    /// <summary>
    /// 下一页
    /// </summary>
    public Button NextBtn;
    /// <summary>
    /// 跳转至第几页的输入框
    /// </summary>
    public InputField input;
    /// <summary>
    /// 显示共多少页的文字
    /// </summary>
    public Text ShowPageText;
    /// <summary>
    /// 图片库的内容
    /// </summary>
    public Transform Content;
    /// <summary>
    /// 未查询到图片的图片
    /// </summary>
    public GameObject nophoto;

    /// <summary>
    /// One-based. The buttons change it before calling ChangePage, which then clamps it.
    /// </summary>
    private int PageIndex = 1;

    private int PageCount;
    /// <summary>
    /// 每页显示的图片数
    /// </summary>
    public int PerNum = 6;
    /// <summary>
    /// 每页滚动的距离
    /// </summary>
    public float PerScorll = 457f;

    public void Start()
    {
        PreBtn.onClick.AddListener(() =>
        {
           
            // No bound check is done here: from page 1 this gives 0, which ChangePage turns back
            // into 1.
            PageIndex--;
            ChangePage(PageIndex);

        });
        NextBtn.onClick.AddListener(() =>
        {
        
            PageIndex++;
            ChangePage(PageIndex);
     
        });
        input.onEndEdit.AddListener(a =>
        {
            int page;
            // Text that does not parse re-applies the current page, which also rewrites the input
            // with the valid number.
            if (int.TryParse(input.text, out page))
            {
                ChangePage(page);
            }
            else
            {
                ChangePage(PageIndex);
            }
        });

    }

    /// <summary>
    /// 根据页数设置图片库页面显示
    /// </summary>
    /// <param name="index"></param>
    public void ChangePage(int index)
    {
        //图片总数
        int count = 0;
        // Only active children count, so hidden thumbnails neither take up a page nor affect the
        // page count.
        for (int i = 0; i < Content.childCount; i++)
        {
            if (Content.GetChild(i).gameObject.activeSelf)
            {
                count++;
            }
        }

        //总页数
        PageCount = count / PerNum;
        // Rounds up: 13 images with PerNum 6 give 13 / 6 = 2, and the remainder 1 adds a page, for
        // 3. A PerNum of 0 throws a DivideByZeroException.
        if (count % PerNum > 0)
        {
            PageCount++;
        }
        //如果总页数小于等于1，则隐藏分页
        if (PageCount <= 1)
        {
            gameObject.SetActive(false);
            Content.localPosition = new UnityEngine.Vector3(Content.localPosition.x, 0, Content.localPosition.z);
            // This check uses childCount rather than the active count, so if every child is
            // inactive the no-photo image stays hidden.
            if (Content.childCount == 0)
            {
                nophoto.SetActive(true);
            }
            else
            {
                nophoto.SetActive(false);
            }
            return;
        }
        //如果总页数大于1，显示分页
        gameObject.SetActive(true);
        //显示当前页数和总页数
        ShowPageText.text = "/"+ PageCount.ToString()+ MultilingualController.GetLocalizationStringByKey("页");
        //通过判断传过来的参数或设置过的页码来改变图片库中图片的位置
        //如果传过来的参数页码大于1且小于总页数
        if (index > 1 && index < PageCount)
        {
            // Page 2 with the default PerScorll of 457 moves Content to y = 457.
            PageIndex = index;
            input.text = PageIndex.ToString();
            Content.localPosition = new UnityEngine.Vector3(Content.localPosition.x, (index - 1) * PerScorll, Content.localPosition.z);
        }
        //如果传过来的参数页码大于等于总页数
        else if (index >= PageCount)
        {
            // Covers the last page and anything beyond it: asking for 5 of 3 pages sets PageIndex
            // to 3 and y to 2 * 457 = 914.
            PageIndex = PageCount;
            input.text = PageIndex.ToString();
            Content.localPosition = new UnityEngine.Vector3(Content.localPosition.x, (PageCount - 1) * PerScorll, Content.localPosition.z);
        }
        //如果传过来的参数页码不大于1
        else
        {
            // Covers 1, 0 and negative values, all of which reset to the top.
            PageIndex = 1;
            input.text = PageIndex.ToString();
            Content.localPosition = new UnityEngine.Vector3(Content.localPosition.x, 0, Content.localPosition.z);
        }

        //如果显示的是第一页，则禁用上一页按钮
        if (PageIndex == 1)
        {
            // With at least two pages, page 1 can never also be the last page, so at most one of
            // the two buttons is disabled.
            PreBtn.interactable=false;
        }
        else
        {
            PreBtn.interactable = true;
        }
        //如果显示的是尾页，则禁用下一页按钮
        if (PageIndex == PageCount)
        {
            NextBtn.interactable = false;
        }
        else
        {
            NextBtn.interactable = true;
        }

    }



}
