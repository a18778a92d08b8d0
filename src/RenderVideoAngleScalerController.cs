/*
 * Runs one circular dial whose role is picked by type. A press or drag projects the pointer onto
 * the dial's rim and turns that point into an angle, which sets the 3D orbit camera's yaw or pitch
 * or moves the sun object around or above the current room. OnEnable caches the room centre and a
 * default sun point for the sun dials and arms auto-following, which lets a pitch dial track the
 * camera in FixedUpdate. A drag turns following and the orbit's smoothMotion off; OnEndDrag turns
 * them back on and stores the sun position in the room's sunDto, which setHanderPositionBySun
 * reads back.
 */
using DestMath;
using DG.Tweening;
using dilitech.api;
using dilitech.proto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
public class RenderVideoAngleScalerController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler {
    public int type = 0;// 0、水平视角控制器 1、垂直视角控制器 2、太阳光左右方向 3、太阳光上下距离 
    bool autoSetIdealYaw = false;
    bool autoSetIdealPitch = false;

    /// <summary>
    /// Room state cached by OnEnable for types 2 and 3, with plane positions kept as x,z pairs and
    /// sun coordinates multiplied by ShareMethods.exceptNum; it keeps its defaults when no room is
    /// found.
    /// </summary>
    RoomDto curRoom = null;
    float curRoomMaxRadius = 0f;
    Vector2 roomCenterV2 = Vector2.zero;
    Vector2 sunDefV2 = Vector2.zero;
    Vector2 curSunV2 = Vector2.zero;
    float sunDefDistance = 0;


    public int myAngle = 0;//当前角度


    public int fov = 90;//视角



    /// <summary>
    /// 图片视角
    /// </summary>
    public GameObject cameraImage;
    public GameObject fovImage;
    public RenderVideoCamera2dAncDrag DragCam;

    [SerializeField]
    private RectTransform m_Hander;
    public RectTransform Hander {
        get { return m_Hander; }
        set { m_Hander = value; }
    }

    float _Radius;
    bool isfocus = false;
    public float Radius {
        // The dial radius is half the width of rectTransform's rect, or 1 when rectTransform is
        // not assigned.
        get {
            if (this.rectTransform) {
                return rectTransform.rect.width / 2;
            }
            return 1;

        }
        set {
            _Radius = value;
        }
    }


    public void changeFocus(bool isTrue) {
        isfocus = isTrue;
    }



    public void Drag(PointerEventData eventData) {
        if (isfocus)
            return;
        setPos(eventData);

    }



    public RectTransform rectTransform;
    public Vector2 lastPos;
    public Transform setpoint;


    /// <summary>
    /// Only a type 1 dial acts here: while armed, and while the video panel's orbit camera reports
    /// onDragCamera, the handle is moved to match the camera's IdealPitch on each physics step.
    /// </summary>
    public void FixedUpdate() {
        //自动设置垂直角度


        if (type == 1) {
            if (autoSetIdealPitch) {
                if (UIBaseManger.GetWindow<RenderVideoPanel>() != null && UIBaseManger.GetWindow<RenderVideoPanel>().Camera3dTBorbit != null) {
                    if (UIBaseManger.GetWindow<RenderVideoPanel>().Camera3dTBorbit.onDragCamera) {
                        setHanderPositionByIdealPitch();
                    }
                }
            }

        }


    }

    private void OnEnable() {
        if (type == 2 || type == 3) {
            //左右方向 上下方向计算
            if (ShareMethods.shareMethods != null) {
                curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

                if (curRoom != null) {

                    roomCenterV2 = ShareMethods.GetRoomCenter(curRoom, out curRoomMaxRadius);

               
                    // The room's max radius divided by exceptNum is rounded down to a multiple of
                    // 15, then 15 is added: 37 gives 30 + 15 = 45, and exactly 30 also gives 45.
                    sunDefDistance = (int)(curRoomMaxRadius / ShareMethods.exceptNum / 15) * 15 + 15;


                    // The default sun point lies on the +x side of the room centre at that
                    // distance times exceptNum; type 2 rotates it, and type 3 measures angles
                    // against it.
                    sunDefV2 = new Vector2(roomCenterV2.x + sunDefDistance * ShareMethods.exceptNum, roomCenterV2.y);
                    curSunV2 = new Vector2(GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum);
                }
            }
        }
        
        // Following is re-armed on every enable, and a type 3 dial then places its handle from the
        // room's stored sun height.
        openAutoSet();
        setHanderPositionBySun();

    }

    private void OnDisable() {
        closeAutoSet();
    }

    void openAutoSet() {
        if (type == 0) {
            autoSetIdealYaw = true;
            autoSetIdealPitch = false;
        } else if (type == 1) {
            autoSetIdealYaw = false;
            autoSetIdealPitch = true;
        }
    }

    void closeAutoSet() {
        autoSetIdealYaw = false;
        autoSetIdealPitch = false;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        closeAutoSet();
        // Following is closed first so FixedUpdate does not move the handle while the pointer
        // holds it; smoothMotion stays off until OnEndDrag.
        GlobalObject.camera3D.GetComponent<TBOrbit>().smoothMotion = false;
    }

    public void OnDrag(PointerEventData eventData) {
        Drag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData) {
        GlobalObject.camera3D.GetComponent<TBOrbit>().smoothMotion = true;
        openAutoSet();

        if (type == 2 || type == 3) {
            if (curRoom != null) {
                if (curRoom.sunDto!=null) {
                    // The position is stored as the string "x_z" in exceptNum-scaled units and the
                    // height as y × exceptNum × furnitureScale; setHanderPositionBySun splits on
                    // '_' and divides by the same two factors.
                    curRoom.sunDto.coordinate = (GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                    curRoom.sunDto.marginFloor = GlobalObject.taiYang.transform.localPosition.y * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Pressing a type 0 dial whose DragCam is not the right panel's current one refreshes that
        // camera and hands it to the right panel; the press is then applied as a drag, so a click
        // moves the handle straight there.
        if (type == 0) {
            if (UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.curDragCam != DragCam) {

                DragCam.RefreshCam();
                UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.SetRightPanel(DragCam);
            }        }

        Drag(eventData);
    }

    public void setPosByFocusPointAndHeight(UnityEngine.Vector3 focusPosition, int focusHeight,UnityEngine.Vector2 focusV2, UnityEngine.Vector3 cameraV3) {

        Vector2 out2 = new Vector2();

        // focusPosition is used as a screen point and projected onto the rim the same way setPos
        // projects the pointer.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, focusPosition, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out out2);

        Vector2 dir = (out2 - rectTransform.anchoredPosition).normalized;;
        // The unit direction scaled by Radius lands on the rim; a point at the centre normalizes
        // to the zero vector and stays at the centre.
        out2 = rectTransform.anchoredPosition + Vector2.Scale(dir, new Vector2(Radius, Radius));

        myAngle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(rectTransform.localPosition, out2);



        // This equals 90 + myAngle, the same rotation setUIAngleAndFovByIdealYaw gets back from
        // IdealYaw = 270 - myAngle: myAngle 30 gives 120 by both routes.
        int _zAngle = 360 - (270 - myAngle);
        Hander.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _zAngle));

        DragCam.angle = myAngle;
        DragCam.RefreshVec();
        if (cameraImage != null) {
            cameraImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _zAngle));
            Hander.transform.position = cameraImage.transform.GetChild(0).position;
        }

        if (fovImage != null) {
            // The fov wedge is turned half the fov past the handle and filled to fov/360 of a
            // circle: fov 90 turns it 45° further and fills a quarter.
            fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _zAngle + DragCam.fov / 2));
            fovImage.GetComponent<Image>().fillAmount = (DragCam.fov / 360f);
        }


        // The angle is measured between straight down and the camera-to-focus direction, whose
        // height is focusHeight divided by 1000; a level line gives VerAngle 90 - 90 = 0, and a
        // line straight down gives 90.
        float cAngle = Vector3.Angle(new UnityEngine.Vector3(focusV2.x, focusHeight / 1000f, focusV2.y) - cameraV3, Vector3.down);

        DragCam.VerAngle = (int)(90 - cAngle);
    }

    public void setPos(PointerEventData eventData) {
        if (Hander) {
            if (GameObject.Find("PCCanvas") == null) {
                return;
            }
            Vector2 out2 = new Vector2();

            
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out out2);

            Vector2 dir = (out2 - rectTransform.anchoredPosition).normalized;
            out2 = rectTransform.anchoredPosition + Vector2.Scale(dir, new Vector2(Radius, Radius));

            myAngle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(rectTransform.localPosition, out2);
            // Type 1 accepts only angles of 180 or more, and type 3 only 275 to 365; other
            // positions return before the handle or any target changes.
            if (type == 1) {
                if (myAngle < 180)
                    return;
            } else if (type == 3) {
                if (myAngle < 275 || myAngle > 365)
                    return;
            }



            Hander.anchoredPosition = out2;
            lastPos = out2;

            if (type == 0) {
                // The yaw target is 270 - myAngle, so myAngle 90 gives IdealYaw 180; the UI
                // rotation is then derived back from that yaw.
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 270 - myAngle;

                setUIAngleAndFovByIdealYaw();
            } else if (type == 1) {
                // Pitch is myAngle - 270, so the accepted range starts at -90 and myAngle 300
                // gives 30; isInput is false because the pointer has already placed the handle.
                setHanderPositionByIdealPitchAngle(myAngle - 270, false);
            } else if (type == 2) {
                // The sun goes round the room centre to the dial angle, on the default sun's
                // circle, at the height it has.
                Vector2 curSun2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(roomCenterV2, sunDefV2, myAngle);
                GlobalObject.taiYang.transform.localPosition = new Vector3(curSun2.x / ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.y, curSun2.y / ShareMethods.exceptNum);
            } else if (type == 3) {
                Vector2 curSun2 = new Vector2(GlobalObject.taiYang.transform.localPosition.x * ShareMethods.exceptNum, GlobalObject.taiYang.transform.localPosition.z * ShareMethods.exceptNum);
                float taiyangRoomCenterToCurAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(roomCenterV2, sunDefV2, curSun2);//默认点夹角


                // The angle from the default point is unsigned, so which side of the room centre's
                // x axis the sun is on decides its direction, and the full circle can be told apart.
                if ((curSun2 - roomCenterV2).y < 0)//判断是上下面了 0度到-15的时候

                {
                    // Folding by side turns an unsigned 30° into 150 below the centre and 210
                    // above; adding 180 next rotates the default point by 330 or 390.
                    taiyangRoomCenterToCurAngle = 180 - taiyangRoomCenterToCurAngle;
                }
                else
                {
                    taiyangRoomCenterToCurAngle = 180 + taiyangRoomCenterToCurAngle;
                }

                curSun2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(roomCenterV2, sunDefV2, taiyangRoomCenterToCurAngle + 180);//当前角度下 点的距离坐标xz y是距离

                Vector3 roomCenterV3 = new Vector3(roomCenterV2.x, 0, roomCenterV2.y);
                Vector3 curSunV3 = new Vector3(curSun2.x, 0, curSun2.y);
                // The target sits above the room centre at a height equal to the sun's horizontal
                // distance from it, so the sun moves on a straight line from its ground-level ring
                // point toward it.
                Vector3 disCenterToCurV3 = new Vector3(roomCenterV2.x, Vector2.Distance(roomCenterV2, curSun2), roomCenterV2.y);

                float disRate = 0f;


                // myAngle 315 gives 0.5, which is halfway along that line, and 360 gives 0, the
                // ring point at height 0; over the accepted 275 to 365 the value runs from about
                // 0.94 down to about -0.06.
                disRate = (360 - myAngle) / 90f;

                Vector3 newPos = Vector3.MoveTowards(curSunV3, disCenterToCurV3, Vector3.Distance(curSunV3, disCenterToCurV3) * disRate);

                GlobalObject.taiYang.transform.localPosition = newPos / ShareMethods.exceptNum;
            }


        }
    }

    public void setHanderPositionByIdealYaw() {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null) {
            // The dial angle is 360 - IdealYaw; a fixed start point is rotated about a fixed
            // centre by that angle to place the handle in local space.
            int idealYaw = (int)(360 - GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw);

            Vector2 out2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(-0.4f, 0),new Vector2(-1.2f,50), idealYaw);

            Hander.transform.localPosition = out2;
            setUIAngleAndFovByIdealYaw();
        }

    }
    /// <summary>
    /// 通过暗云转的水平角度和要设置的 角度设置UI上点的位置
    /// </summary>
    public void setUIAngleAndFovByIdealYaw() {



        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null) {
            // The rotation is 360 - IdealYaw (IdealYaw 180 gives 180), DragCam.angle takes
            // myAngle, and the fov comes from the right panel's slider truncated to an int.
            int idealYaw = (int)(360 - GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw);

            Hander.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealYaw));

            int tempFov = (int)UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.CameraFovSlider.value;

            DragCam.angle = myAngle;
            DragCam.fov = tempFov;
            DragCam.RefreshVec();
            if (cameraImage != null) {
                cameraImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealYaw));
            }


            if (fovImage != null) {
                fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealYaw + tempFov / 2));
                fovImage.GetComponent<Image>().fillAmount = tempFov / 360f;
            }
        }
    }

    public void setUIAngleAndFovByData() {
        // Uses the stored myAngle and fov fields instead of the camera or slider, with the same 90
        // + myAngle rotation as the other paths.
        int curAngle = 90 + myAngle;

        if (Hander != null) {
            if (GameObject.Find("PCCanvas") == null) {
                return;
            }            Vector2 out2 = new Vector2();

           
            if (cameraImage != null) {
               

                cameraImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, curAngle));

                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, setpoint.transform.position, GameObject.Find("PCCanvas").GetComponent<Canvas>().worldCamera, out out2);

                Vector2 dir = (out2 - rectTransform.anchoredPosition).normalized;
                out2 = rectTransform.anchoredPosition + Vector2.Scale(dir, new Vector2(Radius, Radius));


                Hander.anchoredPosition = out2;
                Hander.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, curAngle));
            }


        }

        if (fovImage != null) {
            fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, curAngle + fov / 2));
            fovImage.GetComponent<Image>().fillAmount = fov / 360f;
        }
    }

    public void setHanderPositionByIdealPitchAngle(int angle, bool isInput = true) {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null) {
            
            // The pitch is written to the camera first so the later steps read it back; typed
            // values (isInput true) also move the handle by rotating a fixed start point about the
            // origin by IdealPitch - 360.
            GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch = angle;

            if (isInput) {
                Vector2 out2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(0, 0),new Vector2(0,49.8f), GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch - 360);

                Hander.transform.localPosition = out2;
            }
           
            setUIAngleAndFovByIdealPitch();




        }

    }

    void setHanderPositionByIdealPitch() {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null) {
            Vector2 out2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector3(0, 0), new Vector2(0, 49.8f), GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch - 360);

            Hander.transform.localPosition = out2;
            setUIAngleAndFovByIdealPitch();
        }
    }

    public void setUIAngleAndFovByIdealPitch() {

        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null && Hander != null) {
            // The pitch, truncated to an int, sets the handle and image rotation, the right
            // panel's angle input text and the current drag camera's VerAngle, and then
            // changeVideoPath is called.
            int idealPitch = (int)(GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch);

            Hander.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealPitch));

            int tempFov = (int)UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.CameraFovSlider.value;


            if (cameraImage != null) {
                cameraImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealPitch));
            }


            if (fovImage != null) {
                fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealPitch + tempFov / 2));
                fovImage.GetComponent<Image>().fillAmount = tempFov / 360f;
            }

            UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.CameraAngleInput.text = idealPitch.ToString();

            if (UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.curDragCam != null) {
                UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.curDragCam.VerAngle = idealPitch;
                UIBaseManger.GetWindow<RenderVideoPanel>().renderVideoRightPanel.curDragCam.RefreshVec();
            }

            if (UIBaseManger.GetWindow<RenderVideoPanel>() != null) {
                UIBaseManger.GetWindow<RenderVideoPanel>().changeVideoPath();
            }



        }



    }
    public void setHanderPositionBySun() {
        if (ShareMethods.shareMethods == null)
            return;

        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (roomDto != null) {
            if (roomDto.sunDto != null) {
                // Only a type 3 dial moves its handle, and only when the stored coordinate has at
                // least two '_' parts; a part that is not a number makes float.Parse throw.
                if (!string.IsNullOrEmpty(roomDto.sunDto.coordinate)) {

                    if (roomDto.sunDto.coordinate.Split('_').Length >= 2) {
                        float curRoomMaxRadius = 0;

                        Vector2 roomCenterV2 = ShareMethods.GetRoomCenter(roomDto, out curRoomMaxRadius);


                        float x = float.Parse(roomDto.sunDto.coordinate.Split('_')[0]);
                        float z = float.Parse(roomDto.sunDto.coordinate.Split('_')[1]);


                        if (type == 3) {
                            // Undoes the factors OnEndDrag stored the height with to get the sun's
                            // local y, then takes it as a fraction of 15.
                            float curY = (float)roomDto.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                            float ratio = curY / 15;


                            // The ratio picks a direction between (-R, 0) and (0, R): 0 gives the
                            // first, 1 the second and 0.5 the diagonal (-R/2, R/2); the angle of
                            // that direction then rotates a fixed start point to place the handle.
                            Vector2 curV2 = new Vector2(-Radius * (1 - ratio), Radius * ratio);



                            int angle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector3(0, 0), curV2);

                            Debug.Log("angle = " + angle);


                            curV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(new Vector2(0, 0), new Vector2(-188.29f, 0), angle);


                            Hander.transform.localPosition = curV2;
                        }
                    }


                }
            }
        }






    }
}
