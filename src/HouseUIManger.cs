/*
 * Keeps one reachable instance of the house UI and builds its panels on demand. Awake stores the
 * instance in a static field and makes the parent canvas scale by height. Each panel property
 * instantiates its prefab on first read, initializes it and caches the component, so later reads
 * reuse it. Most panels go under parent; the measure panel goes under rightParent. State shows or
 * hides this manager's own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class HouseUIManger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. If several managers exist, Instance returns the last one awakened.
    /// </summary>
    private static HouseUIManger instance;
    private CanvasScaler canvasScaler;
    public Transform parent;
    public Transform rightParent;
    private const string parentName = "PCCanvas";
    #region 变量
    //绘制方式
    private DrawWayPanel drawWay;
    private DrawWayPanel drawWay_iPad;
    [SerializeField]
    private GameObject drawObj;
    [SerializeField]
    private GameObject drawObj_iPad;
    //户型检索
    private HouseTypeSearchPanel houseTypeSearch;
    [SerializeField]
    private GameObject houseTypeObj;
    [SerializeField]
    private GameObject houseTypeObj_PC;
    //户型结果
    private HouseSearchResultPanel houseResult;
    [SerializeField]
    private GameObject houseResultObj;
    [SerializeField]
    private GameObject houseResultObj_PC;

    //地面板UI
    private ChangeMatPadPanel miniMatePanel;
    [SerializeField]
    private GameObject miniMatObj;
    //节点板UI
    private ChangeMatNodePadPanel miniMatNodePanel;
    [SerializeField]
    private GameObject miniMatNodeObj;
    //测量UI
    private ClickMeasurPanel measurePanel;
    [SerializeField]
    private GameObject measureObj;

    #endregion
    public static HouseUIManger Instance { get { return instance; } }
    /// <summary>
    /// Reading gives activeSelf, so an object hidden only through an inactive parent still reads
    /// true.
    /// </summary>
    public bool State
    {
        get
        {
            return this.gameObject.activeSelf;
        }
        set
        {
            if (this.gameObject != null)
                this.gameObject.SetActive(value);
        }
    }
    void Awake()
    {
        instance = this;
        // parent must hold a CanvasScaler. A match value of 1 scales the UI by screen height only.
        canvasScaler = parent.GetComponent<CanvasScaler>();
        canvasScaler.matchWidthOrHeight = 1;
    }

    #region 属性
    public DrawWayPanel DrawWay
    {
        get
        {
            // Unity's null check is also true once the panel's object has been destroyed, so a
            // destroyed panel is rebuilt on the next read.
            if (drawWay == null)
            {
                GameObject go = GameObject.Instantiate<GameObject>(drawObj, parent);
                drawWay = go.GetComponent<DrawWayPanel>();
                drawWay.Initialize();
            }
            return drawWay;
        }
        // Assigning null clears the cache, so the next read instantiates a fresh panel. Assigning
        // another panel makes reads return that panel instead.
        set { drawWay = value; }
    }
    /// <summary>
    /// Follows the DrawWay pattern with its own prefab and cache, so both draw-way panels can exist
    /// at once.
    /// </summary>
    public DrawWayPanel DrawWay_iPad
    {
        get
        {
            if (drawWay_iPad == null)
            {
                GameObject go = GameObject.Instantiate<GameObject>(drawObj_iPad, parent);
                drawWay_iPad = go.GetComponent<DrawWayPanel>();
                drawWay_iPad.Initialize();
            }
            return drawWay_iPad;
        }
        set { drawWay_iPad = value; }
    }
    public HouseTypeSearchPanel HouseTypeSearch
    {
        get
        {
            if (houseTypeSearch == null)
            {
                // Built from houseTypeObj_PC. With no setter, only destroying the panel makes this
                // getter build a new one.
                GameObject go = GameObject.Instantiate<GameObject>(houseTypeObj_PC, parent);
                houseTypeSearch = go.GetComponent<HouseTypeSearchPanel>();
                houseTypeSearch.Initialize();
            }
            return houseTypeSearch;
        }

    }
    public HouseSearchResultPanel HouseResult
    {
        get
        {
            if (houseResult == null)
            {
                // Built from houseResultObj_PC. As with the search panel, the cache is reset only
                // by destruction.
                GameObject go = GameObject.Instantiate<GameObject>(houseResultObj_PC, parent);
                houseResult = go.GetComponent<HouseSearchResultPanel>();
                houseResult.Initialize();
            }
            return houseResult;
        }

    }
    public ChangeMatPadPanel MiniMatPanel
    {
        get
        {
            if (miniMatePanel == null)
            {
                GameObject go = GameObject.Instantiate<GameObject>(miniMatObj, parent);
                miniMatePanel = go.GetComponent<ChangeMatPadPanel>();
                miniMatePanel.Initialize();
            }
            return miniMatePanel;
        }
    }
    public ChangeMatNodePadPanel MiniMatNodePanel
    {
        get
        {
            if (miniMatNodePanel == null)
            {
                GameObject go = GameObject.Instantiate<GameObject>(miniMatNodeObj, parent);
                miniMatNodePanel = go.GetComponent<ChangeMatNodePadPanel>();
                miniMatNodePanel.Initialize();
            }
            return miniMatNodePanel;
        }
    }

    public ClickMeasurPanel MeaasurePanel
    {
        get
        {
            if (measurePanel == null)
            {
                // Parented under rightParent, not parent. Because Close follows Init, the first
                // read returns a closed panel.
                GameObject go = GameObject.Instantiate<GameObject>(measureObj, rightParent);
                measurePanel = go.GetComponent<ClickMeasurPanel>();
                measurePanel.Init();
                measurePanel.Close();
            }
            return measurePanel;
        }
    }
    #endregion

    /// <summary>
    /// Maps a name to the first GameObject registered under it.
    /// </summary>
    private Dictionary<string, GameObject> list = new Dictionary<string, GameObject>();
    private void Add(string name, GameObject game)
    {
        // A name already present keeps its first object; later Adds with that name are ignored.
        if (!list.ContainsKey(name))
        {
            list[name] = game;
        }
    }
}
