/*
 * Turns keyboard input into editor commands each frame. Ctrl+S saves through the top panel, Ctrl+C
 * or Ctrl+D copies, Ctrl+Z and Ctrl+Y undo and redo, and Delete or Backspace deletes; WASD or the
 * arrow keys zoom the 3D camera or pan the 2D plan. Copy and delete pick a target by checking
 * ShareMethods.is3D and then what is selected, in a fixed order of priority. Most actions put a
 * method name into a ChangeType or ChangeLightDto, serialize it to JSON and pass the string to a
 * CUserInterface method; the rest invoke an existing panel button's onClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Newtonsoft.Json;

public class ShortCutKeys : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance being woken; a later instance overwrites it.
    /// </summary>
    public static ShortCutKeys shortCutKeys;
    /// <summary>
    /// Zoom step applied to the 3D camera distance on each frame that a zoom key is held.
    /// </summary>
    private float scaleChangeNum = 0.125f;
    /// <summary>
    /// Lower bound for the camera distance in the zoom-in clamp.
    /// </summary>
    private float camera3DminScaleSize;
    /// <summary>
    /// Upper bound for the camera distance; it is also the slider maximum and is used to turn
    /// distance into a slider value.
    /// </summary>
    private float camera3DmaxScaleSize = 20f;
    public void Awake()
    {
        shortCutKeys = this;
        
    }

    public void Update()
    {


        // The Ctrl branch and the Delete branch exclude each other, so Delete or Backspace does
        // nothing while Ctrl is held. Within Ctrl, only the first matching key in the order S,
        // C/D, Z, Y acts in a frame.
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                TopOpratePanel _panel = UIBaseManger.GetWindow<TopOpratePanel>();
                _panel.saveBtnAction();
            }
            else if (Input.GetKeyDown(KeyCode.C)||Input.GetKeyDown(KeyCode.D))
            {
                // Both keys copy; only the toast text differs.
                if (Input.GetKeyDown(KeyCode.C))
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("Ctrl+C复制");
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("Ctrl+D复制");
                }
                ShortCutCopy();
            }
            else if (Input.GetKeyDown(KeyCode.Z))
            {
                // false means undo and true means redo.
                ShortCutUndoRedo(false);
            }
            else if (Input.GetKeyDown(KeyCode.Y))
            {
                ShortCutUndoRedo(true);
            }
        }
        else if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace))
        {

            // Delete fires only when no UI object is selected or the selected one has no
            // InputField, so editing text in a field does not delete scene objects.
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null || (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() == null))
            {
                // Backspace is also ignored while the number input panel is showing; the Delete
                // key skips that check.
                if (!Input.GetKeyDown(KeyCode.Backspace) || (Input.GetKeyDown(KeyCode.Backspace) && !InputNumberPanel.Instance.gameObject.activeSelf))
                {
                    ShortCutDelete();
                    // Any open pop-up panel is closed after the delete request is issued.
                    UIBaseManger.ClosePopPanel();
                }
            }

        }

        // This check is separate from the Ctrl branch above, so a held S key is also read here in
        // a frame where Ctrl+S is pressed.
        if ((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)
            || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow)))
        {
            // Nothing moves while PanelManger.IsClickOnUGUI is true.
            if (!PanelManger.IsClickOnUGUI)
            {
                if (ShareMethods.is3D)
                {
                    // In 3D only W, S, Up and Down zoom; A, D, Left and Right do nothing. Zoom is
                    // also skipped in render-image mode, while the orbit has a selected object,
                    // and while a ceiling partition is being drawn.
                    if(!GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isInRenderImage
                        && GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().Seletctobj == null
                        && !DrawCeilingPartition.current.isDrawCeilingState && (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S)
                        || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow)))
                    {
                        float tempscaleSize = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
                        // S or Down moves the camera out and wins over W or Up when both are held.
                        // Example: at distance 19.9, 19.9 + 0.125 = 20.025 reaches the maximum, so
                        // the distance becomes exactly 20.
                        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
                        {
                            if (tempscaleSize + scaleChangeNum >= camera3DmaxScaleSize)
                            {
                                tempscaleSize = camera3DmaxScaleSize;
                            }
                            else
                            {
                                tempscaleSize += scaleChangeNum;
                            }
                        }
                        else
                        {
                            // W or Up moves the camera in by the same step, clamped at the lower
                            // bound.
                            if (tempscaleSize - scaleChangeNum <= camera3DminScaleSize)
                            {
                                tempscaleSize = camera3DminScaleSize;
                            }
                            else
                            {
                                tempscaleSize -= scaleChangeNum;
                            }
                        }
                        // Zoom is blocked while a type-0 furniture item without a boDaXian tag is
                        // selected, or while cloud-light editing is active with a selected light
                        // and its data.
                        bool _isSetCloudLight = true;
                        if (DrawWallSizeInfo.current.currentXNT != null
                            && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>() != null
                            && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>().myType == 0
                            && !DrawWallSizeInfo.current.currentXNT.tag.Contains("boDaXian"))
                        {
                            _isSetCloudLight = false;
                        }

                        if (_isSetCloudLight && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOnSelectLightDto != null && CHouse3D.cHouse3D.isSetCloudLight)
                        {
                            _isSetCloudLight = false;
                        }

                        if (_isSetCloudLight)
                        {
                            GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance = tempscaleSize;
                            // The slider shows the inverse of the distance: at distance 5 it gets
                            // 20 - 5 = 15 on a range of 1 to 20, so a larger slider value means a
                            // closer camera.
                            UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(camera3DmaxScaleSize - tempscaleSize, 1, camera3DmaxScaleSize);
                        }

                    }
                }
                else
                {
                    // In 2D, panning is skipped while furniture is being moved and runs only when
                    // isOutBGBorder accepts the current plan scale.
                    if (!DrawRoomScript.drawRoomScript.CheckMoveFurniture())
                    {
                        if (DrawRoomScript.drawRoomScript.isOutBGBorder(DrawRoomScript.drawRoomScript.houseParent.transform.localScale.x, true))
                        {
                            float tempxPos = 0f;
                            // W/Up is checked before S/Down, and A/Left before D/Right, so when
                            // opposite keys are held together the first one wins.
                            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
                            {
                                tempxPos = 1;
                            }
                            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
                            {
                                tempxPos = -1;
                            }

                            float tempyPos = 0f;
                            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                            {
                                tempyPos = -1;
                            }
                            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                            {
                                tempyPos = 1;
                            }




                            // The offset is added to the house's current position. Holding W
                            // therefore moves the plan by (0, -20, 0) every frame. D gives
                            // (-20, 0, 0).
                            Vector3 _tempPos = DrawRoomScript.drawRoomScript.houseParent.transform.localPosition + new Vector3(-20f * tempyPos, -20f * tempxPos, 0f);
                            DrawRoomScript.drawRoomScript.houseParent.transform.localPosition = _tempPos;
                            // The background anchor gets the same position so it stays aligned
                            // with the plan.
                            DrawRoomScript.drawRoomScript.BGanchor.transform.localPosition = _tempPos;
                        }
                    } 
                }
            }
        }
    }
    /// <summary>
    /// Copies the current selection. In 3D a selected light in cloud-light mode comes first, then a
    /// selected item with FurnitureInfo3D; in 2D the target is the selected 2D product.
    /// </summary>
    public void ShortCutCopy()
    {
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.isSetCloudLight && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOnSelectLightDto != null)
            {
                // When the light settings side panel is open, its own copy button is clicked;
                // otherwise the light is first stored in ShareMethods.curClickLight and then the
                // Copy request is sent.
                if (UIBaseManger.GetWindow<RenderImageLightSettingPanel>().RightPanel.activeSelf == true)
                {
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().LightCopybtn.onClick.Invoke();
                }
                else
                {
                    ShareMethods.curClickLight = CHouse3D.cHouse3D.curTapOneSelectLight;
                    ChangeLightWithType("Copy");
                }
            }
            else if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>() != null)
            {

                // myType 0 is sent as a product copy, and every other myType takes the
                // door-and-window route.
                if (DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>().myType == 0)
                {
                    CombineMethod3D("copy_3DProduct", new ChangeType(), false);
                }
                else
                {
                    CombineMethod3D("copy_3DDoorAndWindow", new ChangeType(), true);
                }
            }
        }
        else
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                // Tags other than Furniture, Door, Window and Hole copy nothing.
                switch (DrawLineTo2D.current.currentDrawLine2DProductObj.tag)
                {

                    case "Furniture":
                        CombineMethod("copy_2DProduct", new ChangeType());
                        break;
                    case "Door":
                    case "Window":
                    case "Hole":
                        CombineMethod("copy_2DDoorAndWindow", new ChangeType());
                        break;
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// In 3D, deletes using the same light-then-item priority as ShortCutCopy, then falls back to
    /// the tiJiaoXian and yaoXian panels and ceiling partitions. In 2D the order is the selected
    /// product, then a wall, then an active floor.
    /// </summary>
    public void ShortCutDelete()
    {
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.isSetCloudLight && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOnSelectLightDto != null)
            {
                if (UIBaseManger.GetWindow<RenderImageLightSettingPanel>().RightPanel.activeSelf == true)
                {
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().LightDeleteBtn.onClick.Invoke();
                }
                else
                {
                    ShareMethods.curClickLight = CHouse3D.cHouse3D.curTapOneSelectLight;
                    ChangeLightWithType("Delete");
                }
            }
            else if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>() != null)
            {

                if (DrawWallSizeInfo.current.currentXNT.GetComponent<FurnitureInfo3D>().myType == 0)
                {
                    if (DrawWallSizeInfo.current.currentXNT.tag.Contains("boDaXian"))
                    {
                        // A boDaXian item deletes the whole line, but only after the user confirms
                        // in the dialog.
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除整条波打线?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) =>
                        {
                            if (n)
                            {
                                ChangeType _changeType = new ChangeType();
                                _changeType.methodType = "deleteBoDaXian";
                                string _changeInfo = JsonConvert.SerializeObject(_changeType);
                                // currentXNT is read when the user confirms, not when the key was
                                // pressed, so changing the selection while the dialog is open
                                // changes what gets deleted.
                                CHouse3D.cHouse3D.currentChooseProduct = DrawWallSizeInfo.current.currentXNT;
                                CUserInterface.userInterface.fnModifyProduce3D(_changeInfo);
                            }

                        });
                    }
                    else
                    {
                        CombineMethod3D("delete_3DProduct", new ChangeType(), false);
                    }
                }
                else
                {
                    CombineMethod3D("delete_3DDoorAndWindow", new ChangeType(), true);
                }
            }
            else
            {
                // When neither a light nor an item with FurnitureInfo3D is selected, the
                // tiJiaoXian panel is checked before the yaoXian panel, and the open one's delete
                // button is clicked.
                if (UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().gameObject.activeSelf)
                {
                    UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().delBtn.onClick.Invoke();
                }
                else if (UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().gameObject.activeSelf)
                {
                    UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().delBtn.onClick.Invoke();
                }
                else
                {
                    // Only objects whose tag contains CeilingPartitionFloor are deleted here; each
                    // is made the current ceiling object before the delete call.
                    if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.tag.Contains("CeilingPartitionFloor"))
                    {
                        DrawCeilingPartition.current.currentChooseCeilingObj = DrawWallSizeInfo.current.currentXNT;
                        CUserInterface.userInterface.fnDeleteDrawCeilingPartition();
                    }
                }

            }
        }
        else
        {
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                switch (DrawLineTo2D.current.currentDrawLine2DProductObj.tag)
                {

                    case "Furniture":
                        CombineMethod("delete_2DProduct", new ChangeType());
                        break;
                    case "Door":
                    case "Window":
                    case "Hole":
                        CombineMethod("delete_2DDoorAndWindow", new ChangeType());
                        break;
                    default:
                        break;
                }
            }
            else if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
            {
                CombineMethod("delete_WallAndPoint", new ChangeType());
            }
            else if (DrawRoomScript.drawRoomScript.currentChooseFloor != null && DrawRoomScript.drawRoomScript.currentChooseFloor.activeSelf)
            {
                // The floor object's name is used as the room GUID; if the lookup returns null, no
                // dialog opens.
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(DrawRoomScript.drawRoomScript.currentChooseFloor.name);
                if (_room != null)
                {
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该房间?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) =>
                   {
                       if (n)
                       {
                           // After confirmation, the current room must be a GameObject whose name
                           // contains the room GUID. If it is not, the floor object for that GUID
                           // is looked up and made current, and a failed lookup ends with a tip.
                           if (DrawRoomScript.drawRoomScript.currentChooseRoom == null ||
                                   !DrawRoomScript.drawRoomScript.currentChooseRoom.name.Contains(_room.gUID))
                           {
                               GameObject _cgo = ShareMethods.GetFloorGObj(_room.gUID);
                               if (_cgo != null)
                               {
                                   DrawRoomScript.drawRoomScript.currentChooseRoom = _cgo;
                               }
                               else
                               {
                                   AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("房间获取失败，请重新选择"), 2.5f);
                                   return;
                               }
                           }

                           // The check is repeated so that delete_Room is sent only when the
                           // current room matches the GUID.
                           if (DrawRoomScript.drawRoomScript.currentChooseRoom != null &&
                                   DrawRoomScript.drawRoomScript.currentChooseRoom.name.Contains(_room.gUID))
                           {
                               CombineMethod("delete_Room", new ChangeType());
                           }
                           else
                           {
                               AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("房间获取失败，请重新选择"), 2.5f);
                           }
                       }
                   });
                }
            }
        }
    }

    /// <summary>
    /// 组装要发送的方法
    /// </summary>
    /// <param name="method"></param>
    private void CombineMethod(string method, ChangeType ctype)
    {
        // methodType is written onto the passed object, which is then serialized whole and sent to
        // the 2D handler.
        ctype.methodType = method;
        string _changeinfo = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce2D(_changeinfo);
    }
    private void CombineMethod3D(string method, ChangeType ctype, bool IsDoorWinHole = false)
    {
        ctype.methodType = method;
        string _changeinfo = JsonConvert.SerializeObject(ctype);
        // IsDoorWinHole picks the door-and-window handler; otherwise the product handler gets the
        // same JSON.
        if (IsDoorWinHole)
        {
            CUserInterface.userInterface.fnModifyDoorAndWindow3D(_changeinfo);
        }
        else
        {
            CUserInterface.userInterface.fnModifyProduce3D(_changeinfo);
        }
    }
    private void ChangeLightWithType(string type)
    {
        // type is the literal "Copy" or "Delete", as passed by the callers in this class.
        ChangeLightDto _c = new ChangeLightDto();
        _c.ChangeType = type;
        string _changeinfo = JsonConvert.SerializeObject(_c);
        CUserInterface.userInterface.fnChangeLight(_changeinfo);
    }
    /// <summary>
    /// Redo clicks the next button and undo clicks the last button, choosing the 3D or 2D pair from
    /// ShareMethods.is3D at the time of the call.
    /// </summary>
    public void ShortCutUndoRedo(bool IsRedo)
    {
        bool _is3D = ShareMethods.is3D;
        if (IsRedo)
        {
            if (_is3D)
            {
                UIBaseManger.GetWindow<TopOpratePanel>()._3dNextBtn.onClick.Invoke();
            }
            else
            {
                UIBaseManger.GetWindow<TopOpratePanel>().nextBtn.onClick.Invoke();
            }
        }
        else
        {
            if (_is3D)
            {
                UIBaseManger.GetWindow<TopOpratePanel>()._3dLastBtn.onClick.Invoke();
            }
            else
            {
                UIBaseManger.GetWindow<TopOpratePanel>().lastBtn.onClick.Invoke();
            }
        }
    }
}
