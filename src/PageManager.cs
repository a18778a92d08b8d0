/*
 * Drives a paginator made of previous and next arrows, a row of numbered blocks (first page, page
 * before, current page, page after, last page) with two ellipsis markers, and a jump-to-page
 * input. RefreshPageState takes the total page count and the ChangePage callback and draws the row
 * for page 1, while Start wires every control. Each navigation handler updates CurrentIndex, calls
 * SetPageControllerState to redraw the arrows, field and blocks, then hands the new page to
 * ChangePage. ResetPageControllerState puts the controls back into a default layout and zeroes the
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PageManager : MonoBehaviour
{
    public Button nextBtn;
    public Button preBtn;


    public Button FirstBtn;
    public GameObject Dot1;
    public Button CurrentPreBtn;
    public Button CurrentBtn;
    public Button CurrentNextBtn;
    public GameObject Dot2;
    public Button LastestBtn;


   

    public Text CurrentPreText;
    public Text CurrentText;
    public Text CurrentNextText;
    public Text LastestText;
    [HideInInspector]
    public int CurrentIndex = 1;
    /// <summary>
    /// Total number of pages; 0 means nothing to page through.
    /// </summary>
    int PageCount;

    public InputField jumpPageField;
    public GameObject breakText;


    /// <summary>
    /// Receives the new 1-based page after each navigation; the handlers invoke it without a null
    /// check, so RefreshPageState must assign it before any control is clicked.
    /// </summary>
    public Action<int> ChangePage;

    /// <summary>
    /// 改变分页
    /// </summary>
    public void RefreshPageState(int pageIndex,Action<int> changePage)
    {
        // Unity's overloaded equality makes this true once the component is destroyed, so a late
        // call returns instead of touching destroyed controls.
        if (this == null) {
            return;
        }
        // The pageIndex argument is taken as the total page count, and the view restarts at page
        // 1.
        PageCount = pageIndex;
        ChangePage = changePage;
        CurrentIndex = 1;
        // Left-side blocks are hidden because page 1 has nothing before it.
        FirstBtn.gameObject.SetActive(false);
        Dot1.SetActive(false);
        CurrentPreBtn.gameObject.SetActive(false);
        // With zero or one page there is nothing to navigate, so every control, including the jump
        // field's parent container, is hidden.
        if (PageCount == 0){
            nextBtn.gameObject.SetActive(false);
            preBtn.gameObject.SetActive(false);
            CurrentBtn.gameObject.SetActive(false);
            CurrentNextBtn.gameObject.SetActive(false);
            Dot2.SetActive(false);
            LastestBtn.gameObject.SetActive(false);
            jumpPageField.transform.parent.gameObject.SetActive(false);
        }
        else if (PageCount == 1)
        {
            nextBtn.gameObject.SetActive(false);
            preBtn.gameObject.SetActive(false);
            CurrentBtn.gameObject.SetActive(false);
            CurrentNextBtn.gameObject.SetActive(false);
            LastestBtn.gameObject.SetActive(false);
            Dot2.SetActive(false);
            jumpPageField.transform.parent.gameObject.SetActive(false);
        }
        else if(PageCount==2){
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(false);
            CurrentBtn.gameObject.SetActive(true);
            CurrentNextBtn.gameObject.SetActive(true);
            LastestBtn.gameObject.SetActive(false);
            Dot2.SetActive(false);
            jumpPageField.transform.parent.gameObject.SetActive(true);
        }
        else if(PageCount == 3)
        {
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(false);
            CurrentBtn.gameObject.SetActive(true);
            CurrentNextBtn.gameObject.SetActive(true);
            LastestBtn.gameObject.SetActive(true);
            Dot2.SetActive(false);
            jumpPageField.transform.parent.gameObject.SetActive(true);
            // Three pages fit as 1 2 3, so the last block shows "3" with no ellipsis.
            LastestText.text = "3";
        }
        else
        {
            // Four or more pages: e.g. 10 pages draws 1 2 … 10, with Dot2 marking the gap.
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(false);
            CurrentBtn.gameObject.SetActive(true);
            CurrentNextBtn.gameObject.SetActive(true);
            Dot2.SetActive(true);
            LastestBtn.gameObject.SetActive(true);
            jumpPageField.transform.parent.gameObject.SetActive(true);
            LastestText.text = PageCount.ToString();
        }

    }




    // Start is called before the first frame update
    public void Start ()
    {
        // Each listener forwards to a private handler; the input field reacts on end of edit and
        // rereads its own text rather than using the submitted string.
        nextBtn.onClick.AddListener(() =>
        {
            nextBtnClick();
        });
        preBtn.onClick.AddListener(() =>
        {
            preBtnClick();
        });
        FirstBtn.onClick.AddListener(() =>
        {
            FirstBtnClick();
        });
        CurrentPreBtn.onClick.AddListener(() =>
        {
            CurrentPreBtnClick();
        });
        CurrentNextBtn.onClick.AddListener(() =>
        {
          
            CurrentNextBtnClick();
        });
        LastestBtn.onClick.AddListener(() =>
        {
            LastestBtnClick();
        });
       
        jumpPageField.onEndEdit.AddListener(a =>
        {
            jumpPageFieldClick();
        });

    }
    /// <summary>
    /// Same checks as jumpPageFieldClick, but goes straight to ChangePage without redrawing the
    /// blocks.
    /// </summary>
    void ConfirmBtnClick()
    {
        if (string.IsNullOrEmpty(jumpPageField.text))
        {
            return;
        }
        if (int.Parse(jumpPageField.text) == CurrentIndex)
        {
            breakText.gameObject.SetActive(false);
            return;
        }
        if (int.Parse(jumpPageField.text) <= PageCount)
        {
            if (int.Parse(jumpPageField.text) <= 0)
            {
                jumpPageField.text = "1";
            }
            CurrentIndex = int.Parse(jumpPageField.text);
            ChangePage(CurrentIndex);
           
        }
        else
        {
            CurrentIndex = PageCount;
            ChangePage(PageCount);
        }
        breakText.gameObject.SetActive(false);
    }
    /// <summary>
    /// 输入框回车
    /// </summary>
    void jumpPageFieldClick()
    {
        // Empty text is ignored, and the page already shown only hides the confirmation text.
        // Otherwise values at or below 0 become 1 (written back into the field) and values above
        // PageCount become the last page; e.g. with 10 pages, -3 jumps to 1 and 15 to 10.
        if (string.IsNullOrEmpty(jumpPageField.text))
        {
            return;
        }
        if (int.Parse(jumpPageField.text) == CurrentIndex) {
            breakText.gameObject.SetActive(false);
            return;
        }
        if (int.Parse(jumpPageField.text) <= PageCount)
        {
            if (int.Parse(jumpPageField.text) <= 0)
            {
                jumpPageField.text = "1";
            }
            CurrentIndex = int.Parse(jumpPageField.text);
            // Redraw before the callback; the redraw also writes the final page number back into
            // the field.
            SetPageControllerState();
            ChangePage(CurrentIndex);
        }
        else
        {
                CurrentIndex = PageCount;
            SetPageControllerState();
            ChangePage(PageCount);
        }
        breakText.gameObject.SetActive(false);
    }




    /// <summary>
    /// 末尾按钮
    /// </summary>
    void LastestBtnClick()
    {
        // Like the arrow handlers, the first and last handlers call
        // SetPageControllerState, so the numbered blocks follow the new page.
        CurrentIndex = PageCount;
        SetPageControllerState();
        ChangePage(PageCount);
    }
    /// <summary>
    /// 当前下一页
    /// </summary>
    void CurrentNextBtnClick()
    {
        // Moves forward only while a page remains, so on the last page the index stays and
        // ChangePage is still called with it.
        if (CurrentIndex + 1 <= PageCount)
        {
            CurrentIndex++;
        }
        SetPageControllerState();
        ChangePage(CurrentIndex);
    }
    /// <summary>
    /// 当前上一页
    /// </summary>
    void CurrentPreBtnClick()
    {

        // Steps back only while above page 1; ChangePage still fires when nothing moved.
        if (CurrentIndex - 1 > 0)
        {
            CurrentIndex--;
        }
        SetPageControllerState();
        ChangePage(CurrentIndex);
    }
    /// <summary>
    /// 首页按钮
    /// </summary>
    void FirstBtnClick()
    {
        // Jumping to the first page redraws and notifies even if already there.
        CurrentIndex = 1;
        SetPageControllerState();
        ChangePage(CurrentIndex);
    }
    void preBtnClick()
    {
       
        // The arrow handlers use the same bounded step as the numbered-block handlers.
        if (CurrentIndex- 1 > 0)
        {
            CurrentIndex--;
        }
        SetPageControllerState();
        ChangePage(CurrentIndex);
    }
    void nextBtnClick()
    {

        if (CurrentIndex+1 <= PageCount)
        {
            CurrentIndex++;
        }
        SetPageControllerState();
        ChangePage(CurrentIndex);
    }
    /// <summary>
    /// Redraws in three parts: the arrows from CurrentIndex's position, the jump field text, and
    /// the numbered blocks, whose left side depends on CurrentIndex and right side on pages
    /// remaining.
    /// </summary>
    public void SetPageControllerState() {
        if (this == null) {
            return;
        }
        //第一种形式
        if (CurrentIndex == 1)
        {
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(false);
        }
        else if (CurrentIndex == PageCount)
        {
            nextBtn.gameObject.SetActive(false);
            preBtn.gameObject.SetActive(true);
        }
        else
        {
            nextBtn.gameObject.SetActive(true);
            preBtn.gameObject.SetActive(true);
        }
        jumpPageField.text = CurrentIndex.ToString();
        //第二种形式
        CurrentText.text = CurrentIndex.ToString();
        // Left side, e.g.: page 3 shows 1 2 3 with no ellipsis; page 7 shows 1 … 6 7; page 2 shows
        // the page-before block as "1" instead of the first block. With exactly two pages the
        // page-before block stays hidden.
        if (CurrentIndex == 1)
        {
            FirstBtn.gameObject.SetActive(false);
            Dot1.SetActive(false);
            CurrentPreBtn.gameObject.SetActive(false);
        }
        else if (CurrentIndex == 2)
        {
            FirstBtn.gameObject.SetActive(false);
            Dot1.SetActive(false);
            if (PageCount == 2)
            {
                CurrentPreBtn.gameObject.SetActive(false);
            }
            else
            {
                CurrentPreBtn.gameObject.SetActive(true);
                CurrentPreText.text = "1";
            }
           
        }
        else if (CurrentIndex == 3)
        {
            FirstBtn.gameObject.SetActive(true);
            Dot1.SetActive(false);
            CurrentPreBtn.gameObject.SetActive(true);
            CurrentPreText.text = "2";
        }
        else
        {
            FirstBtn.gameObject.SetActive(true);
            Dot1.SetActive(true);
            CurrentPreBtn.gameObject.SetActive(true);
            CurrentPreText.text =(CurrentIndex-1).ToString();
        }
       
        
        // Right side by pages remaining, e.g. with 10 pages: page 10 shows nothing after it, page
        // 9 shows 10 as the next block, page 8 shows 9 10 without Dot2, page 7 shows 8 … 10. With
        // exactly two pages the next block stays hidden too, leaving only the current block.
        // LastestText is not rewritten here and keeps the value RefreshPageState set.
        if (PageCount - CurrentIndex == 0)
        {
            CurrentNextBtn.gameObject.SetActive(false);
            LastestBtn.gameObject.SetActive(false);
            Dot2.SetActive(false);
            CurrentNextText.text =null;
        }
        else if (PageCount - CurrentIndex == 1)
        {
            if (PageCount == 2)
            {
                CurrentNextBtn.gameObject.SetActive(false);
            }
            else
            {
                CurrentNextBtn.gameObject.SetActive(true);
                CurrentNextText.text = (CurrentIndex+1).ToString();
            }
           
            LastestBtn.gameObject.SetActive(false);
            Dot2.SetActive(false);
        }
        else if (PageCount - CurrentIndex == 2)
        {
            CurrentNextBtn.gameObject.SetActive(true);
            LastestBtn.gameObject.SetActive(true);
            Dot2.SetActive(false);
            CurrentNextText.text = (CurrentIndex + 1).ToString();
        }
        else
        {
            CurrentNextBtn.gameObject.SetActive(true);
            LastestBtn.gameObject.SetActive(true);
            Dot2.SetActive(true);
            CurrentNextText.text =(CurrentIndex + 1).ToString();
        }
        
    }

    // 重置（在打开文件前先使用重置方法，避免遗留数据对下一次打开对影响）
    public void ResetPageControllerState() {
        // 最下方的下一页按钮
        if(nextBtn != null && nextBtn.gameObject != null) {
            // Every reference is null-checked, so unassigned or destroyed controls are skipped;
            // the layout restored is page 1 of a multi-page list, with the next arrow, current
            // block, next block, Dot2 and last block visible.
            nextBtn.gameObject.SetActive(true);
        }
        // 最下方的上一页按钮
        if (preBtn != null && preBtn.gameObject != null) {
            preBtn.gameObject.SetActive(false);
        }
        // 数字块1
        if(FirstBtn != null && FirstBtn.gameObject != null) {
            FirstBtn.gameObject.SetActive(false);
        }
        // （数字块1和2之间的省略号）
        if(Dot1 != null) {
            Dot1.SetActive(false);
        }
        // 数字块2
        if(CurrentPreBtn != null && CurrentPreBtn.gameObject != null) {
            CurrentPreBtn.gameObject.SetActive(false);
        }
        // 中间白色块
        if(CurrentBtn != null && CurrentBtn.gameObject != null) {
            CurrentBtn.gameObject.SetActive(true);
        }
        // 数字块3
        if(CurrentNextBtn != null && CurrentNextBtn.gameObject != null) {
            CurrentNextBtn.gameObject.SetActive(true);
        }
        // 末尾页码
        if(LastestBtn != null && LastestBtn.gameObject != null) {
            LastestBtn.gameObject.SetActive(true);
        }
        // （数字块3和末尾页码之间的省略号）
        if(Dot2 != null) {
            Dot2.SetActive(true);
        }
        // Input输入框（最右侧跳转）
        if(jumpPageField != null && jumpPageField.gameObject != null && jumpPageField.transform.parent != null) {
            jumpPageField.transform.parent.gameObject.SetActive(true);
        }
        // “跳转成功！”字样
        if(breakText != null && breakText.gameObject != null) {
            breakText.gameObject.SetActive(false);
        }
        // 数字块2
        if(CurrentPreText != null) {
            CurrentPreText.text = "1";
        }
        // 中间白色块
        if(CurrentText != null) {
            CurrentText.text = "1";
        }
        // 数字块3
        if(CurrentNextText != null) {
            CurrentNextText.text = "2";
        }
        // 末尾页码
        if(LastestText != null) {
            // The last block's text is cleared; RefreshPageState writes it again for three or more
            // pages.
            LastestText.text = null;
        }
        // 右侧Input输入框
        if(jumpPageField != null) {
            jumpPageField.text = "1";
        }
        // With PageCount at 0 the forward step handlers cannot advance; RefreshPageState supplies
        // the real count and callback.
        PageCount = 0;
        CurrentIndex = 1;
        if(jumpPageField != null) {
            jumpPageField.text = "1";
        }
    }
}
