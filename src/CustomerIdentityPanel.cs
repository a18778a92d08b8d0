/*
 * Lets the user pick a customer identity from clickable tiles and submits it to the server. Init
 * wires each tile in initGame to OnClickGame, which keeps the chosen value in index and the
 * highlight masks in step. Open resets that choice and loginValue, so a caller that needs
 * SetLogingState must call it after Open. The complete button sends index through PCController. On
 * success it closes this panel, passes index to ZFTools.SetCutomerIdentity and opens
 * PersonHomePanel, choosing its mode unless loginValue is 4.
 */
using System.Collections.Generic;
using Ju.Localization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class CustomerIdentityPanel : UIView
{

    public List<GameObject> initGame = new List<GameObject>();
    List<IdentityNode> node = new List<IdentityNode>();
    public Button completeBtn;
    public GameObject tips;
    int index;
    int loginValue = 0;
    public GameObject ContentFirst;
    public GameObject ContentSecond;
    public override void Init()
    {
        tips.SetActive(false); 
          completeBtn.onClick.AddListener(delegate ()
        {
          // index is set only from parsed tile names, so a negative value comes only from a tile
          // whose name is a negative number. That case switches to the second content page instead
          // of submitting.
          if(index < 0){
              //添加店铺信息
              ContentFirst.SetActive(false);
              ContentSecond.SetActive(true);
              return;
          }
          //开启加载中界面
          ZFTools.OpenLoadingPanel("");
          //发送网络信息
          PCController.pcController.personIdentityType(index,(isSuccess,data)=> {
              //关闭加载中界面
              ZFTools.CloseLoadingPanel();
              if (isSuccess && data.IsOperationSuccess)
              {
                  //面板已被销毁或隐藏时不再处理
                  if (this == null || gameObject == null || !gameObject.activeSelf)
                  {
                      return;
                  }
                  
                  Close();
                  //标记客户类型
                  ZFTools.SetCutomerIdentity(index);
                  CustomerIdentity identity = (CustomerIdentity) index;
                  //验证成功 打开个人中心页面
                  UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                  // When loginValue is 4 the home panel opens without SetCivleOrOffice being
                  // called. Otherwise YeZhu and Home map to 0 and every other identity maps to 1.
                  if (loginValue!=4){
                      switch (identity)
                      {
                          case CustomerIdentity.YeZhu:
                          case CustomerIdentity.Home:
                              //打开家装認證
                              UIManger.Instance.OpenPanel<PersonHomePanel>().SetCivleOrOffice(0);
                              break;
                          default:
                              //打开公装認證
                              UIManger.Instance.OpenPanel<PersonHomePanel>().SetCivleOrOffice(1);
                              break;
                      }
                  }
              }
              else
              {
                  PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
                  //上传错误信息
                  PCExampleClass pcClass = new PCExampleClass();
                  pcClass.UploadAppDiagnosisForError("CustomerIdentityPanel - Init ErrorMessage: " + data.ErrorMessage);
              }
          });
        });
        // Every tile needs a child named Mask, which serves as its selection highlight.
        for (int i = 0; i < initGame.Count; i++)
        {
            IdentityNode item = new IdentityNode();
            GameObject mask = initGame[i].transform.Find("Mask").gameObject;
            item.item = initGame[i];
            item.mask = mask;
            node.Add(item);
            EventTriggerListener.Get(initGame[i]).onClick += OnClickGame;
        }
    }

    public void SetLogingState(int loginValue)
    {
        this.loginValue = loginValue;
    }
    /// <summary>
    /// Tile names are identity numbers, and int.Parse throws on a non-numeric name. Clicking the
    /// tile that is already selected changes nothing, while every other tile's mask is hidden. Tile
    /// 10 also shows the tips object.
    /// </summary>
    void OnClickGame(GameObject go)
    {
        int value = int.Parse(go.name);
        if (value == 10)
        {
            tips.gameObject.SetActive(true);
        }
        else
        {
            tips.SetActive(false);
        }
        foreach (var item in node)
        {
            if (item.Index == value)
            {
                if (index != value)
                {
                    item.mask.SetActive(true);
                    completeBtn.interactable = true;
                    index = value;
                }
            }
            else
            {
                item.mask.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Resets to no visible selection with the button disabled, so a tile must be clicked before
    /// submitting.
    /// </summary>
    public override void Open()
    {
        base.Open();
        index = 0;
        loginValue = 0;
        for (int i = 0; i < node.Count; i++)
        {
            node[i].mask.SetActive(false);
        }
        completeBtn.interactable = false;
        ContentFirst.SetActive(true);
        ContentSecond.SetActive(false);
    }
    public override void Close()
    {
        base.Close();
        ContentFirst.SetActive(false);
        ContentSecond.SetActive(false);
    }

    public class IdentityNode
    {
        public GameObject item;
        public GameObject mask;

        /// <summary>
        /// The value is parsed from the tile's name on each read, so renaming a tile changes its
        /// identity value.
        /// </summary>
        public int Index { get { return int.Parse(item.name); } }
    }
}
