/*
 * Shows a panel for choosing a light package for the render image or video panel. On open it hides
 * all existing option items and loads package data from a JSON resource. Which resource is used
 * depends on JsonValue, and which list is used depends on the user's company range. It then reuses
 * or creates one toggle per displayed package and switches on the first active one. Confirming
 * sends the chosen package to CUserInterface and tells the active render panel to build it. It
 * then opens the light settings panel and closes this one.
 */
using AsposeModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RenderCreateLightPanel : UIBase
{
    public Button CloseBtn;
    public Button ConfirmBtn;
    public Transform LightTrans;
    public GameObject ImageSelectPrefab;
    public GameObject RenderImagePanelObj;
    public GameObject RenderVideoPanelObj;
    /// <summary>
    /// Holds the type of the package whose toggle was last switched on; ConfirmLight sends it.
    /// </summary>
    public RenderLightPackage OnSelectPackage=0;
    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            Close();
        });
        ConfirmBtn.onClick.AddListener(() =>
        {
            ConfirmLight();
        });
    }
    public override void Open(string str)
    {
        base.Open(str);
        CreateLightPrefab();
    }
    public void CreateLightPrefab()
    {
        // Hides every item first, so only packages in the current data are reactivated below.
        for (int i = 0; i < LightTrans.childCount; i++)
        {
            if (LightTrans.GetChild(i) != null)
            {
                LightTrans.GetChild(i).gameObject.SetActive(false);
            }
        }
        string Path = "Share/LightPackageJson_V2";
        if (JsonValue == "BirdView")
        {
            Path = "Share/LightPackageJson_V2_BirdView";
        }
        LightPackageData _LightPackage = JsonConvert.DeserializeObject<LightPackageData>(Resources.Load<TextAsset>(Path).text);
        List<lightpackage> data = new List<lightpackage>();
        // With any other range value, data starts empty and holds only the empty packages.
        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            data = _LightPackage.OfficeLightPackage;
        }
        else if(DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
        {
            data = _LightPackage.HomeLightPackage;
        }
        data.AddRange(_LightPackage.EmptyLightPackage);
        // When the image panel is inactive, only the four CVRender normal/handle types are kept.
        if (!UIBaseManger.GetWindow<RenderImagePanel>().gameObject.activeSelf )
        {
            // Iterates backwards so RemoveAt does not shift items that are still to be checked.
            for (int i = data.Count - 1; i >= 0; i--)
            {
                lightpackage _lightpackage = data[i];
                if (_lightpackage.RenderlighType != RenderLightPackage.CVRenderNormal && _lightpackage.RenderlighType != RenderLightPackage.CVRenderNormalGamma22 && _lightpackage.RenderlighType != RenderLightPackage.CVRenderHandle && _lightpackage.RenderlighType != RenderLightPackage.CVRenderHandleGamma22)
                {
                    data.RemoveAt(i);
                }
            }
        }
        foreach (lightpackage _lightpackage in data)
        {
            RenderImageItemNode light_Node;
            // Packages with Display 0 are neither created nor reactivated, so they stay hidden.
            if (_lightpackage.Display == 0)
                continue;
            // The package name doubles as the child's object name, so items are created once and
            // reused on later openings.
            if (LightTrans.Find(_lightpackage.Name) == null)
            {
                GameObject _Light = Instantiate(ImageSelectPrefab, LightTrans);
                light_Node = _Light.GetComponent<RenderImageItemNode>();
                _Light.name = _lightpackage.Name;
                light_Node.Text.text = MultilingualController.GetLocalizationStringByKey(_lightpackage.Name);
                string imageName = _lightpackage.MainImageName;
                #region 主图设置
                if (!string.IsNullOrEmpty(imageName))
                {
                    // Drops the last four characters, the file extension, before loading the
                    // sprite by name.
                    string removeimageName = imageName.Remove(imageName.Length - 4, 4);
                    light_Node.Image.sprite = ZFTools.LoadSprite(removeimageName, "3D/灯光套餐主图");
                    if(removeimageName == "空白")
                    {
                        light_Node.Image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 120);
                    }
                } 
                #endregion
                light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();
                // The listener is only attached when the item is created; a reused item keeps the
                // listener it already has.
                light_Node.Toggle.onValueChanged.AddListener((a) =>
                {
                    if (light_Node.Toggle.isOn)
                    {
                        OnSelectPackage = _lightpackage.RenderlighType;
                    }
                });
            }
            else
            {
                LightTrans.Find(_lightpackage.Name).gameObject.SetActive(true);
            }
        }
        // Turning on the first active item sets OnSelectPackage through its listener; return stops
        // after that one.
        if (LightTrans.childCount > 0)
        {
            for (int i = 0; i < LightTrans.childCount; i++)
            {
                if (LightTrans.GetChild(i).gameObject.activeSelf && LightTrans.GetChild(i).GetComponent<RenderImageItemNode>()!=null)
                {
                    LightTrans.GetChild(i).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                    return;
                }
            }
        }
    }
    public void ConfirmLight()
    {
        // The image panel is checked first; if neither panel is active, only the settings panel is
        // opened and this panel closes.
        if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject.activeSelf)
        {
            if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
            }
            // The enum is sent as its integer value in text form, e.g. a value of 3 becomes "3".
            CUserInterface.userInterface.fnCreateCustomLightPackage(Convert.ToInt32(OnSelectPackage).ToString());
            UIBaseManger.GetWindow<RenderImagePanel>().CreateLighPackage(true);
            RenderImagePanelObj.SetActive(false);
        }
        else if (UIBaseManger.GetWindow<RenderVideoPanel>().gameObject.activeSelf)
        {
            CUserInterface.userInterface.fnCreateCustomLightPackage(Convert.ToInt32(OnSelectPackage).ToString());
            UIBaseManger.GetWindow<RenderVideoPanel>().CreateLighPackage(true);
            RenderVideoPanelObj.SetActive(false);
        }
        UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
        Close();
    }
    public override void Close()
    {
        // Re-enables pinch input on the 3D camera when it is active.
        if(GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject.activeSelf)
        {
            GlobalObject.camera3D.GetComponent<PinchRecognizer>().enabled = true;
        }
        // Closes through the appear/disappear animation component rather than calling base.Close.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
