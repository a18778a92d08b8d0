/*
 * Owns one camera path on the 2D plan. It creates camera markers under content, keeps them in path
 * order in Cameras, and rebuilds the path whenever they change. DrawBezierCurve is the hub: it
 * smooths the camera positions into one line mesh per pair of neighbouring cameras, samples 24
 * points per second of each segment into MainV3 for playback, and then refits the bounding box
 * behind the green border. Dragging the node moves all its cameras together, and focus mode aims
 * every camera at one shared point. Positions move between UI anchored coordinates, the 2D render
 * camera's texture pixels and house-anchor local coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

//动画机位的node节点脚本
public class RenderLocusNode : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Four corners of the cameras' bounding box in content-local UI units, in the order
    /// left-bottom, left-top, right-top, right-bottom. RefreshMyBoxCollider fills them, and
    /// changeBorderRect reads entries 0 and 2 as opposite corners.
    /// </summary>
    public List<Vector2> boxColliderV2s = new List<Vector2>();//拖拽组的左下角和右上角的点
    public RenderVideoPanel renderVideoPanel;//主脚本
    public LineRenderer lineRenderer;//连线的渲染器
    public List<RenderVideoCamera2dAncDrag> Cameras;//所有转角摄像机
    /// <summary>
    /// One array per segment between neighbouring cameras, holding 24 sampled 3D points for each
    /// second of that segment. calAngles reads it, so DrawBezierCurve must have run first.
    /// </summary>
    public List<Vector3[]> MainV3 = new List<Vector3[]>();//每一条线所在的数据的组合
    public List<Cut_LocusData> locus_cut=new List<Cut_LocusData>();//一条线内剪裁的数据

    public float ScaleNum = 0;//位置缩放比  查看此轨迹是否完全在房间内
    public GameObject CameraObj;//摄像机物体
    public GameObject lineObj;//线物体

    public Transform content;//拖拽接口
    public Material linePathMat;
    /// <summary>
    /// Offset added in house-local coordinates to the focus point and to every camera when a locus
    /// is copied, so the copy does not sit exactly on the original.
    /// </summary>
    private Vector2 copyVec = new Vector2(50, 50);
    public bool isOpenFocus = false;//是否开启追焦模式
    public Vector2 focusV2;//追焦点2d方式的真实vec数据点
    /// <summary>
    /// Uses the same integer scale as a camera's Height and is divided by 1000 wherever it becomes
    /// a 3D y value.
    /// </summary>
    public int focusHeight;//追焦点高度
    public RenderVideoCameraTargetListener renderVideoCameraTargetListener;//追焦监听
    public int index;//第五个
    public GameObject borderGObj;//绿色框的物体

    private Vector3 dragStartPosition;//开始拖拽点位的地方
    private Vector3[] initialCameraPositions;//开始拖拽前每个摄像机的位置
    //开始拖拽时，记录鼠标的起始位置和每个摄像机的初始位置。
    public void OnBeginDrag(PointerEventData eventData)
    {
        dragStartPosition = Input.mousePosition;
        initialCameraPositions = new Vector3[Cameras.Count];
        for (int i = 0; i < Cameras.Count; i++)
        {
            //这段代码用于将每个摄像机的初始位置保存到initialCameraPositions数组中。它们会在后续的拖拽过程中用于计算每个摄像机的新位置。
            initialCameraPositions[i] = Cameras[i].rect.position;
        }
    }
    //在拖拽过程中，如果根节点在拖拽范围内，计算鼠标的位置偏移量，更新每个摄像机的位置，并重新绘制贝塞尔曲线、刷新碰撞器并调用控制器方法。
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 screenPoint = Input.mousePosition;
        //获取到鼠标位置是否在父对象rtf内
        RectTransform rtf = renderVideoPanel.CameraCtrl.imageTrans;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rtf, screenPoint, null, out Vector2 position);
        if (rtf.rect.Contains(position) && borderGObj.activeSelf)
        {
            // The offset is taken from the drag start rather than from the last frame, and it is
            // added to the stored starting positions, so repeated events do not accumulate error.
            // For example, a camera that started at (300,200), with the mouse now 40 right and 10
            // lower than where the drag began, ends at (340,190).
            Vector3 dragOffset = Input.mousePosition - dragStartPosition;

            for (int i = 0; i < Cameras.Count; i++)
            {
                Cameras[i].rect.position = initialCameraPositions[i] + dragOffset;
                // CalVecData refreshes each camera's 3D Vec without redrawing, so the single
                // DrawBezierCurve below rebuilds the path once for all cameras.
                Cameras[i].CalVecData();
            }
            DrawBezierCurve();
            RefreshMyBoxCollider();
            renderVideoPanel.CameraCtrl.openOrCloseArrow2DByVideoLine(true, this.boxColliderV2s);
        }
    }
    //结束拖拽时，重置初始化数据和一些变量
    public void OnEndDrag(PointerEventData eventData)
    {
        dragStartPosition = Vector3.zero;
        initialCameraPositions = null;
        // Focus targets depend on the camera positions, so they are recomputed once when the drag
        // ends rather than on every move.
        changeFocusPointRefreshTargetData();
    }
    /// <summary>
    /// 开启绿线
    /// </summary>
    /// <param name="isOpen"></param>
    public void openOrCloseGreenBorder(bool isOpen)
    {
        // Showing the border first resizes it to the current corners and then passes those corners
        // to the camera controller. Hiding calls the controller with false alone.
        if (isOpen)
        {
            borderGObj.SetActive(true);
            changeBorderRect();
            renderVideoPanel.CameraCtrl.openOrCloseArrow2DByVideoLine(true, this.boxColliderV2s);
        }
        else
        {
            borderGObj.SetActive(false);
            renderVideoPanel.CameraCtrl.openOrCloseArrow2DByVideoLine(false);
        }
    }

    //改变绿色框
    private void changeBorderRect()
    {
        // Acts only after RefreshMyBoxCollider has filled all four corners. For example, corners
        // (0,0) and (100,50) give a centre of (50,25) and a size of 100 by 50.
        if (boxColliderV2s.Count == 4)
        {
            Vector2 leftDown = boxColliderV2s[0];
            Vector2 rightUp = boxColliderV2s[2];

            borderGObj.GetComponent<RectTransform>().localPosition = new Vector2(leftDown.x + ((rightUp.x - leftDown.x) / 2), leftDown.y + ((rightUp.y - leftDown.y) / 2));
            borderGObj.GetComponent<RectTransform>().sizeDelta = new Vector2(rightUp.x - leftDown.x, rightUp.y - leftDown.y);
        }
    }

    //追焦点切换
    public void changeFocusPointRefreshTargetData()
    {
        if (isOpenFocus)
        {
            //这段代码用于将点击 UI 控件的位置转换为世界坐标系中的位置，
            //并将其赋值给 focusV2 变量。最后，该位置被用于计算渲染视频摄像机的目标位置。
            Vector2 UI2DPos = (renderVideoCameraTargetListener.rect.anchoredPosition + renderVideoPanel.CameraCtrl.imageTrans.sizeDelta / 2) /
            (renderVideoPanel.CameraCtrl.imageTrans.sizeDelta.x) * renderVideoPanel.Show2DCamera.targetTexture.width;
            Vector3 vector3 = UIBaseManger.GetWindow<RenderVideoPanel>().Show2DCamera.ScreenToWorldPoint(UI2DPos);
            // Turns the world point into house-anchor local coordinates divided by
            // ShareMethods.exceptNum. Its x and y are the floor-plane coordinates kept in focusV2.
            Vector3 TargetOri = GlobalObject.houseAnchor.transform.InverseTransformPoint(vector3) / ShareMethods.exceptNum;
            focusV2 = new Vector2(TargetOri.x, TargetOri.y);

            foreach (var item in Cameras)
            {
                // The target sits at the focus point's floor position, with height
                // focusHeight/1000 (1500 gives 1.5). Local y becomes the 3D z.
                item.TargetVec = new Vector3(TargetOri.x, focusHeight / 1000f, TargetOri.y);
                item.angleController.setPosByFocusPointAndHeight(renderVideoCameraTargetListener.rect.position, focusHeight, new Vector2(TargetOri.x, TargetOri.y), item.Vec);
                float distance = Vector2.Distance(renderVideoCameraTargetListener.rect.localPosition, item.rect.localPosition);
                // The connector line is 3 wide and as long as the UI distance from the focus
                // marker to the camera, minus 40.
                item.TargetLine.sizeDelta = new Vector2(3, distance - 40);
            }
        }
    }

    //创建轨迹
    public void CreateLocus()
    {
        //创建轨迹 创建摄像机
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        // Nothing is created when the currently clicked room has no room data.
        if (roomDto != null)
        {
            // A new locus starts at index 0 with focus off and a default height of 1500, and the
            // focus marker's parent is hidden to match.
            index = 0;
            isOpenFocus = false;
            focusHeight = 1500;
            renderVideoCameraTargetListener.transform.parent.gameObject.SetActive(isOpenFocus);
            //开始机位
            float maxY = 0;
            Vector2 leftDown = ShareMethods.GetRoomLeftDown(roomDto, out maxY);
            // Start camera at the room's left-bottom point: type 0, fov 60, height 1500, clip
            // 0.01, and 5 seconds to the next camera.
            CreateCamera(leftDown, 0, 60, 1500, 0, 0, 0.01f, 5);

            //第一个中间机位
            //为了查看房间内是否有地面  查看focus和greenbox上的动画
            Vector2 center = ShareMethods.GetRoomCenter(roomDto, out maxY);
            GameObject room3DCeilGobj;
            GameObject room3DFloorGobj;
            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(roomDto.gUID, out room3DCeilGobj, out room3DFloorGobj);
            // The middle camera is added only when the room has a 3D floor object, placed at the
            // floor mesh's focus point instead of the room centre. A new locus therefore has two
            // or three cameras.
            if (room3DFloorGobj != null)
            {
                //为了查看房间内是否有地面  查看focus和greenbox上的动画
                center = ShareMethods.GetPolyFocus(room3DFloorGobj.GetComponent<MeshFilter>(), true);

                CreateCamera(center, 2, 60, 1500, 0, 0, 0.01f, 5);
            }

            //结束机位
            Vector2 rightUp = ShareMethods.GetRoomRightUp(roomDto, out maxY);
            // End camera at the room's right-top point: type 1 with 0 seconds, because no segment
            // follows it.
            CreateCamera(rightUp, 1, 60, 1500, 0, 0, 0.01f, 0);

            // DrawBezierCurve fills MainV3 before calAngles reads it. Swapping these two calls
            // would leave calAngles without segment data.
            DrawBezierCurve();
            //计算箭头朝向
            calAngles();
        }
    }
    //复制房间数据，直接创建镜头
    public void CreateLocus(VideoLocusDto locusDto, int Inseretindex = 0, bool isCopy = false)
    {
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (roomDto != null)
        {
            // A nonzero insert index overrides the saved sortNum, and 0 keeps the saved order.
            if (Inseretindex != 0)
            {
                index = Inseretindex;
            }
            else
            {
                index = locusDto.sortNum;
            }


            isOpenFocus = locusDto.focusMode;
            focusHeight = locusDto.focusHeight;
            renderVideoCameraTargetListener.transform.parent.gameObject.SetActive(isOpenFocus);

            if (isOpenFocus)
            {
                Vector2 centerV2 = new Vector2((float)locusDto.focusVecX, (float)locusDto.focusVecY);
                if (isCopy)
                {
                    centerV2 = centerV2 + copyVec;
                }
                // Uses the same house-to-UI conversion as CreateCamera, applied here to the focus
                // marker.
                Vector3 centerVec = GlobalObject.houseAnchor.transform.TransformPoint(centerV2);
                Vector2 center = renderVideoPanel.Show2DCamera.WorldToScreenPoint(centerVec);
                center = (renderVideoPanel.CameraCtrl.imageTrans.sizeDelta.x) / renderVideoPanel.Show2DCamera.targetTexture.width * center - renderVideoPanel.CameraCtrl.imageTrans.sizeDelta / 2;
                renderVideoCameraTargetListener.rect.anchoredPosition = center;
            }
            foreach (var item in locusDto.cameraNodeList)
            {
                //开始机位
                Vector2 beginV2 = new Vector2((float)item.x, (float)item.y);

                if (isCopy)
                {
                    beginV2 = beginV2 + copyVec;
                }
                // Cameras are created in list order, so the saved node order sets the path order
                // and decides which segment each seconds value belongs to.
                CreateCamera(beginV2, item.Type, item.CameraFieldOfView, item.marginFloor, item.VerticleAngle, item.Angle, item.CameraClippingPlanes, item.seconds);
            }
            //如果是追焦模式 则在初始化每个节点后重新计算点
            if (isOpenFocus)
            {
                // Runs only after all cameras exist, because it updates each camera's target and
                // connector line.
                changeFocusPointRefreshTargetData();
            }

            DrawBezierCurve();
        }
    }

    public void CreateCamera(Vector2 v2, int type, int fov, int height, int verangle, int angle, double clip, int seconds)
    {
        // Maps a house-local floor point to the UI. It goes into world space, then to the 2D
        // camera's texture pixels, then is scaled by image width over texture width and shifted so
        // the image centre is zero. This is the inverse of the conversion in
        // changeFocusPointRefreshTargetData and CalVecData.
        Vector3 Eucl_vec3 = GlobalObject.houseAnchor.transform.TransformPoint(v2);
        Vector2 Eucl_2 = renderVideoPanel.Show2DCamera.WorldToScreenPoint(Eucl_vec3);
        Eucl_2 = (renderVideoPanel.CameraCtrl.imageTrans.sizeDelta.x) / renderVideoPanel.Show2DCamera.targetTexture.width * Eucl_2 - renderVideoPanel.CameraCtrl.imageTrans.sizeDelta / 2;
        GameObject gameObject = GameObject.Instantiate(CameraObj, content);
        gameObject.GetComponent<RectTransform>().anchoredPosition = Eucl_2;
        RenderVideoCamera2dAncDrag camera = gameObject.GetComponentInChildren<RenderVideoCamera2dAncDrag>();
        camera.seconds = seconds;
        //代码在内部 表明其中的类 成员可能需要在外部访问，需要代表node节点数据
        camera.locusNode = this;
        // Appended at the end, so creation order is path order.
        Cameras.Add(camera);
        camera.CameraCtrl = renderVideoPanel.CameraCtrl;
        camera.RefreshData(v2, fov, height, verangle, clip, type);
        camera.RefreshAngle(angle);
    }

    /// <summary>
    /// 删掉摄像机数据
    /// </summary>
    /// <param name="camera"></param>
    public void deleteCamera(RenderVideoCamera2dAncDrag camera)
    {
        for (int i = 0; i < Cameras.Count; i++)
        {
            // A removed camera's seconds go to the camera before it, so the merged segment spans
            // both. For example, 5 and 3 seconds become 8. Removing the first camera (i is 0)
            // carries nothing over.
            if (i > 0 && Cameras[i] == camera)
            {
                Cameras[i - 1].seconds += camera.seconds;
                break;
            }
        }
        Cameras.Remove(camera);
        DestroyImmediate(camera.transform.parent.gameObject);

        // Every line object is destroyed so that DrawBezierCurve recreates exactly one per
        // remaining segment. Otherwise the line for the former last segment would stay on screen.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            GameObject gameObject = content.GetChild(i).gameObject;
            if (gameObject.name.StartsWith("VideoLine"))
            {
                DestroyImmediate(gameObject);
                gameObject = null;
            }
        }
        DrawBezierCurve();
        renderVideoPanel.renderVideoRightPanel.CloseRightPanel();
    }

    //插入摄像机
    public void insertCamera(Vector2 centerV2, RenderVideoCamera2dAncDrag camera, int indexNum)
    {
        // Splits the segment's time by halving and rounding up, and gives both halves that value.
        // For example, 5 seconds becomes 3 and 3, so the total grows to 6, while 4 becomes 2 and
        // 2.
        int seconds = Mathf.CeilToInt((float)camera.seconds / 2);
        camera.seconds = seconds;
        GameObject gameObject = GameObject.Instantiate(CameraObj, content);
        gameObject.GetComponent<RectTransform>().anchoredPosition = centerV2;
        RenderVideoCamera2dAncDrag rendercamera = gameObject.GetComponentInChildren<RenderVideoCamera2dAncDrag>();
        rendercamera.seconds = seconds;
        rendercamera.locusNode = this;
        // The new camera goes right after the one being split, between it and the next camera.
        Cameras.Insert(indexNum + 1, rendercamera);
        rendercamera.CameraCtrl = renderVideoPanel.CameraCtrl;
        // Uses the same UI-to-house-local conversion as CalVecData, giving the floor point for the
        // new camera.
        Vector2 center = (centerV2 + renderVideoPanel.CameraCtrl.imageTrans.sizeDelta / 2) / (renderVideoPanel.CameraCtrl.imageTrans.sizeDelta.x) * renderVideoPanel.Show2DCamera.targetTexture.width;
        Vector3 vector3 = UIBaseManger.GetWindow<RenderVideoPanel>().Show2DCamera.ScreenToWorldPoint(center);
        Vector3 TargetOri = GlobalObject.houseAnchor.transform.InverseTransformPoint(vector3) / ShareMethods.exceptNum;

        // The new middle camera (type 2) copies angle, fov, height, vertical angle and clip from
        // the camera it splits.
        rendercamera.RefreshAngle(camera.angle);
        rendercamera.RefreshData(TargetOri, camera.fov, camera.Height, camera.VerAngle, camera.clip, 2);
        DrawBezierCurve();
        renderVideoPanel.renderVideoRightPanel.CloseRightPanel();
    }

    //录制轨迹
    public void DrawBezierCurve()
    {
        renderVideoPanel.changeVideoPath();
        // Any running playback is stopped before the path data it plays from is rebuilt.
        if (renderVideoPanel.pathAnimationController.PlayState)
        {
            renderVideoPanel.pathAnimationController.StopAnimation();
        }
        //计算微调点
        Vector3[] newSmoothedPoints = SmoothCurveHandler.CalculateCurve(Cameras);

        //all vector3
        MainV3.Clear();

        int allTime = 0;
        List<Vector3> cameravector3 = new List<Vector3>();


        foreach (var item in Cameras)
        {
            // Swaps y and z so the floor coordinates come first. The frame points are later read
            // back as x, then z.
            cameravector3.Add(new Vector3(item.Vec.x, item.Vec.z, item.Vec.y));
        }
        // Holds 24 points per second across the whole path. Each segment reads its share starting
        // from the running second count allTime.
        Vector3[] newSmoothedPointstime = SmoothCurveHandler.CalculateCurveByFrames(Cameras, cameravector3);
        int everyFrame = 5;

        for (int i = 0; i < Cameras.Count - 1; i++)
        {
            string gobjname = "VideoLine" + (i + 1);
            // Line objects are reused by name (VideoLine1 for the first segment, and so on) and
            // created from lineObj only when missing.
            GameObject gobj = ShareMethods.GetSubGameObjectBySubName(content.gameObject, gobjname);
            if (gobj == null)
            {
                gobj = GameObject.Instantiate(lineObj, content);
                gobj.transform.SetParent(content);
                gobj.transform.localPosition = Vector3.zero;
                gobj.transform.localScale = new Vector3(1, 1, 1);
                gobj.name = gobjname;
            }
            RenderPathLineGraphic RenderPathLineGraphic = gobj.GetComponent<RenderPathLineGraphic>();
            // Each line records the camera that starts its segment and that segment's index.
            RenderPathLineGraphic.camera = Cameras[i];
            RenderPathLineGraphic.locusNode = this;
            RenderPathLineGraphic.indexNum = i;
            RenderPathLineGraphic.secondText.text = Cameras[i].seconds.ToString() + MultilingualController.GetLocalizationStringByKey("秒");
            //调用第一个让线显示在最下面 不被摄像机遮挡 
            gobj.transform.SetAsFirstSibling();
            List<Vector3> newV3s = new List<Vector3>();
            int maxAdd = 50;
            // Takes up to 50 points for this segment. Point 25 is the segment centre, used to
            // place the seconds label.
            for (int k = 0; k < maxAdd; k++)
            {
                if (i * maxAdd + k < newSmoothedPoints.Length)
                {
                    newV3s.Add(newSmoothedPoints[i * maxAdd + k]);
                    if (k == maxAdd / 2)
                    {
                        RenderPathLineGraphic.centerV3 = newSmoothedPoints[i * maxAdd + k];
                    }
                }
            }

            //移动秒来控制
            RenderPathLineGraphic.secondTrans.anchoredPosition = new Vector2(RenderPathLineGraphic.centerV3.x - 50, RenderPathLineGraphic.centerV3.y);

            //两个端点具有精准度 不能留
            if (i * maxAdd + maxAdd < newSmoothedPoints.Length)
            {
                newV3s.Add(newSmoothedPoints[i * maxAdd + maxAdd]);
            }
            if (i * maxAdd + maxAdd + 1 < newSmoothedPoints.Length)
            {
                newV3s.Add(newSmoothedPoints[i * maxAdd + maxAdd + 1]);
            }

            // The strip has two vertices per path point and two triangles per gap. For example, 52
            // points give 104 vertices and 51*6 = 306 triangle indices.
            Vector3[] points = new Vector3[newV3s.Count * 2];
            int[] triangles = new int[(newV3s.Count - 1) * 6];
            // 创建顶点数组
            for (int j = 0; j < newV3s.Count - 1; j++)
            {
                Vector3 point1 = newV3s[j];
                Vector3 point2 = newV3s[j + 1];
                // Of the four points ExtendLine returns, entries 0 and 3 become the strip's two
                // sides at point1. Entries 1 and 2 close the strip at the final point.
                List<Vector2> vector2s = ShareMethods.ExtendLine(new Vector2(point1.x, point1.y), new Vector2(point2.x, point2.y), everyFrame);
                points[j * 2] = vector2s[0];
                points[j * 2 + 1] = vector2s[3];
                //循环之后 形成一系列连接不断的多边形    三角形 1-2，3-4， 5-7：（1-2-6）+（7-3-1）  多边形：（1+8）：
                int triangleIndex = j * 6;
                // Quad j forms the triangles (2j, 2j+1, 2j+2) and (2j+2, 2j+1, 2j+3). For example,
                // j of 0 gives (0,1,2) and (2,1,3).
                triangles[triangleIndex] = j * 2;
                triangles[triangleIndex + 1] = j * 2 + 1;
                triangles[triangleIndex + 2] = (j + 1) * 2;
                triangles[triangleIndex + 3] = (j + 1) * 2;
                triangles[triangleIndex + 4] = j * 2 + 1;
                triangles[triangleIndex + 5] = (j + 1) * 2 + 1;
                if (j == newV3s.Count - 2)
                {
                    points[j * 2 + 2] = vector2s[1];
                    points[j * 2 + 3] = vector2s[2];
                }
            }
            //创建贴图数组
            Vector2[] UVs = new Vector2[points.Length];
            for (int j = 0; j < points.Length; j++)
            {
                // The UVs are just the vertex x and y.
                UVs[j] = new Vector2(points[j].x, points[j].y);
            }
            RenderPathLineGraphic.meshV3 = points;
            RenderPathLineGraphic.UVs = UVs;
            RenderPathLineGraphic.triangles = triangles;

            //开始计算点数
            float addzNum = 0;
            // Height changes linearly across the segment's frames unless the camera is an end
            // camera. For example, 1500 to 1800 over 5 seconds gives 300/120/1000 = 0.0025 per
            // frame.
            if (Cameras[i].type != 1)
            {
                addzNum = ((float)Cameras[i + 1].Height - (float)Cameras[i].Height) / (Cameras[i].seconds * 24) / 1000;
            }

            List<Vector3> newVC3s = new List<Vector3>();
            float temptop = (float)Cameras[i].Height / 1000;
            // Frames run from allTime*24 up to, but not including, (allTime+seconds)*24. A
            // 5-second segment starting at second 0 therefore uses frames 0 to 119.
            for (int j = allTime * 24; j < (allTime + Cameras[i].seconds) * 24; j++)
            {
                Vector3 vector3 = new Vector3(newSmoothedPointstime[j].x, temptop, newSmoothedPointstime[j].y);
                temptop = temptop + addzNum;
                newVC3s.Add(vector3);
            }

            MainV3.Add(newVC3s.ToArray());
            // allTime accumulates seconds so the next segment starts where this one ended.
            allTime += Cameras[i].seconds;
        }
        renderVideoPanel.pathAnimationController.RefreshPathData();
        // The box is refitted after every redraw so the border follows the cameras.
        RefreshMyBoxCollider();
    }


    //更改输入存取区域

    public void RefreshMyBoxCollider()
    {
        // Does nothing when this object has no BoxCollider2D, leaving the corners and the border
        // as they were.
        BoxCollider2D boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        if (boxCollider2D != null)
        {
            float LeftDown_x = 0;
            float LeftDown_y = 0;
            float RightUP_x = 0;
            float RightUP_y = 0;
            // The first camera sets both corners and later ones only widen them. With no cameras,
            // the box stays zero-sized at the origin.
            bool first = true;
            foreach (var item in Cameras)
            {
                if (first)
                {
                    first = false;
                    LeftDown_x = item.rect.localPosition.x;
                    LeftDown_y = item.rect.localPosition.y;
                    RightUP_x = item.rect.localPosition.x;
                    RightUP_y = item.rect.localPosition.y;
                }
                else
                {
                    if (LeftDown_x > item.rect.localPosition.x)
                    {
                        LeftDown_x = item.rect.localPosition.x;
                    }
                    if (LeftDown_y > item.rect.localPosition.y)
                    {
                        LeftDown_y = item.rect.localPosition.y;
                    }

                    if (RightUP_x < item.rect.localPosition.x)
                    {
                        RightUP_x = item.rect.localPosition.x;
                    }
                    if (RightUP_y < item.rect.localPosition.y)
                    {
                        RightUP_y = item.rect.localPosition.y;
                    }
                }
            }
            // For example, cameras at (0,0), (100,50) and (40,-20) give a size of 100 by 70 and an
            // offset of (50,15).
            boxCollider2D.size = new Vector2(RightUP_x - LeftDown_x, RightUP_y - LeftDown_y);
            boxCollider2D.offset = new Vector2(LeftDown_x + ((RightUP_x - LeftDown_x) / 2), LeftDown_y + ((RightUP_y - LeftDown_y) / 2));


            boxColliderV2s.Clear();
            boxColliderV2s.Add(new Vector2(LeftDown_x, LeftDown_y));
            boxColliderV2s.Add(new Vector2(LeftDown_x, RightUP_y));
            boxColliderV2s.Add(new Vector2(RightUP_x, RightUP_y));
            boxColliderV2s.Add(new Vector2(RightUP_x, LeftDown_y));
            changeBorderRect();
        }
    }


    //计算镜头朝向
    public void calAngles()
    {
        // m runs alongside the camera list, pairing camera m with segment m in MainV3.
        int m = 0;
        Vector3 Vector3_ = new Vector3(-1, 0, 0);
        foreach (var item in Cameras)
        {
            Vector3 CameraLookTarget = new Vector3(-1, 0, 0);
            if (item.type != 1)
            {
                // A camera that starts a segment looks along the first step of its own sampled
                // path.
                CameraLookTarget = (MainV3[m][1] - MainV3[m][0]).normalized;
            }
            else
            {
                // An end camera has no segment of its own, so it looks along the last step of the
                // previous segment. This needs at least one camera before it.
                int l = MainV3[m - 1].Length;
                CameraLookTarget = (MainV3[m - 1][l - 1] - MainV3[m - 1][l - 2]).normalized;
            }
            // Acos of the dot product with -x gives an unsigned angle from 0 to 180. For example,
            // a direction along -x gives 0 and a stored angle of 360, while a direction along +z
            // gives 90 and a stored angle of 270.
            float angle = Mathf.Acos(Vector3.Dot(CameraLookTarget, Vector3_.normalized)) * Mathf.Rad2Deg;
            item.RefreshAngle(360 - (int)angle);
            m++;
        }
    }

    /// <summary>
    /// 记录截面数据类
    /// </summary>
    public class Cut_LocusData
    {
        public Vector3 lineCenterV3;
        public RenderVideoCamera2dAncDrag camera;

        //代码在内部 表明其中的类 成员可能需要在外部访问，需要代表node节点数据
        public RenderLocusNode locusNode;
        public int indexNum;
    }
}
