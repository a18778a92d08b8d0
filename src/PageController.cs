/*
 * Tracks a total page count and a 1-based current page, hides the previous or next button when
 * there is nowhere to go that way, and reports the page after each click through
 * PageChangCallBack. Awake wires both buttons, and setMaxPageCount supplies the count and starting
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PageController : MonoBehaviour {
    [SerializeField]
    private Button m_PreviousBtn;
    [SerializeField]
    public Button m_NextBtn;
    public UnityAction<int> PageChangCallBack;
    private int pageCount = 0;//页码总量
    private int currentPage = 0;//当前页码
    public int m_PageCount {
        get {
            return pageCount;
        }
        private set {
            pageCount = value;
        }
    }
    public int m_CurrentPage {
        get {
            return currentPage;
        }
        private set {
            // Every assignment, including the ++ and -- in the click handlers, reruns
            // CaculateValue, so button visibility follows the stored page.
            currentPage = value;
            CaculateValue(value);
        }
    }
    /// <summary>
    /// A count of 0 or 1 hides both buttons whatever the page; otherwise, with 5 pages, page 1
    /// shows only next, page 5 only previous, and page 3 both.
    /// </summary>
    private void CaculateValue(int value) {
       
        if (m_PageCount<=1) {
            SetState(false, false);
            return;
        }
        else if(value <= 1) {
            SetState(false, true);
            return;
        }
        else if(value >= m_PageCount) {
            SetState(true,false);
            return;
        }
        SetState(true, true);
    }
    private void SetState(bool preState,bool nextState) {
        m_PreviousBtn.gameObject.SetActive(preState);
        m_NextBtn.gameObject.SetActive(nextState);
    }
    private void  Awake() {
        m_PreviousBtn.onClick.AddListener(PreviouseBtn);
        m_NextBtn.onClick.AddListener(NextBtn);
    }

    private void PreviouseBtn() {
        // Clamps at page 1, e.g. page 2 goes to 1; the callback fires after the page is stored.
        if(m_CurrentPage-1<=1) {
            m_CurrentPage = 1;
        }
        else {
            m_CurrentPage--;
        }
        if(PageChangCallBack!=null) {
            PageChangCallBack(m_CurrentPage);
        }
    }
    private void NextBtn() {
        // Clamps at the last page, e.g. with 5 pages page 4 goes to 5.
        if(m_CurrentPage + 1 >= m_PageCount) {
            m_CurrentPage = m_PageCount;
        }
        else {
            m_CurrentPage++;
        }
        if(PageChangCallBack!=null) {
            PageChangCallBack(m_CurrentPage);
        }
    }

    // 设置当前最大页码
    public void setMaxPageCount (int maxPageCount,int pageIndex) {
        // The count is stored first because the current-page setter reads it to choose which
        // buttons to show.
        m_PageCount = maxPageCount;
        m_CurrentPage = pageIndex;
    }
    // 获得到第几页
    public string GetPageCount {
        get {
            // With 5 pages this gives "/5" followed by the text looked up by key; page 3 of 5 in
            // the next property gives "3/5".
            return string.Format("/{0}{1}", m_PageCount, MultilingualController.GetLocalizationStringByKey("页"));
        }
    }
    // 获得当前页的第几页
    public string GetCurrentPageByCount {
        get {
            return string.Format("{0}/{1}", m_CurrentPage , m_PageCount);
        }
    }
}
